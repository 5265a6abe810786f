/*
 * Binds one HUDValueBarComponent to a value source of type T. Start disables the component unless
 * both a content provider and a bar exist. UpdateContent lets the value settings push the current
 * numbers into the bar and shows or hides the game object by the result. Register and Unregister
 * attach and detach MarkUpdateContent on the value's handlers.
 */
using System.Collections.Generic; // List
using UnityEngine; // Time, Object, Color, Sprite
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// A component that uses IHUDValueBarSettings.
    /// </summary>
    /// <typeparam name="T">IHUDValueBarSettings type.</typeparam>
    [System.Serializable]
    public class HUDValueBarContentComponentSettings<T> : BaseData where T : IHUDValueBarSettings, new()
    {
        [EditorHelp("Value Bar", "Select the 'HUD Value Bar' component that handles displaying the content.")]
        [EditorInfo(allowSceneObjects = true)]
        public HUDValueBarComponent valueBar;

        [EditorSeparator]
        public T values = new T();
    }

    /// <summary>
    /// A content component. Uses a HUDValueBarComponent and a IHUDValueBarSettings.
    /// </summary>
    public abstract class BaseHUDValueBarContentComponent<T> : HUDContentComponent<HUDValueBarContentComponentSettings<T>> where T : IHUDValueBarSettings, new()
    {
        /// <summary>
        /// The registered variable handlers.
        /// </summary>
        protected List<VariableHandler> unregisterHandlers;

        protected override void Reset()
        {
            base.Reset();
            // On the editor's Reset, the first HUDValueBarComponent on this object or its children
            // becomes the bar.
            settings.valueBar = GetComponentInChildren<HUDValueBarComponent>();
        }

        // start method

        /// <summary>
        /// Start component.
        /// </summary>
        protected override void Start()
        {
            // Both a provider and a bar are required; otherwise the component turns itself off and
            // base.Start is skipped.
            if (contentProvider != null && settings.valueBar != null)
            {
                base.Start();
            }
            else
            {
                enabled = false;
            }
        }

        /// <summary>
        /// Update the content. Called when component is registered.
        /// </summary>
        public override void UpdateContent()
        {
            // Without a bar or a provider nothing can be drawn, so the game object is hidden.
            if (settings.valueBar == null || contentProvider == null)
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
                return;
            }

            // update
            if (settings.values.Update(settings.valueBar, contentProvider.DataCall))
            {
                // values.Update has already written to the bar and reported content; the object is
                // reactivated only if CheckRootActivate agrees.
                if (!gameObject.activeSelf && contentProvider.CheckRootActivate(gameObject))
                {
                    gameObject.SetActive(true);
                }
            }
            else if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        #region Register

        /// <summary>
        /// Register the content component.
        /// </summary>
        public override void Register()
        {
            if (!isRegistered)
            {
                // add handlers
                settings.values.Register(contentProvider.DataCall, MarkUpdateContent, ref unregisterHandlers);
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
                // remove handlers
                settings.values.Unregister(contentProvider.DataCall, MarkUpdateContent, ref unregisterHandlers);
                if (unregisterHandlers != null)
                {
                    // The handler list goes back to the pool and the field is cleared, so Register
                    // starts from null.
                    Maki.Pooling.VariableHandlerLists.Add(unregisterHandlers);
                    unregisterHandlers = null;
                }

                // for new value
                if (settings.valueBar != null)
                {
                    // For the slider and sprite bars this clears any running fade and the
                    // first-change flag, so the next value is applied directly.
                    settings.valueBar.SourceChanged();
                }
                base.Unregister();
            }
        }
        #endregion Register
    }
}
