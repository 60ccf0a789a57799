// The two levels as the Unity scenes would hold them: objects, components, the references that the
// Inspector would set, prefabs and buttons. Art is blank placeholder sprites. Portrait 720x1280,
// camera size 5: the stands' top is at y -2.5, gems at -3.3 are reached only hanging under the stick.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each level in code: Register maps level 0 to Home and 1 to Game, and Host runs the
/// matching builder on every load. Host holds back Awake and OnEnable until the builder returns, so
/// every field set below is already in place when they run.
/// </summary>
public static class Levels
{
	public static void Register ()
	{
		Host.Register (0, Home);
		Host.Register (1, Game);
	}

	/// <summary>
	/// With worldPositionStays false, x and y stay local, so they are offsets from the parent, or
	/// world coordinates when parent is null.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, float x = 0, float y = 0)
	{
		GameObject g = new GameObject (name);
		g.transform.SetParent (parent, false);
		g.transform.localPosition = new Vector3 (x, y);
		return g;
	}

	/// <summary>
	/// Alpha goes on the text colour, and Screen prints a text under 0.1 alpha as faded, so 0
	/// starts a label hidden.
	/// </summary>
	static Text Label (string name, Transform parent, string text = "", float alpha = 1)
	{
		Text t = Make (name, parent).AddComponent<Text> ();
		t.text = text;
		t.color.a = alpha;
		return t;
	}

	/// <summary>
	/// The object's name is the one that the click NAME command matches, ignoring case, in
	/// Host.Press.
	/// </summary>
	static Button Press (string name, Transform parent, Action onClick)
	{
		Button b = Make (name, parent).AddComponent<Button> ();
		b.onClick.AddListener (onClick);
		return b;
	}

	static SpriteRenderer Art (GameObject g, string sprite, float width, float height, float alpha = 1)
	{
		SpriteRenderer r = g.AddComponent<SpriteRenderer> ();
		r.sprite = new Sprite (sprite, width, height);
		r.color.a = alpha;
		return r;
	}

	/// <summary>
	/// The box is centred offsetY above the object's origin: the Body's 1-high box with offset 0.55
	/// spans local y 0.05 to 1.05.
	/// </summary>
	static BoxCollider2D Box (GameObject g, float width, float height, float offsetY = 0)
	{
		BoxCollider2D c = g.AddComponent<BoxCollider2D> ();
		c.size = new Vector2 (width, height);
		c.offset = new Vector2 (0, offsetY);
		return c;
	}

	/// <summary>
	/// Each sprite is named by name plus its index: Sprites ("hero3_", 3) gives hero3_0, hero3_1
	/// and hero3_2.
	/// </summary>
	static Sprite[] Sprites (string name, int count)
	{
		return Enumerable.Range (0, count).Select (i => new Sprite (name + i, 1, 1)).ToArray ();
	}

	/// <summary>
	/// Wiring that both levels share: a 6 by 10 fade sprite that starts at alpha 0, which
	/// SetFadeOut fades to 1 over half a second before loading the level, and the help label.
	/// </summary>
	static void Shared (Transform canvas, LanguageTextRef language)
	{
		Make ("SceneTransmit").AddComponent<SceneTransmit> ().fadeImage = Art (Make ("Fade"), "black", 6, 10, 0);
		// Host sets Application.loadedLevel before it runs a builder, so this label starts shown
		// on the home level and faded in the game.
		language.help = Label ("Help", canvas, "", Application.loadedLevel == 0 ? 1 : 0);
	}

