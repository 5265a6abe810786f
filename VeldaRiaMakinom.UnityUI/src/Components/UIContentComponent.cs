/*
 * Base component that puts a UIText's sprite, texture and HUD onto Unity UI elements and handles
 * page splitting and typewriter wait points for subclasses that render the text. SetContent is the
 * entry point: it stores the content, splits pages with CheckPages, strips wait codes with
 * FindTypewriterWaitTimes, refreshes the display with ContentUpdated, starts the typewriter,
 * recomputes isEmpty and fires Changed. Pages are kept in pageText while content.text holds only
 * the current page, so ChangePage and NextPage overwrite content.text and repeat the wait, update
 * and typewriter steps. The typewriter methods here do nothing; subclasses override them and call
 * CheckTypewriterWait to pause at wait points.
 */
using VeldaRia.Makinom.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Base component for Unity UI content display.
    /// </summary>
    public abstract class UIContentComponent : MonoBehaviour
    {
        [Tooltip("Disable this game object if no content is displayed.")]
        public bool disableIfEmpty = false;
        [Tooltip("This content allows using the typewriter effect.")]
        public bool allowTypewriter = true;

        [Space(10)]
        [Tooltip("Select the 'Image' component used to display the content's sprite.")]
        public Image sprite;
        [Tooltip("Disable the 'Image' component's game object if no sprite is displayed.")]
        public bool spriteDisableIfEmpty = false;
        [Tooltip("Set the 'Image' component to the size of the displayed sprite.")]
        public bool spriteNativeSize = false;

        [Space(10)]
        [Tooltip("Select the 'Raw Image' component used to display the content's texture.")]
        public RawImage texture;
        [Tooltip("Disable the 'Raw Image' component's game object if no texture is displayed.")]
        public bool textureDisableIfEmpty = false;
        [Tooltip("Set the 'Raw Image' component to the size of the displayed texture.")]
        public bool textureNativeSize = false;

        [Space(10)]
        [Tooltip("Select the game object that a HUD displayed alongside the content will be parented to.\nSelect nothing to parent it directly to this game object.")]
        public RectTransform hudParent;
        [Tooltip("Disable the 'HUD Content Provider' component's game object if no HUD is displayed.")]
        public bool hudDisableIfEmpty = false;
        [Tooltip("Select a HUD content provider to display the content's HUD user/content.\nE.g. Use it if no HUD asset is used for the HUD content you want to display.")]
        public HUDContentProviderComponent hudContentProvider;

        /// <summary>
        /// Starts true and is recomputed on every SetContent call.
        /// </summary>
        protected bool isEmpty = true;
        protected UIText content;
        protected int currentPage = 0;
        /// <summary>
        /// HUD object created from content.hud; it survives SetContent calls while the HUD asset
        /// stays the same and is destroyed otherwise.
        /// </summary>
        protected GameObject hudInstance;

        /// <summary>
        /// Wait points as (index in the stripped text, wait time) in text order; null when there
        /// are none.
        /// </summary>
        protected Queue<KeyValuePair<int, float>> typewriterWait;
        /// <summary>
        /// Null when the text has no page breaks or no page queue was given.
        /// </summary>
        protected string[] pageText;

        protected virtual void Reset()
        {
            if(sprite == null)
            {
                sprite = this.GetComponentOnlyInChildren<Image>();
            }

            if(texture == null)
            {
                texture = this.GetComponentOnlyInChildren<RawImage>();
            }

            if(hudContentProvider == null)
            {
                hudContentProvider = this.GetComponentOnlyInChildren<HUDContentProviderComponent>();
            }
        }

        /// <summary>
        /// The Changed event is stored in this private delegate through explicit add and remove
        /// accessors; FireChanged invokes it with no arguments when it has subscribers.
        /// </summary>
        private Notify stateChangeHandler;
        public event Notify Changed
        {
            add
            {
                stateChangeHandler = (Notify)Delegate.Combine(stateChangeHandler, value);
            }
            remove
            {
                stateChangeHandler = (Notify)Delegate.Remove(stateChangeHandler, value);
            }
        }
        public void FireChanged()
        {
            if (stateChangeHandler != null)
            {
                stateChangeHandler();
            }
        }

        /// <summary>
        /// Checks if the current content is empty.
        /// </summary>
        public virtual bool IsEmpty
        {
            get
            {
                return isEmpty;
            }
        }

        /// <summary>
        /// The current UI text content.
        /// </summary>
        public virtual UIText Content
        {
            get
            {
                return content;
            }
        }

        /// <summary>
        /// Sets the content to be displayed.
        /// </summary>
        public virtual void SetContent(UIText content, Queue<UIContentComponent> typewriterContent = null, Queue<UIContentComponent> pageContent = null)
        {
            if (hudInstance != null)
            {
                // The old HUD instance is reused only when both old and new content carry HUD data
                // with the same hud; any missing side or a different hud destroys it, and
                // ContentUpdated creates a new one.
                if (this.content == null || content == null || this.content.hud == null || content.hud == null || this.content.hud.hud != content.hud.hud)
                {
                    Destroy(hudInstance);
                    hudInstance = null;
                }
            }
            this.content = content;
            // CheckPages runs before FindTypewriterWaitTimes so wait codes are searched and
            // indexed within the current page only, and ContentUpdated shows the stripped text
            // before StartTypewriter hides it.
            CheckPages(pageContent);
            FindTypewriterWaitTimes();
            ContentUpdated();
            StartTypewriter(typewriterContent);
            // Content counts as empty when it is null, or when it has no sprite, no texture and
            // its own IsEmpty is true.
            isEmpty = this.content == null || (this.content.sprite == null && this.content.texture == null && this.content.IsEmpty);
            // SetActive is only called when the active state disagrees with isEmpty: active while
            // empty, or inactive while not.
            if(disableIfEmpty && gameObject.activeSelf == isEmpty)
            {
                gameObject.SetActive(!isEmpty);
            }
            FireChanged();
        }

        /// <summary>
        /// Updates the displayed data.
        /// </summary>
        public virtual void ContentUpdated()
        {
            if (content == null)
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
                if (hudContentProvider != null)
                {
                    hudContentProvider.User = null;
                    if (hudDisableIfEmpty)
                    {
                        hudContentProvider.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (sprite != null)
                {
                    sprite.sprite = content.sprite;
                    if (spriteDisableIfEmpty)
                    {
                        sprite.gameObject.SetActive(content.sprite != null);
                    }
                    if (spriteNativeSize && content.sprite != null)
                    {
                        sprite.SetNativeSize();
                    }
                }
                if (texture != null)
                {
                    texture.texture = content.texture;
                    if (textureDisableIfEmpty)
                    {
                        texture.gameObject.SetActive(content.texture != null);
                    }
                    if (textureNativeSize && content.texture != null)
                    {
                        texture.SetNativeSize();
                    }
                }
                if (content.hud != null)
                {
                    // An existing instance is re-initialised with the new HUD user instead of
                    // being recreated.
                    if (hudInstance != null)
                    {
                        var instHud = hudInstance.GetComponent<HUDContentProviderComponent>();
                        if (instHud != null)
                        {
                            instHud.Init(content.hud.user, Maki.Control.InputID);
                        }
                    }
                    else
                    {
                        // The HUD is created under hudParent, or under this transform when none is
                        // set.
                        var hud = content.hud.Create(hudParent != null ? hudParent : transform);
                        if (hud is Component)
                        {
                            if (!(hud is IHUD) && hud is HUDContentProviderComponent)
                            {
                                ((HUDContentProviderComponent)hud).Init(content.hud.user, Maki.Control.InputID);
                            }
                            // The instance is only tracked when the created object is a Component;
                            // otherwise it is never reused or destroyed here.
                            hudInstance = ((Component)hud).gameObject;
                        }
                    }

                    // The separate hudContentProvider is filled independently of the created
                    // instance and hidden when the HUD has no user, if hudDisableIfEmpty is set.
                    if (hudContentProvider != null)
                    {
                        hudContentProvider.User = content.hud.user;
                        if (hudDisableIfEmpty)
                        {
                            hudContentProvider.gameObject.SetActive(content.hud.user != null);
                        }
                    }
                }
                else if (hudContentProvider != null)
                {
                    hudContentProvider.User = null;
                    if (hudDisableIfEmpty)
                    {
                        hudContentProvider.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the typewriter effect.
        /// </summary>
        public virtual void StartTypewriter(Queue<UIContentComponent> typewriterContent)
        {
            // This method is just for the inheriting classes.
        }

        /// <summary>
        /// Updates the typewriter effect (as long as there's something still to display).
        /// </summary>
        /// <returns>True, if the typewriter effect is done.</returns>
        public virtual bool UpdateTypewriter(int change, ref float waitTime)
        {
            // This method is just for the inheriting classes.
            return true;
        }

        /// <summary>
        /// Ends the typewriter effect and displays the rest of the content.
        /// </summary>
        public virtual void EndTypewriter()
        {
            // This method is just for the inheriting classes.
        }

        /// <summary>
        /// Finds all wait times of the current content's text.
        /// Is automatically used when setting UI text content.
        /// </summary>
        protected virtual void FindTypewriterWaitTimes()
        {
            typewriterWait = null;
            // Nothing is built when the text contains no wait code, leaving typewriterWait null.
            if (content != null && content.Text.Contains(TextCode.Wait))
            {
                typewriterWait = new Queue<KeyValuePair<int, float>>();
                int index = 0;
                float value = 0;
                string str = "";
                // After a code is removed, index is not advanced, because the next character now
                // sits at that position; a value that fails to parse is skipped by moving past the
                // wait code so it is not found again.
                while (index >= 0 && index < content.text.Length)
                {
                    index = content.Text.IndexOf(TextCode.Wait, index, StringComparison.Ordinal);
                    if (index >= 0 && index < content.text.Length)
                    {
                        str = TextHelper.NextSpecialString(ref content.text, TextCode.Wait, index);

                        if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        {
                            typewriterWait.Enqueue(new KeyValuePair<int, float>(index, value));
                            // The wait code, its value text and the close tag are cut out, so the
                            // stored index is the position of the character that followed the code
                            // in the stripped text.
                            content.text = content.text.Substring(0, index) + content.text.Substring(index + TextCode.Wait.Length + str.Length + TextCode.CloseTag.Length);
                        }
                        else
                        {
                            index += TextCode.Wait.Length;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks if a wait should occur at the given index.
        /// </summary>
        protected virtual bool CheckTypewriterWait(ref int index, ref float waitTime)
        {
            // A wait triggers once the requested reveal count reaches the next wait index; e.g. a
            // wait at 10, 8 characters shown and change 5 give 13, which is pulled back to 10 with
            // waitTime set. Only one wait is taken per call.
            if (typewriterWait != null && typewriterWait.Count > 0 && typewriterWait.Peek().Key <= index)
            {
                var kvp = typewriterWait.Dequeue();
                index = kvp.Key;
                waitTime = kvp.Value;
                if (typewriterWait.Count == 0)
                {
                    // Set to null once drained, the same state as having no waits.
                    typewriterWait = null;
                }
                return true;
            }
            return false;
        }


        /* Pages */

        /// <summary>
        /// The page the content is currently displaying.
        /// </summary>
        public virtual int CurrentPage
        {
            get
            {
                return currentPage;
            }
        }

        /// <summary>
        /// The number of pages the content contains.
        /// </summary>
        public virtual int PageCount
        {
            get
            {
                // Content without page breaks counts as one page.
                return pageText != null ? pageText.Length : 1;
            }
        }

        /// <summary>
        /// Checks if the current page is the last one.
        /// </summary>
        public virtual bool IsLastPage
        {
            get
            {
                return pageText != null ? currentPage == pageText.Length - 1 : true;
            }
        }

        /// <summary>
        /// Changes the currently displayed page.
        /// </summary>
        /// <param name="change">Use -1 to show a previous page. Use 1 or no value to show the next page.</param>
        public virtual void ChangePage(int change)
        {
            if (content != null && pageText != null && pageText.Length > 1)
            {
                // Example: with 3 pages and currentPage 0, change -1 clamps to 0 and change 5
                // clamps to 2. Nothing happens unless there is more than one page.
                currentPage += change;
                if (currentPage < 0)
                {
                    currentPage = 0;
                }
                else if (currentPage >= pageText.Length)
                {
                    currentPage = pageText.Length - 1;
                }
                content.text = pageText[currentPage];
                FindTypewriterWaitTimes();
                ContentUpdated();
                // A null queue makes subclasses show the whole page at once instead of typing it.
                StartTypewriter(null);
                FireChanged();
            }
        }

        /// <summary>
        /// Checks the text content to add page breaks.
        /// </summary>
        public virtual void CheckPages(Queue<UIContentComponent> pageContent)
        {
            pageText = null;
            currentPage = 0;
            if (content != null && content.Text.Contains(TextCode.NextPage))
            {
                // Splitting needs a page queue; without one the breaks are handled by
                // content.Replace and the text is treated as a single page.
                if (pageContent != null)
                {
                    // RemoveEmptyEntries drops empty pages, such as those from a break at the
                    // start or end or two breaks in a row.
                    pageText = content.Text.Split(new string[] { TextCode.NextPage }, StringSplitOptions.RemoveEmptyEntries);
                    if (pageText != null && pageText.Length != 0)
                    {
                        content.text = pageText[currentPage];
                        if (pageText.Length > 1)
                        {
                            // The component is only enqueued when more than one page remains after
                            // the split.
                            pageContent.Enqueue(this);
                        }
                    }
                }
                else
                {
                    // content.Replace is given the break code and an empty string, and pageText
                    // stays null so PageCount reports 1.
                    content.Replace(TextCode.NextPage, "");
                }
            }
        }

        /// <summary>
        /// Enqueues the next page, if this component has pages.
        /// </summary>
        public virtual bool NextPage(Queue<UIContentComponent> typewriterContent)
        {
            if (content != null && pageText != null)
            {
                // Returns true when the page just shown is the last one or there was no further
                // page; e.g. with 3 pages, moving from index 1 to 2 returns true.
                currentPage++;
                if (currentPage < pageText.Length)
                {
                    content.text = pageText[currentPage];
                    FindTypewriterWaitTimes();
                    ContentUpdated();
                    StartTypewriter(typewriterContent);
                    FireChanged();
                    return currentPage == pageText.Length - 1;
                }
                else
                {
                    return true;
                }
            }
            return true;
        }
    }
}
