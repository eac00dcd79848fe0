// Stand-in for the engine (UnityEngine.UI and UnityEngine.Events): the widgets and events that the
// client's scripts use. Listeners added with AddPersistentListener are the ones a scene file would
// hold: they are copied, with their target, when the object is instantiated.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase CloneFor(IDictionary<Object, Object> map);

		internal static T Rebind<T>(T call, IDictionary<Object, Object> map) where T : Delegate
		{
			Object target = call.Target as Object;
			Object copy;
			if (target == null || !map.TryGetValue(target, out copy))
				return call;
			return (T)Delegate.CreateDelegate(typeof(T), copy, call.Method);
		}
	}

	public class UnityEvent : UnityEventBase
	{
		private List<UnityAction> m_persistent = new List<UnityAction>();
		private List<UnityAction> m_calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { m_calls.Add(call); }

		public void AddPersistentListener(UnityAction call) { m_persistent.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in m_persistent.ToArray())
				call();
			foreach (UnityAction call in m_calls.ToArray())
				call();
		}

		internal override UnityEventBase CloneFor(IDictionary<Object, Object> map)
		{
			UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
			foreach (UnityAction call in m_persistent)
				copy.m_persistent.Add(Rebind(call, map));
			return copy;
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		private List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) { m_calls.Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in m_calls.ToArray())
				call(arg0);
		}

		internal override UnityEventBase CloneFor(IDictionary<Object, Object> map)
		{
			return (UnityEventBase)Activator.CreateInstance(GetType());
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Component
	{
		private Color m_color = Color.white;

		public Color color { get { return m_color; } set { m_color = value; } }
	}

	public class Image : Graphic
	{
		private float m_fillAmount = 1;

		public Sprite sprite;

		public float fillAmount
		{
			get { return m_fillAmount; }
			set { m_fillAmount = Math.Max(0, Math.Min(1, value)); }
		}
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : Component
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent {}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> {}

		private float m_value;

		public SliderEvent onValueChanged = new SliderEvent();

		public float value
		{
			get { return m_value; }
			// Nothing clamps the value here, unlike Unity, which keeps it within minValue and
			// maxValue. The event fires only when the stored value changes.
			set
			{
				if (m_value == value)
					return;
				m_value = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;
		}

		private int m_value;

		public Text captionText;

		public List<OptionData> options = new List<OptionData>();

		/// <summary>
		/// Setting it shows the chosen option in captionText.
		/// </summary>
		public int value
		{
			get { return m_value; }
			// No event is raised here, whereas Unity's Dropdown fires onValueChanged when the
			// value changes.
			set
			{
				m_value = Math.Max(0, Math.Min(value, options.Count - 1));
				if (captionText != null && m_value < options.Count)
					captionText.text = options[m_value].text;
			}
		}

		public void AddOptions(List<string> list)
		{
			foreach (string s in list)
				options.Add(new OptionData { text = s });
		}
	}
}
