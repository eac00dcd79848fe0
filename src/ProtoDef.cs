/*
 * Defines protocol constants and packed structs that describe the byte layout of packet contents.
 * Each struct uses sequential layout with Pack=1, so Marshal maps fields to bytes in declaration
 * order with no padding; properties take no space, and only fields set the layout. Bit fields live
 * in private innerData fields and are read or written through properties that mask and shift one
 * bit range, leaving the other bits unchanged. The constant classes name the byte and int codes
 * these structs carry, such as game states, team ids and airport status.
 */
using System;
using System.Runtime.InteropServices;

//配置文件参数
public class ProtoDef
{
	/// <summary>
	/// NetThread.OnStartListenUDP binds a UdpClient to MULTICAST_GROUP_PORT and joins the group
	/// parsed from MULTICAST_GROUP_ADDRESS, so the address must stay a valid IP literal.
	/// </summary>
	public const String MULTICAST_GROUP_ADDRESS = "239.255.43.22";
	public const int MULTICAST_GROUP_PORT = 53628;	
	public const int PERIPHERAL_REMOTE_PORT = 6000;
	public const int PERIPHERAL_LOCAL_PORT = 6000;

	public const int WARNING_THRESHOLD = 2;//警告阈值
	public const int ROBOT_OFFLINE_LIMIT = 5;//机器人离线阈值
	
	public const float GROUND_MAX_X = 2800f;//地面边界
	public const float GROUND_MAX_Y = 1500f;//地面边界

	public const float CLIENT_MAP_RANGE_X = 335;//客户端小地图范围
	public const float CLIENT_MAP_RANGE_Y = 179;

	public const int TIME_LIMIT_ERR_HANDLE = 120;	//故障结束时间
	public const int TIME_LIMIT_PREPARE = 180;	//就绪结束时间
	public const int TIME_LIMIT_MAX_RACE = 420;//比赛最大时长	

	public const int SERVER_ID = 128;
	public const int ALL_RECEIVER = 255;
}

public class GAMESTATE
{
	public const byte READY = 0;
	public const byte PREPARING = 1;
	public const byte SELFCHECKING = 2;
	public const byte FREEZE = 3;
	public const byte FIGHTING = 4;
	public const byte VALIDATING = 5;
	public const byte WAIT_REPLAY = 6;
	public const byte CONFIRMED = 7;
}

/// <summary>
/// innerData1 is the last field, so the packed island and base flags byte comes after utc_time in
/// the byte image, even though its properties are declared near the top.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct game_process_info_t
{
	public UInt16 timeLine;
	public Byte stage;
	public Byte island
	{
		get { return (Byte)(innerData1 & 0x0F); }
		set { innerData1 = (Byte)((value & 0x0F) | (innerData1 & 0xF0)); }
	}
	/// <summary>
	/// Bits 4 and 5; the setter does not mask value, so it must be 0 to 3: a value of 5 shifts to
	/// 0x50 and also sets bit 6, which belongs to blue_base_unbeatable.
	/// </summary>
	public Byte red_base_unbeatable
	{
		get { return (Byte)((innerData1 >> 4) & 0x03); }
		set { innerData1 = (Byte)((innerData1 & 0xCF) | (value << 4)); }
	}
	/// <summary>
	/// Bits 6 and 7; any bits of value shifted past bit 7 are dropped by the byte cast.
	/// </summary>
	public Byte blue_base_unbeatable
	{
		get { return (Byte)((innerData1 >> 6) & 0x03); }
		set { innerData1 = (Byte)((innerData1 & 0x3F) | (value << 6)); }
	}
	/// <summary>
	/// ByValArray with SizeConst stores each array inline as that many elements: 2 main buffs, 2
	/// airports, 2 magazines and 12 defence buffs.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public main_buff_t[] mainbuff;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public airport_t[] airport;

	public island_peri_t island_peri;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public magazine_t[] bullets;

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
	public trigger_event_t[] defence_buff;

	public UInt32 utc_time;
	private Byte innerData1;
}

public class ATTACKRUNE_STATUS
{
	public const byte DISABLE = 0x00;
	public const byte WAITACTIVE = 0x01;
	public const byte ACTIVING = 0x02;
	public const byte ACTIVE = 0x03;
}

