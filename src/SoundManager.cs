/*
 * Plays game sound effects through one AudioSource, so starting any effect replaces the clip that
 * was playing. The saved preference, on by default, is checked at each play, while Enable and
 * Disable also set the volume.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager> {

	public AudioClip clickSound;
	public AudioClip gameOverSound;
	public AudioClip fallSound;
	public AudioClip deadSound;
	public AudioClip scoreSound;
	public AudioClip growSound;
	public AudioClip landingSound;
	public AudioClip kickSound;
	public AudioClip CherrySound;
	public AudioClip PerfactSound;

	public AudioSource mySources;

	public void EnableSound(){
		mySources.volume = 1;
		PlayerPrefsX.SetBool (GameKeys.kPrefIsSoundOn, true);
		MakeClickSound ();
	}

	public void DisableSound(){
		mySources.volume = 0;
		PlayerPrefsX.SetBool (GameKeys.kPrefIsSoundOn, false);
	}

	public void MakePerfectSound(){
		mySources.clip = PerfactSound;
		MakeSound ();
	}

	public void MakeCherrySound(){
		mySources.clip = CherrySound;
		MakeSound ();
	}

	public void MakeKickSound(){
		mySources.clip = kickSound;
		MakeSound ();
	}

	public void MakeClickSound(){
		mySources.clip = clickSound;
		MakeSound ();
	}

	public void MakeGameOverSound(){
		mySources.clip = gameOverSound;
		MakeSound ();
	}

	public void MakeFallSound(){
		mySources.clip = fallSound;
		MakeSound ();
	}

	public void MakeDeadSound(){
		mySources.clip = deadSound;
		MakeSound ();
	}	

	public void MakeScoreSound(){
		mySources.clip = scoreSound;
		MakeSound ();
	}

	public void MakeLandingSound(){
		mySources.clip = landingSound;
		MakeSound ();
	}

	/// <summary>
	/// Only this clip loops; StopGrowSound stops it and clears loop so later clips play once.
	/// Another effect started before StopGrowSound would inherit the loop setting.
	/// </summary>
	public void MakeGrowSound(){
		mySources.clip = growSound;
		mySources.loop = true;
		MakeSound ();
	}

	public void StopGrowSound(){
		StopSound ();
		mySources.loop = false;
	}

	private void MakeSound(){
		if (PlayerPrefsX.GetBool (GameKeys.kPrefIsSoundOn, true)) {
			mySources.Play ();
		}
	}

	private void StopSound(){
		mySources.Stop ();
	}


}
