// The rules that the jobs rest on, related cases grouped.
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
	// Holds to x (given from the next stand) and lets the stick land: the points won, or -1 for a game over.
	static int Land (System.Func<Bounds, float> x)
	{
		// A lost game is restarted first, so every landing starts in a live round and the score
		// difference counts only this landing.
		if (Game.isGameOver) {
			Do ("click Restart");
			Do ("wait 1");
		}
		int score = Game.score;
		HoldTo (x (NextStand));
		Do ("wait 3");
		return Game.isGameOver ? -1 : Game.score - score;
	}

	[Fact]
	public void LandingAndPerfectMargins ()
	{
		GoogleMobileAdController.Instance.rewardVideoLoaded = false;
		StartGame ();
		Assert.Equal (1, Land (s => s.min.x + 0.005f));
		Assert.Equal (-1, Land (s => s.min.x - 0.05f));
		Assert.Equal (-1, Land (s => s.max.x + 0.005f));
		// Per these margins, 0.005 inside either edge decides landing or falling, 0.01 from the
		// centre scores 2 as a perfect landing, and 0.055 from it scores only 1.
		Assert.Equal (2, Land (s => s.center.x + 0.01f));
		Assert.Equal (1, Land (s => s.center.x + 0.055f));
	}

	[Fact]
	public void InterstitialEveryThirdGameOverUntilAdsAreRemoved ()
	{
		GoogleMobileAdController.Instance.rewardVideoLoaded = false;
		StartGame ();
		for (int i = 1; i <= 6; i++) {
			Miss ();
			Do ("wait 2");
			// The log count stays 0 through two game overs and is 1 from the third on.
			Assert.Equal (i < 3 ? 0 : 1, log.ToString ().Split ("interstitial shown").Length - 1);
			// From the third game over ads count as removed, so the sixth adds no second
			// interstitial.
			PlayerPrefsX.SetBool (GameKeys.kPrefRemovedAds, i >= 3);
			Do ("click Restart");
			Do ("wait 1");
		}
	}

	[Fact]
	public void CountdownReachingZeroEndsTheGame ()
	{
		StartGame ();
		Miss ();
		Do ("wait 5.2");
		Assert.Equal ("0", Shown ("CountDown"));
		Do ("wait 1.1");
		Assert.Null (GameObject.Find ("ResumePanel"));
		Assert.NotNull (GameObject.Find ("GameOverPanel"));
	}

	[Fact]
	public void RegisterRefusedForAWrongCode ()
	{
		// With a salt other than the game's, the server's code check fails and nothing gets
		// registered.
		RewardsServer.salt = "another salt";
		CustomUrlSchemeAndroid.launchUrl = "jalmedex://open?device-id=J1";
		Do ("foreground");
		Assert.Contains ("label: Sorry, Jalmedex's registration failed.", GUI.drawn);
		Assert.Empty (RewardsServer.registered);
	}
}