/// <summary>
/// Four bytes: the status and robotID byte, switchtime and two reserved bytes. Setting status 2 and
/// robotID 3 gives innerData1 0x32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tMainBuffDownLinkData
{
    private Byte innerData1;
    public Byte switchtime;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public Byte[] reserved;

    public Byte status
    {
        get { return (Byte)(innerData1 & 0x0F); }
		set { innerData1 = (Byte)((value & 0x0F) | (innerData1 & 0xF0)); }
    }
    public Byte robotID
    {
        get { return (Byte)((innerData1 >> 4) & 0x0F); }
		set { innerData1 = (Byte)((value << 4) | (innerData1 & 0x0F)); }
    }
}

/// <summary>
/// Eight 4-bit values in four bytes, low nibble first in each byte: random0 5 and random1 9 give
/// innerData1 0x95.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tMainBuffUpLinkData
{
    private Byte innerData1;
    private Byte innerData2;
    private Byte innerData3;
    private Byte innerData4;

    public Byte random0
    {
        get { return (Byte)(innerData1 & 0x0F); }
        set { innerData1 = (Byte)((value & 0x0F) | (innerData1 & 0xF0)); }
    }
    public Byte random1
    {
        get { return (Byte)((innerData1 >> 4) & 0x0F); }
        set { innerData1 = (Byte)((value << 4) | (innerData1 & 0x0F)); }
    }
    public Byte random2
    {
        get { return (Byte)(innerData2 & 0x0F); }
        set { innerData2 = (Byte)((value & 0x0F) | (innerData2 & 0xF0)); }
    }
    public Byte random3
    {
        get { return (Byte)((innerData2 >> 4) & 0x0F); }
        set { innerData2 = (Byte)((value << 4) | (innerData2 & 0x0F)); }
    }
    public Byte random4
    {
        get { return (Byte)(innerData3 & 0x0F); }
        set { innerData3 = (Byte)((value & 0x0F) | (innerData3 & 0xF0)); }
    }
    public Byte reserved0
    {
        get { return (Byte)((innerData3 >> 4) & 0x0F); }
        set { innerData3 = (Byte)((value << 4) | (innerData3 & 0x0F)); }
    }
    public Byte round
    {
        get { return (Byte)(innerData4 & 0x0F); }
        set { innerData4 = (Byte)((value & 0x0F) | (innerData4 & 0xF0)); }
    }
    public Byte reserved1
    {
        get { return (Byte)((innerData4 >> 4) & 0x0F); }
        set { innerData4 = (Byte)((value << 4) | (innerData4 & 0x0F)); }
    }
}

/// <summary>
/// With Pack=1, bloodVolume sits at offset 1 right after the flags byte, for four bytes in all;
/// multi-byte fields are marshalled in the host's byte order.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tAirportDownLinkData
{
    private Byte innerData1;
    public UInt16 bloodVolume;
    public Byte reserved1;
    public Byte status
    {
        get { return (Byte)(innerData1 & 0x0F); }
		set { innerData1 = (Byte)((value & 0x0F) | (innerData1 & 0xF0)); }
    }
    /// <summary>
    /// Bit 4 only; setting 1 sets it and any other value clears it.
    /// </summary>
    public Byte weight_reset
    {
        get { return (Byte)((innerData1 >> 4) & 0x01); }
        set
        {
            if(value == 1)
                innerData1 = (Byte)(innerData1 | 0x10);
            else
                innerData1 = (Byte)(innerData1 & 0xEF);
        }
    }
    /// <summary>
    /// Always reads 0 and ignores writes; bits 5 to 7 of innerData1 are not exposed by any
    /// property.
    /// </summary>
    public Byte reserved0
    {
        get { return 0;}
        set { }
    }
}

/// <summary>
/// result is the low nibble of the first byte, followed by power and then bloodVolume at offset 2.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tAirportUpLinkData
{
    private Byte innerData1;
    public Byte power;
    public UInt16 bloodVolume;
    public Byte result
    {
        get { return (Byte)(innerData1 & 0x0F); }
        set { innerData1 = (Byte)((value & 0x0F) | (innerData1 & 0xF0)); }
    }
    public Byte reserved0
    {
        get { return (Byte)((innerData1 >> 4) & 0x0F); }
        set { innerData1 = (Byte)((value << 4) | (innerData1 & 0x0F)); }
    }
}

