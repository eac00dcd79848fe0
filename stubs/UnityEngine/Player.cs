// Stand-in for the engine (UnityEngine): the player that runs the scripts. It calls Awake, OnEnable,
// Start, Update, OnDisable and OnDestroy as the engine does, runs coroutines and delayed destroys,
// clones objects for Instantiate, and takes the keyboard, the mouse and the screen from standard
// input and output.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class Player
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string name;
			public float wakeAt;
		}

		internal static List<GameObject> roots = new List<GameObject>();
		internal static string pendingScene;
		static HashSet<GameObject> m_kept = new HashSet<GameObject>();
		static List<Routine> m_routines = new List<Routine>();
		static List<KeyValuePair<Object, float>> m_destroyLater = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> m_scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> m_methods = new Dictionary<string, MethodInfo>();
		static float m_time;

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void RegisterScene(string name, Action build) { m_scenes[name] = build; }

		public static void LoadScene(string name) { m_scenes[name](); }

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo method;
			if (m_methods.TryGetValue(key, out method))
				return method;
			for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				method = t.GetMethod(name, Members, null, Type.EmptyTypes, null);
			m_methods[key] = method;
			return method;
		}

		/// <summary>
		/// An exception thrown by a script is logged and the frame goes on.
		/// </summary>
		static void Call(MonoBehaviour m, string name)
		{
			MethodInfo method = FindMethod(m.GetType(), name);
			if (method == null)
				return;
			try
			{
				method.Invoke(m, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour)
					yield return (MonoBehaviour)c;
		}

		static void Walk(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray())
				Walk(child.gameObject, list);
		}

		static List<GameObject> All()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in roots.ToArray())
				Walk(go, list);
			return list;
		}

		/// <summary>
		/// Brings every behaviour below go in line with its object's activeInHierarchy: Awake once,
		/// then OnEnable, or OnDisable.
		/// </summary>
		internal static void Refresh(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			Walk(go, list);
			foreach (GameObject g in list)
			{
				foreach (MonoBehaviour m in Behaviours(g))
				{
					if (m.destroyed)
						continue;
					if (g.activeInHierarchy && !m.awoken)
					{
						m.awoken = true;
						Call(m, "Awake");
					}
					if (g.activeInHierarchy && !m.enabledState)
					{
						m.enabledState = true;
						Call(m, "OnEnable");
					}
					else if (!g.activeInHierarchy && m.enabledState)
					{
						m.enabledState = false;
						Call(m, "OnDisable");
						StopCoroutines(m, null);
					}
				}
			}
		}

		internal static void SetParent(GameObject go, Transform parent)
		{
			Transform t = go.transform;
			if (t.m_parent != null)
				t.m_parent.children.Remove(t);
			else
				roots.Remove(go);
			t.m_parent = parent;
			if (parent != null)
				parent.children.Add(t);
			else
				roots.Add(go);
			Refresh(go);
		}

		internal static void Keep(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			// A child is replaced by its root, which is then kept; Unity's DontDestroyOnLoad only
			// works for root objects and warns for others.
			while (go.transform.parent != null)
				go = go.transform.parent.gameObject;
			m_kept.Add(go);
		}

		/// <summary>
		/// OnDisable and OnDestroy run and the objects are marked destroyed at once, whereas Unity
		/// delays the actual destruction until after the current Update loop.
		/// </summary>
		internal static void Destroy(Object obj)
		{
			if ((object)obj == null || obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				if (c == null)
				{
					obj.destroyed = true;
					return;
				}
				c.gameObject.components.Remove(c);
				DestroyBehaviour(c as MonoBehaviour);
				c.destroyed = true;
				return;
			}
			List<GameObject> list = new List<GameObject>();
			Walk(go, list);
			foreach (GameObject g in list)
				foreach (MonoBehaviour m in Behaviours(g))
					DestroyBehaviour(m);
			Transform t = go.transform;
			if (t.m_parent != null)
				t.m_parent.children.Remove(t);
			else
				roots.Remove(go);
			foreach (GameObject g in list)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
		}

		static void DestroyBehaviour(MonoBehaviour m)
		{
			if (m == null)
				return;
			if (m.enabledState)
			{
				m.enabledState = false;
				Call(m, "OnDisable");
			}
			if (m.awoken)
				Call(m, "OnDestroy");
			StopCoroutines(m, null);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			m_destroyLater.Add(new KeyValuePair<Object, float>(obj, m_time + t));
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Routine r = new Routine { owner = owner, routine = routine, name = name };
			if (Step(r))
				m_routines.Add(r);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			m_routines.RemoveAll(r => r.owner == (object)owner && (name == null || r.name == name));
		}

		static bool Step(Routine r)
		{
			try
			{
				if (!r.routine.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
			// Only WaitForSeconds delays the routine; any other yielded value, including a nested
			// IEnumerator, resumes it next frame, whereas Unity waits for a nested routine to
			// finish.
			WaitForSeconds wait = r.routine.Current as WaitForSeconds;
			r.wakeAt = m_time + (wait != null ? wait.seconds : 0);
			return true;
		}

		/// <summary>
		/// Clones original's whole hierarchy under parent: public fields of scripts and the state of the
		/// engine's own components are copied, and references into the original point to the copies.
		/// </summary>
		internal static T Clone<T>(T original, Transform parent) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(source, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			// The copy keeps the source's name, whereas Unity names an instantiated root with
			// "(Clone)" appended.
			copy.transform.m_parent = parent;
			if (parent != null)
				parent.children.Add(copy.transform);
			else
				roots.Add(copy);
			Refresh(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.m_active = source.m_active;
			map[source] = copy;
			RectTransform st = (RectTransform)source.transform;
			RectTransform ct = (RectTransform)copy.transform;
			ct.localPosition = st.localPosition;
			ct.localScale = st.localScale;
			ct.eulerAngles = st.eulerAngles;
			ct.anchoredPosition = st.anchoredPosition;
			ct.sizeDelta = st.sizeDelta;
			map[st] = ct;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.m_gameObject = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = CloneTree(child.gameObject, map);
				cg.transform.m_parent = ct;
				ct.children.Add(cg.transform);
			}
			return copy;
		}

		static bool IsEngine(Type t) { return t.Assembly == typeof(Player).Assembly; }

		static bool IsSerializableClass(Type t)
		{
			for (; t != null; t = t.BaseType)
				if (t.IsDefined(typeof(SerializableAttribute), false))
					return true;
			return false;
		}

		/// <summary>
		/// What a scene file would hold of a script's field: values, engine objects, arrays and lists
		/// of them, and [Serializable] classes.
		/// </summary>
		static bool IsSerialized(Type t)
		{
			if (t.IsArray)
				return IsSerialized(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerialized(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t) || IsSerializableClass(t);
		}

		static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				bool engine = IsEngine(t) || !(source is Object);
				foreach (FieldInfo f in t.GetFields(Members))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					// Script fields are copied only when public, so a private field marked
					// SerializeField stays at its default in the copy, whereas Unity's Instantiate
					// copies it.
					if (!engine && (!f.IsPublic || !IsSerialized(f.FieldType)))
						continue;
					f.SetValue(copy, CopyValue(f.GetValue(source), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object o = value as Object;
			if ((object)o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = value.GetType();
			if (t.IsValueType || t == typeof(string))
				return value;
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; ++i)
					c.SetValue(CopyValue(a.GetValue(i), map), i);
				return c;
			}
			if (value is UnityEventBase)
				return ((UnityEventBase)value).CloneFor(map);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList c = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					c.Add(CopyValue(item, map));
				return c;
			}
			if (IsSerializableClass(t))
			{
				object c = Activator.CreateInstance(t, true);
				CopyFields(value, c, map);
				return c;
			}
			return value;
		}

		/// <summary>
		/// One frame: Start for behaviours not yet started, Update for the rest, then coroutines,
		/// delayed destroys and a pending scene load.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			m_time += deltaTime;
			Time.realtimeSinceStartup = m_time;
			Input.BeginFrame();

			List<GameObject> all = All();
			foreach (GameObject go in all)
				foreach (MonoBehaviour m in Behaviours(go))
					if (!m.destroyed && m.awoken && !m.started && go.activeInHierarchy)
					{
						m.started = true;
						Call(m, "Start");
					}
			// Only Start and Update are called here, never LateUpdate or FixedUpdate, which Unity
			// calls after the Update pass and on its physics steps.
			foreach (GameObject go in all)
				foreach (MonoBehaviour m in Behaviours(go))
					if (!m.destroyed && m.started && go.activeInHierarchy)
						Call(m, "Update");

			foreach (Routine r in m_routines.ToArray())
			{
				if (!m_routines.Contains(r) || r.owner.destroyed || m_time < r.wakeAt)
					continue;
				if (!Step(r))
					m_routines.Remove(r);
			}

			foreach (KeyValuePair<Object, float> pair in m_destroyLater.ToArray())
			{
				if (m_time >= pair.Value)
				{
					m_destroyLater.Remove(pair);
					Destroy(pair.Key);
				}
			}

			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject go in roots.ToArray())
					if (!m_kept.Contains(go))
						Destroy(go);
				LoadScene(scene);
			}
		}

		internal static GameObject FindActive(string name)
		{
			foreach (GameObject go in All())
				if (go.activeInHierarchy && (go.name == name || PathOf(go).EndsWith("/" + name)))
					return go;
			return null;
		}

		static string PathOf(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent)
				path = t.name + "/" + path;
			return path;
		}

		static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

		/// <summary>
		/// One line per active object holding a Text, Image or RawImage.
		/// </summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in All())
			{
				if (!go.activeInHierarchy)
					continue;
				Text text = go.GetComponent<Text>();
				Image img = go.GetComponent<Image>();
				RawImage raw = go.GetComponent<RawImage>();
				if (text == null && img == null && raw == null)
					continue;
				sb.Append(PathOf(go)).Append(':');
				if (text != null)
					sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
				Graphic g = text != null ? text : img != null ? (Graphic)img : raw;
					sb.AppendFormat(" color=({0},{1},{2},{3})", F(g.color.r), F(g.color.g), F(g.color.b), F(g.color.a));
				if (img != null)
					sb.Append(" fill=").Append(F(img.fillAmount)).Append(" sprite=").Append(img.sprite != null ? img.sprite.name : "none");
				if (raw != null)
					sb.Append(" texture=").Append(raw.texture != null ? raw.texture.name : "none");
				Vector2 pos = ((RectTransform)go.transform).anchoredPosition;
				if (pos.x != 0 || pos.y != 0)
					sb.AppendFormat(" pos=({0},{1})", F(pos.x), F(pos.y));
				sb.Append('\n');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Applies one command of the input devices (keydown, keyup, mouse, click, type, select, slide)
		/// or prints the screen (show). A wrong command prints an error.
		/// </summary>
		public static void Execute(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				return;
			try
			{
				KeyCode key;
				switch (w[0])
				{
				case "show":
					Console.Out.Write(Show());
					Console.Out.WriteLine("--");
					return;
				case "keydown":
					key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
					Input.held.Add(key);
					Input.nextDown.Add(key);
					return;
				case "keyup":
					key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
					Input.held.Remove(key);
					Input.nextUp.Add(key);
					return;
				case "mouse":
					Input.nextAxes["Mouse X"] = float.Parse(w[1], CultureInfo.InvariantCulture);
					Input.nextAxes["Mouse Y"] = float.Parse(w[2], CultureInfo.InvariantCulture);
					return;
				}
				GameObject go = FindActive(w[1]);
				if (go == null)
				{
					Console.Error.WriteLine("no active object " + w[1]);
					return;
				}
				Selectable s = go.GetComponent<Selectable>();
				if (s != null && !s.interactable)
				{
					Console.Error.WriteLine(w[1] + " is not interactable");
					return;
				}
				switch (w[0])
				{
				case "click":
					go.GetComponent<Button>().onClick.Invoke();
					return;
				case "type":
					go.GetComponent<InputField>().text = w.Length > 2 ? w[2] : "";
					return;
				case "select":
					go.GetComponent<Dropdown>().value = int.Parse(w[2]);
					return;
				case "slide":
					go.GetComponent<Slider>().value = float.Parse(w[2], CultureInfo.InvariantCulture);
					return;
				}
				Console.Error.WriteLine("unknown command " + w[0]);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("bad command '" + line + "': " + e.Message);
			}
		}

		/// <summary>
		/// OnDestroy everywhere, then the process ends with code 0.
		/// </summary>
		public static void Quit()
		{
			// Unlike quitting in Unity, OnApplicationQuit is not called before the objects are
			// destroyed.
			foreach (GameObject go in roots.ToArray())
				Destroy(go);
			Console.Out.Flush();
			Environment.Exit(0);
		}

		/// <summary>
		/// Runs frames in real time, about 60 a second, taking one command a line from standard input,
		/// one a frame; "wait SECONDS" holds back the commands after it.
		/// </summary>
		public static void Run()
		{
			ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
			Thread reader = new Thread(() => {
				string line;
				while ((line = Console.In.ReadLine()) != null)
					commands.Enqueue(line);
			});
			reader.IsBackground = true;
			reader.Start();

			Stopwatch clock = Stopwatch.StartNew();
			double last = 0;
			double notBefore = 0;
			while (true)
			{
				double now = clock.Elapsed.TotalSeconds;
				string line;
				if (now >= notBefore && commands.TryDequeue(out line))
				{
					string[] w = line.Trim().Split(' ');
					if (w[0] == "wait" && w.Length > 1)
						notBefore = now + double.Parse(w[1], CultureInfo.InvariantCulture);
					else if (w[0] == "quit")
						Quit();
					else
						Execute(line);
				}
				// The measured gap is passed on unchanged, so a long stall gives one large
				// deltaTime, whereas Unity caps it at Time.maximumDeltaTime.
				Frame((float)(now - last));
				last = now;
				double rest = 1.0 / 60 - (clock.Elapsed.TotalSeconds - now);
				if (rest > 0)
					Thread.Sleep((int)Math.Ceiling(rest * 1000));
			}
		}
	}
}
