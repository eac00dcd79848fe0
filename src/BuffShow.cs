/*
 * Holds one buff icon's id and label and, each frame, spins its back image at speedAngle degrees
 * per second while adding the frame time to ExistTime, which BuffWidget resets on re-add and
 * compares against to expire the icon.
 */
using UnityEngine.UI;

public class BuffShow : UnityEngine.MonoBehaviour
{
    [UnityEngine.HideInInspector]
    public int buffID;
    [UnityEngine.HideInInspector]
    public int speedAngle;

    public UnityEngine.UI.Image imgBack;
    public UnityEngine.UI.Image imgBuff;
    public UnityEngine.UI.Text buffText;

    public float ExistTime;

    private DataManager m_data;

    private void Awake()
    {
        // Set in Awake, so any serialized value for speedAngle is replaced by 60 before the first
        // frame.
        speedAngle = 60;
    }

    // Use this for initialization
    private void Start()
    {
        m_data = DataManager.Instance;
    }

    // Update is called once per frame
    private void Update()
    {
        imgBack.transform.Rotate(UnityEngine.Vector3.back * speedAngle * UnityEngine.Time.deltaTime);

        ExistTime += UnityEngine.Time.deltaTime;
    }
}
