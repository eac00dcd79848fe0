/*
 * Slides the parent object's RectTransform along a straight line from startPoint to endPoint as
 * the transition percentage runs, and copies both points on Clone.
 */
using UnityEngine;

namespace TransitionalObjects
{
    [System.Serializable]
    public class MovingTransition : BaseTransition
    {
        public Vector2 startPoint;      //The anchored position at the start
        public Vector2 endPoint;        //The anchored position at the end

        protected override void Transition(float transitionPercentage)
        {
            // Each axis is the start plus the gap times the percentage: 0.25 from (0,0) to
            // (100,40) gives (25,10).
            parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(
                startPoint.x + (endPoint.x - startPoint.x) * transitionPercentage,
                startPoint.y + (endPoint.y - startPoint.y) * transitionPercentage);
        }

        public override void Clone(BaseTransition other)
        {
            base.Clone(other);
            MovingTransition _other = (MovingTransition)other;

            startPoint = _other.startPoint;
            endPoint = _other.endPoint;
        }
    }
}
