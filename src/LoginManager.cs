/*
 * Logs this client in as a robot and retries from a saved ID. Start registers the main-loop
 * handlers and turns on manual mode when Login.bin is missing. After that, Update calls
 * LoginByConfig every 3 seconds while not manual and not logged in, and LoginByConfig hands the
 * saved ID to Login, which connects. On connect, OnConnectSuccess sends the request and saves the
 * ID, and OnLoginSuccess handles the reply.
 */
using UnityEngine;
using System;
using System.Text;
using System.Net.Sockets;
using System.IO;

public class LoginManager : MonoBehaviour
{
    public HPSlider hpslider;
    public RobomasterSig roboSig;

    private DataManager m_data;

    float m_time;

    byte m_robotID;
    string m_robotName;

    /// <summary>
    /// When true, Update skips the automatic login, so only direct calls to Login connect.
    /// </summary>
    bool m_bManual;

    private static LoginManager m_instance;
    /// <summary>
    /// The constructor stores this object for Instance and starts in automatic mode.
    /// </summary>
    public LoginManager()
    {
        m_instance = this;
        m_bManual = false;
    }

    public bool Manual
    {
        get
        {
            return m_bManual;
        }

        set
        {
            m_bManual = value;
        }
    }
    public static LoginManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        m_data = DataManager.Instance;

        // Without a saved ID there is nothing to log in with, so automatic retries stay off until
        // a login has written the file.
        if (File.Exists("./Login.bin") == false)
        {
            m_bManual = true;
        }

        ThreadPool.MainLoop.RegisterMessage(MsgID.NET_CMD_CLIENT_LOGIN, new Action<byte[]>(OnLoginSuccess));
        ThreadPool.MainLoop.RegisterMessage(MsgID.CMD_CONNECT_SUCCESS, new Action<TcpClient>(OnConnectSuccess));
    }

    // The main loop outlives the scene, so the handlers go with the manager.
    void OnDestroy()
    {
        ThreadPool.MainLoop.RemoveMessage(MsgID.NET_CMD_CLIENT_LOGIN, new Action<byte[]>(OnLoginSuccess));
        ThreadPool.MainLoop.RemoveMessage(MsgID.CMD_CONNECT_SUCCESS, new Action<TcpClient>(OnConnectSuccess));
    }

    // Update is called once per frame
    void Update()
    {
        m_time += Time.deltaTime;
        // Retries run at most every 3 seconds and only while LoginStatus is still normal, so a
        // logged-in client stops retrying.
        if (m_time >= 3.0f)
        {
            m_time = 0;
            if (m_bManual == false)
            {
                if (m_data.LoginStatus == DataManager.LOGIN_STATUS_NORMAL)
                {
                    LoginByConfig();
                }
            }
        }
    }

    void LoginByConfig()
    {
        FileStream f = File.Open("./Login.bin", FileMode.Open);

        // Only the first byte of the file is read, as the robot ID.
        byte robotID = (byte)f.ReadByte();
        f.Close();

        string robotName = string.Empty;

        // IDs up to 5 are red, and higher IDs are blue, counted again from 1; for example, ID 7
        // gives "BLUE2".
        if (robotID <= 5)
        {
            robotName = "RED" + robotID;
        }
        else
        {
            robotName = "BLUE" + (robotID - 5);
        }

        Login(robotID, robotName);
    }

    public void Login(byte robotID, string robotName)
    {
        m_robotID = robotID;
        m_robotName = robotName;
        // LOGIN_IP_ADDR in the environment points the client at another host.
        string ip = Environment.GetEnvironmentVariable("LOGIN_IP_ADDR") ?? DataManager.LOGIN_IP_ADDR;
        NetManager.Instance.Connect(ip, DataManager.LOGIN_PORT);
    }

    void OnConnectSuccess(TcpClient client)
    {
        pkg_login_request_t package = (pkg_login_request_t)StructFactory.Instance.Create(typeof(pkg_login_request_t));
        // The name's ASCII bytes are copied into robot_name, so the name must fit that buffer; the
        // ID and name come from the last Login call.
        byte[] byteNames = Encoding.ASCII.GetBytes(m_robotName);    //转码
        Array.Copy(byteNames, package.robot_name, byteNames.Length);
        package.robot_id = m_robotID;
        package.client_version = DataManager.Instance.ClientVersion;

        // The robot type is always set to hero, and the team follows the same split as
        // LoginByConfig: IDs up to 5 are red and the rest blue.
        DataManager.Instance.RobotType = (byte)RobotType.HERO;
        DataManager.Instance.RobotID = package.robot_id;
        if (DataManager.Instance.RobotID <= 5)
        {
            DataManager.Instance.TeamID = TeamID.RED;
        }
        else
        {
            DataManager.Instance.TeamID = TeamID.BLUE;
        }

        //Client端向Server发送ID和name
        NetManager.Instance.SendProto(MsgID.NET_CMD_CLIENT_LOGIN, NetManager.Instance.StructToBytes(package));

        // The ID is written back as the file's first byte so the next automatic login reuses it;
        // OpenOrCreate makes the file if it was missing.
        FileStream f = File.Open("./Login.bin", FileMode.OpenOrCreate);
        f.Seek(0, SeekOrigin.Begin);
        f.WriteByte(m_robotID);
        f.Close();

        if (DataManager.Instance.TeamID != 0)
        {
            hpslider.SetTeamColor(DataManager.Instance.TeamID);
            roboSig.SetTeamColor(DataManager.Instance.TeamID);
        }
    }

    private void OnLoginSuccess(byte[] package)
    {
        // The reply struct starts after the UDP header length.
        int offset = NetManager.Instance.GetUDPHeaderLen();
        common_package_t pkgCommon = (common_package_t)NetManager.Instance.BytesToStruct(package, 0, typeof(common_package_t));
        pkg_login_reply_t pkgLogin = (pkg_login_reply_t)NetManager.Instance.BytesToStruct(package, offset, typeof(pkg_login_reply_t));

        // Only LOGIN_OK changes state: it starts UDP listening and sets LOGINED, which stops
        // Update's retries.
        if (pkgLogin.result == LoginResult.LOGIN_OK)
        {
            Debug.Log("Login : Success");
            NetManager.Instance.StartListenUDPPort();
            m_data.LoginStatus = DataManager.LOGIN_STATUS_LOGINED;
        }
        else if (pkgLogin.result == LoginResult.LOGIN_ALREADY_EXISTS)
        {
            Debug.Log("Login : Failed With Already Exists");
        }
        else if (pkgLogin.result == LoginResult.LOGIN_PERMISSION_DENIED)
        {
            Debug.Log("Login : Failed With Server Denied");
        }
        else
        {
            Debug.Log("Login : Failed With Unknown Error");
        }

        // Clearing manual mode lets Update retry on its own after a failed login, using the ID
        // just saved to Login.bin.
        m_bManual = false;
    }

    public void Logout()
    {
        NetManager.Instance.CloseConnect();
        NetManager.Instance.StopListenUDPPort();
        // Back at normal status, Update starts logging in again within 3 seconds unless Manual is
        // set.
        m_data.LoginStatus = DataManager.LOGIN_STATUS_NORMAL;
    }
}
