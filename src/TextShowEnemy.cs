using UnityEngine;
using UnityEngine.UI;

public class TextShowEnemy : MonoBehaviour
{
    Text textShowEnemy;
    public TextShowEnemy()
    {
        
    }

    private string m_str1;
    private string m_str2;
	// Use this for initialization
	void Start ()
    {
        textShowEnemy = GetComponent<Text>();
    }

    /// <summary>
    /// Shows only the last two lines; on the first call the older line is empty.
    /// </summary>
    public void AddText(string str)
    {
        m_str1 = m_str2;
        m_str2 = str;
        textShowEnemy.text = m_str1 + "\n" + m_str2;
    }
}
