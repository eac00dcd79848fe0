/*
 * Mirrors three connection states as connect or disconnect sprites: login status from DataManager,
 * the serial port from SerialPortManager and playback from VideoPanel. Each frame it compares each
 * source with a cached copy and swaps a sprite only when that value changes. Both sprites come
 * from the Image component of the two prefabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConnectStatusWidget : UnityEngine.MonoBehaviour
{
    public VideoPanel videoPanel;
    public Image imgLoginSig;
    public Image imgPortSig;
    public Image imgVideoSig;
    public GameObject prefabImgConnect;
    public GameObject prefabImgDisconnect;

    /// <summary>
    /// These caches start at 0 and false, so a source that starts at that value causes no swap and
    /// its image keeps the scene sprite until the value changes.
    /// </summary>
    private int m_LoginStatus;
    private bool m_bPort;
    private bool m_bVideo;

    private DataManager m_data;
    private SerialPortManager m_portMgr;

    // Use this for initialization
    private void Start()
    {
        m_data = DataManager.Instance;
        m_portMgr = SerialPortManager.Instance;
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_LoginStatus != m_data.LoginStatus)
        {
            m_LoginStatus = m_data.LoginStatus;

            // Login statuses other than NORMAL and LOGINED update the cache but leave the sprite
            // as it was.
            if (m_LoginStatus == DataManager.LOGIN_STATUS_NORMAL)
            {
                imgLoginSig.sprite = prefabImgDisconnect.GetComponent<Image>().sprite;
            }
            else if (m_LoginStatus == DataManager.LOGIN_STATUS_LOGINED)
            {
                imgLoginSig.sprite = prefabImgConnect.GetComponent<Image>().sprite;
            }
        }

        if (m_bPort != m_portMgr.IsConnected)
        {
            m_bPort = m_portMgr.IsConnected;
            if (m_bPort)
            {
                imgPortSig.sprite = prefabImgConnect.GetComponent<Image>().sprite;
            }
            else
            {
                imgPortSig.sprite = prefabImgDisconnect.GetComponent<Image>().sprite;
            }
        }

        if (m_bVideo != videoPanel.IsPlaying)
        {
            m_bVideo = videoPanel.IsPlaying;
            if (m_bVideo)
            {
                imgVideoSig.sprite = prefabImgConnect.GetComponent<Image>().sprite;
            }
            else
            {
                imgVideoSig.sprite = prefabImgDisconnect.GetComponent<Image>().sprite;
            }

        }
    }
}
