/*
 * Provides an id-keyed message bus. Handlers are registered per integer id, and SendMessage calls
 * them immediately on the caller's thread. PostMessage instead queues a Message for whichever
 * thread later drains it through GetMessage or Run. Only the queue is guarded by m_lockObj; the
 * handler dictionary is used without a lock.
 */
using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

public class Message
{
	public int id;
	public object[] list;
}

public class MessageLoop
{
	private Queue<Message> m_que;
	private object m_lockObj;
	private Dictionary<int, Delegate> m_dic;

	public MessageLoop ()
	{
		m_que = new Queue<Message> (200);
		m_lockObj = new object();
		m_dic = new Dictionary<int, Delegate> ();
	}

	public void RegisterMessage(int msgid, Delegate del)
	{
		if (del == null)
			return;
		if (m_dic.ContainsKey (msgid)) {
			// Delegate.Combine requires both handlers to have the same delegate type, so every
			// handler registered for one id must share a signature.
			m_dic [msgid] = Delegate.Combine (m_dic [msgid], del);
		} else {
			m_dic.Add (msgid, del);
		}
	}
    /// <summary>
    /// 如果已存在，不做覆盖
    /// </summary>
    public void RegisterMessageNotRepeat(int msgid, Delegate del)
    {
        if (del == null)
            return;
        if (m_dic.ContainsKey(msgid))
        {
            return;
        }
        m_dic.Add(msgid, del);
    }
	public void RemoveMessage(int msgid)
	{
		if (m_dic.ContainsKey (msgid)) {
			m_dic.Remove (msgid);
		}
	}

	/// <summary>
	/// Removes one handler of the id and leaves the others registered with it.
	/// </summary>
	public void RemoveMessage(int msgid, Delegate del)
	{
		if (m_dic.ContainsKey (msgid)) {
			Delegate rest = Delegate.Remove (m_dic [msgid], del);
			if (rest == null) {
				m_dic.Remove (msgid);
			} else {
				m_dic [msgid] = rest;
			}
		}
	}

	public bool SendMessage(int msgid, params object[] list)
	{
		if (m_dic.ContainsKey (msgid)) {
			// The posted arguments must match the handler's parameters in count and type, or
			// DynamicInvoke throws. An id with no handler is ignored, and the result is true
			// either way.
			m_dic[msgid].DynamicInvoke(list);
		}
		return true;
	}

	public bool PostMessage(int msgid, params object[] list)
	{
		Message msg = new Message();
		msg.id = msgid;
		msg.list = list;
	 	lock (m_lockObj)
		{
			m_que.Enqueue(msg);
		}
		return true;
	}
	
	public Message GetMessage()
	{
		lock (m_lockObj)
		{
			if(m_que.Count == 0)
				return null;
			return m_que.Dequeue();
		}
	}

	public void ClearMessageQueue()
	{
		lock (m_lockObj) {
			if (m_que != null && m_que.Count > 0) {
				m_que.Clear();
			}
		}
	}

	public Message PeekMessage()
	{
		lock (m_lockObj)
		{
			if(m_que.Count == 0)
				return null;
			return m_que.Peek();
		}
	}

	public void Run()
	{
		while(true)
		{
			Message msg = GetMessage();
			if(msg == null)
			{
				Thread.Sleep(10);
				continue;
			}
			// The quit message ends the loop without reaching any handler; messages queued after
			// it stay in the queue.
			if(msg.id == MsgID.CMD_QUIT_THREAD)
				break;
			SendMessage(msg.id, msg.list);
		}
	}
}
