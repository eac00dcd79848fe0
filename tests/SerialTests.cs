/*
 * Tests the client's serial link against a simulated robot. Robot joins two pseudo-terminals with
 * socat, linking one as COM3 in the client's working directory and reading the other on a
 * background thread; Frames cuts those bytes into 18-byte control frames. The first test covers
 * connecting, the frame's fields and CRCs, mouse sensitivity, the send rate and a failed open. The
 * second starts two clients in one session and checks that the later one exits with a warning.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The robot's end of a pseudo-terminal pair that socat makes, its other end linked as COM3 in the
/// client's working directory.
/// </summary>
public class Robot : IDisposable
{
	Process m_socat;
	List<byte> m_bytes = new List<byte>();

	public string Port;

	public Robot(string dir)
	{
		Port = Path.Combine(dir, "COM3");
		// The robot's end lives in a fresh directory, apart from the client's.
		string end = Path.Combine(Client.NewDir(), "robot");
		m_socat = Process.Start("socat", "pty,raw,echo=0,link=" + Port + " pty,raw,echo=0,link=" + end);
		// Waits up to 5 s for both links before the reader opens the robot end.
		Assert.True(SpinWait.SpinUntil(() => File.Exists(end) && File.Exists(Port), 5000));
		// Appends every byte read under the list's lock. It ends when a read returns 0 or throws
		// IOException, as when socat is killed.
		Thread reader = new Thread(() => {
			try
			{
				using (FileStream stream = new FileStream(end, FileMode.Open, FileAccess.Read))
				{
					byte[] buffer = new byte[1024];
					int n;
					while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
						lock (m_bytes)
							m_bytes.AddRange(buffer.Take(n));
				}
			}
			catch (IOException)
			{
			}
		});
		reader.IsBackground = true;
		reader.Start();
	}

	/// <summary>
	/// The frames received so far: 0x5A, length 12, then 16 more bytes.
	/// </summary>
	public List<byte[]> Frames()
	{
		byte[] b;
		lock (m_bytes)
			b = m_bytes.ToArray();
		List<byte[]> frames = new List<byte[]>();
		// Steps byte by byte to a 0x5A, 12 header, takes 18 bytes, then jumps past them (17 plus
		// the loop's 1). A frame whose 18 bytes haven't all arrived is left out.
		for (int i = 0; i + 18 <= b.Length; ++i)
		{
			if (b[i] == 0x5A && b[i + 1] == 12)
			{
				frames.Add(b.Skip(i).Take(18).ToArray());
				i += 17;
			}
		}
		return frames;
	}

	public void Clear()
	{
		lock (m_bytes)
			m_bytes.Clear();
	}

	public void Dispose()
	{
		if (!m_socat.HasExited)
			m_socat.Kill();
		m_socat.WaitForExit();
		// Deleting the link leaves no COM3 file for the client to open.
		File.Delete(Port);
	}
}

[Collection("Scene")]
public class SerialTests
{
	/// <summary>
	/// Signed 16-bit values at offsets 8 and 10, read in the host's byte order.
	/// </summary>
	static short X(byte[] f) { return BitConverter.ToInt16(f, 8); }
	static short Y(byte[] f) { return BitConverter.ToInt16(f, 10); }

	/// <summary>
	/// One input frame sent with the mouse moved by (2, 1), and the frame that carries it.
	/// </summary>
	static byte[] Move(Robot robot)
	{
		robot.Clear();
		Player.Execute("mouse 2 1");
		Player.Frame(0.04f);
		byte[] frame = null;
		// Waits up to 3 s for a frame with a non-zero X, which skips frames carrying no movement.
		Assert.True(SpinWait.SpinUntil(() => (frame = robot.Frames().FirstOrDefault(f => X(f) != 0)) != null, 3000));
		return frame;
	}

	[Fact]
	public void RobotControlOverTheSerialPort()
	{
		List<string> statuses = new List<string>();
		// Collects every port status message, such as "Connected : COM3", "Disconnected : COM3" or
		// "OpenFailed : COM3".
		ThreadPool.MainLoop.RegisterMessage(MsgID.UI_UPDATE_PORT_STATUS, new Action<string>(statuses.Add));
		using (Robot robot = new Robot(SceneFixture.Dir))
		{
			Assert.True(Scene.WaitFor(() => SerialPortManager.Instance.IsConnected, 5));
			Assert.Contains("Connected : COM3", statuses);
			Assert.Contains("sprite=Connected", Scene.Line("ConnectStatusWidget/imgPortSig"));
			Scene.Modules(true);
			Assert.Equal("COM3", Scene.Text("PortWidget/textSerialPort"));
			Assert.Contains("color=(0,1,0,1)", Scene.Line("PortWidget/imgSig"));
			Scene.Modules(false);

			// With W, LeftShift and Mouse0 held, the (2, 1) move reads 18, -9: nine times the
			// mouse, with Y negated. Byte 12 is 1 for the button, and the key word at 14 is 0x11.
			Scene.Do("keydown W", "keydown LeftShift", "keydown Mouse0");
			byte[] f = Move(robot);
			Assert.Equal(new byte[] { 0x5A, 12, 1 }, f.Take(3));
			// CRC8 over the three header bytes goes in byte 3, and CRC16 over the first 16 bytes
			// fills the last two.
			Assert.Equal(CRCCheck.GetCRC8(f, 3), f[3]);
			Assert.Equal(MsgID.CONTROL_PC_ROBOT, BitConverter.ToUInt16(f, 4));
			Assert.Equal(0, BitConverter.ToUInt16(f, 6));
			Assert.Equal(18, X(f));
			Assert.Equal(-9, Y(f));
			Assert.Equal(1, f[12]);
			Assert.Equal(0, f[13]);
			Assert.Equal(0x11, BitConverter.ToUInt16(f, 14));
			Assert.Equal(CRCCheck.GetCRC16(f, 16), BitConverter.ToUInt16(f, 16));
			Scene.Do("keyup W", "keyup LeftShift", "keyup Mouse0");

			Scene.Modules(true);
			// Sensitivity 1 raises the factor to 15, so (2, 1) becomes 30, -15. No keys are held,
			// so the key word is 0.
			Scene.Do("slide sensitiveSlider 1");
			Scene.Modules(false);
			f = Move(robot);
			Assert.Equal(30, X(f));
			Assert.Equal(-15, Y(f));
			Assert.Equal(0, BitConverter.ToUInt16(f, 14));
			Scene.Modules(true);
			Scene.Do("slide sensitiveSlider 0.6");

			// None while the module panel is open; about one every 33 ms of frames otherwise.
			Scene.Wait(0.3);
			robot.Clear();
			Scene.Wait(0.5);
			Assert.Empty(robot.Frames());
			Scene.Modules(false);
			// Frames still in flight from closing the panel arrive during the sleep and are
			// cleared before counting.
			Thread.Sleep(300);
			robot.Clear();
			for (int i = 0; i < 30; ++i)
				Player.Frame(1 / 60f);
			Thread.Sleep(500);
			Assert.Equal(15, robot.Frames().Count);
		}

		// Leaving the using block disposed the robot, so the client loses the port.
		Assert.True(Scene.WaitFor(() => !SerialPortManager.Instance.IsConnected, 5));
		Assert.Contains("Disconnected : COM3", statuses);
		Scene.Modules(true);
		Assert.Equal("", Scene.Text("PortWidget/textSerialPort"));
		Scene.Modules(false);

		// A port that failed to open is opened once it can be.
		string file = Path.Combine(SceneFixture.Dir, "COM3");
		// An empty regular file at COM3 fails to open as a port, and the client reports
		// OpenFailed.
		File.WriteAllText(file, "");
		Assert.True(Scene.WaitFor(() => statuses.Contains("OpenFailed : COM3"), 5));
		Assert.False(SerialPortManager.Instance.IsConnected);
		File.Delete(file);
		// Once the file is gone and a pty is linked again, the client connects on its own.
		using (Robot robot = new Robot(SceneFixture.Dir))
			Assert.True(Scene.WaitFor(() => SerialPortManager.Instance.IsConnected, 5));
		Assert.True(Scene.WaitFor(() => !SerialPortManager.Instance.IsConnected, 5));
	}

	[Fact]
	public void SecondClientInTheSameSessionExits()
	{
		string dir = Client.NewDir();
		// The first client reads "show" and then "quit" after 5 s. The second starts 2.5 s in with
		// no input while the first still runs. Each exit code goes to a file, the first's after
		// wait $! collects the background pipeline.
		string script = "(sleep 5; echo show; echo quit) | dotnet " + Client.StartDll + " > first.txt 2>&1 & "
			+ "sleep 2.5; dotnet " + Client.StartDll + " < /dev/null > second.txt 2>&1; echo $? > second.rc; wait $!; echo $? > first.rc";
		// setsid -w puts both clients in one new session and waits for bash to finish.
		Process p = Process.Start(new ProcessStartInfo("setsid", "-w bash -c \"" + script + "\"") { WorkingDirectory = dir });
		Assert.True(p.WaitForExit(30000));
		Assert.Contains("Warning: Client Already Exist", File.ReadAllText(Path.Combine(dir, "second.txt")));
		Assert.Equal("0", File.ReadAllText(Path.Combine(dir, "second.rc")).Trim());
		// The first client stayed up long enough for show to print its scene, BattlePanel
		// included.
		Assert.Contains("Canvas/BattlePanel", File.ReadAllText(Path.Combine(dir, "first.txt")));
		Assert.Equal("0", File.ReadAllText(Path.Combine(dir, "first.rc")).Trim());
	}
}
