// Slashing and downing giants, their behaviour, their hits and their grabs.
using System.Linq;
using UnityEngine;
using Xunit;

public class GiantTests
{
	[Fact]
	public void SlashingTheBodySlowsTheGiant()
	{
		// A lvLife of 30 gives a life of 310, as the grab test below shows.
		Play.Stage(1, 1, ("lvLife", 30));
		Play.Run("hold GUI_Con 4.4 0 2", "tap GUI_Attack", "wait 0.5");
		ConTitan titan = Play.Titan;
		Assert.Equal(4, titan.speed);
		// The third argument compares to 4 decimal places, since the slowed values are floats.
		Assert.Equal(0.08f, titan.rotSpeed, 4);
		Assert.Equal(0.9f, titan.animeSpeed, 4);
		Assert.Equal(0.9f, titan.animation["walk"].speed, 4);
	}

	[Fact]
	public void TheWeakPointDownsTheGiantForItsPoints()
	{
		Play.Stage(1);
		// titanList counts the live giants, so one kill takes it from 1 to 0.
		Assert.Equal(1, Play.Chara2.titanList);
		string screen = Play.Run("hold GUI_Action 1.1", "tap GUI_Attack", "wait 0.3");
		Assert.Contains("se_zangeki2 se_tDown", screen);
		Assert.Contains(" down down\n", screen);
		Assert.NotNull(GameObject.Find("blood2(Clone)"));
		Assert.True(Play.Find<ConTitanHead>("head").endFlg);
		Assert.Equal(0, Play.Chara2.titanList);
		Assert.Equal(15, Play.Chara2.point);
	}

	[Fact]
	public void The70TakesThreeHitsAndTurnsToHissatuAfterTheSecond()
	{
		Play.Stage(4);
		ConTitanWeek week = Play.Find<ConTitanWeek>("week");
		Collider slash = Play.Chara.transform.Find("AttackEriaR").GetComponent<Collider>();
		// OnTriggerEnter is called directly with the right-hand attack area, so each call counts
		// as exactly one hit without any physics step.
		week.OnTriggerEnter(slash);
		Assert.False(Play.Titan.hissatu);
		week.OnTriggerEnter(slash);
		Assert.True(Play.Titan.hissatu);
		Play.Titan.attack();
		// Attacking with hissatu set plays that clip once and clears the flag.
		Assert.True(Play.Titan.animation.IsPlaying("hissatu") && !Play.Titan.hissatu);
		Play.Run("wait 3");
		Play.Titan.attack();
		// The flag was cleared, so a later attack does not choose hissatu again.
		Assert.False(Play.Titan.animation.IsPlaying("hissatu"));
		week.OnTriggerEnter(slash);
		Play.Run("wait 0.1");
		Assert.True(Play.Titan.deadFlg);
		Assert.Equal(70, Play.Chara2.point);
	}

	[Fact]
	public void TheGiantSensesTurnsWalksAttacksAndLooksAtThePlayer()
	{
		Play.Stage(1);
		ConTitan titan = Play.Titan;
		BoxCollider sense = titan.GetComponent<BoxCollider>();
		Transform head = GameObject.Find("head").transform;
		Quaternion look = head.rotation;
		for (int i = 0; i < 31 && sense.size.x < 3000; i++)
			Play.Run("wait 1");
		Assert.Equal(3000, sense.size.x);
		Assert.Contains(" walk\n", Play.Run("wait 0.5"));
		Assert.InRange(titan.transform.position.z, 15, 24.5f);
		string screen = Play.Run("wait 3");
		Assert.True(titan.transform.position.z < 9.5f, "walked to the player: " + titan.transform.position);
		// This passes if any of the six attack clips follows "giant 15: " and the giant's current
		// position. That position is printed with one decimal by Vector3.ToString, so it must
		// match where the giant stands after the wait.
		Assert.Contains(new[] { "asimoto", "maepaku", "tyuudan", "joudan", "headSliding", "humituke" }, a => screen.Contains("giant 15: " + titan.transform.position + " " + a));
		Assert.NotEqual(look, head.rotation);
		Play.Run("wait 10");
		Assert.Equal(30, sense.size.x);

		// Beside a building it turns at 20 degrees a second.
		Play.Stage(1);
		Play.Titan.transform.position = new Vector3(30, 0, 10);
		Play.Run("wait 1");
		// Turning 20 degrees from facing along z gives forward.x = −sin 20° ≈ −0.342, which is
		// compared to 1 decimal place.
		Assert.Equal(-0.34f, Play.Titan.transform.forward.x, 1);
	}

	/// <summary>
	/// The helper forces the giant's clip, then calls OnTriggerEnter by reflection on the part's
	/// first MonoBehaviour. The part scripts are of different types, so the result depends only on
	/// the part and the clip playing.
	/// </summary>
	static void Hit(string part, string clip, Collider other)
	{
		Play.Titan.animation.CrossFade(clip);
		Component c = GameObject.Find(part).GetComponent(typeof(MonoBehaviour));
		c.GetType().GetMethod("OnTriggerEnter").Invoke(c, new object[] { other });
	}

