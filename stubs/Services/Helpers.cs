// Stand-ins for outside helpers: PlayerPrefsX (bools and arrays kept in PlayerPrefs), the
// localisation package's LanguageManager (strings from the game's Languages/<code>.txt), and
// IPTweener (a fade of its object's Text or SpriteRenderer set up in the scene).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class PlayerPrefsX
{
	public static bool GetBool (string name, bool defaultValue = false) { return PlayerPrefs.GetInt (name, defaultValue ? 1 : 0) == 1; }
	public static void SetBool (string name, bool value) { PlayerPrefs.SetInt (name, value ? 1 : 0); }
	public static int[] GetIntArray (string key) { return PlayerPrefs.GetString (key).Split (',', StringSplitOptions.RemoveEmptyEntries).Select (int.Parse).ToArray (); }
	public static void SetIntArray (string key, int[] values) { PlayerPrefs.SetString (key, string.Join (",", values)); }
	public static bool[] GetBoolArray (string key) { return GetIntArray (key).Select (v => v == 1).ToArray (); }
	public static void SetBoolArray (string key, bool[] values) { SetIntArray (key, values.Select (v => v ? 1 : 0).ToArray ()); }
}

namespace SmartLocalization
{
	public class LanguageManager
	{
		public static LanguageManager Instance = new LanguageManager ();
		Dictionary<string, string> texts = new Dictionary<string, string> ();

		public void ChangeLanguage (string code)
		{
			texts = File.ReadAllLines (Path.Combine (AppContext.BaseDirectory, "Languages", code + ".txt"))
				.Select (l => l.Split ('=', 2)).Where (p => p.Length == 2).ToDictionary (p => p [0], p => p [1]);
		}

		public string GetTextValue (string key)
		{
			return texts.TryGetValue (key, out string text) ? text : key;
		}
	}
}

public class IPTweener : MonoBehaviour
{
	public float from = 1, to = 0, duration = 1;

	public void Play ()
	{
		Text text = GetComponent<Text> ();
		if (text != null) {
			text.DOFade (from, 0);
			text.DOFade (to, duration);
		} else {
			GetComponent<SpriteRenderer> ().DOFade (from, 0);
			GetComponent<SpriteRenderer> ().DOFade (to, duration);
		}
	}
}
