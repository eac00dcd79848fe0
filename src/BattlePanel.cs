/*
 * Drives the in-battle HUD from network messages and local input. Start registers one handler per
 * message ID with MainLoop and OnDestroy removes the same pairs, so the two lists must stay
 * matched. Most handlers skip the UDP header, unpack a struct and write into the shared
 * DataManager or call a widget, while other components poll DataManager each frame. Update handles
 * hotkeys and cursor locking, sends a heartbeat about once a second after login, expires robots
 * and bases that stop reporting, and refreshes the FPS text.
 */
using UnityEngine;
using System;
using System.Text;
using UnityEngine.UI;
using static ThreadPool;

public class BattlePanel : MonoBehaviour
{
	/// <summary>
	/// Mirrors whether modulePanel is shown, so F1 can toggle the panel and the cursor lock
	/// together.
	/// </summary>
	private bool m_modulePanelActive;
	public GameObject modulePanel;
	public GameObject tabPanel;
	/// <summary>
	/// Set by OnHPChangeInfo when the destroyed summary is created; BattleState destroys it
	/// whenever the state leaves FIGHTING, which lets a later fight create a new one.
	/// </summary>
	[HideInInspector]
	public GameObject destroyedPanel;
	public GameObject prefabDestroyed;
	public GameObject prefabWarningLevel1;
	public GameObject prefabWarningLevel2;
	public BuffWidget buffWidget;
	public WarningWidget warningWidget;
	public DebugWidget debugWidget;
	public HitHintWidget hitHintWidget;
	public MessageWidget msgWidget;
	/// <summary>
	/// Seconds since the last heartbeat. It also grows while not logged in, so the first heartbeat
	/// goes out on the first logged-in frame once more than a second has built up.
	/// </summary>
	private float m_heartTime;

	/// <summary>
	/// FPS sampling state: lastInterval is the real time of the last sample, starting at 0, and
	/// frames counts the frames since then.
	/// </summary>
	private double lastInterval; 
	private int frames = 0;
	private float fps;  
	private float updateInterval = 0.5f;  //更新间隔时间
	public Text textfps;
	private DataManager m_data;

	// Use this for initialization
	void Start ()
	{
		m_modulePanelActive = false;
		m_data = DataManager.Instance;
        // The cursor starts locked; the F1, Keypad0 and L keys below unlock or relock it.
        Cursor.lockState = CursorLockMode.Locked;
        // Each registration here has a matching RemoveMessage in OnDestroy with the same delegate.
        MainLoop.RegisterMessage(MsgID.NET_CMD_CHAT_MSG, OnChatMessage);
        MainLoop.RegisterMessage(MsgID.NET_CMD_ROBOT_STATUS, OnRobotStatus);
		MainLoop.RegisterMessage(MsgID.NET_CMD_ROBOT_EVENT, OnRobotEvent);
		MainLoop.RegisterMessage(MsgID.NET_CMD_GAME_STATUS, OnGameStatus);
		MainLoop.RegisterMessage(MsgID.NET_CMD_SERVER_CTRL, OnServerCtrl);
		MainLoop.RegisterMessage(MsgID.NET_CMD_ENVIRONMENT_STATUS, OnEnvironmentStatus);
		MainLoop.RegisterMessage(MsgID.NET_CMD_SERVER_WARNING, OnServerWarning);
		MainLoop.RegisterMessage(MsgID.NET_CMD_TEAM_INFO, OnTeamInfo);
		MainLoop.RegisterMessage(MsgID.NET_CMD_CLIENT_CFG, OnClientCfg);
		MainLoop.RegisterMessage(MsgID.NET_CMD_HPCHANGE_INFO, OnHPChangeInfo);
		MainLoop.RegisterMessage(MsgID.NET_CMD_BUFF_INFO, OnTriggerEvent);
	}

