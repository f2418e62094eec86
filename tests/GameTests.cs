using System;
using UnityEngine;
using Xunit;

// The stand-in's scene and Input are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays a new Game, the example's scene; its objects leave the scene afterwards.</summary>
public abstract class GameTests : IDisposable
{
	protected readonly Game game = new Game();

	protected Rigidbody Body { get { return game.Player.GetComponent<Rigidbody>(); } }
	protected AudioSource Footsteps { get { return game.Player.GetComponent<AudioSource>(); } }

	public void Dispose()
	{
		foreach (GameObject gameObject in game.Objects)
			UnityEngine.Object.Destroy(gameObject);
	}

	protected void Frames(int count, string line)
	{
		for (int i = 0; i < count; i++)
			game.Frame(line);
	}

	/// <summary>Whether a jump takes, in a frame that touches what the line says.</summary>
	protected bool Grounded(string touching)
	{
		Body.velocity = new Vector3(0f, 0f, 0f);
		game.Frame(touching + " Space");
		return Body.velocity.y == 5f;
	}

	protected static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}
}
