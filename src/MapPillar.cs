/*
 * Drives one rotating map marker for a pillar, styled from the pillar's status in DataManager.
 * Each frame the marker turns. Only when the status changes does it swap sprite and colour, post a
 * coloured UI_SHOW_MESSAGE through the main loop, and start or stop its transition. When the local
 * team captures the pillar, it also adds the shield buff through the parent MapPillarManager's
 * buff widget.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPillar : MonoBehaviour
{
    public int pillarID;

    private DataManager m_data;
    private int[] pillarStatus;     // 6个机关的状态

    private MapPillarManager pillarMgr;
    private Image selfImage;

    private TransitionalObject selfTrans;

    private int m_curStatus;
    // Use this for initialization
    void Start()
    {
        // Starting at -1, which matches no status, makes the first Update always apply the current
        // status.
        m_curStatus = -1;
        m_data = DataManager.Instance;
        pillarStatus = m_data.PillarStatus;
        pillarMgr = GetComponentInParent<MapPillarManager>();
        selfImage = GetComponent<Image>();
        selfTrans = GetComponent<TransitionalObject>();
    }

    // Update is called once per frame
    void Update()
    {
        // Turns 60 degrees per second around Z, whatever the status.
        transform.Rotate(new Vector3(0, 0, 60 * Time.deltaTime));
        if (m_curStatus != pillarStatus[pillarID])
        {
            m_curStatus = pillarStatus[pillarID];
            // Statuses 0 to 5 follow the case comments; any other value hides the marker, as
            // status 0 does.
            switch (m_curStatus)
            {
                case 0:     // 不可激活-中立
                    selfImage.color = Color.clear;
                    selfImage.sprite = pillarMgr.spGreen;
                    break;
                case 1:     // 可激活-中立
                    selfImage.color = Color.white;
                    selfImage.sprite = pillarMgr.spGreen;
                    {
                        string msg = string.Format("{0}号机关立柱可激活", pillarID);
                        ThreadPool.MainLoop.SendMessage(MsgID.UI_SHOW_MESSAGE, new object[] { msg, MessageWidget.COLOR_WHITE });
                    }
                    break;
                case 2:     // 我方激活中
                    selfImage.color = Color.white;
                    selfImage.sprite = pillarMgr.spGreen;
                    // Statuses 2 and 3 play the transition; every other status stops it and jumps
                    // back to its start below.
                    selfTrans.TriggerTransition();
                    break;
                case 3:     // 对方激活中
                    selfImage.color = Color.white;
                    selfImage.sprite = pillarMgr.spGreen;
                    selfTrans.TriggerTransition();
                    break;
                case 4:     // 红方占领
                    selfImage.color = Color.white;
                    selfImage.sprite = pillarMgr.spRed;
                    // A red client's own capture adds the shield buff and a green message; other
                    // teams get a red message.
                    if (m_data.TeamID == TeamID.RED)
                    {
                        AddShieldBuff();
                        {
                            string msg = string.Format("我方占领{0}号机关立柱", pillarID);
                            ThreadPool.MainLoop.SendMessage(MsgID.UI_SHOW_MESSAGE, new object[] { msg, MessageWidget.COLOR_GREEN });
                        }
                    }
                    else
                    {
                        string msg = string.Format("敌方占领{0}号机关立柱", pillarID);
                        ThreadPool.MainLoop.SendMessage(MsgID.UI_SHOW_MESSAGE, new object[] { msg, MessageWidget.COLOR_RED });
                    }
                    break;
                case 5:     // 蓝方占领
                    selfImage.color = Color.white;
                    selfImage.sprite = pillarMgr.spBlue;
                    // Any team other than RED is treated as blue here, so it gets the buff and the
                    // green message.
                    if (m_data.TeamID == TeamID.RED)
                    {
                        string msg = string.Format("敌方占领{0}号机关立柱", pillarID);
                        ThreadPool.MainLoop.SendMessage(MsgID.UI_SHOW_MESSAGE, new object[] { msg, MessageWidget.COLOR_RED });
                    }
                    else
                    {
                        AddShieldBuff();
                        string msg = string.Format("我方占领{0}号机关立柱", pillarID);
                        ThreadPool.MainLoop.SendMessage(MsgID.UI_SHOW_MESSAGE, new object[] { msg, MessageWidget.COLOR_GREEN });
                    }
                    break;
                default:        // unknow
                    selfImage.color = Color.clear;
                    selfImage.sprite = pillarMgr.spGreen;
                    break;
            }

            if (m_curStatus != 2 && m_curStatus != 3) // 停止动画
            {
                selfTrans.Stop();
                selfTrans.JumpToStart();
            }
        }
    }

    /// <summary>
    /// Adds the shield buff with a percentage of 10 per pillar held by the other team, counted over
    /// all 6 pillars; for example, 2 enemy pillars give "20%".
    /// </summary>
    void AddShieldBuff()
    {
        int enemyStatus = -1;
        // Red counts status 4 (red captured) and any other team counts status 5 (blue captured),
        // so the count is of pillars held by the local team, including the one just captured.
        if (m_data.TeamID == TeamID.RED)
        {
            enemyStatus = 4;
        }
        else
        {
            enemyStatus = 5;
        }
        int num = 0;
        for (int i = 0; i < 6; i++)
        {
            if (m_data.PillarStatus[i] == enemyStatus)
            {
                num++;
            }
        }

        // For example, 3 matching pillars out of 6 give "30%".
        pillarMgr.buffWidget.AddBuff(DataManager.BUFFID_SHIELD, "" + (num * 10) + "%");
    }
}