	static void Home ()
	{
		Transform canvas = Make ("Canvas").transform;
		GameObject background = Make ("Background", canvas);
		background.AddComponent<Image> ();
		BackgroundScaling scaling = background.AddComponent<BackgroundScaling> ();
		scaling.background = background;
		scaling.backgrounds = Sprites ("background", 3).ToList ();

		GameObject sound = Make ("SoundManager");
		SoundManager soundManager = sound.AddComponent<SoundManager> ();
		soundManager.mySources = sound.AddComponent<AudioSource> ();
		// GetFields without flags returns the public fields, so each public AudioClip field of
		// SoundManager gets a clip named after that field and none is left null.
		foreach (System.Reflection.FieldInfo field in typeof (SoundManager).GetFields ().Where (f => f.FieldType == typeof (AudioClip))) {
			field.SetValue (soundManager, new AudioClip { name = field.Name });
		}
		// Kept with the SoundManager across levels, so that play time and quitting are counted in the game too.
		sound.AddComponent<JalmedexManager> ();
		sound.AddComponent<JalmedexAlert> ();

		GameObject analytics = Make ("Analytics");
		analytics.AddComponent<GoogleAnalyticsV4> ();
		analytics.AddComponent<GoogleAnalyticEvent> ();

		// LanguageTextRef is given play, heros and help here, while the game level gives it help,
		// perfect, gameover and watchVideo instead.
		LanguageTextRef language = Make ("LanguageTextRef").AddComponent<LanguageTextRef> ();
		// SceneTransmit.instance is read at click time because it is set only in SceneTransmit's
		// Awake, which runs after this builder returns; level 1 is the game.
		Button play = Press ("Play", canvas, () => SceneTransmit.instance.SetFadeOut (1));
		// The Text sits on the button's own object, so Screen prints it as [Play] followed by its
		// text.
		language.play = play.gameObject.AddComponent<Text> ();
		language.heros = Label ("Heroes", canvas);
		Shared (canvas, language);
		Text gems = Label ("Gems", canvas);

		CharacterManager characters = Make ("CharacterManager").AddComponent<CharacterManager> ();
		characters.dimondText = gems;
		// There are no in-game characters here: the game level gives its own CharacterManager the
		// eleven hero objects.
		characters.player = new GameObject[0];
		characters.character = new CharInfo[11];
		characters.charAmountText = new Text[11];
		for (int i = 0; i < 11; i++) {
			// Each pass gets a fresh copy because the lambda captures the variable; capturing i
			// itself would make every hero button select 11.
			int index = i;
			GameObject hero = Press ("Hero" + i, canvas, () => CharacterManager.instance.SelectCharacter (index)).gameObject;
			// Each hero button, Hero0 to Hero10, carries a Lock child with a lock image, a Price
			// label and an animated Icon.
			characters.character [i] = new CharInfo { chara = hero, charLockImg = Make ("Lock" + i, hero.transform) };
			characters.character [i].charLockImg.AddComponent<Image> ().sprite = new Sprite ("lock", 1, 1);
			characters.charAmountText [i] = Label ("Price" + i, hero.transform);
			GameObject icon = Make ("Icon" + i, hero.transform);
			icon.AddComponent<Image> ();
			CharacterAnimation animation = icon.AddComponent<CharacterAnimation> ();
			animation.currentCharIndex = i;
			animation.spritesLiveIcon = Sprites ("hero" + i + "_", 3);
			animation.spriteAnimSpeed = 0.2f;
		}

		DimondsIAP store = Make ("DimondsIAP").AddComponent<DimondsIAP> ();
		store.dimondTextIAP = gems;
		// There are five store buttons: index 0 is named NoAds and 1 to 4 are Gems1 to Gems4, each
		// passing its own index to SelectDimondsIAP.
		for (int i = 0; i < 5; i++) {
			int index = i;
			Press (i == 0 ? "NoAds" : "Gems" + i, canvas, () => store.SelectDimondsIAP (index));
		}
		Press ("Restore", canvas, store.RestoreNoAds);
		// Both sound buttons look the SoundManager up when pressed, not at build time.
		Press ("SoundOn", canvas, () => Singleton<SoundManager>.GetInstance ().EnableSound ());
		Press ("SoundOff", canvas, () => Singleton<SoundManager>.GetInstance ().DisableSound ());
	}

