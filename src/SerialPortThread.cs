/*
 * Runs the serial-port worker on its own thread. WorkerProc registers handlers for the open,
 * close, send and input-status commands, then loops, running a device check about once a second
 * and passing each queued message back to the loop until a quit message closes the port. The
 * device check asks the native DeviceInfo library for a port number: it opens COM<n> when no port
 * is held and closes the held port when the library reports -1. Open and close results are posted
 * to the main loop as status strings.
 */
using UnityEngine;
using System;
using System.Threading;
using System.Net.Sockets;
using System.Runtime;
using System.Runtime.InteropServices;

using System.IO.Ports;

public class SerialPortThread : WorkerThread
{
    private ProtoManager m_protoMgr; 

    [DllImport("DeviceInfo", EntryPoint = "GetBrirerelSerialPort")]
    public static extern int GetBrirerelSerialPort();

    private byte[] m_cache = new byte[10240];
    private object m_lockCache = new object();

    /// <summary>
    /// Only one port is held at a time; null means none, which the device check treats as the cue
    /// to try opening.
    /// </summary>
    private SerialPort m_curPort;

    private int m_len;

    private DateTime m_lastTime = System.DateTime.Now;

    private ushort m_curSeq;

    public SerialPortThread(MessageLoop loop) : base(loop)
    {
       
    }

    protected override void WorkerProc()
    {
        m_protoMgr = ProtoManager.Instance;

        m_loop.RegisterMessage(MsgID.CMD_OPEN_SERIAL_PORT, new Action<string>(OnOpenPort));
        m_loop.RegisterMessage(MsgID.CMD_CLOSE_SERIAL_PORT, new Action(OnClosePort));
        m_loop.RegisterMessage(MsgID.CMD_SEND_PORT_PROTO, new Action<byte[]>(OnSendProto));
        m_loop.RegisterMessage(MsgID.CMD_SEND_INPUT_STATUS, new Action<Input_Device_Status>(OnSendInputStatus));

        Message msg = null;

        // Exceptions in a pass are swallowed so that a failing handler or device check does not
        // end the thread. The only exit is CMD_QUIT_THREAD.
        while (true)
        {
            try
            {
                OnTimeTick();

                msg = m_loop.GetMessage();
                if (msg == null)
                {
                    // When no message is queued, Sleep(0) yields the rest of the time slice and
                    // the next pass runs the tick check again.
                    Thread.Sleep(0);
                    continue;
                }

                if (msg.id == MsgID.CMD_QUIT_THREAD)
                {
                    OnQuitThread();
                    break;
                }
                else
                {
                    m_loop.SendMessage(msg.id, msg.list);
                }
            }
            catch(Exception)
            {
            }

        }

        Debug.Log("PortThread Exit");
    }

    void OnQuitThread()
    {
        OnClosePort();
    }

    void OnTimeTick()
    {
        DateTime now = System.DateTime.Now;
        // Wall-clock time is used, so a check runs on the first pass after more than 1000 ms have
        // passed since the last check.
        if((now - m_lastTime).TotalMilliseconds > 1000)
        {
            m_lastTime = now;

            OnCheckDeviceNodes();


        }
    }

    void OnSendProto(byte[] package)
    {
        try
        {
            // Writes are dropped while no port is open. A write failure, such as hitting the 30 ms
            // write timeout, closes the port so that the next device check can reopen it.
            if (m_curPort != null && m_curPort.IsOpen)
            {
                m_curPort.Write(package, 0, package.Length);
            }
        }
        catch(Exception)
        {
            OnClosePort();
        }
    }

    void OnOpenPort(string portname)
    {
        if(m_curPort != null)
        {
            OnClosePort();
        }

        try
        {
            string realPortName = portname;
            // The digits after the three-letter prefix are parsed. "COM12" becomes "\\?\COM12",
            // while "COM3" is used as is. A name with no number after the prefix throws, and the
            // catch posts OpenFailed.
            string num = portname.Substring(3);
            int n = int.Parse(num);
            if (n >= 10)
            {
                realPortName = @"\\?\" + portname;
            }

            m_curPort = new SerialPort(realPortName);
            // The device at the other end must match these settings: 921600 baud, 8 data bits, no
            // parity, one stop bit.
            m_curPort.BaudRate = 921600;
            m_curPort.DataBits = 8;
            m_curPort.Parity = Parity.None;
            m_curPort.StopBits = StopBits.One;
            m_curPort.ReadTimeout = 30;
            m_curPort.WriteTimeout = 30;

            m_curPort.Open();

            ThreadPool.MainLoop.PostMessage(MsgID.UI_UPDATE_PORT_STATUS, new object[] { "Connected : " + portname });
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
            // The unopened port is let go, so the next device check tries the open again.
            if (m_curPort != null)
            {
                m_curPort.Dispose();
                m_curPort = null;
            }
            ThreadPool.MainLoop.PostMessage(MsgID.UI_UPDATE_PORT_STATUS, new object[] { "OpenFailed : " + portname });
        }
    }

