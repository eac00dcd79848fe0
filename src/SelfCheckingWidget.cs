/*
 * Shows PrepareCountDownTime during self-check as minutes and seconds, rewriting only on change;
 * m_time starts at −1 to force the first write, so 45 shows 0:45.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelfCheckingWidget : MonoBehaviour
{
	private DataManager m_data;
	private Text textTime;
	private int m_time = -1;

	void Start ()
	{
		m_data = DataManager.Instance;
		textTime = this.transform.Find ("TextTime").GetComponent<Text> ();
	}

	void Update ()
	{
		if (m_time != m_data.PrepareCountDownTime) {
			m_time = m_data.PrepareCountDownTime;
			textTime.text = string.Format("{0}:{1:D2}", m_time / 60, m_time % 60);
		}
	}
}
