// Stand-in for the referee server, which is not here. It speaks the client's wire format with the
// client's own structs: a frame is a common_package_t followed by data_length bytes. It logs clients
// in, counts their heartbeats, and sends frames that its standard input names:
//   send CMD HEX [N]    a frame of that cmd_type and payload to every logged-in client over TCP;
//                       with N, its first N bytes go out a fifth of a second before the rest
//   multicast CMD HEX   the same frame as one datagram to the multicast group, on the loopback
//   close               closes every client connection
//   wait SECONDS, quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

public static class Program
{
	class Connection
	{
		public TcpClient client;
		public NetworkStream stream;
		public int robotID;
	}

	static List<Connection> m_connections = new List<Connection>();
	static int m_heartbeats;

	// NetManager has the same two conversions, but its Instance starts the client's threads.
	static byte[] StructToBytes(object obj)
	{
		int size = Marshal.SizeOf(obj);
		byte[] bytes = new byte[size];
		IntPtr ptr = Marshal.AllocHGlobal(size);
		Marshal.StructureToPtr(obj, ptr, false);
		Marshal.Copy(ptr, bytes, 0, size);
		Marshal.FreeHGlobal(ptr);
		return bytes;
	}

	static T BytesToStruct<T>(byte[] bytes)
	{
		IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
		Marshal.Copy(bytes, 0, ptr, Math.Min(bytes.Length, Marshal.SizeOf(typeof(T))));
		T obj = Marshal.PtrToStructure<T>(ptr);
		Marshal.FreeHGlobal(ptr);
		return obj;
	}

	static byte[] Frame(int cmd, byte[] payload)
	{
		common_package_t head = new common_package_t();
		head.receiver_id = ProtoDef.ALL_RECEIVER;
		head.sender_id = ProtoDef.SERVER_ID;
		head.cmd_type = (ushort)cmd;
		head.data_length = (ushort)payload.Length;
		byte[] h = StructToBytes(head);
		byte[] frame = new byte[h.Length + payload.Length];
		Array.Copy(h, frame, h.Length);
		Array.Copy(payload, 0, frame, h.Length, payload.Length);
		return frame;
	}

	static void Say(string line)
	{
		Console.Out.WriteLine(line);
		Console.Out.Flush();
	}

	static bool ReadAll(NetworkStream stream, byte[] buffer)
	{
		int read = 0;
		while (read < buffer.Length)
		{
			int n = stream.Read(buffer, read, buffer.Length - read);
			if (n == 0)
				return false;
			read += n;
		}
		return true;
	}

	static void Serve(Connection c)
	{
		byte[] head = new byte[Marshal.SizeOf(typeof(common_package_t))];
		try
		{
			while (ReadAll(c.stream, head))
			{
				common_package_t h = BytesToStruct<common_package_t>(head);
				byte[] data = new byte[h.data_length];
				if (!ReadAll(c.stream, data))
					break;
				Say(string.Format("frame cmd={0} sender={1} length={2}", h.cmd_type, h.sender_id, h.data_length));
				if (h.cmd_type == MsgID.NET_CMD_CLIENT_LOGIN)
					Login(c, BytesToStruct<pkg_login_request_t>(data));
				else if (h.cmd_type == MsgID.NET_CMD_CLIENT_HEARTBEAT)
					Say("heartbeats " + Interlocked.Increment(ref m_heartbeats));
			}
		}
		catch (Exception)
		{
		}
		lock (m_connections)
			m_connections.Remove(c);
		c.client.Close();
		Say("closed robot " + c.robotID);
	}

	static void Login(Connection c, pkg_login_request_t request)
	{
		string name = Encoding.ASCII.GetString(request.robot_name).TrimEnd('\0');
		uint result;
		lock (m_connections)
		{
			if (request.robot_id < 1 || request.robot_id > 10)
				result = LoginResult.LOGIN_PERMISSION_DENIED;
			else if (m_connections.Exists(o => o != c && o.robotID == request.robot_id))
				result = LoginResult.LOGIN_ALREADY_EXISTS;
			else
			{
				result = LoginResult.LOGIN_OK;
				c.robotID = request.robot_id;
			}
		}
		Say(string.Format("login id={0} name={1} result={2}", request.robot_id, name, result));
		pkg_login_reply_t reply = new pkg_login_reply_t();
		reply.result = result;
		byte[] frame = Frame(MsgID.NET_CMD_CLIENT_LOGIN, StructToBytes(reply));
		c.stream.Write(frame, 0, frame.Length);
	}

	static byte[] Hex(string hex)
	{
		byte[] bytes = new byte[hex.Length / 2];
		for (int i = 0; i < bytes.Length; ++i)
			bytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
		return bytes;
	}

	public static void Main(string[] args)
	{
		string address = args.Length > 0 ? args[0] : "127.0.0.1";
		TcpListener listener = new TcpListener(IPAddress.Parse(address), DataManager.LOGIN_PORT);
		listener.Start();
		Say("listening on " + listener.LocalEndpoint);
		Thread accept = new Thread(() => {
			while (true)
			{
				Connection c = new Connection();
				c.client = listener.AcceptTcpClient();
				c.stream = c.client.GetStream();
				lock (m_connections)
					m_connections.Add(c);
				Thread t = new Thread(() => Serve(c));
				t.IsBackground = true;
				t.Start();
			}
		});
		accept.IsBackground = true;
		accept.Start();

		UdpClient udp = new UdpClient();
		udp.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.Loopback.GetAddressBytes());
		IPEndPoint group = new IPEndPoint(IPAddress.Parse(ProtoDef.MULTICAST_GROUP_ADDRESS), ProtoDef.MULTICAST_GROUP_PORT);

		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				if (w.Length == 0)
					continue;
				if (w[0] == "quit")
					break;
				if (w[0] == "wait")
					Thread.Sleep(TimeSpan.FromSeconds(double.Parse(w[1], CultureInfo.InvariantCulture)));
				else if (w[0] == "close")
				{
					lock (m_connections)
						foreach (Connection c in m_connections)
							c.client.Client.Close();
				}
				else if (w[0] == "send" || w[0] == "multicast")
				{
					byte[] frame = Frame(int.Parse(w[1]), Hex(w.Length > 2 ? w[2] : ""));
					int split = w.Length > 3 ? int.Parse(w[3]) : frame.Length;
					if (w[0] == "multicast")
						udp.Send(frame, frame.Length, group);
					else
						lock (m_connections)
							foreach (Connection c in m_connections)
								if (c.robotID != 0)
								{
									c.stream.Write(frame, 0, split);
									if (split < frame.Length)
									{
										Thread.Sleep(200);
										c.stream.Write(frame, split, frame.Length - split);
									}
								}
					Say(w[0] + " cmd=" + w[1] + " length=" + (frame.Length - 6));
				}
				else
					Say("unknown command " + w[0]);
			}
			catch (Exception e)
			{
				Say("error: " + e.Message);
			}
		}
	}
}
