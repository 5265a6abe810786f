/*
 * Wraps a custom input settings object created by the active UI system and applies it, along with
 * the hold-accept and highlight options, to a UIInputContent. After data is loaded, CheckUIData
 * compares the object's type with what the UI system expects and, on a mismatch, UISystemChanged
 * builds a new object from the system and copies the old data into it, so stored values carry over
 * to the new type.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Settings used for UI input content.
    /// </summary>
    [System.Serializable]
    public class UICustomInputSettings : BaseData, IUISystemChanged
    {
        public BaseUICustomInputSettings settings = Maki.UISystem.settings.Create<BaseUICustomInputSettings>();

        [EditorHelp("Use Hold Accept", "Select if input overrides the UI box's hold accept setting:\n- Default: Uses the UI box's hold accept setting.\n- Yes: This input uses hold accept.\n- No: This input doesn't use hold accept.")]
        public ToggleSettingOverride useHoldAccept = ToggleSettingOverride.Default;

        [EditorHelp("Highlight Input", "Highlight the input with a defined color.")]
        public bool highlightInput = false;

        [EditorHelp("Color", "Select the color used to highlight the input.")]
        [EditorIndent]
        [EditorCondition("highlightInput", true)]
        [EditorEndCondition]
        public Color highlightColor = Color.white;

        //Constructors
        public UICustomInputSettings() { }

        public override void SetData(DataObject data)
        {
            base.SetData(data);
            // Runs after the base load so the type check sees the freshly loaded settings object.
            CheckUIData();
        }

        /// <summary>
        /// The custom input and highlight color are only written when enabled, leaving the
        /// content's values unchanged otherwise, while hold accept is always written, including
        /// Default.
        /// </summary>
        public void Use(UIInputContent content)
        {
            if(settings.Has)
            {
                content.CustomInput = settings;
            }

            if(highlightInput)
            {
                content.HighlightColor = highlightColor;
            }

            content.UseHoldAccept = useHoldAccept;
        }

        public virtual void CheckUIData()
        {
            if(!Maki.UISystem.settings.CheckType<BaseUICustomInputSettings>(settings))
            {
                UISystemChanged();
            }
        }

        public virtual void UISystemChanged()
        {
            // The old data is read before replacing the object, since the new instance starts from
            // the system's defaults.
            DataObject currentData = settings.GetData();
            settings = Maki.UISystem.settings.Create<BaseUICustomInputSettings>();
            settings.SetData(currentData);
        }
    }
}
