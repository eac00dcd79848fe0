/*
 * Shows the UI object for the current match phase. Each frame Update compares its state with
 * DataManager.GameProgressStatus, which BattlePanel fills from packets, and on a change swaps the
 * phase object, sets the map timers and clears BattlePanel's destroyed summary outside FIGHTING.
 * CONFIRMED shows victory with fireworks, failure or a tie, and CreateResultPanel later replaces
 * that with the result panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleState : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so Instance is null until this component has started.
	/// </summary>
	private static BattleState m_Ins;

	public GameObject prefabVictory;
	public GameObject prefabFailed;
	public GameObject prefabTie;
	public GameObject prefabFireworks1;
	public GameObject prefabFireworks2;
	public GameObject prefabFireworks3;
	public GameObject prefabFireworks4;
	public Transform transformFirePos1;
	public Transform transformFirePos2;
	public Transform transformFirePos3;
	public Transform transformFirePos4;
	public Transform transformFirePos5;
	public Transform transformFirePos6;

	public GameObject prefabReady;
	public GameObject prefabPreparing;
	public GameObject prefabSelfchecking;
	public GameObject prefabFreeze;
	public GameObject prefabFighting;
	public GameObject prefabResultPanel;

	/// <summary>
	/// The one phase object shown at a time; each state change and CreateResultPanel destroy it
	/// before making the next.
	/// </summary>
	[HideInInspector]	
	public GameObject CurrentObj;
	private int m_curState;
	[HideInInspector]
	public float timeShowDuring;

	private DataManager m_data;
	private MapPlayerManager m_MapManager;
	private BattlePanel battlePanel;

	public static BattleState Instance {
		get { return m_Ins; }
	}

	public int CurState {
		get { return m_curState; }
		set { SetState (value); }
	}

	// Use this for initialization
	void Start ()
	{
		m_Ins = this;
		m_MapManager = MapPlayerManager.Instance;
		m_data = DataManager.Instance;
		battlePanel = this.GetComponent<BattlePanel> ();
		// Calls SetStateInternal directly to skip SetState's equality check, so the READY setup
		// runs even if the default 0 of m_curState equals READY.
		SetStateInternal (GAMESTATE.READY);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (m_curState != m_data.GameProgressStatus) {
			SetState (m_data.GameProgressStatus);
		}
	}

	private void SetState(int state)
	{
		if (m_curState == state)
			return;
		SetStateInternal (state);
	}

	private void SetStateInternal(int state)
	{
		if (CurrentObj != null) {
			Destroy (CurrentObj);
		}
		if (battlePanel.destroyedPanel != null && state != GAMESTATE.FIGHTING) {
			Destroy (battlePanel.destroyedPanel);
		}
		// During FIGHTING the map manager gets 60 and 20 for its spirit and destroy times; every
		// other phase sets both to 0.
		if (state == GAMESTATE.FIGHTING) {
			m_MapManager.SetSpiritTime (60f);
			m_MapManager.SetDestroyTime (20f);
		} else {
			m_MapManager.SetSpiritTime (0f);
			m_MapManager.SetDestroyTime (0f);
		}

		switch (state) {
		case GAMESTATE.READY:
			break;
		case GAMESTATE.PREPARING:
			CurrentObj = Instantiate (prefabPreparing, transform, false);
			break;
		case GAMESTATE.SELFCHECKING:
			CurrentObj = Instantiate (prefabSelfchecking, transform, false);
			break;
		case GAMESTATE.FREEZE:
			CurrentObj = Instantiate (prefabFreeze, transform, false);
			break;
		case GAMESTATE.FIGHTING:
			CurrentObj = Instantiate (prefabFighting, transform, false);
			break;
		case GAMESTATE.VALIDATING:
			break;
		case GAMESTATE.WAIT_REPLAY:
			break;
		case GAMESTATE.CONFIRMED:
			// WinTeamID 255 is the tie value BattlePanel writes; any other team than ours is a
			// loss.
			if (m_data.WinTeamID == m_data.TeamID) {
				CurrentObj = Instantiate (prefabVictory, transform, false);
				List<GameObject> fireworks = new List<GameObject>();
				fireworks.Add (prefabFireworks1);
				fireworks.Add (prefabFireworks2);
				fireworks.Add (prefabFireworks3);
				fireworks.Add (prefabFireworks4);
				List<Transform> pos = new List<Transform>();
				pos.Add (transformFirePos1);
				pos.Add (transformFirePos2);
				pos.Add (transformFirePos3);
				pos.Add (transformFirePos4);
				pos.Add (transformFirePos5);
				pos.Add (transformFirePos6);
				// Four firework prefabs and six positions go to FireworksFactory, which Create3
				// starts with four timing values.
				FireworksFactory ff = new FireworksFactory (fireworks, pos);
				ff.Create3(0.5f, 0.7f, 1f, 1.5f);
            } else if (m_data.WinTeamID != 255) {
				CurrentObj = Instantiate (prefabFailed, transform, false);
			} else {
				CurrentObj = Instantiate (prefabTie, transform, false);
			}
			CurrentObj.GetComponent<TransitionalObject> ().TriggerTransition ();
			break;
		}
		// Phase objects sit at sibling index 2; the CONFIRMED object keeps the position
		// Instantiate gave it.
		if (state != GAMESTATE.CONFIRMED && CurrentObj != null)
			CurrentObj.transform.SetSiblingIndex(2);
		m_curState = state;
	}

	public void CreateResultPanel()
	{
		if (CurrentObj != null) {
			Destroy (CurrentObj);
		}
		ResultData data = ResultData.Instance;
		// Red side is its base HP plus robots 1 to 5, blue side its base plus robots 6 to 10,
		// followed by both scores.
		data.setValues("红方战队", "蓝方战队", "TEAM ONE", "TEAM TWO", m_data.GameOverReason, 1, m_data.WinTeamID, m_data.RedBaseHP, 
			m_data.RobotsHP[1], m_data.RobotsHP[2], m_data.RobotsHP[3], m_data.RobotsHP[4], m_data.RobotsHP[5], 
			m_data.BlueBaseHP, m_data.RobotsHP[6], m_data.RobotsHP[7], m_data.RobotsHP[8], m_data.RobotsHP[9], m_data.RobotsHP[10], 
			m_data.ScoreRed, m_data.ScoreBlue, new byte[5]);
		CurrentObj = Instantiate (prefabResultPanel, transform, false);
		battlePanel.buffWidget.ClearAll ();
	}
}
