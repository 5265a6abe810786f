/*
 * Binds one choice input content to a Unity Button, displays it through a content setting, and
 * turns pointer and drag events into selection, acceptance or item drags for the owning box.
 * SetContent wires the content's callbacks so that active-state and value changes refresh this
 * component. OnPointerUp chooses between starting a click drag, accepting, selecting, or only
 * requesting focus. Pointer drags either start a drag through Maki.UI.Drag, tracked by isDragging
 * from OnBeginDrag to OnEndDrag, or are passed on to the input source's scroll rect. Settings are
 * skipped by Unity's serializer and travel through serialize_setting in the serialization
 * callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    [UnityEngine.AddComponentMenu("Makinom/UI/UI Box/Input/UI Button Input (Choice)")]
    public class UIButtonInput : UIInputComponent, ISerializationCallbackReceiver, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Unity does not serialize this field; OnBeforeSerialize writes it into serialize_setting
        /// and OnAfterDeserialize reads it back, so new settings data only persists through those
        /// two methods.
        /// </summary>
        [NonSerialized]
        public Settings settings = new Settings();
        public class Settings : BaseData
        {
            [EditorHelp("Button", "Select the 'Button' component that will be used.\nIf not selected, a 'Button' component will be searched on this game object or its children."), EditorInfo(allowSceneObjects = true)]
            public Button button;

            [EditorSeparator, EditorTitleLabel("Button Content")]
            public UIContentSetting mainContent = new UIContentSetting();
        }
        /// <summary>
        /// Holds the settings data only between serialization and deserialization;
        /// OnAfterDeserialize sets it back to null once the data has been applied.
        /// </summary>
        [SerializeField, HideInInspector]
        protected ComponentDataFile serialize_setting;

        protected UIInputContent content;

        /// <summary>
        /// Fills in the button from this object or its children and locates the main content,
        /// giving a freshly added component usable defaults.
        /// </summary>
        protected virtual void Reset()
        {
            settings.button = GetComponentInChildren<Button>();

            settings.mainContent.FindMainContent(gameObject);
        }
        public override Selectable Selectable { get { return settings.button; } }
        public override UIInputContent Content { get { return content; } }

        // state
        protected bool isDragging = false;

        protected virtual void Awake()
        {
            // Runs the same search as Reset for instances whose button was left unset.
            if (settings.button == null)
            {
                settings.button = GetComponentInChildren<Button>();
            }
            // A button on a child object gets a PointerClickForwarder whose parent is this
            // component; a button on this same object gets none.
            if (settings.button != null && settings.button.gameObject != gameObject)
            {
                settings.button.gameObject.AddComponent<PointerClickForwarder>().parent = this;
            }
        }

        public override void SetContent(UIInputContent content, Queue<UIContentComponent> typewriterContent = null)
        {
            // Detaches the previous content's active-state callback before switching, so that
            // content stops calling into this component.
            if (this.content != null)
            {
                this.content.ActiveStateCallback = null;
            }
            this.content = content;
            if (this.content != null)
            {
                // The index is set and the callbacks are wired before ActiveStateChanged runs
                // once, so the current active state applies at once instead of waiting for the
                // next change.
                SetContentIndex(this.content);
                this.content.ActiveStateCallback = this.ActiveStateChanged;
                this.content.Changed = this.UpdateDisplayedValue;

                ActiveStateChanged();

                settings.mainContent.SetContent(this.content, typewriterContent);
            }
            else
            {
                // With null content, the displayed content is cleared, and the tooltip below is
                // still updated.
                settings.mainContent.ClearContent();
            }

            UpdateTooltip();
        }

        /// <summary>
        /// Installed as content.Changed; it re-applies the index and content without a typewriter
        /// queue.
        /// </summary>
        public virtual void UpdateDisplayedValue()
        {
            if (content != null)
            {
                SetContentIndex(content);
                settings.mainContent.SetContent(content);
            }
        }

        /// <summary>
        /// Invokes the button's onClick listeners and reports acceptance to the input source;
        /// without a button, nothing is invoked and false is returned.
        /// </summary>
        public override bool Accept()
        {
            if (settings.button != null)
            {
                settings.button.onClick.Invoke();
                if (inputSource != null)
                {
                    inputSource.InputAccepted(index);
                }
                return true;
            }
            return false;
        }

        public virtual void Clicked()
        {

        }

        /// <summary>
        /// Records the data as the press and then runs the base class's OnPointerUp, not the
        /// override below, so the click-drag and accept logic of this class is bypassed.
        /// </summary>
        public override void CheckExternalClick(PointerEventData data)
        {
            pointerDownData = data;
            base.OnPointerUp(data);
        }

        /// <summary>
        /// Acts only when a press was recorded and the cursor is still over the input; any other
        /// release just clears the press and resets hold accept.
        /// </summary>
        public override void OnPointerUp(PointerEventData data)
        {
            if (pointerDownData != null && IsCursorOver)
            {
                // Cleared first, so a second release without a new press is ignored.
                pointerDownData = null;

                // A release that ends a drag only resets hold accept, without selecting or
                // accepting.
                if (Maki.UI.Drag.IsDragging || data.dragging)
                {
                    Maki.Control.ResetHoldAccept(true);
                }
                else
                {
                    if (box != null)
                    {
                        // The click-drag path needs content, the box as its own input source, a
                        // positive ClickDragCount, input focus, and either draggable content or
                        // drag sorting the content does not block.
                        if (content != null && box == inputSource && content.ClickDragCount > 0 && box.CheckInputFocus() && ((content.CanDrag && content.IsDragable) || ((box.CanDragSort) && !content.BlockDragSort)))
                        {
                            // For example, with ClickDragCount 2, a double click (clickCount 2)
                            // starts a drag, while a single click (clickCount 1) only selects.
                            if (content.ClickDragCount == data.clickCount)
                            {
                                // The payload is DragContent when it is set, otherwise the content
                                // itself; the flag passed here is true, while OnBeginDrag passes
                                // false.
                                Maki.UI.Drag.StartDrag(new DragInfo(content.DragContent == null ? (object)content : content.DragContent, 
                                    box.Control as IDragOrigin, box, index, content.IsActive, box.BoxSettings.OverrideDragNotification), 
                                    true);
                                if (Maki.UISettings.dragDrop.dragSetSelection)
                                {
                                    inputSource.InputSelected(index);
                                }
                            }
                            else
                            {
                                inputSource.InputSelected(index);
                            }
                        }
                        else if (box.IsOpen && box.IsControlable)
                        {
                            // Without input focus, the click only requests focus.
                            if (box.CheckInputFocus())
                            {
                                box.RequestFocus();
                                // With inputSelectFirst, the input must already be selected before
                                // a click can accept. The click must also pass the accept check
                                // while accepting is allowed, and when hold accept applies the
                                // held time must reach holdAcceptTime. For example, with
                                // holdAcceptTime 0.5 and HoldAcceptTime 0.3, nothing is accepted
                                // and the select check below runs instead.
                                if (
                                    (!box.BoxSettings.Controls.inputSelectFirst || inputSource.IsSelectedInput(index)) && UIExtensions.CheckClickAccept(box.BoxSettings.Controls, data, true) && Maki.Control.CheckAcceptAllowed() &&
                                    (!(box.BoxSettings.Controls.useHoldClickAccept && UseHoldAccept) || (Maki.Control.HoldAcceptTime >= box.BoxSettings.Controls.holdAcceptTime))
                                )
                                {
                                    // While the box is typing, an accept click finishes the
                                    // typewriter instead of accepting the input.
                                    if (box.IsTyping)
                                    {
                                        Play(UIBoxAudioType.Accept);
                                        box.EndTypewriter();
                                    }
                                    else if (IsActive)
                                    {
                                        if (!inputSource.IsSelectedInput(index))
                                        {
                                            inputSource.SelectInput(index);
                                        }
                                        inputSource.InputAccepted(index);
                                    }
                                    else
                                    {
                                        // An inactive input plays the cancel sound but still
                                        // becomes selected.
                                        Play(UIBoxAudioType.Cancel);
                                        inputSource.SelectInput(index);
                                    }
                                }
                                else if (UIExtensions.CheckClickSelect(box.BoxSettings.Controls, data))
                                {
                                    inputSource.InputSelected(index);
                                }
                            }
                            else
                            {
                                box.RequestFocus();
                            }
                        }
                        // Hold accept is reset after every release handled with a box, whichever
                        // branch ran.
                        Maki.Control.ResetHoldAccept(true);
                    }
                }
            }
            else
            {
                pointerDownData = null;
                Maki.Control.ResetHoldAccept(true);
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Requires a recorded press; the conditions mirror the click-drag check, but use the
            // drag check on the press data instead of a click count.
            if (box != null && pointerDownData != null)
            {
                // Like a click drag, the pointer drag also requires content.IsDragable when the
                // content itself can be dragged.
                if (content != null && box == inputSource && UIExtensions.CheckDrag(box.BoxSettings.Controls, pointerDownData) && box.CheckInputFocus() && ( (content.CanDrag && content.IsDragable) || ((box.CanDragSort) && !content.BlockDragSort) ))
                {
                    isDragging = true;
                    Maki.UI.Drag.StartDrag(new DragInfo(content.DragContent == null ? (object)content : content.DragContent, 
                        box.Control as IDragOrigin, box, index, content.IsActive, box.BoxSettings.OverrideDragNotification), 
                        false);
                    if (box != null && Maki.UISettings.dragDrop.dragSetSelection)
                    {
                        inputSource.InputSelected(index);
                    }
                }
                else
                {
                    // forward event to scroll rect
                    var scrollRect = inputSource.GetInputScrollRect();
                    // When no item drag starts, handing the drag to the scroll rect lets a list
                    // scroll even when dragged over one of its buttons.
                    if (scrollRect != null)
                    {
                        scrollRect.OnBeginDrag(eventData);
                    }
                }
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            // Drags without a recorded press are ignored.
            if (pointerDownData != null)
            {
                if (isDragging)
                {
                    Maki.UI.Drag.Dragged();
                }
                else if (inputSource != null)
                {
                    // forward event to scroll rect
                    var scrollRect = inputSource.GetInputScrollRect();
                    if (scrollRect != null)
                    {
                        scrollRect.OnDrag(eventData);
                    }
                }
            }
        }
        /// <summary>
        /// isDragging is reset here, so later drags only end an item drag when one was started.
        /// </summary>
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            // Unlike OnDrag, no recorded press is needed here, so a started item drag is always
            // ended.
            if (isDragging)
            {
                isDragging = false;
                Maki.UI.Drag.EndDrag();
            }
            else if (inputSource != null)
            {
                // forward event to scroll rect
                var scrollRect = inputSource.GetInputScrollRect();
                if (scrollRect != null)
                {
                    scrollRect.OnEndDrag(eventData);
                }
            }
        }

        public override void OnBeforeSerialize()
        {
            base.OnBeforeSerialize();
            // Stores the settings under the key "settings" in a component data file.
            serialize_setting = settings.GetData().GetComponentDataFile("settings");
        }

        public override void OnAfterDeserialize()
        {
            base.OnAfterDeserialize();
            if (serialize_setting != null)
            {
                settings.SetData(serialize_setting.ToDataObject());
                // Cleared after applying so the serialized copy is not kept alongside the live
                // settings.
                serialize_setting = null;
            }
        }
    }
}
