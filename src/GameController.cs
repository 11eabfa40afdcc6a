/*
 * Awake stores this instance in a static field that MiniQuest, PausePopup and PlayerController
 * reach through SharedController. Start then starts sound and the points UI, derives the player's
 * stats from upgrades, places the player at portPlaces[spawnIndex], and hands player and stats to
 * GameUI. AddPopup shows messages by cloning an inactive template.
 */
using System;
using UnityEngine;

/// <summary>
/// The game scene's root: holds the shared managers, places the player and starts the HUD.
/// </summary>
public class GameController : MonoBehaviour
{
	static GameController sharedController;

	public SoundManager soundManager;
	public GameUI gameUI;
	public GetPointsUI getPointsUI;
	public PlayerController player;
	public Transform[] portPlaces;
	public int spawnIndex;
	public Popup popupTemplate;

	public float baseHealth = 100;
	public float baseAttack = 10;
	public float baseStamina = 10;

	public bool IsGameActive { get; set; }

	public static GameController SharedController()
	{
		return sharedController;
	}

	void Awake()
	{
		sharedController = this;
		MyDataController.Initialize();
	}

	void Start()
	{
		soundManager.Init(1, 1);
		soundManager.PlayGameBackgroundSound();
		getPointsUI.Init();

		// Each stat is its base scaled by one plus the upgrade value. For example, an upgrade
		// value of 0.5 turns baseHealth 100 into 150.
		float health = baseHealth * (1 + MyDataController.GetUpgradeValue(UpgradeType.kHealth));
		float attack = baseAttack * (1 + MyDataController.GetUpgradeValue(UpgradeType.kAttack));
		float stamina = baseStamina * (1 + MyDataController.GetUpgradeValue(UpgradeType.kStamina));

		player.transform.position = portPlaces[spawnIndex].position;
		// fullHealth must be set before IncreaseHealth, which caps health at fullHealth. With a
		// cap of 0 the player would start at 0.
		player.fullHealth = health;
		player.IncreaseHealth(health);

		gameUI.AssignPlayer(player);
		gameUI.Init(health, attack, stamina, portPlaces, spawnIndex);
	}

	public void AddPopup(string msg, string buttonTitle, Action buttonAction)
	{
		// The clone copies the inactive template, hence the SetActive(true) that follows.
		Popup popup = Instantiate(popupTemplate);
		popup.gameObject.SetActive(true);
		popup.Init(msg, buttonTitle, buttonAction);
	}
}
