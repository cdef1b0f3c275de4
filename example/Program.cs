// The start: does the engine's part for the scripts in src/ and no more. It builds the MainMenu and
// GamePlay scenes in code, runs frames, and turns each typed line into what the engine would
// deliver: UI events, joystick drags, slider moves, physics contacts and time.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Set each time the GamePlay scene is built. After a later MainMenu load, it still points to
	/// the removed joystick. Removal marks that joystick destroyed, so it converts to false and
	/// "tilt" reports that there is no joystick.
	/// </summary>
	static CNJoystick joystick;

	public static void Main ()
	{
		Start ("MainMenu");
		string line;
		while ((line = Console.ReadLine ()) != null && Run (line))
		{
		}
	}

	/// <summary>
	/// LoadLevel only records the scene. The zero-second frame then loads it at the frame's end and
	/// runs Awake and Start, so the scene is live before the first command.
	/// </summary>
	public static void Start (string scene)
	{
		Engine.Scene ("MainMenu", MainMenuScene);
		Engine.Scene ("GamePlay", GamePlayScene);
		Application.LoadLevel (scene);
		Engine.Frame (0);
	}

	// Runs one command; false once the game quit.
	public static bool Run (string line)
	{
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words.Length == 0 ? "" : words[0])
			{
				case "":
					return true;
				case "send":
					var target = Find (words[1]);
					// If the object is missing, the loop keeps going and Find has already printed
					// why. Otherwise the message runs as an event in a zero-second frame, and that
					// frame's quit result is returned. An optional fourth word is passed as a
					// string argument.
					return !target || Engine.Frame (0, () => target.SendMessage (words[2], words.Length > 3 ? words[3] : null));
				case "wait":
					// Time advances in 1/60 s frames, rounded to the nearest count. "wait 0.55"
					// runs 33 frames and "wait 0.35" runs 21; zero or a negative value runs none.
					for (int i = (int)Math.Round (Number (words[1]) * 60); i > 0; i--)
					{
						if (!Engine.Frame (1 / 60f))
						{
							return false;
						}
					}
					return true;
				case "tilt":
					if (!joystick)
					{
						Console.WriteLine ("No joystick in this scene");
						return true;
					}
					// Only the drag value is stored here. The player moves in later frames, such
					// as those of a "wait".
					joystick.drag = new Vector2 (Number (words[1]), Number (words[2]));
					return true;
				case "slide":
					var slider = Find ("VolumeSlider");
					return !slider || Engine.Frame (0, () =>
					{
						// The Slider here raises no change event, so the command sends
						// AdjustVolume itself after setting the value.
						slider.GetComponent<Slider> ().value = Number (words[1]);
						GameObject.Find ("Canvas").SendMessage ("AdjustVolume");
					});
				case "collide":
					GameObject a = Find (words[1]), b = Find (words[2]);
					return !a || !b || Engine.Frame (0, () =>
					{
						// Each side is sent the other as its contact. Destroy takes effect at the
						// end of the frame, so b still receives its message even if a's handler
						// destroys b.
						a.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = b }, SendMessageOptions.DontRequireReceiver);
						b.SendMessage ("OnCollisionEnter2D", new Collision2D { gameObject = a }, SendMessageOptions.DontRequireReceiver);
					});
				case "show":
					Show ();
					return true;
			}
			Console.WriteLine ("Unknown command: " + line);
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			// FormatException comes from a word that is not a number, and IndexOutOfRangeException
			// from too few words. In both cases the loop goes on.
			Console.WriteLine ("Missing or bad arguments: " + line);
		}
		return true;
	}

	static GameObject Find (string name)
	{
		var found = GameObject.Find (name);
		if (!found)
		{
			Console.WriteLine ("No active object named " + name);
		}
		return found;
	}

	static float Number (string text)
	{
		// The invariant culture makes "0.5" parse the same way on any machine locale.
		return float.Parse (text, CultureInfo.InvariantCulture);
	}

	static string Number (float value)
	{
		// Prints at most two decimals and drops trailing zeros: 1.2345 prints as "1.23" and 2
		// prints as "2".
		return value.ToString ("0.##", CultureInfo.InvariantCulture);
	}

	static void MainMenuScene ()
	{
		Sound (null, "ButtonClick", false);
		Sound (null, "Music", true);
		var canvas = new GameObject ("Canvas");
		canvas.AddComponent<DynamicButtonClick> ();
		canvas.AddComponent<MainMenu> ();
		var volume = canvas.AddComponent<VolumeController> ();
		// Several panels each hold a "BackButton". GameObject.Find takes the first active match,
		// so while one panel is shown the name resolves to that panel's button.
		Panel (canvas, "MainMenuPanel", true, "StartButton", "OptionButton", "CreditButton", "RateButton", "ExitButton");
		Panel (canvas, "MissionBriefPanel", false, "PlayButton", "BackButton");
		// The slider sits in OptionPanel, which starts hidden, so "slide" finds it only while that
		// panel is shown.
		volume.VolumeSlider = VolumeSlider (Panel (canvas, "OptionPanel", false, "BackButton"));
		Panel (canvas, "CreditPanel", false, "BackButton");
		Panel (canvas, "ExitPanel", false, "YesButton", "NoButton");
		Panel (canvas, "LoadingPanel", false);
	}

	static void GamePlayScene ()
	{
		var camera = new GameObject ("Main Camera");
		Sound (camera, "ExplosionSound", false);
		Sound (camera, "HitSound", false);
		Sound (null, "ButtonClick", false);
		Sound (null, "Music", true);
		joystick = Child (new GameObject ("CNControlCamera"), "CNJoystick").AddComponent<CNJoystick> ();
		var canvas = new GameObject ("Canvas");
		canvas.AddComponent<DynamicButtonClick> ();
		canvas.AddComponent<GamePlay> ();
		var volume = canvas.AddComponent<VolumeController> ();
		var hud = Panel (canvas, "HudPanel", true, "PauseButton");
		Child (hud, "Score").AddComponent<Text> ().text = "0";
		Child (hud, "Health").AddComponent<Text> ().text = "100";
		volume.VolumeSlider = VolumeSlider (Panel (canvas, "PausedPanel", false, "ResumeButton", "MenuButton", "RetryButton", "PromptButton"));
		Panel (canvas, "PromptPanel", false, "PromptYesButton", "PromptNoButton");

		var explosion = Prefab ("Explosion");
		var player = new GameObject ("Player") { tag = "Player" };
		Sound (player, "BombSound", false);
		var script = player.AddComponent<Player> ();
		script.MovementJoystick = joystick;
		script.Explosion = explosion;
		script.Gun = Prefab ("Gun");
		// Scripts on an inactive prefab get no Awake or Start, because Init only looks at active
		// objects. Instantiate clears those flags on each copy so the copy starts fresh.
		script.Gun.AddComponent<Gun> ().Explosion = explosion;
		script.Laser = Prefab ("Laser");
		script.Laser.AddComponent<Laser> ().Explosion = explosion;
		script.Missile = Prefab ("Missile");
		script.Missile.AddComponent<Missile> ().Explosion = explosion;
		script.Bomb = Prefab ("Bomb");
		script.Bomb.AddComponent<Bomb> ().Explosion = explosion;

		Target ("Enemy", 8, 1);
		Target ("Ground", 0, -4);
		Target ("MissileLauncher", 6, -3);
		Target ("GroundMissile", 4, -3);
	}

	static GameObject Child (GameObject parent, string name)
	{
		var child = new GameObject (name);
		child.transform.parent = parent ? parent.transform : null;
		return child;
	}

	// Every AudioSource has a clip named after its object.
	static void Sound (GameObject parent, string name, bool playing)
	{
		var source = Child (parent, name).AddComponent<AudioSource> ();
		source.clip = new AudioClip { name = name };
		if (playing)
		{
			source.Play ();
		}
	}

	static GameObject Panel (GameObject canvas, string name, bool shown, params string[] buttons)
	{
		var panel = Child (canvas, name);
		panel.SetActive (shown);
		foreach (var button in buttons)
		{
			// Every button in both scenes takes its sprite from the MainMenuPanel folder. If the
			// file is missing, the sprite is null and "show" prints "none".
			Child (panel, button).AddComponent<Image> ().sprite = Resources.Load<Sprite> ("MainMenuPanel/" + button + "Off");
		}
		return panel;
	}

	static GameObject VolumeSlider (GameObject panel)
	{
		var slider = Child (panel, "VolumeSlider");
		slider.AddComponent<Slider> ();
		Child (slider, "VolumeValue").AddComponent<Text> ();
		return slider;
	}

	// A prefab is kept out of the scene as an inactive object; Instantiate gives an active copy.
	static GameObject Prefab (string name)
	{
		// Clones keep the prefab's tag, so FindWithTag reaches an active clone and skips the
		// inactive prefab.
		var prefab = new GameObject (name) { tag = name };
		prefab.SetActive (false);
		return prefab;
	}

	static void Target (string name, float x, float y)
	{
		new GameObject (name) { tag = name }.transform.position = new Vector3 (x, y, 0);
	}

	static void Show ()
	{
		// Only active objects are collected. Each root is then walked with its inactive children
		// skipped, so hidden panels and prefabs are left out of the listing.
		foreach (var t in GameObject.FindObjectsOfType<Transform> ())
		{
			if (t.parent == null)
			{
				Show (t, "");
			}
		}
		Console.WriteLine ("CurrentScreen " + GameStatus.CurrentScreen + ", timeScale " + Number (Time.timeScale) + ", Started " + GameStatus.Started
			+ ", PLAYER_HEALTH " + Variable.PLAYER_HEALTH + ", PLAYER_SCORE " + Variable.PLAYER_SCORE + ", PLAYER_DIED " + Variable.PLAYER_DIED);
	}

	static void Show (Transform t, string indent)
	{
		var line = indent + t.name + " [" + t.tag + "] (" + Number (t.position.x) + ", " + Number (t.position.y) + ")";
		var image = t.GetComponent<Image> ();
		var text = t.GetComponent<Text> ();
		var slider = t.GetComponent<Slider> ();
		var sound = t.GetComponent<AudioSource> ();
		if (image)
		{
			line += " image " + (image.sprite ? image.sprite.name : "none");
		}
		if (text)
		{
			line += " text \"" + text.text + "\"";
		}
		if (slider)
		{
			line += " slider " + Number (slider.value);
		}
		if (sound)
		{
			line += " sound " + (sound.isPlaying ? "playing" : "stopped") + " volume " + Number (sound.volume);
		}
		Console.WriteLine (line);
		for (int i = 0; i < t.childCount; i++)
		{
			if (t.GetChild (i).gameObject.activeSelf)
			{
				Show (t.GetChild (i), indent + "\t");
			}
		}
	}
}
