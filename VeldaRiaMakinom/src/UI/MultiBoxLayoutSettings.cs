/*
 * Decides how several UI boxes are placed together: by an offset scaled per box, by an offset from
 * the previous box, by a UI layout asset, or not at all. GetLayout returns the selected layout
 * only in UI layout mode. SetBoxOffset sets a box's base offset in the two offset modes and does
 * nothing in the others. Callers pass the box index and, for relative mode, the previous box.
 */
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// UI box layout settings.
    /// </summary>
    public class MultiBoxLayoutSettings : BaseData
    {
        /// <summary>
        /// Only read in UILayout mode. The parameterized constructor creates it only for that mode,
        /// so GetLayout checks it for null.
        /// </summary>
        [EditorCondition("type", MultiBoxLayoutType.UILayout)]
        [EditorEndCondition]
        [EditorAutoInit]
        public UILayoutSelection layout;

        [EditorHelp("Multi-Box Layout", "Select how multiple UI boxes will be placed:\n- Offset: Adds an offset to each UI box.\n- Relative Offset: Adds an offset based on the position of the previous UI box.\n- UI Layout: Uses a defined UI layout to place the UI boxes, ignores the position and anchor of the added UI boxes.\n- None: No layout changes, uses the UI boxes as they are defined.", "")]
        public MultiBoxLayoutType type = MultiBoxLayoutType.Offset;

        [EditorHelp("Offset", "The offset added to the position per UI box.", "")]
        [EditorCondition("type", MultiBoxLayoutType.Offset)]
        [EditorCondition("type", MultiBoxLayoutType.RelativeOffset)]
        [EditorEndCondition]
        public Vector2 offset = new Vector2(0, 0);

        [EditorHelp("Relative To", "Select the corner of the UI box an additional box's position will be relative to.", "")]
        [EditorCondition("type", MultiBoxLayoutType.RelativeOffset)]
        [EditorEndCondition]
        public TextAnchor relativeTo = 0;

        //-----

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UI.MultiBoxLayoutSettings"/> class.
        /// </summary>
        public MultiBoxLayoutSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VeldaRia.Makinom.UI.MultiBoxLayoutSettings"/> class.
        /// </summary>
        /// <param name="type">Type.</param>
        public MultiBoxLayoutSettings(MultiBoxLayoutType type)
        {
            this.type = type;

            // Any other type leaves the layout selection unset.
            if(MultiBoxLayoutType.UILayout == this.type)
            {
                layout = new UILayoutSelection();
            }
        }

        /// <summary>
        /// Gets a UI layout.
        /// </summary>
        /// <returns>The layout.</returns>
        public UIBaseLayout GetLayout()
        {
            // Both checks are needed. The field may be null, and a layout that is set is ignored
            // unless the type is UILayout. GetScreen itself can still return null when no asset is
            // stored.
            if(MultiBoxLayoutType.UILayout == type && null != layout)
            {
                return layout.GetScreen();
            }

            return null;
        }

        /// <summary>
        /// Sets the box offset.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="ui">Ui.</param>
        /// <param name="otherUI">Other ui.</param>
        public void SetBoxOffset(int index, IUIBase ui, IUIBase otherUI)
        {
            // Offset mode scales the offset by the index. For example, offset (10, 20) at index 3
            // gives (30, 60), and index 0 leaves the first box without offset.
            if(type == MultiBoxLayoutType.Offset)
            {
                ui.BaseOffset = offset * index;
            }
            else if(MultiBoxLayoutType.RelativeOffset == type)
            {
                // With no previous box, the box gets a zero offset and nothing to follow, so the
                // first box of the chain keeps its own position.
                if(null == otherUI)
                {
                    ui.BaseOffset = Vector2.zero;
                    ui.SetRelativeTo(null, relativeTo);
                }
                else
                {
                    // The offset is not scaled by the index here, because each box follows the
                    // previous box at the corner picked by relativeTo.
                    ui.BaseOffset = offset;
                    ui.SetRelativeTo(otherUI, relativeTo);
                }
            }
        }
    }
}
