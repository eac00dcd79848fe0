/*
 * Tints this object's image with the team colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobomasterSig : MonoBehaviour
{
    public Color colorRed;
    public Color colorBlue;

    Image imgSig;

    // Use this for initialization
    void Start()
    {
        imgSig = GetComponent<Image>();
    }

    /// <summary>
    /// RED gets colorRed and any other ID gets colorBlue; imgSig is set in Start, so calls must
    /// come after it.
    /// </summary>
    public void SetTeamColor(int teamID)
    {
        if (teamID == TeamID.RED)
        {
            imgSig.color = colorRed;
        }
        else
        {
            imgSig.color = colorBlue;
        }
    }
}
