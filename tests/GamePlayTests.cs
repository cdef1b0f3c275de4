/*
 * Drives the GamePlay scene with typed commands, then checks the static game state and the scene's
 * objects. The tests cover a fresh start after a retry, joystick flight, damage and death,
 * projectile motion and collisions, and the score.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests
{
	[Fact]
	public void LoadingTheGameStartsAFreshOne ()
	{
		Play.Load ("GamePlay");
		Variable.UpgradePlayer (3, 0.2f);
		Variable.UpgradeEnemies (4, 1);
		Variable.IncreaseHitCount (5);
		// The player is killed first and the game is then retried from the pause menu. Each 0.55 s
		// wait covers the click delay before the button acts.
		Play.Run ("send Player ForceDestruction", "send Canvas Click PauseButton", "wait 0.55", "send Canvas Click RetryButton", "wait 0.55");
		Assert.Equal ((100, 0L, false), (Variable.PLAYER_HEALTH, Variable.PLAYER_SCORE, Variable.PLAYER_DIED));
		// Each value is expected back at its starting one, so the upgrades and hit count changed
		// above are undone.
		Assert.Equal ((2f, 0.4f, 2f, 3f, 2), (Variable.PLAYER_SPEED, Variable.PLAYER_GUN_DELAY, Variable.ENEMY_SPEED, Variable.CREATION_TIME, Variable.ENEMY_HITCOUNT));
		Assert.True (GameStatus.Started);
		Assert.Equal (GameScreen.GamePlay, GameStatus.CurrentScreen);

		// Each toggle flips both the started flag and the time scale between 1 and 0.
		GameStatus.TogglePause ();
		Assert.False (GameStatus.Started);
		Assert.Equal (0, Time.timeScale);
		GameStatus.TogglePause ();
		Assert.True (GameStatus.Started);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void TheJoystickFliesThePlayerAtTwoUnitsASecond ()
	{
		Play.Load ("GamePlay");
		var player = Play.Find ("Player").transform;
		Play.Run ("tilt 0.3 0.4", "wait 1");
		// A drag of (0.3, 0.4) has length 0.5, and the expected result is its direction (0.6, 0.8)
		// times 2 units over one second. So the drag's strength does not change the speed.
		Assert.Equal (1.2f, player.position.x, 3);
		Assert.Equal (1.6f, player.position.y, 3);
		Play.Run ("tilt 0 0", "wait 1");
		Assert.Equal (1.2f, player.position.x, 3);
		// Pausing sets the time scale to 0, which makes every deltaTime 0, so even a full drag
		// leaves x where it was.
		Play.Run ("tilt 1 0", "send Canvas PauseButton", "wait 1");
		Assert.Equal (1.2f, player.position.x, 3);
	}

	[Fact]
	public void HitsCostHealthAndDeathRemovesThePlayer ()
	{
		Play.Load ("GamePlay");
		Play.Run ("send Player Destroy");
		// The range means one hit is expected to cost between 10 and 24 health.
		Assert.InRange (Variable.PLAYER_HEALTH, 76, 90);
		Assert.Equal (Variable.PLAYER_HEALTH.ToString (), Play.Find ("Health").GetComponent<Text> ().text);
		Assert.False (Variable.PLAYER_DIED);
		Variable.PLAYER_HEALTH = 5;
		Play.Run ("send Player Destroy");
		// A hit of more than the remaining 5 health is expected to stop at 0, not go below it.
		Assert.Equal (0, Variable.PLAYER_HEALTH);
		Assert.True (Variable.PLAYER_DIED);
		Assert.Null (Play.Find ("Player"));
		Assert.True (Play.Sound ("ExplosionSound").isPlaying);

		// Each way of dying is tried on a freshly loaded scene.
		foreach (var kill in new[] { "send Player ForceDestruction", "collide Player Enemy", "collide Player Ground", "collide Player MissileLauncher", "collide Player GroundMissile" })
		{
			Play.Load ("GamePlay");
			Play.Run (kill);
			Assert.Null (Play.Find ("Player"));
			Assert.True (Variable.PLAYER_DIED);
		}
	}

	[Fact]
	public void WeaponsFireFromThePlayerAndMoveWhileStarted ()
	{
		Play.Load ("GamePlay");
		// Moving the player off the origin first shows that shots start from the player, not from
		// where the prefab sits.
		Play.Run ("tilt 1 1", "wait 0.5", "tilt 0 0");
		var at = Play.Find ("Player").transform.position;
		foreach (var (fire, name, x, y) in new[] { ("FireGun", "Gun", 10f, 0f), ("FireLaser", "Laser", 10f, 0f), ("FireMissile", "Missile", 6f, 0f), ("DropBomb", "Bomb", 0f, 5f) })
		{
			Play.Run ("send Player " + fire);
			var shot = GameObject.FindWithTag (name).transform;
			Assert.Equal ((at.x, at.y), (shot.position.x, shot.position.y));
			GameStatus.Started = false;
			// With Started off, shots stay still even though frames keep passing.
			Play.Run ("wait 0.5");
			Assert.Equal ((at.x, at.y), (shot.position.x, shot.position.y));
			GameStatus.Started = true;
			Play.Run ("wait 0.5");
			// Over 0.5 s, gun and laser shots gain 5 in x, a missile 3, and a bomb 2.5 in y.
			Assert.Equal (at.x + x / 2, shot.position.x, 3);
			Assert.Equal (at.y + y / 2, shot.position.y, 3);
			Object.Destroy (shot.gameObject);
		}
		Assert.True (Play.Sound ("BombSound").isPlaying);
	}

	[Fact]
	public void ProjectilesFollowTheirCollisionRules ()
	{
		Play.Load ("GamePlay");
		Play.Run ("send Player FireGun", "collide Gun(Clone) GroundMissile");
		Assert.True (!Play.Find ("Gun(Clone)") && !Play.Find ("GroundMissile") && Play.Find ("Explosion(Clone)"));
		Assert.True (Play.Sound ("HitSound").isPlaying);

		Play.Run ("send Player FireMissile", "send Player FireLaser", "collide Missile(Clone) Laser(Clone)");
		Assert.True (!Play.Find ("Missile(Clone)") && Play.Find ("Laser(Clone)"));

		Play.Run ("send Player DropBomb", "collide Bomb(Clone) Ground");
		Assert.True (!Play.Find ("Bomb(Clone)") && Play.Find ("Ground"));
		Assert.False (Play.Sound ("BombSound").isPlaying);
		Assert.True (Play.Sound ("ExplosionSound").isPlaying);

		Play.Load ("GamePlay");
		Play.Run ("send Player DropBomb", "collide Bomb(Clone) GroundMissile");
		Assert.True (!Play.Find ("Bomb(Clone)") && !Play.Find ("GroundMissile"));
		// After the bomb hits the ground missile, two Explosion clones are expected.
		Assert.Equal (2, GameObject.FindObjectsOfType<Transform> ().Count (t => t.name == "Explosion(Clone)"));
	}

	[Fact]
	public void ScoreAddsARangeAndShowsTheTotal ()
	{
		Play.Load ("GamePlay");
		Variable.UpdateScoreRange (10, 20);
		var first = Variable.PLAYER_SCORE;
		Variable.UpdateScoreRange (10, 20);
		// Each call is expected to add 10 to 19, so the upper bound of the range is not reached.
		Assert.InRange (first, 10, 19);
		Assert.InRange (Variable.PLAYER_SCORE - first, 10, 19);
		Assert.Equal (Variable.PLAYER_SCORE.ToString (), Play.Find ("Score").GetComponent<Text> ().text);
	}
}
