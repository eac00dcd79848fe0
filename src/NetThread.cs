/*
 * Runs a worker loop that owns one TCP connection and one UDP multicast listener and cuts their
 * bytes into packets for the main loop. When no command is queued, WorkerProc polls both sockets;
 * otherwise it passes the command to loop.SendMessage. A TCP connect starts asynchronously, and
 * its completion comes back as a CMD_NETTHREADCONNECT_RESULT message, so OnConnectResult, not the
 * callback, sets the connection fields. Each complete packet, header included, is posted to
 * ThreadPool.MainLoop with its cmd_type as the message id.
 */
using UnityEngine ;
using System ;
using System.Net ;
using System.Net.Sockets ;
using System.Runtime.InteropServices ;
using System.Threading ;

public class NetThread : WorkerThread
{
	private TcpClient m_tcpclient = null;
	private NetworkStream m_tcpstream = null;
	/// <summary>
	/// Bytes read but not yet framed; m_tcpcacheLen counts the valid bytes from offset 0, and a
	/// partial packet waits here for the next read.
	/// </summary>
	private byte[] m_tcpcache = new byte[1024*10];
	private int m_tcpcacheLen;
	
	private UdpClient m_udpclient = null;
	/// <summary>
	/// Holds one datagram at a time and is emptied after each one, so a packet split across
	/// datagrams is not rebuilt.
	/// </summary>
	private byte[] m_udpcache = new byte[1024*10];
	private int m_udpcacheLen;

	/// <summary>
	/// Set from BeginConnect until OnConnectResult runs; while it is set, OnStartConnect ignores
	/// new requests.
	/// </summary>
	private bool m_bConnecting = false;

	public NetThread(MessageLoop loop) : base(loop) {}

	protected override void WorkerProc()
	{
		Debug.Log("NetThread Start");
		MessageLoop loop = ThreadPool.NetLoop;

		loop.RegisterMessage(MsgID.CMD_SEND_PROTO, new Action<byte[]>(OnSendProto));
		loop.RegisterMessage(MsgID.CMD_START_CONNECT, new Action<String, int>(OnStartConnect));
		loop.RegisterMessage(MsgID.CMD_CLOSE_CONNECT, new Action(OnCloseConnect));

		loop.RegisterMessage(MsgID.CMD_START_LISTEN_UDP, new Action(OnStartListenUDP));
		loop.RegisterMessage(MsgID.CMD_STOP_LISTEN_UDP, new Action(OnStopListenUDP));

		loop.RegisterMessage(MsgID.CMD_NETTHREADCONNECT_RESULT, new Action<IAsyncResult>(OnConnectResult));

		while(true)
		{
			Message msg = loop.GetMessage();
			if (msg == null)
			{
				// The 10 ms sleep happens only when neither socket yielded data, so a busy socket
				// is read again at once.
				bool bTcpFail = false;
				bool bUdpFail = false;
				if (OnReceiveTCPProto() == false)
				{
					bTcpFail = true;
				}
				if (OnReceiveUDPProto() == false)
				{
					bUdpFail = true;
				}

				if (bTcpFail == true && bUdpFail == true)
				{
					Thread.Sleep(10);
				}
			}
			else if (msg.id == MsgID.CMD_QUIT_THREAD)
			{
				break;
			}
			else
			{
				loop.SendMessage(msg.id,msg.list);
			}
		}

		Debug.Log("Exit NetThread");
	}

	/// <summary>
	/// On success the stream is taken, which OnSendProto and OnReceiveTCPProto test for, the TCP
	/// cache is emptied and CMD_CONNECT_SUCCESS is posted with the client; in every case
	/// m_bConnecting is cleared.
	/// </summary>
	private void OnConnectResult(IAsyncResult ar)
	{
		if (ar.IsCompleted && m_tcpclient != null && m_tcpclient.Connected == true)
		{
			m_tcpclient.SendTimeout = 50;
			m_tcpstream = m_tcpclient.GetStream();
			m_tcpcacheLen = 0;

			ThreadPool.MainLoop.PostMessage(MsgID.CMD_CONNECT_SUCCESS, new object[]{m_tcpclient});

			Debug.Log("Tcp Ready");
		}
		else
		{
			// The failed client is closed here, as the next START_CONNECT replaces it.
			if (m_tcpclient != null)
			{
				m_tcpclient.Close();
				m_tcpclient = null;
			}
			Debug.Log("Tcp Failed");
		}

		m_bConnecting = false;
	}

