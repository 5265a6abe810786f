/*
 * Fills a prefab list with one entry per object returned by a selected data setting for the
 * provider's DataCall. The whole game object is hidden when the selection is empty. Register
 * subscribes MarkUpdateContent to each selected data handler's DataChanged event. It keeps the
 * handler list so Unregister can remove the same subscriptions.
 */
using System.Collections.Generic; // List
using UnityEngine; // GameObject, RectTransform

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// A content component.
    /// Display a list of game objects based on a selection data.
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/HUD Selected Data List")]
    public class HUDSelectedDataListContentComponent : BaseHUDListContentComponent<HUDSelectedDataListContentComponent.Settings>
    {
        // settings

        [System.Serializable]
        public class Settings : BaseData
        {
            public SelectedData<GameObjectSelection> selectedData = new SelectedData<GameObjectSelection>();
        }

        #region Methods

        /// <summary>
        /// Update content.
        /// </summary>
        public override void UpdateContent()
        {
            if (contentProvider == null)
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
                return;
            }

            // The selection is read again on every update; each selected object becomes one list
            // entry, indexed from 0.
            List<object> data = settings.setting.selectedData.GetSelectedData(contentProvider.DataCall);
            if (data.Count > 0)
            {
                if (!gameObject.activeSelf && contentProvider.CheckRootActivate(gameObject))
                {
                    gameObject.SetActive(true);
                }

                for (int i = 0; i < data.Count; i++)
                {
                    // CreatePrefab receives the entry's index and its selected object.
                    CreatePrefab(i, null, data[i]);
                }

                // Called once after the loop, with the number of entries just filled.
                DisablePrefabs(data.Count);
            }
            else if (gameObject.activeSelf)
            {
                // An empty selection hides the whole game object, and the prefabs are left as they
                // were.
                gameObject.SetActive(false);
            }
        }

        // special ones

        #region Register

        protected List<SelectedDataHandler> handlers;

        /// <summary>
        /// Register the content component.
        /// </summary>
        public override void Register()
        {
            if (!isRegistered)
            {
                // add handlers
                handlers = settings.setting.selectedData.GetHandlers(contentProvider.DataCall);
                // Each handler's DataChanged marks this content for an update.
                for (int i = 0; i < handlers.Count; i++)
                {
                    handlers[i].DataChanged += MarkUpdateContent;
                }
                base.Register();
            }
        }

        /// <summary>
        /// Unregister the content component.
        /// </summary>
        public override void Unregister()
        {
            if (isRegistered)
            {
                if (handlers != null)
                {
                    for (int i = 0; i < handlers.Count; i++)
                    {
                        // The same handler instances that Register subscribed to are unsubscribed;
                        // the list is then dropped.
                        handlers[i].DataChanged -= MarkUpdateContent;
                    }
                    handlers = null;
                }
                base.Unregister();
            }
        }

        #endregion Register

        #endregion Methods
    }
}
