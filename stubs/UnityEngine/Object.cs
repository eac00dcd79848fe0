// Stand-in for the engine (UnityEngine): objects, components and the hierarchy, as far as the client's
// scripts use them. Player runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] private string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>
		/// worldPositionStays is ignored and the copy keeps its local values under the new parent,
		/// whereas Unity, when it is true, adjusts them to keep the world position.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			return Player.Clone(original, parent);
		}

		public static void Destroy(Object obj) { Player.Destroy(obj); }

		public static void Destroy(Object obj, float t) { Player.DestroyLater(obj, t); }

		public static void DontDestroyOnLoad(Object target) { Player.Keep(target); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool m_active = true;

		internal GameObject(string name, bool root)
		{
			this.name = name;
			// Every object gets a RectTransform here, whereas Unity gives a new GameObject a plain
			// Transform.
			RectTransform t = new RectTransform();
			t.m_gameObject = this;
			components.Add(t);
			if (root)
				Player.roots.Add(this);
		}

		public GameObject(string name) : this(name, true) {}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// The first active object with that name or whose path ends with "/" and that name.
		/// </summary>
		public static GameObject Find(string name) { return Player.FindActive(name); }

		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get { return !destroyed && m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active == value)
				return;
			m_active = value;
			Player.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			c.m_gameObject = this;
			components.Add(c);
			Player.Refresh(this);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					return (T)(object)c;
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
				if (c is T && !c.destroyed)
					list.Add((T)(object)c);
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, list);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }

		public Transform transform { get { return m_gameObject.transform; } }

		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }

		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
	}

	public class MonoBehaviour : Component
	{
		[NonSerialized] internal bool awoken;
		[NonSerialized] internal bool enabledState;
		[NonSerialized] internal bool started;

		public void StartCoroutine(IEnumerator routine) { Player.StartCoroutine(this, routine, null); }

		public void StartCoroutine(string methodName)
		{
			IEnumerator routine = (IEnumerator)Player.FindMethod(GetType(), methodName).Invoke(this, null);
			Player.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { Player.StopCoroutines(this, methodName); }
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[NonSerialized] internal Transform m_parent;
		private Vector3 m_localPosition;
		private Vector3 m_localScale = new Vector3(1, 1, 1);
		private Vector3 m_eulerAngles;

		public Transform parent
		{
			get { return m_parent; }
			set { Player.SetParent(gameObject, value); }
		}

		public int childCount { get { return children.Count; } }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		/// <summary>
		/// Matches direct children by name only, whereas Unity's Transform.Find also takes a path
		/// such as "a/b" through descendants.
		/// </summary>
		public Transform Find(string n)
		{
			foreach (Transform child in children)
				if (child.name == n)
					return child;
			return null;
		}

		public Transform FindChild(string n) { return Find(n); }

		public void SetSiblingIndex(int index)
		{
			List<Transform> list = m_parent != null ? m_parent.children : null;
			// A root object is left in place here, whereas Unity reorders it among the scene's
			// roots.
			if (list == null)
				return;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }

		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 eulerAngles { get { return m_eulerAngles; } set { m_eulerAngles = value; } }

		public void Rotate(Vector3 eulers)
		{
			// Adds each angle on its own, which agrees with Unity's quaternion rotation only when
			// turning about one axis.
			m_eulerAngles = new Vector3(m_eulerAngles.x + eulers.x, m_eulerAngles.y + eulers.y, m_eulerAngles.z + eulers.z);
		}
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// anchoredPosition is stored apart from localPosition, whereas in Unity setting one moves
		/// the other.
		/// </summary>
		private Vector2 m_anchoredPosition;
		private Vector2 m_sizeDelta;

		public Vector2 anchoredPosition { get { return m_anchoredPosition; } set { m_anchoredPosition = value; } }

		public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {}
}
