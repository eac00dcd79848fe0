/*
 * Builds the score tab. Start creates six robot entries per team from prefabs and gives each
 * TabRobotInfo an ID and a type. Update copies the red and blue scores into their texts only when
 * they change. Enabling or disabling the panel starts or stops the offline-modules text's
 * transition.
 */
using UnityEngine;
using UnityEngine.UI;


public class TabPanel : MonoBehaviour
{
    public Transform transGridRed;
    public Transform transGridBlue;

    public Text textRedName;
    public Text textBlueName;
    public Text textLeftScore;
    public Text textRightScore;

    public GameObject prefabRedItem;
    public GameObject prefabBlueItem;
    public Text textOfflineModules;

    public GameObject prefabImgRedBase;
    public GameObject prefabImgRedHero;
    public GameObject prefabImgRedSapper;
    public GameObject prefabImgRedInfantry;

    public GameObject prefabImgBlueBase;
    public GameObject prefabImgBlueHero;
    public GameObject prefabImgBlueSapper;
    public GameObject prefabImgBlueInfantry;

    DataManager m_data;

    /// <summary>
    /// The cached scores start at zero, so a score text is first written once that score differs
    /// from zero.
    /// </summary>
    int ScoreLeft;
    int ScoreRight;

    [HideInInspector]
    public GameObject[] redList;
    [HideInInspector]
    public GameObject[] blueList;

    // Use this for initialization
    void Start()
    {
        m_data = DataManager.Instance;

        redList = new GameObject[6];
        blueList = new GameObject[6];

        // Entry 0 is the red base with ID 1, and entries 1 to 5 are infantry using their index as
        // ID, so entry 3 gets ID 3.
        for (int i = 0; i < 6; ++i)
        {
            redList[i] = Instantiate(prefabRedItem, transGridRed, false);

            TabRobotInfo robotInfo = redList[i].GetComponent<TabRobotInfo>();

            if (i == 0)
            {
                robotInfo.robotID = 1;
                robotInfo.robotType = (byte)RobotType.BASE;
            }
            else
            {
                robotInfo.robotID = (byte)i;
                robotInfo.robotType = (byte)RobotType.INFANTRY;
            }
        }


        // Blue uses the same layout with base ID 2 and robot IDs shifted by 5: entry 1 gets 6 and
        // entry 5 gets 10.
        for (int i = 0; i < 6; ++i)
        {
            blueList[i] = Instantiate(prefabBlueItem, transGridBlue, false);

            TabRobotInfo robotInfo = blueList[i].GetComponent<TabRobotInfo>();

            if (i == 0)
            {
                robotInfo.robotID = 2;
                robotInfo.robotType = (byte)RobotType.BASE;
            }
            else
            {
                robotInfo.robotID = (byte)(i + 5);
                robotInfo.robotType = (byte)RobotType.INFANTRY;
            }
        }
    }

    void Update()
    {
        if (ScoreLeft != m_data.ScoreRed)
        {
            ScoreLeft = m_data.ScoreRed;
            // Concatenating with string.Empty turns the int into its decimal text.
            textLeftScore.text = string.Empty + ScoreLeft;
        }

        if (ScoreRight != m_data.ScoreBlue)
        {
            ScoreRight = m_data.ScoreBlue;
            textRightScore.text = string.Empty + ScoreRight;
        }
    }

    void OnEnable()
    {
        // On enable, the transition restarts only when some offline text is already shown;
        // OnDisable stops it unconditionally.
        if (textOfflineModules.text.Length != 0)
        {
            textOfflineModules.gameObject.GetComponent<TransitionalObject>().TriggerTransition();
        }
    }

    void OnDisable()
    {
        textOfflineModules.gameObject.GetComponent<TransitionalObject>().Stop();
    }
}
