/*
 * Extends UIContentComponent to write the content's text into a TextMeshProUGUI and to run the
 * typewriter effect by revealing characters. The base SetContent calls ContentUpdated, which sets
 * the text, then StartTypewriter, which hides all characters and enqueues this component in the
 * given typewriter queue. UpdateTypewriter reveals more characters, stopping at wait points, and
 * returns true once everything is visible; EndTypewriter shows the rest at once. With
 * typewriterAdjustSize the text string itself grows with the revealed characters so the layout
 * size follows; otherwise the full text is laid out and only maxVisibleCharacters changes.
 */
using VeldaRia.Makinom.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Unity UI content component for when using TextMesh Pro.
    /// </summary>
    [AddComponentMenu("Makinom/UI/Content/UI Content (TextMesh Pro)")]
    public class TMP_UIContentComponent : UIContentComponent
    {
        [Space(10)]
        [Tooltip("Select the 'TextMesh Pro UGUI' component used to display the content's text.")]
        public TextMeshProUGUI text;
        [Tooltip("Disable the 'TextMesh Pro UGUI' component's game object if no text is displayed.")]
        public bool textDisableIfEmpty = false;

        [Tooltip("Using typewriter will set the actual text instead of the visible characters.\nThis adjusts the size of the displayed text, otherwise the size of the full text is used from the start.\nPlease note that this can impact performance and should only be used if your content's size adjusts.")]
        public bool typewriterAdjustSize = false;

        protected override void Reset()
        {
            base.Reset();

            if (text == null)
            {
                text = this.GetComponentOnlyInChildren<TextMeshProUGUI>();
            }
        }

        public override void ContentUpdated()
        {
            base.ContentUpdated();

            // With no content the text is emptied and, if textDisableIfEmpty is set, its game
            // object is hidden.
            if (content == null)
            {
                if (text != null)
                {
                    text.text = "";
                    if (textDisableIfEmpty)
                    {
                        text.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                if (text != null)
                {
                    text.text = content.Text;
                    if (textDisableIfEmpty)
                    {
                        // An empty string hides the text object; any other text shows it again.
                        text.gameObject.SetActive(content.Text != "");
                    }
                }
            }
        }

        public override void StartTypewriter(Queue<UIContentComponent> typewriterContent)
        {
            // Nothing is queued when there is no text to reveal.
            if (text != null && content != null && !string.IsNullOrEmpty(content.Text))
            {
                if (allowTypewriter && typewriterContent != null)
                {
                    if (typewriterAdjustSize)
                    {
                        // A single space stands in so the layout starts small; UpdateTypewriter
                        // then replaces it with a growing prefix of the full text.
                        text.text = " ";
                    }
                    text.maxVisibleCharacters = 0;
                    typewriterContent.Enqueue(this);
                }
                else
                {
                    // Without a typewriter, every character is made visible, overriding any limit
                    // a previous typewriter run left behind.
                    text.maxVisibleCharacters = text.text.Length;
                }
            }
        }

        public override bool UpdateTypewriter(int change, ref float waitTime)
        {
            if (allowTypewriter && text != null)
            {
                // change is how many more characters to reveal; CheckTypewriterWait may pull
                // newMax back to a wait position and set waitTime.
                int newMax = text.maxVisibleCharacters + change;
                CheckTypewriterWait(ref newMax, ref waitTime);

                if (typewriterAdjustSize)
                {
                    string fullText = content.Text;
                    // Example: full text "Hello" and newMax 3 gives "Hel"; newMax 7 is clamped by
                    // Mathf.Min to "Hello" and the method returns true.
                    text.text = fullText.Substring(0, Mathf.Min(fullText.Length, newMax));
                    text.maxVisibleCharacters = newMax;
                    return newMax >= fullText.Length;
                }
                else
                {
                    text.maxVisibleCharacters = newMax;
                    // Done is measured against TMP's characterCount from the last text layout
                    // rather than the string length.
                    return text.maxVisibleCharacters >= text.textInfo.characterCount;
                }
            }
            return false;
        }

        public override void EndTypewriter()
        {
            if (allowTypewriter && text != null)
            {
                if (typewriterAdjustSize)
                {
                    // Restores the full text, since in this mode the string held only the revealed
                    // prefix.
                    text.text = content.Text;
                    text.maxVisibleCharacters = text.text.Length;
                }
                else
                {
                    text.maxVisibleCharacters = text.textInfo.characterCount;
                }
                // Drops any wait points that were not reached so they cannot apply later.
                typewriterWait = null;
            }
        }
    }
}
