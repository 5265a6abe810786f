using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Sets a HUD's content from a UI box content where the selection or hover is used as content.
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/HUD UI Box Selection (Content Provider)")]
    public class HUDUIBoxSelectionContentProviderComponent : HUDContentProviderComponent
    {
        /// <summary>
        /// The parent UI box this content provider relies on. 
        /// The selected input will be used as content.
        /// </summary>
        [Tooltip("Select the parent 'UI Box' component this content provider relies on.\nThe UI box's selected input (schematic context or tooltip content) will be used as content.")]
        public UIBoxComponent uiBox;

        //HELPERS
        protected bool isRegistered = false;
        /// <summary>
        /// Set on a selection change and processed in Update, which merges several selection
        /// changes in one frame into one refresh.
        /// </summary>
        protected bool markUpdateContent = false;

        /// <summary>
        /// Called when the component is enabled or reset.
        /// </summary>
        protected virtual void Reset()
        {
            //Automatically set the parent content provider
            if (transform.parent != null) { uiBox = transform.parent.GetComponentInParent<UIBoxComponent>(); }
        }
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
            // Without a UI box the current content is left as it is rather than cleared.
            if (uiBox != null)
            {
                //Use selected input
                object content = uiBox.GetSelectedInputSchematicContext();

                //If empty, use hovered input
                if (content == null) { content = uiBox.GetSelectedTooltip(); }

                // The UI box's own control input ID is preferred; the global one is used only when
                // the box has no control.
                Init(content, uiBox.Control != null ? uiBox.Control.InputID : Maki.Control.InputID);
            }
        }

        /// <summary>
        /// Registers this component.
        /// </summary>
        public virtual void Register()
        {
            if (!isRegistered)
            {
                if (uiBox != null)
                {
                    uiBox.SelectionChanged += MarkUpdateContent;
                }
                // The flag is set even without a UI box, so a box assigned after Start will not be
                // subscribed by another Register call until Unregister has run.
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
                if (uiBox != null)
                {
                    uiBox.SelectionChanged -= MarkUpdateContent;
                }
                isRegistered = false;
            }
        }
    }
}
