/*
 * Holds the client's shared game state in one lazily created instance: login state, this robot's
 * identity and HP, per-robot arrays, base and field status, scores, timers and limits. Other
 * classes such as NetManager and FightTimeWidget read and write its public fields directly through
 * Instance. There is no locking or change notification, so readers poll for changes.
 */
using UnityEngine;
using System;

public class DataManager
{
	private static DataManager m_Ins = null; 

	private DataManager ()
	{
		// Fills all 11 slots up front so robotsModule entries are never null; the other per-robot
		// arrays also have length 11, so one index addresses the same robot in each.
		robotsModule = new RobotModuleStatus[11];
		for (int i = 0; i < 11; ++i)
		{
			robotsModule [i] = new RobotModuleStatus ();
		}
	}

	public static DataManager Instance {
		get {
			// The instance is created on first access and never reset, so the state lasts for the
			// whole process.
			if (m_Ins == null) {
				m_Ins = new DataManager ();
			}
			return m_Ins;
		}
	}

	public string Version = "2.0.0.5";

	public uint ClientVersion {
		get { 
			// Packs four fixed bytes in the platform's byte order, so the resulting number depends
			// on the machine's endianness.
			return BitConverter.ToUInt32 (new byte[] { 23, 0, 0, 3 }, 0); 
		}
	}

	public const int MAX_HP_BASE = 10000;
	public const int MAX_HP_HERO = 5000;
	public const int MAX_HP_INFANTRY = 1500;
	public const int MAX_HP_SAPPER = 1500;
	/// <summary>
	/// Starts at the infantry cap until something assigns another of the caps above.
	/// </summary>
	public int MaxHP = MAX_HP_INFANTRY;

	public const int BUFFID_BLOOD_AIRPORT = 1;
	public const int BUFFID_BLOOD_RFID = 2;
	public const int BUFFID_BLOOD_SAPPER = 3;
	public const int BUFFID_SHIELD = 4;
	public const int BUFFID_SPIRIT_BONUS = 5;
	public const int BUFFID_BULLET_BONUS = 6;
	public const int BUFFID_BIG_RUNE = 7;

	public const string LOGIN_IP_ADDR = "192.168.1.2";
	public const int LOGIN_PORT = 5555;

	public const int LOGIN_STATUS_NORMAL = 0;
	public const int LOGIN_STATUS_LOGINED = 1;
	public const int LOGIN_STATUS_DISCONNECTED = 2;
	/// <summary>
	/// NetManager moves this from LOGINED back to NORMAL when the connection drops.
	/// </summary>
	public int LoginStatus = LOGIN_STATUS_NORMAL;
	public byte RobotType;
	public byte RobotID;
	public byte TeamID;
	public byte[] RobotNameBytes = new byte[16];
	public string RobotName;
	public int NowHP;
	public byte[] RobotsType = new byte[11];
	public int[] RobotsHP = new int[11];
	public int BlueBaseHP;
	public int RedBaseHP;
	public float RedBaseTime;
	public float BlueBaseTime;
	public float[] RobotsTime = new float[11];
	public RobotModuleStatus RedBaseModule = new RobotModuleStatus ();
	public RobotModuleStatus BlueBaseModule = new RobotModuleStatus();
	public int[] ShortWayStatus = new int[4];//0表示未激活，1红方激活，2蓝方激活
	public int[] AirportStatus = new int[2];//0表示未激活，1红方激活，2蓝方激活
	public int[] AttackRuneStatus = new int[2];//0表示未激活，1红方激活，2蓝方激活
	public int[] PillarStatus = new int[6];//0表示未占领，1红方占领，2蓝方占领
	public int GameProgressStatus;
	public int PrepareCountDownTime;
	public int GameCountDownTime;
	public int ScoreRed;
	public int ScoreBlue;
	public byte WinTeamID;
	public byte GameOverReason;
	public float CustomData1;
	public float CustomData2;
	public float CustomData3;
	public float Speed;
	public float Frequence;
	public float Power;
	public float Energy;
	public RobotModuleStatus[] robotsModule;
	public Vector3[] RobotsPosition = new Vector3[11];//小地图的位置
	public int AttackRuneRobotID;
}

public class RobotModuleStatus
{
	public byte strike0;
	public byte strike1;
	public byte strike2;
	public byte strike3;
	public byte shooter0;
	public byte shooter1;
}
