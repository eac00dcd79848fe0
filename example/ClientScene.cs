/*
 * Creates the client's whole object tree at run time and links each component to the objects it
 * uses by filling its public fields. Build makes three roots: an inactive Prefabs root for
 * templates, a GameManager object and a Canvas carrying the video, battle, scoreboard, module and
 * effect panels. Manager and canvas stay off until Build's last two lines, so every field is
 * filled before any of their scripts wake. The helpers build on Obj and share two static fields:
 * m_prefabs, which Build must set before any template is made, and m_art, which returns one Sprite
 * per name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LorraNex;
using TransitionalObjects;

/// <summary>
/// Builds the client's screen in code, as the engine's scene file would hold it: every script in its
/// place with the fields its code reads, prefabs as templates under an inactive root, and blank art
/// that carries a name. Objects are named after the fields that hold them.
/// </summary>
public static class ClientScene
{
	/// <summary>
	/// Used at the end of Build as LoadScene's target, so that button loads this same scene again.
	/// </summary>
	public const string Name = "Client";

	/// <summary>
	/// Parent for every template; null until Build sets it, and while null, Prefab creates its
	/// objects at the scene root instead.
	/// </summary>
	static Transform m_prefabs;
	/// <summary>
	/// Filled lazily by Art and never cleared; being static, it outlives a single call of Build, so
	/// a second build reuses the first one's sprites.
	/// </summary>
	static Dictionary<string, Sprite> m_art = new Dictionary<string, Sprite>();

	/// <summary>
	/// Returns the one Sprite for a name, creating it blank on first request; e.g. the five "Sig"
	/// images on the battle and module panels all hold the same Sprite object.
	/// </summary>
	static Sprite Art(string name)
	{
		Sprite sp;
		if (!m_art.TryGetValue(name, out sp))
		{
			sp = new Sprite();
			sp.name = name;
			m_art[name] = sp;
		}
		return sp;
	}

	static GameObject Obj(Transform parent, string name)
	{
		GameObject go = new GameObject(name);
		// A null parent leaves the object at the scene root.
		go.transform.parent = parent;
		return go;
	}

	static Image Img(Transform parent, string name, string sprite = null)
	{
		Image img = Obj(parent, name).AddComponent<Image>();
		// Without a sprite name the Image keeps none and m_art gains no entry.
		if (sprite != null)
			img.sprite = Art(sprite);
		return img;
	}

	static Text Txt(Transform parent, string name, string text = "")
	{
		Text t = Obj(parent, name).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Button Btn(Transform parent, string name, string caption)
	{
		// Stacks an Image drawn with the shared "Button" sprite, a Button on the same object, and
		// a child Text named "Text" holding the caption.
		Button b = Img(parent, name, "Button").gameObject.AddComponent<Button>();
		Txt(b.transform, "Text", caption);
		return b;
	}

	static Button Btn(Transform parent, string name, string caption, UnityEngine.Events.UnityAction call)
	{
		Button b = Btn(parent, name, caption);
		b.onClick.AddPersistentListener(call);
		return b;
	}

	static Dropdown Drop(Transform parent, string name)
	{
		Dropdown d = Img(parent, name, "Dropdown").gameObject.AddComponent<Dropdown>();
		// captionText points at the child Label, which starts with empty text; the option list is
		// filled by the caller, as for the robot IDs.
		d.captionText = Txt(d.transform, "Label");
		return d;
	}

	static InputField Input(Transform parent, string name, string text)
	{
		// Like Btn and Drop, the control sits on an Image with its own named sprite, here
		// "InputField".
		InputField f = Img(parent, name, "InputField").gameObject.AddComponent<InputField>();
		f.text = text;
		return f;
	}

	static TransitionalObject Trans(GameObject go, params BaseTransition[] transitions)
	{
		TransitionalObject t = go.AddComponent<TransitionalObject>();
		// Each call in this file passes a single transition, so each TransitionalObject built here
		// holds an array of one.
		t.transitions = transitions;
		return t;
	}

	static AlphaTransition Fade(float duration, bool startFaded)
	{
		AlphaTransition t = new AlphaTransition();
		t.duration = duration;
		// Build passes startFaded true for subHP, the game-over screens, the warning levels and
		// the two background transitions, and false for the others.
		t.startFaded = startFaded;
		return t;
	}

	/// <summary>
	/// A marker's activating animation, which leaves its colour alone.
	/// </summary>
	static MovingTransition Nudge()
	{
		MovingTransition t = new MovingTransition();
		// Only the duration, 0.5 s, and the end point, (0, 3), are set; the start point is left at
		// its default.
		t.duration = 0.5f;
		t.endPoint = new Vector2(0, 3);
		return t;
	}

	static GameObject Prefab(string name, string sprite = null)
	{
		// Both kinds go under m_prefabs, so they share its inactive state and none of their
		// scripts wake while they sit there; with a sprite the template is an Image, otherwise a
		// bare object.
		return sprite == null ? Obj(m_prefabs, name) : Img(m_prefabs, name, sprite).gameObject;
	}

	static CellSlider Cells(Transform parent, string name)
	{
		CellSlider slider = Obj(parent, name).AddComponent<CellSlider>();
		// Ten children, Cell0 to Cell9, all on the shared "Cell" sprite; each of the three widgets
		// using Cells gets its own ten.
		for (int i = 0; i < 10; ++i)
			Img(slider.transform, "Cell" + i, "Cell");
		return slider;
	}

	static GameObject Sprites(string name)
	{
		// The template and its art share one name, e.g. Sprites("Buff3") makes a template "Buff3"
		// drawn with the "Buff3" sprite.
		return Prefab(name, name);
	}

	public static void Build()
	{
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		// Stored before anything calls Prefab or Sprites, so every template is created under this
		// inactive parent.
		m_prefabs = prefabs.transform;

		GameObject manager = new GameObject("GameManager");
		// Inactive until the last lines of Build, so neither component's Awake or OnEnable runs
		// during construction.
		manager.SetActive(false);
		manager.AddComponent<GameManager>();
		manager.AddComponent<TimerManager>();

		GameObject canvas = new GameObject("Canvas");
		// All panels are built under the canvas while it is off; it is switched on after the
		// manager.
		canvas.SetActive(false);
		Transform ct = canvas.transform;
		// MainCanvas, LoginManager and RobotInput sit on the canvas itself; login and robotInput
		// are wired further down, to the HP slider, the signal, the module panel and the mouse
		// widget.
		MainCanvas mainCanvas = canvas.AddComponent<MainCanvas>();
		LoginManager login = canvas.AddComponent<LoginManager>();
		RobotInput robotInput = canvas.AddComponent<RobotInput>();

		// Art shared by the screens.
		GameObject imgConnect = Sprites("Connected");
		GameObject imgDisconnect = Sprites("Disconnected");
		// These eight templates are handed to both the result panel and the tab panel, so both
		// screens share the same objects.
		GameObject imgRedBase = Sprites("RedBase"), imgRedHero = Sprites("RedHero"), imgRedSapper = Sprites("RedSapper"), imgRedInfantry = Sprites("RedInfantry");
		GameObject imgBlueBase = Sprites("BlueBase"), imgBlueHero = Sprites("BlueHero"), imgBlueSapper = Sprites("BlueSapper"), imgBlueInfantry = Sprites("BlueInfantry");

		// The video behind everything.
		GameObject videoObj = Obj(ct, "VideoPanel");
		VideoPanel videoPanel = videoObj.AddComponent<VideoPanel>();
		videoPanel.rawImage = Obj(videoObj.transform, "rawImage").AddComponent<RawImage>();
		// The raw image starts with a blank Texture named "NoSignal" rather than none.
		videoPanel.rawImage.texture = new Texture();
		videoPanel.rawImage.texture.name = "NoSignal";

		// The battle HUD.
		GameObject battleObj = Obj(ct, "BattlePanel");
		Transform bt = battleObj.transform;
		BattlePanel battle = battleObj.AddComponent<BattlePanel>();
		// BattleState shares the battle panel's object; its phase templates and fire positions are
		// filled near the end of the battle section.
		BattleState state = battleObj.AddComponent<BattleState>();
		battle.textfps = Txt(bt, "textfps");

		HPSlider hp = Obj(bt, "HPSlider").AddComponent<HPSlider>();
		hp.textMaxHP = Txt(hp.transform, "textMaxHP");
		hp.textNowHP = Txt(hp.transform, "textNowHP");
		hp.imgNowHP = Img(hp.transform, "imgNowHP", "HPBar");
		// These two colours are copied into the signal below; the player status and warning-level
		// blue repeat the same numbers as separate literals, so a change here does not reach them.
		hp.colorRed = new Color(1, 0.2f, 0.2f);
		hp.colorBlue = new Color(0.2f, 0.4f, 1);
		Image subHP = Img(hp.transform, "subHP", "HPBarSub");
		// The fade is kept in hp.subHPTrans, and subHP starts faded.
		hp.subHPTrans = Trans(subHP.gameObject, Fade(0.5f, true));
		// The same HPSlider object is also shown and hidden by the module panel, as index 1 of its
		// object list.
		login.hpslider = hp;

		RobomasterSig sig = Img(bt, "RobomasterSig", "Sig").gameObject.AddComponent<RobomasterSig>();
		sig.colorRed = hp.colorRed;
		sig.colorBlue = hp.colorBlue;
		login.roboSig = sig;

		// team is a byte: 1 is Red and 2 is Blue, so the loop makes BaseHPSliderRed and
		// HorizontalHPSliderRed, then the two Blue ones.
		for (byte team = 1; team <= 2; ++team)
		{
			string side = team == 1 ? "Red" : "Blue";
			BaseHPSlider baseHP = Obj(bt, "BaseHPSlider" + side).AddComponent<BaseHPSlider>();
			baseHP.m_teamID = team;
			baseHP.hpslider = Img(baseHP.transform, "hpslider", "BaseBar");
			HorizontalHPSlider teamHP = Obj(bt, "HorizontalHPSlider" + side).AddComponent<HorizontalHPSlider>();
			teamHP.teamID = team;
			teamHP.imgSlider = Img(teamHP.transform, "imgSlider", "TeamBar");
			teamHP.textCurHP = Txt(teamHP.transform, "textCurHP");
		}
		// Robot IDs run from 1 to 10, and each head shows its ID as text, e.g. TeamateHeadHP7
		// reads "7".
		for (int i = 1; i <= 10; ++i)
		{
			TeamateHeadHP head = Obj(bt, "TeamateHeadHP" + i).AddComponent<TeamateHeadHP>();
			head.robotid = i;
			head.hpslider = Img(head.transform, "hpslider", "HeadBar");
			head.textID = Txt(head.transform, "textID", "" + i);
		}

		RobotDevice device = Obj(bt, "RobotDevice").AddComponent<RobotDevice>();
		device.imgSpeedDetect0 = Img(device.transform, "imgSpeedDetect0", "SpeedDetect");
		device.imgSpeedDetect1 = Img(device.transform, "imgSpeedDetect1", "SpeedDetect");
		device.imgStrike0 = Img(device.transform, "imgStrike0", "Strike");
		device.imgStrike1 = Img(device.transform, "imgStrike1", "Strike");
		device.imgStrike2 = Img(device.transform, "imgStrike2", "Strike");
		device.imgStrike3 = Img(device.transform, "imgStrike3", "Strike");
		device.textModuleOff = Txt(device.transform, "textModuleOff");
		// The fade goes on textModuleOff's own object and starts unfaded.
		Trans(device.textModuleOff.gameObject, Fade(0.5f, false));

		PowerWidget power = Obj(bt, "PowerWidget").AddComponent<PowerWidget>();
		power.textPower = Txt(power.transform, "textPower");
		// Power, bullet speed and frequency each get a ten-cell slider from Cells; energy uses a
		// single Image bar instead.
		power.slider = Cells(power.transform, "slider");
		EnergyWidget energy = Obj(bt, "EnergyWidget").AddComponent<EnergyWidget>();
		energy.imgslider = Img(energy.transform, "imgslider", "EnergyBar");
		SpeedWidget speed = Obj(bt, "SpeedWidget").AddComponent<SpeedWidget>();
		speed.textBulletSpeed = Txt(speed.transform, "textBulletSpeed");
		speed.slider = Cells(speed.transform, "slider");
		FrequenceWidget freq = Obj(bt, "FrequenceWidget").AddComponent<FrequenceWidget>();
		freq.textFrequence = Txt(freq.transform, "textFrequence");
		freq.slider = Cells(freq.transform, "slider");
		CustomWidget custom = Obj(bt, "CustomWidget").AddComponent<CustomWidget>();
		custom.textCustomData1 = Txt(custom.transform, "textCustomData1");
		custom.textCustomData2 = Txt(custom.transform, "textCustomData2");
		custom.textCustomData3 = Txt(custom.transform, "textCustomData3");

		GameTimeWidget gameTime = Obj(bt, "GameTimeWidget").AddComponent<GameTimeWidget>();
		gameTime.imgRed = Img(gameTime.transform, "imgRed", "TimeRed");
		gameTime.imgBlue = Img(gameTime.transform, "imgBlue", "TimeBlue");
		// Only the red time image starts visible; the blue one is switched off here.
		gameTime.imgBlue.gameObject.SetActive(false);
		gameTime.textTime = Txt(gameTime.transform, "textTime");

		// Buffs.
		BuffWidget buffs = Obj(bt, "BuffWidget").AddComponent<BuffWidget>();
		buffs.girdTransform = Obj(buffs.transform, "girdTransform").transform;
		BuffShow buffShow = Prefab("BuffShow").AddComponent<BuffShow>();
		buffShow.imgBack = Img(buffShow.transform, "imgBack", "BuffRing");
		buffShow.imgBuff = Img(buffShow.transform, "imgBuff");
		buffShow.buffText = Txt(buffShow.transform, "buffText");
		buffs.prefabBuffShow = buffShow.gameObject;
		// Seven buff templates; index i holds "Buff" + (i + 1), so index 0 is Buff1 and index 6 is
		// Buff7.
		buffs.prefabImgBuff = new GameObject[7];
		for (int i = 0; i < 7; ++i)
			buffs.prefabImgBuff[i] = Sprites("Buff" + (i + 1));
		battle.buffWidget = buffs;

		WarningWidget warning = Obj(bt, "WarningWidget").AddComponent<WarningWidget>();
		warning.textWarning = Txt(warning.transform, "textWarning");
		warning.imgWarning = Img(warning.transform, "imgWarning", "Warning");
		warning.imgStripe0 = Img(warning.transform, "imgStripe0", "Stripe");
		warning.imgStripe1 = Img(warning.transform, "imgStripe1", "Stripe");
		warning.imgStripe2 = Img(warning.transform, "imgStripe2", "Stripe");
		warning.imgStripe3 = Img(warning.transform, "imgStripe3", "Stripe");
		// Here the fade covers the whole widget, stripes and text included, not a single child.
		Trans(warning.gameObject, Fade(0.3f, false));
		battle.warningWidget = warning;

		HitHintWidget hit = Obj(bt, "HitHintWidget").AddComponent<HitHintWidget>();
		// The four hit directions and the blood layer are templates under Prefabs, not children of
		// the widget.
		hit.HitUp = Sprites("HitUp");
		hit.HitLeft = Sprites("HitLeft");
		hit.HitDown = Sprites("HitDown");
		hit.HitRight = Sprites("HitRight");
		hit.RedBloodLayer = Sprites("RedBloodLayer");
		battle.hitHintWidget = hit;

		MessageWidget messages = Obj(bt, "MessageWidget").AddComponent<MessageWidget>();
		GameObject messageItem = Prefab("MessageItem");
		// The item's child Text goes into no field here.
		messageItem.AddComponent<PopupMessageItem>();
		Txt(messageItem.transform, "Text");
		messages.prefabMessageItem = messageItem;
		messages.colorWhite = Color.white;
		messages.colorRed = Color.red;
		messages.colorGreen = Color.green;
		battle.msgWidget = messages;

		// The minimap.
		GameObject map = Obj(bt, "MiniMap");
		Transform mt = map.transform;
		MapPlayerManager players = Obj(mt, "MapPlayerManager").AddComponent<MapPlayerManager>();
		// The player layer is sized to the map range constants from ProtoDef.
		players.GetComponent<RectTransform>().sizeDelta = new Vector2(ProtoDef.CLIENT_MAP_RANGE_X, ProtoDef.CLIENT_MAP_RANGE_Y);
		players.m_BattblePanel = battle;
		players.spRedPlayer = Art("RedPlayer");
		players.spBluePlayer = Art("BluePlayer");
		players.spDead = Art("DeadPlayer");
		players.spRedTextFrame = Art("RedTextFrame");
		players.spBlueTextFrame = Art("BlueTextFrame");
		players.spDeadTextFrame = Art("DeadTextFrame");
		// The player template starts on the red icon, and its own Image serves as m_imgIcon; the
		// text frame is a child with the ID text inside it.
		MapPlayer mapPlayer = Prefab("MapPlayer", "RedPlayer").AddComponent<MapPlayer>();
		mapPlayer.m_imgIcon = mapPlayer.GetComponent<Image>();
		mapPlayer.m_imgTextFrame = Img(mapPlayer.transform, "imgTextFrame");
		mapPlayer.m_textID = Txt(mapPlayer.m_imgTextFrame.transform, "textID");
		players.prefabPlayer = mapPlayer.gameObject;

		MapPillarManager pillars = Obj(mt, "MapPillarManager").AddComponent<MapPillarManager>();
		pillars.buffWidget = buffs;
		pillars.spGreen = Art("PillarGreen");
		pillars.spRed = Art("PillarRed");
		pillars.spBlue = Art("PillarBlue");
		// Six pillars, MapPillar0 to MapPillar5, with pillarID equal to the index, all starting on
		// the green sprite and each with a Nudge.
		for (int i = 0; i < 6; ++i)
		{
			Image img = Img(pillars.transform, "MapPillar" + i, "PillarGreen");
			img.gameObject.AddComponent<MapPillar>().pillarID = i;
			Trans(img.gameObject, Nudge());
		}
		// Two airports, IDs 0 and 1, children of the map itself rather than of a manager.
		for (int i = 0; i < 2; ++i)
		{
			Image img = Img(mt, "MapAirport" + i, "Airport");
			MapAirport airport = img.gameObject.AddComponent<MapAirport>();
			airport.airportID = i;
			airport.colorClear = Color.clear;
			airport.colorWait = new Color(1, 1, 0);
			airport.colorActive = Color.green;
			Trans(img.gameObject, Nudge());
		}
		MapAttackRune rune = Obj(mt, "MapAttackRune").AddComponent<MapAttackRune>();
		rune.imgFrame = Img(rune.transform, "imgFrame", "RuneFrame");
		rune.imgAttack = Img(rune.transform, "imgAttack", "Rune");
		rune.colorAttackFrame = new Color(1, 0.5f, 0);
		// Only the attack image fades; the frame has no transition.
		Trans(rune.imgAttack.gameObject, Fade(0.5f, false));
		// Four shortcuts, IDs 0 to 3, each owning six arrow images imgArr0 to imgArr5; the three
		// colours are set per shortcut.
		for (int i = 0; i < 4; ++i)
		{
			MapShortcut shortcut = Obj(mt, "MapShortcut" + i).AddComponent<MapShortcut>();
			shortcut.shotWayID = i;
			shortcut.imgArr = new Image[6];
			for (int j = 0; j < 6; ++j)
				shortcut.imgArr[j] = Img(shortcut.transform, "imgArr" + j, "Arrow");
			shortcut.colorDisable = Color.clear;
			shortcut.colorGreen = Color.green;
			shortcut.colorLight = Color.white;
		}

		PlayerStatusWidget status = Obj(bt, "PlayerStatusWidget").AddComponent<PlayerStatusWidget>();
		status.imgTeam = Img(status.transform, "imgTeam");
		status.textTeamateID = Txt(status.transform, "textTeamateID");
		status.textRobotName = Txt(status.transform, "textRobotName");
		status.colorRedText = Color.red;
		status.colorBlueText = new Color(0.2f, 0.4f, 1);
		status.spRed = Art("TeamRed");
		status.spBlue = Art("TeamBlue");
		// The enemy text is a bare Text with TextShowEnemy added to it; no field holds either.
		Txt(bt, "TextShowEnemy").gameObject.AddComponent<TextShowEnemy>();

		ConnectStatusWidget connect = Obj(bt, "ConnectStatusWidget").AddComponent<ConnectStatusWidget>();
		connect.videoPanel = videoPanel;
		// All three signals start on the shared "Disconnected" sprite; the Connected and
		// Disconnected templates made at the top are what the widget receives as prefabs.
		connect.imgLoginSig = Img(connect.transform, "imgLoginSig", "Disconnected");
		connect.imgPortSig = Img(connect.transform, "imgPortSig", "Disconnected");
		connect.imgVideoSig = Img(connect.transform, "imgVideoSig", "Disconnected");
		connect.prefabImgConnect = imgConnect;
		connect.prefabImgDisconnect = imgDisconnect;

		FrameShowWidget frame = Obj(bt, "FrameShowWidget").AddComponent<FrameShowWidget>();
		frame.moveSpeed = 1;
		frame.rotateSpeed = 30;
		ImageSplitter splitter = Obj(bt, "ImageSplitter").AddComponent<ImageSplitter>();
		splitter.splitCount = 4;
		// The splitter gets the frame widget's transform as its destination, with four splits.
		splitter.destination = frame.transform;

		// The phases, the game-over screens and the fireworks.
		state.prefabReady = Prefab("Ready", "Ready");
		// Preparing and Selfchecking each get a child named "TextTime" that no field here points
		// at; Ready carries no script at all.
		state.prefabPreparing = Prefab("Preparing", "Preparing");
		state.prefabPreparing.AddComponent<PreparingWidget>();
		Txt(state.prefabPreparing.transform, "TextTime");
		state.prefabSelfchecking = Prefab("Selfchecking", "Selfchecking");
		state.prefabSelfchecking.AddComponent<SelfCheckingWidget>();
		Txt(state.prefabSelfchecking.transform, "TextTime");
		FreezeWidget freeze = Prefab("Freeze").AddComponent<FreezeWidget>();
		freeze.imgCountDown = Img(freeze.transform, "imgCountDown");
		// Five countdown templates, Freeze1 to Freeze5, at indices 0 to 4.
		freeze.prefabFreeze = new GameObject[5];
		for (int i = 0; i < 5; ++i)
			freeze.prefabFreeze[i] = Sprites("Freeze" + (i + 1));
		state.prefabFreeze = freeze.gameObject;
		state.prefabFighting = Prefab("Fighting", "Fighting");
		state.prefabFighting.AddComponent<FightingWidget>();

		// Victory and Failed get a ResultWidget with scores; Tie gets none and instead a fixed
		// "Tie" text.
		state.prefabVictory = GameOver("Victory", true);
		state.prefabFailed = GameOver("Failed", true);
		state.prefabTie = GameOver("Tie", false);
		Txt(state.prefabTie.transform, "textTie", "Tie");

		// The four fireworks are templates, while the six fire positions are live objects on the
		// battle panel.
		state.prefabFireworks1 = Firework(1);
		state.prefabFireworks2 = Firework(2);
		state.prefabFireworks3 = Firework(3);
		state.prefabFireworks4 = Firework(4);
		state.transformFirePos1 = Obj(bt, "FirePos1").transform;
		state.transformFirePos2 = Obj(bt, "FirePos2").transform;
		state.transformFirePos3 = Obj(bt, "FirePos3").transform;
		state.transformFirePos4 = Obj(bt, "FirePos4").transform;
		state.transformFirePos5 = Obj(bt, "FirePos5").transform;
		state.transformFirePos6 = Obj(bt, "FirePos6").transform;

		// The result panel is itself a template on the "ResultBack" art; its grids and Image1 to
		// Image5 are empty child transforms.
		ResultPanel result = Prefab("ResultPanel", "ResultBack").AddComponent<ResultPanel>();
		Transform rt = result.transform;
		result.transGridRed = Obj(rt, "transGridRed").transform;
		result.transGridBlue = Obj(rt, "transGridBlue").transform;
		result.transGridLeftLogo = Obj(rt, "transGridLeftLogo").transform;
		result.transGridRightLogo = Obj(rt, "transGridRightLogo").transform;
		result.Image1 = Obj(rt, "Image1").transform;
		result.Image2 = Obj(rt, "Image2").transform;
		result.Image3 = Obj(rt, "Image3").transform;
		result.Image4 = Obj(rt, "Image4").transform;
		result.Image5 = Obj(rt, "Image5").transform;
		result.textRedSchoolName = Txt(rt, "textRedSchoolName");
		result.textBlueSchoolName = Txt(rt, "textBlueSchoolName");
		result.textRedGameName = Txt(rt, "textRedGameName");
		result.textBlueGameName = Txt(rt, "textBlueGameName");
		result.textWinerName = Txt(rt, "textWinerName");
		result.textGameOrder = Txt(rt, "textGameOrder");
		result.textWinerDescription = Txt(rt, "textWinerDescription");
		// Both scores start as "0"; the base HP texts start empty.
		result.textLeftScore = Txt(rt, "textLeftScore", "0");
		result.textRightScore = Txt(rt, "textRightScore", "0");
		result.textLeftBaseHp = Txt(rt, "textLeftBaseHp");
		result.textRightBaseHp = Txt(rt, "textRightBaseHp");
		result.imgRedBaseHp = Img(rt, "imgRedBaseHp", "BaseBar");
		result.imgBlueBaseHp = Img(rt, "imgBlueBaseHp", "BaseBar");
		// These fields point to other templates under Prefabs, not to children of the panel.
		result.prefabLeftLogo = Logo("LeftLogo");
		result.prefabRightLogo = Logo("RightLogo");
		result.prefabRedItem = ResultItem("ResultRedItem");
		result.prefabBlueItem = ResultItem("ResultBlueItem");
		result.prefabImgRedBase = imgRedBase;
		result.prefabImgRedHero = imgRedHero;
		result.prefabImgRedSapper = imgRedSapper;
		result.prefabImgRedInfantry = imgRedInfantry;
		result.prefabImgBlueBase = imgBlueBase;
		result.prefabImgBlueHero = imgBlueHero;
		result.prefabImgBlueSapper = imgBlueSapper;
		result.prefabImgBlueInfantry = imgBlueInfantry;
		state.prefabResultPanel = result.gameObject;

		// The panels that the server's packets bring up.
		DestroyedPanel destroyed = Prefab("DestroyedPanel", "DestroyedBack").AddComponent<DestroyedPanel>();
		Transform dt = destroyed.transform;
		PieWidget pie = Obj(dt, "pieWidget").AddComponent<PieWidget>();
		pie.colors = new Color[] { Color.red, new Color(1, 0.5f, 0), new Color(1, 1, 0), Color.green, new Color(0, 0.5f, 1), new Color(0.5f, 0, 1) };
		pie.prefabImgPie = Prefab("ImgPie", "Pie");
		pie.prefabImgPie.GetComponent<Image>().fillAmount = 0;
		pie.piesView = Obj(pie.transform, "piesView");
		destroyed.pieWidget = pie;
		destroyed.textByAttack = Txt(dt, "textByAttack");
		destroyed.textOverSpeed = Txt(dt, "textOverSpeed");
		destroyed.textOverFreq = Txt(dt, "textOverFreq");
		destroyed.textOverPower = Txt(dt, "textOverPower");
		destroyed.textModuleOffline = Txt(dt, "textModuleOffline");
		destroyed.textPunish = Txt(dt, "textPunish");
		destroyed.imgAttack = Img(dt, "imgAttack");
		destroyed.imgOverSpeed = Img(dt, "imgOverSpeed");
		destroyed.imgOverFreq = Img(dt, "imgOverFreq");
		destroyed.imgOverPower = Img(dt, "imgOverPower");
		destroyed.imgModuleOffline = Img(dt, "imgModuleOffline");
		destroyed.imgPunish = Img(dt, "imgPunish");
		battle.prefabDestroyed = destroyed.gameObject;
		// Both warning levels are templates held by the battle panel and differ only in name and
		// level text, "1" or "2".
		battle.prefabWarningLevel1 = WarningLevel("WarningLevel1", "1");
		battle.prefabWarningLevel2 = WarningLevel("WarningLevel2", "2");

		// The debug widget, shown while Keypad0 is held.
		GameObject debugObj = Obj(bt, "DebugWidget");
		DebugWidget debug = debugObj.AddComponent<DebugWidget>();
		Transform dbt = debugObj.transform;
		debug.battlePanel = battle;
		// These buttons get no listener here, unlike the LorraNex ones; only their captions are
		// set.
		debug.btnAddBlood = Btn(dbt, "btnAddBlood", "HP+100");
		debug.btnSubBlood = Btn(dbt, "btnSubBlood", "HP-100");
		debug.btnHitUp = Btn(dbt, "btnHitUp", "HitUp");
		debug.btnHitLeft = Btn(dbt, "btnHitLeft", "HitLeft");
		debug.btnHitDown = Btn(dbt, "btnHitDown", "HitDown");
		debug.btnHitRight = Btn(dbt, "btnHitRight", "HitRight");
		debug.btnBuffBloodAirport = Btn(dbt, "btnBuffBloodAirport", "Buff1");
		debug.btnBuffBloodRFID = Btn(dbt, "btnBuffBloodRFID", "Buff2");
		debug.btnBuffBloodSapper = Btn(dbt, "btnBuffBloodSapper", "Buff3");
		debug.btnBuffShield = Btn(dbt, "btnBuffShield", "Buff4");
		debug.btnBuffSpirit = Btn(dbt, "btnBuffSpirit", "Buff5");
		debug.btnBuffBullet = Btn(dbt, "btnBuffBullet", "Buff6");
		debug.btnBuffAttack = Btn(dbt, "btnBuffAttack", "Buff7");
		debug.btnAddPower = Btn(dbt, "btnAddPower", "Power+30");
		debug.btnSubPower = Btn(dbt, "btnSubPower", "Power-30");
		debug.btnEnemyGetAttack = Btn(dbt, "btnEnemyGetAttack", "EnemyRune");
		debug.btnSelfGetAttack = Btn(dbt, "btnSelfGetAttack", "SelfRune");
		debug.btnGameStateReady = Btn(dbt, "btnGameStateReady", "Ready");
		debug.btnGameStateConfirmed = Btn(dbt, "btnGameStateConfirmed", "Confirmed");
		debug.btnWarningTest = Btn(dbt, "btnWarningTest", "Warning");
		debug.btnAddMessageTest = Btn(dbt, "btnAddMessageTest", "Message");
		// Switched off once its buttons exist; battle.debugWidget still points at it.
		debugObj.SetActive(false);
		battle.debugWidget = debug;

		// The UI effects on a panel of their own.
		Transform lt = Obj(ct, "LorraNexPanel").transform;
		HUD hud = Obj(lt, "HUD").AddComponent<HUD>();
		// Three images under one TransitionGroup, each with one kind of transition: a fade, a
		// white-to-green colour change and a slide from (0, -100) to (0, 0).
		TransitionGroup group = Obj(lt, "HUDView").AddComponent<TransitionGroup>();
		Trans(Img(group.transform, "HUDTitle", "HUDTitle").gameObject, Fade(0.5f, false));
		ColourTransition colour = new ColourTransition();
		colour.duration = 0.5f;
		colour.startColour = Color.white;
		colour.endColour = Color.green;
		Trans(Img(group.transform, "HUDFrame", "HUDFrame").gameObject, colour);
		MovingTransition move = new MovingTransition();
		move.duration = 0.5f;
		move.startPoint = new Vector2(0, -100);
		move.endPoint = new Vector2(0, 0);
		Trans(Img(group.transform, "HUDSlide", "HUDSlide").gameObject, move);
		hud.transitionGroup = group;
		BackgroundDetailsScreen details = Obj(lt, "BackgroundDetailsScreen").AddComponent<BackgroundDetailsScreen>();
		// Both background transitions start faded; the main one takes 0.5 s, the looping one 2 s.
		details.mainTransition = Trans(Img(details.transform, "mainTransition", "Background").gameObject, Fade(0.5f, true));
		details.loopingTransition = Trans(Img(details.transform, "loopingTransition", "BackgroundLoop").gameObject, Fade(2f, true));
		// Stat labels drop the "Stat" prefix, so these read "Damage" and "Time"; 125 in TimeFormat
		// counts up to "2:05" (125 / 60 = 2, 125 % 60 = 5).
		StatDisplay statDamage = Stat(lt, "StatDamage", 1500, TextStepper.ValueFormat.Normal);
		StatDisplay statTime = Stat(lt, "StatTime", 125, TextStepper.ValueFormat.TimeFormat);
		RadialFillEffect radial = Img(lt, "RadialFillEffect", "Radial").gameObject.AddComponent<RadialFillEffect>();
		// The radial effect's image is the Image on its own object.
		radial.image = radial.GetComponent<Image>();
		GameObject scaled = Obj(lt, "ScaledParent");
		scaled.transform.localScale = new Vector3(2, 2, 2);
		Obj(scaled.transform, "ForceScale").AddComponent<ForceScale>();
		GameObject zero = Obj(lt, "SetToZero");
		zero.transform.localPosition = new Vector3(5, 5, 0);
		zero.AddComponent<SetToZero>();
		LoadScene load = Obj(lt, "LoadScene").AddComponent<LoadScene>();
		// Name is this scene's own name, so LoadScene loads the client scene again.
		load.sceneName = Name;
		// Each of these buttons is wired to its method here through the Btn overload that takes a
		// call.
		Btn(lt, "btnHUDShow", "Show", hud.Show);
		Btn(lt, "btnHUDClose", "Close", hud.Close);
		Btn(lt, "btnDetailsShow", "Show", details.Show);
		Btn(lt, "btnDetailsHide", "Hide", details.Hide);
		// One click refreshes both stat displays, each called with 1f.
		Btn(lt, "btnRefreshStats", "Refresh", () => { statDamage.RefreshDisplay(1f); statTime.RefreshDisplay(1f); });
		Btn(lt, "btnLoadScene", "LoadScene", load.LoadSceneOnCLick);

		// The scoreboard, shown while Tab is held.
		TabPanel tab = Obj(ct, "TabPanel").AddComponent<TabPanel>();
		Transform tt = tab.transform;
		tab.transGridRed = Obj(tt, "transGridRed").transform;
		tab.transGridBlue = Obj(tt, "transGridBlue").transform;
		tab.textRedName = Txt(tt, "textRedName", "RED");
		tab.textBlueName = Txt(tt, "textBlueName", "BLUE");
		tab.textLeftScore = Txt(tt, "textLeftScore", "0");
		tab.textRightScore = Txt(tt, "textRightScore", "0");
		tab.textOfflineModules = Txt(tt, "textOfflineModules");
		// The offline-module text fades, starting unfaded; the scoreboard gets the same eight team
		// templates as the result panel.
		Trans(tab.textOfflineModules.gameObject, Fade(0.5f, false));
		tab.prefabRedItem = TabItem("TabRedItem");
		tab.prefabBlueItem = TabItem("TabBlueItem");
		tab.prefabImgRedBase = imgRedBase;
		tab.prefabImgRedHero = imgRedHero;
		tab.prefabImgRedSapper = imgRedSapper;
		tab.prefabImgRedInfantry = imgRedInfantry;
		tab.prefabImgBlueBase = imgBlueBase;
		tab.prefabImgBlueHero = imgBlueHero;
		tab.prefabImgBlueSapper = imgBlueSapper;
		tab.prefabImgBlueInfantry = imgBlueInfantry;
		FightTimeWidget fightTime = Obj(tt, "FightTimeWidget").AddComponent<FightTimeWidget>();
		fightTime.textTime = Txt(fightTime.transform, "textTime");

		// The module panel (F1): the modules, login, serial port, multicast, video and mouse.
		SetModulePanel modules = Obj(ct, "SetModulePanel").AddComponent<SetModulePanel>();
		Transform st = modules.transform;
		modules.textVersion = Txt(st, "textVersion");
		Transform buttons = Obj(st, "Buttons").transform;
		// moduleNames and objList are parallel by index: btnMiniMap goes with the map, and
		// btnRadar, index 4, with null, since no radar object is built; Substring(3) drops "btn",
		// so captions read MiniMap, HPSlider and so on.
		string[] moduleNames = { "btnMiniMap", "btnHPSlider", "btnBuffWidget", "btnMessageWidget", "btnRadar" };
		modules.objList = new GameObject[] { map, hp.gameObject, buffs.gameObject, messages.gameObject, null };
		modules.btnList = new Button[moduleNames.Length];
		for (int i = 0; i < moduleNames.Length; ++i)
		{
			modules.btnList[i] = Btn(buttons, moduleNames[i], moduleNames[i].Substring(3));
			modules.btnList[i].gameObject.AddComponent<ButtonClick>();
		}

		LoginWidget loginWidget = Obj(st, "LoginWidget").AddComponent<LoginWidget>();
		loginWidget.btnLogin = Btn(loginWidget.transform, "btnLogin", "Login");
		loginWidget.dropRobotID = Drop(loginWidget.transform, "dropRobotID");
		// Options are added one per call, in order, so option 0 reads "1" and option 9 reads "10".
		for (int i = 1; i <= 10; ++i)
			loginWidget.dropRobotID.AddOptions(new List<string> { "" + i });
		loginWidget.inputRobotName = Input(loginWidget.transform, "inputRobotName", "");
		loginWidget.imgSig = Img(loginWidget.transform, "imgSig", "Sig");

		UDPWidget udp = Obj(st, "UDPWidget").AddComponent<UDPWidget>();
		udp.btnStartListen = Btn(udp.transform, "btnStartListen", "StartListen");
		// Multicast address and port start from ProtoDef's constants, the port turned into text.
		udp.inputMulticastAddr = Input(udp.transform, "inputMulticastAddr", ProtoDef.MULTICAST_GROUP_ADDRESS);
		udp.inputListenPort = Input(udp.transform, "inputListenPort", "" + ProtoDef.MULTICAST_GROUP_PORT);
		udp.imgSig = Img(udp.transform, "imgSig", "Sig");

		PortWidget port = Obj(st, "PortWidget").AddComponent<PortWidget>();
		port.textSerialPort = Txt(port.transform, "textSerialPort");
		port.imgSig = Img(port.transform, "imgSig", "Sig");

		VideoCaptureWidget capture = Obj(st, "VideoCaptureWidget").AddComponent<VideoCaptureWidget>();
		capture.dropdown = Drop(capture.transform, "dropdown");
		capture.btnStart = Btn(capture.transform, "btnStart", "Open");
		capture.imgSig = Img(capture.transform, "imgSig", "Sig");
		capture.videoPanel = videoPanel;

		MouseSensitiveWidget mouse = Obj(st, "MouseSensitiveWidget").AddComponent<MouseSensitiveWidget>();
		mouse.robotInput = robotInput;
		mouse.sensitiveSlider = Img(mouse.transform, "sensitiveSlider", "Slider").gameObject.AddComponent<Slider>();
		// MouseSensitive is read now, while the canvas is still off, so any value RobotInput sets
		// in its own Awake or OnEnable is not seen here.
		mouse.sensitiveSlider.value = robotInput.MouseSensitive;

		// Last cross-links: MainCanvas, BattlePanel and RobotInput get the panel objects
		// themselves, not their components.
		mainCanvas.videoPanel = videoObj;
		mainCanvas.battlePanel = battleObj;
		mainCanvas.tabPanel = tab.gameObject;
		mainCanvas.setModulePanel = modules.gameObject;
		battle.tabPanel = tab.gameObject;
		battle.modulePanel = modules.gameObject;
		robotInput.setModulePanel = modules.gameObject;

		// Activation comes last and in this order: every field above is filled before any script
		// wakes, and the manager's Awake and OnEnable run before the canvas's.
		manager.SetActive(true);
		canvas.SetActive(true);
	}

	static GameObject GameOver(string name, bool result)
	{
		// Each game-over screen is drawn with the art of its own name and gets a 0.5 s fade that
		// starts faded.
		GameObject go = Prefab(name, name);
		Trans(go, Fade(0.5f, true));
		if (result)
		{
			ResultWidget widget = go.AddComponent<ResultWidget>();
			widget.colorWin = new Color(1, 0.85f, 0.3f);
			widget.colorFailed = Color.gray;
			widget.textWin = Txt(go.transform, "textWin");
			widget.textRedScore = Txt(go.transform, "textRedScore", "0");
			widget.textBlueScore = Txt(go.transform, "textBlueScore", "0");
		}
		// The engine's animation event at the end of the screen opens the result panel; here a click
		// does.
		AfterImgVictory after = go.AddComponent<AfterImgVictory>();
		// All three screens get the Button and AfterImgVictory, Tie included.
		go.AddComponent<Button>().onClick.AddPersistentListener(after.CreateResultPanel);
		return go;
	}

	static GameObject Firework(int i)
	{
		// Fireworks1 to Fireworks4 each take the art of the same name and a Particle script.
		GameObject go = Prefab("Fireworks" + i, "Fireworks" + i);
		go.AddComponent<Particle>();
		return go;
	}

	static GameObject Logo(string name)
	{
		GameObject go = Prefab(name, name);
		// The logo's MovingTransition keeps all its defaults; nothing is set here.
		Trans(go, new MovingTransition());
		return go;
	}

	static GameObject ResultItem(string name)
	{
		ResultRobotInfo item = Prefab(name).AddComponent<ResultRobotInfo>();
		item.imgHead = Img(item.transform, "imgHead");
		item.textName = Txt(item.transform, "textName");
		item.sliderHP = Img(item.transform, "sliderHP", "HPBar");
		item.textHP = Txt(item.transform, "textHP");
		// Only the result row sets MAX_hp, to the infantry maximum from DataManager; TabItem
		// builds the same children without it.
		item.MAX_hp = DataManager.MAX_HP_INFANTRY;
		return item.gameObject;
	}

	static GameObject TabItem(string name)
	{
		TabRobotInfo item = Prefab(name).AddComponent<TabRobotInfo>();
		item.imgHead = Img(item.transform, "imgHead");
		item.textName = Txt(item.transform, "textName");
		item.sliderHP = Img(item.transform, "sliderHP", "HPBar");
		item.textHP = Txt(item.transform, "textHP");
		return item.gameObject;
	}

	static GameObject WarningLevel(string name, string level)
	{
		// Both warning levels share the "WarningPanel" art and both colours; only the name and the
		// level text differ.
		GameObject go = Prefab(name, "WarningPanel");
		WarningPanel panel = go.AddComponent<WarningPanel>();
		panel.textWarning = Txt(go.transform, "textWarning", "Warning");
		panel.textLevel = Txt(go.transform, "textLevel", level);
		panel.colorRed = Color.red;
		panel.colorBlue = new Color(0.2f, 0.4f, 1);
		Trans(go, Fade(0.5f, true));
		return go;
	}

	static StatDisplay Stat(Transform parent, string name, float value, TextStepper.ValueFormat format)
	{
		StatDisplay stat = Obj(parent, name).AddComponent<StatDisplay>();
		// Substring(4) drops the first four characters, e.g. "StatDamage" gives "Damage"; a name
		// under four characters throws ArgumentOutOfRangeException.
		stat.nameLabel = Txt(stat.transform, "nameLabel", name.Substring(4));
		Text valueText = Txt(stat.transform, "valueLabel");
		// The stepper goes on the value Text's object, where PlayStepper finds that Text through
		// GetComponent.
		stat.valueLabel = valueText.gameObject.AddComponent<TextStepper>();
		stat.valueLabel.FinalValue = value;
		stat.valueLabel.valueFormat = format;
		return stat;
	}
}
