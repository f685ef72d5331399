/*
 * Player movement, jumping, focus and swapping, damage, the goal and the camera are driven by held
 * keys through GameTest helpers. Focus is held with X; the tests read Player's static slow
 * multiplier and other bodies while it is held, then release X to see them restored.
 */
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
	[Fact]
	public void ArrowsRunAndTurnThePlayerAndZJumpsOnceMoreInTheAir()
	{
		Player player = Level("Level1");
		Rigidbody2D rb2d = player.GetComponent<Rigidbody2D>();
		SpriteRenderer sprite = player.GetComponent<SpriteRenderer>();
		Engine.Run(20, KeyCode.RightArrow);
		Assert.Equal(8, rb2d.velocity.x);
		Assert.False(sprite.flipX);
		Engine.Run(10);
		Assert.Equal(0, rb2d.velocity.x);
		Engine.Run(3, KeyCode.LeftArrow);
		Assert.True(rb2d.velocity.x < 0);
		Assert.True(sprite.flipX);
		Engine.Run(10);

		player.transform.position = new Vector3(-5, 0.8f); // clear of the crate overhead
		Engine.Run(1);
		Press(KeyCode.Z);
		Assert.True(rb2d.velocity.y > 14);
		Engine.Run(20);
		// A second press in mid-air still jumps, but the third does not, so only one extra jump is
		// allowed.
		Press(KeyCode.Z);
		Assert.True(rb2d.velocity.y > 17);
		Engine.Run(20);
		Press(KeyCode.Z);
		Assert.True(rb2d.velocity.y < 1);
	}

	[Fact]
	public void XFocusesAnArrowSelectsAndZSwapsWithTheCrateUntilXIsReleasedOrThreeSeconds()
	{
		Player player = Level("Level1");
		GameObject crate = Find("Crate");
		Engine.Run(2, KeyCode.X);
		Assert.True(player.swapping);
		Assert.Equal(0.05f, Player.currentSlowMultiplier);
		Press(KeyCode.RightArrow, KeyCode.X);
		Assert.Same(crate.GetComponent<Swappable>(), player.selectedSwappable);

		Press(KeyCode.Z, KeyCode.X);
		// The swap trades places: the player takes the crate's spot (3, 2.5), and the crate takes
		// the player's start at x 0.
		Assert.Equal(3, player.transform.position.x, 0.01f);
		Assert.Equal(2.5f, player.transform.position.y, 0.01f);
		Assert.Equal(0, crate.transform.position.x, 0.01f);
		Assert.Equal(RigidbodyType2D.Dynamic, crate.GetComponent<Rigidbody2D>().bodyType);
		Engine.Run(2);
		Assert.False(player.swapping);
		Assert.Equal(1, Player.currentSlowMultiplier);

		Engine.Run(60);
		// Holding X for 100 frames keeps the focus and 160 frames end it, so it runs out near 150
		// frames, three seconds at 50 frames a second.
		Engine.Run(100, KeyCode.X);
		Assert.True(player.swapping);
		Engine.Run(60, KeyCode.X);
		Assert.False(player.swapping);
	}

	[Fact]
	public void SelectionPrefersTheLeastAngleCubedTimesDistanceAndNeverEightyDegrees()
	{
		Player player = Level("Level1");
		GameObject crate = Find("Crate");
		Vector3 at = player.transform.position;
		crate.transform.position = at + new Vector3(0.31f, 1.98f); // 81 degrees off the right, 2 away
		Engine.Run(2, KeyCode.X);
		Press(KeyCode.RightArrow, KeyCode.X);
		Assert.Null(player.selectedSwappable);
		Engine.Run(1);

		GameObject far = Object.Instantiate(crate, at + new Vector3(3, 0), Quaternion.identity); // 0 degrees, 3 away: 3
		Object.Instantiate(crate, at + new Vector3(1.73f, 1), Quaternion.identity); // 30 degrees, 2 away: 4.74
		Engine.Run(2, KeyCode.X);
		Press(KeyCode.RightArrow, KeyCode.X);
		// The crate straight to the right at distance 3 beats the one 30 degrees off at distance
		// 2, so angle outweighs distance.
		Assert.Same(far.GetComponent<Swappable>(), player.selectedSwappable);
	}

	[Fact]
	public void FocusSlowsPausablesLeavesAfterimagesAndSlowsFocusReactors()
	{
		Player player = Level("Level1");
		player.transform.position = new Vector3(30, 0.8f); // under the DropletSpawner
		Rigidbody2D enemyBody = Find("DashEnemy").GetComponent<Rigidbody2D>();
		Animator enemyAnimator = Find("DashEnemy").GetComponent<Animator>();
		Assert.InRange(Spawned("Debris(Clone)", 30), 18, 22);

		Engine.Run(2, KeyCode.X);
		// Focus scales the enemy's animator speed by 0.05, its gravity by 0.05 squared (0.0025)
		// and its drag of 5 by 0.05 to 0.25. Debris spawning drops to about a twentieth too.
		Assert.Equal(0.05f, enemyAnimator.speed, 0.0001f);
		Assert.Equal(0.0025f, enemyBody.gravityScale, 0.0001f);
		Assert.Equal(0.25f, enemyBody.drag, 0.0001f);
		Assert.InRange(Spawned("Debris(Clone)", 30, KeyCode.X), 1, 3);
		Assert.True(Count("Afterimage") > 0);

		Engine.Run(2);
		Assert.Equal(1, enemyAnimator.speed, 0.0001f);
		Assert.Equal(1, enemyBody.gravityScale, 0.0001f);
		Assert.Equal(5, enemyBody.drag, 0.0001f);
		Assert.Equal(0, Count("Afterimage"));
		Assert.InRange(Spawned("Debris(Clone)", 30), 18, 22);
	}

	[Fact]
	public void AHitShrinksTheHealthBarEndsFocusAndGivesASecondOfInvulnerability()
	{
		Player player = Level("Level1");
		Engine.Run(2, KeyCode.X);
		Drop("Bomb", player.transform.position);
		Engine.Run(1, KeyCode.X);
		Assert.Equal(180, HealthBar, 0.01f);
		Assert.False(player.swapping);
		Assert.Equal(1, Player.currentSlowMultiplier);
		Assert.False(player.controllable);

		Drop("Bomb", player.transform.position);
		Engine.Run(2);
		Assert.Equal(180, HealthBar, 0.01f);
		// The second bomb, two frames after the hit, does nothing. After 27 more frames control is
		// back, and a bomb 52 frames after the first hit takes another 20.
		Engine.Run(25);
		Assert.True(player.controllable);
		Engine.Run(25);
		Drop("Bomb", player.transform.position);
		Engine.Run(1);
		Assert.Equal(160, HealthBar, 0.01f);
	}

	[Fact]
	public void NoHealthLeftLoadsGameOverWhereJumpReturnsToTheTitle()
	{
		Player player = Level("Level1");
		Drop("Bomb", player.transform.position).GetComponent<Projectile>().damage = 50;
		Engine.Run(1);
		// The scene is already GameOver after the frame of the hit, since a requested load takes
		// effect at that frame's end.
		Assert.Equal("GameOver", Scene);
		Engine.Run(100);
		Assert.Equal("GameOver", Scene);
		Engine.Run(1, KeyCode.Z);
		Engine.Run(60);
		Assert.Equal("TitleScene", Scene);
	}

	[Fact]
	public void LandingOnTheGoalClearsTheStageSlidesInLevelClearAndLoadsTheTitle()
	{
		Player player = Level("Level1");
		player.transform.position = new Vector3(62, 2);
		// At (62, 2) the player falls onto the goal within 100 frames, and the title loads 150
		// frames later.
		Engine.Run(100);
		Assert.True(Player.stage1Clear);
		Assert.Equal(0, Find("LevelClear").GetComponent<RectTransform>().anchoredPosition.y, 0.01f);
		Assert.Contains("fanfare", Engine.sounds);
		Assert.Equal("Level1", Scene);
		Engine.Run(150);
		Assert.Equal("TitleScene", Scene);
	}

	[Fact]
	public void RReloadsTheLevel()
	{
		Player player = Level("Level2");
		player.transform.position = new Vector3(10, 0.8f);
		Engine.Run(1, KeyCode.R);
		Assert.False(player);
		Assert.Equal("Level2", Scene);
		// The old Player is destroyed with the scene, and Find returns the rebuilt one back at the
		// start.
		Assert.Equal(0, Find("Player").transform.position.x);
	}

	[Fact]
	public void CameraFollowsFramesTheSelectionShakesOnHitsAndStaysInBounds()
	{
		Player player = Level("Level1");
		Transform camera = Find("Main Camera").transform;
		player.transform.position = new Vector3(10, 0.8f);
		Engine.Run(60);
		Assert.Equal(10, camera.position.x, 0.05f);
		Assert.Equal(2.3f, camera.position.y, 0.05f);
		foreach (var (holder, factor, offset, period) in new[] { ("BGFHolder", 0.4f, 0, 2), ("BGMHolder", 0.6f, 1, 3), ("BGBHolder", 0.8f, 2, 4), ("BGWHolder", 0.95f, 3, 8) })
		{
			Vector3 layer = Find(holder).transform.position;
			// Each background holder follows the camera's height by its factor plus an offset, and
			// sideways it stays within its period of the camera.
			Assert.Equal(camera.position.y * factor + offset, layer.y, 0.001f);
			Assert.InRange(camera.position.x - layer.x, -period, period);
		}

		Find("Crate").transform.position = new Vector3(12, 2.5f);
		Engine.Run(2, KeyCode.X);
		Press(KeyCode.RightArrow, KeyCode.X);
		Engine.Run(30, KeyCode.X);
		// With the crate selected at (12, 2.5), the camera frames the midpoint of the crate and
		// the player: x is (10+12)/2 = 11 and y is (0.8+2.5)/2 = 1.65.
		Assert.Equal(11, camera.position.x, 0.05f);
		Assert.Equal(1.65f, camera.position.y, 0.05f);
		Engine.Run(60);

		Drop("Bomb", player.transform.position);
		float shake = 0;
		for (int i = 0; i < 15; i++)
		{
			Engine.Run(1);
			shake = System.Math.Max(shake, Vector2.Distance(camera.position, new Vector2(10, 2.3f)));
		}
		// The distance from the resting spot (10, 2.3) exceeds 0.08 at some frame, so the hit
		// shakes the camera.
		Assert.True(shake > 0.08f);

		player.transform.position = new Vector3(-6, 20);
		Engine.Run(5);
		Assert.Equal(0, camera.position.x);
		Assert.Equal(8, camera.position.y);
	}
}
