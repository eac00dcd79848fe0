/*
 * Wires test buttons to handlers that change DataManager values or call the battle panel's widgets
 * directly, so HP, power, game state, hit effects, buffs, warnings and messages can be triggered
 * by hand. Start fetches the DataManager instance and registers every listener, so no button does
 * anything before Start runs. The HP handlers clamp to the range 0 to MaxHP; the power handlers do
 * not clamp.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugWidget : UnityEngine.MonoBehaviour
{
    public BattlePanel battlePanel;

    private DataManager m_data;
    public Button btnAddBlood;
    public Button btnSubBlood;

    public Button btnHitUp;
    public Button btnHitLeft;
    public Button btnHitDown;
    public Button btnHitRight;

    public Button btnBuffBloodAirport;
    public Button btnBuffBloodRFID;
    public Button btnBuffBloodSapper;
    public Button btnBuffBullet;
    public Button btnBuffSpirit;
    public Button btnBuffShield;
    public Button btnBuffAttack;

    public Button btnAddPower;
    public Button btnSubPower;

    public Button btnEnemyGetAttack;
    public Button btnSelfGetAttack;

    public Button btnGameStateReady;
    public Button btnGameStateConfirmed;
    public Button btnWarningTest;
    public Button btnAddMessageTest;

    // Use this for initialization
    private void Start()
    {
        m_data = DataManager.Instance;
        btnAddBlood.onClick.AddListener(OnAddBlood);
        btnSubBlood.onClick.AddListener(OnSubBlood);

        btnHitUp.onClick.AddListener(OnHitUp);
        btnHitLeft.onClick.AddListener(OnHitLeft);
        btnHitDown.onClick.AddListener(OnHitDown);
        btnHitRight.onClick.AddListener(OnHitRight);

        btnBuffBloodAirport.onClick.AddListener(OnBloodAirport);
        btnBuffBloodRFID.onClick.AddListener(OnBloodRFID);
        btnBuffBloodSapper.onClick.AddListener(OnBloodSapper);
        btnBuffBullet.onClick.AddListener(OnBullet);
        btnBuffSpirit.onClick.AddListener(OnSpirit);
        btnBuffShield.onClick.AddListener(OnShield);
        btnBuffAttack.onClick.AddListener(OnAttack);

        btnAddPower.onClick.AddListener(OnAddPower);
        btnSubPower.onClick.AddListener(OnSubPower);

        btnEnemyGetAttack.onClick.AddListener(OnEnemyGetAttack);
        btnSelfGetAttack.onClick.AddListener(OnSelfGetAttack);

        btnGameStateReady.onClick.AddListener(OnGameStateReady);
        btnGameStateConfirmed.onClick.AddListener(OnGameStateConfirmed);
        btnWarningTest.onClick.AddListener(OnWarningTest);
        btnAddMessageTest.onClick.AddListener(OnAddMessageTest);
    }

    private void OnAddMessageTest()
    {
        // The integer overload excludes the upper bound, so index is 1, 2 or 3 and every case
        // below is reachable.
        int index = UnityEngine.Random.Range(1, 4);

        string content = string.Empty;
        // Our side's messages are green, the enemy's red and neutral ones white.
        int color = MessageWidget.COLOR_WHITE;
        switch (index)
        {
            case 1:
                content = "我方获得大符";
                color = MessageWidget.COLOR_GREEN;
                break;
            case 2:
                content = "敌方获得神符立柱";
                color = MessageWidget.COLOR_RED;
                break;
            case 3:
                content = "大神符可激活";
                color = MessageWidget.COLOR_WHITE;
                break;
        }

        battlePanel.msgWidget.AddMessage(content, color);
    }

    private void OnWarningTest()
    {
        // Parented to this widget's grandparent; sibling index 1 places it second, over the first
        // child and under every later one.
        GameObject go = Instantiate(battlePanel.prefabWarningLevel2, transform.parent.parent, false);
        go.transform.SetSiblingIndex(1);
    }

    /// <summary>
    /// Posts a fixed green message for our side.
    /// </summary>
    private void OnSelfGetAttack()
    {
        battlePanel.msgWidget.AddMessage("我方获得大符", MessageWidget.COLOR_GREEN);
    }

    private void OnAddBlood()
    {
        // Adds 100 and caps at MaxHP: 950 of 1000 becomes 1000.
        m_data.NowHP += 100;
        if (m_data.NowHP > m_data.MaxHP)
        {
            m_data.NowHP = m_data.MaxHP;
        }
    }

    private void OnSubBlood()
    {
        // Subtracts 100 and floors at 0: 50 becomes 0.
        m_data.NowHP -= 100;
        if (m_data.NowHP < 0)
        {
            m_data.NowHP = 0;
        }
    }

    private void OnHitUp()
    {
        // Direction codes follow HitHintWidget: 0 up, 1 left, 2 down, 3 right.
        battlePanel.hitHintWidget.PlayHitEffect(0);
    }

    private void OnHitLeft()
    {
        battlePanel.hitHintWidget.PlayHitEffect(1);
    }

    private void OnHitDown()
    {
        battlePanel.hitHintWidget.PlayHitEffect(2);
    }

    private void OnHitRight()
    {
        battlePanel.hitHintWidget.PlayHitEffect(3);
    }


    private void OnBloodAirport()
    {
        // No label is passed, so the icon text is empty; clicking again refreshes the existing
        // icon instead of adding one.
        battlePanel.buffWidget.AddBuff(DataManager.BUFFID_BLOOD_AIRPORT);
    }

    private void OnBloodRFID()
    {
        // RFID, sapper and bullet buffs expire by themselves; the others stay until removed
        // elsewhere.
        battlePanel.buffWidget.AddBuff(DataManager.BUFFID_BLOOD_RFID);
    }

    private void OnBloodSapper()
    {
        battlePanel.buffWidget.AddBuff(DataManager.BUFFID_BLOOD_SAPPER);
    }

    private void OnBullet()
    {
        battlePanel.buffWidget.AddBuff(DataManager.BUFFID_BULLET_BONUS);
    }

    private void OnSpirit()
    {
        battlePanel.buffWidget.AddBuff(DataManager.BUFFID_SPIRIT_BONUS);
    }

    private void OnShield()
    {
        battlePanel.buffWidget.AddBuff(DataManager.BUFFID_SHIELD);
    }

    private void OnAttack()
    {
        battlePanel.buffWidget.AddBuff(DataManager.BUFFID_BIG_RUNE);
    }

    private void OnAddPower()
    {
        // Changes power by 30 in either direction with no bounds check here.
        m_data.Power += 30;
    }

    private void OnSubPower()
    {
        m_data.Power -= 30;
    }

    private void OnEnemyGetAttack()
    {
        // Posts a fixed red message for the enemy side.
        battlePanel.msgWidget.AddMessage("敌方获得大符", MessageWidget.COLOR_RED);
        
    }

    private void OnGameStateReady()
    {
        // The Ready button sets READY and the Confirmed button sets CONFIRMED.
        m_data.GameProgressStatus = GAMESTATE.READY;
    }

    private void OnGameStateConfirmed()
    {
        m_data.GameProgressStatus = GAMESTATE.CONFIRMED;
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
