using UnityEngine;

namespace TransitionalObjects
{
    [System.Serializable]
    public class AlphaTransition : BaseTransition
    {
        public bool startFaded = false; //If set to true, the transition will immediately become clear. Assumes that (0,0,0,0) is the starting colour

        /// <summary>
        /// Changes object to a "faded" state where all Images have alpha = 0. Assumes that (0,0,0,0) is the starting colour
        /// </summary>
        public override void Initialise()
        {
            if (startFaded)
            {
                // Applies time 0 at once so every image starts fully transparent.
                currentTime = 0;
                Transition();
            }

            base.Initialise();
        }

        protected override void Transition(float transitionPercentage)
        {
            //Each Image's alpha interpolates between its starting colour's alpha, and its starting colour multiplied by the parent's max alpha (multiplication is done to avoid fading images with intentionally more transparent colours to more opaque ones)
            for (int i = 0; i < parent.affectedImages.Length; i++)
            {
                if (parent.affectedImages[i] != null)
                {
                    // Keeps RGB and scales alpha by each image's recorded max: 0.5 with a max of
                    // 0.8 gives 0.4. Null entries are skipped.
                    parent.affectedImages[i].color = new Color(parent.affectedImages[i].color.r, parent.affectedImages[i].color.g, parent.affectedImages[i].color.b, transitionPercentage * parent.childrenMaxAlpha[parent.imageStartIndex + i]);
                }
            }

            //Each Canvas group interpolates between its alpha, its parent's max alpha (multiplied)
            for (int i = 0; i < parent.affectedCanvasGroups.Length; i++)
            {
                // Canvas groups read childrenMaxAlpha after the images.
                parent.affectedCanvasGroups[i].alpha = transitionPercentage * parent.childrenMaxAlpha[parent.imageStartIndex + parent.affectedImages.Length + i];
            }

            for (int i = 0; i < parent.affectedRenderers.Length; i++)
            {
                // Renderers read childrenMaxAlpha from index 0. Reading .material gives each
                // renderer its own material instance.
                parent.affectedRenderers[i].material.color = new Color(parent.affectedRenderers[i].material.color.r, parent.affectedRenderers[i].material.color.g, parent.affectedRenderers[i].material.color.b, transitionPercentage * parent.childrenMaxAlpha[i]);
            }
        }

        public override void Clone(BaseTransition other)
        {
            base.Clone(other);
            // other must be an AlphaTransition, or the cast throws InvalidCastException.
            startFaded = ((AlphaTransition)other).startFaded;
        }
    }
}