	// The main loop outlives the scene, so the handlers go with the panel.
	void OnDestroy()
	{
		MainLoop.RemoveMessage(MsgID.NET_CMD_CHAT_MSG, OnChatMessage);
		MainLoop.RemoveMessage(MsgID.NET_CMD_ROBOT_STATUS, OnRobotStatus);
		MainLoop.RemoveMessage(MsgID.NET_CMD_ROBOT_EVENT, OnRobotEvent);
		MainLoop.RemoveMessage(MsgID.NET_CMD_GAME_STATUS, OnGameStatus);
		MainLoop.RemoveMessage(MsgID.NET_CMD_SERVER_CTRL, OnServerCtrl);
		MainLoop.RemoveMessage(MsgID.NET_CMD_ENVIRONMENT_STATUS, OnEnvironmentStatus);
		MainLoop.RemoveMessage(MsgID.NET_CMD_SERVER_WARNING, OnServerWarning);
		MainLoop.RemoveMessage(MsgID.NET_CMD_TEAM_INFO, OnTeamInfo);
		MainLoop.RemoveMessage(MsgID.NET_CMD_CLIENT_CFG, OnClientCfg);
		MainLoop.RemoveMessage(MsgID.NET_CMD_HPCHANGE_INFO, OnHPChangeInfo);
		MainLoop.RemoveMessage(MsgID.NET_CMD_BUFF_INFO, OnTriggerEvent);
	}

	// Update is called once per frame
	void Update ()
	{
		// F1 toggles the module panel, freeing the cursor while it is open and locking it again
		// when it closes.
		if (Input.GetKeyDown(KeyCode.F1)) {
			if (!m_modulePanelActive) {
				modulePanel.SetActive(true);
				m_modulePanelActive = true;
                Cursor.lockState = CursorLockMode.None;
            } else {
				modulePanel.SetActive(false);
				m_modulePanelActive = false;
                Cursor.lockState = CursorLockMode.Locked;
            }
		}
		// Tab and Keypad0 show their panels only while held: key down shows, key up hides.
		if (Input.GetKeyDown (KeyCode.Tab)) {
			tabPanel.SetActive (true);
		}
		if (Input.GetKeyUp (KeyCode.Tab)) {
			tabPanel.SetActive (false);
		}
		// The debug widget frees the cursor while shown and locks it again on release.
		if (Input.GetKeyDown(KeyCode.Keypad0)) {
			debugWidget.gameObject.SetActive(true);
            Cursor.lockState = CursorLockMode.None;
        }
		if (Input.GetKeyUp(KeyCode.Keypad0)) {
			debugWidget.gameObject.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
        }

		// The timer is only reset after a send, so heartbeats go out about once per second while
		// logged in.
		m_heartTime += Time.deltaTime;
		if (m_data.LoginStatus == DataManager.LOGIN_STATUS_LOGINED && m_heartTime > 1f) {
			SendHeartPackage();
			m_heartTime = 0;
		}

        // L flips between locked and free; any other lock mode is left unchanged.
        if (Input.GetKeyDown(KeyCode.L))
        {
            if (Cursor.lockState == CursorLockMode.None)
            {
                Cursor.lockState = CursorLockMode.Locked;
            }
            else if (Cursor.lockState == CursorLockMode.Locked)
            {
                Cursor.lockState = CursorLockMode.None;
            }
        }

		// Robot IDs run from 1 to 10, so these arrays need at least 11 slots with slot 0 unused.
		// OnRobotStatus resets a robot's timer on each status packet; if none arrives for more
		// than 5 seconds its HP is zeroed, and for our own robot the live stats are cleared and an
		// offline warning plays.
		for (int i = 1; i <= 10; ++i) {
			m_data.RobotsTime [i] += Time.deltaTime;
			if (m_data.RobotsTime [i] > 5f) {
				// The timer restarts here, so the offline warning repeats every 5 seconds while
				// our robot stays silent.
				m_data.RobotsTime [i] = 0;
				m_data.RobotsHP [i] = 0;
				if (i == m_data.RobotID) {
					m_data.NowHP = 0;
					m_data.Speed = 0;
					m_data.Frequence = 0;
					m_data.Power = 0;
					m_data.Energy = 0;
					warningWidget.Play("RobotOffline");
				}
			}
		}
		// Bases follow the same 5-second rule, with their timers reset by base status packets.
		m_data.RedBaseTime += Time.deltaTime;
		m_data.BlueBaseTime += Time.deltaTime;
		if (m_data.RedBaseTime > 5f) {
			m_data.RedBaseTime = 0;
			m_data.RedBaseHP = 0;
		}
		if (m_data.BlueBaseTime > 5f) {
			m_data.BlueBaseTime = 0;
			m_data.BlueBaseHP = 0;
		}

		// Every 0.5 s of real time the frame count is divided by the elapsed time; for example 30
		// frames over 0.5 s gives 60. Real time keeps the reading independent of Time.timeScale.
		frames++;
		float newInterval = Time.realtimeSinceStartup;
		if( newInterval > lastInterval + updateInterval ) 
		{
			fps = (float)(frames / (newInterval - lastInterval));
			frames = 0;
			lastInterval = newInterval;
			textfps.text = "" + fps;
		}
	}

