using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HP readout that plays subHPTrans only when HP drops.
/// </summary>
public class HPSlider : UnityEngine.MonoBehaviour
{
    public Text textMaxHP;
    public Text textNowHP;
    public Image imgNowHP;

    public Color colorRed;
    public Color colorBlue;

    public TransitionalObject subHPTrans;

    private DataManager m_data;

    //记录当前值
    private int m_maxHP = 5000;
    /// <summary>
    /// These seed values differ from real data, so the first frame always refreshes the texts. The
    /// HP seed is below any real HP, so that refresh plays no drop.
    /// </summary>
    private int m_nowHP = -1;

    private void Start()
    {
        m_data = DataManager.Instance;
    }

    private void Update()
    {
        bool bMaxChanged = false;
        if (m_data.MaxHP != m_maxHP)
        {
            m_maxHP = m_data.MaxHP;
            // D4 pads with zeros, so 800 shows as "0800".
            textMaxHP.text = "    /" + m_maxHP.ToString("D4");
            bMaxChanged = true;
        }

        // A new MaxHP refreshes the fill even when HP stays the same.
        if (m_nowHP != m_data.NowHP || bMaxChanged)
        {
            int oldHP = m_nowHP;
            m_nowHP = m_data.NowHP;
            textNowHP.text = string.Empty + m_nowHP.ToString("D4");

            if (m_nowHP < oldHP)
            {
                subHPTrans.TriggerTransition();
            }

            // A MaxHP of 0 shows a full bar instead of dividing by zero.
            if (m_data.MaxHP == 0)
            {
                imgNowHP.fillAmount = 1;
            }
            else
            {
                float fill = (float)m_data.NowHP / (float)m_data.MaxHP;
                imgNowHP.fillAmount = fill;
            }
        }
    }

    public void SetTeamColor(byte teamID)
    {
        if (teamID == TeamID.RED)//红队
        {
            imgNowHP.color = colorRed;
        }
        else
        {
            imgNowHP.color = colorBlue;
        }
    }
}
