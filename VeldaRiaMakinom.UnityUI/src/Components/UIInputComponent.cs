/*
 * Provides the abstract base for selectable input elements inside a UI box, a factory that builds
 * them from input content, and an ok/cancel button component. An input is bound to its box, its
 * input source and its index through Init, and most selection, focus and hold-accept logic depends
 * on those three values. Pointer events, the per-frame Update and the input source's selection
 * state together drive selection, box focus and timed hold-accept. The factory tries the content's
 * custom prefab, then a placed input, then the box's prefab, then the system default prefab. Both
 * components share the global cursor tooltip slot in Maki.UI.UICursorContent and only clear it
 * when it still holds their own tooltip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using VeldaRia.Makinom;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Subclasses supply the Unity Selectable and the content being displayed; this base turns
	/// pointer events and input-source selection into cursor-over, selection, focus and hold-accept
	/// behaviour.
	/// </summary>
	public abstract class UIInputComponent : MonoBehaviour, ISerializationCallbackReceiver, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
	{
		/// <summary>
		/// Unity does not serialize this object directly; it is written to and read back from
		/// serialize_baseSettings in the serialization callbacks.
		/// </summary>
		[System.NonSerialized]
		public BaseSettings baseSettings = new BaseSettings();

		/// <summary>
		/// Only holds data during serialization; OnAfterDeserialize loads it into baseSettings and
		/// then sets it to null.
		/// </summary>
		[SerializeField, HideInInspector]
		protected ComponentDataFile serialize_baseSettings;

		protected UIBoxComponent box;
		protected IUIInputSource inputSource;
		/// <summary>
		/// Stays -1 until Init; every selection query to inputSource uses this index.
		/// </summary>
		protected int index = -1;
		protected RectTransform rectTransform;
		protected GameObject prefab;

		protected bool isCursorOver = false;
		/// <summary>
		/// Set when a click-select press lands on this input and cleared on release; while set,
		/// PointerDownUpdate advances the hold-accept timer.
		/// </summary>
		protected PointerEventData pointerDownData;

		protected Notify selectionChangedHandler;

		public abstract Selectable Selectable { get; }

		public abstract UIInputContent Content { get; }

		public abstract void SetContent(UIInputContent content, Queue<UIContentComponent> typewriterContent = null);

		/// <summary>
		/// Wraps the handler field in explicit accessors so subclasses can override subscription
		/// while FireSelectionChanged still uses the same field.
		/// </summary>
		public virtual event Notify SelectionChanged
		{
			add { selectionChangedHandler += value; }
			remove { selectionChangedHandler -= value; }
		}

		public virtual void FireSelectionChanged()
		{
			if (selectionChangedHandler != null)
				selectionChangedHandler();
		}

		public virtual Transform Transform { get { return transform; } }

		public virtual RectTransform RectTransform { get { return rectTransform; } }

		public virtual GameObject GameObject { get { return gameObject; } }

		public virtual GameObject Prefab
        {
            get
            {
                return prefab;
            }
            set
            {
                prefab = value;
            }
        }

        /// <summary>
        /// The content's override wins unless it is Default, otherwise the box setting applies, and
        /// false is returned without a box; e.g. content Yes with box false gives true, while
        /// content Default with box true gives true.
        /// </summary>
        public virtual bool UseHoldAccept
        {
            get
            {
                if (Content != null && Content.UseHoldAccept != ToggleSettingOverride.Default)
                    return ToggleSettingOverride.Yes == Content.UseHoldAccept;

                return box != null ? box.BoxSettings.useHoldAccept : false;
            }
        }

        /// <summary>
        /// Returns null unless this input uses its own schematics.
        /// </summary>
        public virtual UIBoxInputSchematics InputSchematics
		{
			get
			{
				return baseSettings.ownInputSchematics ? baseSettings.inputSchematics : null;
			}
		}

		public virtual UIText Description { get { return Content != null ? Content.Description : null; } }

		public virtual bool IsActive { get { return Content != null ? Content.IsActive : false; } }

		public virtual bool IsHidden { get { return Content != null ? Content.IsHidden : false; } }

		public virtual UIPortrait Portrait { get { return Content != null ? Content.Portrait : null; } }

        /// <summary>
        /// The setter only acts when the value actually changes, so repeated enter or exit events
        /// do not notify twice; the box control is only notified when the box itself is the input
        /// source and its control implements the cursor-over interface.
        /// </summary>
        public virtual bool IsCursorOver
		{
			get { return isCursorOver; }
			protected set
			{
				if (isCursorOver != value)
				{
					isCursorOver = value;

					if (Content != null)
						Content.IsCursorOver = value;

					if (box != null && box == inputSource && box.Control is IUIBoxInputCursorOver)
					{
						if (isCursorOver)
							((IUIBoxInputCursorOver)box.Control).InputCursorEnter(box, index);
						else
							((IUIBoxInputCursorOver)box.Control).InputCursorExit(box, index);
					}
				}
			}
		}

		public virtual bool IsSelected { get { return inputSource != null && inputSource.IsSelectedInput(index); } }

		public virtual bool IsFocusedAndSelected { get { return box != null && box.IsFocused && IsSelected; } }

		/// <summary>
		/// Must run before selection, focus or hold-accept members are used, since they read box,
		/// inputSource and index; it also caches the RectTransform returned by RectTransform.
		/// </summary>
		public virtual void Init(UIBoxComponent box, IUIInputSource inputSource, int index)
		{
			this.box = box;
			this.inputSource = inputSource;
			this.index = index;

			this.rectTransform = GetComponent<RectTransform>();
		}

		/// <summary>
		/// When the input source hides inactive inputs, an inactive input is hidden; otherwise it
		/// stays visible but the Selectable becomes non-interactable. For example, inactive and not
		/// hidden gives disabled when hiding applies, and shown but not clickable when it does not.
		/// </summary>
		public virtual void ActiveStateChanged()
		{
			if (Content != null)
			{
                if (inputSource != null && inputSource.IsHideInactiveInputs())
                {
					gameObject.SetActive(Content.IsActive && !Content.IsHidden);
                }
                else
                {
					gameObject.SetActive(!Content.IsHidden);
				}

				if (Selectable != null)
					Selectable.interactable = Content.IsActive;
			}
		}

		/// <summary>
		/// With index 2 and replacement enabled, "&lt;inputindex&gt;" becomes "2" and
		/// "&lt;inputindex1&gt;" becomes "3".
		/// </summary>
		protected virtual void SetContentIndex(UIInputContent content)
		{
			if (baseSettings.replaceInputIndex && content != null)
			{
				content.Replace("<inputindex>", index.ToString());
				content.Replace("<inputindex1>", (index + 1).ToString());
			}
		}

		/// <summary>
		/// Skips the call while the EventSystem is already processing a selection, because
		/// SetSelectedGameObject refuses to be re-entered during one.
		/// </summary>
		public virtual void Selected()
		{
			if (Selectable != null && EventSystem.current != null && !EventSystem.current.alreadySelecting)
			{
				EventSystem.current.SetSelectedGameObject(Selectable.gameObject);
			}
		}

		/// <summary>
		/// Accept, Cancel and CheckInput do nothing here and report false, meaning the input was
		/// not handled; subclasses override them.
		/// </summary>
		public virtual bool Accept()
		{
			return false;
		}

		public virtual bool Cancel()
		{
			return false;
		}

		public virtual bool CheckInput(Vector3 direction, bool timeoutPassed)
		{
			return false;
		}

		/// <summary>
		/// Each frame, the Selectable's visual selected state is kept in line with the input
		/// source's selection, using null event data since no real event triggered it. Hold-accept
		/// is advanced first.
		/// </summary>
		protected virtual void Update()
        {
			PointerDownUpdate();

			if (Selectable != null && inputSource != null)
            {
                if (inputSource.IsSelectedInput(index))
                {
                    if (!Selectable.IsSelected())
                    {
                        Selectable.OnSelect(null);
                    }
                }
                else
                {
                    if (Selectable.IsSelected())
                    {
                        Selectable.OnDeselect(null);
                    }
                }
			}
		}

		/// <summary>
		/// Own audio takes precedence, then the box's audio; without either, nothing plays.
		/// </summary>
		public virtual void Play(UIBoxAudioType type)
		{
			if (baseSettings.ownAudio)
			{
				baseSettings.audio.Play(type);
			}
			else if (box != null)
			{
				box.BoxSettings.Audio.Play(type);
			}
		}

		/// <summary>
		/// The press is only recorded if the box's controls accept it as a click-select.
		/// Hold-accept starts only when every condition holds, including prior selection if
		/// inputSelectFirst is set; it selects the input if needed and starts the timer with zero
		/// elapsed time.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData data)
        {
			if (box != null && box.BoxSettings.Controls.CheckClickSelect(data))
            {
				pointerDownData = data;

				if (box.BoxSettings.Controls.useHoldClickAccept &&
					IsActive && UseHoldAccept && 
					Maki.Control.CheckAcceptAllowed() && box.CheckInputFocus() && box.BoxSettings.Controls.CheckClickAccept(data, false) &&
					(!box.BoxSettings.Controls.inputSelectFirst || inputSource.IsSelectedInput(index)))
				{
					if (!inputSource.IsSelectedInput(index))
                    {
						inputSource.InputSelected(index);
                    }

					Maki.Control.HoldAccept(box.BoxSettings.Controls.holdAcceptTime, 0f, true);
				}
			}
		}

		/// <summary>
		/// A release only counts if a press was recorded and the cursor is still over this input;
		/// any other release just clears the press and the hold timer. Drags end it early after the
		/// reset, and focus is requested either way, but selection only happens when the box
		/// already had input focus.
		/// </summary>
		public virtual void OnPointerUp(PointerEventData data)
        {
            if (pointerDownData!= null && IsCursorOver)
            {
                pointerDownData = null;

                Maki.Control.ResetHoldAccept(true);

                if (Maki.UI.Drag.IsDragging || data.dragging)
                {
                    return;
                }

                if (box != null && box.IsOpen && box.IsControlable)
                {
                    if (box.CheckInputFocus())
                    {
                        box.RequestFocus();

                        if (!inputSource.IsSelectedInput(index) && box.BoxSettings.Controls.CheckClickSelect(data))
						{
							inputSource.InputSelected(index);
						}
					}
                    else
                    {
						box.RequestFocus();
					}
                }
			}
            else
            {
				pointerDownData = null;

				Maki.Control.ResetHoldAccept(true);
			}
        }

		/// <summary>
		/// Runs from Update while a press is recorded and HoldAcceptTime is not negative. Dragging
		/// cancels the hold; when HoldAccept reports completion, a release is synthesized with the
		/// current unscaled time as its click time.
		/// </summary>
		public virtual void PointerDownUpdate()
		{
			if (pointerDownData != null && Maki.Control.HoldAcceptTime >= 0f)
            {
				if (pointerDownData.dragging)
				{
					Maki.Control.ResetHoldAccept(true);
				}
                else if (IsCursorOver && box != null && box.BoxSettings.Controls.useHoldClickAccept && UseHoldAccept)
                {
					if (Maki.Control.HoldAccept(box.BoxSettings.Controls.holdAcceptTime, Time.unscaledDeltaTime, true))
                    {
						pointerDownData.clickTime = Time.unscaledTime;
						OnPointerUp(pointerDownData);
					}
				}
			}
		}

		/// <summary>
		/// Treats an external click as a full press and release; OnPointerUp still requires the
		/// cursor to be over this input.
		/// </summary>
		public virtual void CheckExternalClick(PointerEventData data)
        {
			pointerDownData = data;

			OnPointerUp(data);
        }

		/// <summary>
		/// Only touches the tooltip slot while the cursor is over this input, clearing it when the
		/// content has no tooltip.
		/// </summary>
		public virtual void UpdateTooltip()
		{
			if (IsCursorOver)
			{
				if (Content != null && Content.Tooltip != null)
				{
					Maki.UI.UICursorContent = Content.Tooltip;
				}
				else
				{
					Maki.UI.UICursorContent = null;
				}
			}
		}

		/// <summary>
		/// Hovering selects the input only if hover selection is enabled globally and not blocked
		/// by the box, the box is open and controllable, the cursor lock check passes, and the box
		/// is focused or unfocused hover selection is allowed and focus is not blocked.
		/// </summary>
		public virtual void OnPointerEnter(PointerEventData data)
		{
			IsCursorOver = true;

			if (box != null && Maki.UIBoxes.inputCursorOverSelection && !box.BoxSettings.blockCursorOverSelection &&
				(box.IsOpen) && box.IsControlable && (!Maki.UIBoxes.inputCursorOverUnlocked || Cursor.lockState != CursorLockMode.Locked) && 
				(box.IsFocused || (Maki.UIBoxes.inputCursorOverUnfocused && !Maki.UI.FocusBlocked)))
            {
				inputSource.InputSelected(index);
			}

			if (Content != null && Content.Tooltip != null)
			{
				Maki.UI.UICursorContent = Content.Tooltip;
			}
		}

		/// <summary>
		/// Moving onto one of this input's own children is not treated as leaving, so hovering
		/// child graphics keeps the cursor-over state and the tooltip.
		/// </summary>
		public virtual void OnPointerExit(PointerEventData eventData)
		{
			if (eventData.pointerCurrentRaycast.gameObject == null || 
				!eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform))
            {
				IsCursorOver = false;

				if (Content != null && Content.Tooltip != null && Maki.UI.UICursorContent == Content.Tooltip)
				{
					Maki.UI.UICursorContent = null;
				}
			}
		}

		/// <summary>
		/// Disabling ends cursor-over, which also notifies content and box, and only clears the
		/// tooltip if it is still this input's.
		/// </summary>
		protected virtual void OnDisable()
		{
			IsCursorOver = false;

			if (Content != null && Content.Tooltip != null && Maki.UI.UICursorContent == Content.Tooltip)
			{
				Maki.UI.UICursorContent = null;
			}
		}

        /// <summary>
        /// Chooses the component type and prefabs from the content's runtime type; unmatched
        /// content types yield null.
        /// </summary>
        public static UIInputComponent Create(UIInputContent content, UIBoxComponent box, int index, UIBoxInputSettings.PlacedInput[] placedInputs, Transform parent, bool fromPool)
        {
			if (content is UIButtonInputContent)
            {
				return Create<UIButtonInput>(content, box, index, placedInputs, parent, fromPool, box.settings.inputSettings.buttonPrefab, UnityUISystem.Handler.System.prefabs.buttonPrefab.StoredAsset);
			}
            else if (content is UIBoolInputContent)
            {
				return Create<UIBoolInputComponent>(content, box, index, placedInputs, parent, fromPool, box.settings.inputSettings.boolInputPrefab, UnityUISystem.Handler.System.prefabs.boolInputPrefab.StoredAsset);
			}
            else if (content is UIStringInputContent)
            {
				return Create<UIStringInputComponent>(content, box, index, placedInputs, parent, fromPool, box.settings.inputSettings.stringInputPrefab, UnityUISystem.Handler.System.prefabs.stringInputPrefab.StoredAsset);
			}
            else if (content is UIIntInputContent)
            {
				return Create<UIIntInputComponent>(content, box, index, placedInputs, parent, fromPool, box.settings.inputSettings.intInputPrefab, UnityUISystem.Handler.System.prefabs.intInputPrefab.StoredAsset);
			}
            else if (content is UIFloatInputContent)
            {
				return Create<UIFloatInputComponent>(content, box, index, placedInputs, parent, fromPool, box.settings.inputSettings.floatInputPrefab, UnityUISystem.Handler.System.prefabs.floatInputPrefab.StoredAsset);
			}
            else if (content is UIDropdownInputContent)
            {
				return Create<UIDropdownInputComponent>(content, box, index, placedInputs, parent, fromPool, box.settings.inputSettings.dropdownInputPrefab, UnityUISystem.Handler.System.prefabs.dropdownInputPrefab.StoredAsset);
			}

			return null;
		}

        /// <summary>
        /// Fallback order is the custom input prefab, then an existing placed input of type T at
        /// this index (returned without instantiating or setting Prefab), then the box's prefab,
        /// then the system default. Null results if every step fails.
        /// </summary>
        protected static UIInputComponent Create<T>(UIInputContent content, UIBoxComponent box, int index, UIBoxInputSettings.PlacedInput[] placedInputs, Transform parent, bool fromPool, GameObject prefab, GameObject defaultPrefab) where T : UIInputComponent
        {
			UIInputComponent input = null;

            if (content.HasCustomInput)
            {
				var custom = content.CustomInput as UnityUICustomInputSettings;

				if (custom != null)
                {
					input = CreateFromPrefab<T>(box, custom.prefab.StoredAsset, parent, fromPool);

                    if (input != null)
                        return input;
                }
            }

            if (input == null)
            {
                // Indexes outside the placed inputs array, empty slots and slots of another
                // component type are all skipped.
                if (placedInputs != null && index < placedInputs.Length && placedInputs[index].input != null && placedInputs[index].input is T)
                {
					return placedInputs[index].input;
                }
            }

			if (input == null && prefab != null)
			{
				input = CreateFromPrefab<T>(box, prefab, parent, fromPool);

				if (input != null)
					return input;
			}

			if (input == null && defaultPrefab != null)
			{
				input = CreateFromPrefab<T>(box, defaultPrefab, parent, fromPool);

				if (input != null)
					return input;
			}

			return input;
		}

        /// <summary>
        /// When fromPool is set, a pooled instance for this prefab is tried first. Otherwise the
        /// prefab is instantiated under parent, or the box's transform if parent is null, and the
        /// instance is destroyed again if it has no T component. Any result records the prefab it
        /// came from.
        /// </summary>
        protected static UIInputComponent CreateFromPrefab<T>(UIBoxComponent box, GameObject prefab, Transform parent, bool fromPool) where T : UIInputComponent
        {
			UIInputComponent input = null;

            if (input == null & fromPool)
            {
				input = box.GetFromPool(prefab);
            }

            if (input == null)
			{
				GameObject gameObject = UnityWrapper.Instantiate(prefab, (parent != null ? parent : box.transform));
				input = gameObject.GetComponentInChildren<T>() as UIInputComponent;

                if (input == null)
                {
					Destroy(gameObject);
				}
			}

            if (input != null)
                input.Prefab = prefab;

			return input;
		}

		/// <summary>
		/// Converts baseSettings into a data file Unity can serialize.
		/// </summary>
		public virtual void OnBeforeSerialize()
        {
			serialize_baseSettings = baseSettings.GetData().GetComponentDataFile("baseSettings", false);
        }

        public virtual void OnAfterDeserialize()
        {
            if (serialize_baseSettings != null)
            {
				baseSettings.SetData(serialize_baseSettings.ToDataObject());
				serialize_baseSettings = null;
			}
        }

        /// <summary>
        /// Per-input overrides for index text codes, input schematics and audio; the
        /// inputSchematics and audio fields only apply when their own flag is on.
        /// </summary>
        public class BaseSettings : BaseData
		{
			[EditorHelp("Replace Input Index", "This input replaces input index text codes in it's content:\n<inputindex> is replaced with the input's index (0 is first index).\n<inputindex1> is replaced with the input's index + 1 (1 is first index).")]
			public bool replaceInputIndex = false;


			[EditorHelp("Own Input Schematics", "Override the UI box's schematics for this input.")]
			[EditorFoldout("Input Schematics", "Optionally override the UI box's schematics for this input.", initialState = false)]
			public bool ownInputSchematics = false;

			[EditorEndFoldout()]
			[EditorCondition("ownInputSchematics", true)]
			[EditorEndCondition()]
			[EditorAutoInit()]
			public UIBoxInputSchematics inputSchematics;

			[EditorHelp("Own Audio", "Overrides the UI box's and default audio clips for this input.\nIf disabled, the UI box's or default clips will be used.")]
			[EditorFoldout("Audio Settings", "Optionally override the UI box's or default audio clips for this input.", "", initialState = false)]
			public bool ownAudio = false;

			[EditorSeparator()]
			[EditorEndFoldout()]
			[EditorCondition("ownAudio", true)]
			[EditorEndCondition()]
			[EditorAutoInit()]
			public MenuAudioClips audio;
		}
	}

	/// <summary>
	/// Empty abstract types that let the factory request integer and string input components by
	/// type.
	/// </summary>
	public abstract class UIIntInputComponent : UIInputComponent
    {
	}

    public abstract class UIStringInputComponent : UIInputComponent
    {
    }

    /// <summary>
    /// Ok/cancel button whose visibility depends on the box's interactable, visible, has-inputs and
    /// typing state, and which shares the cursor tooltip slot with inputs.
    /// </summary>
    [AddComponentMenu("Makinom/UI/UI Box/Input/UI Button (Ok, Cancel)")]
	public class UIButton : SerializedBehaviour<UIButton.Settings>, IPointerEnterHandler, IPointerExitHandler
	{
		protected UIInputContent content;

		protected bool isCursorOver = false;

        /// <summary>
        /// Runs when the component is added or reset in the editor, filling in the child Button and
        /// main content.
        /// </summary>
        protected virtual void Reset()
        {
			settings.button = GetComponentInChildren<Button>();
			settings.mainContent.FindMainContent(gameObject);
        }

        protected virtual void Awake()
        {
            if (settings.button == null)
            {
				settings.button = GetComponentInChildren<Button>();
			}
        }

        /// <summary>
        /// Removes the active-state callback from the previous content before replacing it, then
        /// fills or clears the displayed content and refreshes the tooltip.
        /// </summary>
        public virtual void SetContent(UIInputContent content)
		{
			if (this.content != null)
			{
				this.content.ActiveStateCallback = null;
			}

			this.content = content;

			if (this.content != null)
			{
				settings.mainContent.SetContent(this.content, null, null);
			}
			else
			{
				settings.mainContent.ClearContent();
			}

			UpdateTooltip();
		}

		public virtual bool IsActive
        {
			get
            {
				if (content != null)
					return content.IsActive;

				return false;
			}
        }

		public virtual bool IsCursorOver { get { return isCursorOver; } }

		/// <summary>
		/// The given listener is removed for the duration of the invoke so every other click
		/// listener runs without it, then added back.
		/// </summary>
		public virtual void InvokeOnClick(UnityAction listener)
		{
			if (settings.button != null)
            {
				if (listener == null)
                {
					settings.button.onClick.Invoke();
				}
                else
                {
					settings.button.onClick.RemoveListener(listener);
					settings.button.onClick.Invoke();
					settings.button.onClick.AddListener(listener);
				}
			}
		}

		/// <summary>
		/// Flipping interactable before assigning the target makes the final assignment always a
		/// change, so the Button refreshes its transition state even when the value is unchanged.
		/// </summary>
		public virtual void UpdateState(bool isInteractable, bool isVisible, bool hasInputs, bool isTyping)
		{
			if (settings.button != null)
            {
				settings.button.interactable = !settings.button.interactable;
				settings.button.interactable = isInteractable;
			}

			// The button shows only if visible and not hidden by any enabled rule; e.g. with
			// hiddenByInputs on, a visible interactable button disappears while the box shows
			// inputs.
			gameObject.SetActive(isVisible && (!settings.hiddenByInactive || isInteractable) && (!settings.hiddenByInputs || !hasInputs) && (!settings.hiddenByTyping || !isTyping));
		}

		/// <summary>
		/// Same rule as UpdateState, but interactable and the active state are only written when
		/// they differ, avoiding needless refreshes.
		/// </summary>
		public virtual void CheckUpdateState(bool isInteractable, bool isVisible, bool hasInputs, bool isTyping)
		{
			if (settings.button != null)
			{
				if (settings.button.interactable != isInteractable)
				{
					settings.button.interactable = isInteractable;
				}
			}

			bool isActive = isVisible && (!settings.hiddenByInactive || isInteractable) && (!settings.hiddenByInputs || !hasInputs) && (!settings.hiddenByTyping || !isTyping);

			if (gameObject.activeSelf != isActive)
			{
				gameObject.SetActive(isActive);
			}
		}

		public virtual void UpdateTooltip()
		{
			if (isCursorOver)
			{
				if (content != null && content.Tooltip != null)
				{
					Maki.UI.UICursorContent = content.Tooltip;
				}
				else
				{
					Maki.UI.UICursorContent = null;
				}
			}
		}

		public virtual void OnPointerEnter(PointerEventData data)
        {
			isCursorOver = true;


			if (content != null && content.Tooltip != null)
            {
				Maki.UI.UICursorContent = content.Tooltip;
			}
		}

		/// <summary>
		/// Cursor-over always ends here, but the tooltip is only cleared when it is still this
		/// button's and the pointer moved outside the button's own hierarchy.
		/// </summary>
		public virtual void OnPointerExit(PointerEventData eventData)
        {
			if (isCursorOver)
            {
				isCursorOver = false;

				if (content != null && content.Tooltip != null && Maki.UI.UICursorContent == content.Tooltip)
				{
					if (eventData.pointerCurrentRaycast.gameObject == null ||
						!eventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform))
                    {
						Maki.UI.UICursorContent = null;
					}
				}
			}
		}

		protected virtual void OnDisable()
        {
			isCursorOver = false;

			if (content != null && content.Tooltip != null && Maki.UI.UICursorContent == content.Tooltip)
			{
				Maki.UI.UICursorContent = null;
			}
		}

		public class Settings : BaseData
		{
			[EditorHelp("Button", "Select the 'Button' component that will be used.\nIf not selected, a 'Button' component will be searched on this game object or its children.")]
			[EditorInfo(allowSceneObjects = true)]
			public Button button;

			[EditorHelp("Hidden By Inactive", "This button is hidden if the button's state is inactive (e.g. ok/cancel being blocked).")]
			public bool hiddenByInactive = true;

			[EditorHelp("Hidden By Inputs", "This button is hidden if the parent UI box displays inputs (e.g. choice buttons, value inputs, text fields, etc.).")]
			public bool hiddenByInputs = true;

			[EditorHelp("Hidden By Typing", "This button is hidden while the parent UI box is typing text.")]
			public bool hiddenByTyping = true;

			[EditorSeparator()]
			[EditorTitleLabel("Button Content")]
			public UIContentSetting mainContent = new UIContentSetting();
		}
	}
}
