using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Sets a HUD's content from the current tooltip content in the Tooltip system.
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/HUD Tooltip (Content Provider)")]
    public class HUDTooltipContentProviderComponent : HUDContentProviderComponent
    {
        //HELPERS
        protected bool isRegistered = false;
        /// <summary>
        /// Set by the tooltip event and consumed in Update, so several tooltip changes in one frame
        /// cause just one refresh.
        /// </summary>
        protected bool markUpdateContent = false;

        /// <summary>
        /// Called when this component is started.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            Register();
            UpdateContent();
        }
        /// <summary>
        /// Called when this component is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Unregister();
        }

        /// <summary>
        /// Marks the content to be updated.
        /// This is done by calling <see cref="UpdateContent"/> at the end of this frame to avoid updating multiple times.
        /// </summary>
        public virtual void MarkUpdateContent()
        {
            // While inactive there is no Update to process the flag, so the refresh happens
            // immediately.
            if (gameObject.activeInHierarchy) { markUpdateContent = true; }
            else { UpdateContent(); }
        }
        /// <summary>
        /// Called every frame if active.
        /// </summary>
        protected virtual void Update()
        {
            if (markUpdateContent) { markUpdateContent = false; UpdateContent(); }
        }

        /// <summary>
        /// Updates all content in the HUD.
        /// This could be anything depending on the HUD, such as the amount of inputs in a UI box, the amount of entries in a scroll area or anything else.
        /// </summary>
        public virtual void UpdateContent()
        {
            // The content comes from the global tooltip system and the global control input ID
            // rather than from any parent provider.
            Init(Maki.UI.Tooltip.TooltipContent, Maki.Control.InputID); 
        }

        /// <summary>
        /// Registers this component.
        /// </summary>
        public virtual void Register()
        {
            if (!isRegistered)
            {
                // This subscribes to a global event, so the matching removal in OnDestroy is what
                // stops a destroyed component from being called.
                Maki.UI.Tooltip.TooltipChanged += MarkUpdateContent;
                isRegistered = true;
            }
        }
        /// <summary>
        /// Unregisters this component.
        /// </summary>
        public virtual void Unregister()
        {
            if (isRegistered)
            {
                Maki.UI.Tooltip.TooltipChanged -= MarkUpdateContent;
                isRegistered = false;
            }
        }
    }
}