	/// <summary>
	/// Each row gives the stage, the part, the clip and the expected damage. The zero rows check
	/// clips that do not hurt through that part.
	/// </summary>
	[Theory]
	[InlineData(1, "body", "headSliding", 50)]
	[InlineData(1, "body", "roring", 0)]
	[InlineData(1, "head", "maepaku", 50)]
	[InlineData(1, "foot", "humituke", 10)]
	[InlineData(1, "foot", "stand", 0)]
	[InlineData(1, "hand", "asimoto", 10)]
	[InlineData(1, "hand", "maepaku", 0)]
	[InlineData(2, "body", "headSliding", 30)]
	[InlineData(2, "foot", "humituke", 40)]
	[InlineData(2, "hand", "joudan", 20)]
	[InlineData(3, "body", "roring", 30)]
	[InlineData(3, "body", "headSliding", 0)]
	[InlineData(3, "head", "uepaku", 100)]
	[InlineData(3, "head", "maepaku", 0)]
	[InlineData(3, "hand", "tyuudan", 30)]
	[InlineData(4, "body", "headSliding", 100)]
	[InlineData(4, "body", "hissatu", 150)]
	[InlineData(4, "foot", "humituke", 60)]
	[InlineData(4, "hand", "headSliding", 40)]
	public void DamageByClipAndGiant(int stage, string part, string clip, int damage)
	{
		Play.Stage(stage);
		// A life of 1000 stays above zero even after the largest damage in the table, which is
		// 150.
		Play.Chara2.life = 1000;
		Hit(part, clip, Play.Player.GetComponent<Collider>());
		Assert.Equal(1000 - damage, Play.Chara2.life);
	}

	[Fact]
	public void LifeStopsAtZeroAndShows()
	{
		Play.Stage(1);
		// The stage 1 body hit with headSliding deals 50, which is more than the 30 life left. The
		// display must show 0, not −20.
		Play.Chara2.life = 30;
		Hit("body", "headSliding", Play.Player.GetComponent<Collider>());
		Assert.Contains("GUI_Life: 0\n", Play.Run("wait 0.1"));
	}

	[Fact]
	public void The70ThrowsDebrisThatHurtsForHalfASecond()
	{
		Play.Stage(4);
		Collider ground = GameObject.Find("Ground").GetComponent<Collider>();
		Hit("hand", "stand", ground);
		Hit("body", "hissatu", ground);
		Hit("foot", "humituke", ground);
		Hit("body", "headSliding", GameObject.Find("WallCube").GetComponent<Collider>());
		// Together the four hits on the ground and the wall leave four active Block objects.
		Assert.Equal(4, Engine.Active().Count(g => g.name == "Block(Clone)"));
		Hit("body", "headSliding", GameObject.Find("bile").GetComponent<Collider>());
		Assert.NotNull(GameObject.Find("BlockBile(Clone)"));
		Play.Stage(1);
		Play.Chara2.life = 100;
		// Each block is reset in front of the player and thrown at 20 units a second, covering 0.8
		// units in 0.04 seconds. Only the block that is 0.02 seconds old hurts, so 100 − 10 leaves
		// 90.
		foreach (float wait in new[] { 0.02f, 0.6f })
		{
			GameObject block = (GameObject)Object.Instantiate(Resources.Load("Block", typeof(GameObject)), new Vector3(0, 1, -1.2f), Quaternion.identity);
			Play.Run("wait " + wait);
			block.transform.position = new Vector3(0, 1, -1.2f);
			block.rigidbody.velocity = new Vector3(0, 0, 20);
			Play.Run("wait 0.04");
		}
		Assert.Equal(90, Play.Chara2.life);
	}

	[Fact]
	public void AGrabPinsThePlayerUntilTenJumpTapsShrinkIt()
	{
		Play.Stage(1, 1, ("lvLife", 30));
		// Placed at z 17, the player is within reach of the asimoto grab after 1.3 seconds. The
		// grab costs 10 of the 310 life.
		Play.Player.transform.position = new Vector3(0, 1, 17);
		Play.Titan.animation.CrossFade("asimoto");
		Play.Run("wait 1.3");
		ConTitanHold hold = Play.Find<ConTitanHold>("hand");
		Assert.True(hold.cathPlayerFlg && Play.Chara2.holdMeflg);
		Assert.Equal(310 - 10, Play.Chara2.life);
		Assert.True(Vector3.Distance(hold.transform.position, Play.Player.transform.position) < 0.5f);
		// The loop allows up to 15 jump taps but stops once dassyutu reaches 10. After that the
		// grabbing hand's box halves from 1 to 0.5.
		for (int i = 0; i < 15 && Play.Chara2.dassyutu < 10; i++)
			Play.Run("tap GUI_Jump");
		Play.Run("wait 0.1");
		Assert.Equal(0.5f, hold.GetComponent<BoxCollider>().size.x);
		// Moving away frees the player, resets the count to 0 and restores the box to size 1.
		Play.Player.transform.position = new Vector3(0, 1, 0);
		Play.Run("wait 0.1");
		Assert.False(Play.Chara2.holdMeflg);
		Assert.Equal(0, Play.Chara2.dassyutu);
		Assert.Equal(1, hold.GetComponent<BoxCollider>().size.x);

		Play.Stage(4, 1, ("lvLife", 30));
		// This works out to about −1.3 on z. The stage 4 asimoto there costs 40 life but does not
		// hold the player.
		Play.Player.transform.position = new Vector3(0, 1, 25 - 70 / 3f - 3);
		Play.Titan.animation.CrossFade("asimoto");
		Play.Run("wait 1.5");
		Assert.False(Play.Chara2.holdMeflg);
		Assert.Equal(310 - 40, Play.Chara2.life);
	}
}