	private void OnStartConnect(String ipAddr, int port)
	{
		try
		{
			// Ignores a second connect request while one is pending. An open connection is closed
			// first, so that the new request goes out on a connection of its own.
			if (m_bConnecting == true)
			{
				return;
			}

			if (m_tcpclient != null && m_tcpclient.Connected == true)
			{
				OnCloseConnect();
			}

			m_tcpclient = new TcpClient();
			// m_bConnecting is set only after BeginConnect returns, so a throw here leaves it
			// false and a later request can try again.
			m_tcpclient.BeginConnect(ipAddr, port, OnConnectCallback, null);

			m_bConnecting = true;
		}
		catch(ArgumentNullException e)
		{
			// On failure the client is dropped and every command still queued in m_loop is
			// discarded.
			m_tcpclient = null;
			m_tcpstream = null;
			Debug.LogErrorFormat("ArgumentNullException: {0}", e);

			//clear message
			m_loop.ClearMessageQueue();
		}
		catch(SocketException e)
		{
			m_tcpclient = null;
			m_tcpstream = null;
			Debug.LogErrorFormat("SocketException: {0}", e);

			//clear message
			m_loop.ClearMessageQueue();
		}
	}

	/// <summary>
	/// Called when the connect completes or fails, possibly off the worker thread, so it only posts
	/// the result to m_loop.
	/// </summary>
	private void OnConnectCallback(IAsyncResult ar)
	{
		m_loop.PostMessage(MsgID.CMD_NETTHREADCONNECT_RESULT, new object[]{ar});
	}

	private void OnCloseConnect()
	{
		try
		{
			// While a connect is pending, m_tcpstream is still null and only the client is closed.
			// When no client exists, this throws, the empty catch swallows it, and
			// DISCONNECT_SUCCESS is not posted.
			if (m_tcpstream != null)
			{
				m_tcpstream.Close();
			}
			m_tcpclient.Close();
			m_tcpstream = null;
			m_tcpclient = null;
			ThreadPool.MainLoop.PostMessage(MsgID.CMD_DISCONNECT_SUCCESS, new object[0]);
		}
		catch
		{
		}
	}

	private void OnSendProto(byte[] senddata)
	{
		try
		{
			// Without a ready stream, including while a connect is pending, the data is dropped
			// silently.
			if (m_tcpstream != null)
			{
				m_tcpstream.Write(senddata, 0, senddata.Length);
			}
		}
		catch
		{
			// A failed or timed-out write closes the connection, which posts
			// CMD_DISCONNECT_SUCCESS to the main loop.
			OnCloseConnect();
		}
	}

	private bool OnReceiveTCPProto()
	{
		if (m_tcpstream == null)
		{
			return false;
		}
		if (m_tcpstream.DataAvailable == false)
		{
			return false;
		}
		int len = m_tcpstream.Read(m_tcpcache, m_tcpcacheLen, m_tcpcache.Length - m_tcpcacheLen);
		// A zero-byte read after DataAvailable reported data throws rather than returning false.
		if (len == 0) throw new Exception("OnReceiveProto No Data\n");
		m_tcpcacheLen += len;

		// Any incomplete trailing packet left by SearchTCPPackage stays at the start of the cache,
		// and the next read appends to it.
		SearchTCPPackage();
		return true;
	}

