using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Combines both sides' AttackRuneStatus entries into one marker state with this priority: 2 if
/// either is 2, then 1 only if both are 1, then 3 if either is 3, otherwise 0.
/// </summary>
public class MapAttackRune : UnityEngine.MonoBehaviour
{
    public Image imgFrame;
    public Image imgAttack;
    public Color colorAttackFrame;

    private DataManager m_data;
    private int[] attackStatus;
    private int m_curStatus;

    // Use this for initialization
    private void Start()
    {
        m_curStatus = -1;
        m_data = DataManager.Instance;
        attackStatus = m_data.AttackRuneStatus;
    }

    // Update is called once per frame
    private void Update()
    {
        // The frame spins at 60 degrees per second whether or not it is visible.
        imgFrame.transform.Rotate(new Vector3(0, 0, 60 * Time.deltaTime));

        int status = 0;
        if ((attackStatus[0] == 2 || attackStatus[1] == 2))
        {
            status = 2;
        }
        else if (attackStatus[0] == 1 && attackStatus[1] == 1)
        {
            status = 1;
        }
        else if (attackStatus[0] == 3 || attackStatus[1] == 3)
        {
            status = 3;
        }
        else
        {
            status = 0;
        }

        if (m_curStatus != status)
        {
            m_curStatus = status;
            if (m_curStatus == 2)
            {
                ShowAttackRune();
                PlayScaleAnimation();
            }
            else if (m_curStatus == 1)
            {
                StopScaleAnimation();
                ShowAttackRune();
                // The hint pops each time the combined status enters 1.
                ThreadPool.MainLoop.SendMessage(MsgID.UI_SHOW_MESSAGE, new object[] { "大符可激活", 0 });
            }
            else
            {
                StopScaleAnimation();
                HideAttackRune();
            }
        }
    }

    private void ShowAttackRune()
    {
        imgFrame.color = colorAttackFrame;
        imgAttack.color = Color.white;
    }

    private void HideAttackRune()
    {
        imgFrame.color = Color.clear;
        imgAttack.color = Color.clear;
    }

    private void PlayScaleAnimation()
    {
        TransitionalObject trans = imgAttack.GetComponent<TransitionalObject>();
        trans.TriggerTransition();
    }

    private void StopScaleAnimation()
    {
        TransitionalObject trans = imgAttack.GetComponent<TransitionalObject>();
        trans.Stop();
        trans.JumpToStart();
    }
}
