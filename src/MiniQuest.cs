using UnityEngine;

/// <summary>
/// A small quest on an object: its title shows at start, and completing it pays rewardPoints once.
/// </summary>
public class MiniQuest : MonoBehaviour
{
	public string title;
	public int rewardPoints;

	void Start()
	{
		GameController.SharedController().gameUI.ShowQuestTitle(title);
	}

	public void CompleteMiniQuest()
	{
		GameUI gameUI = GameController.SharedController().gameUI;
		gameUI.IncreasePoints(rewardPoints);
		gameUI.UpdateGameplayCurrencyText();
		gameUI.ShowFlashingMessage("Quest Complete!");
		GameController.SharedController().soundManager.PlayQuestCompleteSound();
		Destroy(this);
	}
}
