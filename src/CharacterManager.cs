using UnityEngine;

[System.Serializable]
public class CharInfo
{
		public GameObject chara;
		public GameObject charLockImg;
}

public class CharacterManager : MonoBehaviour
{
		public bool clearAll = false;
		public UnityEngine.UI.Text dimondText;
		public GameObject titleUI;
		public CharInfo[] character;
		public GameObject[] player;
		public UnityEngine.UI.Text[] charAmountText;
		/// <summary>
		/// Only the first instance is kept; any later copy removes this component.
		/// </summary>
		public static CharacterManager instance = null;
		// Use this for initialization
		void Awake ()
		{
				if (instance == null) {
						instance = this;
						if (clearAll) {
								// Debug switch: wipes every saved preference, including gems and
								// unlocks.
								PlayerPrefs.DeleteAll ();
						}
						//for the first it is for unlocking the first character only.
						if (!PlayerPrefsX.GetBool (GameKeys.kPrefIsFirstTime)) {
								PlayerPrefsX.SetBool (GameKeys.kPrefIsFirstTime, true);
								// Eleven entries, one per character; only the first is unlocked on
								// first launch.
								bool[] characterLockStatus = { true, false, false, false, false, false, false, false, false, false, false };
								PlayerPrefsX.SetBoolArray (GameKeys.kprefCharacterLockStatus, characterLockStatus);
						}
						//We will use the current character  index from PlayerPrefs to set the current 
						//CurrentPlayerIndex befor calling CharacterManager in MAin scene
						if (Application.loadedLevel == 1) {
							// All characters start hidden in scene 1; Start turns on the saved
							// one.
							for (int i = 0; i < player.Length; i++) {
									player [i].gameObject.SetActive (false);
							}
						}
				
				} else {
						Destroy (this);
				}


		}

		void Start ()
		{
				//Character Amount for unlocking each character
				int[] characterAmountStatus = { 0, 25, 100, 200, 400, 500, 600, 700, 800, 900, 1000 };
				PlayerPrefsX.SetIntArray (GameKeys.kprefCharacterAmountStatus, characterAmountStatus);
		
				if (Application.loadedLevel == 0) {
						dimondText.text = string.Empty + PlayerPrefs.GetInt (GameKeys.kPrefDimondScore).ToString ();
						for (int i = 0; i < charAmountText.Length; i++) {
				
								// Indexes characterAmountStatus with the text's index, so there
								// must be no more texts than prices.
								charAmountText [i].text = characterAmountStatus [i].ToString ();
						}
				
				}
				//To check if some characters are unlocked dispalyLockImg = false;
				CharacterUnlockDisplay ();

				if (Application.loadedLevel == 1) {
						//Activate the selected character only.
						player [PlayerPrefs.GetInt (GameKeys.kPrefCurrentPlayerIndex, 0)].gameObject.SetActive (true);
				}
		}
	//Lock image of the character will be false when its corrosponding index 
	//in the boolean array is true;
		private void CharacterUnlockDisplay ()
		{

				if (Application.loadedLevel == 0) {

						for (int i = 0; i < character.Length; i++) {
				
								// Lock state is read back from prefs each pass, so recent unlocks
								// are reflected.
								bool[] array = PlayerPrefsX.GetBoolArray (GameKeys.kprefCharacterLockStatus);
								if (array [i]) {
										character [i].charLockImg.gameObject.SetActive (false);
								} else {
										character [i].charLockImg.gameObject.SetActive (true);
								}
						}

				}

		
		}
	
		/// <summary>
		/// Selects an owned character, or buys it if the gem balance covers the price; otherwise
		/// nothing happens.
		/// </summary>
		public void SelectCharacter (int index)
		{				
				bool[] array = PlayerPrefsX.GetBoolArray (GameKeys.kprefCharacterLockStatus);
				int[] amountArray = PlayerPrefsX.GetIntArray (GameKeys.kprefCharacterAmountStatus);
				//if character is already unlocked;
				if (array [index]) {
						PlayerPrefs.SetInt (GameKeys.kPrefCurrentPlayerIndex, index);
						PlayerPrefs.Save ();
						SceneTransmit.instance.SetFadeOut (0);
				} else if (PlayerPrefs.GetInt (GameKeys.kPrefDimondScore, 0) >= amountArray [index]) {
						//unlocking the character and saving the status. 
						array [index] = true;
						PlayerPrefsX.SetBoolArray (GameKeys.kprefCharacterLockStatus, array);
						//Subtracting the character unlock amount from the player amount.
						int dimondScore = PlayerPrefs.GetInt (GameKeys.kPrefDimondScore, 0) - amountArray [index];
						PlayerPrefs.SetInt (GameKeys.kPrefDimondScore, dimondScore);
						dimondText.text = string.Empty + PlayerPrefs.GetInt (GameKeys.kPrefDimondScore).ToString ();
						//Again call to check the character  last lock  status. Whether to active the lock image or not.
						CharacterUnlockDisplay ();
						PlayerPrefs.SetInt (GameKeys.kPrefCurrentPlayerIndex, index);
						PlayerPrefs.Save ();
						SceneTransmit.instance.SetFadeOut (0);
				}
		
		}
}
