/*
 * Shows DataManager.Speed with one decimal and fills the slider with its share of 30.21; starting
 * at -1 makes the first frame refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpeedWidget : MonoBehaviour
{
    public Text textBulletSpeed;
    private float m_bulletSpeed;

    private DataManager m_data;

    public CellSlider slider;

    private const float MaxSpeed = 30.21f;

    // Use this for initialization
    void Start()
    {
        m_bulletSpeed = -1.0f;
        textBulletSpeed.text = "-1";
        m_data = DataManager.Instance;
    }

    void Update()
    {
        // Only a changed value rewrites the text; 15.1, for example, fills about half the slider.
        if (m_bulletSpeed != m_data.Speed)
        {
            m_bulletSpeed = m_data.Speed;
            textBulletSpeed.text = m_bulletSpeed.ToString("F1");
            slider.Value = (m_bulletSpeed / MaxSpeed);
        }
    }
}
