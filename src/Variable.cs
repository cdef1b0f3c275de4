/*
 * Static tuning values and player stats shared across the game, with helpers that change them and
 * refresh the HUD text. Reset puts every field back to the same default as its initializer, so any
 * new default has to be written in both places.
 */
using UnityEngine;
using UnityEngine.UI;

public class Variable  {
		public static int PLAYER_HEALTH = 100;
		public static bool PLAYER_DIED = false;
		public static long PLAYER_SCORE = 0;
		/* - PLAYING SPEED - */
		public static float PLAYER_SPEED = 2.0f;
		public static float PLAYER_GUN_SPEED = 10;
		public static float PLAYER_GUN_DELAY = 0.4f;
		public static float PLAYER_LASER_SPEED = 10;
		public static float PLAYER_MISSILE_SPEED = 6;
		public static float PLAYER_BOMB_SPEED = 5;

		public static float ENEMY_SPEED = 2.0f;
		public static int ENEMY_HITCOUNT = 2;

		public static float MOUNTAIN_BACKLAYER_SPEED = 0.1f;
		public static float MOUNTAIN_MIDLAYER_SPEED = 0.3f;
		public static float MOUNTAIN_FRONTLAYER_SPEED = 0.6f;

		public static float CREATION_TIME = 3.0f;



		public static void Reset()
		{
				PLAYER_DIED = false;
				PLAYER_HEALTH = 100;
				PLAYER_SCORE = 0;
				PLAYER_SPEED = 2.0f;
				PLAYER_GUN_SPEED = 10;
				PLAYER_GUN_DELAY = 0.4f;
				PLAYER_LASER_SPEED = 10;
				PLAYER_MISSILE_SPEED = 6;
				PLAYER_BOMB_SPEED = 5;

				ENEMY_SPEED = 2.0f;
				ENEMY_HITCOUNT = 2;

				MOUNTAIN_BACKLAYER_SPEED = 0.1f;
				MOUNTAIN_MIDLAYER_SPEED = 0.3f;
				MOUNTAIN_FRONTLAYER_SPEED = 0.6f;
				
				CREATION_TIME = 3.0f;
		}

		public static void UpdateScoreRange(int min, int max) 
		{
				// The upper bound is exclusive: UpdateScoreRange(5, 10) adds 5 to 9.
				PLAYER_SCORE += UnityEngine.Random.Range (min, max);
				// Uses GetPanel, so the Hud panel must exist under Canvas; its visibility is left
				// unchanged.
				GameStatus.GetPanel (GameScreen.Hud).transform.Find ("Score").gameObject.GetComponent<Text>().text = PLAYER_SCORE.ToString ();
		}
	
		public static void UpdateHealth(int damage) 
		{
				PLAYER_HEALTH -= damage;

				// Clamps at 0: health 10 with damage 24 becomes 0, not -14.
				if (PLAYER_HEALTH <= 0)
				{
						PLAYER_HEALTH = 0;
				}

				// GetCanvasPanel also makes the Hud panel active.
				GameStatus.GetCanvasPanel (GameScreen.Hud).transform.Find ("Health").GetComponent<Text> ().text = PLAYER_HEALTH.ToString();
		}

		public static void UpgradePlayer(float speed, float gunDelay)
		{
				// Replaces the values instead of adding to them; they keep these values until
				// Reset.
				PLAYER_SPEED = speed;
				PLAYER_GUN_DELAY = gunDelay;
		}

		public static void UpgradeEnemies(float speed, float creationTime)
		{
				ENEMY_SPEED = speed;
				CREATION_TIME = creationTime;
		}
	
		public static void IncreaseHitCount(int hitCount)
		{
				ENEMY_HITCOUNT = hitCount;
		}


}
