/*
 * Chooses the SmartLocalization language from the device language at startup, fills in whichever
 * menu labels are assigned, and offers lookups for a few other localized strings.
 */
using UnityEngine;
using SmartLocalization;

public class LanguageTextRef : MonoBehaviour
{
		public static LanguageTextRef instance;
		public UnityEngine.UI.Text play;
		public UnityEngine.UI.Text help;
		public UnityEngine.UI.Text heros;
		public UnityEngine.UI.Text gameover;
		public UnityEngine.UI.Text watchVideo;
		public UnityEngine.UI.Text perfect;

		void Awake ()
		{
				if (instance == null) {
						instance = this;
				} else {
						// Destroy takes effect at the end of the frame, so a duplicate still runs
						// the language setup and label filling below.
						Destroy (this);
				}
				//Setting Language based by default application language;

				if (Application.systemLanguage == SystemLanguage.Italian) {
					// Italian maps to "it", Spanish to "es", and every other system language to
					// "en".
					LanguageManager.Instance.ChangeLanguage("it");
				} else if (Application.systemLanguage == SystemLanguage.Spanish) {
					LanguageManager.Instance.ChangeLanguage("es");
				} else {
					LanguageManager.Instance.ChangeLanguage("en");
				}

				// Each label is optional and null-checked, so the same component works in scenes
				// that have only some of them.
				if (play != null) {
						play.text = LanguageManager.Instance.GetTextValue ("PLAY");
				}
				if (help != null) {
						help.text = LanguageManager.Instance.GetTextValue ("HELP");
				}

				if (heros != null) {
						heros.text = LanguageManager.Instance.GetTextValue ("HEROES");
				}		

				if (gameover != null) {
					gameover.text = LanguageManager.Instance.GetTextValue ("GAME OVER");
				}

				if (watchVideo != null) {
					watchVideo.text = LanguageManager.Instance.GetTextValue ("REWARDVIDEO");
				}

				if (perfect != null) {
					perfect.text = LanguageManager.Instance.GetTextValue ("PERFECT");
				}

		}

		public string GetSuccessString ()
		{
				// Returns the value for the key in whatever language is current when this is
				// called.
				return SmartLocalization.LanguageManager.Instance.GetTextValue ("SUCCESS");
		}

		public string GetFailString ()
		{
				return SmartLocalization.LanguageManager.Instance.GetTextValue ("FAIL");
		}

		public string GetWelComeString ()
		{
				return SmartLocalization.LanguageManager.Instance.GetTextValue ("WELCOME");
		}
}
