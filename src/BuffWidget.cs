/*
 * Keeps the list of buff icons under the grid transform, with at most one icon per buff id.
 * AddBuff either refreshes the existing icon for an id, resetting its ExistTime and label, or
 * instantiates a new one and picks its color and sprite by id. The RFID, sapper and bullet ids
 * also start a BuffTimeDown coroutine that removes the icon once ExistTime reaches 2 or 5 seconds.
 * RemoveBuff destroys a matching icon at once, while ClearAll empties the list and destroys every
 * icon a second later. listBuff is created in Awake, so AddBuff relies on Awake having run.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffWidget : MonoBehaviour
{
    public GameObject prefabBuffShow;
    public Transform girdTransform;

	public GameObject[] prefabImgBuff;

    private static Color m_colorAddBlood = new Color(1f, 0.5f, 0.5f, 1);
    private static Color m_colorShild = new Color(1f, 1f, 0.384f, 1);
    /// <summary>
    /// Channels are written as 0–255 values over 255; this one is opaque white and the next is pure
    /// green.
    /// </summary>
    private static Color m_colorBonus = new Color(255 / 255.0f, 255 / 255.0f, 255 / 255.0f, 1);
    private static Color m_colorBigRune = new Color(0 / 255.0f, 255 / 255.0f, 0 / 255.0f, 1);

    private System.Collections.Generic.List<BuffShow> listBuff;

    private void Awake()
    {
        listBuff = new System.Collections.Generic.List<BuffShow>();
    }

    public void AddBuff(int buffID, string buffText = "")
    {
        for (int i = 0; i < listBuff.Count; ++i)
        {
            if (listBuff[i].buffID == buffID)
            {
                // Resetting ExistTime restarts the lifetime BuffTimeDown measures, so a repeated
                // buff stays up for a full interval again.
                listBuff[i].ExistTime = 0;
                if (buffText != listBuff[i].buffText.text)
                {
                    listBuff[i].buffText.text = buffText;
                }
                return;
            }
        }

        // worldPositionStays is false, so the icon takes the grid's local layout instead of
        // keeping the prefab's world placement.
        GameObject goBuff = Instantiate(prefabBuffShow, girdTransform, false);
        BuffShow buff = goBuff.GetComponent<BuffShow>();
        buff.buffID = buffID;
        buff.buffText.text = buffText;
        // Indices 0 to 6 are read from prefabImgBuff, so it needs seven entries; an id with no
        // case keeps the prefab's color and sprite but is still listed.
        switch (buffID)
        {
            case DataManager.BUFFID_BLOOD_AIRPORT://红血 机场
                buff.imgBack.color = m_colorAddBlood;
                buff.imgBuff.sprite = prefabImgBuff[0].GetComponent<Image>().sprite;
                break;
            case DataManager.BUFFID_BLOOD_RFID:
                buff.imgBack.color = m_colorAddBlood;
                buff.imgBuff.sprite = prefabImgBuff[1].GetComponent<Image>().sprite;
                StartCoroutine(BuffTimeDown(buff, 2));
                break;
            case DataManager.BUFFID_BLOOD_SAPPER:
                buff.imgBack.color = m_colorAddBlood;
                buff.imgBuff.sprite = prefabImgBuff[2].GetComponent<Image>().sprite;
                StartCoroutine(BuffTimeDown(buff, 2));
                break;
            case DataManager.BUFFID_SHIELD:
                buff.imgBack.color = m_colorShild;
                buff.imgBuff.sprite = prefabImgBuff[3].GetComponent<Image>().sprite;
                break;
            case DataManager.BUFFID_SPIRIT_BONUS:
                buff.imgBack.color = m_colorBonus;
                buff.imgBuff.sprite = prefabImgBuff[4].GetComponent<Image>().sprite;
                break;
            case DataManager.BUFFID_BULLET_BONUS:
                buff.imgBack.color = m_colorBonus;
                buff.imgBuff.sprite = prefabImgBuff[5].GetComponent<Image>().sprite;
                StartCoroutine(BuffTimeDown(buff, 5));
                break;
            case DataManager.BUFFID_BIG_RUNE:
                buff.imgBack.color = m_colorBigRune;
                buff.imgBuff.sprite = prefabImgBuff[6].GetComponent<Image>().sprite;
                break;
        }

        listBuff.Add(buff);
    }

    /// <summary>
    /// Checks every 0.2 s, so removal can land up to about 0.2 s after maxTime. Re-adding the buff
    /// resets ExistTime, which extends the same countdown. It ends once the icon leaves the list.
    /// </summary>
    private System.Collections.IEnumerator BuffTimeDown(BuffShow buff, float maxTime)
    {
        // The body runs before the condition, so the first check happens inside AddBuff before the
        // icon is added; by the first loop test, after the wait, it is in the list.
        do
        {
            if (buff.ExistTime >= maxTime)
            {
                // With one icon per id, removing by id removes this icon; break follows because
                // the icon is now destroyed.
                RemoveBuff(buff.buffID);
                break;
            }
			yield return new WaitForSeconds(0.2f);
        }
        while (listBuff.Contains(buff));
    }

    public void RemoveBuff(int buffID)
    {
        int index = -1;
        for (int i = 0; i < listBuff.Count; ++i)
        {
            if (listBuff[i].buffID == buffID)
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            GameObject go = listBuff[index].gameObject;
            // Taken out of the list before Destroy, so Contains turns false and any countdown for
            // it stops.
            listBuff.RemoveAt(index);
            Destroy(go);
        }
    }

    public void ClearAll()
    {
        try
        {
            for (int i = 0; i < listBuff.Count; ++i)
            {
                // Destroyed Unity objects compare equal to null, so icons already destroyed are
                // skipped.
                if (listBuff[i] != null)
                {
                    // Destruction is delayed by one second, but the list is cleared now, so
                    // pending BuffTimeDown loops end at their next check.
                    Destroy(listBuff[i].gameObject, 1);
                }
            }
            listBuff.Clear();
        }
        catch
        { }
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
