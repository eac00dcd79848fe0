/*
 * Singleton holding a triangle-wave helper: LinearFun wraps x above 1 to its fraction, then falls
 * from 1 to 0 at 0.5 and rises back, e.g. 1.25 gives 0.5.
 */
using UnityEngine;

public class Utility
{
    private static Utility m_Ins;
    private Utility()
    { }
    public static Utility Instance {
        get { if(m_Ins == null){
                m_Ins = new Utility(); }
            return m_Ins;
        }
    }
    public float LinearFun(float x)
    {
        if (x > 1)
        {
            x -= (int)x;
        }

        if (x <= 0.5f)
        {
            return 1 - 2 * x;
        }
        else
        {
            return -1 + 2 * x;
        }
    }
}
