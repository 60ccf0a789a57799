// One short test a job of shared/jobs.md, played through the example's levels.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each scenario drives the game through the base class's helpers, then checks objects by name,
/// shown texts, saved prefs, static flags and the captured console log.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void HomeScreen ()
	{
		Assert.Equal ("PLAY", Shown ("Play"));
		Assert.StartsWith ("background", GameObject.Find ("Background").GetComponent<Image> ().sprite.name);
		Assert.Equal ("0", Shown ("Gems"));
		Assert.Equal ("25", Shown ("Price1"));
		Assert.NotNull (GameObject.Find ("Lock1"));
		Assert.Null (GameObject.Find ("Lock0"));
		Assert.Null (GameObject.Find ("Icon1"));
		Image icon = GameObject.Find ("Icon0").GetComponent<Image> ();
		string frame = icon.sprite.name;
		// A different sprite 0.2 seconds later shows the icon is animated frame by frame.
		Do ("wait 0.2");
		Assert.NotEqual (frame, icon.sprite.name);
		Assert.Contains ("Analytics: screen Home Screen", log.ToString ());
		// The stub reads the language from LANG, so restarting level 0 under an Italian locale
		// relabels Play; LANG is put back right after Start so later starts read English.
		Environment.SetEnvironmentVariable ("LANG", "it_IT.UTF-8");
		Host.Start (0);
		Environment.SetEnvironmentVariable ("LANG", "en_US.UTF-8");
		Assert.Equal ("GIOCA", Shown ("Play"));
	}

	[Fact]
	public void ChooseOrUnlockCharacter ()
	{
		Do ("click Hero1");
		Do ("wait 1");
		Assert.Equal ("0", Shown ("Gems"));
		Assert.NotNull (GameObject.Find ("Lock1"));
		// Unlocking spends the price: 30 gems minus 25 leaves 5, and a second later the selected
		// icon moves to character 1.
		PlayerPrefs.SetInt (GameKeys.kPrefDimondScore, 30);
		Do ("click Hero1");
		Assert.Equal ("5", Shown ("Gems"));
		Assert.Null (GameObject.Find ("Lock1"));
		Do ("wait 1");
		Assert.NotNull (GameObject.Find ("Icon1"));
		Assert.Null (GameObject.Find ("Icon0"));
		StartGame ();
		Transform hero = GameObject.Find ("Hero").transform;
		// Hero has children named 0 to 10, and only 1, the chosen character, is active.
		Assert.Equal (new [] { "1" }, Enumerable.Range (0, 11).Select (i => hero.Find (i.ToString ())).Where (c => c.gameObject.activeSelf).Select (c => c.gameObject.name));
		HoldTo (Rotator + 0.5f);
		Assert.Equal ("kick", hero.Find ("1").GetComponent<Animator> ().trigger);
	}

	[Fact]
	public void BuyGemsAndRemoveAds ()
	{
		Do ("click Gems1");
		Assert.Equal ("0", Shown ("Gems"));
		Assert.Contains ("was not made", log.ToString ());
		// purchasesGoThrough is static, so it is set back to false at the end to keep it out of
		// later scenarios.
		IPController.purchasesGoThrough = true;
		Do ("click Gems2");
		Assert.Equal ("1000", Shown ("Gems"));
		Do ("click NoAds");
		Assert.True (PlayerPrefsX.GetBool (GameKeys.kPrefRemovedAds));
		// Clearing the flag by hand shows that Restore, not the earlier purchase, sets it again.
		PlayerPrefsX.SetBool (GameKeys.kPrefRemovedAds, false);
		Do ("click Restore");
		Assert.True (PlayerPrefsX.GetBool (GameKeys.kPrefRemovedAds));
		IPController.purchasesGoThrough = false;
	}

	[Fact]
	public void SoundOnAndOff ()
	{
		AudioSource sounds = Find<SoundManager> ().mySources;
		Do ("click SoundOff");
		// The stub's AudioSource only tracks a flag, so stopping it here leaves later checks
		// seeing only what happens after SoundOff.
		sounds.Stop ();
		StartGame ();
		Assert.False (GameObject.Find ("Music").GetComponent<AudioSource> ().isPlaying);
		Do ("click Pause");
		Assert.False (sounds.isPlaying);
		// With a default of true, a missing key would fail; only a stored false passes.
		Assert.False (PlayerPrefsX.GetBool (GameKeys.kPrefIsSoundOn, true));
		Find<SoundManager> ().EnableSound ();
		Do ("click Resume");
		Assert.True (sounds.isPlaying);
	}

	[Fact]
	public void StartAGame ()
	{
		// The level loads after a delay: still 0 right after the click, 1 after 1.5 seconds.
		Do ("click Play");
		Assert.Equal (0, Application.loadedLevel);
		Do ("wait 1.5");
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal ("0", Shown ("Score"));
		Assert.True (GameObject.Find ("Help").GetComponent<Text> ().color.a > 0.9f);
	}

	[Fact]
	public void CrossAGap ()
	{
		StartGame ();
		GameObject next = Find<StandSpawner> ().nextStand;
		float stick = GameObject.Find ("Stick").GetComponent<SpriteRenderer> ().bounds.size.y;
		HoldTo (NextStand.center.x - 0.1f);
		Assert.True (GameObject.Find ("Stick").GetComponent<SpriteRenderer> ().bounds.size.y > stick + 1);
		Do ("wait 3");
		Assert.Equal ("1", Shown ("Score"));
		// After crossing, the recorded stand is the current one, Rotator sits at its right edge to
		// two decimals, and the background has scrolled left with three pieces.
		Assert.Same (next, Find<StandSpawner> ().currentStand);
		Assert.Equal (next.GetComponent<SpriteRenderer> ().bounds.max.x, Rotator, 2);
		Assert.True (GameObject.Find ("Background").transform.position.x < 0);
		Assert.Equal (3, GameObject.Find ("Background").transform.childCount);
	}

	[Fact]
	public void PerfectLanding ()
	{
		StartGame ();
		// Stopping within 0.02 of the centre shows Perfect and +1 and scores 2, one more than the
		// 0.1 offset in CrossAGap.
		HoldTo (NextStand.center.x - 0.02f);
		Do ("wait 0.7");
		Assert.True (GameObject.Find ("Perfect").GetComponent<Text> ().color.a > 0.3f);
		Assert.True (GameObject.Find ("+1").GetComponent<SpriteRenderer> ().color.a > 0.3f);
		Do ("wait 3");
		Assert.Equal ("2", Shown ("Score"));
	}

	[Fact]
	public void MissAndGameOver ()
	{
		// No reward video is loaded, so the miss leads to the game-over results checked below;
		// ResumeAfterDeath, without this line, sees a resume countdown instead.
		GoogleMobileAdController.Instance.rewardVideoLoaded = false;
		StartGame ();
		Cross ();
		Miss ();
		Assert.True (Game.isGameOver);
		Assert.True (GameObject.Find ("Hero").transform.position.y < -5);
		Assert.Equal (1, PlayerPrefs.GetInt ("BestScore"));
		Assert.Equal ("1", Shown ("Result"));
		Assert.Equal ("1", Shown ("Best"));
		Assert.Contains ("Review: asked", log.ToString ());
		Do ("wait 15");
		Do ("background");
		Assert.Contains ("&bestScore=1&", log.ToString ());
	}

	[Fact]
	public void CollectGems ()
	{
		StartGame ();
		// Cross up to 20 times until a gem is out and the gap to the next stand is at least one
		// unit wide.
		for (int i = 0; i < 20 && (DimondSpawner.instance.dimond == null || NextStand.min.x - Rotator < 1); i++) {
			Cross ();
		}
		GameObject gem = DimondSpawner.instance.dimond;
		Assert.InRange (gem.transform.position.x, Rotator, NextStand.min.x);
		HoldTo (NextStand.center.x - 0.1f);
		Transform body = GameObject.Find ("Body").transform;
		// The first tap comes once the body's left edge has passed Rotator, the second once the
		// gem is gone; 300 frames bound the loop if either never happens.
		for (int taps = 0, frame = 0; taps < 2 && frame < 300; frame++) {
			if (taps == 0 ? body.GetComponent<BoxCollider2D> ().bounds.min.x > Rotator : gem == null) {
				Host.Touch (TouchPhase.Began);
				taps++;
			}
			Host.Frame ();
		}
		Do ("wait 3");
		Assert.False (Game.isGameOver);
		Assert.Equal ("1", Shown ("Gems"));
		Assert.Equal (1, PlayerPrefs.GetInt (GameKeys.kPrefDimondScore));
		// The same crossing with a single tap and no second one ends the game.
		for (int i = 0; i < 20 && NextStand.min.x - Rotator < 1; i++) {
			Cross ();
		}
		HoldTo (NextStand.center.x - 0.1f);
		while (body.GetComponent<BoxCollider2D> ().bounds.min.x <= Rotator) {
			Do ("wait 0.02");
		}
		Do ("tap");
		Do ("wait 2");
		Assert.True (Game.isGameOver);
	}

	[Fact]
	public void ResumeAfterDeath ()
	{
		StartGame ();
		Miss ();
		Assert.Equal ("5", Shown ("CountDown"));
		Do ("wait 1");
		Assert.Equal ("4", Shown ("CountDown"));
		// A skipped video does not resume: the countdown goes on to 3.
		GoogleMobileAdController.Instance.skipVideo = true;
		Do ("click YesResume");
		Do ("wait 1");
		Assert.Equal ("3", Shown ("CountDown"));
		GoogleMobileAdController.Instance.skipVideo = false;
		Do ("click YesResume");
		Assert.Null (GameObject.Find ("ResumePanel"));
		Assert.False (Game.isGameOver);
		Assert.Equal (-2.5f, GameObject.Find ("Hero").transform.position.y, 3);
		Cross ();
		Assert.Equal ("1", Shown ("Score"));
		// A second miss goes to game over with no resume offered.
		Miss ();
		Assert.Null (GameObject.Find ("ResumePanel"));
		Assert.NotNull (GameObject.Find ("GameOverPanel"));
	}

	[Fact]
	public void WatchVideoForGems ()
	{
		StartGame ();
		Miss ();
		Do ("click NoResume");
		Do ("wait 1");
		Do ("click WatchVideo");
		Assert.Equal ("20", Shown ("Gems"));
		Assert.NotNull (GameObject.Find ("RewardPanel"));
		Do ("wait 1");
		Assert.Null (GameObject.Find ("RewardPanel"));
	}

	[Fact]
	public void PauseAndResume ()
	{
		StartGame ();
		Do ("click Pause");
		float time = Time.time;
		Do ("wait 1");
		// Pausing freezes Time.time exactly; after resuming, 0.1 of the second is allowed for
		// frame steps.
		Assert.Equal (time, Time.time);
		Do ("click Resume");
		Do ("wait 1");
		Assert.True (Time.time > time + 0.9f);
	}

	[Fact]
	public void PlayAgainAndGoHome ()
	{
		GoogleMobileAdController.Instance.rewardVideoLoaded = false;
		StartGame ();
		Cross ();
		Miss ();
		Do ("click Restart");
		Do ("wait 1");
		Assert.Equal (1, Application.loadedLevel);
		Assert.Equal ("0", Shown ("Score"));
		Assert.False (Game.isGameOver);
		Miss ();
		Do ("click Home");
		Do ("wait 1");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void LeaderboardAndShare ()
	{
		GoogleMobileAdController.Instance.rewardVideoLoaded = false;
		StartGame ();
		Cross ();
		Miss ();
		Do ("click Leaderboard");
		Assert.Contains ("Leaderboard: best score 1", log.ToString ());
		Do ("click Share");
		Assert.Contains ("My best score on " + GameKeys.kPrefAppName + " is 1. ", log.ToString ());
		Assert.True (File.Exists ("share.png"));
	}

	[Fact]
	public void ScreenshotKey ()
	{
		StartGame ();
		// An existing screenshot1.png means the key must write screenshot2.png.
		File.WriteAllText ("screenshot1.png", "");
		Do ("key e");
		byte[] png = File.ReadAllBytes ("screenshot2.png");
		Assert.Equal (new byte[] { 137, 80, 78, 71 }, png.Take (4));
		// Bytes 16 to 19 hold the PNG width, after the 8-byte signature and the IHDR length and
		// type; 1440 is the stub's 720-pixel width times a superSize of 2.
		Assert.Equal (1440, System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian (png.AsSpan (16)));
	}

	[Fact]
	public void Quit ()
	{
		StartGame ();
		Do ("wait 30");
		Do ("key escape");
		Assert.True (Host.quit);
		// The newline makes the end time match exactly 0, not just begin with 0.
		Assert.Contains ("quit - end time: 0" + Environment.NewLine, log.ToString ());
	}

	[Fact]
	public void JalmedexRewards ()
	{
		Assert.Contains ("label: To accumulate credits in Jalmedex open the game from the Games section.", GUI.drawn);
		Do ("click ok");
		Assert.Empty (GUI.drawn);
		CustomUrlSchemeAndroid.launchUrl = "jalmedex://open?device-id=J1";
		float start = Time.time;
		Do ("foreground");
		Assert.Contains ("label: Welcome to Jalmedex! From now on, you'll accumulate credits playing this game.", GUI.drawn);
		Do ("tap");
		Do ("wait 10");
		float played = Time.time - start;
		Do ("background");
		// The device is credited with whole seconds played, as the int cast truncates: 10.4
		// seconds would give 10.
		Assert.Equal ((int)played, RewardsServer.credits [SystemInfo.deviceUniqueIdentifier]);
		Assert.Contains ("playing time was", log.ToString ());
		// With the server stopped, a second 10-second session is not credited at once; after it
		// listens again on the same port, one more foreground and background adds those 10
		// seconds.
		int port = ((System.Net.IPEndPoint)server.LocalEndpoint).Port;
		server.Stop ();
		Do ("foreground");
		Do ("tap");
		Do ("wait 10");
		Do ("background");
		server = RewardsServer.Listen (port);
		Do ("foreground");
		Do ("background");
		Assert.Equal ((int)played + 10, RewardsServer.credits [SystemInfo.deviceUniqueIdentifier]);
	}

	[Fact]
	public void HelpersOfferedToCallers ()
	{
		bool ran = false;
		// The action runs after 1 second: not by 0.9, but by 1.1.
		Timer.Schedule (Find<SoundManager> (), 1, () => ran = true);
		Do ("wait 0.9");
		Assert.False (ran);
		Do ("wait 0.2");
		Assert.True (ran);
		// A query key with no = maps to an empty string.
		var query = JalmedexManager.ParseQueryString ("app://x?device-id=7&flag");
		Assert.Equal ("7", query ["device-id"]);
		Assert.Equal ("", query ["flag"]);
		Assert.Equal (new [] { "Success!", "Failed.", "Welcome!" }, new [] { LanguageTextRef.instance.GetSuccessString (), LanguageTextRef.instance.GetFailString (), LanguageTextRef.instance.GetWelComeString () });
	}
}
