// The title, stage select and Customize, driven with touches as the start does.
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TitleStartShowsLogoThenSelectAndExitQuits()
	{
		// Tapping Start shows the logo and plays se_select, but the scene stays on title until the
		// 2-second wait.
		Play.Fresh("title");
		string screen = Play.Run("tap Start");
		Assert.Contains("shows: logo(Clone)\n", screen);
		Assert.Contains("sounds: se_select\n", screen);
		Assert.Equal("title", Application.loadedLevelName);
		Play.Run("wait 2");
		Assert.Equal("selectLv", Application.loadedLevelName);
		Play.Fresh("title");
		Play.Run("tap Exit");
		Assert.True(Application.quit);
	}

	[Fact]
	public void StageSelectShowsClearedStagesLoadsOneAndSwitchesPages()
	{
		// With three stages cleared, stages 1 to 4 can be touched: the cleared ones and the next.
		Play.Fresh("selectLv", 1, ("clearStage", 3));
		string screen = Play.Run("wait 1.2");
		Assert.Contains("touch: 1 2 3 4\n", screen);
		Assert.Contains("sounds: se_sa\n", screen);
		// Program.Run returns this exact text when the named thing cannot be touched.
		Assert.Equal("no touchable 5 here", Program.Run("tap 5"));
		Assert.Contains("sounds: se_select BGM\n", Play.Run("tap 4"));
		Assert.Equal("4", Application.loadedLevelName);

		// Page one ends at stage 24 and offers GUI_lv2. Stage 25 appears on the second page.
		Play.Fresh("selectLv", 1, ("clearStage", 24));
		Assert.Contains(" 24 GUI_lv2\n", Play.Run("wait 1.2"));
		Play.Run("tap GUI_lv2", "wait 1.2");
		Assert.Equal("selectLv2", Application.loadedLevelName);
		Assert.Contains("touch: 25 GUI_lv1\n", Play.Run("wait 0.1"));
		Play.Run("tap GUI_lv1");
		Assert.Equal("selectLv", Application.loadedLevelName);
		Play.Run("back");
		Assert.True(Application.quit);
	}

	[Fact]
	public void CustomizeSellsALevelForItsCostOnlyBelowTheCap()
	{
		// Life at Lv.2 costs 10P and attack at Lv.3 shows "-", which is the cap. Buying life
		// leaves 12 − 10 = 2 points. That is too few for speed's 5P, so se_ng plays, and a capped
		// attack plays nothing and keeps lvAtk at 3.
		Play.Fresh("edit", 1, ("point", 12), ("lvAtk", 3), ("lvLife", 2));
		string screen = Play.Run("wait 0.6");
		Assert.Contains("Text_point: 12P\n", screen);
		Assert.Contains("Text_life: LIFE Lv.2\nPoint_life: 10P\n", screen);
		Assert.Contains("Text_attack: ATTACK Lv.3\nPoint_attack: -\n", screen);
		Assert.Contains("Point_speed: 5P\n", screen);
		Assert.Contains("sounds: se_up\n", Play.Run("tap Bt_life"));
		screen = Play.Run("wait 0.6");
		Assert.Contains("Text_point: 2P\n", screen);
		Assert.Contains("Text_life: LIFE Lv.3\nPoint_life: 15P\n", screen);
		Assert.Contains("sounds: se_ng\n", Play.Run("tap Bt_speed"));
		Assert.Contains("sounds: \n", Play.Run("wait 0.2", "tap Bt_attack"));
		Assert.Equal(3, PlayerPrefs.GetInt("lvAtk"));
		Assert.Equal(2, PlayerPrefs.GetInt("point"));
		Play.Run("wait 0.2", "tap Bt_ok");
		Assert.Equal("selectLv", Application.loadedLevelName);
	}
}
