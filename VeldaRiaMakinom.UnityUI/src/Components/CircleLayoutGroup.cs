using System;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// A circle layout group that will position child elements in a circle.
    /// </summary>
    [AddComponentMenu("Makinom/UI/Layout/Circle Layout Group")]
    public class CircleLayoutGroup : LayoutGroup, ISerializationCallbackReceiver
    {
        /// <summary>
        /// The settings for this Circle Indicator Layout Group.
        /// </summary>
        [NonSerialized] public Settings settings = new Settings();
        /// <summary>
        /// Unity stores only this file; the settings object is restored from it in
        /// OnAfterDeserialize.
        /// </summary>
        [SerializeField, HideInInspector] protected ComponentDataFile serialize_setting;

        //HELPERS
        protected UIBoxComponent uiBox;
        /// <summary>
        /// Starting at -1 means that when no UI box is linked, the first LateUpdate comparison can
        /// never match a real index.
        /// </summary>
        protected int lastSelectedIndex = -1;
        /// <summary>
        /// This is the extra rotation in degrees applied to every child so that the selected input
        /// lands on the first position.
        /// </summary>
        protected float angleCorrection = 0;
        protected Interpolation.FloatInstance fadeAngle;

        /// <inheritdoc/>
        protected override void Awake()
        {
            base.Awake();

            UIBoxComponent boxComponent = GetComponentInParent<UIBoxComponent>();
            // Rotation is only linked to a UI box whose input parent is this exact rect transform;
            // a layout group elsewhere under the box ignores it.
            if (boxComponent != null && boxComponent.settings.inputSettings.inputParent != null && boxComponent.settings.inputSettings.inputParent == rectTransform)
            {
                // Taking the current index as the starting value avoids a rotation on the first
                // frame.
                uiBox = boxComponent; lastSelectedIndex = uiBox.SelectedIndex;
            }
        }

        /// <inheritdoc/>
        public override void CalculateLayoutInputHorizontal() { float size = settings.radius * 2 + settings.padding.x; SetLayoutInputForAxis(size, size, -1, 0); }
        /// <inheritdoc/>
        public override void CalculateLayoutInputVertical() { float size = settings.radius * 2 + settings.padding.y; SetLayoutInputForAxis(size, size, -1, 1); }

        /// <inheritdoc/>
        public override void SetLayoutHorizontal() { UpdatePositions(); }
        /// <inheritdoc/>
        public override void SetLayoutVertical() { UpdatePositions(); }
        
        /// <summary>
        /// Updates all child positions.
        /// </summary>
        public virtual void UpdatePositions()
        {
            // Clearing releases the positions driven in the previous pass, since children may have
            // been added or removed since then.
            m_Tracker.Clear();

            if (transform.childCount > 0)
            {
                //Calculate
                float offset = settings.firstOffset;
                // Partial arcs split the degree across count-1 gaps so both ends are used, for
                // example 180 degrees and 5 children gives 45 each; 1 or 2 children use the full
                // degree as the step. Full circles split over count instead, for example 4
                // children give 90, so the last child does not overlap the first.
                float perOffset = settings.useFixedOffset ? settings.fixedOffset : settings.degree < 360 ? (transform.childCount > 2 ? settings.degree / (transform.childCount - 1) : settings.degree) : (transform.childCount > 1 ? 360f / transform.childCount : 360);
                // When inverted, indices count down from the last child, so the child order on the
                // circle is reversed.
                int i = settings.invert ? transform.childCount - 1 : 0;

                for (int j = 0; j < transform.childCount; j++)
                {
                    RectTransform childRect = transform.GetChild(j) as RectTransform;
                    // Non-RectTransform children are skipped and do not use an index, so the gaps
                    // are still calculated from the full child count.
                    if (childRect != null)
                    {
                        //Position
                        m_Tracker.Add(this, childRect, DrivenTransformProperties.AnchoredPosition);
                        // The position is set directly here, not by the layout system; Unity
                        // reports the anchored position as driven by this component.
                        childRect.localPosition = (Vector3)VectorHelper.CirclePosition(Vector2.zero, settings.radius, offset + angleCorrection + perOffset * i);

                        //Update per offset
                        i = settings.invert ? i - 1 : i + 1;
                    }
                }
            }
        }

        /// <inheritdoc/>
        protected virtual void LateUpdate()
        {
            if (uiBox != null && settings.rotateSelection)
            {
                if (lastSelectedIndex != uiBox.SelectedIndex)
                {
                    // This must match the step used in UpdatePositions, or the selected input
                    // would not line up with the first position.
                    float perOffset = settings.useFixedOffset ? settings.fixedOffset : settings.degree < 360 ? (transform.childCount > 2 ? settings.degree / (transform.childCount - 1) : settings.degree) : (transform.childCount > 1 ? 360f / transform.childCount : 360f);

                    if (settings.rotateFadePosition)
                    {
                        float angleFrom = angleCorrection;
                        float angleTo = perOffset * uiBox.SelectedIndex;
                        // When moving between the first and last input, the start angle is shifted
                        // by a full turn so the fade takes the short way across the wrap point
                        // instead of spinning back around the whole circle.
                        if (lastSelectedIndex == 0 && uiBox.SelectedIndex == uiBox.InputCount - 1) { angleCorrection += settings.invert ? 360f : -360f; }
                        else if (uiBox.SelectedIndex == 0 && lastSelectedIndex == uiBox.InputCount - 1) { angleCorrection += settings.invert ? -360f : 360f; }

                        // The fade starts from the current correction and runs to the negated
                        // target angle, or the positive one when inverted, matching the sign used
                        // in the instant case below.
                        fadeAngle = settings.rotateInterpolation.CreateFloat(angleCorrection, settings.invert ? angleTo : -angleTo, settings.rotateTime);
                    }
                    else
                    {
                        if (settings.invert) { angleCorrection = perOffset * uiBox.SelectedIndex; }
                        else { angleCorrection = -perOffset * uiBox.SelectedIndex; }
                    }

                    lastSelectedIndex = uiBox.SelectedIndex;
                    UpdatePositions();
                }
                else if (settings.rotateFadePosition && fadeAngle != null)
                {
                    // Unscaled time lets the rotation keep running while the game's time scale is
                    // paused or changed.
                    angleCorrection = fadeAngle.Tick(Time.unscaledDeltaTime);
                    // Dropping the finished fade stops the per-frame position updates until the
                    // next selection change.
                    if (fadeAngle.Finished) { fadeAngle = null; }
                    UpdatePositions();
                }
            }
        }

        #region Proxy component serialization
        /// <summary>
        /// Called before serialization to Unity.
        /// </summary>
        public virtual void OnBeforeSerialize()
        {
            serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
        }
        /// <summary>
        /// Called after serialization from Unity.
        /// </summary>
        public virtual void OnAfterDeserialize()
        {
            if (serialize_setting != null)
            {
                settings.SetData(serialize_setting.ToDataObject());
                serialize_setting = null;
            }
        }
        #endregion

        /// <summary>
        /// The settings for this Circle Indicator Layout Group.
        /// </summary>
        public class Settings : BaseData
        {
            /// <summary>
            /// Padding added around the radius when used in other layout elements.
            /// X = horizontal padding
            /// Y = vertical padding
            /// </summary>
            [EditorHelp("Padding", "Padding added around the radius when used in other layout elements.\nX = horizontal padding\nY = vertical padding")]
            public Vector2 padding = Vector2.zero;

            //CIRCLE
            /// <summary>
            /// The radius of the circle.
            /// This cannot be negative.
            /// </summary>
            [EditorHelp("Circle Radius", "Define the radius of the circle.", ""), EditorSeparator, EditorLimit(0, false)]
            public float radius = 100;

            /// <summary>
            /// The degree of the circle that will be used. 
            /// 360 is a full circle, 180 is a half circle, etc.
            /// </summary>
            [EditorHelp("Circle Degree", "Define the degree of the circle that will be used.\n360 is a full circle, 180 is a half circle, etc.", ""), EditorLimit(1, 360)]
            public float degree = 360;

            /// <summary>
            /// The offset in degrees the first content will be placed at on the circle.
            /// The offset will be added clockwise to the top point of the circle, i.e. 0 will be at the top, 90 will be at the right side, 180 will be at the bottom and 270 will be at the left side.
            /// </summary>
            [EditorHelp("First Content Offset", "The offset in degrees the first content will be placed at on the circle.\nThe offset will be added clockwise to the top point of the circle, i.e. 0 will be at the top, 90 will be at the right side, 180 will be at the bottom and 270 will be at the left side.", ""), EditorSeparator, EditorLimit(0, 360)]
            public float firstOffset = 0;

            /// <summary>
            /// Use a fixed offset between content.
            /// If false, the offset between content is determined by the number of content and <see cref="degree"/>.
            /// </summary>
            [EditorHelp("Use Fixed Offset", "Use a fixed offset between content.\nIf disabled, the offset between content is determined by the number of content and the 'Circle Degree'.", "")]
            public bool useFixedOffset = false;

            /// <summary>
            /// The offset in degrees between content.
            /// </summary>
            [EditorHelp("Fixed Offset", "The offset in degrees between content.", ""), EditorIndent, EditorCondition("useFixedOffset", true), EditorEndCondition]
            public float fixedOffset = 30;

            /// <summary>
            /// If true, the content will be listed in reverse.
            /// </summary>
            [EditorHelp("Invert", "The content will be listed in reverse.", ""), EditorSeparator]
            public bool invert = false;

            /// <summary>
            /// If true, the input will rotate around the circle when the input selection is changed. 
            /// The selected input will be placed at the position of the first input.
            /// </summary>
            [EditorHelp("Rotate Selection", "The inputs will rotate around the circle when the selection is changed.\nThe selected input will be placed at the position of the first input.", "")]
            [EditorSeparator, EditorTitleLabel("UI Box Inputs"), EditorLabel("These options are only used if the layout group is used by an UI box's 'Input Parent'.")]
            public bool rotateSelection = false;

            /// <summary>
            /// If true, the change in position will be faded.
            /// </summary>
            [EditorHelp("Fade Position", "The position changes will change over time."), EditorCondition("rotateSelection", true)]
            public bool rotateFadePosition = false;

            /// <summary>
            /// The time in seconds used to rotate.
            /// </summary>
            [EditorHelp("Time (s)", "The time in seconds used to rotate.", ""), EditorIndent, EditorCondition("rotateFadePosition", true)]
            public float rotateTime = 0.3f;
            
            /// <summary>
            /// The interpolation to use.
            /// </summary>
            [EditorIndent, EditorEndCondition(2), EditorAutoInit]
            public Interpolation rotateInterpolation;
        }
    }
}
