/*
 * Holds the run state that other scripts read and write: the score, diamonds collected this run,
 * the pause and game-over flags, and whether the stick may grow or the player may rotate. It
 * persists the best score and the diamond total in PlayerPrefs and freezes time while paused. It
 * routes restart and quit through SceneTransmit and spaces interstitial ads across game overs.
 */
using UnityEngine;


public class GameManager : Singleton<GameManager> {
	public bool isPause = false;
	public bool isGameOver = false;
	public bool isResume = false;
	public int score = 0;
	public int bestScore = 0;
	public int dimondScore = 0;
	public bool soundOn = true;
	public bool playerCanRotate = false;
	public bool isGrowable = true;

	void Awake()
	{
		Application.targetFrameRate = 60;
	}
	void Start () {
		isResume = false;
		bestScore = PlayerPrefs.GetInt("BestScore", 0);
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			Application.Quit();
		}
	}

	public void Restart()
	{
		isGameOver = false;
		isGrowable = true;
		score = 0;
		dimondScore = 0;
		Singleton<SoundManager>.GetInstance().MakeClickSound();

		SceneTransmit.instance.SetFadeOut (1);

	}

	public void Pause()
	{
		isPause = true;
		// A timeScale of 0 halts deltaTime and WaitForSeconds, which freezes the countdown and the
		// icon animation.
		Time.timeScale = 0;
		Singleton<SoundManager>.GetInstance().MakeClickSound();
	}
	public void Resume()
	{
		isPause = false;
		Time.timeScale = 1;
		Singleton<SoundManager>.GetInstance().MakeClickSound();
	}
	public void Quit()
	{
		isPause = false;
		isGameOver = false;
		score = 0;
		// Time is unfrozen before leaving so the next scene does not start paused.
		Time.timeScale = 1;
		Singleton<SoundManager>.GetInstance().MakeClickSound();
		SceneTransmit.instance.SetFadeOut(0);
	}

	
	public void GameOver()
	{
		isGameOver = true;
		SaveData();
		Singleton<SoundManager>.GetInstance().MakeGameOverSound();
	}
	private void SaveData()
	{
		// The stored best only changes on a higher score, but the best score is reported on every
		// game over.
		if(score > bestScore)
		{
			bestScore = score;
			PlayerPrefs.SetInt("BestScore", bestScore);

		}
		//For the ScoreBoard....
		IPController.instance.ReportScoreToLeaderboard (bestScore);
		JalmedexManager.sendBestScore (bestScore);
	}
	public void Score()
	{
		score +=1;
	}
	public void DimondScore()
	{
		dimondScore +=1;
	}
	public void DimondSaveData()
	{
		int dimondScore = PlayerPrefs.GetInt (GameKeys.kPrefDimondScore, 0);
		dimondScore += this.dimondScore;
		PlayerPrefs.SetInt (GameKeys.kPrefDimondScore, dimondScore);
		// Clearing the run count keeps a second call from adding it twice; for example, 50 saved
		// plus 7 collected stores 57.
		this.dimondScore  = 0;
	}

	/// <summary>
	/// Static, so the count carries across scene reloads.
	/// </summary>
	private static int numberOfAdCount = 0;

	public void ShowAds ()
	{
		Invoke ("Show_Ads", 1.9f);
	}

	private void Show_Ads ()
	{
		numberOfAdCount += 1;
		// The counter resets only when an ad is shown, so if no ad is loaded or ads were removed,
		// every later call tries again.
		if (numberOfAdCount >= 3) {
			Debug.Log ("numberOfAdCount--=" + numberOfAdCount);
			if (GoogleMobileAdController.Instance.HasInterstitialAD () && !PlayerPrefsX.GetBool (GameKeys.kPrefRemovedAds)) {
				numberOfAdCount = 0;
				GoogleMobileAdController.Instance.ShowInterstitial ();
			} 
		}
	}
	
}
