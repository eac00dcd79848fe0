/// <summary>
/// Integer ids shared by the network protocol and the message loops. Values 0 to 15 are command
/// types that SendProto casts to ushort and writes into the packet header. Values from 100 up, plus
/// 201 and 202, are keys for MessageLoop handlers. MessageLoop combines all handlers registered
/// under one id, so two meanings must not share an id within one loop. CMD_QUIT_THREAD is consumed
/// by MessageLoop.Run itself and never reaches a handler. These are compile-time constants, so
/// callers are built with the values inlined.
/// </summary>
public class MsgID
{
     //------net cmd-------//
    public const int NET_CMD_CLIENT_LOGIN = 0;              //客户端=>监控端，登录指令
    public const int NET_CMD_CHAT_MSG = 1;                  //客户端<=>监控端，聊天消息
    public const int NET_CMD_ROBOT_STATUS = 2;              //客户端=>监控端，客户端发送的机器人状态
    public const int NET_CMD_ROBOT_EVENT = 3;               //发送事件，击杀,换弹等信息,需要持久化
    public const int NET_CMD_GAME_STATUS = 4;               //客户端<=监控端，比赛状态
    public const int NET_CMD_SERVER_CTRL = 5;              //发送操控信息
    public const int NET_CMD_ENVIRONMENT_STATUS = 6;        //场地和环境状态
    public const int NET_CMD_CLIENT_CTRL = 7;               //控制机器，云台枪口状态
    public const int NET_CMD_SERVER_WARNING = 8;            //错误状态
    public const int NET_CMD_TEAM_INFO = 9;                //队伍信息
    public const int NET_CMD_CLIENT_CFG = 10;               //客户端配置信息
    public const int NET_CMD_CLIENT_HEARTBEAT = 11;         //客户端心跳
    public const int NET_CMD_OPERATOR_LOGIN = 12;             //上位机登录
    public const int NET_CMD_OPERATOR_CFG = 13;             //上位机配置
    public const int NET_CMD_HPCHANGE_INFO = 14;            //血量变化通知
    public const int NET_CMD_BUFF_INFO = 15;                //BUFF变化通知

    //--------threadpool-----------//
    public const int CMD_USER = 100;                    //用户自定义,用于热键式协议
    public const int CMD_QUIT_THREAD = 101;             //退出线程
    public const int CMD_START_CONNECT = 102;           //启动客户端连接
    public const int CMD_SEND_PROTO = 103;              //发送协议数据，拆装包处理在封装层处理
    public const int CMD_RECEIVE_PROTO = 104;           //接收协议数据，拆装包处理在封装层处理
    public const int CMD_CLOSE_CONNECT = 105;           //关闭连接
    public const int CMD_CONNECT_SUCCESS = 106;         //连接线程连接成功
    public const int CMD_DISCONNECT_SUCCESS = 107;      //接收线程连接端口，可能由服务器原因或网络原因
    public const int CMD_START_LISTEN_UDP = 108;        //开始监听UDP端口
    public const int CMD_STOP_LISTEN_UDP = 109;         //停止监听UDP端口

    //--串口相关的消息
    public const int CMD_OPEN_SERIAL_PORT = 110;        //打开串口
    public const int CMD_CLOSE_SERIAL_PORT = 111;       //关闭串口
    public const int CMD_SEND_PORT_PROTO = 112;         //发送串口数据
    public const int CMD_SEND_INPUT_STATUS = 113;          // 发送操控指令
    public const int CMD_LOGIN = 114;                   // 发送登录指令
    public const int CMD_NETTHREADCONNECT_RESULT = 115; // 网络连接结果
    public const int UI_UPDATE_PORT_STATUS = 201;
    public const int UI_SHOW_MESSAGE = 202;

    //---自定义机器人指令
    public const int CONTROL_PC_ROBOT = 0x2000;
}
