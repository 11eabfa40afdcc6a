/*
 * Shows itself and sets Time.timeScale to 0 to pause. The No button hides it, restores a time
 * scale of 1 and marks the game active.
 */
using UnityEngine;

public class PausePopup : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
		Time.timeScale = 0;
	}

	public void OnNoPressed()
	{
		gameObject.SetActive(false);
		Time.timeScale = 1;
		GameController.SharedController().IsGameActive = true;
	}
}