public class AIRPORTSTATUS
{
	public const int INACTIVE = 0;
	public const int AVAILABLE = 1;
	public const int ACTIVATING = 2;
	public const int ACHIEVED = 3;
}

public class AirportConst
{
	public const int MaxBlood = 500;
}

public class PILLAR_STATUS
{
    public const Byte INACTIVE = 0;
    public const Byte AVAILABLE = 1;
    public const Byte RED_ACTIVING = 2;
    public const Byte BLUE_ACTIVING = 3;
    public const Byte RED_ACHIEVED = 4;
    public const Byte BLUE_ACHIEVED = 5;
}

public class SHORTCUT_STATUS
{
	public const byte INACTIVE = 0;
	public const byte AVAILABLE = 1;
}

/// <summary>
/// Five bytes: the flags byte followed by two UInt16 counts; only bit 0 of innerData1 is exposed,
/// as status.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tMagazineDownLinkData
{
    private Byte innerData1;
    public UInt16 apped_bullets;
    public UInt16 push_bullets;
    public Byte status
    {
        get { return (Byte)(innerData1 & 0x01); }
        set
        {
            if (value == 1)
                innerData1 = (Byte)(innerData1 | 0x01);
            else
                innerData1 = (Byte)(innerData1 & 0xFE);
        }
    }
    public Byte reserved0
    {
        get { return 0;}
        set { }
    }
}

public class LoginResult
{
	public const int LOGIN_OK = 0;
	public const int LOGIN_ALREADY_EXISTS = 1;
	public const int LOGIN_PERMISSION_DENIED = 2;
}

/// <summary>
/// The type nibble of HP_change_event_t. 0 to 4 follow the shares of hp_change_detail.
/// </summary>
public class HPChangeType
{
	public const int HPCHANGE_ATTACK = 0;
	public const int HPCHANGE_SPEED_OVER = 1;
	public const int HPCHANGE_MARKER_OVER = 2;
	public const int HPCHANGE_POWER_OVER = 3;
	public const int HPCHANGE_MODULE_OFFLINE = 4;
	public const int HPCHANGE_LOWHP_UP = 6;
	public const int HPCHANGE_OUTPOST_UP = 7;
}

/// <summary>
/// trigger_event_t.buff_type.
/// </summary>
public class TriggerType
{
	public const int TRIGGER_ATTACK = 0;
	public const int TRIGGER_OVER_HEAT = 1;
	public const int TRIGGER_WEAPON_COOL = 2;
	public const int TRIGGER_GOLD_COIN = 3;
	public const int TRIGGER_SHORTCUT = 4;
	public const int TRIGGER_BUFF = 5;
	public const int TRIGGER_PILLAR = 6;
	public const int TRIGGER_COMSUME_TIMES = 7;
	public const int TRIGGER_BULLET_REMAINING = 8;
	public const int TRIGGER_ROBOT_RESTART = 9;
	public const int TRIGGER_ROBOT_REVIVE = 10;
}

[StructLayout(LayoutKind.Sequential, Pack=1)]
public struct HP_change_event_t{
	private byte innerData;
	public byte id {
		// Shifting left by 4 promotes to int, the byte cast drops the high nibble, and shifting
		// back right leaves the low nibble: innerData 0xA3 gives 0x30 and then id 3, while type
		// gives 0xA, which is 10.
		get{ return (byte)((byte)(innerData << 4) >> 4);}
		set{ innerData = (byte)((innerData & 0xF0) | (value & 0x0F));}
	}
	
	public byte type {
		get{ return (byte)(innerData >> 4);}
		set{ innerData = (byte)((innerData & 0x0F) | (value << 4));}
	}
	