	private void SendHeartPackage()
	{
        // A heartbeat is a header-only packet with no payload. The sender ID is RobotID minus 1, so
        // robot 1 is sent as 0.
        common_package_t package = new common_package_t();
        package.receiver_id = 0;
        package.sender_id = (byte)(m_data.RobotID - 1);
        package.cmd_type = MsgID.NET_CMD_CLIENT_HEARTBEAT;
        package.data_length = 0;
        // The serialized header is handed to NetLoop under CMD_SEND_PROTO; nothing here waits for
        // a reply.
        byte[] bypackage = NetManager.Instance.StructToBytes(package);
        NetLoop.PostMessage (MsgID.CMD_SEND_PROTO, bypackage);
    }
	
	/// <summary>
	/// Logs the whole packet, header included, decoded with Encoding.Default.
	/// </summary>
	private void OnChatMessage(byte[] package)
	{
		Debug.Log ("ChatMessage:" + Encoding.Default.GetString (package));
	}

	/// <summary>
	/// Applies one robot or base status report, whose body follows the UDP header of
	/// GetUDPHeaderLen bytes. Reports with an ID outside 1 to 10 or a type other than base,
	/// infantry, hero or sapper are dropped before anything is written.
	/// </summary>
	private void OnRobotStatus(byte[] bypackage)
	{
		int uLen = NetManager.Instance.GetUDPHeaderLen ();

		common_package_t package = (common_package_t)NetManager.Instance.BytesToStruct (bypackage, 0, typeof(common_package_t));
		pkg_robot_status_t pkgStatus = (pkg_robot_status_t)NetManager.Instance.BytesToStruct (bypackage, uLen, typeof(pkg_robot_status_t));

		if (pkgStatus.robot.id <= 0 || pkgStatus.robot.id > 10)
			return;
		if (pkgStatus.robot.type != (int)RobotType.BASE && pkgStatus.robot.type != (int)RobotType.INFANTRY
			&& pkgStatus.robot.type != (int)RobotType.HERO && pkgStatus.robot.type != (int)RobotType.SAPPER)
			return;
		// Receiving a report resets the matching timeout counted in Update; base ID 1 is treated
		// as red.
		if (pkgStatus.robot.type == (int)RobotType.BASE) {
			if (pkgStatus.robot.id == 1) {
				m_data.RedBaseTime = 0;
			} else {
				m_data.BlueBaseTime = 0;
			}
		} else if (pkgStatus.robot.id >= 1 && pkgStatus.robot.id <= 10) {
			m_data.RobotsTime [pkgStatus.robot.id] = 0;
		}
		if (pkgStatus.robot.type == (int)RobotType.BASE) {
			if (pkgStatus.robot.id == 1) {
				m_data.RedBaseHP = pkgStatus.status.hp;
			} else if (pkgStatus.robot.id == 2) {
				m_data.BlueBaseHP = pkgStatus.status.hp;
			}
		} else {
			// Robots store HP, type and GPS position under their ID.
			int robotid = pkgStatus.robot.id;
			m_data.RobotsHP [robotid] = pkgStatus.status.hp;
			m_data.RobotsType [robotid] = pkgStatus.robot.type;
			m_data.RobotsPosition [robotid].x = pkgStatus.status.gps.x;
			m_data.RobotsPosition [robotid].y = pkgStatus.status.gps.y;
			m_data.RobotsPosition [robotid].z = pkgStatus.status.gps.z;
		}
		// Bases use their own module record, robots the entry for their ID.
		RobotModuleStatus moduleStatus = null;
		if (pkgStatus.robot.type == (int)RobotType.BASE) {
			if (pkgStatus.robot.id == 1)
				moduleStatus = m_data.RedBaseModule;
			else if (pkgStatus.robot.id == 2)
				moduleStatus = m_data.BlueBaseModule;
		} else {
			moduleStatus = m_data.robotsModule [pkgStatus.robot.id];
		}
		byte weak0 = pkgStatus.status.status.weak0;
		byte weak1 = pkgStatus.status.status.weak1;
		byte weak2 = pkgStatus.status.status.weak2;
		byte weak3 = pkgStatus.status.status.weak3;
		byte shooterDetect0 = (byte)pkgStatus.status.status.shooterDetect0;
		byte shooterDetect1 = (byte)pkgStatus.status.status.shooterDetect1;
		// The wire flags are inverted here: a weak or shooterDetect value of 0 becomes 1 and any
		// nonzero value becomes 0, so weak2 = 3 gives strike2 = 0.
		moduleStatus.strike0 = (byte)(weak0 == 0 ? 1 : 0);
		moduleStatus.strike1 = (byte)(weak1 == 0 ? 1 : 0);
		moduleStatus.strike2 = (byte)(weak2 == 0 ? 1 : 0);
		moduleStatus.strike3 = (byte)(weak3 == 0 ? 1 : 0);
		moduleStatus.shooter0 = (byte)(shooterDetect0 == 0 ? 1 : 0);
		moduleStatus.shooter1 = (byte)(shooterDetect1 == 0 ? 1 : 0);

		// Only our own robot's report updates the player stats: current HP from the stored table,
		// the max HP for its type, power as voltage times current, and remaining energy.
		if (pkgStatus.robot.type != (int)RobotType.BASE && pkgStatus.robot.id == m_data.RobotID) {
			if (m_data.NowHP != m_data.RobotsHP [m_data.RobotID]) {
				m_data.NowHP = m_data.RobotsHP [m_data.RobotID];
			}
			switch (pkgStatus.robot.type) {
			case (int)RobotType.INFANTRY:
				if (m_data.MaxHP != DataManager.MAX_HP_INFANTRY) {
					m_data.MaxHP = DataManager.MAX_HP_INFANTRY;
				}
				break;
			case (int)RobotType.HERO:
				if (m_data.MaxHP != DataManager.MAX_HP_HERO) {
					m_data.MaxHP = DataManager.MAX_HP_HERO;
				}
				break;
			case (int)RobotType.SAPPER:
				if (m_data.MaxHP != DataManager.MAX_HP_SAPPER) {
					m_data.MaxHP = DataManager.MAX_HP_SAPPER;
				}
				break;
			}
			m_data.Power = pkgStatus.status.voltage * pkgStatus.status.current;
			m_data.Energy = pkgStatus.status.remain_power;
		}
	}

