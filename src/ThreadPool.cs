/*
 * Lazily created singleton that owns named MessageLoop queues and the worker threads serving them.
 * Building the instance registers the "ui", "net" and "port" loops and starts a NetThread on the
 * net loop and a SerialPortThread on the port loop; the ui loop gets no thread here. The static
 * MainLoop, NetLoop and PortLoop accessors look up and cache those loops, creating the pool on
 * first use.
 */
using System.Collections.Generic;
using System.Threading;

public class ThreadPool 
{
    private static object m_lockNew = new object();
    private static ThreadPool m_ins = null;
    private object m_lockDic;
    /// <summary>
    /// Maps loop names to loops; writes go under m_lockDic.
    /// </summary>
    private Dictionary<string, MessageLoop> m_dic;
    // 工作线程
    private WorkerThread m_portThread;                // 串口线程
    private WorkerThread m_netThread;                 // 网络线程

    private static MessageLoop m_mainloop;
    private static object m_lockMainLoop = new object();
    private static MessageLoop m_netLoop;
    private static object m_lockNetLoop = new object();

    private static MessageLoop m_portLoop;
    private static object m_lockPortLoop = new object();

    private ThreadPool()
    {
        m_lockDic = new object();
        m_dic = new Dictionary<string, MessageLoop>();

        // Constructing each worker thread starts it, so both threads are running before Instance
        // returns.
        InitThreadPool();
    }

    private void InitThreadPool()
    {
        MessageLoop mainloop = CreateMessageLoop("ui");

        //网络线程的创建
        MessageLoop netLoop = CreateMessageLoop("net");
        m_netThread = new NetThread(netLoop);

        //串口线程的创建
        MessageLoop portLoop = CreateMessageLoop("port");
        m_portThread = new SerialPortThread(portLoop);
    }

    // 退出所有子线程
    public void ExitAllSubThread()
    {
        // 这里不能用线程同步退出，会导致阻塞主线程
        m_portThread.ExitThreadAsync();
        m_netThread.ExitThreadAsync();

        // 注意这里一定要加sleep，因为如果不加的话，主线程退出了，然后该线程继续运行操作消息了，会报错。
        Thread.Sleep(200);
    }

    public MessageLoop CreateMessageLoop(string _name)
    {
        lock (m_lockDic)
        {
            if (m_dic.ContainsKey(_name))
            {
                // A duplicate name yields null rather than the existing loop, so each name can be
                // created only once.
                return null;
            }
            MessageLoop msgloop = new MessageLoop();
            m_dic.Add(_name, msgloop);
            return msgloop;
        }
    }

    public MessageLoop GetMessageLoop(string _name)
    {
        // An unregistered name throws KeyNotFoundException from the dictionary indexer.
        return m_dic[_name];
    }

    public static ThreadPool Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two racing threads from both constructing it.
            if (m_ins == null)
            {
                lock (m_lockNew)
                {
                    if (m_ins == null)
                    {
                        m_ins = new ThreadPool();
                    }
                }
            }
            return m_ins;
        }
    }

    public static MessageLoop MainLoop
    {
        get
        {
            if (m_mainloop == null)
            {
                lock (m_lockMainLoop)
                {
                    if (m_mainloop == null)
                    {
                        // Reaching Instance here builds the pool and its threads if that has not
                        // happened yet.
                        m_mainloop = Instance.GetMessageLoop("ui");
                    }
                }
            }
            return m_mainloop;
        }
    }

    public static MessageLoop NetLoop
    {
        get
        {
            if (m_netLoop == null)
            {
                lock (m_lockNetLoop)
                {
                    if (m_netLoop == null)
                    {
                        m_netLoop = Instance.GetMessageLoop("net");
                    }
                }
            }
            return m_netLoop;
        }
    }

    public static MessageLoop PortLoop
    {
        get
        {
            if (m_portLoop == null)
            {
                lock (m_lockPortLoop)
                {
                    if (m_portLoop == null)
                    {
                        m_portLoop = Instance.GetMessageLoop("port");
                    }
                }
            }
            return m_portLoop;
        }
    }
}
