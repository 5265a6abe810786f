using VeldaRia.Makinom.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// This UI component receives cursor events for the UI element and forwards clicks to its parent UI box.
    /// </summary>
    [AddComponentMenu("Makinom/UI/UI Box/UI Receive Cursor Events")]
    public class UIReceiveCursorEvents : SerializedBehaviour<UIReceiveCursorEvents.Settings>, IPointerClickHandler
    {
        //Stored components
        protected UIBoxComponent box;
        protected UI.IUIBase uiBase;

        //Data loading
        public virtual void Register(UI.IUIBase uiBase)
        {
            this.uiBase = uiBase;
            // Only a UIBoxComponent gets click focus; any other UI base leaves box null and clicks
            // are ignored.
            box = this.uiBase as UIBoxComponent;
        }



        /// <summary>
        /// Returns if the cursor is over this component.
        /// </summary>
        public virtual bool IsCursorOver => UnityUISystem.Handler.IsCursorOverComponent(this);
        /// <summary>
        /// Gives access to the component's UI interface.
        /// </summary>
        public virtual UI.IUIBase UI => uiBase;


        //Clicking
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Each mouse button focuses only if both this element and the global UI box settings
            // allow that button.
            if (box != null && settings.clickFocus && (Maki.UIBoxes.focusLeftClick && eventData.button == PointerEventData.InputButton.Left ||
                Maki.UIBoxes.focusMiddleClick && PointerEventData.InputButton.Middle == eventData.button ||
                Maki.UIBoxes.focusRightClick && PointerEventData.InputButton.Right == eventData.button))
            {
                box.BoxClicked();
            }
        }




        /// <summary>
        /// This component's settings.
        /// </summary>
        public class Settings : BaseData
        {
            [EditorHelp("Click Focus", "This UI element will request the focus for the parent UI box.")]
            public bool clickFocus = true;
            [EditorHelp("Cursor Over", "This UI element will be recognized by cursor over checks.\nThis is e.g. used by UI blocks in input keys or by mouse/touch controls to check if a click/touch happened over an UI box.\nIf disabled, cursor over will ignore this UI element.")]
            public bool cursorOver = true;
        }
    }
}
