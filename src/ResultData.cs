using UnityEngine;

/// <summary>
/// 用于储存本场比赛结果的单例类
/// For save current match's result, it's a singleton class
/// </summary>
public class ResultData
{
	public static ResultData instance = null;

	public string redSchoolName;
	public string blueSchoolName;
	public string redName;
	public string blueName;
	//存储红蓝双方5个兵种的血量
	//Array for save robots's life
	public int[] RobotsHP = new int[11];
	//存储本局比赛的结束状态
	//Reason why the match ended
	public byte gameOverReason;
	//存储本局比赛是本服务器的第几局比赛
	//Which game is this.
	public byte gameOrder;
	//存储本局比赛赢家，1为红，2为蓝
	//winner 1 for red,2 for blue
	public byte winner;
	//主基地血量
	//blood of base
	public int hpRedBase;
	public int hpBlueBase;
	//正常结束时存储红蓝双方的得分
	//if match end normaly
	public int ScoreRed;
	public int ScoreBlue;

	//存储历史
	//store history info byte array
	public byte[] HistoryGameResInfo = new byte[5];

	//初始化比赛结果数据，这些数据存储在单例类中，便于截图保存
	//init match result
	public void setValues(string redSchool, string blueSchool,
		string redGroupName, string blueGroupName,
		byte winReason, byte order, byte winOne,
		int hpredbase, int hr1, int hr2, int hr3, int hr4, int hr5,
		int hpbluebase, int hb1, int hb2, int hb3, int hb4, int hb5,
		int redScor, int blueScor, byte[] historyInfo)
	{
		redSchoolName = redSchool;
		blueSchoolName = blueSchool;
		redName = redGroupName;
		blueName = blueGroupName;
		gameOverReason = winReason;
		gameOrder = order;
		winner = winOne;		
		hpRedBase = hpredbase;
		// Index 0 is never written. Red units fill slots 1 to 5 and blue units fill 6 to 10, so
		// hb1 lands at 6.
		RobotsHP[1] = hr1;
		RobotsHP[2] = hr2;
		RobotsHP[3] = hr3;
		RobotsHP[4] = hr4;
		RobotsHP[5] = hr5;
		hpBlueBase = hpbluebase;
		RobotsHP[6] = hb1;
		RobotsHP[7] = hb2;
		RobotsHP[8] = hb3;
		RobotsHP[9] = hb4;
		RobotsHP[10] = hb5;
		ScoreRed = redScor;
		ScoreBlue = blueScor;
		// This stores the caller's array itself, not a copy, so later changes to it show here. Its
		// length is not checked against 5.
		HistoryGameResInfo = historyInfo;
	}

	public static ResultData Instance
	{
		get
		{
			// Created on first access and then kept, so every screen reads the same result.
			if (instance == null)
			{
				instance = new ResultData();
			}
			return instance;
		}
	}

	//测试用
	//for test
	public void setDemo()
	{
		setValues("红方战队","蓝方战队","TEAM ONE", "TEAM TWO", 2, 3, 1, 9950, 300, 400, 500, 600, 700, 5081, 900, 1000, 1100, 1200, 1300, 4, 3, new byte[]{1,2,0,0,0});
	}

	/// <summary>
	/// Private, so Instance is the only way to create one.
	/// </summary>
	private ResultData(){}

}
