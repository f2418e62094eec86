/*
 * Builds a fixed scene of named objects, sends each of them Start, then turns each input line into
 * one frame. Frame refills the static Input from the line's words and sends the player contact
 * messages, then sends Update to every live object. It then moves the player by its velocity and
 * returns a one-line summary. The summary finds objects by name with GameObject.Find, so the names
 * given here must stay as they are.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the scripts in src/: builds the objects they use or look up by name,
/// starts them, then plays one line of standard input a frame (see README.md).
/// </summary>
public class Game
{
	/// <summary>
	/// Every object made here, in creation order; Start and Update go out in this order, and the
	/// tests destroy these after each test.
	/// </summary>
	public readonly List<GameObject> Objects = new List<GameObject>();
	public readonly GameObject Player;

	// What the player can touch, with each contact's normal; River and Endgame are triggers.
	private readonly Dictionary<string, Vector3> touchables = new Dictionary<string, Vector3>();
	/// <summary>
	/// Names touched on the previous line, compared with the current line to choose Enter, Stay or
	/// Exit.
	/// </summary>
	private HashSet<string> touching = new HashSet<string>();
	private int frame;

	public Game()
	{
		Player = Make("Player");
		Player.AddComponent<Rigidbody>();
		Player.AddComponent<AudioSource>();
		Player.AddComponent<MovementController>();
		SoundManager sound = Player.AddComponent<SoundManager>();
		sound.GrassSound = new AudioClip { name = "Grass" };
		sound.WaterSound = new AudioClip { name = "Water" };
		sound.DirtSound = new AudioClip { name = "Dirt" };

		GameObject camera = Make("Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<EnableCameraDepthInForward>();
		Make("GUI").AddComponent<GUITexture>().enabled = false;
		GameObject text = Make("GUIText");
		text.AddComponent<GUIText>().color = new Color(1f, 1f, 1f, 1f);
		text.AddComponent<FadeOut>();
		GameObject texture = Make("GUITexture");
		texture.AddComponent<GUITexture>().color = new Color(1f, 0f, 0f, 1f);
		texture.AddComponent<FadeOut>();

		Make("Terrain").AddComponent<TerrainCollider>();
		Make("Slope").AddComponent<TerrainCollider>();
		touchables["Terrain"] = Vector3.up;
		// A normal 70 degrees from up, about (0.940, 0.342, 0), while every other touchable keeps
		// straight up; the tests find the player cannot jump from Slope.
		touchables["Slope"] = new Vector3((float)Math.Sin(70 * Math.PI / 180), (float)Math.Cos(70 * Math.PI / 180), 0f);
		foreach (string name in new[] { "DeathBox", "River", "Endgame" })
		{
			Make(name).AddComponent<Collider>();
			touchables[name] = Vector3.up;
		}
		for (int i = 1; i <= 6; i++)
			Make("Barrier" + i);
		Make("SelfDestruct").AddComponent<SelfDestruct>();

		// Start goes out only once every object exists, so all of them are there when any Start
		// runs.
		foreach (GameObject gameObject in Objects)
			gameObject.SendMessage("Start");
	}

	private GameObject Make(string name)
	{
		GameObject gameObject = new GameObject(name);
		Objects.Add(gameObject);
		return gameObject;
	}

	/// <summary>Plays one frame with what the line holds and touches; returns the frame's line.</summary>
	public string Frame(string line)
	{
		// Input holds only what the current line says, so a key missing from the next line counts
		// as released.
		Input.Keys.Clear();
		Input.Buttons.Clear();
		Input.Axes.Clear();
		HashSet<string> now = new HashSet<string>();
		// Each word is tried in order: KeyCode name, then button:name, then name=value read as an
		// invariant-culture float, then touchable name; "W" is a key, "button:A" adds button A,
		// "VerticalLeft=-1" sets that axis to -1, and anything else goes to standard error.
		foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] axis = word.Split('=');
			float value;
			if (Enum.IsDefined(typeof(KeyCode), word))
				Input.Keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), word));
			else if (word.StartsWith("button:"))
				Input.Buttons.Add(word.Substring("button:".Length));
			else if (axis.Length == 2 && float.TryParse(axis[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
				Input.Axes[axis[0]] = value;
			else if (touchables.ContainsKey(word))
				now.Add(word);
			else
				Console.Error.WriteLine("unknown word: " + word);
		}

		// Contacts go out before any Update, so this frame's Updates see this line's touches; a
		// name on two lines in a row gets Stay.
		foreach (string name in now)
			Touch(name, touching.Contains(name) ? "Stay" : "Enter");
		foreach (string name in touching.Except(now))
			Touch(name, "Exit");
		touching = now;

		// The bool conversion skips destroyed objects, such as SelfDestruct once it has gone.
		foreach (GameObject gameObject in Objects.Where(g => g))
			gameObject.SendMessage("Update");
		Rigidbody body = Player.GetComponent<Rigidbody>();
		// Stands in for a 0.02 physics step after all Updates: a velocity of (0, 0, 4) moves the
		// player 0.08 along z.
		Player.transform.position += body.velocity * 0.02f;
		AudioSource footsteps = Player.GetComponent<AudioSource>();

		return string.Format(CultureInfo.InvariantCulture,
			"frame {0}: position {1} velocity {2} footsteps {3} clip {4} river {5} alpha text {6:F3} texture {7:F3} barriers {8} self-destruct {9} depth {10}",
			++frame, Player.transform.position, body.velocity,
			footsteps.isPlaying ? "on" : "off",
			footsteps.clip ? footsteps.clip.name : "none",
			GameObject.Find("GUI").GetComponent<GUITexture>().enabled ? "on" : "off",
			GameObject.Find("GUIText").GetComponent<GUIText>().color.a,
			GameObject.Find("GUITexture").GetComponent<GUITexture>().color.a,
			Enumerable.Range(1, 6).Count(i => GameObject.Find("Barrier" + i)),
			GameObject.Find("SelfDestruct") ? "there" : "gone",
			GameObject.Find("Camera").GetComponent<Camera>().depthTextureMode);
	}

	/// <summary>Sends the player OnCollision or, for River and Endgame, OnTrigger plus the phase.</summary>
	private void Touch(string name, string phase)
	{
		Collider collider = GameObject.Find(name).GetComponent<Collider>();
		if (name == "River" || name == "Endgame")
			Player.SendMessage("OnTrigger" + phase, collider);
		else
			Player.SendMessage("OnCollision" + phase, new Collision
			{
				gameObject = collider.gameObject,
				contacts = new[] { new ContactPoint { normal = touchables[name], otherCollider = collider } }
			});
	}

	public static void Main()
	{
		// One frame for each line until end of input; the printed frame numbers start at 1.
		Game game = new Game();
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.WriteLine(game.Frame(line));
	}
}
