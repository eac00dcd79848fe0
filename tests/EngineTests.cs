/*
 * Drives the client's scene end to end: tests press keys, click and pick dropdown options through
 * Scene.Do, let time pass with Scene.Run, then check the printed text, colour, sprite, alpha or
 * position of named objects. Tests in the "Scene" collection, these and the login tests, run one
 * at a time against one scene. Most of them end by releasing held keys and closing the panels they
 * opened. Two tests start separate clients with Client.Run from a command script and read their
 * output.
 */
using System;
using System.Linq;
using System.Threading;
using TransitionalObjects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Scene")]
public class EngineTests
{
	DataManager m_data = DataManager.Instance;

	[Fact]
	public void StartBringsUpTheLoopsAndHidesThePanels()
	{
		// At start the three loops exist under ui, net and port. The tab and settings panel paths
		// print nothing, while the battle panel's HP text does.
		Assert.NotNull(ThreadPool.Instance.GetMessageLoop("ui"));
		Assert.NotNull(ThreadPool.Instance.GetMessageLoop("net"));
		Assert.NotNull(ThreadPool.Instance.GetMessageLoop("port"));
		Assert.Empty(Scene.Lines("TabPanel/textLeftScore"));
		Assert.Empty(Scene.Lines("SetModulePanel/textVersion"));
		Assert.NotNull(Scene.Line("BattlePanel/HPSlider/textNowHP"));
	}

	[Fact]
	public void QuitStopsTheNetAndPortThreads()
	{
		string output;
		// A fresh client in a new directory waits a second and quits. Exit code 0 and these log
		// lines show that quit stops the net and port threads and destroys the GameManager.
		int code = Client.Run(Client.NewDir(), "wait 1\nquit\n", out output);
		Assert.Equal(0, code);
		Assert.Contains("NetThread Start", output);
		Assert.Contains("Exit NetThread", output);
		Assert.Contains("PortThread Exit", output);
		Assert.Contains("GameManager OnDestroy", output);
	}

	[Fact]
	public void VideoCaptureStartsTheCaptureDeviceAndReopens()
	{
		Assert.Contains("texture=USB Capture", Scene.Line("VideoPanel/rawImage"));
		Assert.Contains("sprite=Connected", Scene.Line("ConnectStatusWidget/imgVideoSig"));
		// F1 opens the settings panel. The two options match the names the stub
		// WebCamTexture.devices reads from WEBCAM_DEVICES, so the environment must list exactly
		// these, in this order.
		Scene.Do("keydown F1", "keyup F1");
		Scene.Run(0.1f);
		Dropdown dropdown = GameObject.Find("VideoCaptureWidget/dropdown").GetComponent<Dropdown>();
		Assert.Equal(new[] { "USB Capture", "Front Cam" }, dropdown.options.Select(o => o.text));
		Assert.Equal("Close", Scene.Text("btnStart/Text"));
		Assert.Contains("color=(0,1,0,1)", Scene.Line("VideoCaptureWidget/imgSig"));

		// While capture runs the button reads Close. Clicking it flips the label to Open, drops
		// the video to the NoSignal texture and clears both indicators.
		Scene.Do("click btnStart");
		Assert.Equal("Open", Scene.Text("btnStart/Text"));
		Assert.Contains("texture=NoSignal", Scene.Line("VideoPanel/rawImage"));
		Assert.Contains("color=(1,1,1,1)", Scene.Line("VideoCaptureWidget/imgSig"));
		Assert.Contains("sprite=Disconnected", Scene.Line("ConnectStatusWidget/imgVideoSig"));

		// Picking option 1 before Start reopens capture on the second device. The closing F1 hides
		// the panel again.
		Scene.Do("select VideoCaptureWidget/dropdown 1", "click btnStart");
		Scene.Run(0.1f);
		Assert.Contains("texture=Front Cam", Scene.Line("VideoPanel/rawImage"));
		Assert.Contains("sprite=Connected", Scene.Line("ConnectStatusWidget/imgVideoSig"));
		Scene.Do("keydown F1", "keyup F1");
	}

