/*
 * Shows the match result and live scores. Victory or Failure is decided once in Start by comparing
 * WinTeamID with our TeamID, so any other WinTeamID shows Failure; Update then copies each score
 * into its text when it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultWidget : MonoBehaviour
{
	public Color colorWin;
	public Color colorFailed;
	public Text textWin;
	private DataManager m_data;
	public Text textRedScore;
	/// <summary>
	/// Score caches start at 0, so each text is first written once its score differs from 0.
	/// </summary>
	private int m_redScore;
	public Text textBlueScore;
	private int m_blueScore;

	// Use this for initialization
	void Start ()
	{
		m_data = DataManager.Instance;

		if (m_data.WinTeamID == m_data.TeamID) {
			SetWinState (true);
		} else {
			SetWinState (false);
		}
	}

	private void SetWinState(bool win)
	{
		if (win) {
			this.GetComponent<Image> ().color = colorWin;
			textWin.color = Color.green;
			textWin.text = "Victory";
		} else {
			this.GetComponent<Image> ().color = colorFailed;
			textWin.color = Color.red;
			textWin.text = "Failure";
		}
	}

	void Update ()
	{
		if (m_redScore != m_data.ScoreRed) {
			m_redScore = m_data.ScoreRed;
			textRedScore.text = "" + m_redScore;
		}
		if (m_blueScore != m_data.ScoreBlue) {
			m_blueScore = m_data.ScoreBlue;
			textBlueScore.text = "" + m_blueScore;
		}
	}
}
