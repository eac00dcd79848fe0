using UnityEngine;

namespace TransitionalObjects
{
    [System.Serializable]
    public abstract class BaseTransition
    {
        [System.NonSerialized]
        public TransitionalObject parent;   //The object whose images, canvas groups and transform this transition changes

        public float duration = 1;          //Seconds from the start to the end of the transition

        [HideInInspector]
        public float currentTime;           //Seconds into the transition, from 0 to duration

        public virtual void Initialise()
        {
        }

        /// <summary>
        /// Applies the transition at currentTime / duration, kept within 0..1.
        /// </summary>
        public void Transition()
        {
            // A zero or negative duration jumps straight to the end.
            float percentage = duration > 0 ? currentTime / duration : 1;
            // Past duration, or before zero, the percentage stays at 1 or 0.
            Transition(System.Math.Max(0, System.Math.Min(1, percentage)));
        }

        protected abstract void Transition(float transitionPercentage);

        /// <summary>
        /// Copies only duration. Subclasses copy their own fields.
        /// </summary>
        public virtual void Clone(BaseTransition other)
        {
            duration = other.duration;
        }
    }
}