	/// <summary>
	/// A packet is a common_package_t header of Marshal.SizeOf bytes plus data_length payload
	/// bytes, decoded in place at offset 0. Say the header were 10 bytes, m_tcpcacheLen 30 and
	/// data_length 12: a 22-byte packet is posted, the last 8 bytes move to offset 0, and the loop
	/// stops because 8 is under the header size.
	/// </summary>
	private void SearchTCPPackage()
	{
		int cmdLen = Marshal.SizeOf(typeof(common_package_t));
		while (true)
		{
			if (m_tcpcacheLen < 0)
			{
				throw new Exception("SearchPackage m_index < 0");
			}
			if (m_tcpcacheLen == 0)
			{
				break;
			}
			if (m_tcpcacheLen < cmdLen)
			{
				break;
			}

			common_package_t proto = (common_package_t)NetManager.Instance.BytesToStruct(m_tcpcache, 0, typeof(common_package_t));
			if (m_tcpcacheLen < cmdLen + proto.data_length)
			{
				break;
			}

			byte[] data = new byte[cmdLen + proto.data_length];
			Array.Copy(m_tcpcache, data, data.Length);
			
			ThreadPool.MainLoop.PostMessage(proto.cmd_type,new object[]{data});

			if (m_tcpcacheLen == data.Length)
			{
				m_tcpcacheLen = 0;
				break;
			}
			

			Array.Copy(m_tcpcache, data.Length, m_tcpcache, 0, m_tcpcacheLen - data.Length);
			m_tcpcacheLen = m_tcpcacheLen - data.Length;
		}
	}

	/// <summary>
	/// Any existing listener is closed first; on failure m_udpclient is set to null, so
	/// OnReceiveUDPProto stops polling UDP.
	/// </summary>
	private void OnStartListenUDP()
	{
		try{
			if (m_udpclient != null)
			{
				OnStopListenUDP();
			}

			m_udpclient = new System.Net.Sockets.UdpClient(ProtoDef.MULTICAST_GROUP_PORT);
			m_udpclient.JoinMulticastGroup(IPAddress.Parse(ProtoDef.MULTICAST_GROUP_ADDRESS));
			
			Debug.Log("Udp Ready");
		}
		catch(Exception e)
		{
			m_udpclient = null;
			Debug.Log(e.Message);
		}
	}

	private void OnStopListenUDP()
	{
		try{
			if (m_udpclient != null)
			{
				m_udpclient.Close();
				m_udpclient = null;

				Debug.Log("Udp Closed");
			}
		}
		catch(Exception e)
		{
			Debug.Log(e.Message);
		}
	}

	/// <summary>
	/// Takes one datagram per call and returns true even when it is dropped or empty, so WorkerProc
	/// does not sleep after it.
	/// </summary>
	private bool OnReceiveUDPProto()
	{
		if (m_udpclient == null)
		{
			return false;
		}
		// Poll also sees an empty datagram, which Available counts as no data.
		if (m_udpclient.Client.Poll(0, SelectMode.SelectRead) == false)
		{
			return false;
		}

		IPEndPoint addr = null;

		byte[] bytes = m_udpclient.Receive(ref addr);
		// Datagrams over 10240 bytes are discarded whole rather than truncated.
		if (bytes.Length > m_udpcache.Length)
		{
			Debug.LogWarningFormat("Udp datagram of {0} bytes dropped", bytes.Length);
			return true;
		}
		Array.Copy(bytes, m_udpcache, bytes.Length);
		m_udpcacheLen = bytes.Length;

		if (m_udpcacheLen == 0) return true;

		SearchUDPPackage();

		m_udpcacheLen = 0;
		return true;

	}

	/// <summary>
	/// Uses the same framing as SearchTCPPackage over the single datagram in m_udpcache; the caller
	/// then discards any trailing partial packet.
	/// </summary>
	private void SearchUDPPackage()
	{
		int cmdLen = Marshal.SizeOf(typeof(common_package_t));
		while (true)
		{
			if (m_udpcacheLen < 0)
			{
				throw new Exception("SearchPackage m_index < 0");
			}
			if (m_udpcacheLen == 0)
			{
				break;
			}
			if (m_udpcacheLen < cmdLen)
			{
				break;
			}

			common_package_t proto = (common_package_t)NetManager.Instance.BytesToStruct(m_udpcache, 0, typeof(common_package_t));
			if (m_udpcacheLen < cmdLen + proto.data_length)
			{
				break;
			}

			byte[] data = new byte[cmdLen + proto.data_length];
			Array.Copy(m_udpcache, data, data.Length);
			
			ThreadPool.MainLoop.PostMessage(proto.cmd_type,new object[]{data});

			if (m_udpcacheLen == data.Length)
			{
				m_udpcacheLen = 0;
				break;
			}

			Array.Copy(m_udpcache, data.Length, m_udpcache, 0, m_udpcacheLen - data.Length);
			m_udpcacheLen = m_udpcacheLen - data.Length;
		}
	}	
}
