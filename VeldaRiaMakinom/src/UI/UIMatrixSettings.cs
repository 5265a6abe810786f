namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Holds the screen scaling settings. Create builds a new UIMatrix from the current values on
    /// each call, so later edits need another Create.
    /// </summary>
    [System.Serializable]
    public class UIMatrixSettings : BaseData
    {
        /// <summary>
        /// The padding added to UI at the borders of the screen.
        /// X - left
        /// Y - top
        /// Z - right
        /// W - bottom
        /// </summary>
        [EditorHelp("UI Padding", "The padding added to UI at the borders of the screen - left (x), top (y), right (z) and bottom (w).")]
        public UnityEngine.Vector4 padding = UnityEngine.Vector4.zero;

        [EditorHelp("UI Scale Mode", "Select how the UI will be changed to match different screen resolutions:\n- Stretch To Fill: The UI will be stretched to fill the complete screen. The UI always fits the screen, but can be distorted.\n- Scale And Crop: The UI will be scaled to match the biggest value (width or height) of the screen. Some parts of the UI can be placed outside of the screen.\n- Scale To Fit: The UI will be scaled to match the smallest value (width or height) of the screen. The UI always fits the screen.\n- No Scale: The UI won't be scaled. Some parts of the UI can be placed outside of the screen.")]
        public UIScaleMode scaleMode = UIScaleMode.ScaleToFit;

        /// <summary>
        /// The anchor of the UI when scaling/placing for different resolutions and aspect ratios.
        /// </summary>
        [EditorHelp("UI Anchor", "Select the anchor of the UI when scaling/placing for different resolutions and aspect ratios.")]
        [EditorCondition("scaleMode", UIScaleMode.StretchToFill)]
        [EditorElseCondition]
        [EditorEndCondition]
        public UnityEngine.TextAnchor anchor = UnityEngine.TextAnchor.MiddleCenter;

        //Constructors
        public UIMatrixSettings() { }

        public UIMatrix Create()
        {
            return new UIMatrix(padding, scaleMode, anchor);
        }
    }
}
