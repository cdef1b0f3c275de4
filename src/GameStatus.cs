/*
 * Holds the game's global pause and screen state in static fields, and switches which child panel
 * of "Canvas" is visible. Screens are named by the GameScreen strings, which must match the child
 * object names. SetCanvasScreen hides every panel, shows the named one and records it in
 * CurrentScreen; the GoBack methods read CurrentScreen to choose the previous screen. Pause and
 * Resume stop and restart time, the Started flag that the player and projectiles check, audio, and
 * the on-screen joystick.
 */
using UnityEngine;

/// <summary>
/// Compared by string content; GamePlay is the value TogglePause treats as running play and has no
/// panel of its own.
/// </summary>
public class GameScreen {
		public static string Exit   				= "ExitPanel";
		public static string MainMenu 			= "MainMenuPanel";
		public static string Option 				= "OptionPanel";
		public static string Credit 				= "CreditPanel";
		public static string MissionBrief 	= "MissionBriefPanel";
		public static string Loading 				= "LoadingPanel";
		public static string GamePlay 			= "GamePlay";
		public static string Hud 						= "HudPanel";
		public static string Paused 				= "PausedPanel";
		public static string Prompt 				= "PromptPanel";
		public static string GameOver 			= "GameOverPanel";
}

public class GameStatus : MonoBehaviour {
		public static float Volume = 1.0f;
		public static string CurrentScreen = GameScreen.MainMenu;
		/// <summary>
		/// The player and projectiles read this every frame; while it is false they do not move.
		/// </summary>
		public static bool Started = true;
		public static bool Finished = false;
	
		public static void Pause()
		{
				// A timeScale of 0 stops physics and scaled time, but Update still runs.
				Time.timeScale = 0.0f;
				Started = false;
				PauseVolume ();
				// GameObject.Find only finds active objects, which is why Resume looks the
				// joystick up another way.
				GameObject.Find ("CNJoystick").SetActive (false);
		}
		
		public static void TogglePause()
		{
				if (CurrentScreen == GameScreen.GamePlay)
				{
						Pause();
						CurrentScreen = GameScreen.Paused;
				}
				else if (CurrentScreen == GameScreen.Paused)
				{
						Resume();
						CurrentScreen = GameScreen.GamePlay;
				}
		}
	
		public static void Resume()
		{
				Time.timeScale = 1.0f;
				Started = true;
				ResumeVolume ();
				// Pause deactivated the joystick, so it is found through its parent with
				// includeInactive set to true, and the first match is turned back on.
				GameObject.Find ("CNControlCamera").transform.GetComponentsInChildren (typeof(CNJoystick), true) [0].gameObject.SetActive (true);
		}
	
		public static void UpdateVolume()
		{
				var sounds = FindObjectsOfType<AudioSource> ();
				
				foreach (var sound in sounds) 
				{
						sound.volume = Volume;
				}
		}
	
		public static void PauseVolume()
		{
				var sounds = FindObjectsOfType<AudioSource> ();
				
				foreach (var sound in sounds) 
				{
						// Sources playing the button click clip are left alone, so clicks can
						// still be heard on the pause screen.
						if (sound.clip.name == "ButtonClick")
						{
								continue;
						}
						
						sound.Pause();
				}
		}
	
		public static void ResumeVolume()
		{
				var sounds = FindObjectsOfType<AudioSource> ();
				
				foreach (var sound in sounds) 
				{
						sound.UnPause();
				}
		}

		public static void Reset() 
		{
				Finished = false;
				Started = true;
		}

		public static T Get<T>(string name)
		{
				GameObject obj = GameObject.Find (name);
				Component comp = obj.GetComponent (typeof(T));
				// The conversion succeeds when the component found is of type T; if no object has
				// that name, obj is null and GetComponent fails.
				return (T) System.Convert.ChangeType (comp, typeof(T));
		}

		public static void HideAllCanvasPanels()
		{
				int count = GameObject.Find ("Canvas").transform.childCount;
				
				for (int i = 0; i < count; i++) 
				{
						Transform t = GameObject.Find ("Canvas").transform.GetChild (i);
						
						t.gameObject.SetActive(false);
				}
		}

