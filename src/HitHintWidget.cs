/*
 * Plays a hit indicator for a direction code, spawning that direction's prefab and a red overlay
 * under this transform and destroying both after 2.5 seconds.
 */
using UnityEngine;

public class HitHintWidget : UnityEngine.MonoBehaviour
{
    public GameObject RedBloodLayer;
    public GameObject HitUp;
    public GameObject HitLeft;
    public GameObject HitDown;
    public GameObject HitRight;

    // Use this for initialization
    private void Start()
    {
    }

    public void PlayHitEffect(int dir)
    {
        GameObject hit = null;
        switch (dir)
        {
            case 0: //UP
                hit = HitUp;
                break;

            case 1: //LEFT
                hit = HitLeft;
                break;

            case 2: //DOWN
                hit = HitDown;
                break;

            case 3: //RIGHT
                hit = HitRight;
                break;
        }

        // Codes outside 0 to 3 do nothing at all, not even the red overlay.
        if (hit == null)
        {
            return;
        }

        // Each call spawns fresh copies, so hits that land close together stack their effects.
        GameObject goHit = Instantiate(hit, transform, false);
        GameObject goRedBlood = Instantiate(RedBloodLayer, transform, false);

        Destroy(goHit, 2.5f);
        Destroy(goRedBlood, 2.5f);
    }
}
