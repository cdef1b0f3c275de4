/*
 * Play lets tests load a scene and type commands through Program, the same way a user would at the
 * console. MenuTests uses it to check the menus: the button flash and the delayed panel switch,
 * the back map, the loading wait, the stored volume and the pause screen's buttons. Program, the
 * engine and the scripts all keep static state. So every test starts with Play.Load to rebuild its
 * scene, and the assembly attribute stops tests from running at the same time.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Runs the example's scenes and commands, as a user types them.
static class Play
{
	public static void Load (string scene)
	{
		// The time scale is static and a scene load does not reset it. A test that ended paused
		// would leave it at 0, and every later frame would then have a deltaTime of 0.
		Time.timeScale = 1;
		Program.Start (scene);
	}

	public static bool Run (params string[] lines)
	{
		foreach (var line in lines)
		{
			if (!Program.Run (line))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Swaps Console.Out for a buffer while the commands run, then puts it back. It returns
	/// whatever was printed, such as OpenURL or error lines.
	/// </summary>
	public static string Output (params string[] lines)
	{
		var output = new StringWriter ();
		var console = Console.Out;
		Console.SetOut (output);
		Run (lines);
		Console.SetOut (console);
		return output.ToString ();
	}

	public static GameObject Find (string name)
	{
		return GameObject.Find (name);
	}

	public static AudioSource Sound (string name)
	{
		// Throws NullReferenceException when no active object has that name.
		return Find (name).GetComponent<AudioSource> ();
	}
}

public class MenuTests
{
	[Fact]
	public void ClickFlashesTheButtonThenSwitchesThePanel ()
	{
		Play.Load ("MainMenu");
		Play.Run ("send Canvas Click StartButton");
		// The names come from sprites loaded from PNG files in Resources/MainMenuPanel beside the
		// test binary. If those files are missing, the sprite is null and this line throws.
		Assert.Equal ("StartButtonOn", Play.Find ("StartButton").GetComponent<Image> ().sprite.name);
		Assert.True (Play.Sound ("ButtonClick").isPlaying);
		// 0.35 s is 21 frames, which ends the flash but not the switch. The extra 0.2 s makes 33
		// frames, so the switch comes after 0.35 s and by 0.55 s.
		Play.Run ("wait 0.35");
		Assert.Equal ("StartButtonOff", Play.Find ("StartButton").GetComponent<Image> ().sprite.name);
		Assert.Equal (GameScreen.MainMenu, GameStatus.CurrentScreen);
		Play.Run ("wait 0.2");
		Assert.Equal (GameScreen.MissionBrief, GameStatus.CurrentScreen);
		// GameScreen values serve as object names, so each screen is checked through the active
		// object of that name.
		Assert.True (Play.Find (GameScreen.MissionBrief) && !Play.Find (GameScreen.MainMenu));

		var steps = new[] { ("BackButton", GameScreen.MainMenu), ("OptionButton", GameScreen.Option), ("BackButton", GameScreen.MainMenu),
			("CreditButton", GameScreen.Credit), ("BackButton", GameScreen.MainMenu), ("ExitButton", GameScreen.Exit), ("NoButton", GameScreen.MainMenu) };
		foreach (var (button, screen) in steps)
		{
			// The 0.55 s wait covers the click delay measured above before the screen is checked.
			Play.Run ("send Canvas Click " + button, "wait 0.55");
			Assert.Equal (screen, GameStatus.CurrentScreen);
			Assert.True (Play.Find (screen));
		}
		// Rate prints an OpenURL line instead of changing screens.
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=com.example.wing.fire", Play.Output ("send Canvas Click RateButton", "wait 0.55"));
		Play.Run ("send Canvas Click ExitButton", "wait 0.55", "send Canvas Click YesButton");
		// Yes ends the game: the next frame reports the quit, so Run returns false.
		Assert.False (Play.Run ("wait 0.55"));
	}

	[Fact]
	public void BackFollowsTheScreenMap ()
	{
		Play.Load ("MainMenu");
		// Each pair maps a starting screen to the screen that back leads to. MainMenu leads to
		// Exit, while Exit and Loading lead to themselves.
		var map = new[] { (GameScreen.MainMenu, GameScreen.Exit), (GameScreen.Option, GameScreen.MainMenu), (GameScreen.Credit, GameScreen.MainMenu),
			(GameScreen.MissionBrief, GameScreen.MainMenu), (GameScreen.Exit, GameScreen.Exit), (GameScreen.Loading, GameScreen.Loading) };
		foreach (bool escape in new[] { false, true })
		{
			foreach (var (from, to) in map)
			{
				GameStatus.SetCanvasScreen (from);
				Play.Sound ("ButtonClick").Stop ();
				Action back = escape ? GameStatus.GoBackEscapeCanvas : GameStatus.GoBackCanvas;
				back ();
				Assert.Equal (to, GameStatus.CurrentScreen);
				Assert.True (Play.Find (to));
				// The click sound is expected only for the escape path, and only when the screen
				// actually changes.
				Assert.Equal (escape && from != to, Play.Sound ("ButtonClick").isPlaying);
			}
		}

		Play.Load ("GamePlay");
		foreach (Action back in new Action[] { GameStatus.GoBackCanvas, GameStatus.GoBackEscapeCanvas })
		{
			Play.Run ("send Canvas Click PauseButton", "wait 0.55");
			Assert.Equal (GameScreen.Paused, GameStatus.CurrentScreen);
			back ();
			Assert.Equal (GameScreen.Hud, GameStatus.CurrentScreen);
			// Going back from Paused is expected to resume: the game is started again, time runs
			// at 1 and the joystick is shown again.
			Assert.True (GameStatus.Started && Time.timeScale == 1 && Play.Find ("CNJoystick"));
		}
	}

	[Fact]
	public void PlayLoadsTheGameAfterTheSimulatedProgress ()
	{
		Play.Load ("MainMenu");
		Play.Run ("send Canvas Click StartButton", "wait 0.55", "send Canvas Click PlayButton", "wait 0.55");
		Assert.Equal (GameScreen.Loading, GameStatus.CurrentScreen);
		Assert.True (Play.Find (GameScreen.Loading));
		// After 1 s the game is not loaded yet, and after 20 s more it is, so the switch falls
		// somewhere between those two times.
		Play.Run ("wait 1");
		Assert.Null (Play.Find ("Player"));
		Play.Run ("wait 20");
		Assert.NotNull (Play.Find ("Player"));
	}

	[Fact]
	public void VolumeIsSetStoredAndRestored ()
	{
		Play.Load ("MainMenu");
		Play.Run ("send Canvas Click OptionButton", "wait 0.55", "slide 0.5");
		// A single slide sets the volume on every active AudioSource, updates the percentage label
		// and stores the value in PlayerPrefs.
		Assert.All (GameObject.FindObjectsOfType<AudioSource> (), sound => Assert.Equal (0.5f, sound.volume));
		Assert.Equal ("50 %", Play.Find ("VolumeValue").GetComponent<Text> ().text);
		Assert.Equal (0.5f, PlayerPrefs.GetFloat ("Volume"));

		// A restart: the statics start over, the stored value stays.
		GameStatus.Volume = 1;
		Play.Load ("MainMenu");
		Assert.Equal (0.5f, Play.Sound ("Music").volume);

		// A stored 0 is expected to leave the volume at 1. GetFloat also returns 0 for a missing
		// key, so 0 reads the same as no stored value.
		PlayerPrefs.SetFloat ("Volume", 0);
		GameStatus.Volume = 1;
		Play.Load ("MainMenu");
		Assert.Equal (1f, Play.Sound ("Music").volume);
	}

	[Fact]
	public void PauseAndTheInGameButtons ()
	{
		Play.Load ("GamePlay");
		// Sending PauseButton directly, without Click, pauses at once; no wait is needed.
		Play.Run ("send Canvas PauseButton");
		Assert.True (Play.Find (GameScreen.Paused) && !Play.Find (GameScreen.Hud));
		Assert.Equal (0, Time.timeScale);
		Assert.False (GameStatus.Started);
		Assert.Null (Play.Find ("CNJoystick"));
		Assert.False (Play.Sound ("Music").isPlaying);
		Assert.True (Play.Sound ("ButtonClick").isPlaying);

		Play.Run ("send Canvas Click ResumeButton", "wait 0.55");
		Assert.True (Play.Find (GameScreen.Hud) && Play.Find ("CNJoystick") && Play.Sound ("Music").isPlaying);
		Assert.True (GameStatus.Started && Time.timeScale == 1);

		Play.Run ("send Canvas Click PauseButton", "wait 0.55", "send Canvas Click PromptButton", "wait 0.55");
		Assert.Equal (GameScreen.Prompt, GameStatus.CurrentScreen);
		Play.Run ("send Canvas Click PromptNoButton", "wait 0.55");
		Assert.Equal (GameScreen.Paused, GameStatus.CurrentScreen);
		var player = Play.Find ("Player");
		Play.Run ("send Canvas Click RetryButton", "wait 0.55");
		// Retry is expected to rebuild the scene, so the Player found afterwards is a different
		// object.
		Assert.True (Play.Find ("Player") && Play.Find ("Player") != player);
		Assert.Contains ("OpenURL https://social.example/pages/studio", Play.Output ("send Canvas FacebookButton"));

		Play.Run ("send Canvas HomeButton");
		Assert.True (Play.Find (GameScreen.MainMenu));
		Play.Load ("GamePlay");
		// The Menu button needs a longer wait, 1.05 s, before the main menu appears.
		Play.Run ("send Canvas Click PauseButton", "wait 0.55", "send Canvas Click MenuButton", "wait 1.05");
		Assert.True (Play.Find (GameScreen.MainMenu));
		Play.Load ("GamePlay");
		Play.Run ("send Canvas Click PauseButton", "wait 0.55", "send Canvas Click PromptButton", "wait 0.55", "send Canvas Click PromptYesButton", "wait 0.55");
		Assert.True (Play.Find (GameScreen.MainMenu));
	}
}
