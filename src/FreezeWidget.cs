/*
 * Shows a 5-to-1 freeze countdown: it starts on the fifth sprite and, when PrepareCountDownTime
 * changes to 1 through 5, shows sprite index time minus 1; other values keep the current sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreezeWidget : MonoBehaviour
{
	public Image imgCountDown;
	public GameObject[] prefabFreeze;

	private DataManager m_data;
	private int m_time;

	void Start ()
	{
		m_time = 5;
		imgCountDown.sprite = prefabFreeze [4].GetComponent<Image> ().sprite;
		m_data = DataManager.Instance;
	}

	void Update ()
	{
		if (m_time != m_data.PrepareCountDownTime) {
			m_time = m_data.PrepareCountDownTime;
			if (m_time >= 1 && m_time <= 5) {
				imgCountDown.sprite = prefabFreeze [m_time - 1].GetComponent<Image> ().sprite;
			}
		}
	}
}
