/*
 * A fired gun round that flies along its x axis while the game runs and destroys what it hits,
 * chosen by tag.
 */
using UnityEngine;

public class Gun : MonoBehaviour {
		public GameObject Explosion;
	
		// Update is called once per frame
		void Update () 
		{
				if (GameStatus.Started) 
				{
						transform.Translate (Variable.PLAYER_GUN_SPEED * Time.deltaTime, 0, 0);
				}
		}

		void OnCollisionEnter2D(Collision2D surface)
		{
				GameObject obstacle = surface.transform.root.gameObject;
				
				if (obstacle.tag == "Enemy") 
				{
						// Enemies get the "Destroy" message here, while bombs, lasers and missiles
						// send "ForceDestruction" instead.
						obstacle.SendMessage ("Destroy");

						Destroy(gameObject);
				}

				if (obstacle.tag == "Missile" || obstacle.tag == "GroundMissile") 
				{
            GameObject.Find("Main Camera").transform.FindChild("HitSound").GetComponent<AudioSource>().Play();
						Instantiate (Explosion, obstacle.transform.position, Quaternion.identity);
						Destroy(obstacle);
						Destroy(gameObject);
				}

				// Checks the tag of the struck transform itself, not the tag of its root.
				if (surface.transform.tag == "MissileLauncher") 
				{
						Destroy (surface.transform.gameObject);
						Destroy(gameObject);
				}
		}
}
