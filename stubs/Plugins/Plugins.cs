// Stand-in for the AdMob, Chartboost and Flurry Android plugins: each call logs one line; no ad is ever served, no event is raised.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { TopCenter, BottomCenter }

public static class AdMobAndroid
{
	public static void init(string publisherId) { Debug.Log("AdMob init " + publisherId); }
	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) { Debug.Log("AdMob createBanner " + type + " " + placement); }
	public static void requestInterstital(string interstitialUnitId) { Debug.Log("AdMob requestInterstital " + interstitialUnitId); }
	public static bool isInterstitalReady() { return false; }
	public static void displayInterstital() { Debug.Log("AdMob displayInterstital"); }
}

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool a, bool b) { Debug.Log("Flurry onStartSession " + apiKey); }
	public static void logEvent(string eventName, bool isTimed) { Debug.Log("Flurry logEvent " + eventName); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Debug.Log("Flurry logEvent " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}

namespace Chartboost
{
	public static class CBBinding
	{
		public static void init(string appId, string appSignature) { Debug.Log("Chartboost init " + appId); }
		public static void cacheInterstitial(string location) { Debug.Log("Chartboost cacheInterstitial " + location); }
		public static void showInterstitial(string location) { Debug.Log("Chartboost showInterstitial " + location); }
	}

	public static class CBManager
	{
		public enum CBImpressionError { Internal, NoAdFound }

#pragma warning disable 0067 // declared for the game to subscribe; no ad network raises them here

		public static event Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
		public static event Action<string> didCacheInterstitialEvent;
		public static event Action<string> didCloseInterstitialEvent;
		public static event Action<string> didShowInterstitialEvent;
#pragma warning restore 0067
	}
}
