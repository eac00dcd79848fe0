/*
 * Sums one team's HP each frame and shows it as a number and a fill. RED reads robot slots 1 to 5
 * plus the red base, BLUE slots 6 to 10 plus the blue base. The maximum counts each slot as hero
 * or infantry HP by its robot type, plus the base maximum. Any other teamID leaves both sums at 0,
 * which matches the starting cache, so nothing is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalHPSlider : UnityEngine.MonoBehaviour
{
    public Image imgSlider;
    public Text textCurHP;

    private int m_curHP;
    public byte teamID;

    private DataManager m_data;

    // Use this for initialization
    private void Start()
    {
        m_data = DataManager.Instance;
        m_curHP = 0;
        imgSlider.fillAmount = 0;
        textCurHP.text = "0";
    }

    // Update is called once per frame
    private void Update()
    {
        int maxHP = 0;
        int nowHP = 0;
        if (teamID == TeamID.RED)
        {
            for (int i = 1; i <= 5; ++i)
            {
                if (m_data.RobotsType[i] != (byte)RobotType.HERO)
                {
                    maxHP += DataManager.MAX_HP_INFANTRY;
                }
                else
                {
                    maxHP += DataManager.MAX_HP_HERO;
                }
            }
            maxHP += DataManager.MAX_HP_BASE;

            for (int i = 1; i <= 5; ++i)
            {
                nowHP += m_data.RobotsHP[i];
            }
            nowHP += m_data.RedBaseHP;
        }
        else if (teamID == TeamID.BLUE)
        {
            for (int i = 6; i <= 10; ++i)
            {
                if (m_data.RobotsType[i] != (byte)RobotType.HERO)
                {
                    maxHP += DataManager.MAX_HP_INFANTRY;
                }
                else
                {
                    maxHP += DataManager.MAX_HP_HERO;
                }
            }
            maxHP += DataManager.MAX_HP_BASE;

            for (int i = 6; i <= 10; ++i)
            {
                nowHP += m_data.RobotsHP[i];
            }
            nowHP += m_data.BlueBaseHP;
        }

        // Only a change in total HP redraws; a change in robot types that alters the maximum alone
        // does not refresh the fill.
        if (m_curHP != nowHP)
        {
            m_curHP = nowHP;
            textCurHP.text = string.Empty + nowHP;

            // Truncated to whole percent and clamped to 0 to 100; 12 HP of 3000 gives 0, which is
            // raised to 1 so a team with HP left never looks empty.
            int per = (int)((float)nowHP / (float)maxHP * 100);
            if (per > 100)
            {
                per = 100;
            }
            if (per < 0)
            {
                per = 0;
            }
            if (nowHP > 0 && per == 0)
            {
                per = 1;
            }
            imgSlider.fillAmount = per / 100.0f;
        }
    }
}