	[Fact]
	public void KeysShowThePanelsAndLockTheCursor()
	{
		// Tab shows twelve item names only while it is held.
		Scene.Do("keydown Tab");
		Scene.Run(0.1f);
		Assert.Equal(12, Scene.Lines("Item/textName").Length);
		Scene.Do("keyup Tab");
		Assert.Empty(Scene.Lines("Item/textName"));

		// F1 opens the settings panel and frees the cursor. The mini-map button starts tinted; one
		// click hides the mini-map and turns the button white, and a second click restores both.
		// Another F1 closes the panel and locks the cursor.
		Scene.Do("keydown F1", "keyup F1");
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Assert.Equal("2.0.0.5", Scene.Text("textVersion"));
		Assert.Contains("color=(0.68,1,0.63,1)", Scene.Line("Buttons/btnMiniMap"));
		Scene.Do("click btnMiniMap");
		Assert.Empty(Scene.Lines("MiniMap/MapAttackRune/imgFrame"));
		Assert.Contains("color=(1,1,1,1)", Scene.Line("Buttons/btnMiniMap"));
		Scene.Do("click btnMiniMap");
		Assert.NotEmpty(Scene.Lines("MiniMap/MapAttackRune/imgFrame"));
		Assert.False(GameObject.Find("btnRadar").GetComponent<Button>().interactable);
		Scene.Do("keydown F1", "keyup F1");
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Assert.Empty(Scene.Lines("textVersion"));

		// Holding Keypad0 shows the debug widget and frees the cursor. L toggles the lock, so two
		// presses end Locked.
		Scene.Do("keydown Keypad0");
		Assert.NotEmpty(Scene.Lines("DebugWidget/btnAddBlood/Text"));
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Scene.Do("keyup Keypad0");
		Assert.Empty(Scene.Lines("DebugWidget/btnAddBlood/Text"));

		Scene.Do("keydown L", "keyup L");
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
		Scene.Do("keydown L", "keyup L");
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

		Scene.Run(0.6f);
		Assert.True(float.Parse(Scene.Text("textfps")) > 0);
	}

