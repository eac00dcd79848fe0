/*
 * Shows DataManager.Power with one decimal and fills the slider with its share of 96.67, so 48.3
 * gives about 0.5. It refreshes only when the value changes, and the starting -1 forces the first
 * refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerWidget : MonoBehaviour
{
    public Text textPower;
    private float m_power;

    private DataManager m_data;

    public CellSlider slider;

    private const float MaxPower = 96.67f;
    // Use this for initialization
    void Start()
    {
        m_power = -1.0f;
        textPower.text = "-1";
        m_data = DataManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_power != m_data.Power)
        {
            m_power = m_data.Power;
            textPower.text = m_power.ToString("F1");
            slider.Value = (m_power / MaxPower);
        }
    }
}
