using UnityEngine;

public class GamePlay : MonoBehaviour {

		// Use this for initialization
		void Start () 
		{
				// Records the game as current, so pause toggling starts from it, and starts a fresh
				// game from the declared values.
				GameStatus.CurrentScreen = GameScreen.GamePlay;
				GameStatus.Reset ();
				Variable.Reset ();
		}
}
