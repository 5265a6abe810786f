/*
 * Shows an IPortrait on a Unity UI Image and RawImage and can spawn a prefab taken from the
 * portrait's Unity UI settings. SetPortrait is the only method that changes what is shown. It
 * clears the old portrait, initialises the new one, destroys any spawned prefab, fills or blanks
 * the sprite and texture, and then works out isEmpty to decide whether to hide the whole game
 * object. The fields portrait, spawnedPrefab and isEmpty carry the state from one call to the
 * next.
 */
using VeldaRia.Makinom.UI;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Unity UI portrait display component.
    /// </summary>
    [AddComponentMenu("Makinom/UI/Content/UI Portrait")]
    public class UIPortraitComponent : MonoBehaviour
    {
        [Tooltip("Disable this game object if no content is displayed.")]
        public bool disableIfEmpty = false;

        [Space(10)]
        [Tooltip("Select the 'Image' component used to display the portrait's sprite.")]
        public Image sprite;
        [Tooltip("Disable the 'Image' component's game object if no sprite is displayed.")]
        public bool spriteDisableIfEmpty = true;
        [Tooltip("Set the 'Image' component to the size of the displayed sprite.")]
        public bool spriteNativeSize = false;

        [Space(10)]
        [Tooltip("Select the 'Raw Image' component used to display the portrait's texture.")]
        public RawImage texture;
        [Tooltip("Disable the 'Raw Image' component's game object if no texture is displayed.")]
        public bool textureDisableIfEmpty = true;
        [Tooltip("Set the 'Raw Image' component to the size of the displayed texture.")]
        public bool textureNativeSize = false;

        [Space(10)]
        [Tooltip("Select the game object that the portrait's prefab will be parented to.\nIf empty, uses this component's game object.")]
        public RectTransform prefabParent;

        /// <summary>
        /// Set by SetPortrait after each change; nothing else in this class reads it.
        /// </summary>
        protected bool isEmpty = true;
        /// <summary>
        /// Holds the prefab instance so the next change can destroy it.
        /// </summary>
        protected GameObject spawnedPrefab;
        /// <summary>
        /// The portrait currently shown; SetPortrait compares against it to skip repeated calls.
        /// </summary>
        protected IPortrait portrait;

        /// <summary>
        /// Unlike the other setup, this always replaces the sprite and texture references, even
        /// ones already assigned in the inspector.
        /// </summary>
        protected virtual void Reset()
        {
            sprite = this.GetComponentOnlyInChildren<Image>();
            texture = this.GetComponentOnlyInChildren<RawImage>();
        }

        /// <summary>
        /// Passing null always runs the clear path, even when nothing was shown before.
        /// </summary>
        public virtual void SetPortrait(IPortrait portrait)
        {
            // Setting the same non-null portrait again skips all work, so Clear and Init are not
            // repeated for it.
            if (this.portrait != portrait || portrait == null)
            {
                if (this.portrait != null)
                {
                    // The old portrait is cleared before the new one is initialised.
                    this.portrait.Clear();
                }
                this.portrait = portrait;
                if (this.portrait != null)
                {
                    this.portrait.Init();
                }

                if (spawnedPrefab != null)
                {
                    // Any spawned prefab is destroyed on every change, even when the new portrait
                    // uses the same prefab.
                    Destroy(spawnedPrefab);
                    spawnedPrefab = null;
                }

                // At this point the parameter and this.portrait are the same, so either could be
                // tested.
                if (portrait == null)
                {
                    if (sprite != null)
                    {
                        sprite.sprite = null;
                        if (spriteDisableIfEmpty)
                        {
                            sprite.gameObject.SetActive(false);
                        }
                    }
                    if (texture != null)
                    {
                        texture.texture = null;
                        if (textureDisableIfEmpty)
                        {
                            texture.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (sprite != null)
                    {
                        sprite.sprite = portrait.Sprite;
                        if (spriteDisableIfEmpty)
                        {
                            // The check reads the value just assigned. For example, a portrait
                            // with a sprite but no texture shows the Image and hides the Raw Image
                            // when textureDisableIfEmpty is set.
                            sprite.gameObject.SetActive(sprite.sprite != null);
                        }
                        // SetNativeSize is skipped for a null sprite, so the Image keeps its last
                        // size.
                        if (spriteNativeSize && sprite.sprite != null)
                        {
                            sprite.SetNativeSize();
                        }
                    }
                    if (texture != null)
                    {
                        texture.texture = portrait.Texture;
                        if (textureDisableIfEmpty)
                        {
                            texture.gameObject.SetActive(texture.texture != null);
                        }
                        if (textureNativeSize && texture.texture != null)
                        {
                            texture.SetNativeSize();
                        }
                    }

                    // A prefab is spawned only when UISystemPortrait is a UnityUIPortraitSettings.
                    // Any other settings type, or null, spawns nothing.
                    var uuiPortrait = portrait.UISystemPortrait as UnityUIPortraitSettings;
                    if (uuiPortrait != null)
                    {
                        var prefab = (GameObject)uuiPortrait.prefab;
                        if (prefab != null)
                        {
                            // Falls back to this component's transform when prefabParent is unset,
                            // so the instance is always parented somewhere.
                            spawnedPrefab = UnityWrapper.Instantiate(prefab, prefabParent != null ? prefabParent : transform);
                        }
                    }
                }

                // Empty means no sprite, texture or prefab was shown, so a portrait with none of
                // these still counts as empty.
                isEmpty = portrait == null || ((sprite == null || sprite.sprite == null) && (texture == null || texture.texture == null) && spawnedPrefab == null);
                // This compares activeSelf, so the object's own state is set even while a
                // parent is inactive.
                if (disableIfEmpty && gameObject.activeSelf == isEmpty)
                {
                    gameObject.SetActive(!isEmpty);
                }
            }
        }
    }
}
