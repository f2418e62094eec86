/*
 * Checks the game's jobs by driving Game.Frame with input lines and touched names, then reading
 * the components the scene's scripts change. Each line names keys, buttons, axes and the objects
 * touched in that frame. Several tests play two frames of the same line before asserting, so the
 * state after the Enter frame and the Stay frame is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of ../shared/jobs.md, played through the example's Game.</summary>
public class JobTests : GameTests
{
	[Fact]
	public void CameraDepthIsSetUnlessAModeIsThere()
	{
		// Start on the game's own camera sets Depth, but this second camera keeps the DepthNormals
		// set before its Start.
		Assert.Equal(DepthTextureMode.Depth, GameObject.Find("Camera").GetComponent<Camera>().depthTextureMode);
		GameObject other = new GameObject("Other camera");
		other.AddComponent<Camera>().depthTextureMode = DepthTextureMode.DepthNormals;
		other.AddComponent<EnableCameraDepthInForward>();
		other.SendMessage("Start");
		Assert.Equal(DepthTextureMode.DepthNormals, other.GetComponent<Camera>().depthTextureMode);
		Object.Destroy(other);
	}

	[Fact]
	public void MessagesStartHiddenAndRestartAtFullAlphaThenFade()
	{
		GUIText text = GameObject.Find("GUIText").GetComponent<GUIText>();
		GUITexture texture = GameObject.Find("GUITexture").GetComponent<GUITexture>();
		// Start leaves both messages fully transparent black, hidden until Restart.
		Assert.Equal(new Color(0f, 0f, 0f, 0f), text.color);
		Assert.Equal(new Color(0f, 0f, 0f, 0f), texture.color);
		GameObject.Find("GUIText").GetComponent<FadeOut>().Restart();
		GameObject.Find("GUITexture").GetComponent<FadeOut>().Restart();
		Assert.Equal(new Color(1f, 1f, 1f, 1f), text.color);
		Assert.Equal(new Color(1f, 0f, 0f, 1f), texture.color);
		game.Frame("");
		// One frame after Restart lowers alpha from 1 to 0.995.
		Assert.Equal(0.995f, text.color.a, 4);
		Assert.Equal(0.995f, texture.color.a, 4);
	}

	[Fact]
	public void SelfDestructsOnTheThreeHundredAndFirstUpdate()
	{
		// Start is not counted, so the object is still there after 300 Updates and gone after the
		// 301st.
		Frames(300, "");
		Assert.NotNull(GameObject.Find("SelfDestruct"));
		game.Frame("");
		Assert.Null(GameObject.Find("SelfDestruct"));
	}

	[Fact]
	public void TerrainSetsTheDirtClip()
	{
		// Touching DeathBox leaves the clip unset; only Terrain sets Dirt.
		game.Frame("DeathBox");
		Assert.Null(Footsteps.clip);
		game.Frame("Terrain");
		Assert.Equal("Dirt", Footsteps.clip.name);
	}

	[Theory]
	[InlineData("W", 4f, 0f)]
	[InlineData("S", -4f, 0f)]
	[InlineData("A", 0f, 4f)]
	[InlineData("D", 0f, -4f)]
	[InlineData("HorizontalLeft=1", 0f, -4f)]
	[InlineData("HorizontalLeft=-1", 0f, 4f)]
	[InlineData("VerticalLeft=1", 4f, 0f)]
	[InlineData("VerticalLeft=-1", -4f, 0f)]
	public void WalksRelativeToTheYawKeepingVerticalSpeed(string input, float x, float z)
	{
		// With a yaw of 90 degrees, forward points along +x and left along +z, so W gives (4, -1,
		// 0) and A gives (0, -1, 4); the -1 shows the vertical speed is kept.
		game.Player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Body.velocity = new Vector3(0f, -1f, 0f);
		game.Frame("Terrain " + input);
		AssertNear(new Vector3(x, -1f, z), Body.velocity);
	}

	[Fact]
	public void JumpsOnlyOnTheGround()
	{
		game.Frame("Terrain Space");
		Assert.Equal(5f, Body.velocity.y);
		Body.velocity = new Vector3(0f, 0f, 0f);
		game.Frame("Terrain button:A");
		Assert.Equal(5f, Body.velocity.y);
		// The first Slope frame sends Exit for Terrain and Enter for Slope, and the second sends
		// Stay, so only the slope is touched when Space is pressed.
		Frames(2, "Slope");
		Body.velocity = new Vector3(0f, 0f, 0f);
		game.Frame("Slope Space");
		Assert.Equal(0f, Body.velocity.y);
	}

	[Fact]
	public void FlatTerrainIsGroundSteepOrLeftTerrainIsNot()
	{
		game.Frame("Slope");
		Assert.False(Grounded("Slope"));
		game.Frame("Terrain");
		Assert.True(Grounded("Terrain"));
		// A frame that touches the slope together with the terrain leaves the next terrain-only
		// frame unable to jump.
		game.Frame("Terrain Slope");
		Assert.False(Grounded("Terrain"));
	}

	[Fact]
	public void FootstepsPlayOnlyWhileWalkingOnTheGround()
	{
		Frames(2, "Terrain W");
		Assert.True(Footsteps.isPlaying);
		Frames(2, "Terrain");
		Assert.False(Footsteps.isPlaying);
	}

	[Fact]
	public void DeathRestartsTheMessagesAndReturnsToTheLastGround()
	{
		Frames(2, "Terrain W");
		// Position moves only after the Updates, so the third frame's Updates see this position;
		// the death puts the player back here, not where the third frame ended.
		Vector3 saved = game.Player.transform.position;
		game.Frame("Terrain W");
		Assert.True(Footsteps.isPlaying);
		game.Player.transform.position = new Vector3(9f, 9f, 9f);
		game.Player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

		game.Frame("DeathBox");

		AssertNear(saved, game.Player.transform.position);
		Assert.Equal(0f, game.Player.transform.rotation.eulerAngles.y);
		AssertNear(new Vector3(0f, 0f, 0f), Body.velocity);
		Assert.False(Footsteps.isPlaying);
		// The DeathBox frame restarts the messages, and its own Update already fades them once, to
		// 0.995.
		Assert.Equal(0.995f, GameObject.Find("GUIText").GetComponent<GUIText>().color.a, 4);
		Assert.Equal(0.995f, GameObject.Find("GUITexture").GetComponent<GUITexture>().color.a, 4);
	}

	[Fact]
	public void EndgameStopsMovementButNotTheCheats()
	{
		game.Frame("Endgame");
		// After the Endgame trigger, walking on the ground leaves velocity at zero and footsteps
		// off.
		Frames(2, "Terrain W");
		AssertNear(new Vector3(0f, 0f, 0f), Body.velocity);
		Assert.False(Footsteps.isPlaying);
		game.Frame("P O");
		Assert.Null(GameObject.Find("Barrier1"));
		Assert.Equal(20f, game.Player.GetComponent<MovementController>().MoveSpeed);
	}

	[Fact]
	public void RiverOverlayShowsWhileInTheRiver()
	{
		GUITexture overlay = GameObject.Find("GUI").GetComponent<GUITexture>();
		// The first frame sends OnTriggerEnter and the second OnTriggerStay; the empty line sends
		// OnTriggerExit.
		Frames(2, "River");
		Assert.True(overlay.enabled);
		game.Frame("");
		Assert.False(overlay.enabled);
	}

	[Fact]
	public void CheatKeysRemoveTheBarriersAndSpeedUp()
	{
		Frames(2, "P");
		Assert.All(Enumerable.Range(1, 6), i => Assert.Null(GameObject.Find("Barrier" + i)));
		game.Frame("O");
		Assert.Equal(20f, game.Player.GetComponent<MovementController>().MoveSpeed);
	}
}
