/*
 * Shop row for one upgrade type, whose stored value also fills the progress bar. Each refresh
 * recomputes the price from that value. A paid upgrade deducts points, raises the stored value,
 * refreshes the row and calls OnPurchaseSuccessful if it is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeElement : MonoBehaviour {

	public System.Action OnPurchaseSuccessful;

	public UpgradeType type;
	public UIProgressBar progressBar;
	public Button upgradeButton;
	public Text priceText;
	int upgradesPrice;
	public int startUpgradePrice = 100;

	void Awake() {
		upgradeButton.onClick.AddListener (OnUpgradePressed);
	}

	void OnEnable () {
		UpdateUI ();
	}

	void UpdateUI() {
		float upgradeVal = MyDataController.GetUpgradeValue (type);
		int count = 1;
		// Doubles the price once per 0.1 step below the value: a value of 0 keeps the default
		// start price of 100, and 0.2 gives two doublings, or 400.
		for(float i=0; i<upgradeVal; i+=0.1f) {
			count *= 2;
		}
		upgradesPrice = startUpgradePrice * count;

		progressBar.fillAmount = upgradeVal;
		priceText.text = upgradesPrice.ToString () + " AP";

		//if its completed
		if (upgradeVal == 0.99f) {
			upgradeButton.gameObject.SetActive (false);
		}
	}

	void OnUpgradePressed() {
		long total = MyDataController.GetMyPoints ();
		if(total >= upgradesPrice) {
			GameController.SharedController ().soundManager.PlayUpgradeSound ();
			MyDataController.DecrementPoints (upgradesPrice);
			MyDataController.IncrementUpgradeValue (type);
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
