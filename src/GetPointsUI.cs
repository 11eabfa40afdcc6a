/*
 * Runs the points shop screen: it shows the stored point total, pays points for a watched rewarded
 * video and for in-app purchases, and offers restore, share and like actions. Init must be called
 * to hook the KTInApp purchase and restore events. It unsubscribes first, so repeated calls leave
 * one subscription each, and OnDestroy removes them. Successful purchases and restores both go
 * through Reward, which maps a product ID to removing ads or to one of two point packs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class GetPointsUI : MonoBehaviour
{
    #region Editor Variables
    public GameObject freePanelObj;
    public GameObject paidPanelObj;
    public Text totalPointsText;
    public Text watchVideoRewardText;

    public int watchVideoRewardAmount;

    public int pack1Points;
    public int pack2Points;
    #endregion Editor Variables

    #region MonoBehavior Callbacks
    void OnDestroy()
    {
        UnRegisterInAppEvents();
    }
    #endregion MonoBehavior Callbacks
    /// <summary>
    /// Shared by Init and OnDestroy; removing a handler that was never added has no effect on a C#
    /// event.
    /// </summary>
    void UnRegisterInAppEvents(){
		KTInApp.SharedController().KTPurchaseSuccessful -= Handle_KTPurchaseSuccessful;
		KTInApp.SharedController().KTPurchaseFailed -= Handle_KTPurchaseFailed;
		KTInApp.SharedController().KTRestorePurchaseSuccessful -= Handle_KTRestorePurchaseSuccessful;
		KTInApp.SharedController().KTRestorePurchaseFailed -= Handle_KTRestorePurchaseFailed;
    }
    #region Private Methods
    /// <summary>
    /// Each time the screen opens, it hides the paid panel, moves the free panel to x = -205 while
    /// keeping its y and z, and refreshes both labels.
    /// </summary>
    void OnEnable()
    {
        paidPanelObj.SetActive(false);
        freePanelObj.transform.localPosition = new Vector3(-205, freePanelObj.transform.localPosition.y, freePanelObj.transform.localPosition.z);

        // For example, 500 shows as "500 AP".
        watchVideoRewardText.text = watchVideoRewardAmount.ToString() + " AP";

        UpdateTotalPointsText();
    }

    #region Delegate Callbacks
    void Handle_KTPurchaseSuccessful(string productId)
    {
        Reward(productId);
    }

    void Handle_KTPurchaseFailed(string error)
    {
    }

    void Handle_KTRestorePurchaseSuccessful(string productId)
    {
        Reward(productId);
    }

    void Handle_KTRestorePurchaseFailed(string error)
    {
    }
    #endregion Delegate Callbacks

    /// <summary>
    /// Product IDs not listed fall through the switch and reward nothing. Restores are rewarded
    /// exactly as purchases are, and a point pack also refreshes the total.
    /// </summary>
    void Reward(string productId)
    {
        switch (productId)
        {
            case "com.quatalin.tamed.jurassic.removeads":
                MyDataController.PurchaseRemoveAds();
                AdManager.RemoveAds();
                break;

            case "com.quatalin.tamed.jurassic.adventurepoints30000":
                AwardPoints(pack1Points);
                break;

            case "com.quatalin.tamed.jurassic.adventurepoints100000":
                AwardPoints(pack2Points);
                break;
        }
    }
    void UpdateTotalPointsText()
    {
        // "n0" adds group separators and no decimals; for example, 30000 shows as "30,000" under
        // an English culture.
        totalPointsText.text = MyDataController.GetMyPoints().ToString("n0");
    }

    void AwardPoints(int points)
    {
        MyDataController.IncrementPoints(points);
        UpdateTotalPointsText();
    }

    /// <summary>
    /// Unregistering first means this callback runs once per registration; the points are added
    /// before the confirmation popup appears.
    /// </summary>
    void RewardedVideoSeen()
    {
        AdManager.UnRegisterRewardVideoCompletion();
        AwardPoints(watchVideoRewardAmount);
        //Show Dialog
        GameController.SharedController().AddPopup
            ("You have earned " + watchVideoRewardAmount + " points by watching a video.", "Ok", null);
    }

    /// <summary>
    /// Returns an empty string on any platform other than Android and iPhone.
    /// </summary>
    string GetShareURL()
    {
        string url = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            url = "https://play.google.com/store/apps/details?id=com.quatalin.tamed.jurassic";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url = "https://itunes.apple.com/app/idYOUR_APP_ID";
        }

        return url;
    }
    #endregion Private Methods

    #region Public Methods
    public void Init()
    {
        //registering in app events again because when scene changes, it somehow clears previously added events.
        UnRegisterInAppEvents();

        KTInApp.SharedController().KTPurchaseSuccessful += Handle_KTPurchaseSuccessful;
        KTInApp.SharedController().KTPurchaseFailed += Handle_KTPurchaseFailed;
        KTInApp.SharedController().KTRestorePurchaseSuccessful += Handle_KTRestorePurchaseSuccessful;
        KTInApp.SharedController().KTRestorePurchaseFailed += Handle_KTRestorePurchaseFailed;
    }

    public void OnRemoveAdsPressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
    }

    public void OnPurchasePack1Pressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
    }

    public void OnPurchasePack2Pressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();
    }

    public void OnRestorePurchasesPressed()
    {
        // A restore is requested only on the iPhone player; elsewhere this button does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            KTInApp.SharedController().RestorePurchases();
        }
    }

    public void OnWatchVideoPressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();

        // The completion callback is registered before the video starts, so a finished video
        // reaches RewardedVideoSeen.
        if (!AdManager.IsRewardedVideoAvailable())
        {
            GameController.SharedController().AddPopup("No Video available right now. Try again later.", "Ok", null);
        }
        else
        {
            AdManager.RegisterRewardVideoCompletion(RewardedVideoSeen);
            AdManager.ShowRewardedVideo();
        }
    }

    public void OnSharePressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();

        string message = "Come check out Tamed Jurrasic. Complete the quests, Defeat Bosses and Super Bosses. Boars, Raptors, Velociraptors. Huge Open World. Free Free Free!! ";
        string url = GetShareURL();

        // Android shares through ShareBunch and iPhone through ShareController; other platforms
        // share nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            ShareBunch.GetInstance().ShareText(message + url);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            ShareController.SharedController().ShowView(message + url, null, 0, 0);
        }
    }

    public void OnLikeUsPressed()
    {
        GameController.SharedController().soundManager.PlayButtonTapSound();

        //Open FB URL
        Application.OpenURL("https://www.facebook.com/quatalingames/");
    }
    #endregion Public Methods
}
