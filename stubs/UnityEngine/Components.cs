// Stand-in for the game engine's built-in components: plain 2D physics (a velocity moved each fixed
// step, forces over the step, no gravity and no contact solving; contacts reach scripts as the
// messages a host or test sends), colliders with box bounds for OverlapPoint, an orthographic
// camera, an animator that keeps its parameters and state, and data holders for audio, sprites and
// text.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float gravityScale = 1f;
		public bool isKinematic;

		/// <summary>A force over one physics step.</summary>
		public void AddForce(Vector2 force)
		{
			// Velocity changes at once and even a kinematic body takes it, whereas Unity applies a
			// force at the next physics step and ignores it on kinematic bodies.
			velocity += force / mass * Time.fixedDeltaTime;
		}

		internal void Step(float dt)
		{
			if (isKinematic) return;
			transform.position = transform.position + (Vector3)(velocity * dt);
		}
	}

	public sealed class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial = new PhysicsMaterial2D();
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 center = Vector2.zero;

		/// <summary>Whether the point lies within the box, in world space.</summary>
		internal bool Contains(Vector2 point)
		{
			Vector3 s = transform.lossyScale;
			Vector3 c = transform.TransformPoint(center);
			// The box stays axis-aligned around its transformed center, so rotation is ignored; in
			// Unity the box turns with its transform.
			return Math.Abs(point.x - c.x) <= Math.Abs(size.x * s.x) / 2f && Math.Abs(point.y - c.y) <= Math.Abs(size.y * s.y) / 2f;
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
		public Collider2D collider;
		public Collider2D otherCollider;
	}

	/// <summary>What the engine hands to OnCollision*2D: built by the host or a test that sends it.</summary>
	public class Collision2D
	{
		public Collider2D collider;
		public ContactPoint2D[] contacts = new ContactPoint2D[0];

		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public sealed class DistanceJoint2D : Joint2D
	{
		public float distance;
		public bool collideConnected;
		public Vector2 connectedAnchor;
	}

	public static class Physics2D
	{
		static readonly HashSet<Tuple<Collider2D, Collider2D>> s_ignored = new HashSet<Tuple<Collider2D, Collider2D>>();
		static readonly HashSet<Tuple<int, int>> s_ignoredLayers = new HashSet<Tuple<int, int>>();

		public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }

		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
		{
			if (ignore) { s_ignored.Add(Tuple.Create(a, b)); s_ignored.Add(Tuple.Create(b, a)); }
			else { s_ignored.Remove(Tuple.Create(a, b)); s_ignored.Remove(Tuple.Create(b, a)); }
		}

		public static bool GetIgnoreCollision(Collider2D a, Collider2D b) { return s_ignored.Contains(Tuple.Create(a, b)); }

		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }

		public static void IgnoreLayerCollision(int a, int b, bool ignore)
		{
			Tuple<int, int> key = Tuple.Create(Math.Min(a, b), Math.Max(a, b));
			if (ignore) s_ignoredLayers.Add(key); else s_ignoredLayers.Remove(key);
		}

		public static bool GetIgnoreLayerCollision(int a, int b) { return s_ignoredLayers.Contains(Tuple.Create(Math.Min(a, b), Math.Max(a, b))); }

		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, -1); }

		/// <summary>The first enabled box collider of an active object in the layer mask whose bounds hold the point.</summary>
		public static Collider2D OverlapPoint(Vector2 point, int layerMask)
		{
			foreach (GameObject go in World.ActiveObjects())
				if ((layerMask & (1 << go.layer)) != 0)
					foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
						if (box.enabled && box.Contains(point)) return box;
			return null;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in World.ActiveObjects().ToArray())
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body != null) body.Step(dt);
			}
		}

		internal static void Reset()
		{
			s_ignored.Clear();
			s_ignoredLayers.Clear();
		}
	}

	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public bool isOrthoGraphic = true;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		float m_aspect = -1f;

		public float aspect
		{
			get { return m_aspect > 0 ? m_aspect : (float)Screen.width / Screen.height; }
			set { m_aspect = value; }
		}

		public static Camera main
		{
			get
			{
				foreach (GameObject go in World.ActiveObjects())
					if (go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get { return World.ActiveObjects().Select(go => go.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToArray(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// Maps as an unrotated orthographic camera, ignoring isOrthoGraphic and rotation;
			// Unity uses the camera's real projection.
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
			                   c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize,
			                   c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
			                   ((p.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height,
			                   p.z - c.z);
		}
	}

	public struct AnimatorStateInfo
	{
		internal string m_name;
		public bool IsName(string name) { return m_name == name; }
	}

	/// <summary>Keeps its parameters, the triggers set and not yet reset, and the state Play sets.</summary>
	public sealed class Animator : Behaviour
	{
		public float speed = 1f;
		public readonly List<string> triggers = new List<string>();
		readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
		string m_state = string.Empty;

		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetBool(string name, bool value) { m_parameters[name] = value; }
		public bool GetBool(string name) { object v; return m_parameters.TryGetValue(name, out v) && (bool)v; }
		public void SetFloat(string name, float value) { m_parameters[name] = value; }
		public void Play(string stateName) { m_state = stateName; }
		/// <summary>
		/// layerIndex is ignored and Play takes effect at once, while Unity keeps a state per layer
		/// and switches on the next animator update.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_name = m_state }; }
	}

	public sealed class Animation : Behaviour
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool mute;
		public bool loop;
		public int priority = 128;
		public bool playOnAwake = true;
		public bool bypassEffects;
		public bool bypassListenerEffects;
		public bool bypassReverbZones;
		public bool isPlaying;

		/// <summary>
		/// Only the flag changes and nothing is heard; in Unity isPlaying turns false once a
		/// non-looping clip ends, here it stays true until Stop.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public sealed class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public float characterSize = 1f;
	}

	public sealed class GUIText : Behaviour
	{
		public string text = string.Empty;
		public Material material = new Material();
	}
}
