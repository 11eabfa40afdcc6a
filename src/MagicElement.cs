/*
 * Shop row for one magic item type. When enabled, it shows the price and owned count, or a greyed
 * Locked state, and a purchase buys awardCount items for purchasePrice points. A successful
 * purchase refreshes the row and then calls the OnPurchaseSuccessful callback if one is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicElement : MonoBehaviour {

	public System.Action OnPurchaseSuccessful;

	public MagicType type;
	public Text priceText;
	public Text totalCountText;
	public Button purchaseButton;
	public int purchasePrice;
	public int awardCount; //1, 2, 3....
	public Color disabledColor;

	void Awake() {
		purchaseButton.onClick.AddListener (OnPurchasePressed);
	}

	void OnEnable () {
		UpdateUI ();
	}

	void UpdateUI() {
		bool unlocked = MyDataController.IsMagicItemUnlocked (type);
		if(unlocked) {
			priceText.text = purchasePrice.ToString () + " AP";

			long total = MyDataController.GetMyMagicItem (type);
			totalCountText.text = total.ToString ();
			SetColor (Color.white);

		} else {
			SetColor (disabledColor);
			totalCountText.text = "0";
			priceText.text = "Locked";
		}
		purchaseButton.interactable = unlocked;
	}

	void SetColor(Color color) {
		// Children named bg keep their color, so only the foreground images are tinted; every
		// child Text is tinted.
		Image[] images = gameObject.GetComponentsInChildren<Image> ();
		if(images != null && images.Length > 0) {
			for (int i = 0; i < images.Length; i++) {
				if (!images[i].name.Equals ("bg")){
					images [i].color = color;
				}
			}
		}

		Text[] texts = gameObject.GetComponentsInChildren<Text> ();
		if(texts != null && texts.Length > 0) {
			for(int i=0; i<texts.Length; i++) {
				texts [i].color = color;
			}
		}
	}

	void OnPurchasePressed() {
		long total = MyDataController.GetMyPoints ();
		// Points equal to the price are enough: with 150 points and a price of 150, the purchase
		// goes through.
		if(total >= purchasePrice) {
			GameController.SharedController ().soundManager.PlayMagicPurchaseSound ();
			MyDataController.DecrementPoints (purchasePrice);
			MyDataController.IncrementMyMagicItem (type, awardCount);
			UpdateUI ();

			if (OnPurchaseSuccessful != null) {
				OnPurchaseSuccessful ();
			}
		} else {
			GameController.SharedController ().soundManager.PlayButtonTapSound ();
			GameController.SharedController ().AddPopup ("Not Enough Points to purchase this item.", "Ok", null);
		}
	}
}
