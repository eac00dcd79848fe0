/*
 * Animates one shortcut marker from ShortWayStatus[shotWayID]. When the status turns AVAILABLE,
 * all six images go green and a coroutine moves a light along them; any other status stops the
 * light and greys the images.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MapShortcut : MonoBehaviour
{
    public int shotWayID;
    /* 飞坡点状态
     * 0     不可飞坡
     * 1     可飞坡
     */
    int m_shotway;

    DataManager m_data;

    public Image[] imgArr;
    public Color colorDisable;
    public Color colorGreen;
    public Color colorLight;

    int lightID;

    // Use this for initialization
    void Start()
    {
        lightID = 0;
        // -1 matches no status, so the first Update always applies one.
        m_shotway = -1;
        m_data = DataManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_shotway != m_data.ShortWayStatus[shotWayID])
        {
            m_shotway = m_data.ShortWayStatus[shotWayID];

            if (m_shotway == SHORTCUT_STATUS.AVAILABLE)
            {
                StartAnimation();
            }
            else
            {
                StopAnimation();
            }
        }
    }
    void SetActiveColor()
    {
        // imgArr needs at least six images, used as three pairs.
        for (int i = 0; i < 6; i++)
        {
            imgArr[i].color = colorGreen;
        }
    }
    void ClearColor()
    {
        for (int i = 0; i < 6; i++)
        {
            imgArr[i].color = colorDisable;
        }
    }

    void StartAnimation()
    {
        SetActiveColor();
        StartCoroutine("PlayAnimation");
    }
    void StopAnimation()
    {
        StopCoroutine("PlayAnimation");
        ClearColor();
        lightID = 0;
    }
    IEnumerator PlayAnimation()
    {
        while (true)
        {
            imgArr[lightID * 2].color = colorGreen;
            imgArr[lightID * 2 + 1].color = colorGreen;

            // The light steps down through the pairs. From lightID 0 it paints pair 0 green, wraps
            // to 2 and lights images 4 and 5, then 2 and 3, then 0 and 1, once every 0.3 seconds.
            lightID--;
            if (lightID <= -1)
            {
                lightID = 2;
            }
            imgArr[lightID * 2].color = colorLight;
            imgArr[lightID * 2 + 1].color = colorLight;
            yield return new WaitForSeconds(0.3f);
        }
    }
}
