/*
 * Shows a page indicator such as "2/5" in a TextMeshProUGUI for the UIContentComponent in
 * pageProvider, redrawing whenever the base class's Changed subscription calls ContentUpdated. The
 * template text lives in a Settings object that Unity does not serialize directly;
 * OnBeforeSerialize packs it into serialize_setting and OnAfterDeserialize unpacks it back into
 * settings and clears that field.
 */
using VeldaRia.Makinom.UI;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// UI Page Info component for when using TextMesh Pro.
    /// </summary>
    [AddComponentMenu("Makinom/UI/Content/UI Page Info (TextMesh Pro)")]
    public class TMP_UIPageInfoComponent : UIPageInfoComponent, ISerializationCallbackReceiver
    {
        public class Settings : BaseData
        {
            [EditorHelp("Text", "The text that will be displayed.")]
            [EditorLabel("<currentpage> = current page, <pagecount> = page count")]
            [EditorLanguageExport("PageInfo")]
            public LanguageData<TextContent> text = new LanguageData<TextContent>(new TextContent("<currentpage>/<pagecount>"));
        }

        [Tooltip("Select the 'TextMesh Pro UGUI' component used to display the content's text.")]
        public TextMeshProUGUI text;

        /// <summary>
        /// Not serialized by Unity itself; its data travels through serialize_setting via the
        /// serialization callbacks.
        /// </summary>
        [NonSerialized]
        public Settings settings = new Settings();
        [SerializeField]
        [HideInInspector]
        ComponentDataFile serialize_setting;

        protected override void Reset()
        {
            base.Reset();

            if (text == null)
            {
                text = this.GetComponentOnlyInChildren<TextMeshProUGUI>();
            }
        }

        public override void ContentUpdated()
        {
            CheckEmpty();
            // CheckEmpty runs first, so if it deactivates the object the text is not rewritten.
            if (gameObject.activeSelf && pageProvider != null && text != null)
            {
                var pageText = settings.text.Current.ToString();
                // Example: with the default template, PageCount 5 and the zero-based CurrentPage 1
                // give "2/5".
                pageText = pageText.Replace("<pagecount>", pageProvider.PageCount.ToString()).Replace("<currentpage>", (pageProvider.CurrentPage + 1).ToString());
                text.text = pageText;
            }
        }

        public virtual void OnBeforeSerialize()
        {
            serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
        }

        public virtual void OnAfterDeserialize()
        {
            if (serialize_setting != null)
            {
                settings.SetData(serialize_setting.ToDataObject());
                // Cleared once applied so the packed copy is not kept alongside settings.
                serialize_setting = null;
            }
        }
    }
}