	/// <summary>
	/// Robot events are laid out as UDP header, then a v3 header of GetV3HeaderLen bytes whose
	/// cmd_id picks the event, then the event body at uLen + fLen. HP_CHANGED events for our base
	/// only log an attack; for our own robot they drive hit effects, buffs or warnings.
	/// </summary>
	private void OnRobotEvent(byte[] bypackage)
	{
		common_package_t package = (common_package_t)NetManager.Instance.BytesToStruct (bypackage, 0, typeof(common_package_t));
		int uLen = NetManager.Instance.GetUDPHeaderLen ();
		int fLen = NetManager.Instance.GetV3HeaderLen ();
		common_package_v3 v3 = (common_package_v3)NetManager.Instance.BytesToStruct(bypackage, uLen, typeof(common_package_v3));
		if (v3.cmd_id == (int)ROBOTEVENT_SUBEVENT.HP_CHANGED) {
			if (v3.robot.type == (int)RobotType.BASE && m_data.TeamID == v3.robot.id) {
				HP_change_event_t hpChgEvent = (HP_change_event_t)NetManager.Instance.BytesToStruct(bypackage, uLen + fLen, typeof(HP_change_event_t));
				if (hpChgEvent.type == HPChangeType.HPCHANGE_ATTACK) {
					Debug.Log("己方基地正在遭受攻击");
				}
			} else if (v3.robot.type != (int)RobotType.BASE && v3.robot.id == m_data.RobotID) {
				HP_change_event_t hpChgEvent = (HP_change_event_t)NetManager.Instance.BytesToStruct(bypackage, uLen + fLen, typeof(HP_change_event_t));
				if (hpChgEvent.type == HPChangeType.HPCHANGE_ATTACK) {	// 正在被攻击
					// Only hit IDs 0 to 3 reach the hit effect; other IDs are ignored.
					if (hpChgEvent.id >= 0 && hpChgEvent.id <= 3) {
						hitHintWidget.PlayHitEffect(hpChgEvent.id);
					}
				} else if (hpChgEvent.type == HPChangeType.HPCHANGE_LOWHP_UP) {
					buffWidget.AddBuff(DataManager.BUFFID_BLOOD_SAPPER, string.Empty);
				} else if (hpChgEvent.type == HPChangeType.HPCHANGE_OUTPOST_UP) {
					buffWidget.AddBuff(DataManager.BUFFID_BLOOD_RFID, string.Empty);
				} else if (hpChgEvent.type == HPChangeType.HPCHANGE_SPEED_OVER) {	// 超速
					warningWidget.Play ("OverSpeed");
				} else if (hpChgEvent.type == HPChangeType.HPCHANGE_MARKER_OVER) {	// 超频
					warningWidget.Play ("OverFreq");
				} else if (hpChgEvent.type == HPChangeType.HPCHANGE_POWER_OVER) {	// 超热量
					warningWidget.Play("OverPower");
				} else if (hpChgEvent.type == HPChangeType.HPCHANGE_MODULE_OFFLINE) {	// 模块离线
					warningWidget.Play("Offline");
				}
			}
		} else if (v3.cmd_id == (int)ROBOTEVENT_SUBEVENT.START_LOCATE) {	// 定位
			// Locate events end here; every other event goes on to the checks below.
			return;
		}
		// From here on only events about our own robot are used; HP_CHANGED events reach this
		// point too but match neither branch below.
		if (v3.robot.id != m_data.RobotID)
			return;
		// Weapon-fire events carry the speed and frequence values shown for our robot.
		if (v3.cmd_id == (int)ROBOTEVENT_SUBEVENT.WEAPON_FIRE) {
			weapon_fire_event_t evt = (weapon_fire_event_t)NetManager.Instance.BytesToStruct(bypackage, uLen + fLen, typeof(weapon_fire_event_t));
			m_data.Speed = evt.speed;
			m_data.Frequence = evt.frequence;
		} else if (v3.cmd_id == (int)ROBOTEVENT_SUBEVENT.STUDENT_CUSTOM) {
			student_custom evt = (student_custom)NetManager.Instance.BytesToStruct(bypackage, uLen + fLen, typeof(student_custom));
			m_data.CustomData1 = evt.data_0;
			m_data.CustomData2 = evt.data_1;
			m_data.CustomData3= evt.data_2;
		}
	}

