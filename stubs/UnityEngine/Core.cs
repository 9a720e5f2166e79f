// Stand-in for the Unity engine: objects, components, transforms, the scene, the frame loop with its
// clock, messages and coroutines, levels, resources and saved settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		/// <summary>Copies a GameObject with its children and components.</summary>
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied in this stub, and any other Object fails this cast.
			// Unity also accepts a component, clones its whole object and returns the matching
			// component of the copy.
			GameObject go = (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = go.CloneInto(null, map);
			copy.name = go.name + "(Clone)";
			// References inside the original point at the copy's own parts, as the engine does.
			foreach (object o in map.Values)
				if (o is Component && !(o is Transform))
					for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.FieldType.IsValueType))
						{
							object v = f.GetValue(o);
							if (v != null && map.ContainsKey(v))
								f.SetValue(o, map[v]);
						}
			Engine.Add(copy);
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject o = (GameObject)Instantiate(original);
			o.transform.position = position;
			o.transform.rotation = rotation;
			return o;
		}

		/// <summary>
		/// This stub takes the GameObject out of the scene at once and ignores any other Object.
		/// Unity also removes a single component passed here, and it defers the destruction until
		/// after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is GameObject)
				Engine.Remove((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		public bool active = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		GameObject() { }

		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// The new component gets no Awake call here. Unity runs Awake at once when the component
		/// is added to an active object.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform c in transform.children)
				c.gameObject.SetActiveRecursively(state);
		}

		/// <summary>
		/// A name with '/' is matched only as a whole name in this stub. Unity treats such a name
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(g => g.name == name); }
		/// <summary>
		/// A tag that no object carries gives null here. Unity does the same for a defined tag, but
		/// it throws for a tag that is not defined at all.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Active().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(g => g.tag == tag).ToArray(); }

		internal GameObject CloneInto(Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject { name = name, tag = tag, layer = layer, active = active };
			map[this] = g;
			foreach (Component c in components)
			{
				Component k = c.Clone();
				k.gameObject = g;
				g.components.Add(k);
				map[c] = k;
				if (k is Transform)
					g.transform = (Transform)k;
			}
			g.transform.children = new List<Transform>();
			g.transform.parentT = parent;
			if (parent != null)
				parent.children.Add(g.transform);
			foreach (Transform c in transform.children)
				c.gameObject.CloneInto(g.transform, map);
			return g;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return gameObject.animation; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		/// <summary>This object's component, or the first active one below it.</summary>
		public Component GetComponentInChildren(Type type)
		{
			Component c = gameObject.active ? GetComponent(type) : null;
			foreach (Transform t in transform.children)
				c = c ?? t.GetComponentInChildren(type);
			return c;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Engine.Tree(transform).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}

		internal virtual Component Clone() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) { Engine.RunCoroutine(this, routine); }
	}

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion localRot = Quaternion.identity;

		public Quaternion localRotation { get { return localRot; } set { localRot = value.Normalized(); } }

		public Transform parent
		{
			get { return parentT; }
			set
			{
				// The object keeps its place and facing in the world.
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentT != null)
					parentT.children.Remove(this);
				parentT = value;
				if (value != null)
					value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition; }
			set { localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value.Normalized(); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>Turns by Euler angles about its own axes.</summary>
		public void Rotate(Vector3 eulerAngles) { localRotation = localRot * Quaternion.Euler(eulerAngles); }

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			if (d.magnitude > 1e-6f)
				rotation = Quaternion.LookRotation(d);
		}

		/// <summary>
		/// This stub looks at the direct children only and compares whole names. Unity's
		/// Transform.Find also takes a '/' path down through descendants.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName = "";
		/// <summary>How each level's objects are built; the scenes' stand-in fills it.</summary>
		public static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static string nextLevel;
		public static bool quit;

		/// <summary>Swaps in the level at the end of the frame.</summary>
		public static void LoadLevel(string name) { nextLevel = name; }
		public static void Quit() { quit = true; }
	}

	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>Keeps the object out of the scene as a prefab under its name.</summary>
		public static void Add(GameObject prefab)
		{
			Engine.Remove(prefab, false);
			prefabs[prefab.name] = prefab;
		}

		/// <summary>
		/// The type argument is ignored here, so a prefab of the right name comes back whatever
		/// type is asked for. Unity only returns an asset of the requested type.
		/// </summary>
		public static Object Load(string name, Type type)
		{
			GameObject p;
			return prefabs.TryGetValue(name, out p) ? p : null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// These settings live in memory only and are lost when the process ends. Unity's
		/// PlayerPrefs persists them between runs.
		/// </summary>
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
	}

	/// <summary>
	/// The host's side of the engine: the loaded scene's objects, and one frame at a time of starts,
	/// physics, updates, coroutines, clips and level changes.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		static List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static Dictionary<IEnumerator, float> resumeAt = new Dictionary<IEnumerator, float>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		/// <summary>Errors the scripts threw; the engine logs them and goes on.</summary>
		public static List<string> errors = new List<string>();

		public static IEnumerable<GameObject> Active() { return objects.Where(g => g.active).ToList(); }
		public static IEnumerable<T> All<T>() where T : Component { return Active().SelectMany(g => g.components.OfType<T>()).ToList(); }

		internal static void Add(GameObject root)
		{
			foreach (Transform t in Tree(root.transform))
				objects.Add(t.gameObject);
			Awake(root);
		}

		internal static void Remove(GameObject root, bool destroy = true)
		{
			if (root.transform.parentT != null)
				root.transform.parentT.children.Remove(root.transform);
			root.transform.parentT = null;
			foreach (Transform t in Tree(root.transform))
			{
				objects.Remove(t.gameObject);
				t.gameObject.destroyed = destroy;
			}
		}

		internal static IEnumerable<Transform> Tree(Transform t) { return new[] { t }.Concat(t.children.ToList().SelectMany(Tree)); }

		static void Awake(GameObject root)
		{
			foreach (GameObject g in Tree(root.transform).Select(t => t.gameObject).Where(g => g.active).ToList())
				foreach (Component c in g.components.ToList())
				{
					Send(c, "Awake");
					if (c is AudioSource && ((AudioSource)c).playOnAwake)
						((AudioSource)c).Play();
				}
		}

		/// <summary>Calls a message by name, whatever its access, on one component.</summary>
		internal static object Send(Component c, string message, params object[] args)
		{
			string key = c.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
				methods[key] = m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
			if (m == null || c.destroyed)
				return null;
			try
			{
				return m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				errors.Add(c.GetType().Name + "." + message + ": " + e.InnerException);
				return null;
			}
		}

		/// <summary>Calls a message on every active behaviour of an object.</summary>
		internal static void SendMessage(GameObject g, string message, object arg)
		{
			if (g.active && !g.destroyed)
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					Send(b, message, arg);
		}

		internal static void RunCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
			Resume(owner, routine);
		}

		static void Resume(MonoBehaviour owner, IEnumerator routine)
		{
			bool more = false;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				errors.Add(owner.GetType().Name + " coroutine: " + e);
			}
			WaitForSeconds w = more ? routine.Current as WaitForSeconds : null;
			resumeAt[routine] = Time.time + (w != null ? w.seconds : 0);
			if (!more)
			{
				routines.RemoveAll(r => r.Value == routine);
				resumeAt.Remove(routine);
			}
		}

		/// <summary>Runs one frame of m_dt seconds.</summary>
		public static void Step(float m_dt)
		{
			Time.deltaTime = m_dt;
			Time.time += m_dt;
			foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				IEnumerator r = Send(b, "Start") as IEnumerator;
				if (r != null)
					RunCoroutine(b, r);
			}
			Physics.Step(m_dt);
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				Send(b, "Update");
			// A coroutine ends with its object: destroyed or made inactive.
			routines.RemoveAll(r => r.Key.destroyed || !r.Key.gameObject.active);
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in routines.ToList())
				if (resumeAt[r.Value] <= Time.time + 1e-4f && routines.Contains(r))
					Resume(r.Key, r.Value);
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				Send(b, "LateUpdate");
			foreach (Animation a in All<Animation>())
				a.Step(m_dt);
			if (Application.nextLevel != null)
				LoadNow();
		}

		static void LoadNow()
		{
			string level = Application.nextLevel;
			Application.nextLevel = null;
			foreach (GameObject g in objects.ToList())
				g.destroyed = true;
			objects.Clear();
			routines.Clear();
			resumeAt.Clear();
			Physics.Clear();
			Application.loadedLevelName = level;
			Action build;
			if (!Application.levels.TryGetValue(level, out build))
			{
				errors.Add("Level '" + level + "' is not there");
				return;
			}
			build();
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
				Awake(g);
		}
	}
}
