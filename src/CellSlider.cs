/*
 * Shows a fraction from 0 to 1 as a row of child images, with lit cells opaque and the rest faint.
 * Value stores a clamped target. Update snaps the shown value up to a higher target at once but
 * lowers it toward a lower one at 1.6 per second, repainting the cells while it changes. Start
 * gathers the child Images in hierarchy order, so each child needs an Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellSlider : UnityEngine.MonoBehaviour
{
    private Image[] imgList;
    private float m_targetValue;
    public float Value
    {
        get
        {
            return m_targetValue;
        }
        set
        {
            // Out-of-range input is clamped: setting 1.3 stores 1, and -0.2 stores 0.
            m_targetValue = value;

            if (m_targetValue > 1)
            {
                m_targetValue = 1;
            }

            if (m_targetValue < 0)
            {
                m_targetValue = 0;
            }
        }
    }

    private Color m_colorTrans = new Color(1, 1, 1, 0.1f);
    private Color m_colorNormal = new Color(1, 1, 1, 1);
    /// <summary>
    /// Starts full while Start sets the target to 0, so the bar first drains from full to empty in
    /// about 0.625 seconds.
    /// </summary>
    private float m_value = 1.0f;

    // Use this for initialization
    private void Start()
    {
        imgList = new Image[transform.childCount];
        int i = 0;
        foreach (Transform item in transform)
        {
            imgList[i] = item.GetComponent<Image>();
            ++i;
        }

        for (int j = 0; j < imgList.Length; ++j)
        {
            imgList[j].color = m_colorNormal;
        }

        Value = 0;

    }

    // Update is called once per frame
    private void Update()
    {
        if (m_value < m_targetValue)
        {
            m_value = m_targetValue;
            if (m_value > m_targetValue)
            {
                m_value = m_targetValue;
            }
            ShowSliderProgress();
        }
        else if (m_value > m_targetValue)
        {
            // Falls at 1.6 per second and stops exactly on the target, never below it.
            m_value -= 1.6f * UnityEngine.Time.deltaTime;
            if (m_value < m_targetValue)
            {
                m_value = m_targetValue;
            }
            ShowSliderProgress();
        }
    }

    private void ShowSliderProgress()
    {
        // Truncates: with 10 cells and a value of 0.37, index is 3, so cells 0 to 2 are lit.
        int index = (int)(m_value * imgList.Length);
        for (int i = 0; i < index; ++i)
        {
            imgList[i].color = m_colorNormal;
        }
        for (int i = index; i < imgList.Length; ++i)
        {
            imgList[i].color = m_colorTrans;
        }
    }
}
