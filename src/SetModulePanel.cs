/*
 * Pairs each button with the module object at the same index. Start colours a button green when
 * its object is active and white otherwise, and disables buttons that have no object. Every other
 * button's ButtonClick gets its index and a click listener, and finally the version text is shown.
 */
using UnityEngine;
using UnityEngine.UI;


public class SetModulePanel : MonoBehaviour
{
    public Button[] btnList;
    public GameObject[] objList;

    public Text textVersion;

    DataManager m_data;

    [HideInInspector]
    public Color colorGreen = new Color(0.675f, 1.0f, 0.631f);

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < btnList.Length; ++i)
        {
            btnList[i].transform.GetComponent<Image>().color = Color.white;

            // objList must be at least as long as btnList. A null entry leaves its button
            // disabled, with no listener attached.
            if (objList[i] == null)
            {
                btnList[i].interactable = false;
                continue;
            }

            if (objList[i].activeSelf)
            {
                btnList[i].transform.GetComponent<Image>().color = colorGreen;
            }
            else
            {
                btnList[i].transform.GetComponent<Image>().color = Color.white;
            }

            ButtonClick btnClick = btnList[i].transform.GetComponent<ButtonClick>();
            btnClick.buttonID = i;
            btnList[i].onClick.AddListener(btnClick.OnBtnClick);
        }

        m_data = DataManager.Instance;

        textVersion.text = m_data.Version;
    }
}
