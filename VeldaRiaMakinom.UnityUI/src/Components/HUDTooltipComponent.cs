using UnityEngine; // MonoBehaviour, Object, RectTransform, Camera, Canvas
using UnityEngine.EventSystems; // IPointerEnterHandler, IPointerExitHandler, PointerEventData, RaycastResult

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// A HUD content component. Can display a tooltip. Display a tooltip on pointer over only.
    /// Needs GraphicRaycast and Canvas component. 'Raycast Target' needs to be active too.
    /// </summary>
    [AddComponentMenu("Makinom/UI/HUD/Content/HUD Tooltip")]
    public class HUDTooltipComponent : HUDContentComponent, IPointerEnterHandler, IPointerExitHandler
    {
        #region Members

        /// <summary>
        /// Set on enter even when the provider yields no content, so Register can restore the
        /// tooltip later when content appears.
        /// </summary>
        protected bool isCursorOver = false;

        #endregion Members

        #region Methods

        /// <summary>
        /// On disable.
        /// </summary>
        protected virtual void OnDisable()
        {
            // remove on mouse over only
            if (isCursorOver && contentProvider != null)
            {
                // Cleared before the content check so a disabled component never keeps claiming
                // the cursor.
                isCursorOver = false;
                IContent content = ComponentHelper.ToContent(contentProvider.User);
                // Only clears the cursor content if it is still this component's content; another
                // tooltip may have taken it since.
                if (content != null && content == Maki.UI.UICursorContent)
                {
                    Maki.UI.UICursorContent = null;
                }
            }
        }

        /// <summary>
        /// On pointer enter event.
        /// </summary>
        /// <param name="eventData">Pointer event data.</param>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            // An event already used by another handler is ignored, so only one tooltip claims each
            // pointer enter.
            if (!eventData.used && contentProvider != null)
            {
                // set cursor content
                isCursorOver = true;
                IContent content = ComponentHelper.ToContent(contentProvider.User);
                if (content != null)
                {
                    Maki.UI.UICursorContent = content;
                    // Marking the event used stops further handlers from replacing the cursor
                    // content set here.
                    eventData.Use();
                }
            }
        }

        /// <summary>
        /// On pointer exit event.
        /// </summary>
        /// <param name="eventData">Pointer event data.</param>
        public virtual void OnPointerExit(PointerEventData eventData)
        {
            // Exiting into one of this object's own children does not count as leaving, so the
            // tooltip stays while the pointer moves over child graphics.
            if (!eventData.used && isCursorOver && contentProvider != null && (eventData.pointerCurrentRaycast.gameObject == null || !eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform)))
            {
                // remove if cursor content is still this
                isCursorOver = false;
                IContent content = ComponentHelper.ToContent(contentProvider.User);
                if (content != null && content == Maki.UI.UICursorContent)
                {
                    Maki.UI.UICursorContent = null;
                }
            }
        }

        /// <summary>
        /// Register the content component.
        /// </summary>
        public override void Register()
        {
            // Restores the tooltip when content is re-registered while the pointer is still over
            // this object.
            if (isCursorOver && contentProvider != null)
            {
                IContent content = ComponentHelper.ToContent(contentProvider.User);
                if (content != null)
                {
                    Maki.UI.UICursorContent = content;
                }
            }
        }

        /// <summary>
        /// Unregister the content component.
        /// </summary>
        public override void Unregister()
        {
            // Unlike OnDisable, isCursorOver is kept, so a later Register can show the tooltip
            // again.
            if (isCursorOver && contentProvider != null)
            {
                IContent content = ComponentHelper.ToContent(contentProvider.User);
                if (content != null && content == Maki.UI.UICursorContent)
                {
                    Maki.UI.UICursorContent = null;
                }
            }
        }

        #endregion Methods
    }
}
