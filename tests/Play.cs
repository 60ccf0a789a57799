// What the tests share: a fresh world per test (the game's statics as at the app's start, a fresh
// PlayerPrefs file and working folder, the stand-ins anew), the rewards server stand-in as the
// game's http_proxy, the console kept, and a player's moves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Play
{
	static readonly List<(FieldInfo field, object value)> statics = typeof (GameManager).Assembly.GetTypes ()
		.Where (t => !t.ContainsGenericParameters).SelectMany (t => t.GetFields (BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where (f => !f.IsLiteral && !f.IsInitOnly).Select (f => (f, f.GetValue (null))).ToList ();
	protected readonly StringWriter log = new StringWriter ();
	protected static System.Net.Sockets.TcpListener server = RewardsServer.Listen (0);

	static Play ()
	{
		Environment.SetEnvironmentVariable ("LANG", "en_US.UTF-8");
		Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
		Levels.Register ();
	}

	protected Play ()
	{
		statics.ForEach (s => s.field.SetValue (null, s.value));
		Directory.SetCurrentDirectory (Directory.CreateTempSubdirectory ().FullName);
		PlayerPrefs.path = Path.GetFullPath ("playerprefs.txt");
		IPController.instance = new IPController ();
		GoogleMobileAdController.Instance = new GoogleMobileAdController ();
		CustomUrlSchemeAndroid.launchUrl = "";
		RewardsServer.registered.Clear ();
		RewardsServer.credits.Clear ();
		RewardsServer.salt = "YOUR_SECRET_SALT";
		Console.SetOut (log);
		Host.Start (0);
		Do ("wait 0.1");
	}

	protected static void Do (string command)
	{
		Assert.True (Program.Do (command), command);
	}

	protected static T Find<T> () where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType (typeof (T)) as T;
	}

	protected static string Shown (string name)
	{
		GameObject g = GameObject.Find (name);
		return g == null ? null : g.GetComponent<Text> ().text;
	}

	protected static GameManager Game { get { return Singleton<GameManager>.GetInstance (); } }

	protected static float Rotator { get { return GameObject.Find ("Rotator").transform.position.x; } }

	protected static Bounds NextStand { get { return Find<StandSpawner> ().nextStand.GetComponent<SpriteRenderer> ().bounds; } }

	protected static void StartGame ()
	{
		Do ("click Play");
		Do ("wait 1");
	}

	// Holds the screen until the stick, laid down, would end at x, within one frame's growth past it.
	protected static void HoldTo (float x)
	{
		Transform stick = GameObject.Find ("Stick").transform;
		Host.Touch (TouchPhase.Began);
		Host.Frame ();
		for (int i = 0; i < 300 && stick.localScale.y * stick.GetComponent<BoxCollider2D> ().size.y + 1 / 30f < x - Rotator; i++) {
			Host.Touch (TouchPhase.Stationary);
			Host.Frame ();
		}
		Host.Touch (TouchPhase.Ended);
		Host.Frame ();
	}

	protected static void Cross ()
	{
		HoldTo (NextStand.center.x - 0.1f);
		Do ("wait 3");
	}

	protected static void Miss ()
	{
		HoldTo (Rotator + 0.05f);
		Do ("wait 1.5");
	}
}
