/*
 * Checks, key by key, that InputHandler maps each BoolInput to its own key alone, and that the
 * down state holds only on the first of two held frames.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class InputTests
{
	[Fact]
	public void BoolInputsFollowTheirKeysAndDownOnlyOnTheFirstFrame()
	{
		var keys = new[] { (BoolInput.RIGHT, KeyCode.RightArrow), (BoolInput.LEFT, KeyCode.LeftArrow), (BoolInput.JUMP, KeyCode.Z),
			(BoolInput.FOCUS, KeyCode.X), (BoolInput.UP, KeyCode.UpArrow), (BoolInput.DOWN, KeyCode.DownArrow), (BoolInput.SWAP, KeyCode.C) };
		foreach (var (input, key) in keys)
		{
			// An empty frame comes first, so heldBefore lacks the key and the next frame counts it
			// as newly down.
			Engine.Run(1);
			Assert.False(InputHandler.GetBoolInput(input));
			Engine.Run(1, key);
			Assert.True(InputHandler.GetBoolInput(input));
			Assert.True(InputHandler.GetBoolInputDown(input));
			foreach (var (other, _) in keys) Assert.Equal(other == input, InputHandler.GetBoolInput(other));
			Engine.Run(1, key);
			Assert.True(InputHandler.GetBoolInput(input));
			Assert.False(InputHandler.GetBoolInputDown(input));
		}
	}
}