	[Fact]
	public void DebugButtonsChangeTheScreen()
	{
		Scene.Do("keydown Keypad0");
		Scene.Run(0.1f);
		m_data.RobotID = 0;
		m_data.MaxHP = 1500;
		m_data.NowHP = 1450;
		// Adding from 1450 must show 1500, the MaxHP, and subtracting from 50 must show 0000. HP
		// is expected to stay between zero and MaxHP and to print as four digits.
		Scene.Do("click btnAddBlood");
		Assert.Equal("1500", Scene.Text("HPSlider/textNowHP"));
		m_data.NowHP = 50;
		Scene.Do("click btnSubBlood");
		Assert.Equal("0000", Scene.Text("HPSlider/textNowHP"));

		m_data.Power = 0;
		Scene.Do("click btnAddPower");
		Assert.Equal("30.0", Scene.Text("PowerWidget/textPower"));
		Scene.Do("click btnSubPower");
		Assert.Equal("0.0", Scene.Text("PowerWidget/textPower"));

		Scene.Do("click btnHitLeft");
		Assert.NotNull(Scene.Line("HitHintWidget/HitLeft"));
		Assert.NotNull(Scene.Line("HitHintWidget/RedBloodLayer"));

		// Each of the seven buttons adds one icon, Buff1 to Buff7. At 2.6 s the hit hint, Buff2
		// and Buff3 are gone but Buff6 stays. By 5.6 s Buff6 is gone too while Buff7 remains, so
		// buffs expire at different times.
		foreach (string b in new[] { "BloodAirport", "BloodRFID", "BloodSapper", "Shield", "Spirit", "Bullet", "Attack" })
			Scene.Do("click btnBuff" + b);
		string[] buffs = Scene.Lines("BuffShow/imgBuff");
		for (int i = 1; i <= 7; ++i)
			Assert.Contains(buffs, l => l.EndsWith("sprite=Buff" + i));
		Scene.Run(2.6f);
		Assert.Null(Scene.Line("HitHintWidget/HitLeft"));
		buffs = Scene.Lines("BuffShow/imgBuff");
		Assert.DoesNotContain(buffs, l => l.EndsWith("sprite=Buff2") || l.EndsWith("sprite=Buff3"));
		Assert.Contains(buffs, l => l.EndsWith("sprite=Buff6"));
		Scene.Run(3f);
		buffs = Scene.Lines("BuffShow/imgBuff");
		Assert.DoesNotContain(buffs, l => l.EndsWith("sprite=Buff6"));
		Assert.Contains(buffs, l => l.EndsWith("sprite=Buff7"));

		Scene.Do("click btnSelfGetAttack", "click btnEnemyGetAttack", "click btnAddMessageTest");
		string[] messages = Scene.Lines("MessageItem/Text");
		Assert.Equal(3, messages.Length);
		Assert.Equal("\"我方获得大符\" color=(0,1,0,1)", messages[0]);
		Assert.Equal("\"敌方获得大符\" color=(1,0,0,1)", messages[1]);

		// The warning goes in as the Canvas's second child. It is opaque at 0.6 s, fading by 5.3 s
		// and removed by 6.1 s.
		Scene.Do("click btnWarningTest");
		Assert.Equal("WarningLevel2", GameObject.Find("Canvas").transform.Cast<Transform>().ElementAt(1).name);
		Scene.Run(0.6f);
		Assert.Equal(1, Scene.Alpha("Canvas/WarningLevel2"));
		Scene.Run(4.7f);
		Assert.True(Scene.Alpha("Canvas/WarningLevel2") < 1);
		Scene.Run(0.8f);
		Assert.Null(Scene.Line("Canvas/WarningLevel2"));

		m_data.TeamID = 0;
		m_data.WinTeamID = 0;
		Scene.Do("click btnGameStateConfirmed");
		Assert.NotNull(Scene.Line("BattlePanel/Victory"));
		Scene.Do("click btnGameStateReady");
		Assert.Null(Scene.Line("BattlePanel/Victory"));
		Scene.Do("keyup Keypad0");
	}

