/*
 * Shows the two most recent lines passed to AddText, older above newer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextShowEnemy : MonoBehaviour
{
    Text textShowEnemy;
    public TextShowEnemy()
    {
        
    }

    private string m_olderLine;
    private string m_newerLine;
	// Use this for initialization
	void Start ()
    {
        textShowEnemy = GetComponent<Text>();
    }

    public void AddText(string str)
    {
        // On the first call the older line is null, which concatenates as empty, so the text
        // begins with a blank line.
        m_olderLine = m_newerLine;
        m_newerLine = str;
        textShowEnemy.text = m_olderLine + "\n" + m_newerLine;
    }
}
