using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The UI content's MVC view settings. Handles component setup.
    /// </summary>
    public class UIContentSetting : BaseData
    {
        #region Properties

        /// <summary>
        /// The main <see cref="UIContentComponent"/> that renders the main content.
        /// </summary>
        [EditorInfo(allowSceneObjects = true)]
        [EditorHelp("Content Component", "Select the 'UI Content' component that handles the main content.")]
        public UIContentComponent mainContent;

        /// <summary>
        /// The <see cref="UIContentComponent"/>s that render content with <see cref="UIContent.additionalContent"/>.
        /// </summary>
        [EditorArray("Add Additional Content", "Adds additional content components that can be used via their 'Content ID'.\nAdditonal content is displayed in the components with matching IDs.", "", "Remove", "Removes the additional content.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Additional Content", "Define the content ID and select the content component that will be used.\nAdditonal content is displayed in the components with matching IDs.", "" })]
        public UIContentIDSetting[] additionalContent = new UIContentIDSetting[0];

        #endregion
        #region Methods

        /// <summary>
        /// Tries to find a <see cref="UIContentComponent"/> in the specified <see cref="GameObject"/>'s children and sets it as the main content component.
        /// </summary>
        /// <param name="gameObject">The game object that might contain a <see cref="UIContentComponent"/>.</param>
        public void FindMainContent(GameObject gameObject)
        {
            // Unity searches the object itself before its children and takes the first match,
            // skipping inactive objects by default. If nothing is found, null overwrites any
            // component set earlier.
            mainContent = gameObject.GetComponentInChildren<UIContentComponent>();
        }

        /// <summary>
        /// Sets the content of this UI box' content settings.
        /// </summary>
        /// <param name="content">The content to display.</param>
        /// <param name="typewriterContent">The queue of content that uses typewriter effect.</param>
        /// <param name="pageContent">The queue of content that shows pages.</param>
        public void SetContent(UIContent content, Queue<UIContentComponent> typewriterContent = null, Queue<UIContentComponent> pageContent = null)
        {
            // Null content empties every slot instead of leaving the previous text on screen.
            if (content == null) ClearContent();
            else
            {
                // An unassigned main component is skipped, so a box can consist of additional
                // slots only.
                if (mainContent != null) mainContent.SetContent(content.mainContent, typewriterContent, pageContent);
                for (int i = 0; i < additionalContent.Length; i++)
                {
                    if (additionalContent[i].contentComponent != null)
                    {
                        // Reset on each pass, so a missing key or a missing dictionary sends null
                        // and clears the slot. Text from an earlier call is never kept.
                        UIText newContent = null;
                        if (content.additionalContent != null) content.additionalContent.TryGetValue(additionalContent[i].contentID, out newContent);
                        // Both queues are passed to each slot, main first, then the additional
                        // slots in array order.
                        additionalContent[i].contentComponent.SetContent(newContent, typewriterContent, pageContent);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the content of this UI content component and disables it.
        /// </summary>
        public void ClearContent()
        {
            // Clearing passes no queues, so cleared slots are never queued for typewriter or page
            // handling.
            if (mainContent != null) mainContent.SetContent(null, null, null);
            for (int i = 0; i < additionalContent.Length; i++)
            {
                if (additionalContent[i].contentComponent != null) additionalContent[i].contentComponent.SetContent(null, null, null);
            }
        }

        #endregion
    }
}
