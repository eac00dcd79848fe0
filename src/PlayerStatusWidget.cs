/*
 * Shows a player's team badge, a coloured team label and the robot name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatusWidget : MonoBehaviour
{
    public Image imgTeam;
    public Text textTeamateID;

    public Text textRobotName;
    // Use this for initialization
    void Start () {
	
	}

    public void SetRobotID(byte _id)
    {
        // IDs 1-5 get the red badge and an "R" label, and 6-10 get blue and a "B" counted from 1,
        // so 8 shows "B3"; other IDs change nothing.
        if (_id >= 1 && _id <= 5)
        {
            imgTeam.sprite = spRed;
            textTeamateID.color = colorRedText;
            textTeamateID.text = "R" + _id;
        }
        else if (_id >= 6 && _id <= 10)
        {
            imgTeam.sprite = spBlue;
            textTeamateID.color = colorBlueText;
            textTeamateID.text = "B" + (_id - 5);
        }
    }

    public void SetRobotName(string name)
    {
        textRobotName.text = name;
    }


    public Color colorRedText;
    public Color colorBlueText;
    public Sprite spRed;
    public Sprite spBlue;
}
