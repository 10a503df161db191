// Stand-in for the Unity player: the object registry, Instantiate's serializer clone, messages,
// coroutines, the frame loop and scene loading, plus the static Time, Input, Screen, Application,
// Debug and Resources classes. Engine's public members are the host's controls (example/ uses them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// Every line the game writes: logs, sounds, loaded scenes.
		public static TextWriter Out = Console.Out;
		public static bool quit;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static int building;
		static int pendingLevel = -1;
		internal static int frame, loadedLevel = -1;
		static float fixedTimeLeft;
		static Collider hover, pressed;
		static bool mouseWasDown;

		public static string loadedLevelName { get { return loadedLevel < 0 ? null : scenes[loadedLevel].Key; } }
		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void AddResource(string path, Object obj) { resources[path] = obj; }

		// Runs a builder as a scene's data is loaded: no Awake until every field is set, then Awake
		// and OnEnable for every active script before any Start.
		public static void Build(Action build)
		{
			int first = behaviours.Count, firstObject = objects.Count;
			building++;
			try { build(); }
			finally { building--; }
			foreach (MonoBehaviour b in behaviours.Skip(first).ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy)
					Awaken(b);
			PlayOnAwake(objects.Skip(firstObject).ToArray());
		}

		// A source with a clip plays when its object wakes, as Unity's Play On Awake has it.
		static void PlayOnAwake(IEnumerable<GameObject> woken)
		{
			foreach (GameObject go in woken)
				foreach (AudioSource s in go.components.OfType<AudioSource>().ToArray())
					if (s.playOnAwake && s.clip != null && s.enabled && go.activeInHierarchy)
						s.Play();
		}

		internal static void LoadLevel(string name)
		{
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' is not in the build order");
			else
				pendingLevel = index;
		}
		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= scenes.Count)
				Debug.LogError("Level " + index + " is not in the build order");
			else
				pendingLevel = index;
		}

		static void DoLoadLevel()
		{
			int index = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.persistent)
					DestroyNow(go);
			loadedLevel = index;
			Out.WriteLine("scene " + scenes[index].Key + " " + index);
			Build(scenes[index].Value);
		}

		#region frame loop
		public static void Frame()
		{
			frame++;
			// Each frame advances by a fixed 1/targetFrameRate seconds, or 1/60 when no rate is
			// set, and realtimeSinceStartup moves the same way, whereas Unity measures real
			// elapsed time.
			float frameTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
			Time.unscaledDeltaTime = frameTime;
			Time.realtimeSinceStartup += frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;

			RunStarts();
			MouseEvents();
			float frameDelta = Time.deltaTime;
			fixedTimeLeft += frameDelta;
			while (Time.fixedDeltaTime > 0 && fixedTimeLeft >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			Broadcast("Update");
			RunCoroutines();
			foreach (Animation a in (Animation[])Find(typeof(Animation), false))
				if (a.enabled)
					a.Step(Time.deltaTime);
			Broadcast("LateUpdate");
			RenderImages();
			RunDestroys();
			Input.EndFrame();
			if (pendingLevel >= 0)
				DoLoadLevel();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60));
			for (int i = 0; i < frames && !quit; i++)
				Frame();
		}

		static void RunStarts()
		{
			bool again = true;
			while (again)
			{
				again = false;
				foreach (MonoBehaviour b in startQueue.ToArray())
				{
					if (b.destroyed)
						startQueue.Remove(b);
					else if (b.enabled && b.gameObject.activeInHierarchy)
					{
						startQueue.Remove(b);
						b.started = true;
						Call(b, "Start");
						again = true;
					}
				}
			}
		}

		// Every enabled camera's enabled image effects get OnRenderImage(source, destination).
		static void RenderImages()
		{
			foreach (Camera cam in Camera.Sorted().ToArray())
				foreach (MonoBehaviour b in cam.gameObject.components.OfType<MonoBehaviour>().ToArray())
				{
					MethodInfo m = b.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					// Unity hands OnRenderImage the camera's rendered image; here the source is a
					// new RenderTexture given only the screen's width and height.
					if (m != null && b.started && b.enabled && !b.destroyed)
						Invoke(b, m, new object[] { new RenderTexture { width = Screen.width, height = Screen.height }, null });
				}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
					Call(b, message);
			behaviours.RemoveAll(b => b.destroyed);
		}
		#endregion

		#region objects
		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(r.type) == null)
					AddComponent(go, r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = go;
			go.components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				behaviours.Add(b);
				if (building == 0 && go.activeInHierarchy)
					Awaken(b);
			}
			return c;
		}

		static void Awaken(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && !b.destroyed)
				Call(b, "OnEnable");
			startQueue.Add(b);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			bool wasActive = go.activeInHierarchy;
			go.SetActiveFlag(value);
			if (!value || !go.activeInHierarchy || building > 0)
				return;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
				if (!b.awoken)
					Awaken(b);
			if (!wasActive)
				PlayOnAwake(go.GetComponentsInChildren<Transform>().Select(t => t.gameObject));
		}

		internal static void OnEnabledChanged(Behaviour behaviour)
		{
			MonoBehaviour b = behaviour as MonoBehaviour;
			if (b != null && b.awoken && b.gameObject.activeInHierarchy)
				Call(b, b.enabled ? "OnEnable" : "OnDisable");
		}

		internal static Object[] Find(Type type, bool first)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed)
					{
						found.Add(c);
						if (first)
							return found.ToArray();
					}
			}
			if (first)
				return new Object[1];
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
				typed.SetValue(found[i], i);
			return (Object[])typed;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null))
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time)
				{
					destroys.Remove(d);
					if (d.Key is GameObject)
						DestroyNow((GameObject)d.Key);
					else if (d.Key is Component)
						DestroyComponent((Component)d.Key);
					else
						d.Key.destroyed = true;
				}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray())
				if (!(c is Transform))
					DestroyComponent(c);
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
			go.transform.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.awoken && b.gameObject.activeInHierarchy)
			{
				if (b.enabled)
					Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			routines.RemoveAll(r => r.owner == c);
		}
		#endregion

		#region instantiate
		internal static Object Instantiate(Object original, Vector3 position)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			building++;
			GameObject clone;
			try
			{
				clone = CloneObjects(source, null, map);
				clone.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToArray())
					if (pair.Key is Component)
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			}
			finally { building--; }
			clone.transform.position = position;
			clone.SetActiveFlag(false);
			Engine.SetActive(clone, true);
			return map[original];
		}

		static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.SetActiveFlag(source.activeSelf);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components)
				if (!(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.gameObject = go;
					go.components.Add(copy);
					if (copy is MonoBehaviour)
						behaviours.Add((MonoBehaviour)copy);
					map[c] = copy;
				}
			foreach (Transform child in source.transform.children)
				CloneObjects(child.gameObject, go.transform, map);
			return go;
		}

		// Copies what Unity serializes: public and [SerializeField] fields that are not
		// [NonSerialized], down to (but not including) Component.
		static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
		{
			for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType))
						f.SetValue(target, CloneValue(f.GetValue(source), map));
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray)
				return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsGenericType)
				return false;
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| t.Namespace == "UnityEngine" && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CloneValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType)
				return value;
			Object obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CloneValue(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CloneValue(item, map));
				return copy;
			}
			object instance = Activator.CreateInstance(value.GetType(), true);
			CopyFields(value, instance, value.GetType(), map);
			return instance;
		}
		#endregion

		#region messages
		static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg)
		{
			string key = type.FullName + "." + name + "/" + (hasArg ? (arg == null ? "null" : arg.GetType().FullName) : "");
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					ParameterInfo[] p = m.GetParameters();
					if (m.Name == name && !m.IsGenericMethod && (p.Length == 0 || hasArg && p.Length == 1
						&& (arg == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(arg))))
					{
						found = m;
						break;
					}
				}
			methods[key] = found;
			return found;
		}

		internal static bool Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(b.GetType(), name, arg, hasArg);
			if (m == null)
				return false;
			Invoke(b, m, m.GetParameters().Length == 1 ? new object[] { arg } : null);
			return true;
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(b, args);
				if (result is IEnumerator)
					StartCoroutine(b, (IEnumerator)result, null);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		static void LogException(Exception e)
		{
			string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
			Out.WriteLine("exception " + e.GetType().Name + ": " + e.Message + " " + where);
		}

		internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed)
					received |= Call((MonoBehaviour)c, name, arg, hasArg);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Sends a message to the colliders' objects, as the physics and the mouse do.
		internal static void Send(Collider c, string name, object arg)
		{
			if (c != null && !c.destroyed)
				SendMessage(c.gameObject, name, arg, arg != null, SendMessageOptions.DontRequireReceiver);
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = name };
			routines.Add(c);
			Advance(c);
			return c;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name)
		{
			MethodInfo m = FindMethod(owner.GetType(), name, null, false);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			return StartCoroutine(owner, (IEnumerator)m.Invoke(owner, null), name);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in routines.ToArray())
				if (c.owner == owner && c.methodName == name)
				{
					c.done = true;
					routines.Remove(c);
				}
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more || c.done)
			{
				c.done = true;
				routines.Remove(c);
				return;
			}
			// Only WaitForSeconds delays a coroutine here; any other yielded value, a Coroutine
			// included, resumes it next frame, whereas Unity waits for a yielded Coroutine to
			// finish.
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
			c.resumeFrame = frame + 1;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				bool alive = !c.done && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy;
				if (!alive)
					routines.Remove(c);
				else if (frame >= c.resumeFrame && Time.time >= c.resumeAt - 1e-5f)
					Advance(c);
			}
		}
		#endregion

		#region host
		// The screen point of a world position, through the camera that draws the object's layer.
		public static Vector3 WorldToScreen(GameObject go, Vector3 world)
		{
			foreach (Camera cam in Camera.Sorted())
				if ((cam.cullingMask & 1 << go.layer) != 0)
					return cam.WorldToScreen(world);
			return Vector3.zero;
		}

		static Collider MouseHit(Vector3 screen)
		{
			foreach (Camera cam in Camera.Sorted())
			{
				Vector3 world = cam.ScreenToWorld(screen);
				Collider best = null;
				foreach (Collider c in Physics.Colliders())
				{
					Bounds b = c.bounds;
					// Picking tests only whether the point lies in a collider's x-y bounds and
					// takes the smallest bounds min z, not a ray cast against the collider's shape
					// as Unity does.
					if ((cam.cullingMask & 1 << c.gameObject.layer) != 0 && c.gameObject.layer != 2
						&& world.x >= b.min.x && world.x <= b.max.x && world.y >= b.min.y && world.y <= b.max.y
						&& (best == null || b.min.z < best.bounds.min.z))
						best = c;
				}
				if (best != null)
					return best;
			}
			return null;
		}

		/// <summary>
		/// Unlike Unity, no OnMouseEnter, OnMouseUp or OnMouseDrag is ever sent, and a release over
		/// another collider sends nothing.
		/// </summary>
		static void MouseEvents()
		{
			bool down = Input.GetMouseButton(0);
			Collider hit = MouseHit(Input.mousePosition);
			if (hover != hit)
			{
				Send(hover, "OnMouseExit", null);
				hover = hit;
			}
			Send(hit, "OnMouseOver", null);
			if (down && !mouseWasDown)
			{
				pressed = hit;
				Send(hit, "OnMouseDown", null);
			}
			if (!down && mouseWasDown && pressed != null)
			{
				if (pressed == hit)
					Send(pressed, "OnMouseUpAsButton", null);
				pressed = null;
			}
			mouseWasDown = down;
		}
		#endregion
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f, realtimeSinceStartup;
		internal static float unscaledDeltaTime;
	}

	public static class Screen
	{
		/// <summary>
		/// Plain fields the host sets, where Unity's Screen.width and height are read-only and
		/// report the real window.
		/// </summary>
		public static int width = 1024, height = 768;
		public static bool showCursor = true;
	}

	public static class Application
	{
		static string dataPath;
		public static int targetFrameRate = -1;
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		/// <summary>
		/// Unity's Quit closes the player; this one only writes a line and sets the flag the host
		/// polls.
		/// </summary>
		public static void Quit()
		{
			Engine.Out.WriteLine("quit");
			Engine.quit = true;
		}
		/// <summary>
		/// Settable here, unlike Unity's read-only property; the default is a folder under the
		/// local application data folder, created on each read.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "platformer");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Out.WriteLine("log " + message); }
		public static void LogWarning(object message) { Engine.Out.WriteLine("warning " + message); }
		public static void LogError(object message) { Engine.Out.WriteLine("error " + message); }
	}

	public static class Resources
	{
		/// <summary>
		/// Looks only in the table filled by Engine.AddResource, not in Resources folders as Unity
		/// does.
		/// </summary>
		public static Object Load(string path)
		{
			Object found;
			return Engine.resources.TryGetValue(path, out found) ? found : null;
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	// The host sets every input; keys last one frame, buttons and axes until they are changed.
	public static class Input
	{
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<string, int> buttons = new Dictionary<string, int>();
		static bool mouseDown;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static void SetKeyDown(KeyCode key) { keys.Add(key); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void SetButton(string name, bool held)
		{
			if (!held)
				buttons.Remove(name);
			else if (!buttons.ContainsKey(name))
				buttons[name] = Engine.frame + 1;
		}
		public static void SetMouseButton(bool down) { mouseDown = down; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Returns the value the host set with no smoothing, so GetAxis equals GetAxisRaw; Unity
		/// smooths keyboard axes in GetAxis.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static float GetAxisRaw(string name) { return GetAxis(name); }
		public static bool GetButton(string name) { return buttons.ContainsKey(name); }
		public static bool GetButtonDown(string name) { int f; return buttons.TryGetValue(name, out f) && f == Engine.frame; }
		/// <summary>
		/// Only button 0 is modelled; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void EndFrame() { keys.Clear(); }
	}
}
