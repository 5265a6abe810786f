/*
 * Resolves a UI layout from a selected layout asset, either as the asset's shared instance or as a
 * new layout built from its settings. GetScreen fits the layout to the UI system's default screen
 * size at origin zero. Get chooses shared or new by the sharedLayout flag, and Create always
 * builds a new one. All three return null when no asset is stored.
 */
using UnityEngine;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.UI
{
    public class UILayoutSelection : BaseData
    {
        [EditorHelp("UI Layout", "Select the UI layout that will be used.", "")]
        public AssetSelection<UILayoutAsset> layout = new AssetSelection<UILayoutAsset>();

        [EditorHelp("Shared Layout", "Use the shared layout.\nIf disabled, creates a new instance of the selected layout.", "")]
        [EditorIndent]
        [EditorCondition("layout.HasAsset", true)]
        [EditorEndCondition]
        public bool sharedLayout = false;

        //-----

        /// <summary>
        /// Gets the screen UI layout.
        /// </summary>
        /// <returns>The screen.</returns>
        public UIBaseLayout GetScreen()
        {
            if(null != layout.StoredAsset)
            {
                // The bounds start at (0, 0) and take the default screen size. With a shared
                // layout, Get does not use these bounds.
                return Get(new Rect(Vector2.zero, Maki.UISystem.defaultScreen));
            }

            return null;
        }

        /// <summary>
        /// Gets the selected layout.
        /// </summary>
        /// <returns>The get.</returns>
        /// <param name="bounds">Bounds.</param>
        public UIBaseLayout Get(Rect bounds)
        {
            if(null != layout.StoredAsset)
            {
                if(true == sharedLayout)
                {
                    // The bounds argument is not used here. The instance comes from the asset's
                    // settings.
                    return layout.StoredAsset.Settings.Instance;
                }
                else
                {
                    // Every call creates a separate layout for these bounds.
                    return layout.StoredAsset.Settings.settings.Create(bounds);
                }
            }

            return null;
        }

        /// <summary>
        /// Creates a new instance of the selected layout.
        /// </summary>
        /// <returns>The create.</returns>
        /// <param name="bounds">Bounds.</param>
        public UIBaseLayout Create(Rect bounds)
        {
            if(null != layout.StoredAsset)
            {
                // Unlike Get, this ignores sharedLayout and always creates a new layout.
                return layout.StoredAsset.Settings.settings.Create(bounds);
            }

            return null;
        }
    }
}
