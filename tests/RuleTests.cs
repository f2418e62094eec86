/*
 * Sends the player hand-built collisions, with contacts at chosen angles from up, to pin down how
 * ground is kept and lost. After them, the Grounded helper plays an empty line, which sends no
 * contacts because Frame has touched nothing, so only the hand-sent messages decide.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : GameTests
{
	/// <summary>A collision with the named object, one contact a given angle from up, on contactObject.</summary>
	private static Collision Hit(string name, string contactObject, params float[] degrees)
	{
		// The collider of contactObject goes into every contact, which can differ from the
		// collision's gameObject.
		Collider collider = GameObject.Find(contactObject).GetComponent<Collider>();
		return new Collision
		{
			gameObject = GameObject.Find(name),
			contacts = degrees.Select(d => new ContactPoint
			{
				normal = new Vector3((float)Math.Sin(d * Math.PI / 180), (float)Math.Cos(d * Math.PI / 180), 0f),
				otherCollider = collider
			}).ToArray()
		};
	}

	[Theory]
	[InlineData(true, 59.9f)]
	[InlineData(false, 60f)]
	[InlineData(false, 0f, 70f)]
	[InlineData(true, 70f, 0f)]
	public void TheLastContactDecidesAndWalkableIsBelowSixtyDegrees(bool grounded, params float[] degrees)
	{
		// Contacts are read in order and the last one wins: (70, 0) ends on a flat contact and
		// grounds, (0, 70) does not, and 60 degrees is already too steep.
		game.Player.SendMessage("OnCollisionStay", Hit("Terrain", "Terrain", degrees));
		Assert.Equal(grounded, Grounded(""));
	}

	[Fact]
	public void LeavingWhatIsNotTheCurrentGroundKeepsTheGround()
	{
		game.Player.SendMessage("OnCollisionStay", Hit("Terrain", "Terrain", 0f));
		game.Player.SendMessage("OnCollisionExit", Hit("DeathBox", "DeathBox", 0f));
		Assert.True(Grounded(""));
		// Ground is lost only when the exit's contact collider is the ground's, even though this
		// collision names DeathBox.
		game.Player.SendMessage("OnCollisionExit", Hit("DeathBox", "Terrain", 0f));
		Assert.False(Grounded(""));
	}

	[Fact]
	public void GamepadAxesNeedMoreThanTwoTenths()
	{
		game.Frame("Terrain HorizontalLeft=0.19 VerticalLeft=-0.19");
		game.Frame("Terrain HorizontalLeft=-0.19 VerticalLeft=0.19");
		AssertNear(new Vector3(0f, 0f, 0f), Body.velocity);
		Assert.False(Footsteps.isPlaying);
	}

	[Fact]
	public void InTheAirWalkingIsAForce()
	{
		Frames(2, "Slope");
		Body.velocity = new Vector3(0f, -1f, 0f);
		game.Frame("Slope W");
		// With yaw 0, one airborne frame of W adds only 0.08 along z, against the 4 set at once on
		// the ground.
		AssertNear(new Vector3(0f, -1f, 0.08f), Body.velocity);
	}

	[Fact]
	public void NothingNewAtMoveSpeed()
	{
		// Already at speed 4 on the ground, holding D leaves the velocity as it was.
		Body.velocity = new Vector3(0f, 0f, 4f);
		game.Frame("Terrain D");
		AssertNear(new Vector3(0f, 0f, 4f), Body.velocity);
	}

	[Fact]
	public void FadeStopsAtTwoHundredthsAlpha()
	{
		GameObject.Find("GUIText").GetComponent<FadeOut>().Restart();
		GameObject.Find("GUITexture").GetComponent<FadeOut>().Restart();
		Frames(250, "");
		// The range allows the last fade step to end a little below 0.02.
		Assert.InRange(GameObject.Find("GUIText").GetComponent<GUIText>().color.a, 0.015f, 0.02f);
		Assert.InRange(GameObject.Find("GUITexture").GetComponent<GUITexture>().color.a, 0.015f, 0.02f);
	}
}
