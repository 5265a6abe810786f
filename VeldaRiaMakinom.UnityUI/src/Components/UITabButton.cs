/*
 * A tab variant of the button input whose selection is the box's SelectedTab index rather than
 * input-source selection. Releasing the pointer on an active tab sets SelectedTab, Accept always
 * returns false, and Update keeps the button's selected state in step with SelectedTab every
 * frame. Every drag event goes to the box's tab scroll rect, so tabs never start item drags.
 * Create tries a custom input prefab, then a placed tab for the index, the box's tab prefab, and
 * last the system tab prefab, and CreateFromPrefab reuses a pooled tab before instantiating a new
 * one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	[UnityEngine.AddComponentMenu("Makinom/UI/UI Box/Input/UI Tab Button")]
	public class UITabButton : UIButtonInput
    {
        public override bool IsSelected { get { return box != null && box.SelectedTab == index; } }
        /// <summary>
        /// The setter passes the value on to the content only when it actually changes.
        /// </summary>
        public override bool IsCursorOver
        {
            get
            {
                return isCursorOver;
            }
            protected set
            {
                if (isCursorOver != value)
                {
                    isCursorOver = value;
                    if (Content != null)
                    {
                        Content.IsCursorOver = value;
                    }
                }
            }
        }


        /// <summary>
        /// Under HIDE handling, an inactive tab's game object is deactivated; in every case the
        /// selectable's interactable flag follows the active state.
        /// </summary>
        public override void ActiveStateChanged()
        {
            if (Content != null)
            {
                if (box.BoxSettings.Controls.tabInactiveHandling == (MenuControlInactiveInputHandling.HIDE))
                {
                    gameObject.SetActive(Content.IsActive);
                }
                if (Selectable != null)
                {
                    Selectable.interactable = Content.IsActive;
                }
            }
        }

        /// <summary>
        /// Tabs are never accepted through the generic accept path; selection happens in
        /// OnPointerUp.
        /// </summary>
        public override bool Accept()
        {
            return false;
        }

        /// <summary>
        /// The press is recorded only when the click passes the select check, so other clicks leave
        /// pointerDownData null and the release only resets hold accept.
        /// </summary>
        public override void OnPointerDown(PointerEventData data)
        {
            if (box != null && UIExtensions.CheckClickSelect(box.BoxSettings.Controls, data))
            {
                pointerDownData = data;
            }
        }

        public override void OnPointerUp(PointerEventData data)
        {
            if (pointerDownData != null && IsCursorOver)
            {
                pointerDownData = null;
                // Resetting before the drag check means every handled release clears hold accept,
                // including one that ends a drag.
                Maki.Control.ResetHoldAccept(true);

                if (Maki.UI.Drag.IsDragging || data.dragging)
                {
                    return;
                }
                else
                {
                    // Only boxes whose control implements IUIBoxTab react to tab clicks.
                    if (box != null && box.Control is IUIBoxTab && box.IsOpen && box.IsControlable)
                    {
                        // For example, with tabUnfocusedSelection off, a focusable box that is not
                        // focused only gains focus on the first click, and the second click
                        // selects the tab.
                        if (box.BoxSettings.Controls.tabUnfocusedSelection || !box.IsFocusable || box.IsFocused)
                        {
                            box.RequestFocus();
                            if (IsActive)
                            {
                                Play(UIBoxAudioType.Accept);
                                box.SelectedTab = index;
                            }
                            else
                            {
                                // An inactive tab plays the cancel sound and leaves SelectedTab
                                // unchanged.
                                Play(UIBoxAudioType.Cancel);
                            }
                        }
                        else
                        {
                            box.RequestFocus();
                        }
                    }
                }
            }
            else
            {
                pointerDownData = null;
                Maki.Control.ResetHoldAccept(true);
            }
        }

        public override void OnPointerEnter(PointerEventData data)
        {
            IsCursorOver = true;
            if (Content != null && Content.Tooltip != null)
            {
                Maki.UI.UICursorContent = Content.Tooltip;
            }
        }

        /// <summary>
        /// Calls OnSelect and OnDeselect directly with null event data, forcing the button's
        /// selected state from SelectedTab instead of leaving it to the event system.
        /// </summary>
        protected override void Update()
        {
            if (settings.button != null && box != null)
            {
                if (box.SelectedTab == index)
                {
                    if (!Selectable.IsSelected())
                    {
                        Selectable.OnSelect(null);
                    }
                }
                else if (Selectable.IsSelected())
                {
                    settings.button.OnDeselect(null);
                }
            }
        }

        /// <summary>
        /// Replaces the base drag handling, so isDragging is never set for tabs.
        /// </summary>
        public override void OnBeginDrag(PointerEventData eventData)
        {
            if (box != null && box.settings.tabSettings.scrollRect != null)
            {
                box.settings.tabSettings.scrollRect.OnBeginDrag(eventData);
            }
        }

        public override void OnDrag(PointerEventData eventData)
        {
            if (box != null && box.settings.tabSettings.scrollRect != null)
            {
                box.settings.tabSettings.scrollRect.OnDrag(eventData);
            }
        }
        public override void OnEndDrag(PointerEventData eventData)
        {
            if (box != null && box.settings.tabSettings.scrollRect != null)
            {
                box.settings.tabSettings.scrollRect.OnEndDrag(eventData);
            }
        }

        /// <summary>
        /// Returns the first tab found in the fallback order, or null when no source yields a
        /// UITabButton. A placed tab is returned as it is, without pooling and without setting
        /// Prefab. For example, with three placed tabs and index 3, the placed tabs are skipped and
        /// the box's tab prefab is tried next.
        /// </summary>
        public static UITabButton Create(UIButtonInputContent content, UIBoxComponent box, int index)
        {
            UITabButton instance = null;

            if (content.HasCustomInput)
            {
                if (content.CustomInput is UnityUICustomInputSettings unitySettings)
                {
                    // When the custom prefab yields no UITabButton, the search falls through to
                    // the placed tabs.
                    instance = CreateFromPrefab(box, unitySettings.prefab.StoredAsset);
                    if (instance != null)
                    {
                        return instance;
                    }
                }
            }

            if (instance == null)
            {
                if (index < box.settings.tabSettings.placedTabs.Length && box.settings.tabSettings.placedTabs[index].button != null)
                {
                    return box.settings.tabSettings.placedTabs[index].button;
                }
            }

            if (instance == null && box.settings.tabSettings.buttonPrefab != null)
            {
                instance = CreateFromPrefab(box, box.settings.tabSettings.buttonPrefab);
                if (instance != null)
                {
                    return instance;
                }
            }

            if (instance == null && UnityUISystem.Handler.System.prefabs.tabButtonPrefab != null )
            {
                instance = CreateFromPrefab(box, UnityUISystem.Handler.System.prefabs.tabButtonPrefab);
                if (instance != null)
                {
                    return instance;
                }
            }

            return instance;
        }

        /// <summary>
        /// Tries the box's pool first, then instantiates under tabParent, or under the box itself
        /// when tabParent is unset. An instance without a UITabButton is destroyed and null is
        /// returned; otherwise the source prefab is recorded on the instance.
        /// </summary>
        protected static UITabButton CreateFromPrefab(UIBoxComponent box, GameObject prefab)
        {
            UITabButton instance = null;
            if (instance == null)
            {
                instance = box.GetTabFromPool(prefab);
            }
            if (instance == null)
            {
                var inst = UnityWrapper.Instantiate(prefab,
                    box.settings.tabSettings.tabParent != null ? box.settings.tabSettings.tabParent.transform : box.transform
                    );
                instance = inst.GetComponentInChildren<UITabButton>();
                if (instance == null)
                {
                    Object.Destroy(inst);
                }
            }
            if (instance != null)
            {
                instance.Prefab = prefab;
            }
            return instance;
        }
    }
}
