/*
 * Menu scenes are driven by frames and key presses, and the tests check the active scene name and
 * the positions of title screen UI.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void IntroLoadsTheTitleAfterFiveSeconds()
	{
		Engine.Load("Intro");
		Engine.Run(240);
		// At 50 frames a second, the switch comes between 4.8 and 5.2 seconds.
		Assert.Equal("Intro", Scene);
		Engine.Run(20);
		Assert.Equal("TitleScene", Scene);
	}

	[Fact]
	public void JumpOpensTheSelectionArrowsWrapTheSelectorAndJumpLoadsLevel1()
	{
		Engine.Load("TitleScene");
		Engine.Run(60);
		RectTransform selector = Find("Selector").GetComponent<RectTransform>();
		Press(KeyCode.RightArrow);
		Engine.Run(60);
		// An arrow pressed before the selection is opened leaves the selector at 120.
		Assert.Equal(120, selector.anchoredPosition.x, 0.5f);

		Press(KeyCode.Z);
		// The selector steps 200 between 120, 320 and 520 and wraps at either end. Each Press
		// holds the key for one frame, so it counts as down once.
		foreach (var (key, x) in new[] { (KeyCode.RightArrow, 320), (KeyCode.RightArrow, 520), (KeyCode.RightArrow, 120), (KeyCode.LeftArrow, 520), (KeyCode.LeftArrow, 320), (KeyCode.LeftArrow, 120) })
		{
			Press(key);
			Engine.Run(80);
			Assert.Equal(x, selector.anchoredPosition.x, 0.5f);
		}
		Assert.Equal(-320, Find("TextPanel").GetComponent<RectTransform>().anchoredPosition.x, 0.5f);

		Press(KeyCode.Z);
		Engine.Run(60);
		Assert.Equal("Level1", Scene);
	}

	[Fact]
	public void Level2AndLevel3AreDimmedAndRefusedUntilTheStageBeforeIsCleared()
	{
		Engine.Load("TitleScene");
		Engine.Run(60);
		Assert.Equal(0.5f, Find("Level2").GetComponent<Text>().color.a);
		Assert.Equal(0.5f, Find("Level3").GetComponent<Text>().color.a);
		Press(KeyCode.Z);
		Press(KeyCode.RightArrow);
		Press(KeyCode.Z);
		Engine.Run(60);
		Assert.Equal("TitleScene", Scene);

		Player.stage1Clear = true;
		Engine.Load("TitleScene");
		Engine.Run(60);
		Assert.Equal(1, Find("Level2").GetComponent<Text>().color.a);
		Assert.Equal(0.5f, Find("Level3").GetComponent<Text>().color.a);
		// Level2 is now open but Level3 is not. Left from 120 wraps to Level3 at 520 and is
		// refused, and a second left reaches Level2.
		Press(KeyCode.Z);
		Press(KeyCode.LeftArrow);
		Press(KeyCode.Z);
		Engine.Run(60);
		Assert.Equal("TitleScene", Scene);
		Press(KeyCode.LeftArrow);
		Press(KeyCode.Z);
		Engine.Run(60);
		Assert.Equal("Level2", Scene);
	}
}
