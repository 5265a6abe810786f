using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The UI portrait's MVC view settings. Handles component setup.
    /// </summary>
    public class UIPortraitSetting : BaseData
    {
        #region Properties

        /// <summary>
        /// The main portrait component of this UI box.
        /// </summary>
        [EditorInfo(allowSceneObjects = true)]
        [EditorHelp("Portrait Component", "Select the 'UI Portrait' component that handles the main portrait.")]
        public UIPortraitComponent mainPortrait;

        /// <summary>
        /// The additional portrait components of this UI box.
        /// </summary>
        [EditorArray("Add Additional Portrait", "Adds additional portrait components that can be used via their 'Content ID'.\nAdditonal portraits are displayed in the components with matching IDs.", "", "Remove", "Removes the additional portrait.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Additional Portrait", "Define the content ID and select the portrait component that will be used.\nAdditonal portraits are displayed in the components with matching IDs.", "" })]
        public UIPortraitIDSetting[] additionalPortrait = new UIPortraitIDSetting[0];

        #endregion
        #region Methods

        /// <summary>
        /// Tries to find a <see cref="UIPortraitComponent"/> in the specified <see cref="GameObject"/>'s children and sets it as the main portrait component.
        /// </summary>
        /// <param name="gameObject">The game object that might contain a <see cref="UIPortraitComponent"/>.</param>
        public void FindMainContent(GameObject gameObject)
        {
            // Same search as for content: the object itself first, then its children, active only
            // by default. If nothing is found, null replaces any component set earlier.
            mainPortrait = gameObject.GetComponentInChildren<UIPortraitComponent>();
        }

        /// <summary>
        /// Sets the portrait of this UI box' content settings.
        /// </summary>
        /// <param name="portrait">The portrait to display.</param>
        public void SetPortrait(UIPortrait portrait)
        {
            // A null portrait hides every slot instead of keeping the previous images.
            if (portrait == null) ClearContent();
            else
            {
                if (mainPortrait != null) mainPortrait.SetPortrait(portrait.mainPortrait);
                for (int i = 0; i < additionalPortrait.Length; i++)
                {
                    if (additionalPortrait[i].portraitComponent != null)
                    {
                        // Reset on each pass, so an unmatched ID or a missing dictionary sends
                        // null and clears that slot. An old portrait is never kept.
                        IPortrait newPortrait = null;
                        if (portrait.additionalPortrait != null) portrait.additionalPortrait.TryGetValue(additionalPortrait[i].contentID, out newPortrait);
                        additionalPortrait[i].portraitComponent.SetPortrait(newPortrait);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the portrait of this UI portrait component and disables it.
        /// </summary>
        public void ClearContent()
        {
            // Unassigned slots are skipped, so partly set up boxes can still be cleared.
            if (mainPortrait != null) mainPortrait.SetPortrait(null);
            for (int i = 0; i < additionalPortrait.Length; i++)
            {
                if (additionalPortrait[i].portraitComponent != null) additionalPortrait[i].portraitComponent.SetPortrait(null);
            }
        }

        #endregion
    }
}
