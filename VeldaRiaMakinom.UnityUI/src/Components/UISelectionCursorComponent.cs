/*
 * Places a cursor rect over a selected UI element and keeps it aligned while a scroll view moves.
 * Init must run first: it caches the rect transforms and hooks ScrollChanged to the scroll rect's
 * value changes. SetTarget stores the target, shows or hides the cursor, and positions it at once
 * and again one frame later through a coroutine. FocusChanged and IsFocusVisible apply the
 * show-only-focused setting, and ScrollChanged can also hide the cursor when the target scrolls
 * out of view.
 */
using UnityEngine;
using System.Collections;
using VeldaRia.Makinom.UI;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// This UI component places a selection cursor over the selected UI element.
    /// </summary>
    [AddComponentMenu("Makinom/UI/UI Box/UI Selection Cursor")]
    public class UISelectionCursorComponent : SerializedBehaviour<UISelectionCursorComponent.Settings>
    {

        //Stored components
        protected UIBoxComponent box;
        protected RectTransform target;
        protected RectTransform rectTransform;
        protected RectTransform parentRectTransform;
        protected ScrollRect scrollRect;

        //Data loading
        public virtual void Init(UIBoxComponent box, ScrollRect scrollRect)
        {
            this.box = box;
            rectTransform = GetComponent<RectTransform>();
            // Requires the cursor to have a parent with a RectTransform, since ScrollChanged reads
            // that parent's rect size and pivot.
            parentRectTransform = transform.parent.GetComponent<RectTransform>();
            this.scrollRect = scrollRect;

            if (this.scrollRect != null)
            {
                // The scroll delta passed to ScrollChanged is ignored; each scroll just recomputes
                // position, size and visibility from the current target.
                this.scrollRect.onValueChanged.AddListener(ScrollChanged);
            }
        }



        /// <summary>
        /// Called when the parent box gets (un)focused.
        /// </summary>
        public virtual void FocusChanged(bool focused)
        {
            if (settings.showOnlyFocused)
            {
                if (focused)
                {
                    // On regaining focus the cursor only reappears if a target is set, so an empty
                    // selection stays hidden.
                    gameObject.SetActive(target != null);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// True whenever showOnlyFocused is off; otherwise it needs a linked box that is focused,
        /// so a null box hides the cursor.
        /// </summary>
        protected virtual bool IsFocusVisible => !settings.showOnlyFocused || box != null && box.IsFocused;
        /// <summary>
        /// Sets the selection.
        /// </summary>
        public virtual void SetTarget(RectTransform target)
        {
            this.target = target;
            gameObject.SetActive(this.target != null && IsFocusVisible);
            // The argument is unused by ScrollChanged, so Vector2.zero only fills the signature.
            ScrollChanged(Vector2.zero);
            Maki.StartCoroutine(DelayedScrollChanged());
        }

        //Delayed cursor position update to fix cursor position being 1 frame behind
        protected virtual IEnumerator DelayedScrollChanged()
        {
            yield return null;
            ScrollChanged(Vector2.zero);
        }

        //Position cursor
        protected void ScrollChanged(Vector2 change)
        {
            if (target != null)
            {
                //Calculate position
                Vector2 manchor = (rectTransform.anchorMin + rectTransform.anchorMin) / 2;
                // Target bounds are taken in the parent's space, the same space as the cursor's
                // anchoredPosition.
                Bounds bounds = target.GetBoundsIn(transform.parent);
                // Uses anchorMin as the anchor point. Example with parent pivot (0.5, 0.5), anchor
                // (0.5, 0.5), target bounds min.x -50, width 100, max.y 20, height 40: x = 0 +
                // (-50) + 50 = 0 and y = 0 + 20 - 20 = 0, which is the target's center.
                rectTransform.anchoredPosition = new Vector2(
                    parentRectTransform.rect.width * (parentRectTransform.pivot.x - manchor.x) + bounds.min.x + target.rect.width * manchor.x,
                    -(parentRectTransform.rect.height * (1f - parentRectTransform.pivot.y - (1f - manchor.y)) - bounds.max.y) - target.rect.height * (1f - manchor.y));

                //Calculate size
                Vector2 sizeDelta = rectTransform.sizeDelta;
                // Without this option the cursor keeps its current width; with it, additionalWidth
                // can widen (or, if negative, narrow) it relative to the target.
                if (settings.useTargetWidth)
                {
                    sizeDelta.x = bounds.size.x + settings.additionalWidth;
                }

                if (settings.useTargetHeight)
                {
                    sizeDelta.y = bounds.size.y + settings.additionalHeight;
                }

                rectTransform.sizeDelta = sizeDelta;

                //Check visibility
                if (settings.scrollHide != ScrollHide.None)
                {
                    // Scroll hiding only applies to targets inside a ScrollRect; without one,
                    // visibility is left as SetTarget or FocusChanged set it.
                    if (scrollRect != null)   //In unity scroll rects
                    {
                        bool visible = false;
                        if (ScrollHide.Center == settings.scrollHide)
                        {
                            visible = scrollRect.IsCenterVisible(target);
                        }
                        else if (ScrollHide.Bounds == settings.scrollHide)
                        {
                            visible = scrollRect.IsVisible(target);
                        }
                        else if (ScrollHide.FullBounds == settings.scrollHide)
                        {
                            visible = scrollRect.IsFullyVisible(target);
                        }

                        // Only changes state when the active flag disagrees with visibility, and
                        // even a visible target stays hidden if the focus rule forbids it.
                        if (gameObject.activeInHierarchy != visible)
                        {
                            gameObject.SetActive(visible && IsFocusVisible);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Possible actions of the scroll hide setting.
        /// </summary>
        public enum ScrollHide
        {
            /// <summary>
            /// None never hides, Center checks the target's center, Bounds hides only when no part
            /// is visible, and FullBounds hides unless the whole target is visible.
            /// </summary>
            None,
            Center,
            Bounds,
            FullBounds
        }
        /// <summary>
        /// This component's settings.
        /// </summary>
        public class Settings : BaseData
        {
            [EditorHelp("Scroll Hide", "Select if the selection cursor is hidden when the target isn't visible in a scroll view:\n- None: Doesn't hide the cursor.\n- Center: Hides if the target's center isn't visible.\n- Bounds: Hides if none of the target's bounds are visible.\n- Full Bounds: Hides if the full bounds of the target are not visible.")]
            [EditorLabel("The selection cursor is placed on the selected input using this rect transform's anchors.\nE.g. using middle center anchors will place it (i.e. the cursor's pivot) on the middle center of the selected input's bounds.\nPlease note that stretching anchor settings will be ignored, use the target width/height options instead.")]
            public ScrollHide scrollHide = ScrollHide.Center;
            [EditorHelp("Show Only Focused", "Show the selection cursor only while the parent UI box is focused.")]
            public bool showOnlyFocused = false;
            [EditorHelp("Use Target Width", "Use the target input's width.")]
            [EditorSeparator]
            public bool useTargetWidth = false;
            /// <summary>
            /// Ignored unless useTargetWidth is on.
            /// </summary>
            [EditorHelp("Additional Width", "Adds the defined value to the cursor's width.", "")]
            [EditorIndent]
            [EditorCondition("useTargetWidth", true)]
            [EditorEndCondition]
            public float additionalWidth = 0;
            [EditorHelp("Use Target Height", "Use the target input's height.")]
            [EditorSeparator]
            public bool useTargetHeight = false;
            /// <summary>
            /// Ignored unless useTargetHeight is on.
            /// </summary>
            [EditorHelp("Additional Height", "Adds the defined value to the cursor's height.", "")]
            [EditorIndent]
            [EditorCondition("useTargetHeight", true)]
            [EditorEndCondition]
            public float additionalHeight = 0;
        }
    }
}
