/*
 * Warning popup that fades in on Start, starts fading out after 5 seconds and destroys itself at
 * 6, leaving about one second for the fade. SetTeamColor colours both texts red for TeamID.RED and
 * blue for any other team.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarningPanel : MonoBehaviour {

    private bool m_fadeout;
    private float m_time;
    private TransitionalObject transObj;

    public Text textWarning;
    public Text textLevel;

    public Color colorRed;
    public Color colorBlue;

	// Use this for initialization
	void Start () {
        transObj = GetComponent<TransitionalObject>();
        transObj.TriggerTransition();

        Destroy(gameObject, 6);
    }

    // Update is called once per frame
    void Update () {
        m_time += Time.deltaTime;
        if (!m_fadeout && m_time > 5)
        {
            transObj.TriggerFadeOut();
            // The flag makes the fade-out trigger only once.
            m_fadeout = true;
        }
    }

    public void SetTeamColor(int teamID)
    {
        if (teamID == TeamID.RED)    // 红队
        {
            textWarning.color = colorRed;
            textLevel.color = colorRed;
        }
        else                // 蓝队
        {
            textWarning.color = colorBlue;
            textLevel.color = colorBlue;
        }
    }
}
