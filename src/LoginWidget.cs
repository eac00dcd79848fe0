/*
 * Lets the user pick a robot ID and a name, then log in or out, and remembers the last ID as one
 * byte in a file. Start restores the dropdown from that file and wires the button. Update mirrors
 * DataManager's login status onto the signal colour, the button label and the field locks, but
 * only when the status changes. The click handler then chooses login or logout by reading the
 * label that Update wrote.
 */
using UnityEngine;
using UnityEngine.UI;

using System.IO;

public class LoginWidget : MonoBehaviour
{
    // UI ELEMENT
    public Button btnLogin;
    public Dropdown dropRobotID;
    public InputField inputRobotName;
    public Image imgSig;

    // RUNTIME VARIABLE
    int m_loginState = DataManager.LOGIN_STATUS_NORMAL;

    // MANAGER
    DataManager m_data;

    void Start()
    {
        m_data = DataManager.Instance;

        if (!File.Exists("./Login.bin"))
        {
            dropRobotID.value = 0;
            dropRobotID.captionText.text = dropRobotID.options[0].text;
        }
        else
        {
            FileStream fs = File.Open("./Login.bin", FileMode.OpenOrCreate);
            // An empty file returns -1 here. It, 0 and IDs past the last option select option 0.
            int id = fs.ReadByte();
            fs.Close();
            if (id < 1 || id > dropRobotID.options.Count)
            {
                id = 1;
            }

            // The stored byte is 1-based, so a byte of 3 selects dropdown index 2;
            // OnBtnClick_Login adds the 1 back when it logs in.
            dropRobotID.value = id - 1;
            dropRobotID.captionText.text = dropRobotID.options[id - 1].text;
        }

        
        btnLogin.onClick.AddListener(OnBtnClick_Login);
    }

    void Update()
    {
        if (m_loginState != m_data.LoginStatus)
        {
            m_loginState = m_data.LoginStatus;

            if (m_loginState == DataManager.LOGIN_STATUS_NORMAL)
            {
                imgSig.color = Color.white;
                btnLogin.transform.Find("Text").GetComponent<Text>().text = "Login";
                dropRobotID.interactable = true;
                inputRobotName.interactable = true;
            }
            else if (m_loginState == DataManager.LOGIN_STATUS_LOGINED)
            {
                btnLogin.transform.Find("Text").GetComponent<Text>().text = "Logout";
                imgSig.color = Color.green;
                dropRobotID.interactable = false;
                inputRobotName.interactable = false;
            }
        }
    }

    void OnBtnClick_Login()
    {
        // The label text serves as the state flag: Update writes "Login" or "Logout", so renaming
        // either string changes which branch runs.
        if (btnLogin.transform.Find("Text").GetComponent<Text>().text == "Login")
        {
            // Dropdown index 0 is sent as robot ID 1, which keeps the IDs in step with the byte
            // restored in Start.
            LoginManager.Instance.Login((byte)(dropRobotID.value + 1), inputRobotName.text);
        }
        else
        {
            LoginManager.Instance.Manual = true;
            LoginManager.Instance.Logout();
        }
    }
}
