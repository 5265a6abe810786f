/*
 * Forwards HUD drops to the content provider's current user while the pointer is over this object.
 * Register and Unregister add this object to, or remove it from, the drop list of the root HUD.
 * That HUD is taken from the provider or, failing that, from the nearest parent HUD component.
 */
using VeldaRia.Makinom.UI;
using UnityEngine.EventSystems;

namespace VeldaRia.Makinom.Components
{
    [UnityEngine.AddComponentMenu("Makinom/UI/HUD/Content/HUD Drop Receiver")]
    public class HUDDropReceiverComponent : HUDContentComponent, IHUDDrop, IPointerEnterHandler, IPointerExitHandler
    {
        protected bool isCursorOver = false;

        public virtual bool DropReceived(IHUD origin, DragInfo drag)
        {
            // A drop only counts while the cursor is over this object and the provider has a user;
            // the drag's origin handles the drop, and its result is returned.
            if (isCursorOver && drag != null && drag.Origin != null && contentProvider != null && contentProvider.User != null)
                return drag.Origin.DroppedOnObject(contentProvider.User, drag);
            else return false;
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            isCursorOver = true;
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
            isCursorOver = false;
        }

        public override void Register()
        {
            if (!isRegistered)
            {
                if (contentProvider != null)
                {
                    HUDComponent rootHUD = contentProvider.RootHUD as HUDComponent;

                    if (rootHUD == null)
                        rootHUD = GetComponentInParent<HUDComponent>();

                    if (rootHUD != null)
                        rootHUD.RegisterDropReceived(this);
                }

                // The flag is set even when no root HUD was found, so a later Register call does
                // not try again until Unregister runs.
                isRegistered = true;
            }
        }

        public override void Unregister()
        {
            if (isRegistered)
            {
                if (contentProvider != null)
                {
                    HUDComponent rootHUD = contentProvider.RootHUD as HUDComponent;

                    if (rootHUD == null)
                        rootHUD = GetComponentInParent<HUDComponent>();

                    if (rootHUD != null)
                        rootHUD.UnregisterDropReceived(this);
                }

                isRegistered = false;
            }
        }
    }
}
