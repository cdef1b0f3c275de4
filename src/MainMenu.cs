using UnityEngine;

public class MainMenu : MonoBehaviour {

		// Use this for initialization
		void Start () 
		{
				// Records the menu as current so back and escape handling start from it.
				GameStatus.CurrentScreen = GameScreen.MainMenu;
		}
}
