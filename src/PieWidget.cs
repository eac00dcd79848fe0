/*
 * Draws a pie chart from fractions added with AddData. GeneratePie creates one rotated image per
 * nonzero value, and Update then grows each image's fill toward its value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PieWidget : MonoBehaviour
{
    public Color[] colors;
    public GameObject prefabImgPie;
    public GameObject piesView;
    private bool m_generate;
    private List<float> m_list = new List<float>();
    private GameObject[] piesObj;

    void Start()
    {
        m_generate = false;
        GeneratePie();
    }

    void Update()
    {
        if(m_generate && (piesObj != null) && (m_list != null))
        {
            // Values added after GeneratePie have no slice.
            for (int i = 0; i < piesObj.Length; ++i)
            {
                if (piesObj[i] == null)
                    continue;
                Image img = piesObj[i].GetComponent<Image>();
                if (img.fillAmount < m_list[i])
                {
                    // Fill grows each second by 0.4 times the target, so every slice fills in
                    // about 2.5 seconds whatever its size. For example, a 0.5 slice grows 0.2 per
                    // second, and the last step is clamped to the target.
                    if ((img.fillAmount + 0.4f * m_list[i] * Time.deltaTime) > m_list[i])
                        img.fillAmount = m_list[i];
                    else
                        img.fillAmount += 0.4f * m_list[i] * Time.deltaTime;
                }
            }
        }
    }

    public void AddData(float percent)
    {
        m_list.Add(percent);
    }

    public void GeneratePie()
    {
        piesObj = new GameObject[m_list.Count];
        float remainAmount = 0;
        for (int i = 0; i < m_list.Count; ++i)
        {
            // Near-zero values get no image and leave a null slot, which Update skips; they also
            // don't advance the rotation.
            if((m_list[i] > -0.00001f) && (m_list[i] < 0.00001f))
                continue;
            piesObj[i] = Instantiate<GameObject>(prefabImgPie, piesView.transform, false);
            Image img = piesObj[i].GetComponent<Image>();
            img.color = this.colors[i];
            // Each slice starts where the previous ones end. For 0.25 then 0.5, the first is
            // rotated 360 degrees (the same as 0) and the second 270. colors needs an entry for
            // every index used.
            piesObj[i].transform.eulerAngles = new Vector3(0, 0, 360 * (1 - remainAmount));
            remainAmount += m_list[i];
        }
       m_generate = true; 
    }
}
