using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The tests share the engine's static state (PlayerPrefs, the scene, the time scale).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Session
{
	// A program started anew with no saved progress, time running, ads ready, on Android.
	public static void Reset()
	{
		File.Delete("PlayerPrefs.txt");
		Reload();
		Time.timeScale = 1;
		AdManager.adsAvailable = true;
		Application.platform = RuntimePlatform.Android;
		Host.HasQuit = false;
	}

	// What a restart of the program does to saved progress: it is saved, read back, and
	// MyDataController initializes again.
	public static void Restart()
	{
		PlayerPrefs.Save();
		Reload();
	}

	static void Reload()
	{
		PlayerPrefs.Load();
		typeof(MyDataController).GetField("isInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
	}

	public static string Start()
	{
		Reset();
		return Play.Start();
	}

	public static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	public static GameObject FindObject(string name)
	{
		foreach (Transform t in Object.FindObjectsOfType<Transform>())
			if (t.name == name)
				return t.gameObject;
		return null;
	}
}
