/*
 * Moves one robot's icon on the minimap. MapPlayerManager instantiates the icon and sets RobotID,
 * which picks the team sprites and a base start position. Update then scales the robot's field
 * position onto the map while it has HP. On death, it shows the dead sprites and destroys the
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPlayer : MonoBehaviour
{
    public Image m_imgIcon;
    public Image m_imgTextFrame;
    public Text m_textID;

    RectTransform selfTrans;
    MapPlayerManager mapPlayerMgr;
    RectTransform mapTrans;
    DataManager m_data;
    int[] m_RobotsHP;
    Vector3[] m_RobotsPos;

    //记录上一次的位置
    Vector2 m_savePos;

    bool m_alive;   //判断是否活着

    byte m_robotID;
    public byte RobotID
    {
        get
        {
            return m_robotID;
        }
        set
        {
            SetRobotID(value);
        }
    }

    /// <summary>
    /// Awake runs inside Instantiate, so the parent manager and RectTransform are found before the
    /// manager sets RobotID.
    /// </summary>
    void Awake()
    {
        m_alive = true;
        m_robotID = 0;
        m_savePos = new Vector2();

        m_data = DataManager.Instance;
        m_RobotsHP = m_data.RobotsHP;
        m_RobotsPos = m_data.RobotsPosition;
        mapPlayerMgr = GetComponentInParent<MapPlayerManager>();
        selfTrans = GetComponent<RectTransform>();
        //m_RobotsPos[id].x / 28.0f 表示米为单位计算的坐标
        //mapTrans.sizeDelta获得小地图的大小
        mapTrans = mapPlayerMgr.GetComponent<RectTransform>();
        
    }

    void SetRobotID(byte _id)
    {
        m_robotID = _id;
        // IDs 1-5 are red and 6-10 blue, labelled from 1; for example, 7 shows "B2". Other IDs
        // only store the value.
        if (m_robotID >= 1 && m_robotID <= 5)
        {
            m_imgIcon.sprite = mapPlayerMgr.spRedPlayer;
            m_imgTextFrame.sprite = mapPlayerMgr.spRedTextFrame;
            m_textID.text = "R" + m_robotID.ToString();
            selfTrans.anchoredPosition = new Vector2(33, 33);   //左下角-基地位置
        }
        else if (m_robotID >= 6 && m_robotID <= 10)
        {
            m_imgIcon.sprite = mapPlayerMgr.spBluePlayer;
            m_imgTextFrame.sprite = mapPlayerMgr.spBlueTextFrame;
            m_textID.text = "B" + (m_robotID - 5).ToString();
            selfTrans.anchoredPosition = new Vector2(313, 150);   //右上角-基地位置
        }

    }

    void SetRobotDead()
    {
        m_imgIcon.sprite = mapPlayerMgr.spDead;
        m_imgTextFrame.sprite = mapPlayerMgr.spDeadTextFrame;
        Destroy(this.gameObject, 2.0f);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_RobotsHP[m_robotID] > 0)
        {
            if (m_RobotsPos[m_robotID].x != m_savePos.x ||
            m_RobotsPos[m_robotID].y != m_savePos.y)
            {
                m_savePos.x = m_RobotsPos[m_robotID].x;
                m_savePos.y = m_RobotsPos[m_robotID].y;
                // The field is 28 by 15, so (14, 7.5) on a 336 by 180 map lands at (168, 90).
                // Until the position moves off (0, 0), the base position set in SetRobotID is
                // kept.
                Vector2 fieldSize = new Vector2(28, 15);

                Vector2 worldSize = mapTrans.sizeDelta;
                Vector2 UIPos = new Vector2(m_savePos.x / fieldSize.x * worldSize.x , m_savePos.y / fieldSize.y * worldSize.y);
                selfTrans.anchoredPosition = UIPos;
            }
        }
        else
        {
            // m_alive makes death handling run once. The icon is destroyed 2 seconds later, which
            // lets the manager create a new icon if the robot's HP rises again.
            if (m_RobotsHP[m_robotID] <= 0 && m_alive == true)
            {
                m_alive = false;
                SetRobotDead();
            }
        }
    }
}
