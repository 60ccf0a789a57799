/*
 * Shows the selected character's icon animation: an object whose character index differs from the
 * saved current one deactivates itself, and the matching one cycles its sprites in a coroutine.
 */
using UnityEngine;
using System.Collections;

	public class CharacterAnimation : MonoBehaviour{
	/// <summary>
	/// Handles the animation of Avatar
	/// </summary>
	
		private UnityEngine.UI.Image imageCH;


	public  Sprite[] spritesLiveIcon;
	public  float spriteAnimSpeed;
	public int currentCharIndex;
	// Use this for initialization
	void Start ()
	{
			if (currentCharIndex != PlayerPrefs.GetInt (GameKeys.kPrefCurrentPlayerIndex)) {
					gameObject.SetActive (false);
			} else {
					imageCH = GetComponent<UnityEngine.UI.Image> ();
					// Stopping the coroutine by name first keeps a single loop running.
					StopCoroutine ("AnimationMethod");
					StartCoroutine ("AnimationMethod");
			}
	}


	IEnumerator AnimationMethod()
	{
		Sprite[] sprites = spritesLiveIcon;
		int spriteIndex = 0;
		while(true){
			imageCH.sprite  = sprites[spriteIndex];
			spriteIndex++;
			// Wraps back to the first frame. WaitForSeconds uses scaled time, so the loop stalls
			// while Time.timeScale is 0.
			if(spriteIndex >= sprites.Length){
				spriteIndex = 0;
			}
			yield return new WaitForSeconds(spriteAnimSpeed);
		}
	}
}
