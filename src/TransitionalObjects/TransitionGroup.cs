/*
 * Forwards a jump to start, a play or a fade-out to every TransitionalObject that
 * GetComponentsInChildren finds on this object and below it, skipping inactive objects. The list
 * is fetched again on each call, so objects added later are included.
 */
using UnityEngine;

/// <summary>
/// Plays, fades out or rewinds every TransitionalObject below it together.
/// </summary>
public class TransitionGroup : MonoBehaviour
{
    public void JumpToStart()
    {
        foreach (TransitionalObject obj in GetComponentsInChildren<TransitionalObject>())
        {
            obj.JumpToStart();
        }
    }

    public void TriggerGroupTransition()
    {
        foreach (TransitionalObject obj in GetComponentsInChildren<TransitionalObject>())
        {
            obj.TriggerTransition();
        }
    }

    public void TriggerGroupFadeOut()
    {
        foreach (TransitionalObject obj in GetComponentsInChildren<TransitionalObject>())
        {
            obj.TriggerFadeOut();
        }
    }
}
