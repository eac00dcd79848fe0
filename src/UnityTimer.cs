/*
 * Frame-driven timer that calls a delegate with a stored object once its accumulated
 * Time.deltaTime reaches the duration, either once or repeatedly. It registers with TimerManager
 * on construction and is updated from there each frame, but counts only after Start. Stop pauses
 * it while it stays registered, Kill pauses and unregisters it, and Reset zeroes the count and
 * re-registers it if needed.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnityTimer
{
    public delegate void TimerDelegate(object obj);
    private float m_duration;
    private bool m_loop;
    private System.Delegate m_del;

    private float m_time;
    private bool isStart;

    private object m_obj;

    public UnityTimer(float _duration, bool loop, TimerDelegate callback, object obj)
    {
        m_duration = _duration;
        m_loop = loop;
        m_del = callback;
        m_time = 0;
        isStart = false;
        m_obj = obj;
        TimerManager.Instance.Add(this);
    }

    public void Start()
    {
        isStart = true;
    }

    public void Reset()
    {
        m_time = 0;
        if (!TimerManager.Instance.Find(this))
        {
            TimerManager.Instance.Add(this);
        }
    }

    public void Update()
    {
        if (isStart)
        {
            m_time += Time.deltaTime;
            if (m_time >= m_duration)
            {
                if (m_del != null)
                {
                    m_del.DynamicInvoke(m_obj);
                    // Time past the duration is dropped, e.g. a duration of 1 reached at 1.1
                    // restarts from 0, not 0.1.
                    m_time = 0;
                    if (!m_loop)
                    {
                        isStart = false;
                        Kill();
                    }
                }
            }
        }
    }
    public void Kill()
    {
        try
        {
            isStart = false;
            TimerManager.Instance.Remove(this);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public void Stop()
    {
        isStart = false;
    }

}
