/*
 * Builds the end-of-match result screen from ResultData and DataManager. Start creates ten robot
 * rows, fills the texts through PutToUI and places team logos in five per-game slots, animating
 * the current winner's logo into its slot. Update then grows both base HP bars toward their final
 * fraction through MoveHpToTarget and refreshes the score texts when ResultData's scores change.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultPanel : MonoBehaviour
{
	public Transform transGridRed;
	public Transform transGridBlue;
	public Transform transGridLeftLogo;
	public Transform transGridRightLogo;
	public Transform Image1;
	public Transform Image2;
	public Transform Image3;
	public Transform Image4;
	public Transform Image5;
	public Text textRedSchoolName;
	public Text textBlueSchoolName;
	public Text textRedGameName;
	public Text textBlueGameName;
	public Text textWinerName;
	public Text textGameOrder;
	public Text textWinerDescription;
	public Text textLeftScore;
	public Text textRightScore;
	public Text textLeftBaseHp;
	public Text textRightBaseHp;
	public Image imgRedBaseHp;
	public Image imgBlueBaseHp;
	/// <summary>
	/// Seconds since the last bar step; a step is due once this reaches 0.01, and each step resets
	/// it.
	/// </summary>
	private float hpTimer = 0;


	public GameObject prefabLeftLogo;
	public GameObject prefabRightLogo;

	public GameObject prefabRedItem;
	public GameObject prefabBlueItem;

	public GameObject prefabImgRedBase;
	public GameObject prefabImgRedHero;
	public GameObject prefabImgRedSapper;
	public GameObject prefabImgRedInfantry;
	public GameObject prefabImgBlueBase;
	public GameObject prefabImgBlueHero;
	public GameObject prefabImgBlueSapper;
	public GameObject prefabImgBlueInfantry;

	private ResultData m_data;

	private int ScoreLeft;
	private int ScoreRight;

	/// <summary>
	/// Indexed by gameOrder - 1, so gameOrder runs 1 to 5.
	/// </summary>
	string[] OrderName = { "第一局", "第二局", "第三局", "第四局", "第五局" };

	/// <summary>
	/// Indexed directly by gameOverReason (0 to 8); index 0 is the error text.
	/// </summary>
	string[] WinReason = { "错误原因",
		"服务器端已做出裁判",//1
		"基地被摧毁",//2
		"比赛时间到，根据战车累计血量判定",
		"某一方队员全部阵亡",
		"比赛时间到，根据基地血量判定",//5
		"比赛时间到，根据队员存活率判定",
		"基地掉线时间过长",
		"占领第五个机关立柱判定胜负"
	};

	/// <summary>
	/// 将传进来的数据送往相应的UI元件上
	/// </summary>
	/// <param name="data"> ResultData </param>
	private void PutToUI(ResultData data)
	{
		textRedSchoolName.text = data.redSchoolName;
		textBlueSchoolName.text = data.blueSchoolName;
		textRedGameName.text = data.redName;
		textBlueGameName.text = data.blueName;

		textGameOrder.text = OrderName[data.gameOrder - 1];

		// 255 reads as a draw; values other than 255, RED and BLUE show "No Data".
		textWinerName.text = data.winner == 255 ? "平局" : data.winner == TeamID.RED ? "红方获胜" : data.winner == TeamID.BLUE ? "蓝方获胜" : "No Data";
		textWinerDescription.text = WinReason[data.gameOverReason];
		// One decimal plus a percent sign, e.g. 1500 of a 2000 maximum gives "75.0%".
		textLeftBaseHp.text = string.Format("{0:N1}{1}", (m_data.hpRedBase * 100f) / DataManager.MAX_HP_BASE, "%");
		textRightBaseHp.text = string.Format("{0:N1}{1}", (m_data.hpBlueBase * 100f) / DataManager.MAX_HP_BASE, "%");
	}

	// Use this for initialization
	void Start()
	{
		m_data = ResultData.Instance;


		//添加红方机器人
		redList = new GameObject[5];
		// Red rows take IDs 1–5 and blue rows 6–10; the ID also indexes DataManager.RobotsType.
		for (int i = 0; i < 5; i++)
		{
			redList[i] = GameObject.Instantiate(prefabRedItem, transGridRed, false);
			ResultRobotInfo item = redList[i].GetComponent<ResultRobotInfo>();
			// When the row prefab is active, Instantiate has already run its Awake, so its panel
			// link exists when this setter picks the sprite.
			item.RobotID = (byte)(i + 1);
			item.robotType = DataManager.Instance.RobotsType[item.RobotID];
		}

		//添加蓝方机器人
		blueList = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			blueList[i] = GameObject.Instantiate(prefabBlueItem, transGridBlue, false);
			ResultRobotInfo item = blueList[i].GetComponent<ResultRobotInfo>();
			item.RobotID = (byte)(i + 6);
			item.robotType = DataManager.Instance.RobotsType[item.RobotID];
		}

		PutToUI(m_data);

		imgRedBaseHp.fillAmount = 0;
		imgBlueBaseHp.fillAmount = 0;

		Transform[] imgTrans =
		{
			Image1,
			Image2,
			Image3,
			Image4,
			Image5
		};

		GameObject.Instantiate(prefabLeftLogo, transGridLeftLogo, false);
		GameObject.Instantiate(prefabRightLogo, transGridRightLogo, false);

		if (m_data.winner == TeamID.RED)
		{
			// Reparenting keeps the world position, so the anchoredPosition read next is the
			// logo's offset from the current game's slot.
			GameObject obj = GameObject.Instantiate(prefabLeftLogo, transGridLeftLogo, false);
			obj.transform.parent = imgTrans[m_data.gameOrder - 1];

			//获取基础坐标
			var startPoint = obj.GetComponent<RectTransform>().anchoredPosition;
			var script = obj.GetComponent<TransitionalObject>();
			var scriptTransition = script.transitions;
			// Transition 0 must be a MovingTransition or this cast throws; it moves the logo from
			// that offset to the slot's origin.
			var scriptMove = (TransitionalObjects.MovingTransition)scriptTransition[0];
			scriptMove.startPoint = startPoint;
			scriptMove.endPoint = new Vector3(0, 0, 0);

			obj.GetComponent<TransitionalObject>().TriggerTransition();
		}
		else if (m_data.winner == TeamID.BLUE)
		{
			GameObject obj = GameObject.Instantiate(prefabRightLogo, transGridRightLogo, false);
			obj.transform.parent = imgTrans[m_data.gameOrder - 1];

			//获取基础坐标
			var startPoint = obj.GetComponent<RectTransform>().anchoredPosition;
			var script = obj.GetComponent<TransitionalObject>();
			var scriptTransition = script.transitions;
			var scriptMove = (TransitionalObjects.MovingTransition)scriptTransition[0];
			scriptMove.startPoint = startPoint;
			scriptMove.endPoint = new Vector3(0, 0, 0);

			obj.GetComponent<TransitionalObject>().TriggerTransition();
		}
		else
		{
		}

		// Stops at the first 0 entry; each red or blue win gets a half-scale logo in that game's
		// slot, a draw gets none.
		for (int i = 0; i < 5; i++)
		{
			if (m_data.HistoryGameResInfo[i] == 0)
			{
				break;
			}
			if (m_data.HistoryGameResInfo[i] == TeamID.RED)
			{

				GameObject obj = GameObject.Instantiate(prefabLeftLogo, imgTrans[i], false);
				obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			}
			else if (m_data.HistoryGameResInfo[i] == TeamID.BLUE)
			{
				GameObject obj = GameObject.Instantiate(prefabRightLogo, imgTrans[i], false);
				obj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			}
			else if (m_data.HistoryGameResInfo[i] == TeamID.DRAW)
			{
			}
		}
	}

	/// <summary>
	/// Adds one step to each bar still below hp / MAX_HP_BASE, so a bar can pass its target by less
	/// than one step.
	/// </summary>
	public void MoveHpToTarget(float HPredbase, float HPbluebase)
	{
		if (imgRedBaseHp.fillAmount < (float)m_data.hpRedBase / DataManager.MAX_HP_BASE)
		{
			imgRedBaseHp.fillAmount += HPredbase / DataManager.MAX_HP_BASE;
			hpTimer = 0;
		}

		if (imgBlueBaseHp.fillAmount < (float)m_data.hpBlueBase / DataManager.MAX_HP_BASE)
		{
			imgBlueBaseHp.fillAmount += HPbluebase / DataManager.MAX_HP_BASE;
			hpTimer = 0;
		}
	}

	// Update is called once per frame
	void Update()
	{
		hpTimer += Time.deltaTime;
		if (hpTimer >= 0.01d)
		{
			// Each step is 1/200 of the final HP, so a bar fills in about 200 steps: with 1000 of
			// 2000, target 0.5, step 0.0025.
			MoveHpToTarget(m_data.hpRedBase / 200f, m_data.hpBlueBase / 200f);
		}


		// The text is rewritten only when the score changes.
		if (ScoreLeft != m_data.ScoreRed)
		{
			ScoreLeft = m_data.ScoreRed;
			textLeftScore.text = string.Empty + ScoreLeft;
		}

		if (ScoreRight != m_data.ScoreBlue)
		{
			ScoreRight = m_data.ScoreBlue;
			textRightScore.text = string.Empty + ScoreRight;
		}
	}


	[HideInInspector]
	public GameObject[] redList;
	[HideInInspector]
	public GameObject[] blueList;
}
