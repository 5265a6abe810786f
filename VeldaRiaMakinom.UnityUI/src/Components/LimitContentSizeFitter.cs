using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Resizes a RectTransform to fit the size of its content.
    /// Use this on a GameObject with a LayoutGroup to resize this element based on the size of its contents. 
    /// Note that this doesn't work together with a HorizontalLayoutGroup or a VerticalLayoutGroup when using the same axis.
    /// </summary>
    [AddComponentMenu("Makinom/UI/Layout/Limit Content Size Fitter")]
    [RequireComponent(typeof(RectTransform)), ExecuteAlways]
    public class LimitContentSizeFitter : UIBehaviour, ILayoutSelfController, ISerializationCallbackReceiver
    {
        /// <summary>
        /// The settings for this LimitContentSizeFitter.
        /// </summary>
        [NonSerialized] public Settings settings = new Settings();
        /// <summary>
        /// Unity serializes only this file; the settings object is restored from it after
        /// deserialization.
        /// </summary>
        [SerializeField, HideInInspector] protected ComponentDataFile serialize_setting;

        /// <summary>
        /// Specifies how a RectTransform can be auto-resized.
        /// </summary>
        public enum FitMode
        {
            ///<summary>
            ///Don't perform any resizing.               
            ///</summary>
            Unconstrained,
            ///<summary>
            ///Resize to the minimum size of the content.        
            ///</summary>
            MinSize,
            ///<summary>
            ///Resize to the preferred size of the content.        
            ///</summary>
            PreferredSize,
        }

        //PROPERTIES
        protected RectTransform rectTransform;
        /// <summary>
        /// The tracker marks which size axes this component drives, so they are locked in the
        /// inspector and can be released when the component is disabled.
        /// </summary>
        protected DrivenRectTransformTracker m_Tracker;

        /// <summary>
        /// Called when the UIBehaviour is enabled or after it's active and OnValidate is called.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            rectTransform = GetComponent<RectTransform>();
        }
        /// <summary>
        /// Called when the RectTransform dimensions have changed.
        /// </summary>
        protected override void OnRectTransformDimensionsChange() { SetDirty(); }
        /// <summary>
        /// Called when the object becomes enabled and active.
        /// </summary>
        protected override void OnEnable() { base.OnEnable(); SetDirty(); }
        /// <summary>
        /// Called when the behaviour becomes disabled.
        /// </summary>
        protected override void OnDisable()
        {
            // The driven size is released and the layout rebuilt, so the rect goes back under
            // normal control when the component is disabled.
            m_Tracker.Clear();
            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
            base.OnDisable();
        }

        /// <summary>
        /// Mark the RectTransform as dirty to have the layout system update it on the next tick/pass.
        /// This method will trigger a rebuild of this element and the content within it. 
        /// Note that both the layout element and the content must not be part of a layout group.
        /// </summary>
        public virtual void SetDirty()
        {
            // Inactive components do not mark a rebuild, which avoids layout work for hidden
            // objects.
            if (!IsActive())
                return;

            LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }
        /// <summary>
        /// Method called to handle the self-fitting on a particular axis.
        /// Called by LayoutRebuilder.
        /// This vethod is exposed for subclassing. 
        /// Derived classes can call this method to apply self-fitting on a particular axis at a particular time.
        /// </summary>
        /// <param name="axis">The axis to do fitting along. 0 is horizontal and 1 is vertical.</param>
        protected virtual void HandleSelfFittingAlongAxis(int axis)
        {
            FitMode fitting = axis == 0 ? settings.horizontal : settings.vertical;
            if (fitting == FitMode.Unconstrained)
            { 
                //Keep a reference to the tracked rect transform so that we can set its size back to where it was when switching to unconstrained mode.
                m_Tracker.Add(this, rectTransform, DrivenTransformProperties.None);
                return; 
            }

            // Only the fitted axis is driven; the other axis stays free for other components.
            m_Tracker.Add(this, rectTransform, (axis == 0 ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY));

            float size = 0f;
            if (FitMode.MinSize == fitting) { size = LayoutUtility.GetMinSize(rectTransform, axis); }
            else if (FitMode.PreferredSize == fitting) { size = LayoutUtility.GetPreferredSize(rectTransform, axis); }

            float limitMin = axis == 0 ? settings.minWidth : settings.minHeight;
            float limitMax = axis == 0 ? settings.maxWidth : settings.maxHeight;

            // The minimum wins over the maximum: if min is above max, the size is always set to
            // the min value. For example min 100 and content 900 with max 800 gives 800.
            if (size < limitMin) { size = limitMin; }
            else if (size > limitMax) { size = limitMax; }

            // The size is set relative to the current anchors, so with stretched anchors the size
            // delta becomes the difference from the parent size.
            rectTransform.SetSizeWithCurrentAnchors(axis == 0 ? RectTransform.Axis.Horizontal : RectTransform.Axis.Vertical, size);
        }
        /// <summary>
        /// Method called by the layout system.
        /// Has no effect when called other than on the component itself as self-fitting sizes must be able to depend on the sizes of rect children that have their own size calculations.
        /// Called by LayoutRebuilder.
        /// </summary>
        public virtual void SetLayoutHorizontal()
        {
            // The tracker is cleared only in the horizontal pass, which the layout system runs
            // before the vertical one, so both axes are added again in each rebuild.
            m_Tracker.Clear();
            HandleSelfFittingAlongAxis(0);
        }
        /// <summary>
        /// Method called by the layout system.The layout system uses this to resize the RectTransform of the component as part of the layout operations. 
        /// Called by LayoutRebuilder.
        /// </summary>
        public virtual void SetLayoutVertical() { HandleSelfFittingAlongAxis(1); }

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
        /// The settings for this LimitContentSizeFitter.
        /// </summary>
        public class Settings : BaseData
        {
            /// <summary>
            /// The fit mode to use to determine the width. 
            /// </summary>
            [EditorHelp("Horizontal", "The fit mode to use to determine the width.")]
            public FitMode horizontal = FitMode.Unconstrained;
            
            /// <summary>
            /// The minimum width that is possible.
            /// </summary>
            [EditorHelp("Min Width", "The minimum width that is possible.", ""), EditorIndent, EditorCondition("horizontal", FitMode.Unconstrained), EditorElseCondition]
            public float minWidth = 0;
            /// <summary>
            /// The maximum width that is possible.
            /// </summary>
            [EditorHelp("Max Width", "The maximum width that is possible.", ""), EditorIndent, EditorEndCondition, EditorLimitAttribute("minWidth", false)]
            public float maxWidth = 800;
            
            /// <summary>
            /// The fit mode to use to determine the height. 
            /// </summary>
            [EditorHelp("Vertical", "The fit mode to use to determine the height."), EditorSeparator]
            public FitMode vertical = FitMode.Unconstrained;
            
            /// <summary>
            /// The minimum height that is possible.
            /// </summary>
            [EditorHelp("Min Height", "The minimum height that is possible.", ""), EditorIndent, EditorCondition("vertical", FitMode.Unconstrained), EditorElseCondition]
            public float minHeight = 0;
            /// <summary>
            /// The maximum height that is possible.
            /// </summary>
            [EditorHelp("Max Height", "The maximum height that is possible.", ""), EditorIndent, EditorEndCondition, EditorLimitAttribute("minHeight", false)]
            public float maxHeight = 800;
        }
    }
}
