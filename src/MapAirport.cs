/*
 * Colors a map marker by one airport's entry in DataManager.AirportStatus, indexed by airportID.
 * Start keeps a reference to that array, so writes into it show here, and Update acts only when
 * the entry changes. AVAILABLE also posts a white UI message through ThreadPool.MainLoop naming
 * the red side for id 0 and blue otherwise. ACTIVATING starts the attached transition; every other
 * status stops it and rewinds it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapAirport : UnityEngine.MonoBehaviour
{
    public int airportID;
    public Color colorClear;
    public Color colorWait;
    public Color colorActive;

    private DataManager m_data;
    private int[] airportStatus;
    private int m_curStatus;

    private Image selfImage;
    private TransitionalObject selfTrans;

	// Use this for initialization
	void Start ()
    {
        // -1 makes the first Update apply whatever status is already stored.
        m_curStatus = -1;

        m_data = DataManager.Instance;
        airportStatus = m_data.AirportStatus;

        selfImage = GetComponent<Image>();
        selfTrans = GetComponent<TransitionalObject>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_curStatus != airportStatus[airportID])
        {
            m_curStatus = airportStatus[airportID];
            switch (m_curStatus)
            {
                case AIRPORTSTATUS.INACTIVE:
                    selfImage.color = colorClear;
                    break;

                case AIRPORTSTATUS.AVAILABLE:
                    selfImage.color = colorWait;
					string strHint = string.Empty;
					if(airportID == 0)//红队的神符机场
					{
						strHint = "红方神符立柱可激活";
					}
					else
					{
						strHint = "蓝方神符立柱可激活";
					}
					ThreadPool.MainLoop.SendMessage(MsgID.UI_SHOW_MESSAGE, new object[] { strHint, MessageWidget.COLOR_WHITE });
                    break;

                case AIRPORTSTATUS.ACTIVATING:
                    selfImage.color = colorWait;
                    selfTrans.TriggerTransition();
                    break;

                case AIRPORTSTATUS.ACHIEVED:
                    selfImage.color = colorActive;
                    break;

                default:
                    selfImage.color = colorClear;
                    break;
            }

            // Runs for every non-ACTIVATING status, the first frame included, so the transition
            // only plays while activating.
            if (m_curStatus != AIRPORTSTATUS.ACTIVATING)
            {
                selfTrans.Stop();
                selfTrans.JumpToStart();
            }
        }
	}
}
