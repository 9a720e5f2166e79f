// The player's pads, jump, attacks, wire and feet in a stage.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads a stage through Play.Stage, with saved level numbers such as lvSpeed, lvJump,
/// lvAtk or lvWire passed as prefs, and often reloads it to compare a raised level against the
/// default run. Commands are typed through Play.Run, which joins their screens and fails if the
/// engine logged errors. Assertions read animation names and sounds from that screen text, or
/// positions and components found by object name. Tests run one at a time because the device,
/// random seed and scene are shared.
/// </summary>
public class PlayerTests
{
	/// <summary>
	/// Looked up on every read, so it stays valid after a later Play.Stage in the same test.
	/// </summary>
	static Vector3 PlayerPos { get { return Play.Player.transform.position; } }

	[Fact]
	public void PadWalksRelativeToTheCameraAtTheLevelsSpeedAndGoesBack()
	{
		Play.Stage(1);
		Vector3 rest = GameObject.Find("GUI_Con").transform.position;
		// The finger slides 3 units, past the pad that stops at 2: no release over the pad, so work goes on.
		Assert.Contains("Chara work\n", Play.Run("hold GUI_Con 1 0 3"));
		// Default walk distance, kept as the baseline for the lvSpeed 11 run below.
		float walked = PlayerPos.z;
		Assert.InRange(walked, 4, 5);
		// Once the finger lifts, the pad is back at its rest position.
		Assert.Equal(rest, GameObject.Find("GUI_Con").transform.position);
		Assert.Contains("Chara idol\n", Play.Run("hold GUI_Con 0.5 0 2"));
		// Turning the camera turns the pad's forward direction, so the same push afterwards moves
		// the player mostly along x instead of z.
		Play.Run("hold GUI_CameraRot 0.9 2 0");
		Vector3 from = PlayerPos;
		Play.Run("hold GUI_Con 1 0 2");
		Assert.True(PlayerPos.x - from.x > 3 && Math.Abs(PlayerPos.z - from.z) < 2, "walks along the turned camera: " + PlayerPos);

		Play.Stage(1, 1, ("lvSpeed", 11));
		Play.Run("hold GUI_Con 1 0 3");
		// Expects twice the default distance within 0.5: for a baseline of 4.5 the player must end
		// between 8.5 and 9.5.
		Assert.InRange(PlayerPos.z, walked * 2 - 0.5f, walked * 2 + 0.5f);
	}

	[Fact]
	public void JumpRisesByLevelAndLandsAndADoubleTapResetsTheCamera()
	{
		Play.Stage(1);
		Assert.Contains("Chara jump\n", Play.Run("tap GUI_Jump"));
		float low = PlayerPos.y;
		Assert.True(low > 1.5f);
		Assert.Contains("Chara idol\n", Play.Run("wait 2"));
		// After two seconds the player is back on the ground at height 1.
		Assert.Equal(1, PlayerPos.y, 2);

		Play.Stage(1, 1, ("lvJump", 21));
		Play.Run("tap GUI_Jump");
		Assert.True(PlayerPos.y > low + 1);
		Transform pivot = GameObject.Find("CameraPivot").transform;
		// With 0.5 seconds between the taps, the camera pivot keeps its turn.
		Play.Run("wait 2", "hold GUI_CameraRot 0.5 2 0", "tap GUI_Jump", "wait 0.5", "tap GUI_Jump");
		Assert.NotEqual(0, pivot.rotation.y, 2);
		// Two taps with no wait between them reset the pivot's turn to zero.
		Play.Run("wait 2", "tap GUI_Jump", "tap GUI_Jump");
		Assert.Equal(0, pivot.rotation.y, 4);
	}

