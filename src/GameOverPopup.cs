/*
 * Game-over panel that shows the offline buttons, hides the online ones and the reset-bosses
 * button, and plays a tap sound for most presses. Restart reloads the active scene by name. Bonus
 * points run a rewarded-video flow: availability is checked and RewardedVideoSeen is registered as
 * the completion callback. When that callback fires, it unregisters itself, adds the configured
 * reward to the stored points and reports the amount in a popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverPopup : MonoBehaviour {

	public GameObject resetBossesBtnObj;
	public GameObject[] offlineBtnObjs;
	public GameObject[] onlineBtnObjs;


	void ShowOfflineButtons(bool show) {
		EnableObjs (offlineBtnObjs, show);
	}

	void ShowOnlineButtons(bool show) {
		EnableObjs (onlineBtnObjs, show);
	}

	void EnableObjs(GameObject[] objs, bool enable) {
		for(int i=0; i<objs.Length; i++) {
			objs [i].SetActive (enable);
		}
	}

	void RewardedVideoSeen () {
		AdManager.UnRegisterRewardVideoCompletion ();
		AwardPoints(GameController.SharedController().getPointsUI.watchVideoRewardAmount);
		GameController.SharedController().AddPopup("You have earned " + GameController.SharedController().getPointsUI.watchVideoRewardAmount + " points by watching a video.", "Ok", null);
	}

	void AwardPoints(int points) {
		MyDataController.IncrementPoints (points);
	}

	public void Show() {
		gameObject.SetActive (true);
		// Each Show puts the buttons back into the offline layout, whatever was visible before.
		resetBossesBtnObj.SetActive (false);
		ShowOfflineButtons (true);
		ShowOnlineButtons (false);
	}

	public void Hide() {
		gameObject.SetActive (false);
	}

	public void OnRemoveAdsPressed() {
		GameController.SharedController().soundManager.PlayButtonTapSound();
		GameController.SharedController().getPointsUI.OnRemoveAdsPressed();
	}

	public void OnRestartPressed() {
		GameController.SharedController().soundManager.PlayButtonTapSound();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void OnMoreGamePressed() {
		GameController.SharedController().soundManager.PlayButtonTapSound();
		AdManager.ShowInterstial(true);
	}

	public void OnResetBossesPressed() {
		GameController.SharedController().soundManager.PlayButtonTapSound();
	}


	public void OnRespawnPressed() {
		GameController.SharedController().AddPopup("Please Wait...", string.Empty, null);
		GameController.SharedController().soundManager.PlayButtonTapSound();
	}

	public void OnBonusPointsPressed() {
		// Returning here registers no callback, so no points are awarded without a video.
		if(!AdManager.IsRewardedVideoAvailable ()) {
			GameController.SharedController().AddPopup("No Video available right now. Try again later.", "Ok", null);
			return;
		}

		AdManager.RegisterRewardVideoCompletion (RewardedVideoSeen);
		AdManager.ShowRewardedVideo ();
	}
}