	/// <summary>
	/// Copies the match phase and both scores into DataManager and turns the server timeline into
	/// the countdowns the phase widgets display.
	/// </summary>
	private void OnGameStatus(byte[] bypackage)
	{
		int uLen = NetManager.Instance.GetUDPHeaderLen ();
		common_package_t package = (common_package_t)NetManager.Instance.BytesToStruct (bypackage, 0, typeof(common_package_t));
		pkg_game_info_t pkgStatus = (pkg_game_info_t)NetManager.Instance.BytesToStruct (bypackage, uLen, typeof(pkg_game_info_t));
		if (m_data.GameProgressStatus != pkgStatus.process) {
			m_data.GameProgressStatus = pkgStatus.process;
		}
		// Preparation ends at duration + selfcheck + 5, self-check at duration + 5 and the freeze
		// at duration. With duration 420 and selfcheck 60, timeLine 500 in PREPARING shows 15, 470
		// in SELFCHECKING shows 45, and 423 in FREEZE shows 3; in FIGHTING timeLine is the game
		// countdown itself.
		int fullTime = pkgStatus.game_duration + pkgStatus.game_selfcheck + 5;
		int selfCheckTime = pkgStatus.game_duration + 5;
		int gameTime = pkgStatus.game_duration;
		// The switch reads the phase just stored, so the countdown always follows this packet's
		// phase.
		switch (m_data.GameProgressStatus) {
		case GAMESTATE.READY:
			m_data.PrepareCountDownTime = 0;
			break;
		case GAMESTATE.PREPARING:
			m_data.PrepareCountDownTime = pkgStatus.timeLine - fullTime;
			break;
		case GAMESTATE.SELFCHECKING:
			m_data.PrepareCountDownTime = pkgStatus.timeLine - selfCheckTime;
			break;
		case GAMESTATE.FREEZE:
			m_data.PrepareCountDownTime = pkgStatus.timeLine - gameTime;
			break;
		case GAMESTATE.FIGHTING:
			m_data.GameCountDownTime = pkgStatus.timeLine;
			break;
		case GAMESTATE.VALIDATING:
			m_data.PrepareCountDownTime = 0;
			break;
		case GAMESTATE.WAIT_REPLAY:
			m_data.PrepareCountDownTime = 0;
			break;
		case GAMESTATE.CONFIRMED:
			m_data.PrepareCountDownTime = 0;
			// winner_team is a nibble, so a tie sent as 255 arrives as 0x0F; it is read back as 255.
			m_data.WinTeamID = (byte)(pkgStatus.winner_team == 0x0F ? 255 : pkgStatus.winner_team);
			m_data.GameOverReason = pkgStatus.criterion;
			break;
		}
		// Outside FIGHTING the game countdown is held at 0.
		if (m_data.GameProgressStatus != GAMESTATE.FIGHTING && m_data.GameCountDownTime != 0)
			m_data.GameCountDownTime = 0;
		m_data.ScoreRed = pkgStatus.scoreR;
		m_data.ScoreBlue = pkgStatus.scoreB;
	}

