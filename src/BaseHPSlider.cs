/*
 * Shows one base's HP as a fill bar: each frame it reads red or blue base HP from DataManager by
 * m_teamID and, on change, sets fillAmount to HP over MAX_HP_BASE.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseHPSlider : MonoBehaviour
{
	public Image hpslider;
	public byte m_teamID;
	private int m_hp;
	private DataManager m_data;

	void Start ()
	{
		m_hp = 0;
		hpslider.fillAmount = 0;
		m_data = DataManager.Instance;
	}

	void Update () {
		if (m_teamID == TeamID.RED && m_hp != m_data.RedBaseHP) {
			m_hp = m_data.RedBaseHP;
			hpslider.fillAmount = (float)m_hp / DataManager.MAX_HP_BASE;
		} else if (m_teamID == TeamID.BLUE && m_hp != m_data.BlueBaseHP) {
			m_hp = m_data.BlueBaseHP;
			hpslider.fillAmount = (float)m_hp / DataManager.MAX_HP_BASE;
		}
	}
}
