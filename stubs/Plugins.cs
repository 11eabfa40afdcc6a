// Stand-ins for the game's plug-ins, which cannot be had here: the ad service (AdManager), in-app
// purchases (KTInApp), the save helper kit (KTPlayerPrefs), the share sheets (ShareBunch,
// ShareController) and the minimap asset (bl_MiniMap). Ads and shares print what a person would see;
// the store never reports a payment by itself.
using System;
using UnityEngine;

public static class AdManager
{
	public static Action OnAdStart;
	public static Action OnAdEnd;

	// False once ads are removed; a test may also set it to have no ad ready.
	public static bool adsAvailable = true;

	static Action rewardVideoCompletion;

	public static bool IsInterstitialAvailable() { return adsAvailable; }

	public static bool IsRewardedVideoAvailable() { return adsAvailable; }

	public static void RegisterRewardVideoCompletion(Action completion) { rewardVideoCompletion = completion; }

	public static void UnRegisterRewardVideoCompletion() { rewardVideoCompletion = null; }

	public static void ShowInterstial(bool moreGames) { Show("interstitial" + (moreGames ? " (more games)" : ""), null); }

	public static void ShowRewardedVideo() { Show("rewarded video", rewardVideoCompletion); }

	public static void RemoveAds() { adsAvailable = false; }

	static void Show(string ad, Action completion)
	{
		if (!adsAvailable)
			return;
		Console.WriteLine("ad: " + ad);
		if (OnAdStart != null)
			OnAdStart();
		if (completion != null)
			completion();
		if (OnAdEnd != null)
			OnAdEnd();
	}
}

public class KTInApp
{
	static KTInApp sharedController = new KTInApp();

	public Action<string> KTPurchaseSuccessful;
	public Action<string> KTPurchaseFailed;
	public Action<string> KTRestorePurchaseSuccessful;
	public Action<string> KTRestorePurchaseFailed;

	public static KTInApp SharedController() { return sharedController; }

	public void RestorePurchases()
	{
		Console.WriteLine("store: restore purchases: nothing was bought");
		if (KTRestorePurchaseFailed != null)
			KTRestorePurchaseFailed("Nothing to restore");
	}
}

public static class KTPlayerPrefs
{
	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }

	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public static long GetLong(string key)
	{
		long value;
		return long.TryParse(PlayerPrefs.GetString(key), out value) ? value : 0;
	}

	public static void SetLong(string key, long value) { PlayerPrefs.SetString(key, value.ToString()); }

	public static string GetString(string key) { return PlayerPrefs.GetString(key); }

	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
}

public class ShareBunch
{
	static ShareBunch instance = new ShareBunch();

	public static ShareBunch GetInstance() { return instance; }

	public void ShareText(string text) { Console.WriteLine("share: " + text); }
}

public class ShareController
{
	static ShareController sharedController = new ShareController();

	public static ShareController SharedController() { return sharedController; }

	public void ShowView(string text, string imagePath, int x, int y) { Console.WriteLine("share: " + text); }
}

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}
