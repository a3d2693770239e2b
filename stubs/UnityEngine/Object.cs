// Stand-in for the game engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour, with the engine's null rule for destroyed objects, Instantiate as a deep copy that
// remaps references inside the copy, and the messages the engine sends to scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_destroyed;
		string m_name = string.Empty;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object ? this == (Object)other : (other == null && m_destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component)
					Remap(pair.Value, map, 0);
			copy.Activate();
			return map[original];
		}

		/// <summary>Points every field of a copied component that refers inside the original at the copy.</summary>
		static void Remap(object target, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.Name == "m_gameObject") continue;
					f.SetValue(target, CopyValue(f.GetValue(target), map, depth));
				}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null) return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : value;
			}
			Type type = value.GetType();
			if (value is Array)
			{
				Array array = (Array)((Array)value).Clone();
				for (int i = 0; i < array.Length; i++)
					array.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth));
				return list;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
				return Activator.CreateInstance(type, value);
			if (depth < 4 && type.IsClass && type.IsSerializable && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type))
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				Remap(copy, map, depth + 1);
				return copy;
			}
			return value;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			World.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			World.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.transform.root.gameObject.m_keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in World.ActiveObjects())
			{
				if (type.IsAssignableFrom(typeof(GameObject))) return go;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		internal object Clone() { return MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keep;
		internal bool m_asset;
		Transform m_transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			World.Objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf) return false;
				Transform parent = m_transform.parent;
				return parent == null ? !m_asset : parent.gameObject.activeInHierarchy;
			}
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (needed != null && GetComponent(needed) == null)
						AddComponent(needed);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (activeInHierarchy) c.Wake();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() { return m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray(); }

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !m_activeSelf) return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in m_transform.m_children.ToArray())
				child.gameObject.CollectInChildren(found, includeInactive);
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			if (!wasActive && activeInHierarchy) Activate();
			else if (wasActive && !activeInHierarchy) Deactivate();
		}

		/// <summary>Wakes and enables every component of this tree that is now active.</summary>
		internal void Activate()
		{
			if (!activeInHierarchy) return;
			// Wake does nothing for a script already awake, so a script reactivated after
			// SetActive(false) gets no OnEnable here, while Unity calls OnEnable each time the
			// object becomes active.
			foreach (Component c in m_components.ToArray()) c.Wake();
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.Activate();
		}

		internal void Deactivate()
		{
			foreach (Transform child in m_transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf) child.gameObject.Deactivate();
			foreach (Component c in m_components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.m_awake && b.enabled) Messages.Call(b, "OnDisable");
			}
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed)
					received |= Messages.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.Trim('/').Split('/');
				foreach (GameObject go in World.ActiveObjects())
					if (go.transform.parent == null && go.name == parts[0])
					{
						Transform t = go.transform.Find(string.Join("/", parts.Skip(1)));
						if (parts.Length == 1) return go;
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in World.ActiveObjects())
				if (go.name == name) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return World.ActiveObjects().Where(go => go.tag == tag).ToArray();
		}

		/// <summary>Copies this object, its components and its children without waking them.</summary>
		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_activeSelf = source.m_activeSelf;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			ct.m_localPosition = st.m_localPosition;
			ct.m_localRotation = st.m_localRotation;
			ct.m_localScale = st.m_localScale;
			map[st] = ct;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				// MemberwiseClone copies every field, unserialized private ones too, whereas
				// Unity's Instantiate carries over only serialized fields.
				Component cc = (Component)c.Clone();
				cc.m_gameObject = copy;
				cc.ResetState();
				copy.m_components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in st.m_children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.m_parent = ct;
				ct.m_children.Add(childCopy.transform);
			}
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }

		public override string name
		{
			get { return m_gameObject.name; }
			set { m_gameObject.name = value; }
		}

		public string tag
		{
			get { return m_gameObject.tag; }
			set { m_gameObject.tag = value; }
		}

		public Rigidbody2D rigidbody2D { get { return m_gameObject.rigidbody2D; } }
		public Collider2D collider2D { get { return m_gameObject.collider2D; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public GUIText guiText { get { return m_gameObject.guiText; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }
		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }

		internal virtual void Wake() { }
		internal virtual void ResetState() { }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.m_awake && gameObject.activeInHierarchy)
					Messages.Call(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awake;
		internal bool m_started;

		internal override void Wake()
		{
			if (m_awake || m_destroyed) return;
			m_awake = true;
			World.Behaviours.Add(this);
			Messages.Call(this, "Awake");
			if (enabled && !m_destroyed) Messages.Call(this, "OnEnable");
		}

		internal override void ResetState()
		{
			m_awake = false;
			m_started = false;
		}

		public void Invoke(string methodName, float time) { World.Invokes.Add(new World.Invocation(this, methodName, Time.time + time)); }

		public void CancelInvoke(string methodName) { World.Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			World.Coroutines.Add(c);
			c.Step();
			return c;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour Owner;
		internal readonly IEnumerator Routine;
		internal float m_resumeAt;
		internal Coroutine m_waitFor;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Routine = routine;
		}

		/// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
		internal void Step()
		{
			if (!Routine.MoveNext())
			{
				m_done = true;
				World.Coroutines.Remove(this);
				return;
			}
			object current = Routine.Current;
			// Only WaitForSeconds, coroutines and enumerators are told apart; any other yielded
			// value makes the routine ready at the next check, while Unity also honours
			// instructions such as end-of-frame and fixed-update waits.
			if (current is WaitForSeconds) m_resumeAt = Time.time + ((WaitForSeconds)current).m_seconds;
			else if (current is Coroutine) m_waitFor = (Coroutine)current;
			else if (current is IEnumerator) m_waitFor = Owner.StartCoroutine((IEnumerator)current);
			else m_resumeAt = Time.time;
		}

		internal bool Ready()
		{
			if (m_waitFor != null) return m_waitFor.m_done;
			return Time.time >= m_resumeAt;
		}
	}

	/// <summary>Sends a named message to a script, reaching private methods, as the engine does.</summary>
	internal static class Messages
	{
		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> s_cache = new Dictionary<Tuple<Type, string, int>, MethodInfo>();

		public static MethodInfo Find(Type type, string name, int argCount)
		{
			Tuple<Type, string, int> key = Tuple.Create(type, name, argCount);
			MethodInfo found;
			if (s_cache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
			if (found == null && argCount == 1) found = Find(type, name, 0);
			s_cache[key] = found;
			return found;
		}

		public static bool Call(object target, string name) { return Call(target, name, null, false); }

		public static bool Call(object target, string name, object value) { return Call(target, name, value, true); }

		static bool Call(object target, string name, object value, bool withValue)
		{
			MethodInfo m = Find(target.GetType(), name, withValue ? 1 : 0);
			if (m == null) return false;
			object result;
			try
			{
				result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the script's own exception to whoever sent the message, whereas Unity
				// logs an exception thrown in a message and goes on.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
			if (result is IEnumerator && target is MonoBehaviour)
				((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			return true;
		}
	}
}
