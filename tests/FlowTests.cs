// Losing, winning, the back key, the one start in 50 and effects.
using UnityEngine;
using Xunit;

public class FlowTests
{
	[Fact]
	public void StandingStillLosesHalfThePointsAndGoesToSelect()
	{
		// The starting point count is odd on purpose. Losing halves it, and the 15 expected at the
		// end checks that 31 halves down to 15.
		Play.Stage(1, 1, ("point", 31));
		// The loop is capped at 60 one-second waits so a life that never drains cannot hang the
		// test. It stops as soon as life reaches zero.
		for (int i = 0; i < 60 && Play.Chara2.life > 0; i++)
			Play.Run("wait 1");
		Assert.Contains("GUI_Life: 0\n", Play.Run("wait 0.1"));
		Assert.False(Play.Chara2.loopFlg);
		Assert.Null(GameObject.Find("wire2"));
		string screen = Play.Run("wait 2");
		Assert.Contains("BGM_lose(Clone)", screen);
		Assert.Contains("Chara down\n", screen);
		Assert.Contains("shows: Black(0.", Play.Run("wait 2"));
		Play.Run("wait 5");
		Assert.Equal("selectLv", Application.loadedLevelName);
		Assert.Equal(15, PlayerPrefs.GetInt("point"));
	}

	[Fact]
	public void DowningTheGiantWinsItsPointsAndRaisesClearStage()
	{
		// The stage 2 giant is worth 45 points: 7 + 45 gives the 52P checked below. Winning stage
		// 2 with clearStage at 1 raises it to 2.
		Play.Stage(2, 1, ("point", 7), ("clearStage", 1));
		Play.Run("hold GUI_Action 1.1", "tap GUI_Attack", "wait 0.3");
		Assert.True(Play.Titan.deadFlg);
		string screen = Play.Run("wait 2.5");
		Assert.Contains("BGM_win(Clone)", screen);
		Assert.Contains("Chara keirei\n", screen);
		Assert.Contains("shows: Black(0.", Play.Run("wait 2"));
		Assert.Contains("Text_point: 52P\n", Play.Run("wait 5"));
		Assert.Equal(2, PlayerPrefs.GetInt("clearStage"));
		// Buying a life level spends 5 of the 52 points, which leaves 47.
		Assert.Contains("Text_point: 47P\n", Play.Run("tap Bt_life", "wait 0.6"));

		// Winning a stage below the saved clearStage of 5 leaves it at 5. The 12-second wait
		// covers the 0.3 + 2.5 + 2 + 5 seconds that the first half needed to reach the next scene,
		// which here is edit.
		Play.Stage(1, 1, ("clearStage", 5));
		Play.Run("hold GUI_Action 1.1", "tap GUI_Attack", "wait 12");
		Assert.Equal("edit", Application.loadedLevelName);
		Assert.Equal(5, PlayerPrefs.GetInt("clearStage"));
	}

	[Fact]
	public void BackKeyLeavesTheStage()
	{
		Play.Stage(1);
		Play.Run("back");
		Assert.Equal("selectLv", Application.loadedLevelName);
	}

	[Fact]
	public void OneStartIn50PlaysTheOtherCharacter()
	{
		// Range(1, 51) draws 1 to 50. This loop finds the first seed whose first draw is 1. The
		// test relies on Stage reseeding with it before the game draws, so that the start takes
		// the one-in-50 branch.
		int seed = 0;
		do
			Random.seed = ++seed;
		while (Random.Range(1, 51) != 1);
		Play.Stage(1, seed);
		GameObject chara = GameObject.FindGameObjectWithTag("Chara");
		Assert.Equal("mikasanon(Clone)", chara.name);
		Assert.Equal(Play.Player.transform, chara.transform.parent);
		Assert.Equal(10, Play.Find<SpringJoint>("WireA").damper);
		Assert.Null(GameObject.Find("BGM"));
		Assert.True(Play.Find<AudioSource>("BGM_mikasatan2(Clone)").isPlaying);
		Assert.Contains("mikasanon(Clone) attack\n", Play.Run("tap GUI_Attack"));
	}

	[Fact]
	public void AnEffectSoundsAndGoesAfterTwoSeconds()
	{
		Play.Stage(1);
		Object.Instantiate(Resources.Load("blood2", typeof(GameObject)));
		Assert.Contains("sounds: se_destroy\n", Play.Run("wait 1.9"));
		Assert.NotNull(GameObject.Find("blood2(Clone)"));
		Play.Run("wait 0.2");
		Assert.Null(GameObject.Find("blood2(Clone)"));
	}
}
