/*
 * Cancels the parent's scale on this object every frame.
 */
using UnityEngine;

namespace LorraNex
{
    public class ForceScale : MonoBehaviour
    {
        void Update()
        {
            // A parent scale of (2, 0.5, 1) gives (0.5, 2, 1); this needs a parent transform.
            transform.localScale = new Vector3(
                1f / transform.parent.localScale.x,
                1f / transform.parent.localScale.y,
                1f / transform.parent.localScale.z);
        }
    }
}
