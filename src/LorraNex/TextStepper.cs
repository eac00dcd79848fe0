/*
 * Counts a sibling Text up from 0 to FinalValue over a set time once PlayStepper starts it; Update
 * does nothing until then.
 */
using UnityEngine;
using UnityEngine.UI;


namespace LorraNex {
	/// <summary>
	/// Counts the Text beside it from 0 up to FinalValue, as a whole number or as m:ss.
	/// </summary>
	public class TextStepper : MonoBehaviour {

		public enum ValueFormat { Normal, TimeFormat }

		public ValueFormat valueFormat;
		public float FinalValue;

		private Text m_text;
		private float m_duration;
		private float m_time;
		private bool m_playing;

		public void PlayStepper ( float duration )
		{
			m_text = GetComponent<Text>();
			m_duration = duration;
			m_time = 0;
			m_playing = true;
			ShowValue(0);
		}

		void Update ()
		{
			if (!m_playing)
				return;
			m_time += Time.deltaTime;
			if (m_time >= m_duration)
			{
				m_time = m_duration;
				m_playing = false;
			}
			// e.g. 1500 over 2 s reads 750 at 1 s; the last frame clamps to exactly 1500, and
			// duration 0 jumps straight there.
			ShowValue(m_duration > 0 ? FinalValue * m_time / m_duration : FinalValue);
		}

		void ShowValue ( float value )
		{
			int n = (int)value;
			if (valueFormat == ValueFormat.TimeFormat)
				m_text.text = string.Format("{0}:{1:D2}", n / 60, n % 60);
			else
				m_text.text = n.ToString();
		}
	}
}