	static void Game ()
	{
		GameObject camera = Make ("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ().orthographicSize = 5;

		BackGroundTilling tiles = Make ("Background").AddComponent<BackGroundTilling> ();
		tiles.minPosX = Make ("MinPosX");
		tiles.maxPosX = Make ("MaxPosX");
		// Host.Prefab takes the tile out of the level's roots, so it is never active or listed;
		// only its Instantiate copies appear.
		tiles.bkgPrefabs = Host.Prefab (Make ("Tile"));
		// The tile is 5.625 by 10 units: camera size 5 gives a height of 10, and the 720 by 1280
		// screen gives a width of 10 × 720 / 1280 = 5.625.
		Art (tiles.bkgPrefabs, "background", 5.625f, 10);
		tiles.backgrounds = Sprites ("background", 3).ToList ();

		// Centred at y -3.75 and 2.5 high, the stand spans y -5 to -2.5, from the camera's lower
		// edge up to the stands' top.
		GameObject stand = Host.Prefab (Make ("Stand", null, 0, -3.75f));
		stand.layer = 2;
		Art (stand, "stand", 2, 2.5f);
		Box (stand, 2, 2.5f);
		stand.AddComponent<Stand> ();
		StandSpawner spawner = Make ("StandSpawner").AddComponent<StandSpawner> ();
		spawner.stand = stand;
		spawner.redImage = Host.Prefab (Make ("Red"));
		Art (spawner.redImage, "red", 0.2f, 0.1f);
		// StandSpawner gets two marks, at x -0.5 and x 1.6, both at the stand's centre height.
		spawner.neareast = Make ("Nearest", null, -0.5f, -3.75f).transform;
		spawner.farthest = Make ("Farthest", null, 1.6f, -3.75f).transform;

		Transform canvas = Make ("Canvas").transform;
		Rotator rotator = Make ("Rotator", null, 0, -2.5f).AddComponent<Rotator> ();
		// The stick is the Rotator's child, so turning or moving the Rotator carries the stick
		// with it.
		GameObject stick = Make ("Stick", rotator.transform);
		Art (stick, "stick", 0.1f, 4);
		Box (stick, 0.1f, 4);
		StickController stickController = stick.AddComponent<StickController> ();
		stickController.rotator = rotator;
		rotator.stand = stand;
		rotator.stick = stick.transform;
		rotator.standSpawner = spawner.transform;
		rotator.addPoint_1 = Make ("+1");
		// The +1 mark starts at alpha 0, hidden until a fade shows it.
		Art (rotator.addPoint_1, "plus one", 0.4f, 0.4f, 0).gameObject.AddComponent<IPTweener> ();
		rotator.perfactText = Label ("Perfect", canvas);
		rotator.perfactText.gameObject.AddComponent<IPTweener> ();

		// Ground sits at y -2.5, the stands' top, so the hero's local y 0 lies on that line.
		GameObject hero = Make ("Hero", Make ("Ground", null, 0, -2.5f).transform);
		hero.tag = "Player";
		PlayerController player = hero.AddComponent<PlayerController> ();
		GameObject body = Make ("Body", hero.transform);
		body.tag = "Player";
		// Upright at Ground's origin, this box spans world y -2.45 to -1.45. With the Body's
		// localScale.y at -1 it mirrors to -3.55 to -2.55, which Screen prints as hero (hanging)
		// and which reaches gems at -3.3.
		Box (body, 0.4f, 1, 0.55f);
		// Eleven children, named 0 to 10, each get an Animator and the art hero0 to hero10.
		GameObject[] characters = Enumerable.Range (0, 11).Select (i => Make (i.ToString (), hero.transform)).ToArray ();
		foreach (GameObject c in characters) {
			c.AddComponent<Animator> ();
			Art (c, "hero" + c.name, 0.4f, 1);
		}
		player.rotator = rotator;
		player.stick = stickController;
		player.standSpawner = spawner;
		player.playerRotate = body.transform;
		player.bkgParent = tiles.transform;

		DimondSpawner gems = Make ("DimondSpawner").AddComponent<DimondSpawner> ();
		gems.dimondPrefab = Host.Prefab (Make ("Gem"));
		Art (gems.dimondPrefab, "gem", 0.4f, 0.4f);
		Box (gems.dimondPrefab, 0.4f, 0.4f);
		gems.dimondPrefab.AddComponent<DimondTrigger> ().dimondBlastPrefab = Host.Prefab (Make ("Blast"));
		gems.dimondPrefab.AddComponent<Stand> ();

		OnClick onClick = Make ("OnClick").AddComponent<OnClick> ();
		onClick.stick = stickController;
		onClick.rotator = rotator;
		Make ("GameManager").AddComponent<GameManager> ();
		// This CharacterManager is a new one, because loading destroys every root that is not
		// kept. Here its player array holds the eleven characters.
		Make ("CharacterManager").AddComponent<CharacterManager> ().player = characters;
		Make ("RateMyGame").AddComponent<RateMyGame> ();
		Make ("TakeScreenShot").AddComponent<TakeScreenShot> ();

		GameUI ui = Make ("GameUI").AddComponent<GameUI> ();
		// GameUI and PlayerController point at each other.
		player.gameUI = ui;
		ui.player = player;
		ui.bkg_Sound = Make ("Music");
		AudioSource music = ui.bkg_Sound.AddComponent<AudioSource> ();
		music.loop = true;
		music.Play ();
		LanguageTextRef language = Make ("LanguageTextRef").AddComponent<LanguageTextRef> ();
		ui.scoreText = Label ("Score", canvas);
		ui.dimondScoreText = Label ("Gems", canvas);
		// Here Shared gives help alpha 0, since loadedLevel is 1. helpText and language.help are
		// the same label, as are language.perfect and rotator.perfactText.
		Shared (canvas, language);
		ui.helpText = language.help;
		language.perfect = rotator.perfactText;
		Press ("Pause", canvas, () => Singleton<GameManager>.GetInstance ().Pause ());
		Press ("Resume", canvas, () => Singleton<GameManager>.GetInstance ().Resume ());

		// Everything on the game-over screen is a child of this panel, so deactivating the panel
		// hides all of it from Screen and from click.
		ui.gameOverPanel = Make ("GameOverPanel", canvas);
		Transform panel = ui.gameOverPanel.transform;
		language.gameover = Label ("GameOver", panel);
		ui.resultScore = Label ("Result", panel);
		ui.resultBestScore = Label ("Best", panel);
		// The result and best score fade in from 0 to 1, the reverse of IPTweener's default of 1
		// to 0.
		foreach (Text result in new [] { ui.resultScore, ui.resultBestScore }) {
			IPTweener appear = result.gameObject.AddComponent<IPTweener> ();
			appear.from = 0;
			appear.to = 1;
		}
		ui.playButton = Press ("Restart", panel, ui.Restart);
		ui.homeButton = Press ("Home", panel, ui.Quit);
		ui.leaderboardButton = Press ("Leaderboard", panel, ui.LeaderBoard);
		ui.shareButton = Press ("Share", panel, ui.Share);
		ui.watchVideoButton = Press ("WatchVideo", panel, ui.WatchVideo);
		language.watchVideo = ui.watchVideoButton.gameObject.AddComponent<Text> ();

		ui.rewardPanel = Make ("RewardPanel", canvas);
		Label ("Text", ui.rewardPanel.transform, "+20");
		ui.resumePanel = Make ("ResumePanel", canvas);
		// This runs during the build, so the panel is inactive before ExtraLifeCountDown is added.
		// That component therefore gets no Awake, OnEnable or Start until the panel is set active.
		ui.resumePanel.SetActive (false);
		ExtraLifeCountDown countDown = ui.resumePanel.AddComponent<ExtraLifeCountDown> ();
		countDown.gameUI = ui;
		ui.revivePanel = Make ("Revive", ui.resumePanel.transform).transform;
		countDown.countDownText = Label ("CountDown", ui.revivePanel);
		countDown.scoreText = Label ("YourScore", ui.revivePanel);
		Press ("YesResume", ui.revivePanel, ui.YesResume);
		Press ("NoResume", ui.revivePanel, ui.NoResume);
	}
}
