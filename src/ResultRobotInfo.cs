/*
 * One robot row on the result screen: the panel sets RobotID and then robotType right after
 * creating it, which picks the head sprite. Start then looks up the robot's maximum and final HP
 * and its name, and Update grows the HP bar toward current / max in about 200 steps, like the
 * panel's base bars.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultRobotInfo : MonoBehaviour
{

	public byte RobotID;
	private byte m_robotType;

	private float hpTimer = 0;
	private int m_currentHP;
	public int MAX_hp;

	private ResultPanel m_panel;

	public byte robotType
	{
		get { return m_robotType; }
		// The sprite is refreshed on every assignment, even when the type is unchanged.
		set
		{
			if (m_robotType != value)
			{
				m_robotType = value;
			}
			SetRobotType_Internal((RobotType)m_robotType);
		}
	}

	void SetRobotType_Internal(RobotType type)
	{
		switch (type)
		{
			case RobotType.HERO:
				// IDs 1–5 take red sprites and any other ID takes blue; types without a case, such
				// as BASE, leave imgHead as it is.
				if (RobotID >= 1 && RobotID <= 5)
				{
					imgHead.sprite = m_panel.prefabImgRedHero.GetComponent<Image>().sprite;
				}
				else
				{
					imgHead.sprite = m_panel.prefabImgBlueHero.GetComponent<Image>().sprite;
				}
				break;
			case RobotType.INFANTRY:
				if (RobotID >= 1 && RobotID <= 5)
				{
					imgHead.sprite = m_panel.prefabImgRedInfantry.GetComponent<Image>().sprite;
				}
				else
				{
					imgHead.sprite = m_panel.prefabImgBlueInfantry.GetComponent<Image>().sprite;
				}
				break;
			case RobotType.SAPPER:
				if (RobotID >= 1 && RobotID <= 5)
				{
					imgHead.sprite = m_panel.prefabImgRedSapper.GetComponent<Image>().sprite;
				}
				else
				{
					imgHead.sprite = m_panel.prefabImgBlueSapper.GetComponent<Image>().sprite;
				}
				break;
			default:
				break;
		}
	}

	void Awake()
	{
		// Expects the row's parent grid to sit directly under the ResultPanel object.
		m_panel = transform.parent.parent.GetComponent<ResultPanel>();
	}

	// Use this for initialization
	void Start()
	{
		sliderHP.fillAmount = 0;
		m_data = ResultData.instance;

		//获取机器人的总血量
		switch (m_robotType)
		{
			case (byte)RobotType.HERO:
				MAX_hp = DataManager.MAX_HP_HERO;
				break;
			case (byte)RobotType.INFANTRY:
			// Sappers share the infantry maximum; other types keep the Inspector value of MAX_hp.
			case (byte)RobotType.SAPPER:
				MAX_hp = DataManager.MAX_HP_INFANTRY;
				break;
			default:
				break;
		}

		m_currentHP = m_data.RobotsHP[RobotID];

		//设置机器人的名字
		if (m_robotType != (byte)RobotType.BASE)
		{
			if (RobotID >= 1 && RobotID <= 5)
			{
				textName.text = "Red" + RobotID;
			}
			if (RobotID >= 6 && RobotID <= 10)
			{
				// IDs 6–10 are shown as Blue1–Blue5, e.g. 7 becomes Blue2.
				textName.text = "Blue" + (RobotID - 5);
			}
		}



	}

	// 血量变化
	public void MoveHpToTarget(float hp, int MaxHp)
	{
		if (sliderHP.fillAmount < (float)m_currentHP / MaxHp)
		{
			sliderHP.fillAmount += hp / MaxHp;
			hpTimer = 0;
		}

	}

	// Update is called once per frame
	void Update()
	{
		hpTimer += Time.deltaTime;
		if (hpTimer >= 0.01)
		{
			MoveHpToTarget(m_currentHP / 200.0f, MAX_hp);
		}
	}
	public Image imgHead;
	public Text textName;
	string m_robotName;
	private int m_hp;
	public Image sliderHP;
	public Text textHP;
	ResultData m_data;
}
