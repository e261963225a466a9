// Stand-in for the Unity engine (UnityEngine.dll): the object model. GameObjects with their
// components and transforms, MonoBehaviour messages and coroutines, run frame by frame by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// Destroys at once, with children and OnDestroy calls, unlike Unity, which waits until the
		/// end of the frame.
		/// </summary>
		public static void Destroy(Object o)
		{
			if (o is GameObject)
			{
				((GameObject)o).DestroyNow();
			}
			else if (o is Component)
			{
				((Component)o).gameObject.RemoveComponent((Component)o);
			}
			else if (!ReferenceEquals(o, null))
			{
				o.destroyed = true;
			}
		}

		/// <summary>
		/// The delay t is ignored: the object goes at once, unlike Unity, which waits t seconds.
		/// </summary>
		public static void Destroy(Object o, float t) { Destroy(o); }
		public static void DontDestroyOnLoad(Object o) { (o is Component ? ((Component)o).gameObject : (GameObject)o).dontDestroy = true; }

		public static Object FindObjectOfType(Type t)
		{
			foreach (GameObject go in Engine.All())
			{
				if (go.activeInHierarchy)
				{
					Component c = go.GetComponent(t);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type t)
		{
			return Engine.All().Where(go => go.activeInHierarchy).SelectMany(go => go.components.Where(c => t.IsInstanceOfType(c))).ToArray<Object>();
		}

		/// <summary>A copy of the object with its children and components, awake; for a component, the copy's component.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject go = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (go == null)
			{
				// Any object that is neither a GameObject nor a Component comes back itself, not
				// copied, unlike Unity, which clones it.
				return original;
			}
			GameObject copy = Copy(go);
			copy.name = go.name + "(Clone)";
			// The clone is always made active, even from an inactive original, unlike Unity, which
			// keeps the original's active state.
			copy.SetActive(true);
			return original is Component ? copy.GetComponent(original.GetType()) : copy;
		}

		private static GameObject Copy(GameObject go)
		{
			GameObject copy = new GameObject(go.name);
			copy.SetActive(false);
			copy.tag = go.tag;
			copy.layer = go.layer;
			foreach (Component c in go.components.Skip(1))
			{
				// MemberwiseClone shares every reference field with the original, including
				// references to the original's own objects. It also copies the awoken and started
				// flags, so a copy of a behaviour that already ran gets no Awake or Start. Unity
				// instead copies serialized fields, points references into the clone, and runs
				// Awake and Start on the copy.
				Component cc = (Component)c.MemberwiseClone();
				cc.gameObject = copy;
				if (cc is MonoBehaviour)
				{
					((MonoBehaviour)cc).coroutines = new List<Coroutine>();
				}
				copy.components.Add(cc);
			}
			foreach (Transform child in go.transform)
			{
				GameObject c = Copy(child.gameObject);
				c.transform.parent = copy.transform;
				c.transform.localPosition = child.localPosition;
				c.transform.localRotation = child.localRotation;
				c.transform.localScale = child.localScale;
				c.SetActive(child.gameObject.activeSelf);
			}
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = o is Component ? ((Component)o).transform : ((GameObject)o).transform;
			t.position = position;
			t.rotation = rotation;
			return o;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool dontDestroy;
		private bool selfActive = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string _name, params Type[] _components)
		{
			name = _name;
			tag = "Untagged";
			components.Add(new Transform());
			components[0].gameObject = this;
			Engine.Add(this);
			foreach (Type t in _components)
			{
				AddComponent(t);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; }
		public int layer { get; set; }
		public bool activeSelf { get { return selfActive; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy { get { return selfActive && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }

		public void SetActive(bool _b)
		{
			bool was = activeInHierarchy;
			selfActive = _b;
			// Awaken runs Awake and OnEnable only once, on a behaviour's first activation.
			// Deactivating calls no OnDisable, and reactivating calls no OnEnable, unlike Unity.
			if (!was && activeInHierarchy)
			{
				foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
				{
					mb.Awaken();
				}
			}
		}

		public bool CompareTag(string _tag) { return tag == _tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour && activeInHierarchy)
			{
				((MonoBehaviour)c).Awaken();
			}
			return c;
		}

		public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c)); }
		public Component GetComponent(string t) { return components.FirstOrDefault(c => c.GetType().Name == t); }
		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : class { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
		{
			List<T> list = new List<T>(components.OfType<T>());
			foreach (Transform child in transform)
			{
				if (includeInactive || child.gameObject.activeSelf)
				{
					list.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
				}
			}
			return list.ToArray();
		}

		public void SendMessage(string _method, object _value = null) { SendMessage(_method, _value, SendMessageOptions.RequireReceiver); }

		/// <summary>
		/// The options are ignored, and a message that no behaviour answers passes silently, unlike
		/// Unity, which logs an error for RequireReceiver.
		/// </summary>
		public void SendMessage(string _method, object _value, SendMessageOptions _options)
		{
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Invoke(mb, _method, _value == null ? new object[0] : new object[] { _value });
			}
		}

		public static GameObject Find(string _name)
		{
			if (_name.Contains("/"))
			{
				string[] parts = _name.Trim('/').Split('/');
				GameObject root = Find(parts[0]);
				Transform t = root == null ? null : root.transform.Find(string.Join("/", parts.Skip(1)));
				return t == null ? null : t.gameObject;
			}
			return Engine.All().FirstOrDefault(go => go.name == _name && go.activeInHierarchy);
		}

		public static GameObject FindWithTag(string _tag) { return FindGameObjectWithTag(_tag); }
		public static GameObject FindGameObjectWithTag(string _tag) { return FindGameObjectsWithTag(_tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string _tag) { return Engine.All().Where(go => go.tag == _tag && go.activeInHierarchy).ToArray(); }

		internal void RemoveComponent(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour)
			{
				Engine.Invoke((MonoBehaviour)c, "OnDestroy");
			}
			components.Remove(c);
		}

		internal void DestroyNow()
		{
			if (destroyed)
			{
				return;
			}
			foreach (Transform child in transform.Cast<Transform>().ToList())
			{
				child.gameObject.DestroyNow();
			}
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			{
				Engine.Invoke(mb, "OnDestroy");
				mb.destroyed = true;
			}
			transform.parent = null;
			destroyed = true;
			Engine.Remove(this);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Component : Object
	{
		private GameObject go;

		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public Camera camera { get { return go.camera; } }
		public Light light { get { return go.GetComponent<Light>(); } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public NetworkView networkView { get { return go.networkView; } }
		public ParticleSystem particleSystem { get { return go.GetComponent<ParticleSystem>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public bool CompareTag(string _tag) { return go.tag == _tag; }
		public Component GetComponent(Type t) { return go.GetComponent(t); }
		public T GetComponent<T>() where T : class { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : class { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : class { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class { return go.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string _method, object _value = null) { go.SendMessage(_method, _value); }
		public void SendMessage(string _method, object _value, SendMessageOptions _o) { go.SendMessage(_method, _value, _o); }
	}

	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		private List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>
		/// World position and rotation survive the change but world scale does not, since
		/// localScale is kept as is, unlike Unity, which also adjusts the local scale.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 p) { return rotation * Vector3.Scale(p, lossyScale) + position; }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
		}

		public void Translate(Vector3 d) { localPosition += localRotation * d; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 e) { localRotation = localRotation * Quaternion.Euler(e); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void LookAt(Vector3 p) { if (p != position) forward = p - position; }
		public void LookAt(Transform t) { LookAt(t.position); }
		public bool IsChildOf(Transform t) { return this == t || (parentTransform != null && parentTransform.IsChildOf(t)); }

		public Transform Find(string _name)
		{
			Transform t = this;
			foreach (string part in _name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: switching it calls neither OnEnable nor OnDisable, unlike Unity's
		/// property.
		/// </summary>
		public bool enabled = true;
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float until;

		public WaitForSeconds(float _seconds)
		{
			// The wait is timed from construction, not from the yield, unlike Unity, where it
			// starts when the coroutine yields it.
			until = Time.time + _seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		internal void Awaken()
		{
			if (!awoken)
			{
				awoken = true;
				Engine.Invoke(this, "Awake");
				if (enabled)
				{
					Engine.Invoke(this, "OnEnable");
				}
			}
		}

		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			Coroutine c = new Coroutine();
			c.owner = this;
			c.stack.Push(_routine);
			coroutines.Add(c);
			Engine.Step(c);
			return c;
		}

		public Coroutine StartCoroutine(string _method)
		{
			return StartCoroutine((IEnumerator)Engine.Invoke(this, _method));
		}
	}

	/// <summary>
	/// What the engine itself does, driven by the host: scenes, the frame loop and the messages.
	/// </summary>
	public static class Engine
	{
		private static readonly List<GameObject> objects = new List<GameObject>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static string pendingLevel;
		private static AsyncOperation pendingOperation;
		private static readonly List<Action> posted = new List<Action>();

		/// <summary>The scene loaded last, as Application.loadedLevelName reports it.</summary>
		public static string LoadedLevel { get; private set; }

		/// <summary>The scene now being built; objects made by its builder belong to it.</summary>
		public static void RegisterScene(string _name, Action _build) { scenes[_name] = _build; }

		/// <summary>Runs an action, such as raising a network message, at the start of the next frame.</summary>
		public static void Post(Action _action) { lock (posted) posted.Add(_action); }

		internal static void Add(GameObject go) { lock (objects) objects.Add(go); }
		internal static void Remove(GameObject go) { lock (objects) objects.Remove(go); }
		internal static List<GameObject> All() { lock (objects) return objects.ToList(); }

		internal static AsyncOperation RequestLevel(string _name)
		{
			if (!scenes.ContainsKey(_name))
			{
				Debug.LogError("Level '" + _name + "' couldn't be loaded because it has not been added to the build settings.");
				return new AsyncOperation { isDone = true, progress = 1f };
			}
			pendingLevel = _name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		/// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes.</summary>
		public static void LoadLevel(string _name)
		{
			foreach (GameObject go in All().Where(g => g.transform.parent == null && !g.dontDestroy))
			{
				go.DestroyNow();
			}
			LoadedLevel = _name;
			scenes[_name]();
		}

		/// <summary>One frame: the level load asked for in the last frame, the posted actions, Start, FixedUpdate, Update, coroutines, LateUpdate and OnGUI.</summary>
		public static void Frame()
		{
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				AsyncOperation op = pendingOperation;
				pendingLevel = null;
				LoadLevel(level);
				op.progress = 1f;
				op.isDone = true;
			}
			List<Action> actions;
			lock (posted)
			{
				actions = posted.ToList();
				posted.Clear();
			}
			foreach (Action a in actions)
			{
				a();
			}
			Time.Advance();
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour mb in all.Where(m => !m.started))
			{
				mb.started = true;
				Invoke(mb, "Start");
			}
			// FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero or
			// more times per frame on a fixed timestep.
			Each(all, "FixedUpdate");
			Each(all, "Update");
			foreach (MonoBehaviour mb in all)
			{
				foreach (Coroutine c in mb.coroutines.ToList())
				{
					Step(c);
				}
			}
			Each(all, "LateUpdate");
			GUI.BeginPass();
			Each(all, "OnGUI");
			GUI.EndPass();
			Input.EndFrame();
		}

		/// <summary>Sends a message such as OnServerInitialized to every active behaviour.</summary>
		public static void Broadcast(string _message, params object[] _args)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				Invoke(mb, _message, _args);
			}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return All().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(m => m.enabled && !m.destroyed).ToList();
		}

		private static void Each(List<MonoBehaviour> _all, string _message)
		{
			foreach (MonoBehaviour mb in _all)
			{
				if (!mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					Invoke(mb, _message);
				}
			}
		}

		internal static object Invoke(MonoBehaviour mb, string _method, params object[] _args)
		{
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == _method && x.GetParameters().Length == _args.Length);
				if (m != null)
				{
					try
					{
						return m.Invoke(mb, _args);
					}
					catch (TargetInvocationException e)
					{
						Debug.LogException(e.InnerException);
						return null;
					}
				}
			}
			return null;
		}

		internal static void Step(Coroutine c)
		{
			while (c.stack.Count > 0)
			{
				IEnumerator e = c.stack.Peek();
				object wait = e.Current;
				if (wait is WaitForSeconds && Time.time < ((WaitForSeconds)wait).until
					|| wait is WWW && !((WWW)wait).isDone
					|| wait is AsyncOperation && !((AsyncOperation)wait).isDone
					|| wait is Coroutine && !((Coroutine)wait).done)
				{
					return;
				}
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					more = false;
					c.stack.Clear();
				}
				if (!more)
				{
					if (c.stack.Count > 0)
					{
						c.stack.Pop();
					}
					continue;
				}
				if (e.Current is IEnumerator)
				{
					c.stack.Push((IEnumerator)e.Current);
					continue;
				}
				return;
			}
			c.done = true;
			c.owner.coroutines.Remove(c);
		}
	}
}
