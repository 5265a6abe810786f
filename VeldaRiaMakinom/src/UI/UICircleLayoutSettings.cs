using System.Linq;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// A layout that will arrange content in a circle.
    /// </summary>
    [EditorSettingInfo("Circle", "Arranges content by placing it in a circle.")]
    public class UICircleLayoutSettings : UIBaseLayoutSettings
    {
        #region Circle Layout Settings

        /// <summary>
        /// The anchor of content in relation to the layout bounds. E.g. "lower left" will place content in
        /// the lower left corner.
        /// </summary>
        [EditorHelp("Anchor", "Select the anchor for placing the content within the available bounds.\nThe anchor defines the center of the circle, e.g. 'Middle Center' will place the center of the circle in the center of the available bounds.", "")]
        [EditorFoldout("Circle Layout Settings", "Define how the circle layout is arranged.", "")]
        public TextAnchor anchor = TextAnchor.UpperLeft;

        /// <summary>
        /// Vector4 order is left, top, right, bottom; the layout subtracts x plus z from width and
        /// y plus w from height.
        /// </summary>
        [EditorHelp("Padding", "The padding added at the borders of the available bounds - left (x), top (y), right (z) and bottom (w).", "")]
        public Vector4 padding = Vector4.zero;

        //-------------------- Radius --------------------
        [EditorHelp("Circle Radius", "Define the radius of the circle.", "")]
        [EditorLimit(0f, false)]
        [EditorSeparator]
        public float radius = 100f;

        //-------------------- Degree --------------------
        [EditorHelp("Circle Degree", "Define the degree of the circle that will be used.\n360 is a full circle, 180 is a half circle, etc.", "")]
        [EditorLimit(1f, 360f)]
        public float degree = 360f;

        //-------------------- First Offset --------------------
        [EditorHelp("First Content Offset", "The offset in degrees the first content will be placed at on the circle.\nThe offset will be added clockwise to the top point of the circle, i.e. 0 will be at the top, 90 will be at the right side, 180 will be at the bottom and 270 will be at the left side.", "")]
        [EditorSeparator]
        [EditorLimit(0f, 360f)]
        public float firstOffset = 0f;

        //-------------------- Use Fixed Offset --------------------
        [EditorHelp("Use Fixed Offset", "Use a fixed offset between content.\nIf disabled, the offset between content is determined by the number of content and the 'Circle Degree'.", "")]
        public bool useFixedOffset = false;

        //-------------------- Fixed Offset --------------------
        [EditorHelp("Fixed Offset", "The offset in degrees between content.", "")]
        [EditorIndent]
        [EditorCondition("useFixedOffset", true)]
        [EditorEndCondition]
        public float fixedOffset = 30f;

        //-------------------- Content Anchor --------------------
        [EditorHelp("Content Anchor", "Select the anchor for placing content in relation to its position on the circle.\nThis defines which corner of the content will be placed on its circle position.", "")]
        [EditorSeparator]
        public TextAnchor contentAnchor = TextAnchor.MiddleCenter;

        //-------------------- Invert Horizontal --------------------
        [EditorHelp("Invert", "The list will be reversed.", "")]
        [EditorEndFoldout]
        public bool invert = false;

        #endregion

        /// <summary>
        /// Create a new layout from this layout settings.
        /// This method will be called on an external layout objects.
        /// </summary>
        /// <param name="bounds">The bounds within which content should be placed.</param>
        public override UIBaseLayout Create(Rect bounds)
        {
            // Each call builds a new layout holding a reference to these settings, so later
            // setting changes affect it.
            return new UICircleLayout(this, bounds);
        }
    }
}
