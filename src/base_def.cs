/*
 * Declares byte-level layouts for a robot messaging protocol: enums for event subtypes and robot
 * kinds, a frame header, package headers, and payload structs for status, GPS, HP, login, commands
 * and field devices. Each struct uses sequential layout with Pack=1. Fields therefore sit in
 * declaration order with no padding, and a struct's marshaled size is the plain sum of its field
 * sizes. Larger messages nest smaller ones, such as robot_property_t inside headers and status,
 * and gps_data_t inside status and basic info. Reordering, retyping or adding a field shifts every
 * later offset.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Each member has an explicit value and they are not in numeric order, so renumbering or inserting
/// members changes the codes they carry.
/// </summary>
public enum ROBOTEVENT_SUBEVENT : int
{
    TRIGGER_EVENT = 3,
    HP_CHANGED = 19,
    WEAPON_FIRE = 4608,
    STUDENT_CUSTOM = 6144,
    START_LOCATE = 20,
}

/// <summary>
/// Values run from 0 to 255, so each fits the byte-wide type fields of robot_property_t and
/// robot_basic_info_t, though the int underlying type means a cast is needed to store one there.
/// </summary>
public enum RobotType : int
{
    INVALID = 0,
    INFANTRY = 1,
    HERO = 2,
    SAPPER = 3,
    MAIN_BUFF = 32,
    TELEPORT = 33,
    AIRPORT = 34,
    MAGAZINE = 35,
    FN_BUFF = 36,
    BRIDGE = 37,
    MAIN_BUFF_MC = 38,
    ISLAND = 39,
    BASE = 128,
    ALL = 255,
}
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct airport_t
    {
        public tAirportDownLinkData down_data;
        public tAirportUpLinkData up_data;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct client_ctrl_t
    {
        /// <summary>
        /// Same 3-byte layout as pkg_robot_ctrl_t: a 2-byte robot_property_t followed by one
        /// command byte.
        /// </summary>
        public robot_property_t robot;
        public byte cmd;
    }
    /// <summary>
    /// Serial frame header; crc8 is the CRC-8 of the three bytes before it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CommonHeader_V1
    {
        public byte hdr_flag;
        /// <summary>
        /// A single byte, so this field can express at most 255.
        /// </summary>
        public byte length;
        public byte protocol_version;
        public byte crc8;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct common_package_t
    {
        /// <summary>
        /// 6 bytes: two single-byte ids, then cmd_type at offset 2 and data_length at offset 4.
        /// </summary>
        public byte receiver_id;
        public byte sender_id;
        public ushort cmd_type;
        public ushort data_length;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct common_package_v3
    {
        /// <summary>
        /// 14 bytes in all; with no padding, length falls at offset 1 and seq_num at 3, unaligned,
        /// and crc8 is the final byte at offset 13 after cmd_id at 11.
        /// </summary>
        public byte flag;
        public ushort length;
        public ushort seq_num;
        public robot_property_t robot;
        public module_propert_t receiver;
        public module_propert_t sender;
        public ushort cmd_id;
        public byte crc8;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Data_Body_Prefix
    {
        /// <summary>
        /// 4 bytes: cmd_id at offset 0, sequence_number at offset 2.
        /// </summary>
        public ushort cmd_id;
        public ushort sequence_number;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct gps_data_t
    {
        /// <summary>
        /// 20 bytes: four 4-byte floats, then four single bytes.
        /// </summary>
        public float x;
        public float y;
        public float z;
        public float yaw;
        public byte anchor_mask;
        public byte wifi_en;
        public byte rsv0;
        public byte rsv1;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct hp_change_detail
    {
        /// <summary>
        /// Six floats, 24 bytes.
        /// </summary>
        public float byattack;
        public float byoverspeed;
        public float byoverfreq;
        public float byoverpower;
        public float bymoduleoffline;
        public float bypunish;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Input_Device_Status
    {
        /// <summary>
        /// 8 bytes; mouse_x and mouse_y are signed 16-bit, so they span -32768 to 32767.
        /// </summary>
        public short mouse_x;
        public short mouse_y;
        public byte left_button_down;
        public byte right_button_down;
        public ushort keyboard_value;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct island_peri_t
    {
        public tIslandDownLinkData down_data;
        public tIslandUpLinkData up_data;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct magazine_t
    {
        /// <summary>
        /// All four fields are private and the struct declares no members that reach them, so other
        /// code can only handle it as a whole value.
        /// </summary>
        private tMagazineDownLinkData down_data;
        private tMagazineUpLinkData up_data;
        private ushort total_bullets;
        private ushort real_total_bullets;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct main_buff_t
    {
        public tMainBuffDownLinkData down_data;
        public tMainBuffUpLinkData up_data;
        public ushort countdown;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct module_propert_t
    {
        public byte type;
        public byte id;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_client_heartbeat_t
    {
        public uint reserved;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_hp_info_t
    {
        /// <summary>
        /// Marshals as two consecutive 12-byte team_hp_info_t blocks, 24 bytes in all, with no
        /// count on the wire.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public team_hp_info_t[] team;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_login_reply_t
    {
        public uint result;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_login_request_t
    {
        /// <summary>
        /// 37 bytes: a 4-byte version, one id byte, then two fixed 16-byte blocks with no length
        /// prefix.
        /// </summary>
        public uint client_version;
        public byte robot_id;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
        public byte[] digest;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
        public byte[] robot_name;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_operator_cfg_t
    {
        public uint teamID;
        public uint cfg;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_operator_login_t
    {
        public uint permissions;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_robot_ctrl_t
    {
        public robot_property_t robot;
        public byte cmd;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_robot_status_t
    {
        public robot_property_t robot;
        public robot_status_t status;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_server_cmd_t
    {
        /// <summary>
        /// 2 bytes: a command byte followed by one data byte.
        /// </summary>
        public byte cmd;
        public byte data;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pkg_server_warning_t
    {
        /// <summary>
        /// 3 bytes, one byte per field.
        /// </summary>
        public byte team;
        public byte type;
        public byte warningreason;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct robot_basic_info_t
    {
        /// <summary>
        /// 23 bytes: type at offset 0, hp at 1–2, then the 20-byte gps block at 3–22.
        /// </summary>
        public byte type;
        public ushort hp;
        public gps_data_t gps;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct robot_property_t
    {
        public byte type;
        public byte id;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct robot_status_t
    {
        /// <summary>
        /// hp sits at offset 0, voltage at 2, current at 6, rssi at 10 and hwID at 11–14; the size
        /// of status then decides where gps and the later fields fall.
        /// </summary>
        public ushort hp;
        public float voltage;
        public float current;
        public byte rssi;
        public uint hwID;
        public system_status_t status;
        public gps_data_t gps;
        public float remain_power;
        public byte cmdReqNum;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct student_custom
    {
        /// <summary>
        /// Three floats, 12 bytes.
        /// </summary>
        public float data_0;
        public float data_1;
        public float data_2;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct tIslandDownLinkData
    {
        /// <summary>
        /// 12 bytes: 6 pillar bytes, 4 shortcut bytes, 2 reserved.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
        public byte[] pillar_status;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
        public byte[] shortcut_status;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public byte[] reserved;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct tIslandUpLinkData
    {
        /// <summary>
        /// 18 bytes; pillar_rfid and pillar_led each hold 6 entries, matching the 6 entries of
        /// pillar_status in the downlink struct.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
        public byte[] pillar_rfid;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=6)]
        public byte[] pillar_led;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=4)]
        public byte[] shortcut;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
        public byte[] reserved;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct tMagazineUpLinkData
    {
        /// <summary>
        /// 4 bytes: a ushort count, then two single bytes.
        /// </summary>
        private ushort bullets;
        private byte status;
        private byte resvered1;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct team_hp_info_t
    {
        /// <summary>
        /// Six ushorts, 12 bytes, so each HP value ranges from 0 to 65535.
        /// </summary>
        public ushort basehp;
        public ushort herohp;
        public ushort machinecarhp;
        public ushort hp1;
        public ushort hp2;
        public ushort hp3;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct trigger_event_t
    {
        /// <summary>
        /// 6 bytes: two single bytes, then data at offset 2 and remainTime at offset 4.
        /// </summary>
        public byte buff_type;
        public byte id;
        public ushort data;
        public ushort remainTime;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct weapon_fire_event_t
    {
        /// <summary>
        /// 9 bytes; speed starts at offset 1 and frequence at 5, so both floats are unaligned.
        /// </summary>
        public byte bullet_type;
        public float speed;
        public float frequence;
    }
