// A plain stand-in for Unity's engine assembly (UnityEngine), not the engine: only the members that the
// scripts in src/, the example and the tests call. There is no physics, rendering or sound; the host
// (the example, or a test) builds the scene, sets Input and sends the scripts' messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		private bool destroyed;

		/// <summary>Takes a GameObject out of the scene; anything else, null included, is left.</summary>
		public static void Destroy(Object obj)
		{
			// Removal here is immediate, whereas Unity destroys at the end of the current frame; a
			// Component passed in is left in place, whereas Unity removes it from its GameObject.
			GameObject gameObject = obj as GameObject;
			if (gameObject != null && GameObject.scene.Remove(gameObject))
				gameObject.destroyed = true;
		}

		public static implicit operator bool(Object obj)
		{
			return obj != null && !obj.destroyed;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		private readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			scene.Add(this);
			transform = AddComponent<Transform>();
		}

		public Transform transform { get; private set; }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return scene.Find(g => g.name == name);
		}

		/// <summary>Calls the named method, private or public, on each component that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A message that no component takes is dropped without a word, whereas Unity's default
			// logs an error when nothing receives it.
			foreach (Component component in components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;

		/// <summary>A mass of 1 pushed over one fixed step of 0.02 s.</summary>
		public void AddForce(Vector3 force)
		{
			velocity += force * 0.02f;
		}
	}

	public enum DepthTextureMode { None, Depth, DepthNormals }

	public class Camera : Behaviour
	{
		public DepthTextureMode depthTextureMode;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUIElement : Behaviour
	{
		public Color color;
	}

	public class GUIText : GUIElement
	{
	}

	public class GUITexture : GUIElement
	{
	}

	public class Collider : Component
	{
	}

	public class TerrainCollider : Collider
	{
	}

	public class Collision
	{
		public GameObject gameObject;
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 normal;
		public Collider otherCollider;
	}

	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, whereas Unity adds the required component along with the script.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		/// <summary>Degrees between the two, 0 to 180; 0 when either is zero.</summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			double lengths = (double)from.magnitude * to.magnitude;
			if (lengths == 0) return 0f;
			double cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
			return (float)(Math.Acos(Math.Clamp(cos, -1, 1)) * 180 / Math.PI);
		}

		public override string ToString()
		{
			return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
		}
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static implicit operator Color(Vector4 v) { return new Color(v.x, v.y, v.z, v.w); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	/// <summary>Holds its Euler angles in degrees; no rotation maths is done with it.</summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
	}

	public enum KeyCode { A, D, O, P, S, Space, W }

	/// <summary>Answers from what the host has put in Keys, Buttons and Axes for this frame.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		public static readonly HashSet<string> Buttons = new HashSet<string>();
		public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

		public static bool GetKey(KeyCode key) { return Keys.Contains(key); }
		public static bool GetButton(string buttonName) { return Buttons.Contains(buttonName); }

		public static float GetAxis(string axisName)
		{
			float value;
			// An axis never set reads as 0 here, whereas Unity throws for an axis name it has not
			// defined.
			Axes.TryGetValue(axisName, out value);
			return value;
		}
	}
}