	/// <summary>
	/// Only logs the received server command; no state changes here.
	/// </summary>
	private void OnServerCtrl(byte[] bypackage)
	{
		int uLen = NetManager.Instance.GetUDPHeaderLen ();
		common_package_t package = (common_package_t)NetManager.Instance.BytesToStruct (bypackage, 0, typeof(common_package_t));

		pkg_server_cmd_t pkgStatus = (pkg_server_cmd_t)NetManager.Instance.BytesToStruct (bypackage, uLen, typeof(pkg_server_cmd_t));
		Debug.Log ("OnServerCtrl " + pkgStatus.cmd);
		switch (pkgStatus.cmd) {
		case ServerControlID.PREPARE:
			Debug.Log ("OnServerCtrl ServerControlID.PREPARE");
			break;
		case ServerControlID.START:
			Debug.Log ("OnServerCtrl ServerControlID.START");
			break;
		case ServerControlID.STOP:
			Debug.Log ("OnServerCtrl ServerControlID.STOP");
			break;
		case ServerControlID.KILL:
			Debug.Log ("OnServerCtrl ServerControlID.KILL");
			break;
		case ServerControlID.RESET:
			Debug.Log ("OnServerCtrl ServerControlID.RESET");
			break;
		}
	}

	/// <summary>
	/// Copies fixed counts from the environment packet: 4 shortcut, 6 pillar, 2 airport and 2 rune
	/// statuses, so the DataManager arrays must hold at least that many.
	/// </summary>
	private void OnEnvironmentStatus(byte[] bypackage)
	{
		int uLen = NetManager.Instance.GetUDPHeaderLen ();
		common_package_t package = (common_package_t)NetManager.Instance.BytesToStruct (bypackage, 0, typeof(common_package_t));

		game_process_info_t pkgStatus = (game_process_info_t)NetManager.Instance.BytesToStruct (bypackage, uLen, typeof(game_process_info_t));
		for (int i = 0; i < 4; ++i) {
			m_data.ShortWayStatus [i] = pkgStatus.island_peri.down_data.shortcut_status [i];
		}
		for (int i = 0; i < 6; ++i) {
			m_data.PillarStatus [i] = pkgStatus.island_peri.down_data.pillar_status [i];
		}
		for (int i = 0; i < 2; ++i) {
			m_data.AirportStatus [i] = pkgStatus.airport [i].down_data.status;
		}
		for (int i = 0; i < 2; ++i) {
			m_data.AttackRuneStatus [i] = pkgStatus.mainbuff [i].down_data.status;
		}
	}

