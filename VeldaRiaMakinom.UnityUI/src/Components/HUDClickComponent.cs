/*
 * Passes pointer clicks on a UI element to configurable HUD click settings, using the root HUD and
 * data call of a content provider component. A press notifies parent objects and records its real
 * time. A click is ignored during a drag; otherwise it passes the click count, mouse button and
 * held duration, then uses the event if the settings report it used. Without a provider the
 * component disables itself at start.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;
using VeldaRia.Makinom.UI;


namespace VeldaRia.Makinom.Components
{
    [AddComponentMenu("Makinom/UI/HUD/HUD Click")]
    public class HUDClickComponent : SerializedBehaviour<HUDClickComponent.Settings>, IPointerDownHandler,IPointerClickHandler
    {
        /// <summary>
        /// Real time of the last press; a press at 10.0 and a click at 10.3 give a held duration of
        /// 0.3.
        /// </summary>
        protected float clickTime = 0;

        protected virtual void Reset()
        {
            // Editor reset picks the first provider found on this object or its parents.
            settings.contentProvider = this.GetComponentInParent<HUDContentProviderComponent>();
        }

        protected virtual void Start()
        {
            // OnPointerClick reads the provider without a null check, so the component is turned
            // off instead.
            if (settings.contentProvider == null)
            {
                this.enabled = false; // disable this component
            }
        }

        public virtual void OnPointerDown(PointerEventData pointerEventData)
        {
            // DontRequireReceiver lets the message go unhandled without an error.
            SendMessageUpwards("CheckExternalClick", pointerEventData, SendMessageOptions.DontRequireReceiver);

            clickTime = Time.realtimeSinceStartup;
        }

        public virtual void OnPointerClick(PointerEventData pointerEventData)
        {
            // needed because it may be called very soon after a drag operation otherwise
            if (Maki.UI.Drag.IsDragging == true)
            {
                return;
            }

            bool used = false;
            settings.click.Click(settings.contentProvider.RootHUD, settings.contentProvider.DataCall,
                pointerEventData.clickCount, pointerEventData.GetMouseButton(),
                    Time.realtimeSinceStartup - clickTime, ref used);

            if (used == true)
            {
                pointerEventData.Use();
            }
        }


        [Serializable]
        public class Settings : BaseData
        {
            [EditorHelp("Content Provider", "Select the 'HUD Content Provider' component that handles this HUD component.")]
            [EditorInfo(allowSceneObjects = true)]
            public HUDContentProviderComponent contentProvider;

            [EditorSeparator()]
            public UI.HUDClickSettings click = new UI.HUDClickSettings();
        }
    }
}
