/*
 * Polls SerialPortManager every frame, and only when its connected flag flips does it update the
 * display. A new connection shows the current port name with a green signal; a lost one clears the
 * name and whitens the signal.
 */
using UnityEngine;
using UnityEngine.UI;


public class PortWidget : MonoBehaviour
{
    public Text textSerialPort;

    public Image imgSig;

    SerialPortManager m_portMgr;

    /// <summary>
    /// This starts false, so a port that is already open gets painted on the first frame.
    /// </summary>
    bool m_bOpen = false;

    // Use this for initialization
    void Start()
    {
        m_portMgr = SerialPortManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bOpen != m_portMgr.IsConnected)
        {
            m_bOpen = m_portMgr.IsConnected;
            if (m_bOpen)
            {
                imgSig.color = Color.green;
                textSerialPort.text = m_portMgr.CurPortName;
            }
            else
            {
                imgSig.color = Color.white;
                textSerialPort.text = string.Empty;
            }
        }
    }
}
