/*
 * Moves the player ship from joystick input and spawns projectiles at its position. Damage arrives
 * through Destroy, which takes 10 to 24 health and removes the ship at 0, and through
 * ForceDestruction, which removes it on contact with enemies, ground, launchers or ground
 * missiles.
 */
using UnityEngine;

public class Player : MonoBehaviour {
		public GameObject Gun;
		public GameObject Laser;
		public GameObject Missile;
		public GameObject Bomb;
		public GameObject Explosion;
		/// <summary>
		/// Update reads this every frame while Started is true, so it must be assigned.
		/// </summary>
		public CNAbstractController MovementJoystick;

		// Update is called once per frame
		void Update () 
		{
				if (GameStatus.Started) 
				{
						// The input is normalized, so any nonzero tilt moves at the full
						// PLAYER_SPEED units per second. Zero input stays zero.
						Vector2 dir = new Vector2(MovementJoystick.GetAxis("Horizontal"), MovementJoystick.GetAxis("Vertical"));
						dir.Normalize();
						transform.Translate(dir * Variable.PLAYER_SPEED * Time.deltaTime);
				}
		}

		public void FireGun()
		{
				Instantiate (Gun, transform.position, Quaternion.identity);
		}

		public void FireLaser()
		{
				Instantiate (Laser, transform.position, Quaternion.identity);
		}

		public void FireMissile()
		{
				Instantiate (Missile, transform.position, Quaternion.identity);
		}

		public void DropBomb()
		{
				Instantiate (Bomb, transform.position, Quaternion.identity);
				// The Bomb stops this sound when it collides.
				transform.FindChild ("BombSound").GetComponent<AudioSource> ().Play ();
		}

		public void Destroy()
		{
				Instantiate (Explosion, transform.position, Quaternion.identity);
				
				// Random.Range with ints excludes the upper bound, so damage is 10 to 24; from 100
				// health a hit of 24 leaves 76.
				Variable.UpdateHealth (Random.Range (10, 25));

        if (Variable.PLAYER_HEALTH <= 0) 
        {
						Variable.PLAYER_DIED = true;
						GameObject.Find ("Main Camera").transform.FindChild ("ExplosionSound").GetComponent<AudioSource> ().Play ();
						Destroy (gameObject);
				} 
		}

		public void ForceDestruction()
		{
				Instantiate (Explosion, transform.position, Quaternion.identity);
				// Health never goes above 100 here, so subtracting 100 brings it down to the clamp
				// at 0.
				Variable.UpdateHealth (100);
				Variable.PLAYER_DIED = true;

        GameObject.Find("Main Camera").transform.FindChild("ExplosionSound").GetComponent<AudioSource>().Play();
				Destroy(gameObject);
		}


		void OnCollisionEnter2D(Collision2D surface)
		{
				var other = surface.gameObject;

				// Uses the collided object's own tag, not the tag of its root.
				if (other.tag == "Enemy" || other.tag == "Ground" || other.tag == "MissileLauncher" || other.tag == "GroundMissile") 
				{
						ForceDestruction();
				}
		}
}
