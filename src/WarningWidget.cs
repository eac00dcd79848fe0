/*
 * Shows a warning banner. Start makes the text, the icon and four stripes transparent. Play then
 * sets the text and triggers this object's TransitionalObject to run the animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningWidget : MonoBehaviour
{
    public Text textWarning;
    public Image imgWarning;
    public Image imgStripe0;
    public Image imgStripe1;
    public Image imgStripe2;
    public Image imgStripe3;

    public void Play(string txt)
    {
        textWarning.text = txt;
        // Play needs a TransitionalObject on this object; it is looked up on every call.
        GetComponent<TransitionalObject>().TriggerTransition();
    }

    // Use this for initialization
    void Start()
    {
        // 隐藏字！
        Color s = textWarning.color;
        // Only alpha is cleared, so each element keeps its RGB colour.
        s.a = 0;
        textWarning.color = s;

        s = imgWarning.color;
        s.a = 0;
        imgWarning.color = s;
        
        s = imgStripe0.color;
        s.a = 0;
        imgStripe0.color = s;
        s = imgStripe1.color;
        s.a = 0;
        imgStripe1.color = s;
        s = imgStripe2.color;
        s.a = 0;
        imgStripe2.color = s;
        s = imgStripe3.color;
        s.a = 0;
        imgStripe3.color = s;
    }

    void Demo()
    {
        if (Input.GetMouseButton(0))
        {
            Play("Impact Warning");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
