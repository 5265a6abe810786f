/*
 * Holds one threshold step of a value bar's look: a percent limit and four sprite/color changes,
 * one each for the value, empty, positive change and negative change images. Change gives each of
 * the four to its matching Image. It can pair each one with the same-role change of a neighbouring
 * step, so SpriteChange can blend colors between the two steps.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
    [System.Serializable]
    public class HUDValueBarChange : BaseData
    {
        /// <summary>
        /// This is an upper bound on the 0-100 scale. The settings pick this step when the bar's
        /// filled percent is at or below this value and above the threshold of the next step.
        /// </summary>
        [EditorHelp("Percent (0-100)", "Set until which filled percent this value bar change will be displayed.\n" +
            "You can use the percent setting to display the bar in different images/colors, depending on the filling of the bar (e.g. red health bar if health is below 25 %).", "")]
        [EditorLimit(0, 100, isSlider = true)]
        public float percent = 100;
        
        // Value Image
        [EditorFoldout("Value Image", "Change the value image's sprite or color.", ""), EditorEndFoldout]
        public SpriteChange valueImage = new SpriteChange();
        
        // Empty Image
        [EditorFoldout("Empty Image", "Change the empty image's sprite or color.", ""), EditorEndFoldout]
        public SpriteChange emptyImage = new SpriteChange();

        // Positive Change Image
        [EditorFoldout("Positive Change Image", "Change the positive change image's sprite or color.", ""), EditorEndFoldout]
        public SpriteChange positiveChangeImage = new SpriteChange();

        // Negative Change Image
        [EditorFoldout("Negative Change Image", "Change the negative change image's sprite or color.", ""), EditorEndFoldout]
        public SpriteChange negativeChangeImage = new SpriteChange();
        

        /// <summary>
        /// Each role blends only when its own flag is set and interpolate is non-null. Otherwise
        /// null is passed as the partner, so that image simply takes this step's color and
        /// interpolationValue has no effect for it.
        /// </summary>
        public virtual void Change(Image valueImage, Image emptyImage, Image positiveChangeImage, Image negativeChangeImage, 
            HUDValueBarChange interpolate, float interpolationValue, bool interpolateColors, bool interpolateEmptyColors, 
            bool interpolatePositiveColors, bool interpolateNegativeColors)
        {
            this.valueImage.Change(valueImage, (interpolateColors && interpolate != null ? interpolate.valueImage : null), interpolationValue);
            this.emptyImage.Change(emptyImage, (interpolateEmptyColors && interpolate != null ? interpolate.emptyImage : null), interpolationValue);
            this.positiveChangeImage.Change(positiveChangeImage, (interpolatePositiveColors && interpolate != null ? interpolate.positiveChangeImage : null), interpolationValue);
            this.negativeChangeImage.Change(negativeChangeImage, (interpolateNegativeColors && interpolate != null ? interpolate.negativeChangeImage : null), interpolationValue);
        }
    }
}
