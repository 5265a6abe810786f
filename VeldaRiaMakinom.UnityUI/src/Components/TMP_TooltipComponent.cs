/*
 * Each frame, checks which TextMesh Pro link the mouse is over and, when the link's ID starts with
 * a prefix whose option is enabled, looks up the asset named by the rest of the ID and puts its
 * content into Maki.UI.UICursorContent. Update passes the hovered link index to SetLinkIndex,
 * which acts only when the index changes: it clears the cursor content it set before and calls
 * SetContent for the new link. linkIndex and tooltipContent record the current link and what was
 * shown, so only cursor content set by this component is ever cleared, and OnDisable does the same
 * cleanup.
 */
using VeldaRia.Makinom.UI;
using TMPro;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// UI Tooltip component for when using TextMesh Pro.
    /// </summary>
    [AddComponentMenu("Makinom/UI/Content/UI Tooltip (TextMesh Pro)")]
    public class TMP_TooltipComponent : SerializedBehaviour<TMP_TooltipComponent.Settings>
    {
        public class Settings : BaseData
        {
            [EditorHelp("TextMesh Pro Text", "Select the 'TextMesh Pro UGUI' component used to display the content's text.")]
            [EditorInfo(allowSceneObjects = true)]
            [EditorLabel("Automatically displays tooltips when hovering over words that where added using global text codes (name, short name, icon or the tooltip text codes).\nPlease note that this only works for content that is directly referenced by the project.\nWhen adding text codes for 'Data', the 'Add Tooltip' button is only available for content that is referenced.")]
            public TextMeshProUGUI text;

            [EditorHelp("Names", "Show tooltips for names added using text codes.")]
            [EditorSeparator]
            public bool names = true;
            [EditorHelp("Short Names", "Show tooltips for short names added using text codes.")]
            public bool shortNames = true;
            [EditorHelp("Icons", "Show tooltips for icons added using text codes.")]
            public bool icons = true;
            [EditorHelp("Tooltips", "Show tooltips for tooltip text codes.")]
            public bool tooltips = true;
        }

        /// <summary>
        /// Stays null when the canvas renders as Screen Space Overlay or no parent canvas exists,
        /// and null is then passed to the TMP hit tests.
        /// </summary>
        protected Camera usedCamera;
        /// <summary>
        /// -1 means no link is hovered; it is reset to -1 on disable so the next hover counts as a
        /// change.
        /// </summary>
        protected int linkIndex = -1;
        /// <summary>
        /// Kept so the global cursor content is cleared only while it is still this exact object,
        /// leaving content set by other sources alone.
        /// </summary>
        protected IContent tooltipContent;

        protected virtual void Reset()
        {
            if (settings.text == null)
            {
                settings.text = GetComponentInChildren<TextMeshProUGUI>();
            }
        }

        protected virtual void Awake()
        {
            var canvas = GetComponentInParent<Canvas>();
            // Overlay canvases need no camera, so usedCamera is only taken from the canvas's world
            // camera for the other render modes.
            if (canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay)
            {
                usedCamera = canvas.worldCamera;
            }
        }

        protected virtual void OnDisable()
        {
            if (linkIndex >= 0)
            {
                // Only clears the shared cursor content if it still holds what this component put
                // there.
                if (tooltipContent != null && Maki.UI.UICursorContent == tooltipContent)
                {
                    Maki.UI.UICursorContent = null;
                }
                linkIndex = -1;
                tooltipContent = null;
            }
        }

        protected virtual void Update()
        {
            // The link lookup only runs with a text assigned, at least one tooltip type enabled
            // and the mouse inside the text's rect; otherwise -1 removes any shown tooltip.
            if (settings.text != null && (settings.names || settings.shortNames || settings.icons || settings.tooltips) && TMP_TextUtilities.IsIntersectingRectTransform(settings.text.rectTransform, Input.mousePosition, usedCamera))
            {
                SetLinkIndex(TMP_TextUtilities.FindIntersectingLink(settings.text, Input.mousePosition, usedCamera));
            }
            else
            {
                SetLinkIndex(-1);
            }
        }

        protected virtual void SetLinkIndex(int index)
        {
            // Calls with an unchanged index do nothing, so the asset lookup happens once per
            // hovered link rather than every frame.
            if (linkIndex != index)
            {
                linkIndex = index;
                if (tooltipContent != null && Maki.UI.UICursorContent == tooltipContent)
                {
                    Maki.UI.UICursorContent = null;
                }
                tooltipContent = null;

                if (linkIndex >= 0)
                {
                    string linkId = settings.text.textInfo.linkInfo[linkIndex].GetLinkID();
                    // Prefixes are tried in order and the first enabled match wins, e.g. "sn:abc"
                    // with shortNames on gives "abc"; an unknown prefix or a disabled option
                    // leaves no tooltip.
                    if (settings.names && linkId.StartsWith("n:"))
                    {
                        SetContent(linkId.Substring(2));
                    }
                    else if (settings.shortNames && linkId.StartsWith("sn:"))
                    {
                        SetContent(linkId.Substring(3));
                    }
                    else if (settings.icons && linkId.StartsWith("i:"))
                    {
                        SetContent(linkId.Substring(2));
                    }
                    else if (settings.tooltips && linkId.StartsWith("tooltip:"))
                    {
                        // The prefix "tooltip:" is 8 characters long, so the rest of the ID starts
                        // at index 8.
                        SetContent(linkId.Substring(8));
                    }
                }
            }
        }

        /// <summary>
        /// If no asset matches the ID, or its settings are not IContent, tooltipContent stays null
        /// and the cursor content is not changed.
        /// </summary>
        protected virtual void SetContent(string guid)
        {
            var asset = Maki.Data.FindAsset(guid);
            if (asset != null)
            {
                tooltipContent = asset.EditorSettings as IContent;
                if (tooltipContent != null)
                {
                    Maki.UI.UICursorContent = tooltipContent;
                }
            }
        }
    }
}
