// The scene "Game" as a Unity scene would hold it, built in code: every field that a script reads is
// set, as the inspector would, and buttons are wired to their handlers. Placeholder AudioClips stand
// in for the missing sound.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the whole Game scene in one call to Build, setting every field a script reads and wiring
/// buttons. Objects without a parent go at the scene root. All objects are recorded in objects by
/// name.
/// </summary>
public static class GameScene
{
	// Every built object by name, for the start program's show and hide.
	public static Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

	/// <summary>
	/// Creates the object, parents it (a null parent leaves it at the root), sets its active state
	/// before any component is added, and registers it in objects.
	/// </summary>
	static GameObject Make(string name, Transform parent, bool active = true)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.SetActive(active);
		objects[name] = o;
		return o;
	}

	/// <summary>
	/// Places an object on the ground plane at (x, 0, z) and tags it. PlayerController finds water
	/// and prey by the tags "Water" and "Prey" given here.
	/// </summary>
	static GameObject At(string name, Transform parent, float x, float z, string tag = "Untagged")
	{
		GameObject o = Make(name, parent);
		o.transform.position = new Vector3(x, 0, z);
		o.tag = tag;
		return o;
	}

	/// <summary>
	/// Creates a named object and returns the component added to it, so one call yields a ready
	/// component on its own object.
	/// </summary>
	static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// Every button gets an Image first, then a Button. A listener is added only when onClick is
	/// given. Buttons built without one, such as Port, either receive their handler from their own
	/// component or have no handler at all.
	/// </summary>
	static Button Btn(string name, Transform parent, UnityAction onClick = null)
	{
		GameObject o = Make(name, parent);
		o.AddComponent<Image>();
		Button button = o.AddComponent<Button>();
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// The fill Image is a child named name plus "Fill". UIProgressBar.fillAmount reads and writes
	/// that Image, so the bar can't be used until this field is set. Setting fillAmount right after
	/// Bar returns, as is done for EatProgress, is fine.
	/// </summary>
	static UIProgressBar Bar(string name, Transform parent)
	{
		UIProgressBar bar = Add<UIProgressBar>(name, parent);
		bar.fillImage = Add<Image>(name + "Fill", bar.transform);
		return bar;
	}

	/// <summary>
	/// Sets a quest's title and reward on a component that already exists and returns it. The title
	/// only shows once MiniQuest.Start runs.
	/// </summary>
	static MiniQuest Quest(MiniQuest quest, string title, int rewardPoints)
	{
		quest.title = title;
		quest.rewardPoints = rewardPoints;
		return quest;
	}

	/// <summary>
	/// Drops the first character of the enum name. For example, UpgradeType.kHealth gives "Health",
	/// and the loops below then name the objects HealthUpgrade, HealthLevel, UpgradeHealth and
	/// HealthUpgradePrice.
	/// </summary>
	static string Name<T>(T type) { return type.ToString().Substring(1); }

	public static void Build()
	{
		objects.Clear();
		// First in the scene, so that its Start sets the HUD up before the quests show their titles.
		GameController controller = Add<GameController>("GameController", null);
		// "MainCamera" is the tag Unity uses to find Camera.main.
		Camera camera = Add<Camera>("Main Camera", null);
		camera.gameObject.tag = "MainCamera";

		SoundManager sound = Add<SoundManager>("SoundManager", null);
		sound.mainCamera = camera;
		sound.extraBackgroundSources = new AudioSource[0];
		// Walks the public fields of SoundManager. Each AudioClip field gets a one-second mono
		// clip (44100 samples at 44100 Hz) named after the field. Each AudioClip[] field gets two
		// such clips, with "1" and "2" added to the name. Fields of any other type keep what is
		// set above.
		foreach (FieldInfo f in typeof(SoundManager).GetFields())
		{
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(sound, AudioClip.Create(f.Name, 44100, 1, 44100, false));
			else if (f.FieldType == typeof(AudioClip[]))
				f.SetValue(sound, new[] { AudioClip.Create(f.Name + "1", 44100, 1, 44100, false), AudioClip.Create(f.Name + "2", 44100, 1, 44100, false) });
		}

		// The world: three portal places, the player, and near the first place food, water, prey
		// and an animal to tame, with their quests.
		Transform world = Make("World", null).transform;
		// The order sets the portal indices. GameController places the player at index spawnIndex,
		// which is never set here and so is 0, meaning Portal1 at the origin. PortalButton then
		// moves to (index + 1) % 3, so the first port goes to Portal2 at (100, 0, 0).
		Transform[] portPlaces = { At("Portal1", world, 0, 0).transform, At("Portal2", world, 100, 0).transform, At("Portal3", world, 0, 100).transform };
		PlayerController player = Add<PlayerController>("Player", null);
		// Meat at (2, 0, 0) is 2 units from a player at the origin, inside the default reach of 5.
		// The first Update therefore reports food in reach.
		GameObject food = At("Meat", world, 2, 0);
		food.AddComponent<EatingItem>();
		food.AddComponent<MiniMapItemPlacer>();
		Quest(food.AddComponent<MiniQuest>(), "Eat the meat", 200);
		// The lake at (-2, 0, 1) is about 2.24 from the origin, so the drink button is offered
		// from the start.
		At("Lake", world, -2, 1, "Water");
		// Attack takes the nearest prey within reach. From the origin that is the Boar at 3 first,
		// then the Raptor at 4. The Velociraptor at (8, 0, 8) is about 11.3 away, beyond reach 5.
		At("Boar", world, 3, 0, "Prey");
		At("Raptor", world, 0, -4, "Prey");
		At("Velociraptor", world, 8, 8, "Prey");
		// The Triceratops at (-3, 0, -2) is about 3.61 from the origin, so LaunchMushroom can
		// complete its quest without moving.
		GameObject animal = At("Triceratops", world, -3, -2);
		animal.AddComponent<TamedAnimal>();
		Quest(animal.AddComponent<MiniQuest>(), "Tame the triceratops", 500);
		// The WaterQuest object has no position set and no tag, so it does not count as water for
		// PlayerController.
		Quest(Add<WaterQuest>("WaterQuest", world), "Drink from the lake", 100);

		GameObject hud = Make("HUD", null);
		GameUI ui = hud.AddComponent<GameUI>();
		// The HUD object's own transform is the parent of every UI element below.
		Transform canvas = hud.transform;

		// The popup is an inactive template. GameController.AddPopup clones it and activates only
		// the clone.
		GameObject popupObj = Make("Popup", canvas, false);
		Popup popup = popupObj.AddComponent<Popup>();
		popup.msgText = Label("PopupMessage", popupObj.transform);
		// The caption Text sits under the button object, and the button itself gets no listener
		// here.
		popup.btnText = Label("PopupCaption", Btn("PopupButton", popupObj.transform).transform);

		GameObject pointsPanel = Make("GetPointsPanel", canvas, false);
		GetPointsUI points = pointsPanel.AddComponent<GetPointsUI>();
		points.freePanelObj = Make("FreePanel", pointsPanel.transform);
		points.paidPanelObj = Make("PaidPanel", pointsPanel.transform);
		points.totalPointsText = Label("TotalPoints", pointsPanel.transform);
		points.watchVideoRewardText = Label("WatchVideoReward", points.freePanelObj.transform);
		points.watchVideoRewardAmount = 500;
		points.pack1Points = 30000;
		points.pack2Points = 100000;
		Btn("WatchVideo", points.freePanelObj.transform, points.OnWatchVideoPressed);
		Btn("Share", points.freePanelObj.transform, points.OnSharePressed);
		Btn("LikeUs", points.freePanelObj.transform, points.OnLikeUsPressed);
		Btn("BuyRemoveAds", points.paidPanelObj.transform, points.OnRemoveAdsPressed);
		Btn("BuyPack1", points.paidPanelObj.transform, points.OnPurchasePack1Pressed);
		Btn("BuyPack2", points.paidPanelObj.transform, points.OnPurchasePack2Pressed);
		Btn("RestorePurchases", points.paidPanelObj.transform, points.OnRestorePurchasesPressed);
		Btn("ClosePoints", pointsPanel.transform, () => pointsPanel.SetActive(false));

		GameObject shop = Make("ShopPanel", canvas, false);
		// There is one upgrade row per UpgradeType value, three in all, each with a level bar, an
		// upgrade button and a price label.
		foreach (UpgradeType type in System.Enum.GetValues<UpgradeType>())
		{
			UpgradeElement upgrade = Add<UpgradeElement>(Name(type) + "Upgrade", shop.transform);
			upgrade.type = type;
			upgrade.progressBar = Bar(Name(type) + "Level", upgrade.transform);
			upgrade.upgradeButton = Btn("Upgrade" + Name(type), upgrade.transform);
			upgrade.priceText = Label(Name(type) + "UpgradePrice", upgrade.transform);
		}
		// There is one shop item per MagicType value, four in all, each priced 1000 and awarding
		// 3.
		foreach (MagicType type in System.Enum.GetValues<MagicType>())
		{
			MagicElement magic = Add<MagicElement>(Name(type) + "Item", shop.transform);
			magic.type = type;
			magic.priceText = Label(Name(type) + "Price", magic.transform);
			magic.totalCountText = Label(Name(type) + "Count", magic.transform);
			magic.purchaseButton = Btn("Buy" + Name(type), magic.transform);
			magic.purchasePrice = 1000;
			magic.awardCount = 3;
			magic.disabledColor = new Color(0.5f, 0.5f, 0.5f);
		}
		// Closing the shop hides the panel first, then calls the same GameUI handler as closing
		// the full-screen map.
		Btn("CloseShop", shop.transform, () =>
		{
			shop.SetActive(false);
			ui.OnFullScreenMapClosePressed();
		});

		GameObject craft = Make("CraftPanel", canvas, false);
		foreach (MagicType type in System.Enum.GetValues<MagicType>())
		{
			// There is one recipe per MagicType. Each recipe holds a CraftButton with a child
			// named "active", an icon, and one CraftItem per CraftItemType.
			Transform recipe = Make(Name(type) + "Recipe", craft.transform).transform;
			CraftButton craftButton = Btn("Craft" + Name(type), recipe).gameObject.AddComponent<CraftButton>();
			// All four recipes create a child named "active". Since the enum runs kInvincibility,
			// kIceBall, kFireball, kElectricity, objects["active"] ends up holding the one under
			// CraftElectricity.
			Make("active", craftButton.transform);
			craftButton.magicType = type;
			craftButton.targetImage = Add<Image>(Name(type) + "Icon", recipe);
			// ToArray runs the lazy Select at once, so all three CraftItems are created now, named
			// for example IceBallBook, IceBallNymph and IceBallPotion.
			craftButton.craftItems = System.Enum.GetValues<CraftItemType>().Select(item =>
			{
				CraftItem craftItem = Add<CraftItem>(Name(type) + Name(item), recipe);
				craftItem.itemType = item;
				craftItem.gameObject.AddComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
				return craftItem;
			}).ToArray();
			craftButton.targetImage.color = new Color(0.5f, 0.5f, 0.5f);
		}
		Btn("CloseCraft", craft.transform, () => craft.SetActive(false));

		// The HUD, with everything GameUI names.
		ui.isDrinkingEnabled = true;
		ui.isEatingEnabled = true;
		ui.adShowTimeInMin = 3;
		ui.levelText = Label("Level", canvas);
		ui.currencyText = Label("Currency", canvas);
		ui.levelProgressBar = Bar("LevelProgress", canvas);
		// The three sliders each carry both a UIProgressBar and a DecreasingSlider on one object.
		// GameUI is given the DecreasingSlider.
		ui.healthSlider = Bar("Health", canvas).gameObject.AddComponent<DecreasingSlider>();
		ui.hungerSlider = Bar("Hunger", canvas).gameObject.AddComponent<DecreasingSlider>();
		ui.thirstSlider = Bar("Thirst", canvas).gameObject.AddComponent<DecreasingSlider>();
		ui.staminaBar = Bar("Stamina", canvas);
		ui.instructionsText = Label("Instructions", canvas, "Hunt, eat and drink to survive.");
		ui.questText = Label("QuestTitle", canvas).gameObject.AddComponent<FadingText>();
		ui.flashingMsgText = Label("FlashingMessage", canvas).gameObject.AddComponent<FlashUIElement>();
		// The flashing message and the ad countdown start hidden.
		ui.flashingMsgText.gameObject.SetActive(false);
		ui.adShowText = Label("AdCountdown", canvas);
		ui.adShowText.gameObject.SetActive(false);
		ui.newPlayerEntryText = Label("PlayerEntries", canvas);
		ui.invinciblityButton = Btn("Invincibility", canvas);
		ui.iceBallButton = Btn("IceBall", canvas);
		ui.fireBallsButton = Btn("Fireballs", canvas);
		ui.electricityButton = Btn("Electricity", canvas);
		ui.pauseButton = Btn("Pause", canvas);
		ui.drinkButton = Btn("Drink", canvas);
		ui.eatButton = Btn("Eat", canvas);
		// The eat progress bar is a child of the Eat button and starts empty.
		ui.eatProgressBar = Bar("EatProgress", ui.eatButton.transform);
		ui.eatProgressBar.fillAmount = 0;
		ui.mushroomButton = Btn("Mushroom", canvas);
		ui.mushroomCounterText = Label("MushroomCount", ui.mushroomButton.transform);
		ui.highFlyButton = Btn("HighFly", canvas);
		// PortalButton's Awake adds its own click listener, so Btn is called here without a
		// handler.
		ui.portButton = Btn("Port", canvas).gameObject.AddComponent<PortalButton>();
		Btn("Attack", canvas, ui.OnAttackPressed);
		Btn("Jump", canvas, ui.OnJumpPressed);
		Btn("Map", canvas, ui.OnMapPressed);
		// GameUI's handler runs before the shop panel is shown.
		Btn("Upgrades", canvas, () =>
		{
			ui.OnUpgradesPressed();
			shop.SetActive(true);
		});
		MoveLeftRight arrow = Add<MoveLeftRight>("MushroomArrow", canvas);
		arrow.xPosDecVal = 20;
		arrow.animTime = 0.5f;
		arrow.ease = Ease.InOutSine;
		ui.mushroomArrow = arrow.gameObject;

		ui.inGameMiniMap = Add<bl_MiniMap>("MiniMap", canvas);
		ui.gameMiniMapObj = ui.inGameMiniMap.gameObject;
		// The full-screen map starts hidden. FullScreenMap.Show activates it and moves its marker.
		ui.fullScreenMap = Add<FullScreenMap>("FullScreenMap", canvas, false);
		ui.fullScreenMap.targetMarker = Make("MapMarker", ui.fullScreenMap.transform).transform;
		Btn("CloseMap", ui.fullScreenMap.transform, ui.OnFullScreenMapClosePressed);

		// Both popups start hidden. PausePopup.Show later activates its popup and sets
		// Time.timeScale to 0.
		ui.pausePopup = Add<PausePopup>("PausePopup", canvas, false);
		Label("PauseTitle", ui.pausePopup.transform, "Paused");
		Btn("No", ui.pausePopup.transform, ui.pausePopup.OnNoPressed);
		ui.rideAskPopup = Add<RideAskPopup>("RideAskPopup", canvas, false);

		GameOverPopup gameOver = Add<GameOverPopup>("GameOverPopup", canvas, false);
		Label("GameOverTitle", gameOver.transform, "Game Over");
		gameOver.resetBossesBtnObj = Btn("ResetBosses", gameOver.transform, gameOver.OnResetBossesPressed).gameObject;
		gameOver.offlineBtnObjs = new[]
		{
			Btn("Restart", gameOver.transform, gameOver.OnRestartPressed).gameObject,
			Btn("MoreGames", gameOver.transform, gameOver.OnMoreGamePressed).gameObject,
			Btn("BonusPoints", gameOver.transform, gameOver.OnBonusPointsPressed).gameObject,
			Btn("Respawn", gameOver.transform, gameOver.OnRespawnPressed).gameObject,
			Btn("RemoveAds", gameOver.transform, gameOver.OnRemoveAdsPressed).gameObject
		};
		// The online button list is set to an empty array.
		gameOver.onlineBtnObjs = new GameObject[0];
		ui.gameOverPopup = gameOver;

		// GameController.Start reads the first five of these fields. popupTemplate is used only by
		// AddPopup.
		controller.soundManager = sound;
		controller.gameUI = ui;
		controller.getPointsUI = points;
		controller.player = player;
		controller.portPlaces = portPlaces;
		controller.popupTemplate = popup;
	}
}
