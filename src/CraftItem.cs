/*
 * Each time it is enabled, it caches whether its craft item type is unlocked, whitens its child
 * images if so, and exposes that cached flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftItem : MonoBehaviour {

	public CraftItemType itemType;
	bool isUnlocked;

	void OnEnable () {
		UpdateState ();
	}

	void UpdateState () {
		isUnlocked = MyDataController.IsCraftItemUnlocked (this.itemType);
		if (isUnlocked) {
			Image[] images = GetComponentsInChildren<Image> ();
			for (int i = 0; i < images.Length; i++) {
				images [i].color = Color.white;
			}
		}
	}

	public bool IsUnlocked () {
		return isUnlocked;
	}
}