	/// <summary>
	/// Our team's warnings raise the map warning signal and show a level 1 or level 2 overlay, and
	/// other type values show nothing; warnings for another team only add a red message.
	/// </summary>
	private void OnServerWarning(byte[] bypackage)
	{
		int uLen = NetManager.Instance.GetUDPHeaderLen ();
		common_package_t package = (common_package_t)NetManager.Instance.BytesToStruct (bypackage, 0, typeof(common_package_t));

		pkg_server_warning_t pkgStatus = (pkg_server_warning_t)NetManager.Instance.BytesToStruct (bypackage, uLen, typeof(pkg_server_warning_t));

		Debug.Log ("Warning TeamID=" + pkgStatus.team + " TypeID=" + pkgStatus.type + " Reason=" + pkgStatus.warningreason);

		if (pkgStatus.team == m_data.TeamID) {
			MapPlayerManager.Instance.WarningSignal = true;
			GameObject go = null;
			if (pkgStatus.type == 1) {
				go = Instantiate (prefabWarningLevel1, this.transform.parent, false);
				// Sibling index 1 keeps the overlay near the back of the parent's children, so
				// later siblings draw over it.
				go.transform.SetSiblingIndex (1);
			} else if (pkgStatus.type == 2) {
				go = Instantiate (prefabWarningLevel2, this.transform.parent, false);
				go.transform.SetSiblingIndex (1);
			}
		} else {
			msgWidget.AddMessage ("敌方被警告", MessageWidget.COLOR_RED);
		}
	}

	/// <summary>
	/// Logs the payload after the UDP header as text decoded with Encoding.Default.
	/// </summary>
	private void OnTeamInfo(byte[] bypackage)
	{
		int uLen = NetManager.Instance.GetUDPHeaderLen ();
		common_package_t package = (common_package_t)NetManager.Instance.BytesToStruct (bypackage, 0, typeof(common_package_t));

		byte[] text = new byte[bypackage.Length - uLen];
		Array.Copy (bypackage, uLen, text, 0, text.Length);
		Debug.Log ("OnTeamInfo : " + Encoding.Default.GetString (text));
	}

	private void OnClientCfg(byte[] bypackage)
	{
	}

