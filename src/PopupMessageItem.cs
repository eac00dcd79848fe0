using UnityEngine;

public class PopupMessageItem : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        // Delete SelfObject when time up
        Destroy(gameObject, 4.0f);
    }
}
