/*
 * Picks and applies the value bar step that matches a filled percent. Change scans the
 * valueBarChange steps and finds the step whose range holds the percent. It works out how far the
 * percent lies between that step and the next one, and lets the step update the four images.
 * EditorCheck keeps the thresholds from rising along the array, so earlier steps cover the higher
 * percents.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
    [System.Serializable]
    public class HUDValueBarChangeSettings : BaseData
    {
        // Fade Interpolation
        [EditorCondition("fadeChange", true), EditorEndCondition, EditorAutoInit]
        public Interpolation fadeInterpolation;

        // Change Fill Amount
        [EditorHelp("Change Fill Amount", "Change the 'Image' component's fill amount based on the filling percent of the value bar.\n" +
            "If disabled, only the sprite/color will be changed based on the 'Value Bar Change' settings.", "")]
        public bool changeFillAmount = true;

        // Fade Change
        [EditorHelp("Fade Change", "Change the displayed value over time from current value to new value."), EditorSeparator]
        public bool fadeChange = false;

        // Fade Time (s)
        [EditorHelp("Fade Time (s)", "The time in seconds used to fade to the new value."), EditorLimit(0)]
        [EditorCondition("fadeChange", true)]
        [EditorEndCondition]
        public float fadeTime = 3;


        // Interpolate Colors
        [EditorHelp("Interpolate Colors", "The color changes will be interpolated between two percent settings.", ""), EditorSeparator]
        public bool interpolateColors = false;

        // Interpolate Empty Colors
        [EditorHelp("Interpolate Empty Colors", "The empty color changes will be interpolated between two percent settings.", "")]
        public bool interpolateEmptyColors = false;

        // Interpolate Positive Colors
        [EditorHelp("Interpolate Positive Colors", "The positive change color changes will be interpolated between two percent settings.", "")]
        public bool interpolatePositiveColors = false;

        // Interpolate Negative Colors
        [EditorHelp("Interpolate Negative Colors", "The negative change color changes will be interpolated between two percent settings.", "")]
        public bool interpolateNegativeColors = false;


        // Add Value Bar Change
        [EditorArray("Add Value Bar Change", "Add a value bar change.\n" +
            "The value bar can use different sprites and colors depending on the filled percent of the bar.", "", "Remove", "Remove value bar change.", "",
            isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Value Bar Change", "Set the percent and sprite/color that will be used.", "" })]
        public HUDValueBarChange[] valueBarChange = new HUDValueBarChange[0];

        
        // Change
        public virtual bool Change(float percent, Image valueImage, Image emptyImage, Image positiveChangeImage, Image negativeChangeImage)
        {
            // With no steps set up, no image is touched and false is returned.
            if(valueBarChange.Length > 0)
            {
                // Scales the value by 100 to match the 0-100 thresholds, so a fill of 0.4 is
                // compared as 40.
                percent *= 100;
                // -1 means no step matched. It stays -1 when the percent is above every threshold,
                // e.g. 120 against a first step of 100, and then false is returned.
                int index = -1;
                // Scanning backwards from the last step, the first hit is a step whose threshold
                // covers the percent while every later step's threshold lies below it. E.g. with
                // steps 100, 50, 25 and a percent of 40, step 2 (25) fails and step 1 (50)
                // matches.
                for(int i = valueBarChange.Length - 1; i >= 0; i--)
                {
                    if(percent <= valueBarChange[i].percent)
                    {
                        index = i;
                        break;
                    }
                }
                if(index >= 0 && index < valueBarChange.Length)
                {
                    // The step after the chosen one is the lower neighbour to blend toward. The
                    // last step has no neighbour, so its colors are used unblended.
                    HUDValueBarChange interpolate = (index < valueBarChange.Length - 1 ? valueBarChange[index + 1] : null);
                    // Every later step failed the scan, so the percent is above the neighbour's
                    // threshold and at most the chosen one's. This keeps the denominator positive
                    // and the result in (0, 1]. In the example above, (40 - 25) / (50 - 25) = 0.6,
                    // which puts the colors 60 % of the way from the 25 step toward the 50 step.
                    float interpolationValue = (interpolate != null ? (percent - interpolate.percent) / (valueBarChange[index].percent - interpolate.percent) : 0);
                    valueBarChange[index].Change(valueImage, emptyImage, positiveChangeImage, negativeChangeImage, interpolate, interpolationValue, interpolateColors, interpolateEmptyColors, interpolatePositiveColors, interpolateNegativeColors);
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// A forward pass that lowers any threshold above its predecessor, so thresholds never rise
        /// along the array. A lowered value feeds the next comparison; equal thresholds are kept.
        /// E.g. 100, 40, 60 becomes 100, 40, 40.
        /// </summary>
        public virtual void EditorCheck()
        {
            for(int i = 1; i < valueBarChange.Length; i++)
            {
                if(valueBarChange[i].percent > valueBarChange[i - 1].percent)
                {
                    valueBarChange[i].percent = valueBarChange[i - 1].percent;
                }
            }
        }
    }
}
