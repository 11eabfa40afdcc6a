/*
 * Shows a craft button whose magic item can be unlocked only once every listed craft item is
 * unlocked. About 0.2 s after it is enabled, it reads each CraftItem's cached flag. When all are
 * unlocked, it whitens the target image's children and leaves the button pressable only while the
 * magic item is still locked. Pressing the button unlocks the magic item and disables the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftButton : MonoBehaviour {

	public MagicType magicType;
	public CraftItem[] craftItems;
	public Image targetImage;

	void Awake () {
		GetComponent<Button>().onClick.AddListener (() => {
			OnPressedCraftButton();
		});
	}

	void OnEnable() {
		Invoke ("UpdateState", 0.2f);
	}

	void OnDisable() {
		CancelInvoke ();
	}

	void SetButtonInteractable(bool interactable) {
		GetComponent<Button> ().interactable = interactable;
		transform.Find ("active").gameObject.SetActive (interactable);
	}

	/// <summary>
	/// An empty craftItems array counts as all unlocked.
	/// </summary>
	bool AreAllCraftItemsUnlocked() {
		bool allUnlocked = true;
		for(int i=0; i<craftItems.Length; i++) {
			if (!craftItems [i].IsUnlocked ()) {
				allUnlocked = false;
				break;
			}
		}

		return allUnlocked;
	}

	void OnPressedCraftButton () {
		MyDataController.UnlockMagicItem (magicType);
		SetButtonInteractable (false);
		GameController.SharedController ().soundManager.PlayCraftButtonSound ();
	}

	void UpdateState () {
		if (AreAllCraftItemsUnlocked ()) {
			Image[] images = targetImage.GetComponentsInChildren<Image> ();
			for (int i = 0; i < images.Length; i++) {
				images [i].color = Color.white;
			}

			SetButtonInteractable (!MyDataController.IsMagicItemUnlocked (magicType));
		} else {
			SetButtonInteractable (false);
		}
	}
}
