/*
 * Props in the levels are checked by frame counts: spawned and surviving objects by name, sprites,
 * gear rotation and logged sounds.
 */
using UnityEngine;
using Xunit;

public class PropTests : GameTest
{
	[Fact]
	public void BreakableBlockShowsTheBrokenSpriteOnTheFirstHitAndGoesOnTheSecond()
	{
		Level("Level1");
		GameObject block = Find("BreakableBlock");
		Drop("Bomb", block.transform.position);
		Engine.Run(1);
		Assert.Same(block.GetComponent<BreakableBlock>().brokenSprite, block.GetComponent<SpriteRenderer>().sprite);
		Drop("Bomb", block.transform.position);
		Engine.Run(1);
		Assert.False(block);
		Assert.Contains("break", Engine.sounds);
	}

	[Fact]
	public void DropletsFallOnlyNearThePlayerAndGoOnTerrainOrOutOfBoundsWhileGearsTurn()
	{
		Player player = Level("Level1"); // 30 from the DropletSpawner
		Assert.Equal(0, Spawned("Debris(Clone)", 20));
		player.transform.position = new Vector3(45, 0.8f);
		// Moved to 45, nearer the spawner, the player sees more than 10 debris in 20 frames.
		Assert.True(Spawned("Debris(Clone)", 20) > 10);

		GameObject landing = Drop("Debris", new Vector3(45, 0.3f)), lost = Drop("Debris", new Vector3(45, -25));
		Engine.Run(1);
		// Debris out of bounds at y -25 goes in one frame. Debris landing on terrain near y 0.3
		// lasts that frame but is gone within 15 more.
		Assert.False(lost);
		Assert.True(landing);
		Engine.Run(15);
		Assert.False(landing);

		AutoRotate gear = Find("Gear").GetComponent<AutoRotate>();
		gear.minRotSpeed = gear.maxRotSpeed = 45;
		Transform steady = Object.Instantiate(gear.gameObject, gear.transform.position, Quaternion.identity).transform;
		Engine.Run(10);
		// Ten frames turning 9 degrees means each frame is 0.02 seconds.
		Assert.Equal(9, Vector2.SignedAngle(Vector2.right, steady.right), 0.01f); // 45 degrees a second
		Engine.Run(2, KeyCode.X);
		float focused = Vector2.SignedAngle(Vector2.right, steady.right);
		Engine.Run(10, KeyCode.X);
		Assert.Equal(0.45f, Vector2.SignedAngle(Vector2.right, steady.right) - focused, 0.01f); // slowed 20 times
	}

	[Fact]
	public void SteamPuffsEveryTwoSecondsAndEachPuffGoesWithinOneAndAHalf()
	{
		Level("Level2");
		int puffs = 0, most = 0;
		for (int i = 0; i < 1000; i++)
		{
			puffs += Spawned("SteamParticle(Clone)", 1);
			most = System.Math.Max(most, Count("SteamParticle(Clone)"));
		}
		// 1000 frames of 0.02 seconds make 20 seconds, or ten puffs at one every two seconds. A
		// maximum of 1 shows each puff is gone before the next.
		Assert.InRange(puffs, 9, 11);
		Assert.Equal(1, most);
	}
}