	/// <summary>
	/// The layout is 11 bytes: the id and type byte, a 2-byte hp, a 4-byte float and a 4-byte
	/// cpuid.
	/// </summary>
	public ushort hp;
	public float overflow;
	public uint cpuid;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct pkg_game_info_t
{
     public Byte process;
     public UInt16 timeLine;
	 /// <summary>
	 /// emergency_time uses the low 14 bits, 0 to 16383, and emergency_team the top 2 bits: time
	 /// 300 with team 2 stores 0x812C.
	 /// </summary>
	 private UInt16 innerData1;
	 public UInt16 emergency_time
	 {
		get{ return (UInt16)(innerData1 & 0x3FFF);}
		set{ innerData1 = (UInt16)((innerData1 & 0xC000) | (value & 0x3FFF));}
	 }
	 public UInt16 emergency_team
	 {
		get{ return (UInt16)(innerData1 >> 14);}
		set{ innerData1 = (UInt16)((innerData1 & 0x3FFF) | ((value & 0x03) << 14));}
	 }
	
	/// <summary>
	/// criterion is the low nibble and winner_team the high nibble; both setters mask value to 4
	/// bits.
	/// </summary>
	private Byte innerData2;
	public Byte criterion
	{
		get{ return (Byte)(innerData2 & 0x0F);}
		set{ innerData2 = (Byte)((innerData2 & 0xF0) | (value & 0x0F));}
	}
	public Byte winner_team
	{
		get{ return (Byte)(innerData2 >> 4);}
		set{ innerData2 = (Byte)((innerData2 & 0x0F) | ((value & 0x0F) << 4));}
	}
	public Int32 winner_id;

	 /// <summary>
	 /// Ten robot_basic_info_t entries are stored inline after winner_id.
	 /// </summary>
	 [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
     public robot_basic_info_t[] robot;
	 public UInt16 base_R_HP;
     public UInt16 base_B_HP;
     public Byte scoreR;
     public Byte scoreB;
     public Byte aircraft_status;
     public UInt16 game_duration;
     public UInt16 game_prepare;
     public UInt16 game_selfcheck;
}

public class GAMEOVER_REASON
{
	public const byte ERROR			= 0;
	public const byte SERVER		= 1;
	public const byte BASE_DESTOYED	= 2;
	public const byte TIMEOUT_ALL_HP= 3;
	public const byte ALL_TEAM_DEAD	= 4;
	public const byte TIMEOUT_BASE	= 5;
	public const byte TIMEOUT_SURVIVAL = 6;
	public const byte BASE_OFFLINE = 7;
	public const byte BY_PILLAR = 8;
}

public class ServerControlID
{
    public const int START                      = 0;
    public const int STOP                       = 1;
    public const int RESET                      = 2;
    public const int KILL                       = 3;
    public const int PREPARE                    = 4;
}

public class WARNING_TYPE
{
	public const int NONE = 0;
	public const int FOUL = 1;
	public const int PUNISH = 2;
	public const int NORMAL = 3;
	public const int CRITICAL = 4;
}

public class TeamID
{
	public const int UNKNOWN = 0;
	public const int RED = 1;
	public const int BLUE = 2;
	public const int DRAW = 3;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct client_cfg_t
{
   private UInt32 innerdata;
	/// <summary>
	/// The bool argument is unused; the constructor only clears innerdata.
	/// </summary>
	public client_cfg_t(bool bInit){innerdata = 0;}

   public UInt32 minimap_visible{
	// Bit 0 is minimap_visible, bit 1 isRecording and bit 2 hpDetails. Each setter keeps only bit 0
	// of its value.
	set { innerdata = (innerdata & 0xFFFFFFFE) | (value & 1); }
	// Setting minimap_visible to 1 and hpDetails to 1 leaves innerdata at 5.
	get { return (innerdata & 1); }
   }

   public UInt32 isRecording{
	set { innerdata = (innerdata & 0xFFFFFFFD) | ((value & 1) << 1); }
	get { return (innerdata >> 1) & 1; }
   }
   
   public UInt32 hpDetails{
	set { innerdata = (innerdata & 0xFFFFFFFB) | ((value & 1) << 2); }
	get { return (innerdata >> 2) & 1; }
   }

   /*****************保留**************/
   public UInt32 reserved{
	// Always reads 0 and discards writes; bits 3 to 31 are not exposed.
	set { ;}
	get { return 0;}
   }
}

public class AircraftStatus
{
	public const int NONE = 0;
	public const int READY = 1;
	public const int FLYING = 2;
}
