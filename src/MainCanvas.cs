/*
 * Sets the startup layout of the main canvas's four panels.
 */
using UnityEngine;

public class MainCanvas : MonoBehaviour
{
	public GameObject videoPanel;
	public GameObject battlePanel;
	public GameObject tabPanel;
	public GameObject setModulePanel;


	// Use this for initialization
	void Start () {
		// Only the video and battle panels stay visible at start. All four are then placed at
		// anchored position (0, 0), so they overlap at runtime whatever positions they have in the
		// scene.
		tabPanel.SetActive (false);
		setModulePanel.SetActive (false);
		videoPanel.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0,0);
		battlePanel.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0,0);
		tabPanel.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0,0);
		setModulePanel.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0,0);
	}
}
