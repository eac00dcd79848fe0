/*
 * Keeps minimap icons for robots 1-10 and hides the enemy team's icons while the spirit flag is
 * off. Update creates an icon for each live robot that lacks one, and turns a raised WarningSignal
 * into spirit off plus a restart of timer. When timer ends, OnSpiritReward turns spirit on and, if
 * a destroy time is set, starts timerDestroy. When timerDestroy ends, it turns spirit off and
 * restarts timer, which repeats the cycle. Every SpiritEnable assignment also adds or removes the
 * spirit buff.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MapPlayerManager : MonoBehaviour
{
    public GameObject prefabPlayer;

    private GameObject[] players;    //10个机器人
    
    public Sprite spRedPlayer;
    public Sprite spBluePlayer;
    public Sprite spDead;
    public Sprite spRedTextFrame;
    public Sprite spBlueTextFrame;
    public Sprite spDeadTextFrame;

    private DataManager m_data;
    private int[] m_robotsHP;

    private bool m_SpiritEnable;
    private bool m_WarningSignal;
    public BattlePanel m_BattblePanel;
    public UnityTimer timer;
    public UnityTimer timerDestroy;
    private float m_DestroyTime;

    private static MapPlayerManager instance = null;
    public static MapPlayerManager Instance { get { return instance; } }

    public bool WarningSignal
    {
        get
        {
            return m_WarningSignal;
        }

        set
        {
            m_WarningSignal = value;
        }
    }

    // Use this for initialization
    void Awake()
    {
        // Set in Awake, which runs for the scene's live component alone, before any Start reads it.
        instance = this;
        m_WarningSignal = false;
        m_SpiritEnable = true;
        m_DestroyTime = 0;
        // Size 11 lets robot IDs 1-10 index the array directly; slot 0 is never used. It exists
        // before any Start, as BattleState's Start already hides or shows the icons.
        players = new GameObject[11];
    }

    void Start()
    {
        m_data = DataManager.Instance;
        m_robotsHP = m_data.RobotsHP;
    }

    void DemoInStart()
    {
        SetSpiritTime(5);
        SetDestroyTime(3);
    }
    void DemoInUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            WarningSignal = true;
        }

        if (Input.GetMouseButtonDown(1))
        {
            SetSpiritTime(0);
            SetDestroyTime(0);
        }

        if (Input.GetMouseButtonDown(2))
        {
            SetSpiritTime(2);
            SetDestroyTime(0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 1; i <= 10; i++)
        {
            //如果不存在robot并且robot存活了：实例化，否则什么也不做
            if ((players[i] == null) && (m_robotsHP[i] > 0))
            {
                // A destroyed icon compares equal to null, so a robot whose icon was removed after
                // death gets a new one once its HP is above zero.
                players[i] = Instantiate(prefabPlayer, transform, false);
                players[i].GetComponent<MapPlayer>().RobotID = (byte)i;

                // SetViewVisible only touches icons that already exist, so an icon created while
                // spirit is off has to be hidden here.
                if (SpiritEnable == false)      // 支援不可用，处于干扰状态
                {
                    if (DataManager.Instance.TeamID == TeamID.RED)
                    {
                        if (i > 5)      // 敌方
                        {
                            players[i].SetActive(false);    //隐藏
                        }
                    }
                    else if (DataManager.Instance.TeamID == TeamID.BLUE)
                    {
                        if (i < 6)      // 敌方
                        {
                            players[i].SetActive(false);    //隐藏
                        }
                    }
                }
            }
        }

        // timer must already exist, set in the Inspector or by SetSpiritTime, before a warning is
        // raised.
        if (WarningSignal)
        {
            WarningSignal = false;
            SpiritEnable = false;

            timer.Reset();
            timer.Start();
            // Killing timerDestroy keeps a pending OnSpiritDestroy from running during the new
            // interference period.
            if (timerDestroy != null)
            {
                timerDestroy.Kill();    // 如果仍然侦测到了雷达决毁坏，则计时器一同复位
            }
        }
    }

    //另外一方支援时间与被扰乱时间
    public void SetSpiritTime(float t_during)
    {
        SpiritEnable = false;
        // Only one spirit timer runs: the old one is killed before a new one, built from t_during,
        // is set to call OnSpiritReward.
        if (timer != null)
        {
            timer.Kill();
        }
        timer = new UnityTimer(t_during, false, OnSpiritReward, null);
        timer.Start();
    }

    // 被毁坏后可以坚持的时间
    public void SetDestroyTime(float t_during)
    {
        // Zero means OnSpiritReward starts no follow-up timer; 3, for example, hides enemy icons
        // again 3 seconds after they reappear.
        m_DestroyTime = t_during;
    }

    //另外一方支援时间与被扰乱时间的结束事件
    public void OnSpiritReward(System.Object _obj)
    {
        SpiritEnable = true;
        if (timerDestroy != null)
        {
            timerDestroy.Kill();    // 如果计时未结束就被再次干扰，在则复位，重新计时
        }

        if (m_DestroyTime != 0) // 如果失效后继续计时
        {
            timerDestroy = new UnityTimer(m_DestroyTime, false, OnSpiritDestroy, null);
            timerDestroy.Start();
        }
    }

    // 判断雷达是否被干扰，如果失效后继续计时的时间结束事件
    public void OnSpiritDestroy(System.Object _object)
    {
        SpiritEnable = false;

        // Restarting timer leads back to OnSpiritReward, so with a nonzero destroy time the
        // visibility keeps alternating.
        timer.Reset();
        timer.Start();
    }
    //干扰或者激活雷达
    public void SetViewVisible(bool bVisible)
    {
        if (bVisible)
        {
            // The spirit buff is shown while enemy icons are visible and removed while they are
            // hidden.
            m_BattblePanel.buffWidget.AddBuff(DataManager.BUFFID_SPIRIT_BONUS, "");
        }
        else
        {
            m_BattblePanel.buffWidget.RemoveBuff(DataManager.BUFFID_SPIRIT_BONUS);
        }
        
        // Red hides or shows IDs 6-10 and blue IDs 1-5; with any other team, only the buff
        // changes.
        if (DataManager.Instance.TeamID == TeamID.RED) // 我方 蓝色信号
        {
            for (int i = 6; i <= 10; i++)   //蓝色信号干扰
            {
                if (players.Length > 0 && players[i] != null)
                {
                    players[i].SetActive(bVisible);
                }
            }
        }
        else if (DataManager.Instance.TeamID == TeamID.BLUE) // 敌方    红色信号
        {
            for (int i = 1; i <= 5; i++)    //红色信号干扰
            {
                if (players.Length > 0 && players[i] != null)
                {
                    players[i].SetActive(bVisible);
                }
            }
        }
    }

    //雷达开关标记，每当一方被干扰的时间则对方在对应区域通过SetViewVisible(true)开启敌方信号源
    //设置该字段时调用SetViewVisible
    public bool SpiritEnable
    {
        get
        {
            return m_SpiritEnable;
        }
        set
        {
            m_SpiritEnable = value;
            // The setter always calls SetViewVisible, even when the value does not change.
            SetViewVisible(m_SpiritEnable);
        }
    }
}
