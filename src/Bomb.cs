/*
 * Moves a dropped bomb each frame while the game runs, and resolves each collision by the tag of
 * the struck object's root.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
		public GameObject Explosion;
	
		// Update is called once per frame
		void Update () 
		{
				if (GameStatus.Started) 
				{
						// The bomb moves along its own y axis at PLAYER_BOMB_SPEED units per
						// second, 5 by default, and stops moving while Started is false.
						transform.Translate (0, Variable.PLAYER_BOMB_SPEED * Time.deltaTime, 0);
				}
		}

		void OnCollisionEnter2D(Collision2D surface)
		{
				// The branch depends on the root's tag, so hitting any child collider of an enemy
				// still counts as hitting the enemy.
				GameObject obstacle = surface.transform.root.gameObject;

				GameObject player = GameObject.FindWithTag ("Player");

				if (player != null)
				{
						// Stops the falling sound that Player.DropBomb started; the player may
						// already be destroyed, which is why it is checked for null.
						player.transform.FindChild("BombSound").GetComponent<AudioSource>().Stop();
				}

        GameObject.Find("Main Camera").transform.FindChild("ExplosionSound").GetComponent<AudioSource>().Play();

				if (obstacle.tag == "Ground")
				{
						Instantiate (Explosion, transform.position, Quaternion.identity);	
						Destroy(gameObject);
				}

				if (obstacle.tag == "Enemy") 
				{
						obstacle.SendMessage ("ForceDestruction");
						Destroy(gameObject);
				}

				if (obstacle.tag == "Missile" || obstacle.tag == "GroundMissile") 
				{
						Instantiate (Explosion, transform.position, Quaternion.identity);	
						Instantiate (Explosion, obstacle.transform.position, Quaternion.identity);
						
						Destroy(obstacle);
						Destroy(gameObject);
				}

				if (obstacle.tag == "MissileLauncher") 
				{
						surface.gameObject.SendMessage ("Destroy");
						Destroy(gameObject);
				}
		}
}
