using System;
using UnityEngine;
using UnityEngine.EventSystems;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom.Components
{


    /// <summary>
    /// This UI component starts schematics when the cursor is over the attached user interface.
    /// Please note that this component is not the same as UI custom tooltips or UI custom cursors.
    /// </summary>
    [AddComponentMenu("Makinom/UI/UI Cursor Over Schematics")]
    public class UICursorOverSchematicsComponent : SerializedBehaviour<UICursorOverSchematicsComponent.Settings>, IPointerEnterHandler, IPointerExitHandler
    {
        /// <summary>
        /// If the cursor is over the stored UI element.
        /// </summary>
        protected bool isCursorOver = false;

        //Set cursor over
        public virtual void OnPointerEnter(PointerEventData data)
        {
            // Enter always marks the cursor as over, even without an enter schematic, so exit and
            // disable schematics can still run.
            isCursorOver = true;
            if (settings.cursorEnterSchematicAsset.StoredAsset != null)
            {
                Schematic.Play(settings.cursorEnterSchematicAsset.StoredAsset, this, null, gameObject, gameObject);
            }
        }
        //Remove cursor over
        public virtual void OnPointerExit(PointerEventData eventData)
        {
            // Exit events fired while moving onto a child of this element are ignored, so moving
            // between children does not end the hover.
            if (isCursorOver && (eventData.pointerCurrentRaycast.gameObject == null || !eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform)))   //Make sure it's the right UI element
            {
                isCursorOver = false;
                if (settings.cursorExitSchematicAsset.StoredAsset != null)
                {
                    Schematic.Play(settings.cursorExitSchematicAsset.StoredAsset, this, null, gameObject, gameObject);
                }
            }
        }

        //Disable
        protected virtual void OnDisable()
        {
            // The disable schematic only runs if the cursor was over at that moment, and the flag
            // is reset so it runs once.
            if (isCursorOver)
            {
                isCursorOver = false;
                if (settings.disableOverSchematicAsset.StoredAsset != null)
                {
                    Schematic.Play(settings.disableOverSchematicAsset.StoredAsset, this, null, gameObject, gameObject);
                }
            }
        }

        //Settings
        /// <summary>
        /// This component's settings.
        /// </summary>
        public class Settings : BaseData
        {
            [EditorHelp("Cursor Enter Schematic", "Select a schematic asset that will be started when the cursor enters this UI element.\nThis UI element's game object will be used as 'Machine Object' and 'Starting Object' of the schematic.")]
            public AssetSource<MakinomSchematicAsset> cursorEnterSchematicAsset = new AssetSource<MakinomSchematicAsset>();
            [EditorHelp("Cursor Exit Schematic", "Select a schematic asset that will be started when the cursor leaves this UI element.\nThis UI element's game object will be used as 'Machine Object' and 'Starting Object' of the schematic.")]
            [EditorSeparator]
            public AssetSource<MakinomSchematicAsset> cursorExitSchematicAsset = new AssetSource<MakinomSchematicAsset>();
            [EditorHelp("Disable Over Schematic", "Select a schematic asset that will be started when the game object is disabled/destroyed while the cursor is over this UI element.\nThis UI element's game object will be used as 'Machine Object' and 'Starting Object' of the schematic.")]
            [EditorSeparator]
            public AssetSource<MakinomSchematicAsset> disableOverSchematicAsset = new AssetSource<MakinomSchematicAsset>();
        }
    }
}
