/*
 * Drives the in-game HUD and the end-of-run screens. Start restores the sound setting and the
 * diamond total, Update mirrors the score every frame, and the public handlers serve the restart,
 * quit, leaderboard, share and rewarded-video buttons. After a failed run, the revive panel either
 * plays a video through YesResume, which hands control back to the player, or times out via
 * ExtraLifeCountDown into NoResume, which slides the panel away and then opens the game-over
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameUI : MonoBehaviour
{
		public GameObject gameOverPanel;
		public Button playButton;
		public Button homeButton;
		public Button leaderboardButton;
		public Button shareButton;
		public Button watchVideoButton;
		public Text scoreText;
		public Text resultScore;
		public Text resultBestScore;
		public Text dimondScoreText;
		public Text helpText;
		public GameObject rewardPanel;
		public GameObject bkg_Sound;
		public GameObject resumePanel;
		public PlayerController player;
		public Transform revivePanel;

		// Use this for initialization
		void Start ()
		{
				// Sound defaults to on when the key was never saved; when it is off, the
				// background music is stopped for the scene.
				if (PlayerPrefsX.GetBool (GameKeys.kPrefIsSoundOn, true) == false) {
						bkg_Sound.GetComponent<AudioSource> ().Stop ();
				}
				rewardPanel.gameObject.SetActive (false);
				gameOverPanel.SetActive (false);
				scoreText.text = string.Empty + Singleton<GameManager>.GetInstance ().score;
				SetDimondScoreText (PlayerPrefs.GetInt (GameKeys.kPrefDimondScore, 0));
				// The help text fades in 0.5 s after start; HelpTextDisable fades it out again.
				Invoke ("HelpTextEnable", 0.5f);
				
		}

		void HelpTextEnable ()
		{
				helpText.DOFade (1, 0.3f);
		}

		public void HelpTextDisable ()
		{
				helpText.DOFade (0, 0.7f);
		}

		// Update is called once per frame
		void Update ()
		{
				SetScoreText (Singleton<GameManager>.GetInstance ().score);
		}

		public void SetDimondScoreText (int score)
		{
				dimondScoreText.text = string.Empty + score;
		}

		public void SetScoreText (int score)
		{
				scoreText.text = string.Empty + score;
		}

		/// <summary>
		/// AddListener adds to any existing listeners, so calling this a second time would make
		/// each click fire its handler twice.
		/// </summary>
		private void SetupButton ()
		{
				playButton.onClick.AddListener (() => { 
						Restart (); 
				});
				homeButton.onClick.AddListener (() => { 
						Quit (); 
				});
				leaderboardButton.onClick.AddListener (() => { 
						LeaderBoard ();
				}); 

				shareButton.onClick.AddListener (() => {
						Share ();
				});

				watchVideoButton.onClick.AddListener (() => {
						WatchVideo ();
				});
		}

		public void Restart ()
		{
				Singleton<SoundManager>.GetInstance ().MakeClickSound ();
				Singleton<GameManager>.GetInstance ().Restart ();
		}

		public void Quit ()
		{
				Singleton<SoundManager>.GetInstance ().MakeClickSound ();
				Singleton<GameManager>.GetInstance ().Quit ();
		}
	
		public void LeaderBoard ()
		{

				Singleton<SoundManager>.GetInstance ().MakeClickSound ();
				IPController.instance.ShowLeaderBoard ();
		}

		public void Share ()
		{
				Singleton<SoundManager>.GetInstance ().MakeClickSound ();
				string message = "My best score on " + GameKeys.kPrefAppName + " is " + Singleton<GameManager>.GetInstance ().bestScore + ". Think you can beat it? #" + GameKeys.kPrefAppName;
				IPController.instance.SharingScreenshotWithMessage (message);


				
		}


		public void WatchVideo ()
		{
				Singleton<SoundManager>.GetInstance ().MakeClickSound ();
				// If no rewarded ad is loaded, the click only plays the sound.
				if (GoogleMobileAdController.Instance.HasRewardVideoAD ()) {	
						GoogleMobileAdController.Instance.ShowRewardBasedVideo (delegate (bool isVideoComplete) {
								RewardVideoComplete (isVideoComplete);
						});
				}
		}

		public void RewardVideoComplete (bool success)
		{

				if (success) {
						rewardPanel.gameObject.SetActive (true);
						// Snaps the text to full size first so the shrink always starts from 1. It
						// then shrinks over 0.5 s after a 0.4 s delay, and the panel hides when
						// the shrink finishes.
						rewardPanel.transform.Find ("Text").DOScale (1, 0);
						rewardPanel.transform.Find ("Text").DOScale (0, 0.5f).SetDelay (0.4f).SetEase (Ease.InBack)
			.OnComplete (() => {
								rewardPanel.gameObject.SetActive (false);
						});
						int dimondScore = PlayerPrefs.GetInt (GameKeys.kPrefDimondScore, 0);
						// Adds 20 to the saved total, so 35 becomes 55.
						dimondScore += 20;
						PlayerPrefs.SetInt (GameKeys.kPrefDimondScore, dimondScore);
						SetDimondScoreText (PlayerPrefs.GetInt (GameKeys.kPrefDimondScore, 0));
				}
		}

		public void GameOver ()
		{
				gameOverPanel.SetActive (true);
				GameOverAnimation ();
				resultScore.text = string.Empty + Singleton<GameManager>.GetInstance ().score;
				resultBestScore.text = string.Empty + Singleton<GameManager>.GetInstance ().bestScore;
				bkg_Sound.GetComponent<AudioSource> ().Stop ();
				// The ad is delayed and rate-limited inside GameManager.ShowAds.
				Singleton<GameManager>.GetInstance ().ShowAds ();
				RateMyGame.instance.AskForReview ();
		}

		public void GameOverAnimation ()
		{
				dimondScoreText.DOColor (Color.white, 0.5f);
				resultScore.GetComponent<IPTweener> ().Play ();
				resultBestScore.GetComponent<IPTweener> ().Play ();
		}

		public void ShowResumePopUp ()
		{
				resumePanel.SetActive (true);
		}

		public void NoResume ()
		{
				// Slides the revive panel off screen over 0.5 s. The game-over screen opens after
				// the slide and the resume panel hides 0.5 s later, one second in total.
				revivePanel.DOLocalMoveY (-1200, 0.5f, false);
				Invoke("OnResumeHideAnim",0.5f);

		}
		void OnResumeHideAnim()
		{
				GameOver ();
				Invoke("PanelFalse",0.5f);
		}

		void PanelFalse ()
		{
				resumePanel.SetActive (false);
		}

		public void YesResume ()
		{
				// Freezes the countdown so the timeout cannot end the run while the video plays;
				// the music is muted for the same span.
				ExtraLifeCountDown.instance.isCountDownPause = true;
				bkg_Sound.GetComponent<AudioSource> ().volume = 0;
				GoogleMobileAdController.Instance.ShowRewardBasedVideo (delegate (bool isVideoComplete) {
						if (isVideoComplete) {
								// Clearing isGameOver and setting isGrowable lets OnClick accept
								// stick input again.
								Singleton<GameManager>.GetInstance ().isResume = true;
								Singleton<GameManager>.GetInstance ().isGameOver = false;
								Singleton<GameManager>.GetInstance ().isGrowable = true;
								player.OnResumePlayerBehaviour ();
								resumePanel.SetActive (false);
						} else {
								// If the video was not finished, the countdown continues from
								// where it stopped.
								ExtraLifeCountDown.instance.isCountDownPause = false;
						}

						// Volume is restored only if sound is on, so a player who muted the game
						// stays muted.
						if (PlayerPrefsX.GetBool (GameKeys.kPrefIsSoundOn, true) == true) {
								bkg_Sound.GetComponent<AudioSource> ().volume = 1;
						}

				});
		}
}