	[Fact]
	public void TransitionsPlayAndFade()
	{
		// HUDTitle starts transparent. It is midway 0.2 s after Show, and by 0.6 s it is opaque,
		// the frame is green and the slide's pos is no longer printed. Close fades it back the
		// same way.
		Assert.Equal(0, Scene.Alpha("HUDView/HUDTitle"));
		Assert.Contains("color=(1,1,1,1)", Scene.Line("HUDView/HUDFrame"));
		Assert.EndsWith("pos=(0,-100)", Scene.Line("HUDView/HUDSlide"));
		Scene.Do("click btnHUDShow");
		Scene.Run(0.2f);
		float alpha = Scene.Alpha("HUDView/HUDTitle");
		Assert.InRange(alpha, 0.3f, 0.7f);
		Scene.Run(0.4f);
		Assert.Equal(1, Scene.Alpha("HUDView/HUDTitle"));
		Assert.Contains("color=(0,1,0,1)", Scene.Line("HUDView/HUDFrame"));
		Assert.DoesNotContain("pos=", Scene.Line("HUDView/HUDSlide"));
		Scene.Do("click btnHUDClose");
		Scene.Run(0.2f);
		Assert.InRange(Scene.Alpha("HUDView/HUDTitle"), 0.3f, 0.7f);
		Scene.Run(0.4f);
		Assert.Equal(0, Scene.Alpha("HUDView/HUDTitle"));

		// A negative Delay starts the looping screen half a second in.
		Scene.Do("click btnDetailsShow");
		Assert.InRange(Scene.Alpha("BackgroundDetailsScreen/loopingTransition"), 0.25f, 0.3f);
		Scene.Run(0.6f);
		Assert.Equal(1, Scene.Alpha("BackgroundDetailsScreen/mainTransition"));
		// Hide fades the main transition out within 0.6 s, while the looping one keeps the alpha
		// it had at the click.
		Scene.Do("click btnDetailsHide");
		float loop = Scene.Alpha("BackgroundDetailsScreen/loopingTransition");
		Scene.Run(0.6f);
		Assert.Equal(0, Scene.Alpha("BackgroundDetailsScreen/mainTransition"));
		Assert.Equal(loop, Scene.Alpha("BackgroundDetailsScreen/loopingTransition"));

		// A canvas group and a renderer fade to their own alpha, not to that of the image beside them.
		GameObject group = new GameObject("FadingGroup");
		// The image is at half alpha, so a fade that took its target from the image would leave
		// the group and renderer at 0.5, not 1.
		group.SetActive(false);
		group.AddComponent<Image>().color = new Color(1, 1, 1, 0.5f);
		group.AddComponent<CanvasGroup>();
		group.AddComponent<Renderer>();
		AlphaTransition fade = new AlphaTransition();
		fade.duration = 0.2f;
		TransitionalObject trans = group.AddComponent<TransitionalObject>();
		trans.transitions = new BaseTransition[] { fade };
		group.SetActive(true);
		trans.TriggerTransition();
		Scene.Run(0.4f);
		Assert.Equal(0.5f, group.GetComponent<Image>().color.a);
		Assert.Equal(1, group.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(1, group.GetComponent<Renderer>().material.color.a);
		UnityEngine.Object.Destroy(group);
	}

	[Fact]
	public void TextStepperCountsInBothFormats()
	{
		// At 0.5 s the damage label is between 700 and 800 on its way to 1500. By 1.1 s it reads
		// 1500 and the time label reads 2:05.
		Scene.Do("click btnRefreshStats");
		Scene.Run(0.5f);
		Assert.InRange(int.Parse(Scene.Text("StatDamage/valueLabel")), 700, 800);
		Scene.Run(0.6f);
		Assert.Equal("1500", Scene.Text("StatDamage/valueLabel"));
		Assert.Equal("2:05", Scene.Text("StatTime/valueLabel"));
	}

	[Fact]
	public void RadialFillScaleAndPositionEffects()
	{
		// Fill is read from the printed line. Over 2 s it must advance by 0.08 to 0.13, taken
		// modulo 1 so a wrap still counts: 0.95 to 0.05 gives (0.05 - 0.95 + 1) % 1 = 0.1. Alpha
		// plus fill must stay near 1.
		float before = float.Parse(Scene.Line("RadialFillEffect").Split("fill=")[1].Split(' ')[0]);
		Scene.Run(2);
		float after = float.Parse(Scene.Line("RadialFillEffect").Split("fill=")[1].Split(' ')[0]);
		Assert.InRange((after - before + 1) % 1, 0.08f, 0.13f);
		Assert.InRange(Scene.Alpha("RadialFillEffect") + after, 0.98f, 1.02f);
		Assert.Equal(0.5f, GameObject.Find("ScaledParent/ForceScale").transform.localScale.x);
		Assert.Equal(0f, GameObject.Find("LorraNexPanel/SetToZero").transform.localPosition.x);
	}

	[Fact]
	public void LoadSceneBuildsTheSceneAgain()
	{
		using (Referee referee = new Referee())
		{
			string output = null;
			// Dropdown index 2 logs in as robot 3. The script then shows the HUD, reloads the
			// scene, prints the screen with show, and clicks Login twice more before quitting.
			Thread run = new Thread(() => Client.Run(Client.NewDir(), "wait 0.5\nkeydown F1\nkeyup F1\nwait 0.3\nselect dropRobotID 2\nclick btnLogin\n"
				+ "wait 1\nclick btnHUDShow\nwait 1\nclick btnLoadScene\nwait 3\nshow\n"
				+ "keydown F1\nkeyup F1\nwait 0.3\nclick btnLogin\nwait 0.5\nclick btnLogin\nwait 1\nquit\n", out output));
			run.Start();
			Assert.True(referee.WaitFor("login id=3", 10));

			// Sent after the reload, they reach the new scene's handlers alone, and so does the next login.
			trigger_event_t trigger = new trigger_event_t();
			trigger.buff_type = (byte)TriggerType.TRIGGER_BUFF;
			trigger.id = 1;
			trigger.remainTime = 30;
			game_process_info_t env = (game_process_info_t)StructFactory.Instance.Create(typeof(game_process_info_t));
			env.airport[0].down_data.status = AIRPORTSTATUS.AVAILABLE;
			referee.Send("wait 3.5");
			referee.Send("send " + MsgID.NET_CMD_BUFF_INFO + " " + Referee.Hex(NetManager.Instance.StructToBytes(trigger)));
			referee.Send("send " + MsgID.NET_CMD_ENVIRONMENT_STATUS + " " + Referee.Hex(NetManager.Instance.StructToBytes(env)));
			Assert.True(run.Join(30000));
			// The last canvas dump is the screen after the reload; HUDTitle is transparent again
			// there, though the HUD was shown before.
			string screen = output.Substring(output.LastIndexOf("Canvas/VideoPanel"));
			Assert.Contains("HUDView/HUDTitle: color=(1,1,1,0)", screen);
			Assert.StartsWith("Canvas/BattlePanel/MessageWidget/", Assert.Single(screen.Split('\n'), l => l.Contains("MessageItem/Text: \"我方获得大符\"")));
			Assert.StartsWith("Canvas/BattlePanel/MessageWidget/", Assert.Single(screen.Split('\n'), l => l.Contains("MessageItem/Text: \"红方神符立柱可激活\"")));
			Assert.DoesNotContain("Exception", output);
			// Three parts mean "login id=3" reached the referee exactly twice.
			Assert.Equal(3, referee.Output.Split("login id=3").Length);
			// The first scene's GameManager is kept with the TimerManager beside it, so two are destroyed.
			Assert.Equal(2, output.Split('\n').Count(l => l == "GameManager OnDestroy"));
		}
	}

	[Fact]
	public void SelfRemovingObjectsGoInTime()
	{
		Scene.Do("keydown Keypad0", "keyup Keypad0");
		Scene.Do("keydown Keypad0", "click btnSelfGetAttack", "keyup Keypad0");
		// FIGHTING shows the Fighting banner. The attack message is gone by 4.05 s, and the banner
		// goes between 4.05 and 5.25 s.
		m_data.GameProgressStatus = GAMESTATE.FIGHTING;
		Scene.Run(0.1f);
		Assert.NotNull(Scene.Line("BattlePanel/Fighting"));
		Scene.Run(3.95f);
		Assert.Empty(Scene.Lines("MessageItem/Text"));
		Assert.NotNull(Scene.Line("BattlePanel/Fighting"));
		Scene.Run(1.2f);
		Assert.Null(Scene.Line("BattlePanel/Fighting"));

		m_data.TeamID = 1;
		m_data.WinTeamID = 1;
		m_data.GameProgressStatus = GAMESTATE.CONFIRMED;
		Scene.Run(1f);
		Assert.NotEmpty(Scene.Lines("FirePos1/Fireworks1"));
		Scene.Run(4.6f);
		Assert.Empty(Scene.Lines("FirePos1/Fireworks1"));
		m_data.GameProgressStatus = GAMESTATE.READY;
		m_data.TeamID = 0;
		Scene.Run(0.1f);
	}

	[Fact]
	public void PlayerStatusAndEnemyText()
	{
		// Robot 7 shows as B2 with the blue team sprite.
		GameObject.Find("PlayerStatusWidget").GetComponent<PlayerStatusWidget>().SetRobotID(7);
		Assert.Equal("B2", Scene.Text("PlayerStatusWidget/textTeamateID"));
		Assert.Contains("sprite=TeamBlue", Scene.Line("PlayerStatusWidget/imgTeam"));
		TextShowEnemy enemy = GameObject.Find("TextShowEnemy").GetComponent<TextShowEnemy>();
		enemy.AddText("a");
		enemy.AddText("b");
		enemy.AddText("c");
		Assert.Equal("b\\nc", Scene.Text("TextShowEnemy"));
	}
}
