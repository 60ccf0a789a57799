// Stand-in for the store, leaderboard and sharing plug-in: it answers unpaid, and only a test's own
// call (purchasesGoThrough) lets a purchase go through.
using System;
using System.Collections.Generic;
using UnityEngine;

public class IPController
{
	public static IPController instance = new IPController ();
	public static event Action<int, string> OnProductPurchasedAtIndex;
	public static bool purchasesGoThrough;
	readonly List<int> bought = new List<int> ();
	int bestScore;

	public void BuyItemAtIndex (int index)
	{
		if (!purchasesGoThrough) {
			Debug.Log ("Store: the purchase of product " + index + " was not made");
			return;
		}
		bought.Add (index);
		OnProductPurchasedAtIndex?.Invoke (index, "purchase");
	}

	public void RestorePurchases ()
	{
		foreach (int index in bought) {
			OnProductPurchasedAtIndex?.Invoke (index, "restore");
		}
	}

	public void ReportScoreToLeaderboard (int score)
	{
		bestScore = Math.Max (bestScore, score);
	}

	public void ShowLeaderBoard ()
	{
		Debug.Log ("Leaderboard: best score " + bestScore);
	}

	public void SharingScreenshotWithMessage (string message)
	{
		Application.CaptureScreenshot ("share.png", 1);
		Debug.Log ("Share: " + message);
	}
}

// Stand-in for the store's review prompt: it only says that a review was asked; no prompt covers the screen.
public class RateMyGame : MonoBehaviour
{
	public static RateMyGame instance;
	public bool touchBlock;

	void Awake ()
	{
		instance = this;
	}

	public void AskForReview ()
	{
		Debug.Log ("Review: asked for a review");
	}
}

// Stand-in for the analytics component: it prints what it logs.
public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void StartSession ()
	{
		Debug.Log ("Analytics: session started");
	}

	public void LogScreen (string title)
	{
		Debug.Log ("Analytics: screen " + title);
	}
}

// Stand-in for the ad plug-in: ads are always loaded; a video is watched to its end unless skipVideo is set.
public class GoogleMobileAdController
{
	public static GoogleMobileAdController Instance = new GoogleMobileAdController ();
	public bool rewardVideoLoaded = true, skipVideo;

	public bool HasInterstitialAD ()
	{
		return true;
	}

	public void ShowInterstitial ()
	{
		Debug.Log ("Ads: interstitial shown");
	}

	public bool HasRewardVideoAD ()
	{
		return rewardVideoLoaded;
	}

	public void ShowRewardBasedVideo (Action<bool> callback)
	{
		Debug.Log ("Ads: reward video " + (skipVideo ? "skipped" : "watched"));
		callback (!skipVideo);
	}
}

// Stand-in for the Android launch-link plug-in: the parts of the URL that the host passed in.
public static class CustomUrlSchemeAndroid
{
	public static string launchUrl = "";

	static string Part (Func<Uri, string> part)
	{
		return Uri.TryCreate (launchUrl, UriKind.Absolute, out Uri uri) ? part (uri) : "";
	}

	public static string GetLaunchedUrl (bool fromIntent) { return Part (u => u.OriginalString); }
	public static string GetLaunchedUrlScheme (bool fromIntent) { return Part (u => u.Scheme); }
	public static string GetLaunchedUrlHost (bool fromIntent) { return Part (u => u.Host); }
	public static string GetLaunchedUrlPath (bool fromIntent) { return Part (u => u.AbsolutePath); }
	public static string GetLaunchedUrlQuery (bool fromIntent) { return Part (u => u.Query.TrimStart ('?')); }
}
