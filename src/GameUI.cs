/*
 * Drives the in-game HUD and ties the player, the survival meters and the ad schedule together.
 * Init wires the sliders, buttons and ad timer, and AssignPlayer subscribes to the player's
 * events. Each frame, Update drains thirst, hunger and stamina, passes fast run and drinking to
 * the player, and handles the Escape key. Player events (rewards, damage, death, showing the drink
 * and eat buttons) flow back into the sliders and into the points stored through MyDataController.
 * Death sets isGameOver, which stops the per-frame meter work, cancels the timers and shows the
 * game-over popup. OnDestroy removes the slider, player and ad subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameUI : MonoBehaviour
{
    /// <summary>
    /// Toggle for the thirst meter: when false, Init hides the thirst slider, the drink button is
    /// always hidden and thirst never changes.
    /// </summary>
    public bool isDrinkingEnabled;
    /// <summary>
    /// Toggle for the hunger meter, with the same effect on the hunger slider, the eat button and
    /// hunger changes.
    /// </summary>
    public bool isEatingEnabled;

    #region Editor Variables
    public Button invinciblityButton;
    public Button iceBallButton;
    public Button fireBallsButton;
    public Button electricityButton;
    public Button pauseButton;
    public Button drinkButton;
    public Button eatButton;
    public Button mushroomButton;
    public Button highFlyButton;
    public DecreasingSlider healthSlider;
    public DecreasingSlider hungerSlider;
    public DecreasingSlider thirstSlider;
    public UIProgressBar staminaBar;
    public UIProgressBar levelProgressBar;
    public UIProgressBar eatProgressBar;
    public Text levelText;
    public Text currencyText;
    public Text instructionsText;
    public Text mushroomCounterText;
    public FadingText questText;
    public FlashUIElement flashingMsgText;
    public Text adShowText;
    public Text newPlayerEntryText;
    public GameObject gameMiniMapObj;

    public PausePopup pausePopup;
    public RideAskPopup rideAskPopup;
    public GameOverPopup gameOverPopup;

    public bl_MiniMap inGameMiniMap;
    public FullScreenMap fullScreenMap;

    public PortalButton portButton;

    public GameObject mushroomArrow;

    /// <summary>
    /// Minutes between ad countdown checks; Init multiplies this by 60, so 3 gives a check every
    /// 180 seconds.
    /// </summary>
    public float adShowTimeInMin;
    #endregion Editor Variables

    #region Private Variables
    /// <summary>
    /// 30% of the max health passed to Init, added back on each kill reward; for example, 200 max
    /// health refills 60.
    /// </summary>
    private float healthRefillValue;
    /// <summary>
    /// attackVal and staminaVal are stored by Init and added together as the power of every magic
    /// use.
    /// </summary>
    private float attackVal;
    private float staminaVal;

    /// <summary>
    /// True only on frames where drinking actually succeeds; while it is set, UpdateThirstAndHunger
    /// raises thirst instead of lowering it.
    /// </summary>
    private bool isDrinkButtonPressed;
    private bool isEatButtonPressed;
    /// <summary>
    /// Held state of the fast-run control, set on press and cleared on release.
    /// </summary>
    private bool canRunFast;
    private bool canDecreaseMeters = true;
    /// <summary>
    /// Held state of the drink button; while it is set, Update asks the player each frame whether
    /// there is water to drink.
    /// </summary>
    private bool canDrink;
    /// <summary>
    /// Set on death and never cleared in this class; it freezes the meters, stamina and drinking in
    /// Update.
    /// </summary>
    private bool isGameOver;

    /// <summary>
    /// -1 means no level has been shown yet, so the first UpdateUI records the level without a
    /// Level Up message.
    /// </summary>
    private int lastLevel = -1;
    /// <summary>
    /// Set by OnUpgradesPressed and cleared only by OnFullScreenMapClosePressed; while it is set,
    /// Escape is ignored.
    /// </summary>
    private bool isInGameUpgradesPanelShowing;

    private PlayerController player;

    /// <summary>
    /// Session totals, kept apart from the stored points; UpdateScores writes them on death.
    /// </summary>
    private int currentScore;
    private int currentKills;
    private int killPoints;

    /// <summary>
    /// Seconds left on the visible ad countdown, which starts at maxAdCounter (5).
    /// </summary>
    private int adCounter;
    private const int maxAdCounter = 5;
    /// <summary>
    /// Rolling list of names shown by ShowSideText, capped at maxNameListSize.
    /// </summary>
    private List<string> enteredPlayerNames = new List<string>();
    private const int maxNameListSize = 6;
    #endregion Private Variables

    #region MonoBehavior Callbacks
    /// <summary>
    /// Each enable refreshes the magic buttons, level and points, so changes made while the HUD was
    /// hidden appear again.
    /// </summary>
    private void OnEnable()
    {
        UpdateUI();

        gameMiniMapObj.SetActive(true);
    }

    /// <summary>
    /// Unsubscribes under the same isDrinkingEnabled and isEatingEnabled conditions that Init
    /// subscribes under, and touches the player only if one was assigned. CancelInvoke stops any
    /// pending ad timers.
    /// </summary>
    private void OnDestroy()
    {
        healthSlider.SliderEmpty -= SliderEmpty;
        healthSlider.SliderLessThan20 -= HealthSliderLessThan20;

        if (isDrinkingEnabled)
        {
            thirstSlider.SliderEmpty -= SliderEmpty;
            thirstSlider.SliderLessThan30 -= WaterSliderLessThan30;
        }

        if (isEatingEnabled)
        {
            hungerSlider.SliderEmpty -= SliderEmpty;
            hungerSlider.SliderLessThan30 -= HungerSliderLessThan30;
        }

        if (player)
        {
            player.OnDeath -= OnPlayerDeath;
            player.OnShowDrinkButton -= ShowDrinkButton;
            player.OnShowEatButton -= ShowEatButton;
            player.OnReceiveReward -= ReceiveReward;
            player.OnUpdateHealth -= UpdateHealth;
            player.OnInitMovement -= InitPlayerMovement;
            player.OnPortComplete -= OnPortComplete;

            player = null;
        }

        AdManager.OnAdStart -= OnAdStart;
        AdManager.OnAdEnd -= OnAdEnd;

        CancelInvoke();
    }

    private void Update()
    {
        // After death the meters, stamina and drinking stop. The Escape handling at the end still
        // runs, so the game-over popup can still be dismissed.
        if (!isGameOver)
        {
            UpdateThirstAndHunger();
            UpdateEatBar();

            if (player)
            {
                if (canRunFast)
                {
                    // Stamina must exceed about five frames' worth of regeneration.
                    // player.CanFastRun receives that result and reports whether the player
                    // actually runs. Stamina drains only when both are true; otherwise
                    // CanFastRun(false) is forced, so the player cannot run on an empty bar.
                    bool isStaminaSufficient = CanDepleteStamina();
                    bool canrun = player.CanFastRun(isStaminaSufficient);

                    if (canrun && isStaminaSufficient)
                    {
                        // Drain is 0.15 per second against 0.05 per second of regeneration from
                        // IncreaseStamina, a net 0.1 per second. A full bar therefore lasts about
                        // 10 seconds of running and refills from empty in about 20.
                        DepleteStamina();
                    }
                    else
                    {
                        player.CanFastRun(false);
                    }
                }
                else
                {
                    player.CanFastRun(false);
                }

                if (canDrink)
                {
                    // The player reports whether there is water to drink. UpdateThirstAndHunger
                    // already ran earlier this frame, so the thirst rise takes effect on the next
                    // frame.
                    bool hasWatertoDrink = player.CanDrink(canDrink);

                    if (hasWatertoDrink)
                    {
                        isDrinkButtonPressed = true;

                        //Perform quest
                        if (FindObjectOfType<WaterQuest>())
                        {
                            // This runs on every frame that drinking succeeds while a WaterQuest
                            // exists in the scene, not just once.
                            FindObjectOfType<WaterQuest>().CompleteWaterQuest();
                        }
                    }
                    else
                    {
                        isDrinkButtonPressed = false;
                    }
                }
                else
                {
                    isDrinkButtonPressed = false;
                }
            }

            // Regeneration runs every frame, including while running, so the drain above is a net
            // figure.
            IncreaseStamina();
        }

        AndroidControls();
    }
    #endregion MonoBehavior Callbacks

    #region Private Methods
    /// <summary>
    /// Shows each magic button only while its stored count is above zero, then recomputes the level
    /// and the points display. It is called after any change to magic counts or points.
    /// </summary>
    private void UpdateUI()
    {
        long invincibilityCount = MyDataController.GetMyMagicItem(MagicType.kInvincibility);
        long iceballCount = MyDataController.GetMyMagicItem(MagicType.kIceBall);
        long fireBallCount = MyDataController.GetMyMagicItem(MagicType.kFireball);
        long electricityCount = MyDataController.GetMyMagicItem(MagicType.kElectricity);

        invinciblityButton.gameObject.SetActive(invincibilityCount > 0 ? true : false);
        iceBallButton.gameObject.SetActive(iceballCount > 0 ? true : false);
        fireBallsButton.gameObject.SetActive(fireBallCount > 0 ? true : false);
        electricityButton.gameObject.SetActive(electricityCount > 0 ? true : false);

        int newLevel = GetLevel();
        // For example, going from 1999 to 2000 points moves level 2 to 3 and flashes Level Up; the
        // very first call only records the level.
        if (lastLevel != -1 && newLevel > lastLevel)
        {
            //Level increase trigger flashing message
            ShowFlashingMessage("Level Up!!!");
        }
        levelText.text = newLevel.ToString();
        lastLevel = newLevel;

        UpdateGameplayCurrencyText();


    }

    /// <summary>
    /// Rates are per second through Time.deltaTime: drinking adds 0.05, idle thirst loses 0.001 and
    /// hunger loses 0.002. Recovering a 0.2 drop in thirst takes about 4 seconds of drinking.
    /// </summary>
    private void UpdateThirstAndHunger()
    {
        if (isDrinkingEnabled)
        {
            if (isDrinkButtonPressed)
            {
                thirstSlider.IncrementSliderValue(Time.deltaTime * 0.05f);
            }
            else
            {
                if (canDecreaseMeters)
                    thirstSlider.DecrementSliderValue(Time.deltaTime * 0.001f);
            }
        }

        if (canDecreaseMeters && isEatingEnabled)
        {
            hungerSlider.DecrementSliderValue(Time.deltaTime * 0.002f);
        }
    }

    /// <summary>
    /// Every 1000 stored points adds one level above 1: 0 to 999 is level 1, 1000 is level 2 and
    /// 2500 is level 3. The clamp holds negative totals at level 1; for example, -1500 gives -1 + 1
    /// = 0, which is raised to 1.
    /// </summary>
    private int GetLevel()
    {
        long currentPoint = MyDataController.GetMyPoints();
        int level = 1;

        if (currentPoint == 0)
        {
            level = 1;
        }
        else
        {
            level = (int)(currentPoint / 1000) + 1;

            if (level <= 1)
                level = 1;
        }

        return level;
    }

    private void IncreaseStamina()
    {
        if (staminaBar.fillAmount < 1f)
            staminaBar.fillAmount += Time.deltaTime * 0.05f;
    }

    /// <summary>
    /// While the eat button is shown and held, the bar fills at 0.5 per second, so a 2-second hold
    /// completes a meal.
    /// </summary>
    private void UpdateEatBar()
    {
        if (eatButton.gameObject.activeSelf)
        {
            if (eatProgressBar.fillAmount < 1f && isEatButtonPressed)
                eatProgressBar.fillAmount += Time.deltaTime * 0.5f;

            // On completion the player is told eating succeeded. OnEatReleased resets the bar and
            // the pressed state so this block does not fire again. The button is then hidden and
            // hunger gains 0.3.
            if (eatProgressBar.fillAmount >= 1f)
            {
                player.EatEnd(true);
                OnEatReleased();
                ShowEatButton(false);
                UpdateHunger(0.3f);
            }
        }
    }
    #endregion Private Methods

    #region Button Callbacks
    /// <summary>
    /// Spends one stored item and refreshes the buttons, so the last use hides its button. It then
    /// casts with attack plus stamina as power; for example, 10 + 5 = 15.
    /// </summary>
    private void OnMagicPressed(MagicType magicType)
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
        MyDataController.DecrementMyMagicItem(magicType);
        UpdateUI();

        player.ApplyMagic(magicType, attackVal + staminaVal);
    }

    /// <summary>
    /// Shows the pause popup and marks the game inactive, which AndroidControls reads to decide
    /// what Escape does.
    /// </summary>
    private void OnPausePressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
        pausePopup.Show();
        GameController.SharedController().IsGameActive = false;
    }

    /// <summary>
    /// True when any TamedAnimal in the scene carries a MiniQuest component; the search stops at
    /// the first match.
    /// </summary>
    bool CanAddFreeMushroom()
    {
        bool canAdd = false;

        TamedAnimal[] animals = FindObjectsOfType<TamedAnimal>();
        for (int i = 0; i < animals.Length; i++)
        {
            if (animals[i].GetComponent<MiniQuest>())
            {
                canAdd = true;
                break;
            }
        }

        return canAdd;
    }

    /// <summary>
    /// With none stored and a quest animal present, 3 free mushrooms are granted before the throw,
    /// so the player ends with 2. With none stored and no such animal, nothing happens.
    /// </summary>
    private void OnMushroomPressed()
    {
        int count = MyDataController.GetMushrooms();
        if (count == 0 && CanAddFreeMushroom())
        {
            MyDataController.IncrementMushroomCount(3);
            count = 3;
        }

        if (count > 0)
        {
            MyDataController.DeductMushroom();
            player.LaunchMushroom();
            UpdateMushroomCount();
            mushroomArrow.gameObject.SetActive(false);
        }
    }
    #endregion Button Callbacks

    #region Delegate Callbacks
    /// <summary>
    /// Shared by the health, thirst and hunger sliders: emptying any of them kills the player,
    /// which leads to OnPlayerDeath.
    /// </summary>
    private void SliderEmpty()
    {
        player.Die();
    }

    /// <summary>
    /// Unlike the thirst and hunger warnings, the low-health warning also plays a sound.
    /// </summary>
    private void HealthSliderLessThan20()
    {
        ShowFlashingMessage("Energy Low,\nHunt Now!", 0.25f, 4);
        GameController.SharedController().soundManager.PlayEnergyLowSound();
    }

    private void WaterSliderLessThan30()
    {
        ShowFlashingMessage("Your Character is getting thirsty!");
    }

    private void HungerSliderLessThan30()
    {
        ShowFlashingMessage("Your Character is getting hungry!");
    }

    #endregion Delegate Callbacks

    #region Control Callbacks
    /// <summary>
    /// Keyboard versions of the touch controls, read only while a player is assigned. The else-if
    /// chain handles at most one key event per frame. D and H act on both press and release, like
    /// held buttons. M launches a mushroom directly through the player without touching the stored
    /// count.
    /// </summary>
    void EditorControls()
    {
        if (player)
        {
            //Arrow keys not being used because it was being shared by both horizontal and vertical movement.
            if (Input.GetKeyDown(KeyCode.D))
            {
                OnFastRunPressed();
            }
            else if (Input.GetKeyUp(KeyCode.D))
            {
                OnFastRunReleased();
            }
            else if (Input.GetKeyUp(KeyCode.J))
            {
                OnJumpPressed();
            }
            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                OnAttackPressed();
            }
            else if (Input.GetKeyUp(KeyCode.K))
            {
                // K kills the player outright, through the normal death path.
                player.Die();
            }
            else if (Input.GetKeyUp(KeyCode.F))
            {
                OnMagicPressed(MagicType.kFireball);
            }
            else if (Input.GetKeyUp(KeyCode.S))
            {
                OnMagicPressed(MagicType.kIceBall);
            }
            else if (Input.GetKeyUp(KeyCode.E))
            {
                OnMagicPressed(MagicType.kElectricity);
            }
            else if (Input.GetKeyUp(KeyCode.I))
            {
                OnMagicPressed(MagicType.kInvincibility);
            }
            else if (Input.GetKeyDown(KeyCode.M))
            {
                player.LaunchMushroom();
            }
            else if (Input.GetKeyDown(KeyCode.H))
            {
                player.StartHighFly();
            }
            else if (Input.GetKeyUp(KeyCode.H))
            {
                player.EndHighFly();
            }
        }
    }
    /// <summary>
    /// Escape, which is also the Android back button, pauses an active game. Otherwise it backs out
    /// of the topmost screen: nothing while the upgrades panel is open, then the pause popup, then
    /// the game-over popup (restart), then the full-screen map, and finally it quits the
    /// application.
    /// </summary>
    void AndroidControls()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            print("IsGameActive= " + GameController.SharedController().IsGameActive);
            if (GameController.SharedController().IsGameActive)
            {
                OnPausePressed();
            }
            else
            {
                if (isInGameUpgradesPanelShowing)
                    return;

                if (pausePopup.gameObject.activeSelf)
                    pausePopup.OnNoPressed();
                else if (gameOverPopup.gameObject.activeSelf)
                    gameOverPopup.OnRestartPressed();
                else if (fullScreenMap.gameObject.activeSelf)
                    OnFullScreenMapClosePressed();
                else
                    Application.Quit();
            }
        }

    }
    #endregion Control Callbacks

    #region Player Callbacks
    /// <summary>
    /// Detaches the player handlers first so no further reward, damage or button events reach a
    /// finished game. OnDestroy repeats these removals, which does nothing for delegates already
    /// removed.
    /// </summary>
    void OnPlayerDeath()
    {
        player.OnDeath -= OnPlayerDeath;
        player.OnShowDrinkButton -= ShowDrinkButton;
        player.OnShowEatButton -= ShowEatButton;
        player.OnReceiveReward -= ReceiveReward;
        player.OnUpdateHealth -= UpdateHealth;

        // isGameOver halts the meter work in Update, CancelInvoke stops the ad timers, and the
        // session scores are saved before the popup appears.
        isGameOver = true;
        CancelInvoke();
        UpdateScores();
        gameOverPopup.Show();
        GameController.SharedController().IsGameActive = false;

        // Ad events are dropped so an ad's start and end cannot pause or unpause over the
        // game-over popup; an interstitial is then requested.
        AdManager.OnAdStart -= OnAdStart;
        AdManager.OnAdEnd -= OnAdEnd;

        AdManager.ShowInterstial(false);
    }

    /// <summary>
    /// When drinking is disabled, any request to show the button is turned into a hide.
    /// </summary>
    void ShowDrinkButton(bool show)
    {
        if(!isDrinkingEnabled)
            show = false;

        drinkButton.gameObject.SetActive(show);
    }
    void ShowEatButton(bool show)
    {
        if(!isEatingEnabled)
            show = false;

        eatButton.gameObject.SetActive(show);
    }

    /// <summary>
    /// Each kill stores its points, restores 30% of max health, refreshes the level and points
    /// (possibly flashing Level Up), and adds to the session score and kill count.
    /// </summary>
    void ReceiveReward(int points,string killedUsername)
    {
        MyDataController.IncrementPoints(points);
        IncreaseHealth();
        UpdateUI();

        currentScore += points;
        currentKills += 1;
        killPoints = points;

    }

    /// <summary>
    /// One-shot handler: all it does is unsubscribe itself.
    /// </summary>
    void InitPlayerMovement()
    {
        player.OnInitMovement -= InitPlayerMovement;
    }
    #endregion Player Callbacks
    #region Port Callbacks

    void OnPortComplete()
    {
        GameController.SharedController().soundManager.PlayPortSound();
        ShowFlashingMessage("Ported!!");
    }

    #endregion Port Callbacks


    #region Health and Hunger Callbacks
    /// <summary>
    /// Damage arrives as an int and is applied to the slider as a float.
    /// </summary>
    void UpdateHealth(int damage)
    {
        ReduceHealth(damage);
    }

    void ReduceHealth(float decValue)
    {
        healthSlider.DecrementSliderValue(decValue);
    }

    /// <summary>
    /// Adds healthRefillValue to both the slider and the player so their values move together.
    /// </summary>
    void IncreaseHealth()
    {
        healthSlider.IncrementCurrentValue(healthRefillValue);
        player.IncreaseHealth(healthRefillValue);
    }

    /// <summary>
    /// Removes half the current hunger; for example, 0.8 drops to 0.4. It does nothing when eating
    /// is off.
    /// </summary>
    void DepleteHunger()
    {
        if (isEatingEnabled)
        {
            hungerSlider.DecrementSliderValue(hungerSlider.CurrentValue / 2);
        }
    }

    /// <summary>
    /// Removes half the current thirst in the same way, and does nothing when drinking is off.
    /// </summary>
    void DepleteWater()
    {
        if (isDrinkingEnabled)
        {
            thirstSlider.DecrementSliderValue(thirstSlider.CurrentValue / 2);
        }
    }

    /// <summary>
    /// The threshold is five frames of regeneration at the current frame time. For example,
    /// 0.02-second frames give 0.02 * 0.05 * 5 = 0.005, so fast run stops just before the bar
    /// empties.
    /// </summary>
    bool CanDepleteStamina()
    {
        if (staminaBar.fillAmount <= (Time.deltaTime * 0.05f) * 5)
            return false;        

        return true;
    }

    void DepleteStamina()
    {
        staminaBar.fillAmount -= Time.deltaTime * 0.15f;
    }

    void RefillHealth()
    {
        healthSlider.Refill();
    }

    void RefillWater()
    {
        if (isDrinkingEnabled)
        {
            thirstSlider.Refill();
        }
    }

    void RefillStamina()
    {
        staminaBar.fillAmount = 1;
    }

    /// <summary>
    /// Adds to hunger only when eating is enabled; a completed meal passes 0.3.
    /// </summary>
    void UpdateHunger(float val)
    {
        if (isEatingEnabled)
        {
            hungerSlider.IncrementSliderValue(val);
        }
    }

    /// <summary>
    /// Keeps the last six names: adding a seventh drops the oldest, then the text is rebuilt with
    /// one name per line.
    /// </summary>
    void ShowSideText(string txt)
    {
        if (enteredPlayerNames.Count >= maxNameListSize)
        {
            // Removing by value removes the first equal string in the list, which is the one at
            // index 0.
            enteredPlayerNames.Remove(enteredPlayerNames[0]);
        }

        enteredPlayerNames.Add(txt);
        string s = string.Empty;

        for (int i = 0; i < enteredPlayerNames.Count; i++)
        {
            s += enteredPlayerNames[i] + "\n";
        }

        newPlayerEntryText.text = s;
    }
    #endregion Health and Hunger Callbacks

    #region Ad Callbacks
    /// <summary>
    /// Runs every adShowTimeInMin minutes. When an interstitial is ready, it shows a 5-second
    /// countdown that DecreaseCounter ticks once per second.
    /// </summary>
    void SetupToShowAd()
    {
        bool adAvailable = AdManager.IsInterstitialAvailable();

        if (adAvailable)
        {
            adCounter = maxAdCounter;
            adShowText.text = "Ad will show in " + adCounter + " seconds";
            adShowText.gameObject.SetActive(true);

            InvokeRepeating("DecreaseCounter", 1, 1);
        }
    }

    /// <summary>
    /// Counts 4, 3, 2, 1, 0. At 0 it stops the repeat, hides the label and shows the interstitial,
    /// about five seconds after the countdown appeared.
    /// </summary>
    void DecreaseCounter()
    {
        adCounter--;
        adShowText.text = "Ad will show in " + adCounter + " seconds";

        if (adCounter == 0)
        {
            CancelInvoke("DecreaseCounter");
            adShowText.gameObject.SetActive(false);
            AdManager.ShowInterstial(false);
        }
    }

    /// <summary>
    /// An ad pauses the game the same way the pause button does; when it ends, the pause popup's No
    /// action runs.
    /// </summary>
    void OnAdStart()
    {
        OnPausePressed();
    }

    void OnAdEnd()
    {
        pausePopup.OnNoPressed();
    }


    #endregion Ad Callbacks
    #region Public Methods
    /// <summary>
    /// Sets up the meters, the magic, pause and mushroom buttons, the portal and the ad timer for a
    /// session. Listeners are added rather than replaced, so a second call would run each button's
    /// action twice per click.
    /// </summary>
    public void Init(float healthVal, float attackVal, float staminaVal,Transform[] portPlaces,int spawnIndex)
    {
        healthSlider.SliderEmpty += SliderEmpty;
        healthSlider.SliderLessThan20 += HealthSliderLessThan20;
        if (isDrinkingEnabled)
        {
            thirstSlider.SliderEmpty += SliderEmpty;
            thirstSlider.SliderLessThan30 += WaterSliderLessThan30;

            // Thirst and hunger both start 0.2 below the value passed to their Init.
            thirstSlider.Init(1);
            thirstSlider.DecrementSliderValue(0.2f);
        }
        else
        {
            thirstSlider.gameObject.SetActive(false);
        }

        if (isEatingEnabled)
        {
            hungerSlider.SliderEmpty += SliderEmpty;
            hungerSlider.SliderLessThan30 += HungerSliderLessThan30;

            hungerSlider.Init(1);
            hungerSlider.DecrementSliderValue(0.2f);
        }
        else
        {
            hungerSlider.gameObject.SetActive(false);
        }

        this.attackVal = attackVal;
        this.staminaVal = staminaVal;

        healthSlider.Init(healthVal);
        // Each kill reward restores 30% of the starting health; for example, 100 gives 30.
        healthRefillValue = healthVal * 0.3f;

        invinciblityButton.onClick.AddListener(() =>
        {
            OnMagicPressed(MagicType.kInvincibility);
        });

        iceBallButton.onClick.AddListener(() =>
        {
            OnMagicPressed(MagicType.kIceBall);
        });

        fireBallsButton.onClick.AddListener(() =>
        {
            OnMagicPressed(MagicType.kFireball);
        });

        electricityButton.onClick.AddListener(() =>
        {
            OnMagicPressed(MagicType.kElectricity);
        });

        pauseButton.onClick.AddListener(() =>
        {
            OnPausePressed();
        });

        mushroomButton.onClick.AddListener(() =>
        {
            OnMushroomPressed();
        });

        ShowDrinkButton(false);
        ShowEatButton(false);

        GameController.SharedController().IsGameActive = true;

        portButton.Init(portPlaces, spawnIndex);
        newPlayerEntryText.text = string.Empty;
        questText.GetComponent<Text>().text = string.Empty;
        mushroomCounterText.text = MyDataController.GetMushrooms().ToString();

        highFlyButton.gameObject.SetActive(false);
        // Players who have removed ads get no ad subscriptions and no countdown timer.
        if (!MyDataController.HasRemovedAds())
        {
            AdManager.OnAdStart += OnAdStart;
            AdManager.OnAdEnd += OnAdEnd;

            // The first check comes after adShowTimeInMin minutes, then repeats at that interval
            // until CancelInvoke runs on death or destroy.
            InvokeRepeating("SetupToShowAd", adShowTimeInMin * 60, adShowTimeInMin * 60);
        }
    }

    public void UpdateScores()
    {
        MyDataController.UpdateScore(currentScore, currentKills);
    }

    /// <summary>
    /// Shows points against the next level threshold and fills the bar by progress within the
    /// current 1000-point band. For example, 2500 points gives "2500/3000" and (2500 - 2000) / 1000
    /// = 0.5. levelMinVal is a float, so the division is not integer division.
    /// </summary>
    public void UpdateGameplayCurrencyText()
    {
        long currentPoint = MyDataController.GetMyPoints();
        long levelMaxVal = GetLevel() * 1000;
        currencyText.text = currentPoint + "/" + levelMaxVal;

        float levelMinVal = levelMaxVal - 1000;

        levelProgressBar.fillAmount = (currentPoint - levelMinVal) / (levelMaxVal - levelMinVal);



    }

    /// <summary>
    /// Only marks the button as held; Update decides each frame whether drinking actually refills
    /// thirst.
    /// </summary>
    public void OnDrinkPressed()
    {
        if (isDrinkingEnabled)
        {
            GameController.SharedController().soundManager.PlayButtonTapSound();
            canDrink = true;
            player.DrinkStart();
        }
    }

    public void OnDrinkReleased()
    {
        if (isDrinkingEnabled)
        {
            canDrink = false;
            player.DrinkEnd();
        }
    }

    /// <summary>
    /// Restarts the eat bar from zero on each press, and OnEatReleased zeroes it too, so releasing
    /// early loses the progress.
    /// </summary>
    public void OnEatPressed()
    {
        if (isEatingEnabled)
        {
            GameController.SharedController().soundManager.PlayButtonTapSound();
            isEatButtonPressed = true;
            eatProgressBar.fillAmount = 0;

            player.EatStart();
        }
    }

    public void OnEatReleased()
    {
        if (isEatingEnabled)
        {
            isEatButtonPressed = false;
            eatProgressBar.fillAmount = 0;
            player.EatEnd(false);
        }
    }

    public void OnAttackPressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
        player.Attack();
    }

    public void OnJumpPressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
        player.Jump();
    }

    /// <summary>
    /// Fast run lasts only while the control is held; Update checks stamina each frame.
    /// </summary>
    public void OnFastRunPressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
        canRunFast = true;
    }

    public void OnFastRunReleased()
    {
        canRunFast = false;
    }

    /// <summary>
    /// The press count is kept in PlayerPrefs, so it survives restarts, and every third press (3,
    /// 6, 9) requests an interstitial. The map then opens with time frozen and the game marked
    /// inactive, so Escape closes it through AndroidControls.
    /// </summary>
    public void OnMapPressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
        int mapPressCount = PlayerPrefs.GetInt("MapPressCount");
        mapPressCount++;
        PlayerPrefs.SetInt("MapPressCount", mapPressCount);
        PlayerPrefs.Save();

        if (mapPressCount > 0 && mapPressCount % 3 == 0)
        {
            AdManager.ShowInterstial(false);
        }

        fullScreenMap.Show(player.transform, true);
        Time.timeScale = 0;
        GameController.SharedController().IsGameActive = false;
    }

    /// <summary>
    /// Undoes the freeze from both the map and the upgrades panel, since both set timeScale to 0
    /// and IsGameActive to false, then refreshes the HUD.
    /// </summary>
    public void OnFullScreenMapClosePressed()
    {
        Time.timeScale = 1;
        GameController.SharedController().IsGameActive = true;
        fullScreenMap.gameObject.SetActive(false);
        isInGameUpgradesPanelShowing = false;

        UpdateUI();
    }

    /// <summary>
    /// Freezes time like the map does; the flag makes Escape do nothing until
    /// OnFullScreenMapClosePressed clears it.
    /// </summary>
    public void OnUpgradesPressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
        Time.timeScale = 0;
        GameController.SharedController().IsGameActive = false;
        isInGameUpgradesPanelShowing = true;
    }

    public void OnStartHighFly()
    {
        player.StartHighFly();
    }

    public void OnEndHighFly()
    {
        player.EndHighFly();
    }

    /// <summary>
    /// Defaults to a 0.25-second duration over 4 loops; the last argument to Flash is passed as
    /// null.
    /// </summary>
    public void ShowFlashingMessage(string message, float duration = 0.25f, int loops = 4)
    {
        flashingMsgText.Flash(duration, loops, message, null);
    }

    public void ShowQuestTitle(string title)
    {
        questText.Show(title);
    }

    public void RefillHunger()
    {
        if (isEatingEnabled)
        {
            hungerSlider.Refill();
        }
    }

    public void UpdateMushroomCount()
    {
        mushroomCounterText.text = MyDataController.GetMushrooms().ToString();
    }

    /// <summary>
    /// Subscribes to the seven player events that OnDestroy later removes, points the minimap at
    /// the player and hides the portal button. The portal callback reads this.player when it runs,
    /// so it always ports the currently assigned player.
    /// </summary>
    public void AssignPlayer(PlayerController player,string onlinePlayerName = "")
    {
        this.player = player;
        this.player.OnDeath += OnPlayerDeath;
        this.player.OnShowDrinkButton += ShowDrinkButton;
        this.player.OnShowEatButton += ShowEatButton;
        this.player.OnReceiveReward += ReceiveReward;
        this.player.OnUpdateHealth += UpdateHealth;
        this.player.OnInitMovement += InitPlayerMovement;
        this.player.OnPortComplete += OnPortComplete;

        inGameMiniMap.m_Target = this.player.gameObject;

        portButton.gameObject.SetActive(false);
        portButton.OnPortPlayer = (Vector3 portPosition) =>
        {
            this.player.Port(portPosition);
        };
    }

    /// <summary>
    /// Unlike ReceiveReward, this adds points without refreshing the HUD, restoring health or
    /// counting a kill.
    /// </summary>
    public void IncreasePoints(int points)
    {
        MyDataController.IncrementPoints(points);
        currentScore += points;
    }

    #endregion Public Methods

    #region Public Properties

    public bool IsInGamePanelShowing
    {
        get
        {
            return isInGameUpgradesPanelShowing;
        }
    }

    #endregion Public Properties
}
