/*
 * A laser shot that flies along its x axis and removes any missile, launcher or ground missile it
 * touches.
 */
using UnityEngine;

public class Laser : MonoBehaviour {
		public GameObject Explosion;
	
		// Update is called once per frame
		void Update () 
		{
				if (GameStatus.Started) 
				{
						transform.Translate (Variable.PLAYER_LASER_SPEED * Time.deltaTime, 0, 0);
				}
		}

		void OnCollisionEnter2D(Collision2D surface)
		{
				GameObject obstacle = surface.transform.root.gameObject;
				
				if (obstacle.tag == "Enemy") 
				{
						obstacle.SendMessage ("ForceDestruction");
				}
				
				if (obstacle.tag == "Missile" || obstacle.tag == "MissileLauncher" || obstacle.tag == "GroundMissile") 
				{
            GameObject.Find("Main Camera").transform.FindChild("HitSound").GetComponent<AudioSource>().Play();
						Instantiate (Explosion, obstacle.transform.position, Quaternion.identity);
						// The laser is never destroyed when it hits, so it keeps travelling and
						// can strike several targets.
						Destroy(obstacle);
				}
		}
}
