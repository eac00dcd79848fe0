/*
 * Shows DataManager.Frequence with one decimal and passes it to a CellSlider as a fraction of
 * 1450.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrequenceWidget : UnityEngine.MonoBehaviour
{
    public Text textFrequence;
    private float m_frequence;
    public CellSlider slider;

    private DataManager m_data;

    private const float MaxFreq = 1450;

    // Use this for initialization
    private void Start()
    {
        // Seeded with -1 so the first frame redraws unless the frequency is exactly -1.
        m_frequence = -1;
        textFrequence.text = "-1";

        m_data = DataManager.Instance;
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_frequence != m_data.Frequence)
        {
            m_frequence = m_data.Frequence;
            textFrequence.text = m_frequence.ToString("F1");

            // 725 gives 0.5; values above 1450 are clamped to 1 by the slider's setter.
            slider.Value = m_frequence / MaxFreq;
        }

    }
}
