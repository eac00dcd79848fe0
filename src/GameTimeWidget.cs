/*
 * Shows the game countdown as minutes and seconds and switches between red and blue images by
 * team. Update watches DataManager's countdown and team id and redraws only on change; a team id
 * of 0 is ignored. The cached team starts as RED without calling SetTeamColor, so the images keep
 * their scene state until a blue id arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimeWidget : UnityEngine.MonoBehaviour
{
    public Image imgBlue;
    public Image imgRed;

    public Text textTime;
    private DataManager m_data;

    private int m_seconds;

    private byte m_teamID;

    // Use this for initialization
    private void Start()
    {
        m_teamID = TeamID.RED;
        m_seconds = 0;
        textTime.text = "0:00";
        m_data = DataManager.Instance;
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_seconds != m_data.GameCountDownTime)
        {
            m_seconds = m_data.GameCountDownTime;
            SetTime(m_seconds);
        }

        if (m_data.TeamID != 0)
        {
            if (m_teamID != m_data.TeamID)
            {
                m_teamID = m_data.TeamID;
                if (m_teamID == TeamID.RED)
                {
                    SetTeamColor("red");
                }
                else if (m_teamID == TeamID.BLUE)
                {
                    SetTeamColor("blue");
                }
            }
        }
    }

    public void SetTime(int seconds)
    {
        m_seconds = seconds;
        // Integer division and remainder split the seconds: 125 shows as 2:05.
        textTime.text = string.Format("{0}:{1:D2}", seconds / 60, seconds % 60);
    }

    public void SetTeamColor(string strColor)
    {
        // Any string other than blue shows the red image.
        if (strColor == "blue")
        {
            imgBlue.gameObject.SetActive(true);
            imgRed.gameObject.SetActive(false);
        }
        else
        {
            imgBlue.gameObject.SetActive(false);
            imgRed.gameObject.SetActive(true);
        }
    }
}
