/*
 * Checks logging in against a Referee that records what the server side receives. Scene.LoginAs
 * and Scene.Logout drive the shared scene, and Client.Run starts a second client with its own
 * directory and script. The tests cover what a login shows and stores, the heartbeat, refused and
 * automatic logins, a close from the server, and which multicast game frames are applied.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("Scene")]
public class LoginTests
{
	DataManager m_data = DataManager.Instance;

	[Fact]
	public void LoginAndLogout()
	{
		using (Referee referee = new Referee())
		{
			// Dropdown index 2 logs in as robot 3; the id is written to Login.bin and the HP bar
			// turns red.
			Scene.LoginAs(2, "alice");
			Assert.True(referee.WaitFor("login id=3 name=alice result=0"));
			Assert.Contains("Login : Success", Log.Text);
			Scene.Run(0.1f);
			Assert.Equal("Logout", Scene.Text("btnLogin/Text"));
			Assert.Contains("color=(0,1,0,1)", Scene.Line("LoginWidget/imgSig"));
			Assert.Contains("color=(1,0.2,0.2,1)", Scene.Line("HPSlider/imgNowHP"));
			Assert.Contains("color=(1,0.2,0.2,1)", Scene.Line("BattlePanel/RobomasterSig"));
			Assert.Contains("sprite=Connected", Scene.Line("ConnectStatusWidget/imgLoginSig"));
			Assert.Equal(new byte[] { 3 }, File.ReadAllBytes("Login.bin"));

			// Clicking again logs out. After 3.5 s Split still gives two parts, so no new login
			// follows.
			Scene.Do("click btnLogin");
			Assert.True(referee.WaitFor("closed robot 3"));
			Assert.Equal(0, m_data.LoginStatus);
			Scene.Run(0.1f);
			Assert.Equal("Login", Scene.Text("btnLogin/Text"));
			Scene.Wait(3.5);
			Assert.Equal(2, referee.Output.Split("login id=").Length);
			Scene.Modules(false);
		}
	}

	[Fact]
	public void HeartbeatOnceASecondWhileLoggedIn()
	{
		using (Referee referee = new Referee())
		{
			// No heartbeat (cmd=11) goes out while logged out. Logged in as robot 6, three seconds
			// bring two to four empty ones, and the colours turn blue.
			Scene.Wait(1.5);
			Assert.DoesNotContain("cmd=11", referee.Output);
			Scene.LoginAs(6, "blue");
			int before = referee.Output.Split("cmd=11").Length;
			Scene.Wait(3);
			int beats = referee.Output.Split("cmd=11 sender=6 length=0").Length - before;
			Assert.InRange(beats, 2, 4);
			Assert.Contains("color=(0.2,0.4,1,1)", Scene.Line("HPSlider/imgNowHP"));
			Scene.Logout();
		}
	}

	[Fact]
	public void RefusedLoginsAndAnotherIdInTheSameRun()
	{
		using (Referee referee = new Referee())
		{
			Scene.LoginAs(2, "alice");
			string output;
			// The scene already holds robot 3, so the second client's first try is refused. Its
			// next pick, index 3, logs in as robot 4.
			Client.Run(Client.NewDir(), "wait 1\nkeydown F1\nkeyup F1\nwait 0.3\nselect dropRobotID 2\nclick btnLogin\nwait 0.5\n"
				+ "select dropRobotID 3\nclick btnLogin\nwait 1.5\nquit\n", out output);
			Assert.Contains("Login : Failed With Already Exists", output);
			Assert.Contains("Login : Success", output.Substring(output.IndexOf("Already Exists")));
			Assert.Contains("login id=4 name= result=0", referee.Output);

			Scene.Logout();
		}
	}

	[Fact]
	public void LoginBinLogsInByItself()
	{
		using (Referee referee = new Referee())
		{
			string dir = Client.NewDir();
			// A Login.bin holding 5 logs the client in as robot 5, named RED5, without any click.
			File.WriteAllBytes(Path.Combine(dir, "Login.bin"), new byte[] { 5 });
			string output;
			Client.Run(dir, "wait 5\nquit\n", out output);
			Assert.Contains("Login : Success", output);
			Assert.Contains("login id=5 name=RED5 result=0", referee.Output);

			// A stored 0, which no option matches, leaves the Login button working.
			dir = Client.NewDir();
			File.WriteAllBytes(Path.Combine(dir, "Login.bin"), new byte[] { 0 });
			Client.Run(dir, "wait 1\nkeydown F1\nkeyup F1\nwait 0.3\nselect dropRobotID 5\nclick btnLogin\nwait 1\nquit\n", out output);
			Assert.Contains("login id=6 name= result=0", referee.Output);
		}
	}

	[Fact]
	public void ServerCloseIsNoticed()
	{
		using (Referee referee = new Referee())
		{
			Scene.LoginAs(2, "alice");
			referee.Send("close");
			Assert.True(Scene.WaitFor(() => m_data.LoginStatus == 0, 5));
			Assert.Contains("Disconnect Server", Log.Text);
			LoginManager.Instance.Manual = true;
			Scene.Modules(false);
		}
	}

	/// <summary>
	/// Builds a pkg_game_info_t through StructFactory with the two scores and returns its bytes in
	/// hex for the referee's multicast command.
	/// </summary>
	static string GameInfo(byte red, byte blue)
	{
		pkg_game_info_t info = (pkg_game_info_t)StructFactory.Instance.Create(typeof(pkg_game_info_t));
		info.scoreR = red;
		info.scoreB = blue;
		return Referee.Hex(NetManager.Instance.StructToBytes(info));
	}

	[Fact]
	public void MulticastFramesArriveWhileListening()
	{
		using (Referee referee = new Referee())
		{
			Scene.LoginAs(2, "alice");
			Scene.Wait(0.5);
			// An empty datagram ahead of the frame is passed over.
			using (UdpClient udp = new UdpClient())
				udp.Send(new byte[0], 0, new IPEndPoint(IPAddress.Parse(ProtoDef.MULTICAST_GROUP_ADDRESS), ProtoDef.MULTICAST_GROUP_PORT));
			// While logged in but not listening, a frame still updates the scores and the tab
			// panel.
			referee.Send("multicast 4 " + GameInfo(7, 9));
			Assert.True(Scene.WaitFor(() => m_data.ScoreRed == 7));
			Scene.Do("keydown Tab");
			Scene.Run(0.1f);
			Assert.Equal("7", Scene.Text("TabPanel/textLeftScore"));
			Assert.Equal("9", Scene.Text("TabPanel/textRightScore"));
			Scene.Do("keyup Tab");

			Scene.Modules(true);
			// Listening also takes frames and stopping drops them. After a logout frames are
			// dropped even with listening on; the last click turns listening off again.
			Scene.Do("click btnStartListen");
			Assert.Equal("StopListen", Scene.Text("btnStartListen/Text"));
			Assert.Contains("color=(0,1,0,1)", Scene.Line("UDPWidget/imgSig"));
			Scene.Wait(0.5);
			referee.Send("multicast 4 " + GameInfo(3, 4));
			Assert.True(Scene.WaitFor(() => m_data.ScoreRed == 3));

			Scene.Do("click btnStartListen");
			Assert.Equal("StartListen", Scene.Text("btnStartListen/Text"));
			Assert.Contains("color=(1,1,1,1)", Scene.Line("UDPWidget/imgSig"));
			Scene.Wait(0.5);
			referee.Send("multicast 4 " + GameInfo(5, 6));
			Assert.False(Scene.WaitFor(() => m_data.ScoreRed == 5, 1));

			Scene.Do("click btnStartListen");
			Scene.Wait(0.5);
			Scene.Logout();
			Scene.Wait(0.5);
			referee.Send("multicast 4 " + GameInfo(8, 8));
			Assert.False(Scene.WaitFor(() => m_data.ScoreRed == 8, 1));
			Scene.Modules(true);
			Scene.Do("click btnStartListen");
			Scene.Modules(false);
		}
	}
}
