/*
 * Lazily created singleton that forwards open and close requests to the port thread and tracks the
 * connection state that thread reports back through UI_UPDATE_PORT_STATUS on the main loop.
 */
using System;
using UnityEngine;

/// <summary>
/// 管理串口连接动作
/// 
/// 注意：所有对外函数都放到串口处理线程执行
/// 
/// 策略，游戏一运行开始，启动串口连接线程，此线程一直保持生命周期
/// </summary>
public class SerialPortManager
{
	private bool m_isConnected = false;
	private string m_curPortName = null;
	public bool IsConnected{get{ return m_isConnected;}}
	public string CurPortName{get{ return m_curPortName;}}

	private static SerialPortManager m_Ins;
	public static SerialPortManager Instance
	{
		get
		{
			if (m_Ins == null)
			{
				m_Ins = new SerialPortManager();
			}
			return m_Ins;
		}
	}

	private SerialPortManager()
	{

		Debug.Log("SerialPortManager");
		m_isConnected = false;
		ThreadPool.MainLoop.RegisterMessage(MsgID.UI_UPDATE_PORT_STATUS, OnUpdatePortStatus);
	}

	//连接到指定的串口
	public void OpenPort(string portname)
	{
		// Nothing changes here; IsConnected updates only when the status message arrives.
		ThreadPool.PortLoop.PostMessage(MsgID.CMD_OPEN_SERIAL_PORT, portname);
	}

	public void ClosePort()
	{
		ThreadPool.PortLoop.PostMessage(MsgID.CMD_CLOSE_SERIAL_PORT);
	}


	//加入主线程监听串口线程连接状态，断开状态
	void OnUpdatePortStatus(string info)
	{
		if (info.StartsWith("Connected"))
		{
			m_isConnected = true;
			// Takes the text after the 12-character prefix, so "Connected : COM3" yields "COM3";
			// any other message clears the state.
			int startpos = "Connected : ".Length;
			m_curPortName = info.Substring(startpos);
		}
		else
		{
			m_isConnected = false;
			m_curPortName = string.Empty;
		}
	}

}
