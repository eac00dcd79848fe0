/*
 * Holds the sprites and buff widget each child MapPillar looks up.
 */
using UnityEngine;

public class MapPillarManager : MonoBehaviour
{
    public BuffWidget buffWidget;
    public Sprite spGreen;
    public Sprite spRed;
    public Sprite spBlue;
}
