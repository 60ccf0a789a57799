// The start: does only Unity's part for the game. It builds the two levels (Levels.cs), starts at
// level 0, plays the commands typed on standard input and prints the screen after each one.
// Usage: dotnet run --project example [launch-url]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main (string[] args)
	{
		// The first argument is the launch URL; with none, the URL is empty and every part
		// CustomUrlSchemeAndroid gives is empty.
		CustomUrlSchemeAndroid.launchUrl = args.FirstOrDefault () ?? "";
		Levels.Register ();
		// Level 0 is built here. The Frame that follows sends Start, and Settle keeps running
		// frames while a web request is out, for up to five seconds.
		Host.Start (0);
		Host.Frame ();
		Host.Settle ();
		Console.WriteLine (Screen ());
		string line;
		// The loop ends at the end of input or once the game has quit; reaching the end of input
		// also quits.
		while (!Host.quit && (line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			Console.WriteLine (Do (line) ? Screen () : "commands: hold S, tap, wait S, click NAME, key NAME, skip, background, foreground, quit");
		}
		if (!Host.quit) {
			Application.Quit ();
		}
	}

	// Plays one command; false when it is not one.
	public static bool Do (string command)
	{
		// The first word is the command and the rest is its argument. seconds is 0 when that
		// argument is missing or not a number, and it is read with the invariant culture so 1.5
		// parses under any locale.
		string[] word = command.Trim ().Split (' ', 2);
		float seconds = word.Length > 1 && float.TryParse (word [1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) ? s : 0;
		switch (word [0]) {
		case "hold":
			Host.Touch (TouchPhase.Began);
			Host.Frame ();
			// At 60 frames a second, hold 0.5 gives one Began frame, 28 Stationary frames for i
			// from 2 to 29, and the Ended touch on the frame after the switch: 30 frames in all.
			for (int i = 2; i < Math.Round (seconds * 60); i++) {
				Host.Touch (TouchPhase.Stationary);
				Host.Frame ();
			}
			Host.Touch (TouchPhase.Ended);
			break;
		case "tap":
			Host.Touch (TouchPhase.Began);
			// Began and Ended fall on two frames, the second being the one after the switch.
			Host.Frame ();
			Host.Touch (TouchPhase.Ended);
			break;
		case "wait":
			Host.Run (seconds);
			break;
		case "click":
			// An OnGUI button counts as pressed only in the next frame, which this Frame runs.
			if (word.Length < 2 || !Host.Press (word [1])) {
				Console.WriteLine ("no button " + (word.Length < 2 ? "" : word [1]));
			}
			Host.Frame ();
			break;
		case "key":
			Host.Key (word.Length > 1 ? word [1] : "");
			break;
		case "skip":
			GoogleMobileAdController.Instance.skipVideo = !GoogleMobileAdController.Instance.skipVideo;
			Console.WriteLine ("reward videos are " + (GoogleMobileAdController.Instance.skipVideo ? "skipped" : "watched"));
			break;
		case "background":
		case "foreground":
			Host.Pause (word [0] == "background");
			break;
		case "quit":
			Application.Quit ();
			// Quit skips the closing frame.
			return true;
		default:
			return false;
		}
		// Every other command ends with one more frame, so its last touch or key is seen, and then
		// waits for web requests.
		Host.Frame ();
		Host.Settle ();
		return true;
	}

	// The screen: texts (faded ones marked), buttons, images, an OnGUI window, and the world's x ranges.
	public static string Screen ()
	{
		List<string> items = new List<string> ();
		// Only active objects are listed, in the tree order of the roots.
		foreach (GameObject g in Host.All ().Where (o => o.activeInHierarchy)) {
			Text text = g.GetComponent<Text> ();
			Image image = g.GetComponent<Image> ();
			SpriteRenderer art = g.GetComponent<SpriteRenderer> ();
			string item = g.GetComponent<Button> () != null ? "[" + g.name + "]" : g.name;
			// A text is preferred over an image, and a button with neither is still listed in
			// brackets.
			if (text != null) {
				items.Add (item + " \"" + text.text + "\"" + (text.color.a < 0.1f ? " (faded)" : ""));
			} else if (image != null) {
				items.Add (item + " <" + (image.sprite == null ? "" : image.sprite.name) + ">");
			} else if (item.StartsWith ("[")) {
				items.Add (item);
			}
			// Stick, stand and gem copies and the Body also get their world x and y ranges: the
			// Body's from its collider, the others from their sprite, and a Body with negative y
			// scale shows as hero (hanging).
			if (new [] { "Stick", "Stand(Clone)", "Gem(Clone)", "Body" }.Contains (g.name)) {
				Bounds b = g.name == "Body" ? g.GetComponent<BoxCollider2D> ().bounds : art.bounds;
				string name = g.name == "Body" ? (g.transform.localScale.y < 0 ? "hero (hanging)" : "hero") : g.name.Replace ("(Clone)", "").ToLower ();
				items.Add (string.Format (CultureInfo.InvariantCulture, "{0} x {1:0.00}..{2:0.00} y {3:0.00}..{4:0.00}", name, b.min.x, b.max.x, b.min.y, b.max.y));
			}
		}
		items.AddRange (GUI.drawn);
		string screen = "";
		foreach (string item in items) {
			// Items are indented by two spaces and wrap once the current line would pass 100
			// characters. With no newline yet, LastIndexOf gives -1, so 85 characters plus a
			// 20-character item counts as 106 and starts a new line.
			screen += screen.Length - screen.LastIndexOf ('\n') + item.Length > 100 ? "\n  " + item : "  " + item;
		}
		// A leading newline is dropped in case the very first item wrapped. The footer gives the
		// level, the time, and (paused) when timeScale is 0.
		return screen.TrimStart ('\n') + "\n  level " + Application.loadedLevel + ", time " + Time.time.ToString ("0.00", CultureInfo.InvariantCulture) + (Time.timeScale == 0 ? " (paused)" : "");
	}
}
