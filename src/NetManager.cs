/*
 * Serves as the main thread's interface to the network thread. Connect, CloseConnect, SendProto
 * and the UDP calls only post commands to ThreadPool.NetLoop. Results come back as messages on
 * ThreadPool.MainLoop; the constructor registers their handlers, and GameManager runs them each
 * frame. SendProto builds a packet by marshaling a common_package_t header and prepending it to
 * the payload.
 */
using UnityEngine;
using System.IO;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.InteropServices;

public class NetManager
{
	#region 单例相关
	private DataManager m_data;
	NetManager ()
	{
		m_data = DataManager.Instance;

		ThreadPool.MainLoop.RegisterMessage (MsgID.CMD_CONNECT_SUCCESS, new Action<TcpClient>(OnConnectSuccess));
		ThreadPool.MainLoop.RegisterMessage (MsgID.CMD_DISCONNECT_SUCCESS, new Action(OnDisconnectSuccess));
	}
	
	private static NetManager m_Ins = null;
	
	public static NetManager Instance{
		get { 
			if (m_Ins == null) {
				m_Ins = new NetManager ();
			}
			return m_Ins;
		}
	}
	#endregion

	public string GetLocalIP()
	{
		string localIP = string.Empty;
		IPAddress[] ips = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
		foreach (IPAddress ip in ips)
		{
			// Keeps the last IPv4 address in the host's list, or returns an empty string if there
			// is none.
			if (ip.AddressFamily == AddressFamily.InterNetwork)
			{
				localIP = ip.ToString();
			}
		}
		return localIP;
	}
	
	//结构体转为byte[]
	public byte[] StructToBytes(object structObj)
	{
		// The bytes follow the struct's marshaled layout and are copied through a temporary
		// unmanaged buffer.
		int size = Marshal.SizeOf(structObj);
		byte[] bytes = new byte[size];
		IntPtr structPtr = Marshal.AllocHGlobal(size);
		//将结构体拷到分配好的内存空间
		Marshal.StructureToPtr(structObj, structPtr, false);
		//从内存空间拷到byte数组
		Marshal.Copy(structPtr, bytes, 0, size);
		//释放内存空间
		Marshal.FreeHGlobal(structPtr);
		return bytes;
	}

	//byte[]转为struct
	public object BytesToStruct(byte[] bytes,int startIndex,Type type)
	{
		//得到结构体的大小
		int size = Marshal.SizeOf(type);
		//byte数组的长度小于结构体的大小，直接返回null
		if(size > bytes.Length-startIndex)
		{
			// For a 10-byte struct, a 12-byte array with startIndex 4 leaves only 8 bytes, so the
			// result is null.
			return null;
		}
		//分配结构体大小的内存空间
		IntPtr structPtr = Marshal.AllocHGlobal(size);
		//将byte数组拷到分配好的内存空间
		Marshal.Copy(bytes, startIndex, structPtr, size);
		//将内存空间转换为目标结构体
		object obj = Marshal.PtrToStructure(structPtr, type);
		//释放内存空间
		Marshal.FreeHGlobal(structPtr);
		return obj;
	}

	//获取UDP的报文头长度
	public int GetUDPHeaderLen()
	{
		// Marshaled size of the header that SendProto prepends.
		return Marshal.SizeOf(typeof(common_package_t));
	}

	public int GetV3HeaderLen()
	{
		return Marshal.SizeOf(typeof(common_package_v3));
	}

	public void SendProto(int msgid, byte[] data)
	{
		common_package_t pkg = (common_package_t)StructFactory.Instance.Create(typeof(common_package_t));
		
		// data_length is cast to ushort, so a payload longer than 65535 bytes is recorded modulo
		// 65536.
		pkg.cmd_type = (ushort)msgid;
		pkg.data_length = (ushort)data.Length;
		// The byte cast wraps: RobotID 1 gives 0, and RobotID 0 gives 255.
		pkg.sender_id = (byte)(DataManager.Instance.RobotID - 1);
		pkg.receiver_id = 128;
		byte[] head_array = StructToBytes (pkg);
		
		byte[] ret_array = new byte[data.Length + Marshal.SizeOf(typeof(common_package_t))];
		
		System.Array.Copy (head_array, 0, ret_array, 0, head_array.Length);
		System.Array.Copy (data, 0, ret_array, head_array.Length, data.Length);
		
		// The finished buffer is passed as the single posted argument, so the net thread's handler
		// receives one byte[].
		ThreadPool.NetLoop.PostMessage (MsgID.CMD_SEND_PROTO, ret_array);
	}
	
	public void Connect(string serverIp, int port)
	{
		m_ip = serverIp;
		m_port = port;
		// Posts the ip and port as two separate arguments for the net thread's connect handler.
		ThreadPool.NetLoop.PostMessage (MsgID.CMD_START_CONNECT, serverIp, port);
	}

	//连接线程连接成功
	void OnConnectSuccess(TcpClient client)
	{    
		Debug.Log("Connect Server Success");
	}

	public void CloseConnect()
	{
		ThreadPool.NetLoop.PostMessage (MsgID.CMD_CLOSE_CONNECT);
	}

	private string m_ip;
	private int m_port;

	//只有server关闭连接，才会接收线程通知连接中断
	//或者网络异常，接收线程也会通知连接中断
	void OnDisconnectSuccess()
	{
		Debug.Log ("Disconnect Server");
		ThreadPool.NetLoop.PostMessage (MsgID.CMD_STOP_LISTEN_UDP);
		// Only a logged-in state is reset; a status of DISCONNECTED is left unchanged.
		if(m_data.LoginStatus == DataManager.LOGIN_STATUS_LOGINED)
			m_data.LoginStatus = DataManager.LOGIN_STATUS_NORMAL;
	}

	/// <summary>
	/// 发送消息给net线程，让net线程开启UDP端口监听
	/// 或TCP开始监听
	/// 在这只打开UDP端口
	/// </summary>
	public void StartListenUDPPort()
	{
		ThreadPool.NetLoop.PostMessage (MsgID.CMD_START_LISTEN_UDP);
	}

	/// <summary>
	/// 发送消息给net线程，让net线程关闭UDP端口监听
	/// 或TCP停止监听
	/// 在这只关闭UDP端口
	/// </summary>
	public void StopListenUDPPort()
	{
        ThreadPool.NetLoop.PostMessage (MsgID.CMD_STOP_LISTEN_UDP);
	}
}