	/// <summary>
	/// Creates the destroyed summary once, from the first breakdown packet; later packets are
	/// ignored while that panel exists, and its six causes are passed on to GeneratePercent.
	/// </summary>
	private void OnHPChangeInfo(byte[] bypackage)
	{
		int uLen = NetManager.Instance.GetUDPHeaderLen ();
		common_package_t package = (common_package_t)NetManager.Instance.BytesToStruct (bypackage, 0, typeof(common_package_t));
		hp_change_detail detail = (hp_change_detail)NetManager.Instance.BytesToStruct(bypackage, uLen, typeof(hp_change_detail));

		if (destroyedPanel == null) {
			destroyedPanel = Instantiate (prefabDestroyed, this.transform.parent, false);
			DestroyedPanel dp = destroyedPanel.GetComponent<DestroyedPanel> ();
			dp.GeneratePercent (detail.byattack, detail.byoverspeed, detail.byoverfreq,
				detail.byoverpower, detail.bymoduleoffline, detail.bypunish);
		}
	}

	/// <summary>
	/// Acts only on gold coin, buff and pillar triggers; every other buff_type is ignored.
	/// </summary>
	private void OnTriggerEvent(byte[] bypackage) 
	{
		int uLen = NetManager.Instance.GetUDPHeaderLen ();
		common_package_t package = (common_package_t)NetManager.Instance.BytesToStruct (bypackage, 0, typeof(common_package_t));

		trigger_event_t triggerEvt = (trigger_event_t)NetManager.Instance.BytesToStruct(bypackage, uLen, typeof(trigger_event_t));
		switch (triggerEvt.buff_type) {
		case TriggerType.TRIGGER_ATTACK:
			break;
		case TriggerType.TRIGGER_OVER_HEAT:
			break;
		case TriggerType.TRIGGER_WEAPON_COOL:
			break;
		case TriggerType.TRIGGER_GOLD_COIN:
			// Gold coin triggers for another team are ignored; for ours a nonzero data value adds
			// the bullet bonus buff.
			if (triggerEvt.id != m_data.TeamID)
				return;
			if (triggerEvt.data != 0) {
				buffWidget.AddBuff (DataManager.BUFFID_BULLET_BONUS, string.Empty);
			}
			break;
		case TriggerType.TRIGGER_SHORTCUT:
			break;
		case TriggerType.TRIGGER_BUFF:
			// A nonzero remainTime means the buff was gained; zero removes our big rune buff.
			if (triggerEvt.id != m_data.TeamID) {
				if (triggerEvt.remainTime != 0)
					msgWidget.AddMessage ("敌方获得大符", MessageWidget.COLOR_RED);
			} else {
				if (triggerEvt.remainTime != 0) {
					msgWidget.AddMessage ("我方获得大符", MessageWidget.COLOR_GREEN);
					buffWidget.AddBuff (DataManager.BUFFID_BIG_RUNE, string.Empty);
				} else {
					buffWidget.RemoveBuff (DataManager.BUFFID_BIG_RUNE);
				}
			}
			break;
		case TriggerType.TRIGGER_PILLAR:
			// A nonzero data value means the pillar was taken; zero removes our airport blood buff.
			if (triggerEvt.id != m_data.TeamID) {
				if (triggerEvt.data != 0)
					msgWidget.AddMessage ("敌方占领神符立柱", MessageWidget.COLOR_RED);
			} else {
				if (triggerEvt.data != 0) {
					msgWidget.AddMessage ("我方占领神符立柱", MessageWidget.COLOR_GREEN);
					buffWidget.AddBuff (DataManager.BUFFID_BLOOD_AIRPORT, string.Empty);
				} else {
					buffWidget.RemoveBuff (DataManager.BUFFID_BLOOD_AIRPORT);
				}
			}
			break;
		case TriggerType.TRIGGER_COMSUME_TIMES:
			break;
		case TriggerType.TRIGGER_BULLET_REMAINING:
			break;
		case TriggerType.TRIGGER_ROBOT_RESTART:
			break;
		case TriggerType.TRIGGER_ROBOT_REVIVE:
			break;
		}
	}
}
