using UnityEngine;

/// <summary>
/// Holds movement and rotation settings and caches its RectTransform.
/// </summary>
public class FrameShowWidget : UnityEngine.MonoBehaviour
{
    Vector3 m_vecMaxForward = new Vector3(0, 0, 100);
    Vector3 m_vecMaxBack = new Vector3(0, 0, -100);

    public float moveSpeed;
    public float rotateSpeed;

    private RectTransform rectTrans;

	// Use this for initialization
	void Start ()
    {
        rectTrans = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
