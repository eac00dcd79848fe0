/*
 * Shows a live capture-device feed in a RawImage and can restore the image's original texture.
 * Start saves that texture and opens the first webcam device whose lowercased name contains
 * "capture". Update assigns the camera texture each frame while it is playing and not paused.
 * StopCapture stops the camera, puts back the saved texture and destroys the camera texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPanel : MonoBehaviour {

    public RawImage rawImage;
    private Texture saveTexture;
    private WebCamTexture webTexture;
    private bool bPlaying;
    private bool bContinue;
    public bool IsPlaying { get { return bPlaying; } }


    // Use this for initialization
    void Start () {
        bPlaying = false;
        saveTexture = rawImage.texture;
        WebCamDevice[] devices = WebCamTexture.devices;
        if (devices!=null&&devices.Length>0)
        {
            for (int i=0;i<devices.Length;i++)
            {
                string name = devices[i].name.ToLower();
                if (name.Contains("capture"))
                {
                    StartCapture(devices[i].name);
                    break;
                }
            }
        }
	}

    public void Pause()
    {
        // Pause and Continue only gate the assignment in Update; the camera keeps running.
        bContinue = false;
    }

    public void Continue()
    {
        bContinue = true;
    }
	
	// Update is called once per frame
	void Update () {
        if (bPlaying&&bContinue)
        {
            rawImage.texture = webTexture;
        }
	}

    public void StartCapture(string deviceName)
    {
        // These are the requested width, height and frame rate.
        webTexture = new WebCamTexture(deviceName, 1920, 1080, 60);
        webTexture.Play();
        // A device that fails to open does not play.
        bPlaying = webTexture.isPlaying;
        bContinue = true;
    }

    public void StopCapture()
    {
        if (webTexture!=null&&webTexture.isPlaying)
        {
            webTexture.Stop();
        }
        rawImage.texture = saveTexture;
        // StartCapture makes a new texture, so this one is released.
        if (webTexture!=null)
        {
            Destroy(webTexture);
        }
        bPlaying = false;
        bContinue = false;
    }
}
