/*
 * Base for threads that each run one MessageLoop: the constructor starts a background thread
 * running WorkerProc, which subclasses may override, and ExitThreadAsync posts a quit message to
 * the loop instead of joining the thread.
 */
using System.Threading;

public class WorkerThread
{
    protected MessageLoop m_loop;                   // 消息队列
    protected Thread m_thread;                      // 线程

    protected WorkerThread(MessageLoop loop)
    {
        m_loop = loop;
        InitThread();
    }

    // 线程异步退出
    public void ExitThreadAsync()
    {
        // 将退出消息压入消息队列中
        m_loop.PostMessage(MsgID.CMD_QUIT_THREAD);
    }

    // 线程的函数过程体
    protected virtual void WorkerProc()
    {
        m_loop.Run();
    }

    // 初始化线程
    protected void InitThread()
    {
        m_thread = new Thread(WorkerProc);
        m_thread.IsBackground = true;
        m_thread.Start();
    }


}
