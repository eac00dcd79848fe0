/*
 * Colour transition that blends from startColour to endColour by the transition percentage through
 * TransitionalObject.Lerp and writes the result onto the parent's affected images and canvas
 * groups.
 */
using UnityEngine;

namespace TransitionalObjects {
    public class ColourTransition : BaseTransition {

        public Color startColour;       //The initial Color to interpolate from
        public Color endColour;         //The final Color to interpolate to

        protected override void Transition(float transitionPercentage)
        {
            SetColour(TransitionalObject.Lerp(startColour, endColour, transitionPercentage));
        }

        private void SetColour(Color colour)
        {
            for (int i = 0; i < parent.affectedImages.Length; i++)
            {
                parent.affectedImages[i].color =  colour;
            }

            for (int i = 0; i < parent.affectedCanvasGroups.Length; i++)
            {
                // Canvas groups have only an alpha, so they take just the colour's alpha
                // component.
                parent.affectedCanvasGroups[i].alpha =  colour.a;
            }
        }

        public override void Clone(BaseTransition other)
        {
            base.Clone(other);
            // other must be a ColourTransition, or this cast throws InvalidCastException.
            ColourTransition _other = (ColourTransition)other;

            startColour = _other.startColour;
            endColour   = _other.endColour;
        }
    }
}
