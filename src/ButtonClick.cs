/*
 * Toggles one module object on or off from its button and tints the button to match. It reads the
 * object list and the highlight colour from the SetModulePanel two levels up the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonClick : MonoBehaviour
{
    public int buttonID = 0;

    public void OnBtnClick()
    {
        // The button must sit exactly two levels below the panel. buttonID is set by
        // SetModulePanel.Start and indexes objList.
        Transform panelTrans = transform.parent.parent;
        SetModulePanel panelScript = panelTrans.GetComponent<SetModulePanel>();
        if (panelScript.objList[buttonID].gameObject.activeSelf)
        {
            panelScript.objList[buttonID].gameObject.SetActive(false);
            GetComponent<Image>().color = Color.white;
        }
        else
        {
            panelScript.objList[buttonID].gameObject.SetActive(true);
            GetComponent<Image>().color = panelScript.colorGreen;
        }
    }
}
