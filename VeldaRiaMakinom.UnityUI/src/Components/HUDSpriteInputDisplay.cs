/*
 * Shows the pressed, non-pressed and cursor-over states of an input display by changing a UI
 * image's sprite or color. Its settings pass through a serializable data file the same way as in
 * the generic HUD content component. Start applies the non-pressed look so the image begins in a
 * known state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Components
{
    [AddComponentMenu("Makinom/UI/HUD/Control/HUD Input Display (Sprite)")]
    public class HUDSpriteInputDisplay : HUDInputDisplay, ISerializationCallbackReceiver
    {
        [System.NonSerialized]
        public Settings settings = new Settings();

        [SerializeField]
        [HideInInspector]
        private ComponentDataFile serialize_setting;

        protected virtual void Reset()
        {
            // Editor default: the image is searched on this object and its parents.
            settings.image = GetComponentInParent<Image>();
        }

        protected virtual void Start()
        {
            NonPressed();
        }

        protected override void CursorOver()
        {
            settings.cursorOver.Change(settings.image, null);
            // Besides applying the hover look, the non-pressed change is handed the cursor-over
            // change and the same image through BackupChange.
            settings.nonPressed.BackupChange(settings.cursorOver, settings.image, null);
        }

        protected override void Pressed()
        {
            settings.pressed.Change(settings.image, null);
        }

        protected override void NonPressed()
        {
            settings.nonPressed.Change(settings.image, null);
        }

        public virtual void OnBeforeSerialize()
        {
            serialize_setting = settings.GetData().GetComponentDataFile("settings");
        }

        public virtual void OnAfterDeserialize()
        {
            if (serialize_setting != null)
            {
                settings.SetData(serialize_setting.ToDataObject());
                // Nulling the file after loading leaves the settings object as the only live copy
                // until the next serialization.
                serialize_setting = null;
            }
        }

        /// <summary>
        /// One sprite change per display state, each applied to the same image.
        /// </summary>
        public class Settings : BaseData
        {
            [EditorHelp("Image", "Select the image that displays the sprites.")]
            [EditorInfo(allowSceneObjects = true)]
            public Image image;

            [EditorFoldout("Non-Pressed Image", "Change the image's sprite or color.", "")]
            [EditorEndFoldout]
            public UI.SpriteChange nonPressed = new UI.SpriteChange();

            [EditorFoldout("Pressed Image", "Change the image's sprite or color.", "")]
            [EditorEndFoldout]
            public UI.SpriteChange pressed = new UI.SpriteChange();

            [EditorFoldout("Cursor Over Image", "Change the image's sprite or color.", "")]
            [EditorEndFoldout]
            public UI.SpriteChange cursorOver = new UI.SpriteChange();

            public Settings()
            {
            }
        }
    }
}
