// Stand-ins for the ad and analytics SDKs (AdColony, AdmobAd, GoogleAnalytics, IAS_Manager). No network: a rewarded-
// video zone is available once configured and showing it finishes at once; the others keep what was asked of them.
using System;
using UnityEngine;

public static class AdColony
{
	static string[] Zones = new string[0];
	public static Action<bool> OnVideoFinished;
	public static Action<bool, string, int> OnV4VCResult;

	public static void Configure(string appVersion, string appId, string[] zoneIds) { Zones = zoneIds; }
	public static bool IsV4VCAvailable(string zoneId) { return Array.IndexOf(Zones, zoneId) >= 0; }
	public static void OfferV4VC(bool postPopup, string zoneId) { ShowV4VC(postPopup, zoneId); }

	public static void ShowV4VC(bool postPopup, string zoneId)
	{
		if (IsV4VCAvailable(zoneId) && OnVideoFinished != null) OnVideoFinished(true);
	}
}

public class AdmobAd
{
	static readonly AdmobAd Ad = new AdmobAd();
	public bool InterstitialLoaded;

	public static AdmobAd Instance() { return Ad; }
	public void LoadInterstitialAd(bool hide) { InterstitialLoaded = true; }
	public void ShowInterstitialAd() { InterstitialLoaded = false; }
}

// The analytics object of the main menu scene.
public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics Instance;
	public string LastScreen;

	void Awake() { Instance = this; }
	public void LogScreen(string title) { LastScreen = title; }
}

public class IAS_Manager
{
	public static readonly IAS_Manager Instance = new IAS_Manager();

	// No banners are shown here.
	public void ResetMainBanners() { }
}