	[Fact]
	public void AttackCombosByLevelWithHitAreasLiveInTheSecondHalf()
	{
		Play.Stage(1, 1, ("lvAtk", 3));
		// At lvAtk 3 the right hit box is larger than the default 0.3, 0.2, 1 checked below.
		Assert.Equal(new Vector3(0.5f, 0.4f, 1.2f), Play.Chara.transform.Find("AttackEriaR").GetComponent<BoxCollider>().size);
		Assert.Contains("Chara attack\n", Play.Run("hold GUI_Attack 0.2"));
		Assert.Contains("Chara attack2\n", Play.Run("hold GUI_Attack 0.2"));
		Assert.Contains("Chara attack3\n", Play.Run("hold GUI_Attack 0.2"));
		Assert.Contains("Chara idol\n", Play.Run("wait 1"));

		Play.Stage(1);
		GameObject right = Play.Chara.transform.Find("AttackEriaR").gameObject, left = Play.Chara.transform.Find("AttackEriaL").gameObject;
		Assert.Equal(new Vector3(0.3f, 0.2f, 1), right.GetComponent<BoxCollider>().size);
		Play.Run("hold GUI_Attack 0.2");
		// The hit area is off at the start of the swing and only the right one is on 0.1 seconds
		// later.
		Assert.False(right.active);
		Play.Run("wait 0.1");
		Assert.True(right.active && !left.active);
		// At the default level a second press gives no combo.
		Assert.DoesNotContain("attack2", Play.Run("hold GUI_Attack 0.2"));
		Assert.Contains("Chara jumpAttack\n", Play.Run("wait 1", "tap GUI_Jump", "tap GUI_Attack"));
	}

	[Fact]
	public void WireSticksToTheGiantAndReelsThePlayerInOrComesBackOnAJumpTap()
	{
		Play.Stage(1);
		Assert.Contains("sounds: se_rittai se_return\n", Play.Run("hold GUI_Action 1.1"));
		Transform nape = GameObject.Find("nape").transform, wireB = GameObject.Find("WireB").transform;
		// The wire end is placed exactly on the nape.
		Assert.Equal(nape.position, wireB.position);
		Play.Run("wait 0.3");
		Assert.True(Vector3.Distance(PlayerPos, nape.position) < 5, "reeled to the nape: " + PlayerPos);
		Assert.Equal(PlayerPos, GameObject.Find("CameraPivot").transform.position);

		// Shot away from the giant it lands on the ground and does not stick; a jump tap brings it back.
		Play.Stage(1);
		Play.Run("hold GUI_CameraRot 0.9 2 0", "tap GUI_Action", "wait 1.5");
		RittaiKidou rk = Play.Find<RittaiKidou>("WireB");
		wireB = rk.transform;
		Assert.True(rk.hassya && wireB.position.x > 20 && wireB.position.y < 1, "on the ground: " + wireB.position);
		Play.Run("hold GUI_Action 0.5");
		Assert.True(wireB.position.x > 20);
		Play.Run("tap GUI_Jump", "wait 2");
		Assert.False(rk.hassya);
		Assert.True(Vector3.Distance(wireB.position, PlayerPos) < 1);

		Play.Stage(1, 1, ("lvWire", 4));
		// At lvWire 4, a player moved far out is pulled back to x 200 and z -103 within 0.1
		// seconds.
		Assert.Equal(39, Play.Find<SpringJoint>("WireA").maxDistance);
		Play.Player.transform.position = new Vector3(500, 1, -500);
		Play.Run("wait 0.1");
		Assert.Equal(200, PlayerPos.x);
		Assert.Equal(-103, PlayerPos.z);
	}

	[Fact]
	public void FeetOnABuildingAndItsEntrance()
	{
		Play.Stage(1);
		RittaiKidou rk = Play.Find<RittaiKidou>("WireB");
		Play.Player.transform.position = new Vector3(30, 12, 10);
		Play.Run("wait 1");
		// On the building's roof playerPosCon is -1 and height settles at 11; at the origin it
		// reads 0.7.
		Assert.Equal(-1, rk.playerPosCon);
		Assert.Equal(11, PlayerPos.y, 1);
		Play.Player.transform.position = new Vector3(0, 1, 0);
		Play.Run("wait 0.1");
		Assert.Equal(0.7f, rk.playerPosCon);
		Play.Player.transform.position = new Vector3(30, 1, 4.5f);
		// At the entrance one engine step is enough to put the player at height 6.
		Engine.Step(Program.Step);
		Assert.Equal(6, PlayerPos.y, 1);
	}
}
