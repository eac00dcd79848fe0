/*
 * Shows one map marker for the attack rune by merging two entries of DataManager.AttackRuneStatus
 * into one state: ACTIVING on either side wins, then WAITACTIVE when both wait, then ACTIVE on
 * either side, else DISABLE. The frame spins 60 degrees per second every frame. When the merged
 * state changes, ACTIVING shows the marker and starts the scale transition, and WAITACTIVE shows
 * it still and posts a white message. Every other state stops the transition and hides the marker.
 */
using UnityEngine;
using UnityEngine.UI;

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
        // -1 matches no merged state, so the first Update always applies one.
        m_curStatus = -1;
        m_data = DataManager.Instance;
        attackStatus = m_data.AttackRuneStatus;
    }

    // Update is called once per frame
    private void Update()
    {
        imgFrame.transform.Rotate(new Vector3(0, 0, 60 * Time.deltaTime));

        int status = ATTACKRUNE_STATUS.DISABLE;
        // Checked in priority order: WAITACTIVE on one side and ACTIVE on the other merges to
        // ACTIVE, so the marker is hidden.
        if ((attackStatus[0] == ATTACKRUNE_STATUS.ACTIVING || attackStatus[1] == ATTACKRUNE_STATUS.ACTIVING))
        {
            status = ATTACKRUNE_STATUS.ACTIVING;
        }
        else if (attackStatus[0] == ATTACKRUNE_STATUS.WAITACTIVE && attackStatus[1] == ATTACKRUNE_STATUS.WAITACTIVE)
        {
            status = ATTACKRUNE_STATUS.WAITACTIVE;
        }
        else if (attackStatus[0] == ATTACKRUNE_STATUS.ACTIVE || attackStatus[1] == ATTACKRUNE_STATUS.ACTIVE)
        {
            status = ATTACKRUNE_STATUS.ACTIVE;
        }
        else
        {
            status = ATTACKRUNE_STATUS.DISABLE;
        }

        if (m_curStatus != status)
        {
            m_curStatus = status;
            if (m_curStatus == ATTACKRUNE_STATUS.ACTIVING)
            {
                ShowAttackRune();
                PlayScaleAnimation();
            }
            else if (m_curStatus == ATTACKRUNE_STATUS.WAITACTIVE)
            {
                // Stopped and rewound before showing, so going from ACTIVING to WAITACTIVE leaves
                // the image at its starting scale.
                StopScaleAnimation();
                ShowAttackRune();
                ThreadPool.MainLoop.SendMessage(MsgID.UI_SHOW_MESSAGE, new object[] { "大符可激活", MessageWidget.COLOR_WHITE });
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
        // Clear color makes both images invisible while their objects stay active, so the frame
        // keeps spinning unseen.
        imgFrame.color = Color.clear;
        imgAttack.color = Color.clear;
    }

    private void PlayScaleAnimation()
    {
        // Looked up on each call, so imgAttack must carry a TransitionalObject.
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
