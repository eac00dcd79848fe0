/*
 * Shows one base or robot entry in a tab panel: its head icon, its name, and an HP bar with text,
 * kept in step with DataManager by polling each frame. Start fixes the name from robotID. Update
 * copies a changed type and HP from DataManager, and a type change goes through the robotType
 * setter, which swaps the icon using sprites from the grandparent TabPanel. For bases, robotID 1
 * is red and 2 is blue; for robots, 1 to 5 are red and 6 to 10 are blue.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabRobotInfo : MonoBehaviour
{
    [HideInInspector]
    public byte robotID;
    private byte m_robotType;
    public byte robotType
    {
        get
        { return m_robotType;  }
        set
        {
            // Only a changed value triggers the icon and HP text refresh, so assigning the current
            // type again does nothing.
            if (m_robotType != value)
            {
                m_robotType = value;
                SetRobotType_Internal((RobotType)m_robotType);
            }
        }
    }

    private TabPanel m_panel;

    public Image imgHead;
    public Text textName;
    private string m_robotName;
    private int m_hp;
    public Image sliderHP;
    public Text textHP;

    private DataManager m_data;

    private void Awake()
    {
        // The TabPanel sits two levels up in the hierarchy; SetRobotType_Internal reads its prefab
        // sprites.
        m_panel = transform.parent.parent.GetComponent<TabPanel>();
    }

    // Use this for initialization
    void Start ()
    {
        sliderHP.fillAmount = 0;
        m_data = DataManager.Instance;
        
        // 基地的初始化
        if (m_robotType == (byte)RobotType.BASE)
        {
            // A base entry's type must be set through robotType before Start, because Update never
            // reads a base's type from DataManager.
            if (robotID == 1)
            {
                textName.text = "RedBase";
            }
            else if (robotID == 2)
            {
                textName.text = "BlueBase";
            }
        }
        else // 机器人的初始化
        {
            if (robotID >= 1 && robotID <= 5)
            {
                textName.text = "Red"  + robotID;
            }
            if (robotID >= 6 && robotID <= 10)
            {
                // Blue robots are numbered from 1 within their team, e.g. robotID 7 shows as
                // Blue2.
                textName.text = "Blue" + (robotID - 5);
            }
        }

	}

    void Update()
    {
        // 基地的更新
        if (m_robotType == (byte)RobotType.BASE)
        {
            // The text and bar are rewritten only when the polled HP differs from the cached m_hp.
            if (robotID == 1 && m_hp != m_data.RedBaseHP)
            {
                m_hp = m_data.RedBaseHP;
                // The cast keeps the ratio fractional, e.g. 750 against a max of 1500 gives 0.5
                // instead of integer 0.
                sliderHP.fillAmount = (float)m_hp / DataManager.MAX_HP_BASE;
                textHP.text = m_hp + "/" + DataManager.MAX_HP_BASE;
            }
            if (robotID == 2 && m_hp != m_data.BlueBaseHP)
            {
                m_hp = m_data.BlueBaseHP;
                sliderHP.fillAmount = (float)m_hp / DataManager.MAX_HP_BASE;
                textHP.text = m_hp + "/" + DataManager.MAX_HP_BASE;
            }
        }
        else // 机器人的更新
        {
            // The type check runs before the HP check, so the HP bar below uses the new type's
            // maximum.
            if (m_robotType != m_data.RobotsType[robotID])
            {
                robotType = m_data.RobotsType[robotID];
            }
            if (m_hp != m_data.RobotsHP[robotID])
            {
                m_hp = m_data.RobotsHP[robotID];
                // Types other than hero, infantry and sapper leave the bar and text unchanged.
                switch (m_robotType)
                {
                    case (byte)RobotType.HERO:
                        sliderHP.fillAmount = (float)m_hp / DataManager.MAX_HP_HERO;
                        textHP.text = m_hp + "/" + DataManager.MAX_HP_HERO;
                        break;
                    case (byte)RobotType.INFANTRY:
                        sliderHP.fillAmount = (float)m_hp / DataManager.MAX_HP_INFANTRY;
                        textHP.text = m_hp + "/" + DataManager.MAX_HP_INFANTRY;
                        break;
                    case (byte)RobotType.SAPPER:
                        sliderHP.fillAmount = (float)m_hp / DataManager.MAX_HP_SAPPER;
                        textHP.text = m_hp + "/" + DataManager.MAX_HP_SAPPER;
                        break;

                }
            }
        }
    }

    private void SetRobotType_Internal(RobotType type)
    {
        if (type == RobotType.BASE)
        {
            if (robotID == 1)
            {
                imgHead.sprite = m_panel.prefabImgRedBase.GetComponent<Image>().sprite;
            }
            else
            {
                imgHead.sprite = m_panel.prefabImgBlueBase.GetComponent<Image>().sprite;
            }
            // This sets only the HP text, using the current cached m_hp; the bar is left for
            // Update to redraw when HP changes.
            textHP.text = m_hp + "/10000";
            return;
        }

        switch (type)
        {
            case RobotType.HERO:
                if (robotID >= 1 && robotID <= 5)
                {
                    imgHead.sprite = m_panel.prefabImgRedHero.GetComponent<Image>().sprite;
                }
                else
                {
                    imgHead.sprite = m_panel.prefabImgBlueHero.GetComponent<Image>().sprite;
                }
                textHP.text = m_hp + "/5000";
                break;
            case RobotType.INFANTRY:
                if (robotID >= 1 && robotID <= 5)
                {
                    imgHead.sprite = m_panel.prefabImgRedInfantry.GetComponent<Image>().sprite;
                }
                else
                {
                    imgHead.sprite = m_panel.prefabImgBlueInfantry.GetComponent<Image>().sprite;
                }
                textHP.text = m_hp + "/1500";
                break;
            case RobotType.SAPPER:
                if (robotID >= 1 && robotID <= 5)
                {
                    imgHead.sprite = m_panel.prefabImgRedSapper.GetComponent<Image>().sprite;
                }
                else
                {
                    imgHead.sprite = m_panel.prefabImgBlueSapper.GetComponent<Image>().sprite;
                }
                textHP.text = m_hp + "/1500";
                break;

        }
    }
}
