/*
 * Lets the user pick a webcam and start or stop capture through VideoPanel. OnEnable refills the
 * dropdown with the current device names, and the button asks VideoPanel to start or stop. Update
 * reflects VideoPanel.IsPlaying onto the dropdown lock, the signal colour and the button label,
 * but only when it changes.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class VideoCaptureWidget : MonoBehaviour
{
    public Dropdown dropdown;

    public Button btnStart;

    public Image imgSig;

    public VideoPanel videoPanel;

    bool m_bPlaying = false;

    // Use this for initialization
    void Start()
    {
        btnStart.onClick.AddListener(OnBtnClick_Start);
    }

    void OnEnable()
    {
        // The list is rebuilt on every enable, so cameras attached since then appear. With no
        // devices, the list and the caption stay empty.
        dropdown.options.Clear();
        dropdown.captionText.text = string.Empty;

        WebCamDevice[] devices = WebCamTexture.devices;
        if (devices != null && devices.Length > 0)
        {
            for (int i = 0; i < devices.Length; ++i)
            {
                List<string> list = new List<string>();
                list.Add(devices[i].name);
                dropdown.AddOptions(list);
            }

            dropdown.value = 0;
            dropdown.captionText.text = dropdown.options[0].text;
        }
    }

    void OnBtnClick_Start()
    {
        // m_bPlaying is copied from VideoPanel only in Update, so a click before the next Update
        // acts on the state from the last frame.
        if (!m_bPlaying)
        {
            // The caption text, not the dropdown index, names the device to open.
            videoPanel.StartCapture(dropdown.captionText.text);
        }
        else
        {
            videoPanel.StopCapture();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bPlaying != videoPanel.IsPlaying)
        {
            m_bPlaying = videoPanel.IsPlaying;
            Text text = btnStart.transform.Find("Text").GetComponent<Text>();

            if (m_bPlaying)
            {
                dropdown.interactable = false;
                imgSig.color = Color.green;
                text.text = "Close";
            }
            else
            {
                dropdown.interactable = true;
                imgSig.color = Color.white;
                text.text = "Open";
            }
        }
    }
}
