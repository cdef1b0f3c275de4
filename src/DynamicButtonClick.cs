/*
 * Handles UI button clicks and the scene-loading screen. Menu buttons call Click, which runs
 * SwitchScreen to show the pressed sprite and play the click sound, then switch Canvas panels
 * through GameStatus or load a scene. While the loading panel is active, Update starts one async
 * load of the GamePlay scene and holds back activation until a simulated percentage reaches 100.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DynamicButtonClick : MonoBehaviour 
{
		private AsyncOperation async;
		private bool loadStarted;

		private float time;
		private float percentage;

		void Update()
		{
			// GetPanel returns null when no Canvas child has that name, so the first test keeps
			// activeSelf from being read on null.
			if (GameStatus.GetPanel(GameScreen.Loading) && GameStatus.GetPanel(GameScreen.Loading).activeSelf)
			{
				// Restores normal time in case a pause left timeScale at 0; otherwise the scaled
				// waits in EndLoading would never finish.
				Time.timeScale = 1.0f;
				time += Time.deltaTime;

				//begin loading
				if (!loadStarted) 
				{
					StartCoroutine(BeginLoading("GamePlay"));
					loadStarted = true;
				}

				//end loading
				if (loadStarted) {
					if (percentage < 100) {
						// Rises by 5 to 30 per second, so it takes roughly 3.3 to 20 seconds to
						// reach 100.
						percentage += UnityEngine.Random.Range (5.0f, 30.0f) * Time.deltaTime;
					} else {
						percentage = 100f;
					}
					// Runs every frame; each run waits 0.4 seconds and lets the scene activate
					// only when the load exists and percentage is 100.
					StartCoroutine(EndLoading());
				}
			}
		}

		public void HomeButton()
		{
			ClickSound ();
			Application.LoadLevel ("MainMenu");
		}

		public void PauseButton()
		{
			ClickSound ();
			// Swaps only these two panels and leaves the others as they are, unlike
			// SetCanvasScreen.
			GameStatus.GetPanel (GameScreen.Hud).SetActive (false); 
			GameStatus.GetPanel (GameScreen.Paused).SetActive (true);
			GameStatus.CurrentScreen = GameScreen.Paused;
			GameStatus.Pause ();
		}
	
		public void FacebookButton()
		{
			ClickSound ();
			Application.OpenURL ("https://social.example/pages/studio");
		}

		public void Click(string control) 
		{
			// The coroutine is started by name, and its one string argument is passed on to
			// SwitchScreen.
			StartCoroutine ("SwitchScreen", control);
		}

		public void ClickSound() 
		{
			var buttonClick = GameObject.Find ("ButtonClick").GetComponent<AudioSource>();
			buttonClick.Play ();
		}
		
		private IEnumerator BeginLoading(string levelName)
		{
			async = Application.LoadLevelAsync (levelName);
			// Unity holds the loaded scene back until EndLoading sets this to true.
			async.allowSceneActivation = false;
			yield return async;
		}
		
		private IEnumerator EndLoading()
		{
			yield return new WaitForSeconds(0.1f);
			yield return new WaitForSeconds(0.3f);
			if (async != null && percentage >= 100f) {
				async.allowSceneActivation = true;
			}
		}

		private IEnumerator SwitchScreen(string control)
		{
			string controlOn = control + "On";
			string controlOff = control + "Off";
			// For control "PlayButton" these load "MainMenuPanel/PlayButtonOn" and
			// "MainMenuPanel/PlayButtonOff".
			Sprite onSprite = Resources.Load<Sprite>("MainMenuPanel/" + controlOn);
			Sprite offSprite = Resources.Load<Sprite>("MainMenuPanel/" + controlOff);

			//button click
			GameObject.Find (control).GetComponent<Image>().sprite = onSprite;
			// Only the control names listed here play the click; any other name still gets the
			// sprite swap.
			if (control == "StartButton") { ClickSound (); }
			if (control == "PlayButton") { ClickSound (); }
			if (control == "ExitButton") { ClickSound (); }
			if (control == "BackButton") { ClickSound (); }
			if (control == "OptionButton") { ClickSound (); }
			if (control == "CreditButton") { ClickSound (); }
			if (control == "YesButton") { ClickSound (); }
			if (control == "NoButton") { ClickSound (); }
			if (control == "RateButton") { ClickSound (); }

			if (control == "PauseButton") { ClickSound (); }
			if (control == "ResumeButton") { ClickSound (); }
			if (control == "MenuButton") { ClickSound (); }
			if (control == "RetryButton") { ClickSound (); }

			if (control == "PromptButton") { ClickSound (); }
			if (control == "PromptYesButton") { ClickSound (); }
			if (control == "PromptNoButton") { ClickSound (); }

			// WaitForSeconds runs on scaled time, so after a pause has set timeScale to 0 the wait
			// below would never end without this line.
			Time.timeScale = 1.0f;
			yield return new WaitForSeconds(0.3f);
			GameObject.Find (control).GetComponent<Image>().sprite = offSprite;

			yield return new WaitForSeconds(0.2f);

			//screen switching
			if (control == "StartButton") { GameStatus.SetCanvasScreen(GameScreen.MissionBrief); }
			if (control == "PlayButton") { GameStatus.SetCanvasScreen(GameScreen.Loading); }
			if (control == "ExitButton") { GameStatus.SetCanvasScreen(GameScreen.Exit); }
			if (control == "BackButton") { GameStatus.GoBackCanvas(); }
			if (control == "OptionButton") { GameStatus.SetCanvasScreen(GameScreen.Option); }
			if (control == "CreditButton") { GameStatus.SetCanvasScreen(GameScreen.Credit); }
			if (control == "YesButton") { Application.Quit(); }
			if (control == "NoButton") { GameStatus.SetCanvasScreen(GameScreen.MainMenu); }
			if (control == "RateButton") { Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.wing.fire&hl=en"); }

			if (control == "PauseButton") { GameStatus.SetCanvasScreen(GameScreen.Paused); GameStatus.Pause(); }
			if (control == "ResumeButton") { GameStatus.SetCanvasScreen(GameScreen.Hud); GameStatus.Resume(); }
			if (control == "PromptButton") { GameStatus.SetCanvasScreen(GameScreen.Prompt); }

			// Waits another half second before loading the main menu.
			if (control == "MenuButton") { yield return new WaitForSeconds(0.5f); Application.LoadLevel ("MainMenu"); }
			if (control == "RetryButton") { Application.LoadLevel ("GamePlay"); }

			if (control == "PromptYesButton") { Application.LoadLevel ("MainMenu"); }
			if (control == "PromptNoButton") { GameStatus.SetCanvasScreen(GameScreen.Paused); }
		}
}