		public static GameObject GetCanvasPanel(string panelName)
		{	
				int count = GameObject.Find ("Canvas").transform.childCount;
				
				for (int i = 0; i < count; i++) 
				{
						Transform t = GameObject.Find ("Canvas").transform.GetChild (i);

						if (panelName == t.name) 
						{
								// Unlike GetPanel, this also makes the returned panel active.
								t.gameObject.SetActive(true);
								
								return t.gameObject;
						}
				}
				
				// Returns null when no child has that name; SetCanvasScreen then leaves every
				// panel hidden.
				return null;
		}

		public static GameObject GetPanel(string panelName)
		{	
				int count = GameObject.Find ("Canvas").transform.childCount;
				
				for (int i = 0; i < count; i++) 
				{
						Transform t = GameObject.Find ("Canvas").transform.GetChild (i);
						
						if (panelName == t.name) 
						{
								return t.gameObject;
						}
				}
				
				return null;
		}

		public static void SetCanvasScreen(string panelName)
		{
				HideAllCanvasPanels ();
				GetCanvasPanel (panelName);

				// The screen is recorded even when no panel matched.
				CurrentScreen = panelName;
		}

		public static void GoBackCanvas()
		{
				// From Option, Credit or MissionBrief, back shows MainMenu; from MainMenu it shows
				// Exit; Exit, Loading, GamePlay, Hud and GameOver do nothing.
				if (CurrentScreen == GameScreen.Exit)
				{
				}
				else if (CurrentScreen == GameScreen.MainMenu)
				{		
						SetCanvasScreen(GameScreen.Exit);
				}
				else if (CurrentScreen ==  GameScreen.Option)
				{	
						SetCanvasScreen(GameScreen.MainMenu);
				}
				else if (CurrentScreen ==  GameScreen.Credit)
				{		
						SetCanvasScreen(GameScreen.MainMenu);
				}
				else if (CurrentScreen == GameScreen.MissionBrief)
				{
						SetCanvasScreen(GameScreen.MainMenu);
				}
				else if (CurrentScreen == GameScreen.Loading)
				{
				}
				else if (CurrentScreen == GameScreen.GamePlay)
				{
				}
				else if (CurrentScreen == GameScreen.Hud)
				{
				}
				else if (CurrentScreen == GameScreen.GameOver)
				{
				}
				else if (CurrentScreen == GameScreen.Paused)
				{
						// Leaving the pause screen also restarts time, audio and the joystick.
						SetCanvasScreen(GameScreen.Hud);
                        Resume();
				}
		}

		public static void GoBackEscapeCanvas()
		{
				// Makes the same moves as GoBackCanvas, but plays the click sound first on menu
				// screens; leaving the pause screen plays no click.
				if (CurrentScreen == GameScreen.Exit)
				{
				}
				else if (CurrentScreen == GameScreen.MainMenu)
				{		
						GameObject.Find("ButtonClick").GetComponent<AudioSource>().Play();
						SetCanvasScreen(GameScreen.Exit);
				}
				else if (CurrentScreen ==  GameScreen.Option)
				{	
						GameObject.Find("ButtonClick").GetComponent<AudioSource>().Play();
						SetCanvasScreen(GameScreen.MainMenu);
				}
				else if (CurrentScreen ==  GameScreen.Credit)
				{		
						GameObject.Find("ButtonClick").GetComponent<AudioSource>().Play();
						SetCanvasScreen(GameScreen.MainMenu);
				}
				else if (CurrentScreen == GameScreen.MissionBrief)
				{
						GameObject.Find("ButtonClick").GetComponent<AudioSource>().Play();
						SetCanvasScreen(GameScreen.MainMenu);
				}
				else if (CurrentScreen == GameScreen.Loading)
				{
				}
				else if (CurrentScreen == GameScreen.GamePlay)
				{
				}
				else if (CurrentScreen == GameScreen.Hud)
				{
				}
				else if (CurrentScreen == GameScreen.GameOver)
				{
				}
				else if (CurrentScreen == GameScreen.Paused)
				{
						SetCanvasScreen(GameScreen.Hud);
            Resume();
				}
		}

}
