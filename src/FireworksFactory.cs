/*
 * Schedules firework effects with one-shot UnityTimer timers and instantiates firework prefabs
 * under given transforms when those timers fire. Create queues one chosen prefab under one parent,
 * packing both into a FireInfo because a timer callback receives only a single object. Create3
 * queues six timed bursts, and PlayFireWorks maps each burst to a fixed prefab pair and spawn
 * point. The prefab and transform lists are kept from the constructor, and the timers need a live
 * TimerManager to register with.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireInfo
{
    public int prefabIndex;
    public Transform parent;

    public FireInfo(int _prefabIndex, Transform _parent) {
        prefabIndex = _prefabIndex;
        parent = _parent;
    }
}

public class FireworksFactory
{
    private List<GameObject> m_ListFireworks;
    private List<Transform> m_ListTransforms;
    private Vector3[] m_Pos;

    public FireworksFactory(List<GameObject> _listFireworks, List<Transform> _ListTransforms)
    {
        m_ListFireworks = _listFireworks;
        m_ListTransforms = _ListTransforms;
    }

    public void Create(int i, Transform _pos, float time) {
        // Non-looping, so the timer fires once after time seconds and then removes itself from
        // TimerManager.
        UnityTimer timer = new UnityTimer(time, false, PlaySingleFireworks, new FireInfo(i, _pos));
        timer.Start();
    }

    /// <summary>
    /// Fires ids 1 to 3 at t1, t2 and t3, and ids 4 to 6 one interval later; e.g. t1=1, t2=2, t3=3,
    /// interval=0.5 gives bursts at 1, 2, 3, 1.5, 2.5 and 3.5 seconds.
    /// </summary>
    public void Create3(float t1, float t2, float t3, float interval) {
        
        UnityTimer timer = new UnityTimer(t1, false, PlayFireWorks, 1);
        timer.Start();
        timer = new UnityTimer(t2, false, PlayFireWorks, 2);
        timer.Start();
        timer = new UnityTimer(t3, false, PlayFireWorks, 3);
        timer.Start();
        timer = new UnityTimer(t1 + interval, false, PlayFireWorks, 4);
        timer.Start();
        timer = new UnityTimer(t2 + interval, false, PlayFireWorks, 5);
        timer.Start();
        timer = new UnityTimer(t3 + interval, false, PlayFireWorks, 6);
        timer.Start();
    }

    public void PlayFireWorks(object _obj)
    {
        // Each id spawns two prefabs at spawn point id-1, so this needs at least four prefabs and
        // six transforms; ids outside 1 to 6 spawn nothing.
        if ((int)_obj == 1)
        {
            GameObject.Instantiate(m_ListFireworks[0], m_ListTransforms[0], false);
            GameObject.Instantiate(m_ListFireworks[1], m_ListTransforms[0], false);
        }
        else if ((int)_obj == 2)
        {
            GameObject.Instantiate(m_ListFireworks[1], m_ListTransforms[1], false);
            GameObject.Instantiate(m_ListFireworks[2], m_ListTransforms[1], false);
        }
        else if ((int)_obj == 3) {
            GameObject.Instantiate(m_ListFireworks[0], m_ListTransforms[2], false);
            GameObject.Instantiate(m_ListFireworks[3], m_ListTransforms[2], false);
        }
        else if ((int)_obj == 4)
        {
            GameObject.Instantiate(m_ListFireworks[0], m_ListTransforms[3], false);
            GameObject.Instantiate(m_ListFireworks[1], m_ListTransforms[3], false);
        }
        else if ((int)_obj == 5)
        {
            GameObject.Instantiate(m_ListFireworks[2], m_ListTransforms[4], false);
            GameObject.Instantiate(m_ListFireworks[3], m_ListTransforms[4], false);
        }
        else if ((int)_obj == 6)
        {
            GameObject.Instantiate(m_ListFireworks[0], m_ListTransforms[5], false);
            GameObject.Instantiate(m_ListFireworks[3], m_ListTransforms[5], false);
        }
    }

    public void PlaySingleFireworks(object _obj) {
        FireInfo fireinfo = (FireInfo)_obj;
        // prefabIndex must be a valid index into the firework list.
        GameObject.Instantiate(m_ListFireworks[fireinfo.prefabIndex], fireinfo.parent, false);

    }

}
