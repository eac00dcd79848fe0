/*
 * Mirrors the countdown seconds held in DataManager as minutes:seconds text, polling every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightTimeWidget : MonoBehaviour
{
    public Text textTime;
    private DataManager m_data;
    private int m_gameTime;

    void Start()
    {
        m_gameTime = 0;
        textTime.text = "0:00";
        m_data = DataManager.Instance;
    }

    void Update()
    {
        // Reformats only when the value changes; 125 shows as "2:05".
        if(m_gameTime != m_data.GameCountDownTime)
        {
            m_gameTime = m_data.GameCountDownTime;
            textTime.text = string.Format("{0}:{1:D2}", m_gameTime / 60, m_gameTime % 60);
        }
    }
}
