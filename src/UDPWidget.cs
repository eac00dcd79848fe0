/*
 * Toggles UDP listening from one button. Each click posts a start or stop command to the network
 * loop, then flips the local flag, the signal colour and the button label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UDPWidget : MonoBehaviour
{
    public Button btnStartListen;

    public InputField inputMulticastAddr;
    public InputField inputListenPort;

    public Image imgSig;

    [HideInInspector]
    public bool m_listen;

    // Use this for initialization
    void Start()
    {
        m_listen = false;
        btnStartListen.onClick.AddListener(OnBtnClick_StartListen);
    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnBtnClick_StartListen()
    {
        // The flag flips as soon as the command is posted. The button therefore shows the
        // requested state, not a result reported back by the network loop.
        if (m_listen)
        {
            ThreadPool.NetLoop.PostMessage(MsgID.CMD_STOP_LISTEN_UDP);
            imgSig.color = Color.white;

            m_listen = !m_listen;
            btnStartListen.GetComponentInChildren<Text>().text = "StartListen";
        }
        else
        {
            ThreadPool.NetLoop.PostMessage(MsgID.CMD_START_LISTEN_UDP);
            imgSig.color = Color.green;

            m_listen = !m_listen;
            btnStartListen.GetComponentInChildren<Text>().text = "StopListen";
        }
    }
}