    void OnClosePort()
    {
        // With no port held, a Disconnected status is still posted; this also happens when
        // quitting with no port open.
        if(m_curPort == null)
        {
            ThreadPool.MainLoop.PostMessage(MsgID.UI_UPDATE_PORT_STATUS, new object[] { "Disconnected : " + "Exception" });
            return;
        }

        string portname = string.Empty;

        // Close and Dispose failures are ignored. The field is cleared afterwards either way, so
        // the next check can open a fresh port.
        try
        {
            if(m_curPort != null)
            {
                portname = m_curPort.PortName;
            }

            if(m_curPort != null && m_curPort.IsOpen)
            {
                m_curPort.Close();
            }

            m_curPort.Dispose();
        }
        catch (Exception)
        {
        }

        m_curPort = null;

        ThreadPool.MainLoop.PostMessage(MsgID.UI_UPDATE_PORT_STATUS, new object[] { "Disconnected : " + portname });
    }

    public void OnCheckDeviceNodes()
    {
        // A return of -1 means no device; any other value n is opened as "COMn", so 5 opens
        // "COM5".
        int portname = GetBrirerelSerialPort();

        // Only transitions act here. A port that is already held is kept even if the reported
        // number changes.
        if (m_curPort != null && portname == -1)
        {
            OnClosePort();
            return;
        }

        if(m_curPort == null && portname != -1)
        {
            OnOpenPort("COM" + portname);
        }
    }

    public void OnSendInputStatus(Input_Device_Status obj)
    {
        // The header's length byte stores the body prefix size plus the payload size, so their sum
        // must fit in one byte.
        int len = Marshal.SizeOf(typeof(Input_Device_Status));
        int bodylen = Marshal.SizeOf(typeof(Data_Body_Prefix));

        //Header
        CommonHeader_V1 header = new CommonHeader_V1();
        header.hdr_flag = 0x5A;
        header.length = (byte)(bodylen + len);
        header.protocol_version = 1;
        byte[] hdrByteArray = NetManager.Instance.StructToBytes(header);
        hdrByteArray[hdrByteArray.Length - 1] = CRCCheck.GetCRC8(hdrByteArray, hdrByteArray.Length - 1);

        // The frame is laid out as header, body prefix, payload, then a two-byte CRC16. For
        // example, sizes of 5, 4 and 10 give a totalLen of 21, with the CRC at bytes 19 and 20.
        int totalLen = hdrByteArray.Length + bodylen + len + 2;

        byte[] totalArray = new byte[totalLen];
        Array.Copy(hdrByteArray, totalArray, hdrByteArray.Length);

        //Body
        Data_Body_Prefix body = new Data_Body_Prefix();
        body.cmd_id = (ushort)MsgID.CONTROL_PC_ROBOT;
        body.sequence_number = 0;
        byte[] bodyArray = NetManager.Instance.StructToBytes(body);
        Array.Copy(bodyArray, 0, totalArray, hdrByteArray.Length, bodyArray.Length);

        byte[] dataArray = NetManager.Instance.StructToBytes(obj);

        Array.Copy(dataArray, 0, totalArray, bodyArray.Length + hdrByteArray.Length, dataArray.Length);

        // The CRC16 covers every byte before the last two and is stored low byte first, after the
        // header's last byte was set to a CRC8 of the header bytes before it.
        ushort crc16 = CRCCheck.GetCRC16(totalArray, totalArray.Length - 2);

        totalArray[totalLen - 2] = (byte)(crc16 & 0xFF);
        totalArray[totalLen - 1] = (byte)((crc16 >> 8) & 0xFF);

        OnSendProto(totalArray);
    }

}
