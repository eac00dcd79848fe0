/*
 * Shows one robot's HP bar and ID colour from DataManager, redrawn only when that robot's HP
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamateHeadHP : MonoBehaviour
{
    public Image hpslider;
    public Text textID;
    public int robotid;
    private int m_hp;
    private DataManager m_data;

    static Color ColorRed = new Color(1.0f, 0.4274f, 0.4274f, 1.0f);
    static Color ColorBlue = new Color(0.73725f, 0.78039f, 1.0f, 1.0f);


    // Use this for initialization
    void Start()
    {
        // Starting at 0 with a grey label and an empty bar matches a robot at 0 HP, which
        // therefore needs no redraw.
        m_hp = 0;
        textID.color = Color.gray;
        hpslider.fillAmount = (0.0f);
        m_data = DataManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_hp != m_data.RobotsHP[robotid])
        {
            m_hp = m_data.RobotsHP[robotid];

            int maxHP = 0;
            // Heroes use MAX_HP_HERO and every other type uses MAX_HP_INFANTRY; the fill is HP
            // over that maximum.
            RobotType type = (RobotType)m_data.RobotsType[robotid];
            if (type == RobotType.HERO)
            {
                maxHP = DataManager.MAX_HP_HERO;
            }
            else
            {
                maxHP = DataManager.MAX_HP_INFANTRY;
            }

            hpslider.fillAmount = ((float)m_hp / (float)maxHP);

            // Zero HP greys the label; otherwise IDs 1-5 are red and the rest blue.
            if (m_hp == 0)
            {
                textID.color = Color.gray;
            }
            else if (robotid >= 1 && robotid <= 5)
            {
                textID.color = ColorRed;
            }
            else
            {
                textID.color = ColorBlue;
            }
        }
    }
}
