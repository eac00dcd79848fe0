/*
 * Animates a list of transitions over time. Awake records the starting alpha of every renderer,
 * graphic and canvas group below it in one array. It also hands each transition this object as
 * parent before initialising it. Update then either advances one shared clock, capping each
 * transition's currentTime at its duration, or winds each currentTime back to zero. It goes idle
 * once all of them have reached the end.
 */
using UnityEngine;
using UnityEngine.UI;
using TransitionalObjects;

/// <summary>
/// Plays its transitions frame by frame: TriggerTransition from 0 to 1 over each duration after Delay
/// seconds (a negative Delay starts part-way), TriggerFadeOut back to 0 from where they stand.
/// </summary>
public class TransitionalObject : MonoBehaviour
{
    public BaseTransition[] transitions = new BaseTransition[0];
    public float Delay;

    [HideInInspector]
    public Graphic[] affectedImages;
    [HideInInspector]
    public CanvasGroup[] affectedCanvasGroups;
    [HideInInspector]
    public Renderer[] affectedRenderers;
    [HideInInspector]
    public float[] childrenMaxAlpha;        //The alpha each renderer, graphic and canvas group had when the object woke
    [HideInInspector]
    public int imageStartIndex;

    private float m_time;                   //Seconds since TriggerTransition, Delay included
    private int m_direction;                //1 playing, -1 fading out, 0 still

    void Awake()
    {
        affectedImages = GetComponentsInChildren<Graphic>();
        affectedCanvasGroups = GetComponentsInChildren<CanvasGroup>();
        affectedRenderers = GetComponentsInChildren<Renderer>();

        // The renderers' alphas come first, then the images' from imageStartIndex, then the canvas
        // groups'.
        imageStartIndex = affectedRenderers.Length;
        childrenMaxAlpha = new float[imageStartIndex + affectedImages.Length + affectedCanvasGroups.Length];
        for (int i = 0; i < affectedRenderers.Length; i++)
        {
            childrenMaxAlpha[i] = affectedRenderers[i].material.color.a;
        }
        for (int i = 0; i < affectedImages.Length; i++)
        {
            childrenMaxAlpha[imageStartIndex + i] = affectedImages[i].color.a;
        }
        for (int i = 0; i < affectedCanvasGroups.Length; i++)
        {
            childrenMaxAlpha[imageStartIndex + affectedImages.Length + i] = affectedCanvasGroups[i].alpha;
        }

        for (int i = 0; i < transitions.Length; i++)
        {
            transitions[i].parent = this;
            transitions[i].Initialise();
        }
    }

    void Update()
    {
        if (m_direction == 0)
        {
            return;
        }

        bool done = true;
        if (m_direction > 0)
        {
            m_time += Time.deltaTime;
            // Inside the delay nothing moves: a Delay of 0.5 starts the clock at -0.5, while a
            // Delay of -0.3 starts it at 0.3, already part-way.
            if (m_time < 0)
            {
                return;
            }
            for (int i = 0; i < transitions.Length; i++)
            {
                transitions[i].currentTime = System.Math.Min(m_time, transitions[i].duration);
                transitions[i].Transition();
                // With durations 1 and 2, a clock of 1.5 gives times 1 and 1.5, so play goes on
                // until the clock reaches 2.
                done = done && m_time >= transitions[i].duration;
            }
        }
        else
        {
            for (int i = 0; i < transitions.Length; i++)
            {
                // Runs back from each transition's own time and ignores Delay: one standing at 1
                // of a 2 second duration reaches 0 after 1 second.
                transitions[i].currentTime = System.Math.Max(0, transitions[i].currentTime - Time.deltaTime);
                transitions[i].Transition();
                done = done && transitions[i].currentTime <= 0;
            }
        }

        if (done)
        {
            m_direction = 0;
        }
    }

    public void TriggerTransition()
    {
        // Because the clock is reset, a trigger after a partial fade-out restarts every transition
        // from 0, not from where it stood.
        m_time = -Delay;
        m_direction = 1;
    }

    public void TriggerFadeOut()
    {
        m_direction = -1;
    }

    public void Stop()
    {
        m_direction = 0;
    }

    public void JumpToStart()
    {
        // Stopping first keeps Update from moving the transitions off time 0 afterwards.
        m_direction = 0;
        for (int i = 0; i < transitions.Length; i++)
        {
            transitions[i].currentTime = 0;
            transitions[i].Transition();
        }
    }

    /// <summary>
    /// t is not clamped: from alpha 0 to 1, t 0.25 gives 0.25 and t 2 gives 2.
    /// </summary>
    public static Color Lerp(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}
