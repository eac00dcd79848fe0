/*
 * Shows three float values from DataManager as text, caching each so its label is rebuilt only
 * when the value changes. Start seeds all three caches and labels with 0 so they agree before the
 * first comparison.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomWidget : UnityEngine.MonoBehaviour
{
    public Text textCustomData1;
    private float m_customData1;

    public Text textCustomData2;
    private float m_customData2;

    public Text textCustomData3;
    private float m_customData3;

    private DataManager m_data;

    // Use this for initialization
    private void Start()
    {
        m_customData1 = 0;
        textCustomData1.text = "0";
        m_customData2 = 0;
        textCustomData2.text = "0";
        m_customData3 = 0;
        textCustomData3.text = "0";
        m_data = DataManager.Instance;
    }

    // Update is called once per frame
    private void Update()
    {
        // Floats are compared exactly, so any change at all, however small, rewrites the label.
        if (m_customData1 != m_data.CustomData1)
        {
            m_customData1 = m_data.CustomData1;
            // Joining with an empty string uses the float's default formatting, so 2.5 shows as
            // 2.5.
            textCustomData1.text = string.Empty + m_customData1;
        }

        if (m_customData2 != m_data.CustomData2)
        {
            m_customData2 = m_data.CustomData2;
            textCustomData2.text = string.Empty + m_customData2;
        }

        if (m_customData3 != m_data.CustomData3)
        {
            m_customData3 = m_data.CustomData3;
            textCustomData3.text = string.Empty + m_customData3;
        }
    }
}
