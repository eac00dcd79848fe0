/*
 * Scene-persistent MonoBehaviour that drives each registered UnityTimer by calling its Update once
 * per frame. The instance is published from the constructor, and UnityTimer registers itself
 * through it on construction, so timers need this component to exist and to have run Awake, which
 * creates the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    private static TimerManager m_instance;

    public static TimerManager Instance {
        get { return m_instance; }
    }
    public TimerManager()
    {
        m_instance = this;
    }

    private List<UnityTimer> list;
    
    void Awake()
    {
        list = new List<UnityTimer>();
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        for (int i = 0; i < list.Count; ++i) {
            list[i].Update();
        }
    }

    public void Add(UnityTimer _timer) {
        list.Add(_timer);
    }

    public void Remove(UnityTimer _timer)
    {
        list.Remove(_timer);
    }

    public bool Find(UnityTimer _timer)
    {
        return list.Contains(_timer);
    }
    
    public void RemoveAllTimer()
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Stop();
        }
        list.Clear();
    }

}
