/*
 * A player missile that flies along its x axis at PLAYER_MISSILE_SPEED, 6 by default, and reacts
 * to a hit according to the tag of the root object.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
		public GameObject Explosion;
	
		// Update is called once per frame
		void Update () 
		{
				if (GameStatus.Started) 
				{
						transform.Translate (Variable.PLAYER_MISSILE_SPEED * Time.deltaTime, 0, 0);
				}
		}

		void OnCollisionEnter2D(Collision2D surface)
		{
				GameObject obstacle = surface.transform.root.gameObject;
				
				if (obstacle.tag == "Enemy") 
				{
						obstacle.SendMessage ("ForceDestruction");

						Destroy(gameObject);
				}

				if (obstacle.tag == "MissileLauncher" || obstacle.tag == "GroundMissile") 
				{
						// A GroundMissile also matches the next branch, so after this message it
						// also gets an explosion and is destroyed there.
						obstacle.SendMessage ("Destroy");
						
						Destroy(gameObject);
				}

				// Both projectiles are removed, and the explosion is placed at the other one.
				if (obstacle.tag == "Gun" || obstacle.tag == "Missile" || obstacle.tag == "Bomb" || obstacle.tag == "GroundMissile") 
				{
            GameObject.Find("Main Camera").transform.FindChild("HitSound").GetComponent<AudioSource>().Play();
						Instantiate (Explosion, obstacle.transform.position, Quaternion.identity);
						Destroy(obstacle);

						Destroy(gameObject);
				}

				// The laser survives this hit; only the missile is removed.
				if (obstacle.tag == "Laser") 
				{
            GameObject.Find("Main Camera").transform.FindChild("HitSound").GetComponent<AudioSource>().Play();
						Instantiate (Explosion, obstacle.transform.position, Quaternion.identity);
						Destroy(gameObject);
				}
		}
}
