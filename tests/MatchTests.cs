/*
 * Drives the scene's client through a referee process. Each test builds wire structs, serialises
 * them with the client's NetManager and hex-encodes them into one command line for the referee. It
 * then runs frames until DataManager or the rendered scene shows the effect, and checks the
 * widgets' text, fill, sprite and colour. xUnit makes a new instance per test, so every test gets
 * a fresh referee and a fresh login as dropdown index 2. Dispose resets the game phase, logs out
 * and then stops the referee. Delivery is asynchronous, so sends are followed by Scene.WaitFor;
 * Scene.Run then advances a fixed amount of frame time for timed effects.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Frames of src/'s own structs sent by the referee's stand-in to the scene's client, logged in as
/// robot 3 of the red team.
/// </summary>
[Collection("Scene")]
public class MatchTests : IDisposable
{
	DataManager m_data = DataManager.Instance;
	/// <summary>
	/// Built in a field initialiser, which runs before the constructor body, so the referee is
	/// already listening when the constructor logs in.
	/// </summary>
	Referee m_referee = new Referee();

	public MatchTests()
	{
		// The assertions below treat the robot picked at dropdown index 2 as red id 3 (R3 on the
		// minimap). Afterwards, 0.3 s of real-time frames run before the test sends anything.
		Scene.LoginAs(2, "alice");
		Scene.Wait(0.3);
	}

	public void Dispose()
	{
		// Written straight into the DataManager singleton, which outlives this instance, so the
		// next test starts from READY whatever phase this one reached.
		m_data.GameProgressStatus = GAMESTATE.READY;
		Scene.Run(0.1f);
		Scene.Logout();
		// Stopped last, after the logout has been confirmed by LoginStatus returning to 0.
		m_referee.Dispose();
	}

	static byte[] Bytes(params object[] structs)
	{
		// Concatenates each struct's serialised bytes in argument order, so Bytes(header, body)
		// yields the header immediately followed by the body.
		return structs.SelectMany(s => NetManager.Instance.StructToBytes(s)).ToArray();
	}

	void Send(int cmd, byte[] payload, bool multicast = false)
	{
		// One stdin line for the referee: "send" or "multicast", the command id in decimal, then
		// the payload as unseparated hex. For example, "send 5 0A0B" sends a two-byte payload
		// under id 5.
		m_referee.Send((multicast ? "multicast " : "send ") + cmd + " " + Referee.Hex(payload));
	}

	static T Create<T>()
	{
		// Unboxes the factory's object into a local copy; callers set fields on that copy and
		// serialise it.
		return (T)StructFactory.Instance.Create(typeof(T));
	}

	static byte[] Status(byte type, byte id, ushort hp, float x = 0, float y = 0)
	{
		pkg_robot_status_t status = Create<pkg_robot_status_t>();
		status.robot.type = type;
		status.robot.id = id;
		status.status.hp = hp;
		status.status.gps.x = x;
		status.status.gps.y = y;
		return Bytes(status);
	}

	static byte[] Event(ROBOTEVENT_SUBEVENT cmd, byte id, object evt)
	{
		// The header names the robot the event concerns (id) and the sub-event (cmd_id). The robot
		// type is always infantry here, and the event body follows the header in the same payload.
		common_package_v3 v3 = new common_package_v3();
		v3.cmd_id = (ushort)cmd;
		v3.robot.type = (byte)RobotType.INFANTRY;
		v3.robot.id = id;
		return Bytes(v3, evt);
	}

	static HP_change_event_t HPChange(int type, byte id = 0)
	{
		HP_change_event_t evt = new HP_change_event_t();
		evt.type = (byte)type;
		evt.id = id;
		return evt;
	}

	static byte[] Game(byte process, ushort timeLine, byte winner = 0, byte criterion = 0)
	{
		// Duration 420 and self-check 60 are the same in every frame. The Tab panel shows scoreR 3
		// on the left and scoreB 2 on the right.
		pkg_game_info_t info = Create<pkg_game_info_t>();
		info.process = process;
		info.timeLine = timeLine;
		info.game_duration = 420;
		info.game_selfcheck = 60;
		info.winner_team = winner;
		info.criterion = criterion;
		info.scoreR = 3;
		info.scoreB = 2;
		return Bytes(info);
	}

	static byte[] Trigger(int type, byte id, ushort data, ushort remainTime)
	{
		trigger_event_t evt = new trigger_event_t();
		evt.buff_type = (byte)type;
		evt.id = id;
		evt.data = data;
		evt.remainTime = remainTime;
		return Bytes(evt);
	}

	static string[] Buffs()
	{
		// Sprite names of the buff icons, taken as everything after "sprite=" in each line.
		return Scene.Lines("BuffShow/imgBuff").Select(l => l.Substring(l.IndexOf("sprite=") + 7)).ToArray();
	}

	[Fact]
	public void RobotStatusReachesTheWidgetsAndTheMinimap()
	{
		// Our robot, red id 3. HP 1200 against the 1500 maximum shown by the HP slider gives the
		// 0.8 fill, and voltage 24 × current 2 gives the 48.0 power.
		pkg_robot_status_t own = Create<pkg_robot_status_t>();
		own.robot.type = (byte)RobotType.INFANTRY;
		own.robot.id = 3;
		own.status.hp = 1200;
		own.status.voltage = 24;
		own.status.current = 2;
		own.status.remain_power = 30;
		own.status.gps.x = 14;
		own.status.gps.y = 7.5f;
		own.status.status.weak1 = 1;
		// Our own status comes in two TCP segments, split inside its payload.
		m_referee.Send("send " + MsgID.NET_CMD_ROBOT_STATUS + " " + Referee.Hex(Bytes(own)) + " 10");
		// Blue hero id 7 sits at (28, 15), double our position. The two bases follow: red id 1 at
		// 2500 and blue id 2 at 5000. The blue base is sent last, so waiting on its HP covers all
		// four frames.
		Send(MsgID.NET_CMD_ROBOT_STATUS, Status((byte)RobotType.HERO, 7, 4000, 28, 15));
		Send(MsgID.NET_CMD_ROBOT_STATUS, Status((byte)RobotType.BASE, 1, 2500));
		Send(MsgID.NET_CMD_ROBOT_STATUS, Status((byte)RobotType.BASE, 2, 5000));
		Assert.True(Scene.WaitFor(() => m_data.BlueBaseHP == 5000));
		Scene.Run(0.1f);

		Assert.Equal("1200", Scene.Text("HPSlider/textNowHP"));
		Assert.Equal("    /1500", Scene.Text("HPSlider/textMaxHP"));
		Assert.Contains("fill=0.8 ", Scene.Line("HPSlider/imgNowHP"));
		Assert.Equal("48.0", Scene.Text("PowerWidget/textPower"));
		Assert.Contains("fill=0.5 ", Scene.Line("EnergyWidget/imgslider"));
		Assert.Equal("1号 模块离线", Scene.Text("RobotDevice/textModuleOff"));
		// Base fills are measured against 10000 (the Tab row reads 2500/10000): 2500 gives 0.25
		// and 5000 gives 0.5.
		Assert.Contains("fill=0.25 ", Scene.Line("BaseHPSliderRed/hpslider"));
		Assert.Contains("fill=0.5 ", Scene.Line("BaseHPSliderBlue/hpslider"));
		// Team totals add robot and base HP: red 1200 + 2500 = 3700, blue 4000 + 5000 = 9000.
		Assert.Equal("3700", Scene.Text("HorizontalHPSliderRed/textCurHP"));
		Assert.Equal("9000", Scene.Text("HorizontalHPSliderBlue/textCurHP"));
		Assert.Contains("fill=0.8 ", Scene.Line("TeamateHeadHP3/hpslider"));
		// The hero's head slider shows 4000 of its 5000 maximum, which is 0.8.
		Assert.Contains("fill=0.8 ", Scene.Line("TeamateHeadHP7/hpslider"));
		Assert.Equal("R3", Scene.Text("MapPlayer/imgTextFrame/textID"));
		// (14, 7.5) maps to (167.5, 89.5), and the doubled position (28, 15) maps to exactly
		// double that, (335, 179), so the map transform has no offset.
		Assert.EndsWith("pos=(167.5,89.5)", Scene.Lines("MapPlayerManager/MapPlayer")[0]);
		Assert.EndsWith("pos=(335,179)", Scene.Lines("MapPlayerManager/MapPlayer")[1]);
		Assert.Equal("B2", Scene.Texts("MapPlayer/imgTextFrame/textID")[1]);
		// Tab shows the score table while held, so it is released after reading.
		Scene.Do("keydown Tab");
		Scene.Run(0.1f);
		Assert.Contains("1200/1500", Scene.Texts("TabRedItem/textHP"));
		Assert.Contains("2500/10000", Scene.Texts("TabRedItem/textHP"));
		Assert.Contains("4000/5000", Scene.Texts("TabBlueItem/textHP"));
		Scene.Do("keyup Tab");

		// A hero's cap, then a dead robot's icon.
		Send(MsgID.NET_CMD_ROBOT_STATUS, Status((byte)RobotType.HERO, 3, 2500, 14, 7.5f));
		Send(MsgID.NET_CMD_ROBOT_STATUS, Status((byte)RobotType.HERO, 7, 0));
		// Waits for both effects. Our maximum follows the hero type and becomes 5000, and robot 7
		// is stored at 0 HP and drawn with the dead sprite.
		Assert.True(Scene.WaitFor(() => m_data.RobotsHP[7] == 0 && m_data.MaxHP == 5000));
		Scene.Run(0.1f);
		Assert.Equal("    /5000", Scene.Text("HPSlider/textMaxHP"));
		Assert.Contains(Scene.Lines("MapPlayerManager/MapPlayer"), l => l.Contains("sprite=DeadPlayer"));
		// After 2.1 s of frame time the dead robot's marker is gone, leaving only ours.
		Scene.Run(2.1f);
		Assert.Single(Scene.Lines("MapPlayerManager/MapPlayer"));

		// Silent for 5 s: zeroed, and our own robot's figures cleared.
		Scene.Run(5f);
		// No status arrived during those 5 s of frame time, so our HP and the red base are both 0.
		// The HP text pads the zero to four digits, and the warning widget reports the robot
		// offline.
		Assert.Equal(0, m_data.RobotsHP[3]);
		Assert.Equal(0, m_data.RedBaseHP);
		Assert.Equal("0000", Scene.Text("HPSlider/textNowHP"));
		Assert.Equal("0.0", Scene.Text("PowerWidget/textPower"));
		Assert.Equal("RobotOffline", Scene.Text("WarningWidget/textWarning"));
	}

	[Fact]
	public void GamePhasesShowTheirOverlaysAndTheResult()
	{
		// PREPARING at timeline 500 and SELFCHECKING at 450 each bring up their own overlay with
		// its countdown, and the second overlay replaces the first.
		Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.PREPARING, 500));
		Assert.True(Scene.WaitFor(() => Scene.Line("Preparing/TextTime") != null));
		Scene.Run(0.1f);
		Assert.Equal("0:15", Scene.Text("Preparing/TextTime"));
		Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.SELFCHECKING, 450));
		Assert.True(Scene.WaitFor(() => Scene.Line("Selfchecking/TextTime") != null));
		Scene.Run(0.1f);
		Assert.Null(Scene.Line("Preparing/TextTime"));
		Assert.Equal("0:25", Scene.Text("Selfchecking/TextTime"));
		// Freeze frames carry 420 plus the countdown, 425 then 424, and the client shows 5 then 4:
		// the countdown is the timeline's excess over 420.
		for (ushort n = 5; n >= 4; --n)
		{
			Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.FREEZE, (ushort)(420 + n)));
			Assert.True(Scene.WaitFor(() => m_data.PrepareCountDownTime == n));
			Scene.Run(0.1f);
			Assert.EndsWith("sprite=Freeze" + n, Scene.Line("Freeze/imgCountDown"));
		}
		// In FIGHTING the timeline is the time left: 125 s reads 2:05.
		Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.FIGHTING, 125));
		Assert.True(Scene.WaitFor(() => Scene.Line("BattlePanel/Fighting") != null));
		Scene.Run(0.1f);
		Assert.Equal("2:05", Scene.Text("GameTimeWidget/textTime"));
		Scene.Do("keydown Tab");
		Scene.Run(0.1f);
		Assert.Equal("3", Scene.Text("TabPanel/textLeftScore"));
		Assert.Equal("2", Scene.Text("TabPanel/textRightScore"));
		Assert.Equal("2:05", Scene.Text("FightTimeWidget/textTime"));
		Scene.Do("keyup Tab");

		// With our team red, winner 2 shows Failure, 255 a tie and 1 Victory. A READY frame is
		// sent and awaited between results, so each CONFIRMED arrives as a change from READY
		// rather than a repeat.
		Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.CONFIRMED, 0, 2, GAMEOVER_REASON.BASE_DESTOYED));
		Assert.True(Scene.WaitFor(() => Scene.Line("BattlePanel/Failed") != null));
		Assert.Equal("Failure", Scene.Text("Failed/textWin"));
		Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.READY, 0));
		Assert.True(Scene.WaitFor(() => m_data.GameProgressStatus == GAMESTATE.READY));
		Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.CONFIRMED, 0, 255));
		Assert.True(Scene.WaitFor(() => Scene.Line("BattlePanel/Tie") != null));
		Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.READY, 0));
		Assert.True(Scene.WaitFor(() => m_data.GameProgressStatus == GAMESTATE.READY));
		Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.CONFIRMED, 0, 1, GAMEOVER_REASON.BASE_DESTOYED));
		Assert.True(Scene.WaitFor(() => Scene.Line("BattlePanel/Victory") != null));
		Assert.Equal("Victory", Scene.Text("Victory/textWin"));
		Scene.Run(1.1f);
		Assert.NotEmpty(Scene.Lines("FirePos1/Fireworks1"));

		// Clicking the victory panel replaces it with the result panel, which shows the winner,
		// the reason, the game order and five name rows per team.
		Scene.Do("click Victory");
		Scene.Run(0.1f);
		Assert.Null(Scene.Line("BattlePanel/Victory"));
		Assert.Equal("红方获胜", Scene.Text("ResultPanel/textWinerName"));
		Assert.Equal("基地被摧毁", Scene.Text("ResultPanel/textWinerDescription"));
		Assert.Equal("第一局", Scene.Text("ResultPanel/textGameOrder"));
		Assert.Equal(5, Scene.Lines("ResultRedItem/textName").Length);
		Assert.Equal("Blue5", Scene.Texts("ResultBlueItem/textName")[4]);
	}

	[Fact]
	public void RobotEventsPlayHintsBuffsAndWarnings()
	{
		// Each event carries id 3, our robot. An attack change on us brings up the hit-down hint;
		// the 2 passed to HPChange fills its id field.
		Send(MsgID.NET_CMD_ROBOT_EVENT, Event(ROBOTEVENT_SUBEVENT.HP_CHANGED, 3, HPChange(HPChangeType.HPCHANGE_ATTACK, 2)));
		Assert.True(Scene.WaitFor(() => Scene.Line("HitHintWidget/HitDown") != null));
		// These two HP-up changes carry no id, and between them they add the Buff3 and Buff2
		// icons.
		Send(MsgID.NET_CMD_ROBOT_EVENT, Event(ROBOTEVENT_SUBEVENT.HP_CHANGED, 3, HPChange(HPChangeType.HPCHANGE_LOWHP_UP)));
		Send(MsgID.NET_CMD_ROBOT_EVENT, Event(ROBOTEVENT_SUBEVENT.HP_CHANGED, 3, HPChange(HPChangeType.HPCHANGE_OUTPOST_UP)));
		Assert.True(Scene.WaitFor(() => Buffs().Contains("Buff3") && Buffs().Contains("Buff2")));
		string[] warnings = { "OverSpeed", "OverFreq", "OverPower", "Offline" };
		// The four warning types are consecutive and start at 1, so warnings[type - 1] is the text
		// each one shows. Each warning is awaited before the next is sent.
		for (int type = HPChangeType.HPCHANGE_SPEED_OVER; type <= HPChangeType.HPCHANGE_MODULE_OFFLINE; ++type)
		{
			Send(MsgID.NET_CMD_ROBOT_EVENT, Event(ROBOTEVENT_SUBEVENT.HP_CHANGED, 3, HPChange(type)));
			string warning = warnings[type - 1];
			Assert.True(Scene.WaitFor(() => Scene.Text("WarningWidget/textWarning") == warning));
		}
		// Another robot's hit plays nothing.
		Send(MsgID.NET_CMD_ROBOT_EVENT, Event(ROBOTEVENT_SUBEVENT.HP_CHANGED, 4, HPChange(HPChangeType.HPCHANGE_SPEED_OVER)));

		weapon_fire_event_t fire = new weapon_fire_event_t();
		fire.speed = 15.5f;
		fire.frequence = 725;
		// Speed 15.5 and frequency 725 are shown with one decimal, so 725 reads 725.0.
		Send(MsgID.NET_CMD_ROBOT_EVENT, Event(ROBOTEVENT_SUBEVENT.WEAPON_FIRE, 3, fire));
		student_custom custom = new student_custom();
		custom.data_0 = 1.5f;
		custom.data_1 = 2;
		custom.data_2 = -3;
		Send(MsgID.NET_CMD_ROBOT_EVENT, Event(ROBOTEVENT_SUBEVENT.STUDENT_CUSTOM, 3, custom));
		// Waits on data_2, the last custom value. The values then show without trailing zeros:
		// 1.5, 2, -3.
		Assert.True(Scene.WaitFor(() => m_data.CustomData3 == -3));
		Scene.Run(0.1f);
		// Still Offline, so the OverSpeed event for robot 4 did not replace our last warning.
		Assert.Equal("Offline", Scene.Text("WarningWidget/textWarning"));
		Assert.Equal("15.5", Scene.Text("SpeedWidget/textBulletSpeed"));
		Assert.Equal("725.0", Scene.Text("FrequenceWidget/textFrequence"));
		Scene.Run(0.5f);
		// Half a second later, 5 of the frequency slider's 10 cells are white for 725.
		Assert.Equal(5, Enumerable.Range(0, 10).Count(i => Scene.Line("FrequenceWidget/slider/Cell" + i).Contains("color=(1,1,1,1)")));
		Assert.Equal("1.5", Scene.Text("textCustomData1"));
		Assert.Equal("2", Scene.Text("textCustomData2"));
		Assert.Equal("-3", Scene.Text("textCustomData3"));
	}

	[Fact]
	public void EnvironmentChangesTheMapMarkers()
	{
		// One multicast frame sets: pillar 0 available, pillar 1 taken by red, shortcut 2
		// available, airport 0 available, airport 1 achieved, and both mainbuff entries
		// WAITACTIVE. Each change posts its own message.
		game_process_info_t env = Create<game_process_info_t>();
		env.island_peri.down_data.pillar_status[0] = PILLAR_STATUS.AVAILABLE;
		env.island_peri.down_data.pillar_status[1] = PILLAR_STATUS.RED_ACHIEVED;
		env.island_peri.down_data.shortcut_status[2] = SHORTCUT_STATUS.AVAILABLE;
		env.airport[0].down_data.status = AIRPORTSTATUS.AVAILABLE;
		env.airport[1].down_data.status = AIRPORTSTATUS.ACHIEVED;
		env.mainbuff[0].down_data.status = ATTACKRUNE_STATUS.WAITACTIVE;
		env.mainbuff[1].down_data.status = ATTACKRUNE_STATUS.WAITACTIVE;
		Send(MsgID.NET_CMD_ENVIRONMENT_STATUS, Bytes(env), true);
		// Waits on pillar 1 being red; the other fields arrive in the same frame.
		Assert.True(Scene.WaitFor(() => m_data.PillarStatus[1] == PILLAR_STATUS.RED_ACHIEVED));
		Scene.Run(0.1f);
		string[] messages = Scene.Texts("MessageItem/Text");
		Assert.Contains("0号机关立柱可激活", messages);
		Assert.Contains("我方占领1号机关立柱", messages);
		Assert.Contains("红方神符立柱可激活", messages);
		Assert.Contains("大符可激活", messages);
		// A red pillar draws PillarRed. The airports are yellow when available and green when
		// achieved, and the attack-rune frame turns orange.
		Assert.Contains("sprite=PillarRed", Scene.Line("MapPillar1"));
		Assert.Contains("color=(1,1,0,1)", Scene.Line("MapAirport0"));
		Assert.Contains("color=(0,1,0,1)", Scene.Line("MapAirport1"));
		Assert.Contains("color=(1,0.5,0,1)", Scene.Line("MapAttackRune/imgFrame"));
		// All six arrows of shortcut 2 are visible, and none of shortcut 1.
		Assert.Equal(6, Enumerable.Range(0, 6).Count(i => !Scene.Line("MapShortcut2/imgArr" + i).Contains("color=(0,0,0,0)")));
		Assert.Equal(0, Enumerable.Range(0, 6).Count(i => !Scene.Line("MapShortcut1/imgArr" + i).Contains("color=(0,0,0,0)")));
		Assert.Contains("10%", Scene.Texts("BuffShow/buffText"));

		// An all-default frame, sent directly this time, clears the pillar, the rune frame and the
		// shortcut arrows.
		Send(MsgID.NET_CMD_ENVIRONMENT_STATUS, Bytes(Create<game_process_info_t>()));
		Assert.True(Scene.WaitFor(() => m_data.PillarStatus[1] == 0));
		Scene.Run(0.1f);
		Assert.Contains("color=(0,0,0,0)", Scene.Line("MapAttackRune/imgFrame"));
		Assert.Equal(0, Enumerable.Range(0, 6).Count(i => !Scene.Line("MapShortcut2/imgArr" + i).Contains("color=(0,0,0,0)")));
		Scene.Run(4f);
	}

	[Fact]
	public void ServerWarningForUsAndForTheEnemy()
	{
		// Team 1 is our red team. Type 1 and then type 2 bring up the matching warning overlay,
		// and level 1 is checked to sit as Canvas's second child.
		pkg_server_warning_t warning = new pkg_server_warning_t();
		warning.team = 1;
		warning.type = 1;
		Send(MsgID.NET_CMD_SERVER_WARNING, Bytes(warning));
		Assert.True(Scene.WaitFor(() => Scene.Line("Canvas/WarningLevel1") != null));
		Assert.Equal("WarningLevel1", GameObject.Find("Canvas").transform.Cast<Transform>().ElementAt(1).name);
		warning.type = 2;
		Send(MsgID.NET_CMD_SERVER_WARNING, Bytes(warning));
		Assert.True(Scene.WaitFor(() => Scene.Line("Canvas/WarningLevel2") != null));
		// A warning for team 2 shows a red enemy-warned message instead, and the log records team,
		// type and reason 0.
		warning.team = 2;
		Send(MsgID.NET_CMD_SERVER_WARNING, Bytes(warning));
		Assert.True(Scene.WaitFor(() => Scene.Lines("MessageItem/Text").Any(l => l.StartsWith("\"敌方被警告\" color=(1,0,0,1)"))));
		Assert.Contains("Warning TeamID=2 TypeID=2 Reason=0", Log.Text);
		// After 6.1 s of frame time the level-2 overlay is gone.
		Scene.Run(6.1f);
		Assert.Null(Scene.Line("Canvas/WarningLevel2"));
	}

	[Fact]
	public void TriggerEventsAddAndRemoveBuffs()
	{
		// Team 1 gets a gold coin, a buff with 30 s left and a pillar; team 2 gets a buff and a
		// pillar. The four messages are our two in green and the enemy's two in red.
		Send(MsgID.NET_CMD_BUFF_INFO, Trigger(TriggerType.TRIGGER_GOLD_COIN, 1, 1, 0));
		Send(MsgID.NET_CMD_BUFF_INFO, Trigger(TriggerType.TRIGGER_BUFF, 1, 0, 30));
		Send(MsgID.NET_CMD_BUFF_INFO, Trigger(TriggerType.TRIGGER_PILLAR, 1, 1, 0));
		Send(MsgID.NET_CMD_BUFF_INFO, Trigger(TriggerType.TRIGGER_BUFF, 2, 0, 30));
		Send(MsgID.NET_CMD_BUFF_INFO, Trigger(TriggerType.TRIGGER_PILLAR, 2, 1, 0));
		Assert.True(Scene.WaitFor(() => Scene.Lines("MessageItem/Text").Length >= 4));
		Scene.Run(0.1f);
		string[] buffs = Buffs();
		Assert.Contains("Buff6", buffs);
		Assert.Contains("Buff7", buffs);
		Assert.Contains("Buff1", buffs);
		string[] messages = Scene.Lines("MessageItem/Text");
		Assert.Contains("\"我方获得大符\" color=(0,1,0,1)", messages);
		Assert.Contains("\"我方占领神符立柱\" color=(0,1,0,1)", messages);
		Assert.Contains("\"敌方获得大符\" color=(1,0,0,1)", messages);
		Assert.Contains("\"敌方占领神符立柱\" color=(1,0,0,1)", messages);

		// A buff with no time left and a pillar with data 0 remove Buff7 and Buff1 at once. Buff6
		// stays until it times out, within 5.2 s.
		Send(MsgID.NET_CMD_BUFF_INFO, Trigger(TriggerType.TRIGGER_BUFF, 1, 0, 0));
		Send(MsgID.NET_CMD_BUFF_INFO, Trigger(TriggerType.TRIGGER_PILLAR, 1, 0, 0));
		Assert.True(Scene.WaitFor(() => !Buffs().Contains("Buff7") && !Buffs().Contains("Buff1")));
		Scene.Run(5.2f);
		Assert.DoesNotContain("Buff6", Buffs());
	}

	[Fact]
	public void HPChangeDetailShowsOneDestroyedPanel()
	{
		// Shares of 50 for attack, 25 for overspeed and 25 for punish, with overfrequency left at
		// 0; each is shown as a percentage with one decimal.
		hp_change_detail detail = new hp_change_detail();
		detail.byattack = 50;
		detail.byoverspeed = 25;
		detail.bypunish = 25;
		Send(MsgID.NET_CMD_HPCHANGE_INFO, Bytes(detail));
		// Sent twice, yet exactly one DestroyedPanel is shown.
		Send(MsgID.NET_CMD_HPCHANGE_INFO, Bytes(detail));
		Assert.True(Scene.WaitFor(() => Scene.Line("DestroyedPanel/textByAttack") != null));
		Scene.Wait(0.3);
		Assert.Single(Scene.Lines("DestroyedPanel/textByAttack"));
		Assert.Equal("ByAttack: 50.0%", Scene.Text("textByAttack"));
		Assert.Equal("OverSpeed: 25.0%", Scene.Text("textOverSpeed"));
		Assert.Equal("OverFreq: 0.0%", Scene.Text("textOverFreq"));
		Assert.Equal("Punish: 25.0%", Scene.Text("textPunish"));
		Scene.Run(3f);
		string[] pies = Scene.Lines("piesView/ImgPie");
		// Three slices, matching the three non-zero shares, with the first at 0.5 and the second
		// at 0.25.
		Assert.Equal(3, pies.Length);
		Assert.Contains("fill=0.5 ", pies[0]);
		Assert.Contains("fill=0.25 ", pies[1]);
		// Return closes the panel.
		Scene.Do("keydown Return", "keyup Return");
		Assert.Null(Scene.Line("DestroyedPanel/textByAttack"));
	}

	[Fact]
	public void ServerControlTeamInfoAndChatAreLogged()
	{
		pkg_server_cmd_t cmd = new pkg_server_cmd_t();
		cmd.cmd = (byte)ServerControlID.PREPARE;
		Send(MsgID.NET_CMD_SERVER_CTRL, Bytes(cmd));
		Send(MsgID.NET_CMD_TEAM_INFO, Encoding.ASCII.GetBytes("red team"));
		Send(MsgID.NET_CMD_CHAT_MSG, Encoding.ASCII.GetBytes("hello"));
		Send(MsgID.NET_CMD_CLIENT_CFG, Bytes(new client_cfg_t(true)));
		// The chat text is sent after the control and team frames, so once it is logged the
		// earlier lines can be checked.
		Assert.True(Scene.WaitFor(() => Log.Text.Contains("hello")));
		Assert.Contains("OnServerCtrl ServerControlID.PREPARE", Log.Text);
		Assert.Contains("OnTeamInfo : red team", Log.Text);
		Assert.Contains("ChatMessage:", Log.Text);
	}

	[Fact]
	public void RadarJammingHidesTheEnemy()
	{
		// Sends status for our robot and for blue robot 8 in every cycle, so neither reaches the 5
		// s of silence that zeroes a robot. The 0.2 s real-time wait lets the frames arrive.
		Action keepAlive = () => {
			Send(MsgID.NET_CMD_ROBOT_STATUS, Status((byte)RobotType.INFANTRY, 3, 1500));
			Send(MsgID.NET_CMD_ROBOT_STATUS, Status((byte)RobotType.INFANTRY, 8, 1500));
			Scene.Wait(0.2);
		};
		// Runs in cycles of about 3 s (0.2 s of waiting plus 2.8 s of frames), seconds / 3 rounded
		// up: run(60) is 20 cycles, run(51) 17 and run(12) 4.
		Func<float, bool> run = seconds => {
			for (float t = 0; t < seconds; t += 3)
			{
				keepAlive();
				Scene.Run(2.8f);
			}
			return true;
		};
		keepAlive();
		Scene.Run(0.1f);
		// Before the fight, both robots are on the minimap and Buff5 is shown.
		Assert.Equal(2, Scene.Lines("MapPlayerManager/MapPlayer").Length);
		Assert.Contains("Buff5", Buffs());

		// When fighting starts, the enemy leaves the minimap and Buff5 disappears; both are back
		// after about 60 s.
		Send(MsgID.NET_CMD_GAME_STATUS, Game(GAMESTATE.FIGHTING, 400));
		Assert.True(Scene.WaitFor(() => m_data.GameProgressStatus == GAMESTATE.FIGHTING));
		Scene.Run(0.1f);
		Assert.Single(Scene.Lines("MapPlayerManager/MapPlayer"));
		Assert.DoesNotContain("Buff5", Buffs());
		run(60);
		Assert.Equal(2, Scene.Lines("MapPlayerManager/MapPlayer").Length);
		Assert.Contains("Buff5", Buffs());

		pkg_server_warning_t warning = new pkg_server_warning_t();
		warning.team = 1;
		warning.type = 1;
		// A warning against our team hides the enemy and Buff5 again. The enemy is still hidden
		// after about 51 s and back by about 63 s.
		Send(MsgID.NET_CMD_SERVER_WARNING, Bytes(warning));
		Assert.True(Scene.WaitFor(() => Scene.Lines("MapPlayerManager/MapPlayer").Length == 1));
		Assert.DoesNotContain("Buff5", Buffs());
		run(51);
		Assert.Single(Scene.Lines("MapPlayerManager/MapPlayer"));
		run(12);
		Assert.Equal(2, Scene.Lines("MapPlayerManager/MapPlayer").Length);
		Assert.Contains("Buff5", Buffs());
	}
}
