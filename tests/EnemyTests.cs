/*
 * Enemies and projectiles are checked through the running scenes. Each test loads a level with
 * GameTest.Level, which runs 50 frames, then moves the player or drops prefabs and runs more
 * frames. Results are read from the enemy bar's width, objects counted by exact name (clones carry
 * "(Clone)"), logged sound names and the player's health bar width. Assert.False on a GameObject
 * checks that it has been destroyed.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	[Fact]
	public void DamageShrinksTheEnemyBarAndAtZeroTheEnemyAndBarGoInExplosions()
	{
		Level("Level1");
		GameObject enemy = Find("DashEnemy");
		RectTransform bar = Find("Bar").GetComponent<RectTransform>();
		// The full bar is 40 wide, and a bomb with its default damage takes it to 36, a tenth of
		// it.
		Assert.Equal(40, bar.sizeDelta.x);
		Drop("Bomb", enemy.transform.position);
		Engine.Run(1);
		Assert.Equal(36, bar.sizeDelta.x, 0.01f);

		Drop("Bomb", enemy.transform.position).GetComponent<Projectile>().damage = 45;
		Engine.Run(1);
		Assert.False(enemy);
		Assert.False(bar);
		Assert.Equal(3, Count("Explosion(Clone)"));
		Engine.Run(1);
		Assert.True(Count("Particle(Clone)") >= 33);
		Assert.Contains("explosion", Engine.sounds);
	}

	[Fact]
	public void DashEnemyApproachesDashesAndItsHitboxHurtsThePlayerButNotItself()
	{
		Player player = Level("Level1");
		GameObject enemy = Find("DashEnemy");
		RectTransform bar = Find("Bar").GetComponent<RectTransform>();
		player.transform.position = new Vector3(16, 0.8f);
		// With the player at 16, the enemy must move left past 19.5 within 15 frames. By 150
		// frames in all, its dash has taken 40 off the player's bar while its own bar stays full.
		Engine.Run(15);
		Assert.True(enemy.transform.position.x < 19.5f);
		Engine.Run(135);
		Assert.Equal(160, HealthBar, 0.01f);
		Assert.Equal(40, bar.sizeDelta.x);
		Assert.Contains("dash", Engine.sounds);
	}

	[Fact]
	public void LaserEnemyAimsAndFiresTwentyBeamsThatHurtThePlayer()
	{
		Player player = Level("Level2");
		player.transform.position = new Vector3(17, 0.8f);
		Engine.Run(2);
		// A right vector with x below -0.99 points within about 8 degrees of straight left, toward
		// the player at 17.
		Assert.True(Find("Aim").transform.right.x < -0.99f);
		Engine.Run(30);
		Assert.Equal(20, Count("LaserBeam(Clone)"));
		// Twenty beams reach the player, yet the bar loses only the 20 that a single bomb takes.
		Assert.Equal(180, HealthBar, 0.01f);
		Engine.Run(40);
		Assert.Equal(0, Count("LaserBeam(Clone)"));
	}

	[Theory]
	[InlineData("Level2", 33)] // MissileEnemy at 36
	[InlineData("Level3", 15)] // MissileTurret at 20
	public void MissilesSteerTowardThePlayerAndExplodeOnHim(string level, float playerX)
	{
		Player player = Level(level);
		player.transform.position = new Vector3(playerX, 0.8f);
		GameObject missile = null;
		for (int i = 0; i < 200 && !missile; i++)
		{
			Engine.Run(1);
			missile = Find("Missile(Clone)");
		}
		Engine.Run(30);
		Assert.True(Vector2.Angle(missile.transform.right, player.transform.position - missile.transform.position) < 1);
		Engine.Run(100);
		Assert.False(missile);
		Assert.True(HealthBar < 200);
	}

	[Fact]
	public void MissileExplodesOnTerrain()
	{
		Level("Level2");
		// A -90 degree turn about z points the missile's right downward, so it flies from (10, 1)
		// into the ground within 12 frames.
		GameObject missile = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Missile"), new Vector3(10, 1), Quaternion.Euler(0, 0, -90));
		Engine.Run(12);
		Assert.False(missile);
		Assert.Equal(1, Count("Explosion(Clone)"));
	}

	[Fact]
	public void ProjectileSkipsItsSourceUntilItHasLeftAndGoesAfterPierceAmountHits()
	{
		Level("Level1");
		GameObject enemy = Find("DashEnemy");
		RectTransform bar = Find("Bar").GetComponent<RectTransform>();
		GameObject bomb = Drop("Bomb", enemy.transform.position);
		bomb.GetComponent<Projectile>().source = enemy;
		bomb.GetComponent<Projectile>().pierceAmount = 2;
		Engine.Run(2);
		Assert.Equal(40, bar.sizeDelta.x);

		// A frame 3 units above lets the bomb count as having left its source, so putting it back
		// onto the enemy hits. With pierceAmount 2 it survives this first hit, and the block takes
		// the second.
		bomb.transform.position = enemy.transform.position + new Vector3(0, 3);
		Engine.Run(1);
		bomb.transform.position = enemy.transform.position;
		Engine.Run(1);
		Assert.Equal(36, bar.sizeDelta.x, 0.01f);
		Assert.True(bomb);

		bomb.transform.position = Find("BreakableBlock").transform.position;
		Engine.Run(1);
		Assert.False(bomb);
	}

	[Fact]
	public void MortarTurretLobsBombsTowardThePlayer()
	{
		Player player = Level("Level3");
		player.transform.position = new Vector3(30, 0.8f); // MortarTurret at 36
		GameObject bomb = null;
		for (int i = 0; i < 200 && !bomb; i++)
		{
			Engine.Run(1);
			bomb = Find("Bomb(Clone)");
		}
		Vector2 velocity = bomb.GetComponent<Rigidbody2D>().velocity;
		Assert.InRange(velocity.x, -5, -3);
		Assert.InRange(velocity.y, 8, 9.6f);
		Assert.Same(Find("MortarTurret"), bomb.GetComponent<Projectile>().source);
	}
}
