using VeldaRia.Makinom.UI;

using System;
using System.Collections;
using System.Collections.Generic;


namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Represents a UI box that can display content and receive inputs from the player.<br/>
	/// - Use <see cref="Settings.contentScrollRect"/> for displaying content within a scroll area.<br/>
	/// - Open/close boxes using <see cref="Open()"/> and <see cref="Close()"/>.
	/// </summary>
	[UnityEngine.AddComponentMenu("Makinom/UI/UI Box/UI Box")]
	public class UIBoxComponent : UnityEngine.EventSystems.UIBehaviour, IUIBox, IUIBase, IColorFadeable, IUIAnimation, IUIInputSource, UnityEngine.ISerializationCallbackReceiver
	{
		#region [[ VARIABLES ]]
		///<summary>Serialized data of the box's settings.</summary>
		[UnityEngine.SerializeField]
		[UnityEngine.HideInInspector]
		private ComponentDataFile serialize_setting;
		///<summary>The component settings of this UI box.</summary>
		[System.NonSerialized]
		public Settings settings = new Settings();
		///<summary>Define the behaviour that'll be used when opening/showing this UI.</summary>
		[UnityEngine.HeaderAttribute("Open/Close")]
		[UnityEngine.TooltipAttribute("Define the behaviour that'll be used when opening/showing this UI.")]
		public UIStateChange openStateChange = new UIStateChange();
		///<summary>Define the behaviour that'll be used when closing/removing this UI.</summary>
		[UnityEngine.TooltipAttribute("Define the behaviour that'll be used when closing/removing this UI.")]
		public UIStateChange closeStateChange = new UIStateChange();
		//Box object references
		///<summary>The settings used when opening the UI box.</summary>
		protected UIBoxSetting boxSettings = null;
		///<summary>The source prefab for this UI box instance.</summary>
		protected UnityEngine.GameObject prefab = null;
		///<summary>The UI box current layer the box is part of.</summary>
		protected UILayerSetting uiLayer = null;
		///<summary>Refeference to the schematics this UI box gets interactions from.</summary>
		protected UIBoxSchematics schematics = null;
		///<summary>The RectTransform of this box game object.</summary>
		protected UnityEngine.RectTransform rectTransform = null;
		///<summary>Reference to the canvas the box got created from.</summary>
		protected UnityEngine.Canvas originalCanvas = null;
		///<summary>The canvas this UI box is used by.</summary>
		protected UnityEngine.Canvas canvas = null;
		///<summary>The canvas being used to calculate UI box locations.</summary>
		protected UnityEngine.RectTransform canvasRectTransform = null;
		///<summary>The optional canvas group of the UI box for fade effects.</summary>
		protected UnityEngine.CanvasGroup canvasGroup = null;
		///<summary>The script that handles the opened UI box.</summary>
		protected IUIBoxControl control = null;
		///<summary>List of listeners cached via component search.</summary>
		protected List<UIReceiveCursorEvents> cursorEvents = null;
		///<summary>The animation wrapper instance used to query animation state changes.</summary>
		protected BaseWaitForAnim animationWrapper = null;
		///<summary>The notification handler of this UI box.</summary>
		protected NotificationHandler notificationHandler = null;
		///<summary>The color changers on this UI box cached for speeding up the color update process.</summary>
		protected List<UIColorChanger> colorChangers = null;
		///<summary>Queue of page content.</summary>
		protected Queue<UIContentComponent> pageContent = null;
		///<summary>Reference to the delayed open coroutine.</summary>
		protected UnityEngine.Coroutine openDelayed = null;
		///<summary>Reference to the notify open coroutine.</summary>
		protected UnityEngine.Coroutine notifyOpen = null;
		///<summary>Queue of content components that are running the typewriter effect.</summary>
		protected Queue<UIContentComponent> typewriterContent = null;
		//Box status values
		///<summary>If 'true', color changers get updated next update.</summary>
		protected bool updateColorChangers = true;
		///<summary>If 'true', color changers won't be updated.</summary>
		protected bool blockColorChangers = false;
		///<summary>The last state the box just opened/closed.</summary>
		protected UIBoxState state = UIBoxState.Closed;
		///<summary>The box's closing info if it received some when closing.</summary>
		protected string closingInfo = "";
		///<summary>If 'true', the box gets inactive.</summary>
		protected bool isHidden = false;
		///<summary>If 'true' the box will be focused/unfocused when opening/closing.</summary>
		protected bool focusOnOpen = true;
		///<summary>If 'true', the box recveives control inputs.</summary>
		protected bool isControlable = true;
		///<summary>If 'true', the box can be clicked/raycasted.</summary>
		protected bool isClickable = true;
		///<summary>If 'true', inputs won't be handled.</summary>
		protected bool blockInputs = false;
		///<summary>If 'true', the box can be controlled while the game is paused.</summary>
		protected bool inPause = false;
		///<summary>Indicator that this box can receive focus.</summary>
		protected bool isFocusable = true;
		///<summary>Time remaining until the box closes.</summary>
		protected float closeAfterTimeout = 0;
		///<summary>If 'true', the box was just opened and can't be handled yet.</summary>
		protected bool firstTick = false;
		///<summary>Box's tint color.</summary>
		protected UnityEngine.Color color = UnityEngine.Color.white;
		///<summary>Tint color other classes can use.</summary>
		protected UnityEngine.Color tintColor = UnityEngine.Color.white;
		///<summary>Time until the typewriter effect updates next.</summary>
		protected float typewriterTimeout = 0;
		///<summary>The accumulated amount of typewriter steps that haven't been applied yet.</summary>
		protected float typewriterAccumulated = 0;
		///<summary>Time until the typewriter sound plays again.</summary>
		protected float typewriterAudioTimeout = 0;
		///<summary>Time until the typewriter effect can resume.</summary>
		protected float typewriterWaitTimeout = 0;
		///<summary>If 'true', the typewriter effect will be skipped no matter what.</summary>
		protected bool blockTypewriter = false;
		///<summary>An optional context object.</summary>
		protected object schematicContext = null;
		///<summary>If 'true' this menu can be used as a drag drop list.</summary>
		protected bool canDragSort = false;
		//Input states
		///<summary>The currently selected input index.</summary>
		protected int selectedIndex = -1;
		///<summary>Time required to pass until the player can change to a new selection.</summary>
		protected float selectionTimeout = -1;
		///<summary>If 'true', selection cursor handling should be slower than first input.</summary>
		protected bool selectionHolding = false;
		///<summary>The index of the tab the player can choose.</summary>
		protected int selectedTabIndex = 0;
		//Layout stuff
		///<summary>Flag that tells the UI box that the next 'SetLayoutPosition' call shouldn't be aborted.</summary>
		protected bool forceLayoutPosition = false;
		///<summary>Flag that the layout update will be the first one for this UI box after it's initialization.</summary>
		protected bool layoutFirstPlacement = false;
		///<summary>The last layout position that was set.</summary>
		protected UnityEngine.Vector2 lastLayoutPosition = UnityEngine.Vector2.zero;
		///<summary>The starting position of the UI box that was set.</summary>
		protected UnityEngine.Vector3 originalPosition = UnityEngine.Vector3.zero;
		///<summary>The last calculated position on the canvas.</summary>
		protected UnityEngine.Vector3 lastPlacementPosition = UnityEngine.Vector3.zero;
		///<summary>Offset always present on the UI without interpolation.</summary>
		protected UnityEngine.Vector3 baseOffset = UnityEngine.Vector3.zero;
		///<summary>Offset in screen space pixels that's added on the screen position.</summary>
		protected UnityEngine.Vector3 screenOffset = UnityEngine.Vector3.zero;
		///<summary>Additional offset that can be used to change the final position, e.g. for shaking UI.</summary>
		public UnityEngine.Vector3 animationOffset = UnityEngine.Vector3.zero;
		///<summary>The animation offset when the last position was set.</summary>
		protected UnityEngine.Vector3 lastAnimationOffset = UnityEngine.Vector3.zero;
		///<summary>The starting scale of the UI box game object.</summary>
		protected UnityEngine.Vector3 originalScale = UnityEngine.Vector3.one;
		///<summary>Scaling factor to apply the scale to this UI.</summary>
		public UnityEngine.Vector3 scaleFactor = UnityEngine.Vector3.one;
		//Position options
		///<summary>The game object this UI should be relative to.</summary>
		protected UnityEngine.GameObject atGameObject = null;
		///<summary>The UI this UI box should be relative to.</summary>
		protected IUIBase atOtherUI = null;
		///<summary>A reference to the other UI's corner this UI box should be relative to.</summary>
		protected UnityEngine.TextAnchor otherBoxAnchor = UnityEngine.TextAnchor.UpperLeft;
		///<summary>If 'true', the box has been positioned on a screen space position.</summary>
		protected bool atScreenPosition = false;
		///<summary>The screen space position the box will be placed on.</summary>
		protected UnityEngine.Vector2 setScreenPosition = UnityEngine.Vector2.zero;
		///<summary>Indicator that the inputs have changed since the last event call.</summary>
		protected bool inputsChanged = false;
		///<summary>The handler of the 'InputsChanged' notification event.</summary>
		protected Notify inputsChangedHandler;
		///<summary>The handler of the 'OpenBox' notification event.</summary>
		protected Notify openBoxHandler;
		///<summary>The handler of the 'InputAdded' content notification event.</summary>
		protected NotifyUIInputContent inputAddedHandler;
		///<summary>The handler of the 'SelectionChanged' notification event.</summary>
		protected Notify selectionChangedHandler;
		///<summary>The prefab the current extension was created from.</summary>
		protected UnityEngine.GameObject extensionPrefab;
		///<summary>The UI box behaviour that's used to extend the standard functionality.</summary>
		protected IUIBoxExtension extensionInstance;
		///<summary>The game object behind the extension instance.</summary>
		protected UnityEngine.GameObject extensionGameObject;
		//Inputs
		///<summary>Contains all the created inputs of this UI box.</summary>
		protected List<UIInputComponent> inputList = null;
		///<summary>Cached inputs of this UI box instance, sorted by prefabs.</summary>
		protected Dictionary<UnityEngine.GameObject, Queue<UIInputComponent>> inputPool = null;
		///<summary>The selectable game objects of the inputs.</summary>
		protected HashSet<UnityEngine.GameObject> selectableObjects = null;
		///<summary>This box's portrait being cached to reset it if this box is re-used by the ui system.</summary>
		protected UIPortrait portrait = null;
		//Tabs
		///<summary>Contains all the created tabs of this UI box.</summary>
		protected List<UITabButton> tabButtonList = null;
		///<summary>Cached tab buttons of this UI box instance, sorted by prefabs.</summary>
		protected Dictionary<UnityEngine.GameObject, Queue<UITabButton>> tabButtonPool = null;
		///<summary>The box layout we are displayed on. Can be unset if we just show the box by the use of the Maki.UI class.</summary>
		protected UIBaseLayout layout = null;
		///<summary>An instance of the move, defined by the layout, for changing our position on layout update.</summary>
		protected Makinom.Interpolation.Vector2Instance layoutMove = null;
		///<summary>An instance of the fade, defined by the UI class, to change the animation offset (added onto the UI position).</summary>
		protected Makinom.Interpolation.Vector2Instance fadeAnimationOffset = null;
		///<summary>Active shake offset to add onto the animation offset.</summary>
		protected UIShakeMover shakeAnimationOffset = null;
		///<summary>An instance of the fade interpolation used to change the scale factor.</summary>
		protected Makinom.Interpolation.Vector3Instance fadeScaleFactor = null;
		///<summary>Temporary tooltip settable by classes using this UI box class.</summary>
		protected IContent tooltip = null;
		///<summary>Cached list of child UI components that can receive drops.</summary>
		protected List<IUIBase> dropReceivers = null;

		///<summary>Notification event that gets sent when all the inputs get refreshed.</summary>
		public virtual event Notify InputsChanged
		{
			add
			{
				inputsChangedHandler = (Notify)Delegate.Combine(inputsChangedHandler, value);
			}
			remove
			{
				inputsChangedHandler = (Notify)Delegate.Remove(inputsChangedHandler, value);
			}
		}
		///<summary>Notification event that gets sent when the box is about to finish opening.</summary>
		public virtual event Notify OpenBox
		{
			add
			{
				openBoxHandler = (Notify)Delegate.Combine(openBoxHandler, value);
			}
			remove
			{
				openBoxHandler = (Notify)Delegate.Remove(openBoxHandler, value);
			}
		}
		///<summary>Notification event that gets sent when an input gets created from a content.</summary>
		public virtual event NotifyUIInputContent InputAdded
		{
			add
			{
				inputAddedHandler = (NotifyUIInputContent)Delegate.Combine(inputAddedHandler, value);
			}
			remove
			{
				inputAddedHandler = (NotifyUIInputContent)Delegate.Remove(inputAddedHandler, value);
			}
		}
		///<summary>Notification event that gets sent when the box's input selection changes.</summary>
		public virtual event Notify SelectionChanged
		{
			add
			{
				selectionChangedHandler = (Notify)Delegate.Combine(selectionChangedHandler, value);
			}
			remove
			{
				selectionChangedHandler = (Notify)Delegate.Remove(selectionChangedHandler, value);
			}
		}

		#endregion
		#region [[ METHODS ]]
		#region [ EVENT NOTIFICATION ]
		///<summary>Triggers the 'InputsChanged' notification event.</summary>

		public virtual void FireInputsChanged ()
		{
			if (inputsChangedHandler != null)
			{
				inputsChangedHandler();
			}
			inputsChanged = false;

		}	///<summary>Triggers the 'SelectionChanged' notification event.</summary>

		public virtual void FireSelectionChanged ()
		{
			if (selectionChangedHandler != null)
			{
				selectionChangedHandler();
			}
		}
		#endregion
		#region [ IUIBoxBase ]
		/// <summary>
		/// The settings used when opening the UI box.
		/// </summary>
		public virtual UIBoxSetting BoxSettings
		{
			get
			{
				return boxSettings;
			}
		}		/// <summary>
		/// The UI layer the box belongs to.
		/// </summary>
		public virtual UILayerSetting UILayer
		{
			get
			{
				return uiLayer;
			}
		}		/// <summary>
		/// The script that handles the box's events and inputs.
		/// </summary>
		public virtual IUIBoxControl Control
		{
			get
			{
				return control;
			}
			set
			{
				control = value;
			}
		}		/// <summary>
		/// The tint color of the box, used to fade or hide the box.
		/// </summary>
		public virtual UnityEngine.Color Color
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}		/// <summary>
		/// The tint color of the box, used for addible color variations.
		/// </summary>
		public virtual UnityEngine.Color TintColor
		{
			get
			{
				return tintColor;
			}
			set
			{
				tintColor = value;
			}
		}		/// <summary>
		/// If 'true', any color related to this box won't be used.
		/// </summary>
		public virtual bool BlockColorChangers
		{
			get
			{
				return blockColorChangers;
			}
			set
			{
				blockColorChangers = value;
			}
		}		/// <summary>
		/// If 'true, this boxes gameobject will be inactive.
		/// </summary>
		public virtual bool IsHidden
		{
			get
			{
				return isHidden;
			}
			set
			{
				if (isHidden != value)
				{
					isHidden = value;
					if (state != UIBoxState.Closed)
					{
						gameObject.SetActive(!isHidden);
					}
				}
			}
		}		/// <summary>
		/// If 'true', this box gets inpus sent to its control.
		/// </summary>
		public virtual bool IsControlable
		{
			get
			{
				return isControlable && !blockInputs && (inPause || !Maki.Game.Paused);
			}
			set
			{
				if (isControlable != value)
				{
					isControlable = value;
					if (state != UIBoxState.Closed)
					{
						UpdateButtonStates();
					}
				}
			}
		}		/// <summary>
		/// If 'true', inputs won't be handled.
		/// </summary>
		public virtual bool BlockInputs
		{
			get
			{
				return blockInputs;
			}
			set
			{
				blockInputs = value;
			}
		}		/// <summary>
		/// If 'true', the box will be focused when opening.
		/// </summary>
		public virtual bool FocusOnOpen
		{
			get
			{
				return focusOnOpen;
			}
			set
			{
				focusOnOpen = value;
			}
		}		/// <summary>
		/// If 'true' meaning that this box can receive raycast events.
		/// </summary>
		public virtual bool IsClickable
		{
			get
			{
				return isClickable;
			}
			set
			{
				if (isClickable != value)
				{
					isClickable = value;
					UnityEngine.CanvasGroup[] canvasGroups = GetComponentsInChildren<UnityEngine.CanvasGroup>(true);
					if (canvasGroups != null)
					{
						for (int i = 0; i < canvasGroups.Length; i++)
						{
							if (canvasGroups[i] != null)
							{
								canvasGroups[i].blocksRaycasts = isClickable;
							}
						}
					}
				}
			}
		}		/// <summary>
		/// If 'true', the game is considered paused for this box instance.
		/// </summary>
		public virtual bool InPause
		{
			get
			{
				return inPause;
			}
			set
			{
				inPause = value;
			}
		}		/// <summary>
		/// The UI box's current state.
		/// </summary>
		public virtual UIBoxState State
		{
			get
			{
				return state;
			}
		}		/// <summary>
		/// If 'true', this box is in the 'open' state.
		/// </summary>
		public virtual bool IsOpen
		{
			get
			{
				return state == UIBoxState.Open;
			}
		}		/// <summary>
		/// If 'true', this box is in the 'open' or 'opening' state.
		/// </summary>
		public virtual bool IsOpeningOrOpen
		{
			get
			{
				return state == UIBoxState.Opening || state == UIBoxState.Open;
			}
		}		/// <summary>
		/// If 'true', this box is in the 'close' or 'closing' state.
		/// </summary>
		public virtual bool IsClosingOrClosed
		{
			get
			{
				return state == UIBoxState.Closing || state == UIBoxState.Closed;
			}
		}		/// <summary>
		/// Reference to the notification handler of this UI box.
		/// </summary>
		public virtual NotificationHandler NotificationHandler
		{
			get
			{
				return notificationHandler;
			}
			set
			{
				notificationHandler = value;
			}
		}		/// <summary>
		/// Gets/sets the index of the selected input.
		/// </summary>
		public virtual int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				if (selectedIndex != value)
				{
					SelectInput(value, true);
				}
			}
		}		/// <summary>
		/// Return if the selected input is at the specified index.
		/// </summary>
		/// <param name="index">The input index to look out for.</param>
		public virtual bool IsSelectedInput(int index)
		{
			return selectedIndex == index;
		}		/// <summary>
		/// Select a specific input by index.
		/// </summary>
		/// <param name="index">The index of the input to select.</param>
		public virtual void SelectInput(int index)
		{
			SelectInput(index, true);

		}		/// <summary>
		/// Select a specific input by index.
		/// </summary>
		/// <param name="index">The index of the input to select.</param>
		/// <param name="notify">Notify the box control that the input got changed.</param>
		public virtual void SelectInput(int index, bool notify)
		{
			if (inputList != null && inputList.Count > 0)
			{
				int oldIndex = selectedIndex;
				// The sign of the difference gives the search direction used when the target input
				// is hidden or inactive. A difference of 0 means no search is made.
				int diff = index - selectedIndex;
				selectedIndex = index;
				// With looping, an index one past either end wraps once. With 5 inputs, -1 becomes
				// 4 and 5 becomes 0. Bigger jumps are only clamped below.
				if (boxSettings.Controls.inputLoop)
				{
					if (selectedIndex < 0)
					{
						selectedIndex += inputList.Count;
					}
					else if (selectedIndex >= inputList.Count)
					{
						selectedIndex -= inputList.Count;
					}
				}
				// Clamping runs whether or not looping is on. It catches jumps of more than one
				// full count, and any index when looping is off.
				if (selectedIndex < 0)
				{
					selectedIndex = 0;
				}
				else if (selectedIndex >= inputList.Count)
				{
					selectedIndex = inputList.Count - 1;
				}
				// '&&' binds tighter than '||'. A hidden input is always skipped, while an
				// inactive one is only skipped when inactive handling isn't NORMAL. The search
				// loops below skip inactive inputs in both cases.
				if (inputList[selectedIndex].IsHidden || BoxSettings.Controls.inputInactiveHandling != MenuControlInactiveInputHandling.NORMAL && !inputList[selectedIndex].IsActive)
				{
					if (diff < 0)
					{
						for (int i = selectedIndex - 1; i >= 0; i--)
						{
							if (inputList[i].IsActive && !inputList[i].IsHidden)
							{
								selectedIndex = i;
								break;
							}
						}
						// Nothing usable lies in the move direction. With looping the search wraps
						// from the far end. Without it the selection stays where it was.
						if (!inputList[selectedIndex].IsActive || inputList[selectedIndex].IsHidden)
						{
							if (boxSettings.Controls.inputLoop)
							{
								for (int i = inputList.Count - 1; i > selectedIndex; i--)
								{
									if (inputList[i].IsActive && !inputList[i].IsHidden)
									{
										selectedIndex = i;
										break;
									}
								}
							}
							else
							{
								// The old index may be -1 if nothing was selected before. The
								// clamp below then turns it into 0, which may itself be hidden or
								// inactive.
								selectedIndex = oldIndex;
							}
						}
					}
					else if (diff > 0)
					{
						for (int i = selectedIndex + 1; i < inputList.Count; i++)
						{
							if (inputList[i].IsActive && !inputList[i].IsHidden)
							{
								selectedIndex = i;
								break;
							}
						}
						if (!inputList[selectedIndex].IsActive || inputList[selectedIndex].IsHidden)
						{
							if (boxSettings.Controls.inputLoop)
							{
								for (int i = 0; i < selectedIndex; i++)
								{
									if (inputList[i].IsActive && !inputList[i].IsHidden)
									{
										selectedIndex = i;
										break;
									}
								}
							}
							else
							{
								selectedIndex = oldIndex;
							}
						}
					}
					// This guards the result of the fallback to the old index, which can be -1.
					if (selectedIndex < 0)
					{
						selectedIndex = 0;
					}
					else if (selectedIndex >= inputList.Count)
					{
						selectedIndex = inputList.Count - 1;
					}
				}
				// The description and portrait follow the selected input. A null input portrait
				// falls back to the box's own portrait in UpdatePortrait.
				SetDescription(inputList[selectedIndex].Description);
				UpdatePortrait(inputList[selectedIndex].Portrait);
				inputList[selectedIndex].Selected();
				// The previously selected input is told first so it can update its look before the
				// new one reports its selection.
				if (oldIndex != selectedIndex && oldIndex >= 0 && oldIndex < inputList.Count)
				{
					inputList[oldIndex].FireSelectionChanged();
				}
				inputList[selectedIndex].FireSelectionChanged();
				// IN_FOCUS scrolls on every call. FIRST_ON_SELECTION scrolls only when the index
				// actually moved.
				if (BoxSettings.AutoScrollType == UIBoxAutoScrollType.Enable || (UIBoxAutoScrollType.OnIndexChange == BoxSettings.AutoScrollType && diff != 0))
				{
					Maki.StartCoroutine(DelayedScrollToInput());
				}
				// Schematics and the box-level SelectionChanged event only run on a real index
				// change. Reselecting the same index still calls Selected on the input and
				// notifies the control.
				if (diff != 0)
				{

					if (inputList[selectedIndex].InputSchematics != null)
					{
						inputList[selectedIndex].InputSchematics.InputSelected(this);
					}
					else
					{
						Schematics.inputs.InputSelected(this);
					}
					FireSelectionChanged();
				}
				if (notify)
				{
					// The control is only told when it handles inputs and the caller asked for
					// notification.
					if (control is IUIBoxInput)
					{
						((IUIBoxInput)control).InputSelected(this, selectedIndex);
					}
				}
			}
			else
			{
				// An empty or missing input list always leaves no selection.
				selectedIndex = -1;
				FireSelectionChanged();
				SetDescription(null);
			}
		}
		/// <summary>
		/// This waits one frame so layout groups have placed the input before its rect is used for
		/// scrolling and for the cursor target.
		/// </summary>
		protected virtual IEnumerator DelayedScrollToInput()
		{
			yield return null;
			if (selectedIndex >= 0 && inputList != null && selectedIndex < inputList.Count)
			{
				UnityEngine.RectTransform buttonRect = inputList[selectedIndex].RectTransform;
				// The scroll only happens when the input sits under the scroll rect's content.
				// Inputs placed elsewhere would give a wrong scroll position.
				if (settings.inputSettings.scrollRect != null && inputList[selectedIndex].Transform.IsChildOf(settings.inputSettings.scrollRect.content.transform))
				{
					UIExtensions.ScrollTo(settings.inputSettings.scrollRect, buttonRect, settings.inputSettings.scrollToCenter, settings.inputSettings.scrollPadding);
				}
				if (settings.inputSettings.selectionCursor != null)
				{
					settings.inputSettings.selectionCursor.SetTarget(buttonRect);
				}
			}

		}		/// <summary>
		/// Update the selection cursor's target to the selected input.
		/// </summary>
		/// <param name="clear">If 'true', the cursor's target is cleared.</param>
		public virtual void UpdateSelectionCursor(bool clear)
		{
			if (settings.inputSettings.selectionCursor != null)
			{
				if (!clear && inputList != null && inputList.Count > 0 && selectedIndex >= 0 && selectedIndex < inputList.Count && inputList[selectedIndex] != null)
				{
					settings.inputSettings.selectionCursor.SetTarget(inputList[selectedIndex].RectTransform);
				}
				else
				{
					settings.inputSettings.selectionCursor.SetTarget(null);
				}
			}

		}		/// <summary>
		/// Clear which input is selected.
		/// </summary>
		/// <param name="cancelAutoSelect">If 'true', automatic input selection gets cancelled if the box didn't open before.</param>
		public virtual void ClearSelectedIndex(bool cancelAutoSelect)
		{
			// Clearing the flag stops LateUpdate from selecting the first input on the box's first
			// frame.
			if (cancelAutoSelect)
			{
				firstTick = false;
			}
			// The event system selection is only cleared when it belongs to one of this box's
			// inputs, so selections in other boxes are left alone.
			if (UnityEngine.EventSystems.EventSystem.current != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null && selectableObjects != null && selectableObjects.Contains(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject))
			{
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
			}
			selectedIndex = -1;
			FireSelectionChanged();
			SetDescription(null);
			if (settings.inputSettings.selectionCursor != null)
			{
				settings.inputSettings.selectionCursor.SetTarget(null);
			}
		}

		protected virtual void SelectFirstActiveTab()
		{
			// This only acts when inactive tabs are handled specially and the current tab index is
			// out of range, inactive or hidden. It picks the first usable tab from the start of
			// the list.
			if (tabButtonList != null && BoxSettings.Controls.tabInactiveHandling != MenuControlInactiveInputHandling.NORMAL && (selectedTabIndex < 0 || selectedTabIndex >= tabButtonList.Count || !tabButtonList[selectedTabIndex].IsActive || tabButtonList[selectedTabIndex].IsHidden))
			{
				for (int i = 0; i < tabButtonList.Count; i++)
				{
					if (tabButtonList[i].IsActive && !tabButtonList[i].IsHidden)
					{
						SelectedTab = i;
						break;
					}
				}
			}
		}
		///<summary>Gets and sets the index of the selected tab button.</summary>
		public virtual int SelectedTab
		{
			get
			{
				return selectedTabIndex;
			}
			set
			{
				if (selectedTabIndex != value)
				{
					SelectTab(value, true);
				}
			}
		}
		///<summary>Select a tab button at the specified index.</summary>

		public virtual void SelectTab(int index, bool notify)
		{
			if (tabButtonList != null && tabButtonList.Count > 0)
			{
				int oldIndex = selectedTabIndex;
				int diff = index - selectedTabIndex;
				selectedTabIndex = index;
				// Unlike inputs, tabs wrap to the far end however far out of range the index is.
				// Index -3 with looping becomes the last tab.
				if (boxSettings.Controls.tabLoop)
				{
					if (selectedTabIndex < 0)
					{
						selectedTabIndex = tabButtonList.Count - 1;
					}
					else if (selectedTabIndex >= tabButtonList.Count)
					{
						selectedTabIndex = 0;
					}
				}
				if (selectedTabIndex < 0)
				{
					selectedTabIndex = 0;
				}
				else if (selectedTabIndex >= tabButtonList.Count)
				{
					selectedTabIndex = tabButtonList.Count - 1;
				}
				// This applies the same skipping rule as for inputs: hidden tabs are always
				// skipped, and inactive ones only when tab inactive handling isn't NORMAL.
				if (tabButtonList[selectedTabIndex].IsHidden || BoxSettings.Controls.tabInactiveHandling != MenuControlInactiveInputHandling.NORMAL && !tabButtonList[selectedTabIndex].IsActive)
				{
					if (diff < 0)
					{
						for (int i = selectedTabIndex - 1; i >= 0; i--)
						{
							if (tabButtonList[i].IsActive && !tabButtonList[i].IsHidden)
							{
								selectedTabIndex = i;
								break;
							}
						}
						if (!tabButtonList[selectedTabIndex].IsActive || tabButtonList[selectedTabIndex].IsHidden)
						{
							if (boxSettings.Controls.tabLoop)
							{
								for (int i = tabButtonList.Count - 1; i > selectedTabIndex; i--)
								{
									if (tabButtonList[i].IsActive && !tabButtonList[i].IsHidden)
									{
										selectedTabIndex = i;
										break;
									}
								}
							}
							else
							{
								selectedTabIndex = oldIndex;
							}
						}
					}
					else if (diff > 0)
					{
						for (int i = selectedTabIndex + 1; i < tabButtonList.Count; i++)
						{
							if (tabButtonList[i].IsActive && !tabButtonList[i].IsHidden)
							{
								selectedTabIndex = i;
								break;
							}
						}
						if (!tabButtonList[selectedTabIndex].IsActive || tabButtonList[selectedTabIndex].IsHidden)
						{
							if (boxSettings.Controls.tabLoop)
							{
								for (int i = 0; i < selectedTabIndex; i++)
								{
									if (tabButtonList[i].IsActive && !tabButtonList[i].IsHidden)
									{
										selectedTabIndex = i;
										break;
									}
								}
							}
							else
							{
								selectedTabIndex = oldIndex;
							}
						}
					}
					if (selectedTabIndex < 0)
					{
						selectedTabIndex = 0;
					}
					else if (selectedTabIndex >= tabButtonList.Count)
					{
						selectedTabIndex = tabButtonList.Count - 1;
					}
				}
				SetDescription(tabButtonList[selectedTabIndex].Description);
				// The selection is not set while the event system is already selecting something,
				// because a nested SetSelectedGameObject call is rejected there.
				if (UnityEngine.EventSystems.EventSystem.current != null && !UnityEngine.EventSystems.EventSystem.current.alreadySelecting)
				{
					UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(tabButtonList[selectedTabIndex].settings.button.gameObject);
				}
				// The scroll runs one frame later for the same layout reason as for inputs. It
				// also runs when the index didn't change.
				Maki.StartCoroutine(DelayedScrollToTab());
				// Unlike inputs, tabs notify the control through TabAccepted, so selecting a tab
				// also accepts it.
				if (notify && control is IUIBoxTab)
				{
					((IUIBoxTab)control).TabAccepted(this, selectedTabIndex);
				}
			}
			else
			{
				// With no tabs, the index goes back to 0 rather than -1. Tab code elsewhere treats
				// 0 as the default.
				selectedTabIndex = 0;
				SetDescription(null);
			}

		}
		protected virtual IEnumerator DelayedScrollToTab()
		{
			yield return null;
			if (selectedTabIndex >= 0 && tabButtonList != null && selectedTabIndex < tabButtonList.Count)
			{
				UnityEngine.RectTransform buttonRect = tabButtonList[selectedTabIndex].GetComponent<UnityEngine.RectTransform>();
				if (settings.tabSettings.scrollRect != null && tabButtonList[selectedTabIndex].transform.IsChildOf(settings.tabSettings.scrollRect.content.transform))
				{
					UIExtensions.ScrollTo(settings.tabSettings.scrollRect, buttonRect, settings.tabSettings.scrollToCenter, settings.tabSettings.scrollPadding);
				}
				if (settings.tabSettings.selectionCursor != null)
				{
					settings.tabSettings.selectionCursor.SetTarget(buttonRect);
				}
			}

		}		///<summary>Update the tab selection cursor to the selected tab button.</summary>

		public virtual void UpdateTabCursor(bool clear)
		{
			if (settings.tabSettings.selectionCursor != null)
			{
				if (!clear && tabButtonList != null && tabButtonList.Count > 0 && selectedTabIndex >= 0 && selectedTabIndex < tabButtonList.Count && tabButtonList[selectedTabIndex] != null)
				{
					settings.tabSettings.selectionCursor.SetTarget(tabButtonList[selectedTabIndex].RectTransform);
				}
				else
				{
					settings.tabSettings.selectionCursor.SetTarget(null);
				}
			}
		}		/// <summary>
		/// Update the box's description component.
		/// </summary>
		/// <param name="description">The new description content.</param>
		protected virtual void SetDescription (UIText description)
		{
			if (settings.descriptionComponent != null)
			{
				settings.descriptionComponent.SetContent(description);
				updateColorChangers = true;
			}
		}
		#endregion
		#region [ Init ]
		/// <summary>
		/// Initialize the box's settings and extended members.
		/// </summary>
		/// <param name="settings">The settings to use for opening the UI box.</param>
		/// <param name="canvas">The default canvas of the UI box.</param>
		/// <param name="prefab">The UI box's prefab.</param>

		public virtual void Init (UIBoxSetting settings, UnityEngine.Canvas canvas, UnityEngine.GameObject prefab)
		{
			this.boxSettings = settings;
			this.prefab = prefab;
			rectTransform = GetComponent<UnityEngine.RectTransform>();
			// A layer asset on the settings takes priority. Without one, the UI system's default
			// layer is used.
			uiLayer = boxSettings.layer.StoredAsset != null ? ((UILayerAsset)boxSettings.layer.StoredAsset).Settings : UnityUISystem.Handler.DefaultLayer;
			originalCanvas = canvas;
			this.canvas = canvas;
			// The canvas rect is fetched after the canvas is stored, because all placement math
			// converts into this rect's local space.
			GetCanvasRectTransform();
			canvasGroup = GetComponent<UnityEngine.CanvasGroup>();
			// The typewriter queue only exists when the settings enable the typewriter. IsTyping
			// treats a null queue as not typing.
			bool useTypewriterObjects = boxSettings.Typewriter.useTypewriter;
			if (useTypewriterObjects)
			{
				typewriterContent = new Queue<UIContentComponent>();
			}
			pageContent = new Queue<UIContentComponent>();
			// Contents are cleared after the queues exist, because SetContent passes the queues on
			// to the content components.
			SetContent(null, null);
			SetPortrait(null);
			SetHeaderContent(null);
			RegisterButtons();
			SetDescription(null);
			// The box starts inactive. Open activates it unless it is hidden.
			gameObject.SetActive(false);
		}		/// <summary>
		/// Gets the canvas's content rect transform.
		/// </summary>
		protected virtual void GetCanvasRectTransform ()
		{
			canvasRectTransform = canvas.GetComponent<UnityEngine.RectTransform>();
		}		/// <summary>
		/// Resets this box's rect transform size.
		/// </summary>
		protected virtual void ResetRectTransform ()
		{
			// This restores the anchors, offsets and pivot from the prefab after reparenting to
			// another canvas, since SetParent with 'false' keeps the local values that fitted the
			// old parent.
			if (prefab != null)
			{
				UnityEngine.RectTransform prefabRect = prefab.GetComponent<UnityEngine.RectTransform>();
				rectTransform.anchoredPosition = prefabRect.anchoredPosition;
				rectTransform.anchorMin = prefabRect.anchorMin;
				rectTransform.anchorMax = prefabRect.anchorMax;
				rectTransform.offsetMin = prefabRect.offsetMin;
				rectTransform.offsetMax = prefabRect.offsetMax;
				rectTransform.pivot = prefabRect.pivot;
			}

		}
		#endregion
		#region [ Awake ]
		protected override void Awake()
		{
			// The cursors are initialized in Awake with no target, so no cursor shows before an
			// input or tab is selected.
			if (settings.inputSettings.selectionCursor != null)
			{
				settings.inputSettings.selectionCursor.Init(this, settings.inputSettings.scrollRect);
				settings.inputSettings.selectionCursor.SetTarget(null);
			}
			if (settings.tabSettings.selectionCursor != null)
			{
				settings.tabSettings.selectionCursor.Init(this, settings.tabSettings.scrollRect);
				settings.tabSettings.selectionCursor.SetTarget(null);
			}
			// An Animator takes priority over a legacy Animation component. Without either, the
			// wrapper stays null.
			UnityEngine.Animator animator = GetComponentInChildren<UnityEngine.Animator>();
			if (animator != null)
			{
				animationWrapper = new WaitForAnimatorTrigger(animator);
			}
			else
			{
				UnityEngine.Animation animation = GetComponentInChildren<UnityEngine.Animation>();
				if (animation != null)
				{
					animationWrapper = new WaitForAnimation(animation);
				}
			}
			//Hide all prefabs of placed inputs and tabs
			for (int i = 0; i < settings.inputSettings.placedInputs.Length; i++)
			{
				if (settings.inputSettings.placedInputs[i].input != null)
				{
					settings.inputSettings.placedInputs[i].input.GameObject.SetActive(false);
				}
			}
			for (int i = 0; i < settings.tabSettings.placedTabs.Length; i++)
			{
				if (settings.tabSettings.placedTabs[i].button != null)
				{
					settings.tabSettings.placedTabs[i].button.gameObject.SetActive(false);
				}
			}
			cursorEvents = new List<UIReceiveCursorEvents>();
			// Inactive children are included, so cursor receivers are registered even on parts
			// that are disabled at first.
			GetComponentsInChildren<UIReceiveCursorEvents>(true, cursorEvents);
			for (int i = 0; i < cursorEvents.Count; i++)
			{
				cursorEvents[i].Register(this);
			}
			colorChangers = new List<UIColorChanger>();
		}
		#endregion
		#region [ Open ]
		///<summary>Call the 'RequestRefresh' method on this UI box's control object.</summary>
		public virtual void RequestContentRefresh ()
		{
			if (control != null)
			{
				control.RequestRefresh(this);
			}
		}		/// <summary>
		/// Opens this box, displaying the content and inputs.
		/// </summary>
		public virtual void Open ()
		{
			// A direct Open cancels any pending delayed open, so the box does not open twice.
			if (openDelayed != null)
			{
				Maki.StopCoroutine(openDelayed);
				openDelayed = null;
			}
			// Calling Open while the box is already opening or open does nothing.
			if (UIBoxState.Open != state && UIBoxState.Opening != state)
			{
				// The base position and scale are only captured from a fully closed box. While the
				// box is closing, animation may have moved or scaled it, so the stored values are
				// restored instead.
				if (UIBoxState.Closed == state)
				{
					originalPosition = transform.localPosition;
					lastPlacementPosition = originalPosition;
					originalScale = transform.localScale;

				}
				else
				{
					transform.localPosition = originalPosition;
					lastPlacementPosition = originalPosition;
					transform.localScale = originalScale;
					animationOffset = UnityEngine.Vector3.zero;
					scaleFactor = UnityEngine.Vector3.one;
				}
				// A screen position set before opening is applied now, because SetScreenPosition
				// only places the box while it is opening or open.
				if (atScreenPosition)
				{
					PlaceAtOffset();
				}
				// The state must be OPENING before the layout and placement calls below. Those
				// calls check IsOpeningOrOpen, and the Layout setter checks for not CLOSED.
				state = UIBoxState.Opening;
				if (animationWrapper != null)
				{
					animationWrapper.Reset();
				}
				closingInfo = "";
				// LateUpdate uses this flag to refresh button states and auto-select the first
				// input once the box is running.
				firstTick = true;
				UpdateButtonStates();
				if (layout != null)
				{
					layout.Add(this);
				}
				else if (settings.position.atCursor)
				{
					PlaceAtCursorPosition();
				}
				// A zero delta places the box at once without advancing any running offset or
				// scale animation.
				UpdateLayoutPosition(0);
				// The typewriter timers are reset on every open, so a reused box does not carry
				// leftover timing from its last use.
				typewriterTimeout = 0;
				typewriterAccumulated = 0;
				typewriterAudioTimeout = 0;
				// A tiny wait makes the first open tick only count the wait down. Typing starts on
				// the tick after that, not in the frame the box opens.
				typewriterWaitTimeout = 0.001f;
				UpdateTypewriterFinishedObjectState();
				updateColorChangers = true;
				if (openBoxHandler != null)
				{
					openBoxHandler();
				}
				// Inputs set before opening fire their change event now, so listeners added in
				// OpenBox get it.
				FireInputsChanged();
				Maki.UI.AddBox(this);
				// A box opened while hidden stays inactive until IsHidden is cleared.
				if (!isHidden)
				{
					gameObject.SetActive(true);
				}
				if (control is IUIBoxOpen)
				{
					((IUIBoxOpen)control).BoxOpening(this);
				}
				SelectFirstActiveTab();
				UpdateSelectionCursor(true);
				UpdateTabCursor(true);
				// When the schematics wait, BeforeOpen gets DoOpen as a callback and returns
				// 'true' if it will call it later. A 'false' return means nothing waits, so
				// opening continues now.
				if (Schematics.WaitBeforeOpen)
				{
					if (!Schematics.BeforeOpen(this, DoOpen))
					{
						DoOpen();
					}
				}
				else
				{
					// Without waiting, the return value is ignored and opening always continues.
					Schematics.BeforeOpen(this, null);
					DoOpen();
				}
			}
		}		protected virtual void DoOpen()
		{
			// The open state change runs the animation and calls Opened once it finishes.
			openStateChange.Use(animationWrapper, Opened);
		}		/// <summary>
		/// Tells this UI box to start opening with a delay.
		/// </summary>
		/// <param name="delay">The delay in seconds.</param>
		public virtual void Open (float delay)
		{
			// A delay of 0 or less opens at once, so no coroutine reference is left behind.
			if (delay > 0)
			{
				openDelayed = Maki.StartCoroutine(OpenDelay(delay));
			}
			else
			{
				Open();
			}

		}		/// <summary>
		/// Gradually opens this UI box after the delay was met.
		/// </summary>
		/// <param name="delay">The delay in seconds.</param>
		protected virtual IEnumerator OpenDelay (float delay)
		{
			// Scaled time is used here, so a delayed open does not finish while the time scale is
			// 0.
			yield return new UnityEngine.WaitForSeconds(delay);
			openDelayed = null;
			Open();
		}		/// <summary>
		/// Cancel a delayed open by opening the box immediately.
		/// </summary>
		/// <returns>'True' if a delayed open was pending.</returns>
		public virtual bool CancelDelayedOpen ()
		{
			// The pending coroutine is cancelled and the box opens now. Open stops the coroutine
			// itself.
			if (openDelayed != null)
			{
				Open();
				return true;
			}
			return false;

		}		/// <summary>
		/// Open this box if it's hidden, aborting the delay if one was set.
		/// </summary>
		public virtual void OpenFromHide ()
		{
			if (openDelayed != null)
			{
				Maki.StopCoroutine(openDelayed);
				openDelayed = null;
			}
			// Only a hidden box takes this short path. It keeps its content, position and layout
			// registration and only replays the open animation.
			if (IsHidden)
			{
				state = UIBoxState.Opening;
				IsHidden = false;
				firstTick = true;
				UpdateButtonStates();
				if (settings.position.atCursor)
				{
					PlaceAtCursorPosition();
				}
				if (control is IUIBoxOpen)
				{
					((IUIBoxOpen)control).BoxOpening(this);
				}
				if (Schematics.WaitBeforeOpen)
				{
					if (!Schematics.BeforeOpen(this, DoOpenFromHide))
					{
						DoOpenFromHide();
					}
				}
				else
				{
					Schematics.BeforeOpen(this, null);
					DoOpenFromHide();
				}
			}
			else
			{
				Open();
			}

		}		protected virtual void DoOpenFromHide()
		{
			// After opening from hidden, the state becomes OPEN directly. BoxOpened is not sent
			// again and the cursors are not refreshed.
			openStateChange.Use(animationWrapper, OpenedFromHide);
		}		/// <summary>
		/// Called when the box just finached opening from a closed state.
		/// </summary>
		protected virtual void Opened ()
		{
			if (Schematics.WaitAfterOpen)
			{
				if (!Schematics.AfterOpen(this, DoOpened))
				{
					DoOpened();
				}
			}
			else
			{
				Schematics.AfterOpen(this, null);
				DoOpened();
			}

		}		protected virtual void DoOpened()
		{
			notifyOpen = Maki.StartCoroutine(NotifyOpened());
		}		/// <summary>
		/// Called when the box just finished opening from a hidden state.
		/// </summary>
		protected virtual void OpenedFromHide ()
		{
			if (Schematics.WaitAfterOpen)
			{
				if (!Schematics.AfterOpen(this, DoOpenedFromHide))
				{
					DoOpenedFromHide();
				}
			}
			else
			{
				Schematics.AfterOpen(this, null);
				DoOpenedFromHide();
			}

		}		protected virtual void DoOpenedFromHide()
		{
			// No one-frame wait and no control notification here: the control already saw this box
			// open before it was hidden.
			state = UIBoxState.Open;
		}		/// <summary>
		/// Waits one frame before firing the 'BoxOpened' event.
		/// </summary>
		protected IEnumerator NotifyOpened ()
		{
			// The reference is cleared at the start of the coroutine.
			notifyOpen = null;
			//Wait a frame, to let the system update states
			yield return null;
			UpdateSelectionCursor(false);
			UpdateTabCursor(false);
			// The state becomes OPEN only after the one-frame wait. Input handling, which requires
			// IsOpen, is therefore off for that frame.
			state = UIBoxState.Open;
			if (control != null)
			{
				//Notify the box control that the box became fully opened
				control.BoxOpened(this);
			}
		}
		#endregion
		#region [ Close ]
		/// <summary>
		/// Closes this UI box after a delay.
		/// </summary>
		/// <param name="time">The remaining time to close.</param>
		public virtual void CloseAfter (float time)
		{
			// The countdown runs in Tick while the box is open and not hidden. A value of 0 or
			// less means no timed close.
			closeAfterTimeout = time;
		}		/// <summary>
		/// Closes this UI box.
		/// </summary>

		public virtual void Close ()
		{
			// Closing while the open notification is pending stops it, so the control never gets
			// BoxOpened for a box that is already closing.
			if (notifyOpen != null)
			{
				//No need to trigger this notification since we already closed the box
				Maki.StopCoroutine(notifyOpen);
				notifyOpen = null;
			}
			// The state is set before the schematics run, so they and the close animation see
			// CLOSING.
			state = UIBoxState.Closing;
			if (Schematics.WaitBeforeClose)
			{
				if (!Schematics.BeforeClose(this, DoClose))
				{
					DoClose();
				}
			}
			else
			{
				Schematics.BeforeClose(this, null);
				DoClose();
			}

		}		/// <summary>
		/// Closes this UI box.
		/// </summary>
		/// <param name="closingInfo">A specific object that gets passed to the underlying control.</param>
		public virtual void Close (string closingInfo)
		{
			// The info is stored before closing, so the control can read it through ClosingInfo
			// when BoxClosed is called.
			this.closingInfo = closingInfo;
			Close();
		}		protected virtual void DoClose()
		{
			closeStateChange.Use(animationWrapper, Closed);
		}		/// <summary>
		/// Called when the box finished closing.
		/// </summary>
		protected virtual void Closed ()
		{
			if (Schematics.WaitAfterClose)
			{
				if (!Schematics.AfterClose(this, DoClosed))
				{
					DoClosed();
				}
			}
			else
			{
				Schematics.AfterClose(this, null);
				DoClosed();
			}

		}		protected virtual void DoClosed()
		{
			// Unity's overloaded null check is true once the object has been destroyed. This
			// guards callbacks that arrive after the box was destroyed during a waiting schematic
			// or animation.
			if (this == null)
			{
				return;
			}
			// The box is deactivated before it leaves its layout and gets cleared, so the reset
			// below is never visible.
			state = UIBoxState.Closed;
			gameObject.SetActive(false);
			if (layout != null)
			{
				layout.Remove(this);
				layout = null;
			}
			// Clear puts every per-open setting back to its default, so a pooled box reopens with
			// no leftovers.
			Clear();
			if (UnityEngine.EventSystems.EventSystem.current != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null && selectableObjects != null && selectableObjects.Contains(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject))
			{
				UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
			}
			if (notificationHandler != null)
			{
				notificationHandler.RemoveNotification(this);
				notificationHandler = null;
			}
			// The field is cleared before the callback. If BoxClosed reuses this box and assigns a
			// new control, that control is kept.
			if (control != null)
			{
				IUIBoxControl ctrl = control;
				control = null;
				ctrl.BoxClosed(this);
			}
			// The box is taken out of the UI system last, after the control has handled the close.
			Maki.UI.RemoveBox(this);

		}		/// <summary>
		/// Closes this UI box and hides it rather then removing it from the UI system.
		/// </summary>
		public virtual void CloseToHide ()
		{
			// Unlike Close, a pending open notification is not stopped here.
			state = UIBoxState.Closing;
			if (Schematics.WaitBeforeClose)
			{
				if (!Schematics.BeforeClose(this, DoCloseToHide))
				{
					DoCloseToHide();
				}
			}
			else
			{
				Schematics.BeforeClose(this, null);
				DoCloseToHide();
			}

		}		protected virtual void DoCloseToHide()
		{
			closeStateChange.Use(animationWrapper, ClosedToHide);
		}		/// <summary>
		/// Called when the box has finihsed closing by hiding.
		/// </summary>
		protected virtual void ClosedToHide ()
		{
			if (Schematics.WaitAfterClose)
			{
				if (!Schematics.AfterClose(this, DoClosedToHide))
				{
					DoClosedToHide();
				}
			}
			else
			{
				Schematics.AfterClose(this, null);
				DoClosedToHide();
			}

		}		protected virtual void DoClosedToHide()
		{
			if (this == null)
			{
				return;
			}
			// Setting IsHidden while the state is still CLOSING deactivates the game object. The
			// setter only toggles activity when the state isn't CLOSED.
			IsHidden = true;
			state = UIBoxState.Closed;
		}		/// <summary>
		/// Immediately closes this UI box without any extra action.
		/// </summary>
		public virtual void CloseImmediately ()
		{
			// This skips the before-close schematics and the close animation. The after-close step
			// still runs.
			state = UIBoxState.Closing;
			Closed();
		}
		#endregion
		#region [ Content ]
		/// <summary>
		/// Additional information being sent to the control when this UI box gets closed.
		/// </summary>
		public virtual string ClosingInfo
		{
			get
			{
				return closingInfo;
			}
			set
			{
				closingInfo = value;
			}
		}		/// <summary>
		/// Clear all of the box's contents.
		/// </summary>

		protected virtual void Clear()
		{
			// The scroll areas are reset first, while the content still exists.
			ClearScroll();
			color = UnityEngine.Color.white;
			tintColor = UnityEngine.Color.white;
			// This goes through the property rather than the field, so every child canvas group's
			// raycast blocking is restored as well.
			IsClickable = true;
			// The field is set directly, because the game object was already deactivated by the
			// caller.
			isHidden = false;
			isControlable = true;
			blockInputs = false;
			focusOnOpen = true;
			inPause = false;
			isFocusable = true;
			closeAfterTimeout = 0;
			selectedIndex = -1;
			selectedTabIndex = 0;
			canDragSort = false;
			SetContent(null, null);
			SetDescription(null);
			tooltip = null;
			schematics = null;
			schematicContext = null;
			EndTypewriter();
			SetPortrait(null);
			// Color changers are set back to white and detached, so a pooled box shows no stale
			// tint when it reappears.
			if (colorChangers != null && colorChangers.Count > 0)
			{
				//Reset the colors of color changers to white
				UnityEngine.Color col = UnityEngine.Color.white;
				for (int i = 0; i < colorChangers.Count; i++)
				{
					colorChangers[i].UpdateColors(col);
					colorChangers[i].SetBox(null);
				}
				colorChangers.Clear();
			}
			blockColorChangers = false;
			SetHeaderContent(null);
			ClearInputs();
			ClearTabs();
			ClearExtension();
			forceLayoutPosition = false;
			layoutFirstPlacement = false;
			lastLayoutPosition = UnityEngine.Vector2.zero;
			layoutMove = null;
			baseOffset = UnityEngine.Vector3.zero;
			screenOffset = UnityEngine.Vector3.zero;
			// This goes through the property so a canvas taken from the target game object is
			// swapped back to the original canvas.
			AtGameObject = null;
			atOtherUI = null;
			otherBoxAnchor = UnityEngine.TextAnchor.UpperLeft;
			atScreenPosition = false;
			setScreenPosition = UnityEngine.Vector2.zero;
			// The position and scale go back to the values captured on the last open from closed.
			transform.localPosition = originalPosition;
			lastPlacementPosition = originalPosition;
			animationOffset = UnityEngine.Vector3.zero;
			fadeAnimationOffset = null;
			shakeAnimationOffset = null;
			transform.localScale = originalScale;
			scaleFactor = UnityEngine.Vector3.one;
			fadeScaleFactor = null;

		}		/// <summary>
		/// Set the contents for the title and main sections of the UI box.
		/// </summary>
		/// <param name="title">The title content object. Leave empty for no title.</param>
		/// <param name="content">The content object.</param>
		public virtual void SetContent (UIContent title, UIContent content)
		{
			if (settings.titleContent != null)
			{
				// The queue is only passed when the typewriter is in use. A null queue makes the
				// content show at once.
				settings.titleContent.SetContent(title, UseTypewriter ? typewriterContent : null);
				updateColorChangers = true;
			}
			if (settings.mainContent != null)
			{
				// The main content can also add itself to the page queue, which drives the ok
				// button and the page keys.
				settings.mainContent.SetContent(content, UseTypewriter ? typewriterContent : null, pageContent);
				updateColorChangers = true;
			}
		}		/// <summary>
		/// Sets the portrait content for this UI box.
		/// </summary>
		/// <param name="portrait">The portrait to display, leave empty for no portrait.</param>
		public virtual void SetPortrait (UIPortrait portrait)
		{
			// This portrait is stored as the fallback that inputs without their own portrait
			// return to.
			this.portrait = portrait;
			if (settings.portraitContent != null)
			{
				settings.portraitContent.SetPortrait(portrait);
			}

		}		/// <summary>
		/// Updates the portrait displayed on the UI box.
		/// </summary>
		/// <param name="portrait">The portrait to display. If empty, this UI box's portrait is used.</param>
		public virtual void UpdatePortrait (UIPortrait portrait)
		{
			if (settings.portraitContent != null)
			{
				settings.portraitContent.SetPortrait(portrait != null ? portrait : this.portrait);
			}
		}		/// <summary>
		/// Scroll back to the top of the box's content.
		/// </summary>

		public virtual void ClearScroll()
		{
			if (settings.contentScrollRect != null && settings.contentScrollRect.content != null)
			{
				// The normalized position (0,1) is the top-left of a scroll rect.
				settings.contentScrollRect.normalizedPosition = new UnityEngine.Vector2(0, 1);
			}
			if (settings.inputSettings.scrollRect != null && settings.inputSettings.scrollRect.content != null)
			{
				settings.inputSettings.scrollRect.normalizedPosition = new UnityEngine.Vector2(0, 1);
			}
			if (settings.tabSettings.scrollRect != null && settings.tabSettings.scrollRect.content != null)
			{
				settings.tabSettings.scrollRect.normalizedPosition = new UnityEngine.Vector2(0, 1);
			}
		}		/// <summary>
		/// Moves the content and input scroll views to the top.
		/// </summary>
		public virtual void ScrollToTop ()
		{
			if (settings.contentScrollRect != null)
			{
				settings.contentScrollRect.normalizedPosition = new UnityEngine.Vector2(0, 1);
			}
			if (settings.inputSettings.scrollRect != null)
			{
				settings.inputSettings.scrollRect.normalizedPosition = new UnityEngine.Vector2(0, 1);
			}

		}		/// <summary>
		/// Returns if the scrolling area are both at the top.
		/// </summary>

		public virtual bool IsScrolledTop ()
		{
			// A position of 1 or above counts as the top. A missing scroll rect counts as scrolled
			// to the top.
			if (settings.contentScrollRect != null && settings.contentScrollRect.normalizedPosition.y < 1)
			{
				return false;
			}
			if (settings.inputSettings.scrollRect != null && settings.inputSettings.scrollRect.normalizedPosition.y < 1)
			{
				return false;
			}
			return true;
		}		/// <summary>
		/// Moves the content and input scroll views to the bottom.
		/// </summary>

		public virtual void ScrollToBottom ()
		{
			if (settings.contentScrollRect != null)
			{
				settings.contentScrollRect.normalizedPosition = UnityEngine.Vector2.zero;
			}
			if (settings.inputSettings.scrollRect != null)
			{
				settings.inputSettings.scrollRect.normalizedPosition = UnityEngine.Vector2.zero;
			}

		}		/// <summary>
		/// Returns if the scrolling area are both at the bottom.
		/// </summary>

		public virtual bool IsScrolledBottom ()
		{
			// A missing scroll rect counts as scrolled to the bottom.
			if (settings.contentScrollRect != null && settings.contentScrollRect.normalizedPosition.y > 0)
			{
				return false;
			}
			if (settings.inputSettings.scrollRect != null && settings.inputSettings.scrollRect.normalizedPosition.y > 0)
			{
				return false;
			}
			return true;
		}		/// <summary>
		/// Register the button click events for the ok/cancel buttons.
		/// </summary>

		protected virtual void RegisterButtons()
		{
			if (settings.inputSettings.okButtonComponent != null && settings.inputSettings.okButtonComponent.settings.button != null)
			{
				// Listeners are added once at Init. The button content comes from the box settings
				// rather than per open.
				settings.inputSettings.okButtonComponent.settings.button.onClick.AddListener(OkButtonClicked);
				settings.inputSettings.okButtonComponent.SetContent(boxSettings.OkButtonContent);
			}
			if (settings.inputSettings.cancelButtonComponent != null && settings.inputSettings.cancelButtonComponent.settings.button != null)
			{
				settings.inputSettings.cancelButtonComponent.settings.button.onClick.AddListener(CancelButtonClicked);
				settings.inputSettings.cancelButtonComponent.SetContent(boxSettings.CancelButtonContent);
			}
			if (settings.tabSettings.previousTabButton != null && settings.tabSettings.previousTabButton.settings.button != null)
			{
				settings.tabSettings.previousTabButton.settings.button.onClick.AddListener(PreviousTabButtonClicked);
				settings.tabSettings.previousTabButton.SetContent(boxSettings.PreviousTabButtonContent);
			}
			if (settings.tabSettings.nextTabButton != null && settings.tabSettings.nextTabButton.settings.button != null)
			{
				settings.tabSettings.nextTabButton.settings.button.onClick.AddListener(NextTabButtonClicked);
				settings.tabSettings.nextTabButton.SetContent(boxSettings.NextTabButtonContent);
			}

		}		/// <summary>
		/// Query input button states from the control script.
		/// </summary>
		public virtual void UpdateButtonStates()
		{
			if (control != null)
			{
				if (settings.inputSettings.okButtonComponent != null)
				{
					// The third argument reports whether inputs exist and the fourth whether text
					// is still typing. The button component decides from these how to show itself.
					settings.inputSettings.okButtonComponent.UpdateState(IsControlable && control.IsOkButtonActive(this), control.IsOkButtonVisible(this), inputList != null && inputList.Count > 0, IsTyping);
				}
				if (settings.inputSettings.cancelButtonComponent != null)
				{
					settings.inputSettings.cancelButtonComponent.UpdateState(IsControlable && control.IsCancelButtonActive(this), control.IsCancelButtonVisible(this), inputList != null && inputList.Count > 0, IsTyping);
				}
			}

		}		/// <summary>
		/// Update enable and visible states without triggering audio.
		/// </summary>

		public virtual void CheckUpdateButtonStates()
		{
			if (control != null)
			{
				if (settings.inputSettings.okButtonComponent != null)
				{
					settings.inputSettings.okButtonComponent.CheckUpdateState(IsControlable && control.IsOkButtonActive(this), control.IsOkButtonVisible(this), inputList != null && inputList.Count > 0, IsTyping);
				}
				if (settings.inputSettings.cancelButtonComponent != null)
				{
					settings.inputSettings.cancelButtonComponent.CheckUpdateState(IsControlable && control.IsCancelButtonActive(this), control.IsCancelButtonVisible(this), inputList != null && inputList.Count > 0, IsTyping);
				}
			}

		}		/// <summary>
		/// Called when the ok button gets clicked.
		/// </summary>
		public virtual void OkButtonClicked()
		{
			// Clicks are ignored while the box is unfocused (unless the settings allow unfocused
			// input) and during a drag, so a drop does not also accept.
			if (control != null && IsOpen && IsControlable && CheckInputFocus() && !Maki.UI.Drag.IsDragging)
			{
				RequestFocus();
				if (control.IsOkButtonActive(this))
				{
					boxSettings.Audio.PlayAccept();
					// While text is typing, accept first completes the text. Later accepts turn
					// pages, and only then does the control get Accepted.
					if (IsTyping)
					{
						EndTypewriter();
					}
					else if (pageContent != null && pageContent.Count > 0)
					{
						// If the front content is on its last page, it is dropped and the next
						// queued content starts paging. Accepted is only sent once the page queue
						// is empty.
						if (pageContent.Peek().IsLastPage)
						{
							pageContent.Dequeue();
							if (pageContent.Count > 0)
							{
								pageContent.Peek().NextPage(UseTypewriter ? typewriterContent : null);
								UpdateTypewriterFinishedObjectState();
							}
							else
							{
								control.Accepted(this);
							}
						}
						else
						{
							pageContent.Peek().NextPage(UseTypewriter ? typewriterContent : null);
							UpdateTypewriterFinishedObjectState();
						}
					}
					else
					{
						control.Accepted(this);
					}
				}
				else
				{
					boxSettings.Audio.PlayFail();
				}
			}
		}		/// <summary>
		/// Asks the box from the outside to terminate the typewriter or go the next page of the content.
		/// </summary>
		/// <returns>Returns 'True' if the box reacted to the call.</returns>
		public virtual bool ExternalAccept ()
		{
			// Unlike the button, this ignores focus and controllability. It never sends Accepted
			// to the control.
			if (control != null && IsOpen && !Maki.UI.Drag.IsDragging)
			{
				if (IsTyping)
				{
					EndTypewriter();
					return true;
				}
				else if (pageContent != null && pageContent.Count > 0)
				{
					// When the last page of the last content is reached, the content is still
					// dequeued but 'false' is returned. The caller then handles the accept itself.
					if (pageContent.Peek().IsLastPage)
					{
						pageContent.Dequeue();
						if (pageContent.Count > 0)
						{
							pageContent.Peek().NextPage(UseTypewriter ? typewriterContent : null);
							UpdateTypewriterFinishedObjectState();
							return true;
						}
					}
					else
					{
						pageContent.Peek().NextPage(UseTypewriter ? typewriterContent : null);
						UpdateTypewriterFinishedObjectState();
						return true;
					}
				}
			}
			return false;
		}		/// <summary>
		/// Used when the player want to click the ok/accept button.
		/// </summary>
		protected virtual void InternalAccept()
		{
			// Hold-accept progress and the input axes are reset, so the same press does not
			// trigger again on the next frame.
			Maki.Control.ResetHoldAccept(false);
			Maki.InputKeys.ResetInputAxes(boxSettings.resetUnityInput);
			// With inputs shown and text finished, accept goes to the selected input. Otherwise it
			// acts as the ok button.
			if (inputList != null && inputList.Count > 0 && !IsTyping)
			{
				// Accept fails if no input is selected, or the selected one is inactive, hidden or
				// refuses. The fail sound then plays from the input if there is one, else from the
				// box.
				if (selectedIndex < 0 || selectedIndex >= inputList.Count || !inputList[selectedIndex].IsActive || inputList[selectedIndex].IsHidden || !inputList[selectedIndex].Accept())
				{
					if (selectedIndex >= 0 && selectedIndex < inputList.Count)
					{
						inputList[selectedIndex].Play(UIBoxAudioType.Fail);
					}
					else
					{
						boxSettings.Audio.PlayFail();
					}
				}
			}
			else
			{
				if (settings.inputSettings.okButtonComponent != null)
				{
					// This only plays the button's click feedback. The actual handling comes from
					// the direct call below.
					settings.inputSettings.okButtonComponent.InvokeOnClick(OkButtonClicked);
				}
				OkButtonClicked();
			}
		}		/// <summary>
		/// Called when the cancel button gets clicked.
		/// </summary>

		public virtual void CancelButtonClicked()
		{
			if (control != null && IsOpen && IsControlable && CheckInputFocus() && !Maki.UI.Drag.IsDragging)
			{
				RequestFocus();
				if (control.IsCancelButtonActive(this))
				{
					if (IsTyping)
					{
						EndTypewriter();
					}
					else
					{
						control.Canceled(this);
					}
				}
				else
				{
					boxSettings.Audio.PlayFail();
				}
			}
		}		/// <summary>
		/// Return if the box and status of the currently selected content require hold accept.
		/// </summary>
		protected virtual bool UseHoldAccept()
		{
			// The selected input's own setting overrides the box setting.
			if (inputList != null && selectedIndex >= 0 && selectedIndex < inputList.Count)
			{
				return inputList[selectedIndex].UseHoldAccept;
			}
			return boxSettings.useHoldAccept;
		}		/// <summary>
		/// Sets the content object for the optional header section.
		/// </summary>
		/// <param name="content">The content to display on the header, leave empty to display nothing.</param>
		public virtual void SetHeaderContent(UIContent content)
		{
			settings.inputSettings.headerContent.SetContent(content);
			updateColorChangers = true;
		}		/// <summary>
		/// Builds the inputs from a list of input contents.
		/// </summary>
		/// <param name="content">The list of input contents being used.</param>
		public virtual void SetInputs<T>(List<T> content) where T : UIInputContent
		{
			if (content != null && content.Count > 0)
			{
				for (int i = 0; i < content.Count; i++)
				{
					AddInput(i, content[i]);
				}
				// Inputs left over from a longer earlier list are removed, and existing ones are
				// reused by index.
				ClearInputsFrom(content.Count);
			}
			else
			{
				ClearInputs();
			}
		}		/// <summary>
		/// Builds the inputs from a set of input contents.
		/// </summary>
		/// <param name="content">The list of input contents being used.</param>
		public virtual void SetInputs<T>(params T[] content) where T : UIInputContent
		{
			if (content != null && content.Length > 0)
			{
				for (int i = 0; i < content.Length; i++)
				{
					AddInput(i, content[i]);
				}
				ClearInputsFrom(content.Length);
			}
			else
			{
				ClearInputs();
			}
		}		public virtual void SetInputList<T>(List<T> list) where T : UIInputComponent
		{
			// The list replaces all inputs as given. The components are not initialized or pooled
			// here.
			selectedIndex = -1;
			FireSelectionChanged();
			if (inputList == null)
			{
				inputList = new List<UIInputComponent>();
				selectableObjects = new HashSet<UnityEngine.GameObject>();
			}
			else
			{
				inputList.Clear();
				selectableObjects.Clear();
			}
			inputList.AddRange(list);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].Selectable != null)
				{
					selectableObjects.Add(list[i].Selectable.gameObject);
				}
			}
			updateColorChangers = true;
			inputsChanged = true;

		}		/// <summary>
		/// Updates how many inputs this menu has, creating/deleting remaining inputs from this instance.
		/// </summary>
		/// <param name="index">The index of the input to update.</param>
		/// <param name="content">The content to set for the input.</param>
		public virtual void AddInput(int index, UIInputContent content)
		{
			if (content != null)
			{
				if (inputList == null)
				{
					inputList = new List<UIInputComponent>();
					selectableObjects = new HashSet<UnityEngine.GameObject>();
				}
				if (inputAddedHandler != null)
				{
					inputAddedHandler(content);
				}
				UIInputComponent input = null;
				// An input at this index is reused only if it fits the content. A custom input
				// must come from the same prefab.
				if (index < inputList.Count && inputList[index] != null)
				{
					if (content.HasCustomInput)
					{
						UnityUICustomInputSettings settings = content.CustomInput as UnityUICustomInputSettings;
						if (settings != null)
						{
							if (inputList[index].Prefab == settings.prefab.StoredAsset)
							{
								input = inputList[index];
							}
							else
							{
								//Check in inputs following the current index so we can swap it (also allows duplicate prefabs)
								for (int i = index + 1; i < inputList.Count; i++)
								{
									if (inputList[i].Prefab == settings.prefab.StoredAsset)
									{
										input = inputList[i];
										inputList.RemoveAt(i);
										inputList.Insert(index, input);
										break;
									}
								}
							}
						}
					}
					else
					{
						input = inputList[index];
					}
				}
				// No reusable input was found, so a new one is created. Create receives the placed
				// inputs, which it may use as templates.
				if (input == null)
				{
					input = UIInputComponent.Create(content, this, index, settings.inputSettings.placedInputs, settings.inputSettings.inputParent != null ? settings.inputSettings.inputParent.transform : transform, true);
					if (input != null)
					{
						// The new input is inserted rather than appended. A mismatching input at
						// this index moves down and is dealt with by a later call or by
						// ClearInputsFrom.
						inputList.Insert(index, input);
					}
				}
				if (input != null)
				{
					// Sibling order follows call order, so calling with ascending indexes makes
					// the layout order match the list.
					input.Transform.SetAsLastSibling();
					if (input.Selectable != null)
					{
						selectableObjects.Add(input.Selectable.gameObject);
					}
					content.InputObject = input.gameObject;
					input.Init(this, this, index);
					input.SetContent(content, UseTypewriter ? typewriterContent : null);
					// Hidden inputs stay inactive. Inactive inputs stay disabled when the setting
					// is HIDE.
					if (!input.IsHidden && (MenuControlInactiveInputHandling.HIDE != boxSettings.Controls.inputInactiveHandling || input.IsActive))
					{
						input.GameObject.SetActive(true);
					}
					// The selection cursor is kept last among its siblings, so it draws on top of
					// the inputs.
					if (settings.inputSettings.selectionCursor != null && settings.inputSettings.selectionCursor.transform.parent == input.Transform.parent)
					{
						settings.inputSettings.selectionCursor.transform.SetAsLastSibling();
					}
				}
				updateColorChangers = true;
				inputsChanged = true;
			}

		}		/// <summary>
		/// Get the content of the specified input index.
		/// </summary>
		/// <param name="index">The input index.</param>
		/// <returns>The content instance being used on the input.</returns>

		public virtual UIInputContent GetInput(int index)
		{
			if (inputList != null && index >= 0 && index < inputList.Count && inputList[index] != null)
			{
				return inputList[index].Content;
			}
			return null;
		}		/// <summary>
		/// Get the list of contents from the current inputs.
		/// </summary>
		public virtual List<UIInputContent> GetInputs ()
		{
			List<UIInputContent> result = new List<UIInputContent>();
			if (inputList != null)
			{
				for (int i = 0; i < inputList.Count; i++)
				{
					if (inputList[i] != null)
					{
						result.Add(inputList[i].Content);
					}
				}
			}
			return result;
		}		/// <summary>
		/// Get the input bounds in screen space.
		/// </summary>
		/// <param name="index">The index of the input.</param>

		public virtual UnityEngine.Rect GetInputBounds(int index)
		{
			if (inputList != null && index >= 0 && index < inputList.Count && inputList[index] != null && inputList[index].RectTransform != null)
			{
				// The world position is converted into virtual-resolution pixels with a top-left
				// origin, then shifted from the pivot to the top-left corner. For a 200x40 input
				// at pivot (0.5,0.5), x moves left by 100 and y up by 20.
				UnityEngine.Vector2 screenPosition = (UnityEngine.Vector2)Maki.UI.DefaultScreenMatrix.RevertMatrix.MultiplyPoint3x4(UnityEngine.RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, inputList[index].RectTransform.position));
				screenPosition.x -= inputList[index].RectTransform.sizeDelta.x * inputList[index].RectTransform.pivot.x;
				screenPosition.y = (Maki.UISystem.defaultScreen.y - (screenPosition.y + inputList[index].RectTransform.sizeDelta.y * (1f - inputList[index].RectTransform.pivot.y)));
				// The animation offset is removed, so shakes and fades don't move the reported
				// bounds.
				screenPosition.x -= animationOffset.x;
				screenPosition.y -= animationOffset.y;
				return new UnityEngine.Rect(screenPosition, inputList[index].RectTransform.sizeDelta);
			}
			// An invalid index falls back to the bounds of the whole box.
			return ScreenBounds;
		}		///<summary>Return the amount of inputs this box has.</summary>

		public virtual int InputCount
		{
			get
			{
				return inputList != null ? inputList.Count : 0;
			}
		}		/// <summary>
		/// Gets a UI input from the pool, if it's present.
		/// </summary>
		/// <param name="prefab">The prefab the input is currently using.</param>

		public virtual UIInputComponent GetFromPool(UnityEngine.GameObject prefab)
		{
			if (inputPool != null && inputPool.Count > 0)
			{
				Queue<UIInputComponent> pool;
				if (inputPool.TryGetValue(prefab, out pool) && pool.Count > 0)
				{
					return pool.Dequeue();
				}
			}
			return null;
		}		/// <summary>
		/// Remove all inputs from this menu instance.
		/// </summary>

		public virtual void ClearInputs()
		{
			selectedIndex = -1;
			FireSelectionChanged();
			ClearInputsFrom(0);
		}		/// <summary>
		/// Remove inputs from this instance starting from the given index value.
		/// </summary>
		/// <param name="index">The starting reference index to delete inputs from.</param>
		public virtual void ClearInputsFrom(int index)
		{
			// An index at or beyond the count does nothing, so the pool and selection stay
			// untouched.
			if (inputList != null && index < inputList.Count)
			{
				if (inputPool == null)
				{
					inputPool = new Dictionary<UnityEngine.GameObject, Queue<UIInputComponent>>();
				}
				while (index < inputList.Count)
				{
					UIInputComponent input = inputList[index];
					inputList.RemoveAt(index);
					if (input.Selectable != null)
					{
						selectableObjects.Remove(input.Selectable.gameObject);
					}
					// The global cursor tooltip is dropped if it belongs to an input being
					// removed, so no tooltip is left pointing at pooled content.
					if (input.Content != null && Maki.UI.UICursorContent == input.Content.Tooltip)
					{
						Maki.UI.UICursorContent = null;
					}
					// Inputs created from a prefab are pooled per prefab for reuse. Inputs without
					// a prefab are only hidden.
					if (input.Prefab != null)
					{
						input.SetContent(null);
						input.GameObject.SetActive(false);
						Queue<UIInputComponent> pool;
						if (!inputPool.TryGetValue(input.Prefab, out pool))
						{
							pool = new Queue<UIInputComponent>();
							inputPool.Add(input.Prefab, pool);
						}
						pool.Enqueue(input);
					}
					else
					{
						input.GameObject.SetActive(false);
					}
				}
				// A selection past the new end moves to the last remaining input. If no inputs
				// remain, the target is -1 and the selection clears.
				if (selectedIndex >= inputList.Count)
				{
					SelectedIndex = inputList.Count - 1;
				}
				if (selectedIndex < 0 && settings.inputSettings.selectionCursor != null)
				{
					settings.inputSettings.selectionCursor.SetTarget(null);
				}
				updateColorChangers = true;
				inputsChanged = true;
			}

		}		/// <summary>
		/// Called when the player selects the input.
		/// </summary>
		/// <param name="index">The input's references index.</param>
		public virtual void InputSelected(int index)
		{
			//Check if the box at all accepts input
			if (control != null && IsOpen && IsControlable && !IsTyping && index >= 0 && index < inputList.Count)
			{
				//Update selection and notify the control that the selected input changes
				if (selectedIndex != index)
				{
					//Play audio to indicate the selection change
					inputList[index].Play(UIBoxAudioType.Cursor);
				}
				SelectedIndex = index;
			}
		}		/// <summary>
		/// Called when the input gets accepted.
		/// </summary>
		/// <param name="index">The input's references index.</param>

		public virtual void InputAccepted(int index)
		{
			//Check if the box at all accepts input
			if (control is IUIBoxInput && IsOpen && IsControlable && !IsTyping && index >= 0 && index < inputList.Count)
			{
				// The input's own schematics take priority over the box-wide input schematics.
				inputList[index].Play(UIBoxAudioType.Accept);
				if (inputList[index] != null && inputList[index].InputSchematics != null)
				{
					inputList[index].InputSchematics.InputAccepted(this);
				}
				else
				{
					Schematics.inputs.InputAccepted(this);
				}
				//Notify the control that an input got confirmed
				((IUIBoxInput)control).InputAccepted(this, index);
			}
		}		/// <summary>
		/// Called when an input's content values are manipulated.
		/// </summary>
		/// <param name="index">The input's references index.</param>

		public virtual void InputValueChanged(int index)
		{
			//Check if the box at all accepts input
			if (control is IUIBoxInputChanged && IsOpen && IsControlable && index >= 0 && index < inputList.Count)
			{
				((IUIBoxInputChanged)control).InputChanged(this, index);
			}
		}		/// <summary>
		/// Get the tooltip of the selected input.
		/// </summary>

		public virtual IContent GetSelectedTooltip ()
		{
			if (control != null && IsOpen && IsControlable && !IsTyping && inputList != null && selectedIndex >= 0 && selectedIndex < inputList.Count)
			{
				return inputList[selectedIndex].Content.Tooltip;
			}
			return null;
		}		/// <summary>
		/// Set the highlighter of an input.
		/// </summary>
		/// <param name="index">The index of the input.</param>
		/// <param name="highlight">'True' to enable the highlight.</param>
		/// <param name="color">The color to use.</param>
		public virtual void HighlightInput(int index, bool highlight, UnityEngine.Color color)
		{
			if (inputList != null && index >= 0 && index < inputList.Count && inputList[index] != null && inputList[index].Content != null)
			{
				// White is used as the neutral highlight when the highlight is off.
				inputList[index].Content.HighlightColor = highlight ? color : UnityEngine.Color.white;
			}
		}		/// <summary>
		/// Returns if inactive inputs should be hidden for this box instance.
		/// </summary>
		public virtual bool IsHideInactiveInputs ()
		{
			return MenuControlInactiveInputHandling.HIDE == BoxSettings.Controls.inputInactiveHandling;
		}		/// <summary>
		/// Gets the scroll rect of the box's content.
		/// </summary>
		public virtual UnityEngine.UI.ScrollRect GetInputScrollRect()
		{
			return settings.contentScrollRect;
		}		/// <summary>
		/// Builds the tab buttons from a list of button input contents.
		/// </summary>
		/// <param name="content">The list of input contents being used.</param>
		public virtual void SetTabButtons<T>(List<T> content) where T : UIButtonInputContent
		{
			if (content != null && content.Count > 0)
			{
				for (int i = 0; i < content.Count; i++)
				{
					AddTabButton(i, content[i]);
				}
				ClearTabsFrom(content.Count);
			}
			else
			{
				ClearTabs();
			}
		}		/// <summary>
		/// Builds the tab buttons from a set of button input contents.
		/// </summary>
		/// <param name="content">The list of input contents being used.</param>
		public virtual void SetTabButtons<T>(params T[] content) where T : UIButtonInputContent
		{
			if (content != null && content.Length > 0)
			{
				for (int i = 0; i < content.Length; i++)
				{
					AddTabButton(i, content[i]);
				}
				ClearTabsFrom(content.Length);
			}
			else
			{
				ClearTabs();
			}
		}		/// <summary>
		/// Updates how many tab buttons this menu has, creating/deleting remaining tab buttons from this instance.
		/// </summary>
		/// <param name="index">The index of the input to update.</param>
		/// <param name="content">The content to set for the input.</param>
		public virtual void AddTabButton(int index, UIButtonInputContent content)
		{
			if (content != null)
			{
				if (tabButtonList == null)
				{
					tabButtonList = new List<UITabButton>();
				}
				//Get button component from list or create it
				UITabButton button = null;
				// Tabs are reused and swapped by prefab in the same way as inputs.
				if (index < tabButtonList.Count && tabButtonList[index] != null)
				{
					if (content.HasCustomInput)
					{
						UnityUICustomInputSettings settings = content.CustomInput as UnityUICustomInputSettings;
						if (settings != null)
						{
							if (tabButtonList[index].Prefab == settings.prefab.StoredAsset)
							{
								button = tabButtonList[index];
							}
							else
							{
								//Check in inputs following the current index so we can swap it (also allows duplicate prefabs)
								for (int i = index + 1; i < tabButtonList.Count; i++)
								{
									if (tabButtonList[i].Prefab == settings.prefab.StoredAsset)
									{
										button = tabButtonList[i];
										tabButtonList.RemoveAt(i);
										tabButtonList.Insert(index, button);
										break;
									}
								}
							}
						}
					}
					else
					{
						button = tabButtonList[index];
					}
				}
				if (button == null)
				{
					button = UITabButton.Create(content, this, index);
					if (button != null)
					{
						tabButtonList.Insert(index, button);
					}
				}
				if (button != null)
				{
					button.Transform.SetAsLastSibling();
					button.Init(this, this, index);
					button.SetContent(content);
					// Hidden tabs stay inactive. Inactive tabs also stay inactive when tab
					// inactive handling is HIDE.
					if (!button.IsHidden && (MenuControlInactiveInputHandling.HIDE != boxSettings.Controls.tabInactiveHandling || button.IsActive))
					{
						button.GameObject.SetActive(true);
					}
					if (settings.tabSettings.selectionCursor != null && settings.tabSettings.selectionCursor.transform.parent == button.Transform.parent)
					{
						settings.tabSettings.selectionCursor.transform.SetAsLastSibling();
					}
				}
				updateColorChangers = true;
			}

		}		/// <summary>
		/// Gets a UI Tab Button from the pool, if it's present.
		/// </summary>
		/// <param name="prefab">The prefab the input is currently using.</param>

		public virtual UITabButton GetTabFromPool(UnityEngine.GameObject prefab)
		{
			if (tabButtonPool != null && tabButtonPool.Count > 0)
			{
				Queue<UITabButton> pool;
				if (tabButtonPool.TryGetValue(prefab, out pool) && pool.Count > 0)
				{
					return pool.Dequeue();
				}
			}
			return null;
		}		/// <summary>
		/// Clear all the tabs of this box.
		/// </summary>
		public virtual void ClearTabs()
		{
			ClearTabsFrom(0);

		}		/// <summary>
		/// Clear tabs starting from the specified index.
		/// </summary>
		/// <param name="index">The index to start clearing tabs from.</param>

		public virtual void ClearTabsFrom(int index)
		{
			if (tabButtonList != null && index < tabButtonList.Count)
			{
				if (tabButtonPool == null)
				{
					tabButtonPool = new Dictionary<UnityEngine.GameObject, Queue<UITabButton>>();
				}
				while (index < tabButtonList.Count)
				{
					UITabButton button = tabButtonList[index];
					tabButtonList.RemoveAt(index);
					// Tabs are pooled per prefab in the same way as inputs.
					if (button.Prefab != null)
					{
						button.SetContent(null);
						button.GameObject.SetActive(false);
						Queue<UITabButton> pool;
						if (!tabButtonPool.TryGetValue(button.Prefab, out pool))
						{
							pool = new Queue<UITabButton>();
							tabButtonPool.Add(button.Prefab, pool);
						}
						pool.Enqueue(button);
					}
					else
					{
						button.GameObject.SetActive(false);
					}
				}
				// If no tabs remain, the target is -1, and SelectTab with an empty list resets the
				// index to 0.
				if (selectedTabIndex >= tabButtonList.Count)
				{
					SelectedTab = tabButtonList.Count - 1;
				}
				if (selectedTabIndex < 0 && settings.tabSettings.selectionCursor != null)
				{
					settings.tabSettings.selectionCursor.SetTarget(null);
				}
				updateColorChangers = true;
			}

		}		/// <summary>
		/// Called when the previous tab button gets clicked.
		/// </summary>

		public virtual void PreviousTabButtonClicked()
		{
			if (control != null && control is IUIBoxTab && IsOpen && IsControlable && tabButtonList != null && tabButtonList.Count > 0)
			{
				// SelectTab applies wrapping, clamping and skipping, so going below 0 is allowed.
				int lastindex = SelectedTab;
				SelectedTab = lastindex - 1;
			}
		}		/// <summary>
		/// Called when the next tab button gets clicked.
		/// </summary>

		public virtual void NextTabButtonClicked()
		{
			if (control != null && control is IUIBoxTab && IsOpen && IsControlable && tabButtonList != null && tabButtonList.Count > 0)
			{
				int lastindex = SelectedTab;
				SelectedTab = lastindex + 1;
			}
		}

		///<summary>Flag to specify if this UI box should support drag sort events.</summary>
		public virtual bool CanDragSort
		{
			get
			{
				return canDragSort;
			}
			set
			{
				canDragSort = value;
			}
		}		/// <summary>
		/// Called when a drag and drop event gets received.
		/// </summary>
		/// <param name="drag">The drag info.</param>
		public virtual bool DropReceived(DragInfo drag)
		{
			int index = -1;
			if (inputList != null)
			{
				//Check drag sort
				if (CanDragSort && control is IUIBoxDragSort && drag.UIOrigin == (IUIBox)this && (!(drag.Content is UIInputContent) || !((UIInputContent)drag.Content).BlockDragSort))
				{
					float distance = float.PositiveInfinity;
					for (int i = 0; i < inputList.Count; i ++)
					{
						if (inputList[i] != null && !inputList[i].Content.BlockDragSort)
						{
							UnityEngine.Vector2 localPoint;
							// The local point is relative to each input's pivot, so its length is
							// the cursor's distance from that pivot. The nearest sortable input
							// becomes the drop target.
							UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(inputList[i].RectTransform, UnityEngine.Input.mousePosition, canvas != null ? canvas.worldCamera : null, out localPoint);
							float tempDistance = UnityEngine.Vector2.Distance(localPoint, UnityEngine.Vector2.zero);
							if (tempDistance < distance)
							{
								index = i;
								distance = tempDistance;
							}
						}
					}
					// Dropping on the dragged input's own position is not a sort. It falls through
					// to the normal drop handling.
					if (index != -1 && index != drag.Index)
					{
						if (Maki.UISettings.dragDrop.dropSetSelection)
						{
							InputSelected(index);
						}
						((IUIBoxDragSort)control).DragSort(this, drag.Index, index);
						return true;
					}
					index = -1;
				}
				//Check if this UI receives the drop
				for (int i = 0; i < inputList.Count; i++)
				{
					if (inputList[i] != null && inputList[i].IsCursorOver)
					{
						index = i;
						if (Maki.UISettings.dragDrop.dropSetSelection)
						{
							InputSelected(i);
						}
						break;
					}
				}
			}
			if (dropReceivers == null)
			{
				dropReceivers = new List<IUIBase>();
			}
			// Only active children are searched. The list includes this box itself, which the loop
			// skips to avoid recursion.
			GetComponentsInChildren<IUIBase>(false, dropReceivers);
			for (int i = 0; i < dropReceivers.Count; i++)
			{
				if (dropReceivers[i] != this && dropReceivers[i].DropReceived(drag))
				{
					// The cached list is emptied each time so it keeps no references between
					// drops.
					dropReceivers.Clear();
					return true;
				}
			}
			dropReceivers.Clear();
			if (control is IUIBoxDrop)
			{
				// Index is -1 when no input is under the cursor.
				return ((IUIBoxDrop)control).DropReceived(this, index, drag);
			}
			return false;
		}		/// <summary>
		/// Handle input checking.
		/// </summary>
		protected virtual bool IsControlTick()
		{
			// A 'true' result means the control handled the tick. Box-level key handling is then
			// skipped.
			if (control != null)
			{
				if (IsControlable)
				{
					if (IsFocused)
					{
						return control.Tick(this);
					}
					else
					{
						control.UnfocusedTick(this);
						return true;
					}
				}
				else
				{
					control.NotControlableTick(this);
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Process the control scheme for the box and update the logic for the inputs.
		/// </summary>
		public virtual void Tick(float delta)
		{
			if (boxSettings != null)
			{
				// Color changers are collected before layout and input handling, so components
				// added since the last frame take the tint.
				if (updateColorChangers)
				{
					UpdateColorChangers();
				}
				if (inputsChanged)
				{
					FireInputsChanged();
				}
				UpdateLayoutPosition(delta);
				// Placement updates even while the box is opening or closing. Timers, typing and
				// input only run while it is open.
				if (IsOpen)
				{
					if (!isHidden)
					{
						if (closeAfterTimeout > 0)
						{
							// Unscaled time is used, so timed closing and typing continue while
							// the time scale is 0.
							closeAfterTimeout -= UnityEngine.Time.unscaledDeltaTime;
							if (closeAfterTimeout <= 0)
							{
								Close();
							}
						}
						if (IsTyping)
						{
							if (typewriterWaitTimeout > 0)
							{
								typewriterWaitTimeout -= UnityEngine.Time.unscaledDeltaTime;
							}
							else
							{
								typewriterTimeout -= UnityEngine.Time.unscaledDeltaTime;
								if (typewriterTimeout <= 0)
								{
									// The interval shrinks as the text speed rises. A base
									// interval of 0.05 s at text speed 2 gives 0.025 s per step.
									float interval = boxSettings.Typewriter.interval / Maki.Game.TextSpeed;
									// This counts how many steps fit into the frame and keeps the
									// fraction for later frames. At a 0.06 s frame and a 0.025 s
									// interval, 2.4 is added: 2 steps apply now and 0.4 carries
									// over.
									typewriterAccumulated += UnityEngine.Time.unscaledDeltaTime / interval;
									int count = (int)typewriterAccumulated;
									typewriterAccumulated -= count;
									// At least one step is applied even when fewer than one whole
									// step has built up, so typing never stalls on a fast frame.
									// The content may raise the wait timeout through the ref
									// argument to pause typing. It returns 'true' once its text is
									// fully shown.
									if (typewriterContent.Peek().UpdateTypewriter(boxSettings.Typewriter.indexIncrease * UnityEngine.Mathf.Max(1, count), ref typewriterWaitTimeout))
									{
										// Only the front content types at a time. Dequeuing it
										// lets the next queued content start on a later tick.
										UIContentComponent comp = typewriterContent.Dequeue();
										comp.EndTypewriter();
									}
									// The timeout is set to the full interval rather than reduced
									// by the overshoot, because the overshoot is already counted
									// in the accumulated value.
									typewriterTimeout = interval;
								}
								typewriterAudioTimeout -= UnityEngine.Time.unscaledDeltaTime;
								if (typewriterAudioTimeout <= 0)
								{
									// The sound call returns the time until the sound may play
									// again, so how often the sound plays is set by the typewriter
									// settings.
									typewriterAudioTimeout = boxSettings.Typewriter.PlaySound();
								}
								// The last content just finished. The finished object and the
								// ok/cancel states must be refreshed now, because no later tick
								// reaches this branch once IsTyping is false.
								if (!IsTyping)
								{
									UpdateTypewriterFinishedObjectState();
									UpdateButtonStates();
								}
							}
						}
					}
					// Only the focused, controllable box checks keys, and only when the control
					// left the tick unhandled.
					if (control != null && !IsControlTick() && IsControlable && IsFocused)
					{
						//Check custom input
						Schematics.CheckInput(this);
						//Update ok/cancel button states
						CheckUpdateButtonStates();
						//Check hold accept
						if (InputKey.GetButton(boxSettings.Controls.holdAcceptKey.StoredAsset, control.InputID) && UseHoldAccept())
						{
							if (Maki.Control.HoldAccept(boxSettings.Controls.holdAcceptTime, delta, false) && Maki.Control.CheckAcceptAllowed())
							{
								InternalAccept();
							}

						}
						else
						{
							Maki.Control.ResetHoldAccept(false);
							//Check accept key
							if (InputKey.GetButton(boxSettings.Controls.acceptKey.StoredAsset, control.InputID) && !UseHoldAccept())
							{
								if (Maki.Control.CheckAcceptAllowed())
								{
									InternalAccept();
								}
							}
							//Check cancel key
							else if (InputKey.GetButton(boxSettings.Controls.cancelKey.StoredAsset, control.InputID))
							{
								// The axes are reset, so the cancel press is not read again by
								// other boxes this frame.
								Maki.InputKeys.ResetInputAxes(boxSettings.resetUnityInput);
								// While text is typing, cancel only completes the text and plays
								// the selected input's cancel sound.
								if (IsTyping)
								{
									if (settings.inputSettings.cancelButtonComponent != null)
									{
										settings.inputSettings.cancelButtonComponent.InvokeOnClick(CancelButtonClicked);
									}
									if (inputList != null && selectedIndex >= 0 && selectedIndex < inputList.Count)
									{
										inputList[selectedIndex].Play(UIBoxAudioType.Cancel);
									}
									EndTypewriter();
								}
								else
								{
									// The selected input gets the cancel first. If it refuses, is
									// invalid or nothing is selected, the cancel button is used.
									if (inputList == null || selectedIndex < 0 || selectedIndex >= inputList.Count || !inputList[selectedIndex].IsActive || inputList[selectedIndex].IsHidden || !inputList[selectedIndex].Cancel())
									{
										if (settings.inputSettings.cancelButtonComponent != null)
										{
											settings.inputSettings.cancelButtonComponent.InvokeOnClick(CancelButtonClicked);
										}
										CancelButtonClicked();
									}

								}
							}
							else
							{
								//Check page change
								if (InputKey.GetButton(boxSettings.Controls.scrollTopKey.StoredAsset, control.InputID))
								{
									ScrollToTop();
									// Scroll keys return early, so CheckScrollAxis is skipped for
									// this frame.
									return;
								}
								if (InputKey.GetButton(boxSettings.Controls.scrollBottomKey.StoredAsset, control.InputID))
								{
									ScrollToBottom();
									return;
								}
								if (tabButtonList != null && tabButtonList.Count > 0)
								{
									if (InputKey.GetButton(boxSettings.Controls.nextTabKey.StoredAsset, control.InputID))
									{
										// The key state is reset, so a held tab key switches only
										// one tab per press.
										boxSettings.Controls.nextTabKey.StoredAsset.Settings.Reset();
										tabButtonList[selectedTabIndex].Play(UIBoxAudioType.TabChange);
										int i = SelectedTab;
										SelectedTab = i + 1;
										return;
									}
									else if (InputKey.GetButton(boxSettings.Controls.previousTabKey.StoredAsset, control.InputID))
									{
										boxSettings.Controls.previousTabKey.StoredAsset.Settings.Reset();
										tabButtonList[selectedTabIndex].Play(UIBoxAudioType.TabChange);
										int i = SelectedTab;
										SelectedTab = i - 1;
										return;
									}
								}
								if (pageContent != null && pageContent.Count > 0)
								{
									if (InputKey.GetButton(boxSettings.Controls.nextPageKey.StoredAsset, control.InputID))
									{
										boxSettings.Audio.PlayPageChange();
										pageContent.Peek().ChangePage(1);
										UpdateTypewriterFinishedObjectState();
										return;
									}
									else if (InputKey.GetButton(boxSettings.Controls.previousPageKey.StoredAsset, control.InputID))
									{
										boxSettings.Audio.PlayPageChange();
										pageContent.Peek().ChangePage(-1);
										UpdateTypewriterFinishedObjectState();
										return;
									}
								}
								//Check input
								if (inputList != null && inputList.Count > 0)
								{
									//Do not use inputs while the box is typing
									if (!IsTyping)
									{
										UnityEngine.Vector3 inputAxis = new UnityEngine.Vector3(boxSettings.Controls.horizontalInputAxis.GetAxis(control.InputID), boxSettings.Controls.verticalInputAxis.GetAxis(control.InputID), 0);
										// Axis values within ±0.3 are a dead zone and count as
										// released.
										if (inputAxis.x >= -0.3f && inputAxis.x <= 0.3f && inputAxis.y >= -0.3f && inputAxis.y <= 0.3f)
										{
											//Reset hold state
											selectionHolding = false;

											//Reduce the delay to move next time, in case the player already pressed it
											if (selectionTimeout > UnityEngine.Time.realtimeSinceStartup + boxSettings.CursorTimeout)
											{
												selectionTimeout = UnityEngine.Time.realtimeSinceStartup + boxSettings.CursorTimeout;
											}
										}
										// This compares against real time, so the delay is not
										// affected by the time scale.
										bool movedSelection = selectionTimeout < UnityEngine.Time.realtimeSinceStartup;
										//Check selected input axis
										if (selectedIndex >= 0 && selectedIndex < inputList.Count && inputList[selectedIndex].CheckInput(inputAxis, movedSelection))
										{
											//Input overridden behaviour used
											return;
										}
										//Do not change input until the timeout passed
										if (movedSelection)
										{
											if (selectedIndex == -1)
											{
												//Set initial selection
												if (inputAxis.x < -0.3f || inputAxis.x > 0.3f || inputAxis.y < -0.3f || inputAxis.y > 0.3f)
												{
													SelectedIndex = 0;
													inputList[selectedIndex].Play(UIBoxAudioType.Cursor);
													SetSelectionTimeout();
													return;
												}
											}
											else if (settings.inputSettings.horizontalInputChange != 0 || settings.inputSettings.verticalInputChange != 0)
											{
												//Check axis increase/decrease
												if (settings.inputSettings.horizontalInputChange != 0 && (inputAxis.x < -0.3f || inputAxis.x > 0.3f))
												{
													if (inputAxis.x < -0.3f)
													{
														SelectedIndex -= settings.inputSettings.horizontalInputChange;
													}
													else if (inputAxis.x > 0.3f)
													{
														SelectedIndex += settings.inputSettings.horizontalInputChange;
													}
													inputList[selectedIndex].Play(UIBoxAudioType.Cursor);
													SetSelectionTimeout();
													return;
												}
												if (settings.inputSettings.verticalInputChange != 0 && (inputAxis.y < -0.3f || inputAxis.y > 0.3f))
												{
													if (inputAxis.y < -0.3f)
													{
														// Screen up is a positive axis, so down raises the
														// index and up lowers it.
														SelectedIndex += settings.inputSettings.verticalInputChange;
													}
													else if (inputAxis.y > 0.3f)
													{
														SelectedIndex -= settings.inputSettings.verticalInputChange;
													}
													inputList[selectedIndex].Play(UIBoxAudioType.Cursor);
													SetSelectionTimeout();
													return;
												}
											}
											else if (!gameObject.activeInHierarchy)
											{
												if (inputAxis.y < -0.3f || inputAxis.y > 0.3f)
												{
													if (inputAxis.y < -0.3f)
													{
														SelectedIndex++;
													}
													else if (inputAxis.y > 0.3f)
													{
														SelectedIndex--;
													}
													inputList[selectedIndex].Play(UIBoxAudioType.Cursor);
													SetSelectionTimeout();
													return;
												}
											}
											else if ((inputAxis.x < -0.3f || inputAxis.x > 0.3f || inputAxis.y < -0.3f || inputAxis.y > 0.3f) && inputList[selectedIndex].Selectable != null)
											{
												// The nearest input in the pressed direction is
												// chosen from the rects. The delay is set even when
												// none is found, so a held key doesn't search every
												// frame.
												int next = FindNextInput(inputList[selectedIndex], inputAxis);
												if (next >= 0)
												{
													SelectedIndex = next;
													inputList[selectedIndex].Play(UIBoxAudioType.Cursor);
												}
												SetSelectionTimeout();
												return;
											}
											//Check scroll axis
											if (boxSettings.Controls.useInputScroll && boxSettings.Controls.inputScroll.HasInput(control.InputID) && settings.inputSettings.scrollRect != null)
											{
												float scrollAxis = boxSettings.Controls.inputScroll.GetAxis(control.InputID);
												// Scrolling up selects the nearest input above that
												// isn't fully visible, or input 0 if all are
												// visible, and scrolls so it shows.
												if (scrollAxis >= 0.3f)
												{
													int newIndex = 0;
													//Find new selection
													for (int i = selectedIndex - 1; i >= 0; i--)
													{
														if (!UIExtensions.IsFullyVisible(settings.inputSettings.scrollRect, inputList[i].RectTransform))
														{
															newIndex = i;
															break;
														}
													}
													SelectedIndex = newIndex;
													SetSelectionTimeout();
													if (boxSettings.Controls.inputScroll.useAxis)
													{
														inputList[selectedIndex].Play(UIBoxAudioType.Cursor);
													}
													//Scroll to the element
													UIExtensions.ScrollToUp(settings.inputSettings.scrollRect, inputList[selectedIndex].RectTransform);
												}
												else if (scrollAxis <= -0.3f)
												{
													// Scrolling down selects the nearest input below
													// that isn't fully visible, or the last input.
													int newIndex = inputList.Count - 1;
													//Find new selection
													for (int i = selectedIndex + 1; i < inputList.Count; i++)
													{
														if (!UIExtensions.IsFullyVisible(settings.inputSettings.scrollRect, inputList[i].RectTransform))
														{
															newIndex = i;
															break;
														}
													}
													SelectedIndex = newIndex;
													SetSelectionTimeout();
													if (boxSettings.Controls.inputScroll.useAxis)
													{
														inputList[selectedIndex].Play(UIBoxAudioType.Cursor);
													}
													//Scroll to the element
													UIExtensions.ScrollToDown(settings.inputSettings.scrollRect, inputList[selectedIndex].RectTransform);
												}
											}
										}
									}
								}
							}
						}
					}
					// Content scrolling runs for an open box even while the control handles the
					// tick or the box is unfocused.
					CheckScrollAxis();
				}
			}
		}		protected virtual int FindNextInput(UIInputComponent currentInput, UnityEngine.Vector3 direction)
		{
			UnityEngine.RectTransform currentRectTransform = currentInput.transform as UnityEngine.RectTransform;
			direction = direction.normalized;
			// The direction is turned into the input's local space, so rotated UIs pick the edge
			// point on the correct side.
			UnityEngine.Vector3 localPoint = UnityEngine.Quaternion.Inverse(currentInput.transform.rotation) * direction;
			UnityEngine.Vector3 pointOnRectEdge = currentInput.transform.TransformPoint(UIExtensions.GetPointOnRectEdge(currentRectTransform, localPoint));
			float bestScore = float.NegativeInfinity;
			int result = -1;
			UnityEngine.Vector2 maxDist = UnityEngine.Vector2.zero;
			for (int i = 0; i < inputList.Count; i++)
			{
				if (inputList[i] != null && inputList[i] != currentInput && !inputList[i].IsHidden && (inputList[i].IsActive || BoxSettings.Controls.inputInactiveHandling == MenuControlInactiveInputHandling.NORMAL))
				{
					UnityEngine.RectTransform otherRectTransform = inputList[i].transform as UnityEngine.RectTransform;
					UnityEngine.Vector3 otherPos = otherRectTransform != null ? (UnityEngine.Vector3)otherRectTransform.rect.center : UnityEngine.Vector3.zero;
					UnityEngine.Vector3 dirToOtherPos = inputList[i].transform.TransformPoint(otherPos) - pointOnRectEdge;
					if (maxDist.x < UnityEngine.Mathf.Abs(dirToOtherPos.x))
					{
						maxDist.x = UnityEngine.Mathf.Abs(dirToOtherPos.x);
					}
					if (maxDist.y < UnityEngine.Mathf.Abs(dirToOtherPos.y))
					{
						maxDist.y = UnityEngine.Mathf.Abs(dirToOtherPos.y);
					}
					// Only inputs in front of the edge point count. Dividing by the squared
					// distance favors close, well-aligned inputs. Facing right, an input at (10,0)
					// scores 10/100 = 0.1 and one at (10,10) scores 10/200 = 0.05, so the first
					// wins.
					float distDot = UnityEngine.Vector3.Dot(direction, dirToOtherPos);
					if (distDot > 0)
					{
						float score = distDot / dirToOtherPos.sqrMagnitude;
						if (score > bestScore)
						{
							bestScore = score;
							result = i;
						}
					}
				}
			}
			// When nothing lies ahead and looping is on, the start point moves back against the
			// direction by twice the largest offset seen. Every input is then ahead of it, and the
			// same scoring picks the one on the far side.
			if (result == -1 && boxSettings.Controls.inputLoop)
			{
				//Find the furthest input to the other side
				localPoint = UnityEngine.Quaternion.Inverse(currentInput.transform.rotation) * (UnityEngine.Vector3)((UnityEngine.Vector2)(direction * -1) * (maxDist * 2));
				pointOnRectEdge = currentInput.transform.TransformPoint(localPoint);
				bestScore = float.NegativeInfinity;
				for (int i = 0; i < inputList.Count; i++)
				{
					if (inputList[i] != null && inputList[i] != currentInput && !inputList[i].IsHidden && (inputList[i].IsActive || BoxSettings.Controls.inputInactiveHandling == MenuControlInactiveInputHandling.NORMAL))
					{
						UnityEngine.RectTransform otherRectTransform = inputList[i].transform as UnityEngine.RectTransform;
						UnityEngine.Vector3 otherPos = otherRectTransform != null ? (UnityEngine.Vector3)otherRectTransform.rect.center : UnityEngine.Vector3.zero;
						UnityEngine.Vector3 dirToOtherPos = inputList[i].transform.TransformPoint(otherPos) - pointOnRectEdge;
						float distDot = UnityEngine.Vector3.Dot(direction, dirToOtherPos);
						if (distDot > 0)
						{
							float score = distDot / dirToOtherPos.sqrMagnitude;
							if (score > bestScore)
							{
								bestScore = score;
								result = i;
							}
						}
					}
				}

			}
			return result;
		}		/// <summary>
		/// Delay next selection input check since one occurred.
		/// </summary>
		public virtual void SetSelectionTimeout ()
		{
			// After a move, the longer hold delay applies until the axis is released.
			selectionTimeout = UnityEngine.Time.realtimeSinceStartup + boxSettings.CursorHoldTimeout;
			selectionHolding = true;
		}		/// <summary>
		/// Return if the selection timeout already passed.
		/// </summary>
		public virtual bool TimeoutPassed
		{
			get
			{
				return selectionTimeout < UnityEngine.Time.realtimeSinceStartup;
			}
		}		/// <summary>
		/// Update button states that depend on this box's content.
		/// </summary>

		protected virtual void LateUpdate()
		{
			if (firstTick)
			{
				//Update button states at first
				firstTick = false;
				UpdateButtonStates();
				// Auto-selection only happens when nothing valid is selected, once, on the first
				// late update after opening.
				if (boxSettings.Controls.inputAutoSelectFirst && inputList != null && inputList.Count > 0 && selectedIndex != 0 && (selectedIndex < 0 || selectedIndex >= inputList.Count))
				{
					//Select first input
					SelectedIndex = 0;
				}
			}
			if (!blockColorChangers)
			{
				if (colorChangers != null && colorChangers.Count > 0)
				{
					if (updateColorChangers)
					{
						UpdateColorChangers();
						updateColorChangers = true;
					}
					// The fade color and the tint color are multiplied. An unfocused but
					// controllable box is also darkened by the inactive color.
					UnityEngine.Color col = color * tintColor;
					if (IsControlable && isFocusable && !IsFocused && boxSettings.InactiveColor.setColor)
					{
						col *= boxSettings.InactiveColor.color;
					}
					// With a canvas group, alpha goes to the group and the changers get full
					// alpha, so alpha is not applied twice. A color alpha of 0.5 gives the group
					// 0.5 and each changer 1.
					if (canvasGroup != null)
					{
						canvasGroup.alpha = col.a;
						col.a = 1f;
					}
					for (int i = 0; i < colorChangers.Count; i++)
					{
						if (colorChangers[i] != null)
						{
							colorChangers[i].UpdateColors(col);
						}
						else
						{
							// A destroyed changer leaves a null entry, so the list is collected
							// again next time.
							updateColorChangers = true;
						}
					}
				}
				else if (canvasGroup != null)
				{
					// Without changers, only alpha is applied, through the canvas group.
					canvasGroup.alpha = color.a * tintColor.a;
				}
			}

		}		/// <summary>
		/// Gather color changers from children and cache their holders.
		/// </summary>
		protected virtual void UpdateColorChangers()
		{
			// Inactive children are included, so parts shown later already carry the box reference
			// and the color.
			gameObject.GetComponentsInChildren(true, colorChangers);
			for (int i = 0; i < colorChangers.Count; i++)
			{
				colorChangers[i].UpdateRenderers();
				colorChangers[i].SetBox(this);
			}
			updateColorChangers = false;
		}		/// <summary>
		/// Checks scroll rect input axis and pushes scrolling area.
		/// </summary>
		protected virtual void CheckScrollAxis()
		{
			if (settings.contentScrollRect != null && control != null)
			{
				UnityEngine.Vector2 inputAxis = UnityEngine.Vector2.zero;
				if (boxSettings.Controls.useScrollAxis)
				{
					if (boxSettings.Controls.scrollAxisUnfocused || IsFocused)
					{
						inputAxis = new UnityEngine.Vector2(InputKey.GetAxis(boxSettings.Controls.scrollHorizontalAxis.StoredAsset, control.InputID), InputKey.GetAxis(boxSettings.Controls.scrollVerticalAxis.StoredAsset, control.InputID));
					}
				}
				else if (IsFocused && (inputList == null || inputList.Count == 0))
				{
					// When inputs are shown, the input axes are used for selection instead, so
					// content only scrolls by them when there are no inputs.
					inputAxis = new UnityEngine.Vector2(boxSettings.Controls.horizontalInputAxis.GetAxis(control.InputID), boxSettings.Controls.verticalInputAxis.GetAxis(control.InputID));
				}
				if (inputAxis != UnityEngine.Vector2.zero)
				{
					UnityEngine.Vector2 pos = settings.contentScrollRect.content.anchoredPosition;
					if (settings.contentScrollRect.horizontal)
					{
						// Content moves against the axis, so pushing right or up scrolls toward
						// content on that side.
						pos.x -= inputAxis.x * boxSettings.ScrollSpeed;
					}
					if (settings.contentScrollRect.vertical)
					{
						pos.y -= inputAxis.y * boxSettings.ScrollSpeed;
					}
					settings.contentScrollRect.content.anchoredPosition = pos;
				}
			}
		}
		#region [ Typewriter ]
		/// <summary>
		/// Returns if the typewriter effect still runs.
		/// </summary>
		public virtual bool IsTyping
		{
			get
			{
				return typewriterContent != null && typewriterContent.Count > 0;
			}
		}		/// <summary>
		/// If 'true', the typewriter effect won't be used for this UI Box instance.
		/// </summary>
		public virtual bool BlockTypewriter
		{
			get
			{
				return blockTypewriter;
			}
			set
			{
				blockTypewriter = value;
			}
		}		/// <summary>
		/// Gets if the typewriter should be used for this UI box based on max typewriter speed the player can use and settings.
		/// </summary>

		protected virtual bool UseTypewriter
		{
			get
			{
				// A text speed of 0 or below turns the typewriter off. This also keeps the
				// interval division in Tick away from 0 for newly set content.
				return Maki.Game.TextSpeed > 0 && !blockTypewriter;
			}
		}		/// <summary>
		/// Update the object state of the typewriter finish game object.
		/// </summary>

		public virtual void UpdateTypewriterFinishedObjectState()
		{
			if (settings.typewriterFinishedObject != null)
			{
				// The finished object only shows once typing is done and the box has no inputs.
				settings.typewriterFinishedObject.SetActive((inputList == null || inputList.Count == 0) && !IsTyping);
			}
			UpdateButtonStates();
		}		/// <summary>
		/// Immediately finish all typewriters.
		/// </summary>

		public virtual void EndTypewriter()
		{
			if (IsTyping)
			{
				// Every queued content is completed, not only the one currently typing.
				while (typewriterContent.Count > 0)
				{
					UIContentComponent component = typewriterContent.Dequeue();
					component.EndTypewriter();
				}
				UpdateTypewriterFinishedObjectState();
			}
		}
		#endregion
		///<summary>Returns if this box is currently focused.</summary>
		public virtual bool IsFocused
		{
			get
			{
				return Maki.UI.Focus == this;
			}
		}		/// <summary>
		/// Defines if this box can be focused.
		/// </summary>
		public bool IsFocusable
		{
			get
			{
				return isFocusable;
			}
			set
			{
				isFocusable = value;
			}
		}		/// <summary>
		/// Request that this UI box get focus.
		/// </summary>
		public virtual void RequestFocus ()
		{
			// Boxes that can't be focused never take focus from others.
			if (isFocusable && !IsFocused)
			{
				Maki.UI.Focus = this;
			}
		}		///<summary>Called when this UI box gains focus.</summary>

		public virtual void FocusGained()
		{
			// The focused box moves to the end of its parent's children, so it draws above the
			// other boxes.
			transform.SetAsLastSibling();
			SetSelectionCursorFocused(true);
			Schematics.FocusGained(this);
			if (control != null)
			{
				control.FocusGained(this);
			}
		}		///<summary>Called when this box loses focus.</summary>

		public virtual void FocusLost()
		{
			SetSelectionCursorFocused(false);
			Schematics.FocusLost(this);
			if (control != null)
			{
				control.FocusLost(this);
			}
		}		/// <summary>
		/// Set the focused state of the selection cursor ui box.
		/// </summary>
		/// <param name="focused">'True' to set the focused state of the selection cursor.</param>
		public virtual void SetSelectionCursorFocused(bool focused)
		{
			if (settings.inputSettings.selectionCursor != null)
			{
				settings.inputSettings.selectionCursor.FocusChanged(focused);
			}
			if (settings.tabSettings.selectionCursor != null)
			{
				settings.tabSettings.selectionCursor.FocusChanged(focused);
			}

		}		/// <summary>
		/// Bring this box to the top of all open boxes.
		/// </summary>
		public virtual void Refocus()
		{
			transform.SetAsLastSibling();
		}		/// <summary>
		/// Check if we can accept inputs based on the box focus and the settings.
		/// </summary>
		public virtual bool CheckInputFocus()
		{
			// While focus is blocked, only the focused box accepts input, whatever the settings
			// say.
			if (Maki.UI.FocusBlocked)
			{
				return IsFocused;
			}
			return boxSettings.Controls.inputUnfocusedSelection || !IsFocusable || IsFocused;
		}		/// <summary>
		/// Set the position by layout, if there is a layout set.
		/// </summary>
		public virtual void UpdateLayoutPosition(float delta)
		{
			if (fadeAnimationOffset != null)
			{
				// The fade sets the animation offset. A shake that runs at the same time adds onto
				// it afterward.
				animationOffset = (UnityEngine.Vector3)fadeAnimationOffset.Tick(delta);
				if (fadeAnimationOffset.Finished)
				{
					fadeAnimationOffset = null;
				}
			}
			if (shakeAnimationOffset != null)
			{
				shakeAnimationOffset.Tick(delta, ref animationOffset);
				if (shakeAnimationOffset.Finished)
				{
					shakeAnimationOffset = null;
				}
			}
			if (fadeScaleFactor != null)
			{
				scaleFactor = fadeScaleFactor.Tick(delta);
				if (fadeScaleFactor.Finished)
				{
					fadeScaleFactor = null;
				}
			}
			// The scale is always derived from the captured original scale, so factors never
			// compound over frames.
			transform.localScale = UnityEngine.Vector3.Scale(originalScale, scaleFactor);
			if (layout != null)
			{
				// The layout may call SetLayoutPosition from here, which can start a move.
				layout.UpdatePlacement();
				if (layoutMove != null)
				{
					transform.position = layoutMove.Tick(delta);
					if (layoutMove.Finished)
					{
						layoutMove = null;
					}

				}
				else if (lastAnimationOffset != animationOffset)
				{
					transform.position = canvas.transform.TransformPoint(CalculateLayoutPosition(lastLayoutPosition.x, lastLayoutPosition.y));
				}
			}
			else if (atGameObject != null)
			{
				PlaceAtGameObject();
			}
			else if (atOtherUI != null)
			{
				PlaceAtOtherUI();
			}
			else if (settings.position.atCursor && settings.position.followCursor && (UIBoxState.Closing != state || settings.position.followAtClose))
			{
				PlaceAtCursorPosition();
			}
			else if (lastAnimationOffset != animationOffset)
			{
				PlaceAtOffset();
			}
			// Clamping runs after placement, so every mode stays inside the padded canvas.
			if (settings.position.limitToScreen)
			{
				ClampToCanvas();
			}
		}		///<summary>The ui layout a layout based ui box is using.</summary>
		public UIBaseLayout Layout
		{
			get
			{
				return layout;
			}
			set
			{
				if (layout != value)
				{
					// While the box is open, it leaves the old layout and joins the new one. While
					// closed, Open adds it later.
					if (UIBoxState.Closed != state && layout != null)
					{
						layout.Remove(this);
					}
					layout = value;
					// Both flags make the next layout placement snap instead of animate.
					forceLayoutPosition = true;
					layoutFirstPlacement = true;
					if (UIBoxState.Closed != state && layout != null)
					{
						layout.Add(this);
					}
				}
			}
		}		/// <summary>
		/// Return the screen space rect bounds of this UI box.
		/// </summary>
		public virtual UnityEngine.Rect ScreenBounds
		{
			get
			{
				UnityEngine.Vector2 screenPosition = (UnityEngine.Vector2)Maki.UI.DefaultScreenMatrix.RevertMatrix.MultiplyPoint3x4(UnityEngine.RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, rectTransform.position));
				// The pivot position becomes the top-left corner in top-left-origin pixels. A
				// 300x200 box at pivot (0.5,0.5) moves 150 left and 100 up.
				screenPosition.x -= Size.x * rectTransform.pivot.x;
				screenPosition.y = (Maki.UISystem.defaultScreen.y - (screenPosition.y + Size.y * (1f - rectTransform.pivot.y)));
				screenPosition.x -= animationOffset.x;
				screenPosition.y -= animationOffset.y;
				return new UnityEngine.Rect(screenPosition, Size);
			}
		}		/// <summary>
		/// Return the size of this UI box in screen space.
		/// </summary>

		public virtual UnityEngine.Vector2 Size
		{
			get
			{
				return rectTransform.sizeDelta;
			}
		}		/// <summary>
		/// Returns the anchor of the RectTransform that should be used for position relative to the UI layout.
		/// </summary>
		public virtual UnityEngine.TextAnchor LayoutAnchor
		{
			get
			{
				return settings.position.layoutAnchor;
			}
		}		/// <summary>
		/// Set the position of this box transform based on a UI layout.
		/// </summary>
		/// <param name="x">The x position in screen space.</param>
		/// <param name="y">The y position in screen space.</param>
		public virtual void SetLayoutPosition(float x, float y)
		{
			// Unchanged positions are skipped unless a forced update is pending, e.g. after a
			// resize or a layout change.
			if (lastLayoutPosition.x != x || lastLayoutPosition.y != y || forceLayoutPosition)
			{
				forceLayoutPosition = false;
				lastLayoutPosition.Set(x, y);
				UnityEngine.Vector2 calculatedPosition = CalculateLayoutPosition(x, y);
				//Use movement to change positions
				if (!layoutFirstPlacement && layout != null && layout.UseMove && UIBoxState.Open == state)
				{
					layoutFirstPlacement = false;
					layoutMove = layout.MoveInterpolation.CreateVector2(rectTransform.position, canvas.transform.TransformPoint(calculatedPosition), layout.MoveTime);
				}
				else
				{
					//Snap to new location
					layoutFirstPlacement = false;
					transform.position = canvas.transform.TransformPoint(calculatedPosition);
				}
			}
		}		/// <summary>
		/// Calculates the screen space pixel position from the given layout position, including the anchors and offsets.
		/// </summary>
		/// <param name="x">The position from the paint layout.</param>
		/// <param name="y">The position from the paint layout.</param>
		protected virtual UnityEngine.Vector2 CalculateLayoutPosition(float x, float y)
		{
			UnityEngine.Vector2 canvasPosition;
			// Layout positions use a top-left origin in virtual pixels. The y axis is flipped
			// against the default screen height and mapped into canvas space. At height 1080, y
			// 100 becomes 980.
			UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, Maki.UI.DefaultScreenMatrix.Matrix.MultiplyPoint3x4(new UnityEngine.Vector2(x, Maki.UISystem.defaultScreen.y - y)), canvas != null ? canvas.worldCamera : null, out canvasPosition);
			// The layout gives the box's top-left corner, so the pivot offset is added. A 300x200
			// box at pivot (0.5,0.5) moves 150 right and 100 down.
			canvasPosition.x += Size.x * rectTransform.pivot.x;
			canvasPosition.y -= Size.y * (1f - rectTransform.pivot.y);
			// This stores the position without the animation offset, so later offset changes can
			// be applied on top.
			lastPlacementPosition = canvas.transform.TransformPoint(canvasPosition);
			canvasPosition.x += animationOffset.x;
			canvasPosition.y += animationOffset.y;
			lastAnimationOffset = animationOffset;
			return canvasPosition;
		}		protected override void OnRectTransformDimensionsChange()
		{
			base.OnRectTransformDimensionsChange();
			if (layout != null)
			{
				// A size change shifts the pivot-based corner, so the next layout position must
				// apply even if the coordinates are the same.
				forceLayoutPosition = true;
				layout.MarkUpdate();
			}

		}		/// <summary>
		/// Get the world bounds within the canvas's content rect transform space.
		/// </summary>

		public virtual UnityEngine.Bounds GetBoundsInCanvas()
		{
			return rectTransform.GetBoundsIn(canvasRectTransform);
		}		/// <summary>
		/// Get the world bounds of a child transform within the canvas's content rect transform space.
		/// </summary>
		/// <param name="rect">The transform to get the bounds of.</param>
		public virtual UnityEngine.Bounds GetBoundsInCanvas (UnityEngine.RectTransform rect)
		{
			return rect.GetBoundsIn(canvasRectTransform);
		}		/// <summary>
		/// Initial starting position for this UI box transform.
		/// </summary>
		public virtual UnityEngine.Vector2 BaseOffset
		{
			get
			{
				return baseOffset;
			}
			set
			{
				baseOffset = value;
				// Callers give y pointing down. Canvas y points up, so (10,20) is stored as
				// (10,-20).
				baseOffset.y = -baseOffset.y;
				if (IsOpeningOrOpen)
				{
					PlaceAtOffset();
				}
			}
		}		/// <summary>
		/// Offset in screen space pixels applied to the base offset.
		/// </summary>

		public virtual UnityEngine.Vector2 ScreenOffset
		{
			get
			{
				return screenOffset;
			}
			set
			{
				screenOffset = value;
				screenOffset.y = -screenOffset.y;
				if (IsOpeningOrOpen)
				{
					PlaceAtOffset();
				}
			}
		}		/// <summary>
		/// Offset in screen space on top of the UI's position.
		/// </summary>

		public virtual UnityEngine.Vector2 AnimationOffset
		{
			get
			{
				return animationOffset;
			}
			set
			{
				// The y axis is flipped as for the other offsets, and placement is refreshed while
				// the box is open.
				animationOffset = value;
				animationOffset.y = -animationOffset.y;
				if (IsOpeningOrOpen)
				{
					UpdateLayoutPosition(0);
				}
			}
		}		/// <summary>
		/// Scale factor of the UI box in space space to apply onto the canvas scale.
		/// </summary>

		public virtual UnityEngine.Vector3 ScaleFactor
		{
			get
			{
				return scaleFactor;
			}
			set
			{
				scaleFactor = value;
				if (IsOpeningOrOpen)
				{
					UpdateLayoutPosition(0);
				}
			}
		}		/// <summary>
		/// Interpolates the 'AnimationOffset' to the specified value.
		/// </summary>
		/// <param name="offset">The target offset.</param>
		/// <param name="interpolation">The interpolation to use.</param>
		/// <param name="duration">The duration in seconds.</param>
		public virtual void FadeAnimationOffset (UnityEngine.Vector2 offset, Interpolation interpolation, float duration)
		{
			// The fade starts from the current offset. Its end value is used as given, without the
			// y flip done by the property.
			fadeAnimationOffset = interpolation.CreateVector2(animationOffset, offset, duration);
		}		/// <summary>
		/// Shakes the animation offset with the use of the shake object.
		/// </summary>

		public virtual void ShakeAnimationOffset (UIShakeMover shake)
		{
			shakeAnimationOffset = shake;
		}		/// <summary>
		/// Interpolates the 'ScaleFactor' to the specified value.
		/// </summary>
		/// <param name="factor">The target factor.</param>
		/// <param name="interpolation">The interpolation to use.</param>
		/// <param name="duration">The duration in seconds.</param>
		public virtual void FadeScaleFactor (UnityEngine.Vector3 factor, Interpolation interpolation, float duration)
		{
			fadeScaleFactor = interpolation.CreateVector3(scaleFactor, factor, duration);
		}

		///<summary>Sets the position of this UI Box to the specified game object.</summary>
		public virtual UnityEngine.GameObject AtGameObject
		{
			get
			{
				return atGameObject;
			}
			set
			{
				if (atGameObject != value)
				{
					atGameObject = value;
					// With this option, the box moves onto a canvas found under the target.
					// Clearing the target moves it back to the original canvas.
					if (settings.position.useAtGameObjectCanvas)
					{
						//Update canvas
						if (atGameObject == null)
						{
							if (canvas != originalCanvas)
							{
								canvas = originalCanvas;
								if (canvas != null)
								{
									transform.SetParent(canvas.transform, false);
									ResetRectTransform();
									GetCanvasRectTransform();
								}
							}
						}
						else
						{
							UnityEngine.Canvas newCanvas = atGameObject.GetComponentInChildren<UnityEngine.Canvas>();
							if (newCanvas != null)
							{
								canvas = newCanvas;
								if (canvas != null)
								{
									transform.SetParent(canvas.transform, false);
									ResetRectTransform();
									GetCanvasRectTransform();
								}
							}
						}
					}
					if (IsOpeningOrOpen)
					{
						// After a target change, the anchored offset is dropped. A cleared target
						// returns the box to its last placement.
						rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
						if (atGameObject == null)
						{
							transform.localPosition = lastPlacementPosition;
						}
						else
						{
							PlaceAtGameObject();
						}
					}
				}
			}
		}		/// <summary>
		/// Sets the position of this UI Box to a point relative to another UI Box.
		/// </summary>
		/// <param name="other">The box to position ourself to.</param>
		/// <param name="anchor">The anchor point of the other box to position ourself, e.g. 'LowerLeft' to place us on the bottom left corner of the other box.</param>

		public virtual void SetRelativeTo (IUIBase other, UnityEngine.TextAnchor anchor)
		{
			atOtherUI = other;
			otherBoxAnchor = anchor;
			if (IsOpeningOrOpen)
			{
				rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
				if (atOtherUI == null)
				{
					transform.localPosition = lastPlacementPosition;
				}
				else
				{
					PlaceAtOtherUI();
				}
			}
		}		/// <summary>
		/// Sets the position of this UI Box to a certain position on the screen.
		/// </summary>
		/// <param name="screenPosition">The position on the screen measured in virtual resolution pixels.</param>
		public virtual void SetScreenPosition (UnityEngine.Vector2 screenPosition)
		{
			atScreenPosition = true;
			// The screen position is stored in canvas-local space with y flipped from top-left
			// pixels, then applied by PlaceAtOffset.
			UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, Maki.UI.DefaultScreenMatrix.Matrix.MultiplyPoint3x4(new UnityEngine.Vector2(screenPosition.x, Maki.UISystem.defaultScreen.y - screenPosition.y)), canvas.worldCamera, out setScreenPosition);
			if (IsOpeningOrOpen)
			{
				PlaceAtOffset();
			}

		}		/// <summary>
		/// Sets the UI position object to follow the cursor.
		/// </summary>

		protected virtual void PlaceAtCursorPosition()
		{
			if (canvas != null)
			{
				// Cursor placement works in real screen pixels, so the offsets are added before
				// conversion. Here the y flip of the stored offsets matches screen y pointing up.
				UnityEngine.Vector2 cursorPosition = UnityEngine.Input.mousePosition + baseOffset + screenOffset + animationOffset;
				cursorPosition += settings.position.cursorOffset;
				UnityEngine.Vector2 canvasPosition;
				UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, cursorPosition, canvas.worldCamera, out canvasPosition);
				transform.position = canvas.transform.TransformPoint(canvasPosition);
			}
		}		/// <summary>
		/// Sets the position of this UI Box to a game object position and the offset properties.
		/// </summary>

		protected virtual void PlaceAtGameObject()
		{
			// The box is only placed at a game object while it is on its original canvas. A box
			// moved onto the target's own canvas keeps its local position there.
			if (canvas != null && canvas == originalCanvas && atGameObject != null && Maki.Game.Camera != null)
			{
				// A negative viewport z means the target is behind the camera, so the box is
				// hidden instead of mirrored onto the screen.
				if (Maki.Game.Camera.WorldToViewportPoint(atGameObject.transform.position).z < 0)
				{
					//Hide box because it's behind the camera
					IsHidden = true;
				}
				else
				{
					IsHidden = false;
					UnityEngine.Vector3 cursorPosition = (UnityEngine.Vector3)UnityEngine.RectTransformUtility.WorldToScreenPoint(Maki.Game.Camera, atGameObject.transform.position);
					UnityEngine.Vector2 canvasPosition;
					UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, cursorPosition + baseOffset + screenOffset + animationOffset, canvas.worldCamera, out canvasPosition);
					transform.position = canvas.transform.TransformPoint(canvasPosition);
				}
			}
		}		/// <summary>
		/// Sets the position of this UI Box relative to another UI box.
		/// </summary>
		protected virtual void PlaceAtOtherUI()
		{
			if (canvas != null && atOtherUI != null)
			{
				UnityEngine.Vector2 pos = UIHelper.GetRectAnchor(atOtherUI.ScreenBounds, otherBoxAnchor);
				UnityEngine.Vector2 canvasPosition;
				// The other UI's bounds use top-left-origin pixels, so the offsets are added in
				// that space before the y flip.
				UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, Maki.UI.DefaultScreenMatrix.Matrix.MultiplyPoint3x4(new UnityEngine.Vector2(pos.x + baseOffset.x + screenOffset.x + animationOffset.x, Maki.UISystem.defaultScreen.y - (pos.y + baseOffset.y + screenOffset.y + animationOffset.y))), canvas.worldCamera, out canvasPosition);
				transform.position = canvas.transform.TransformPoint(canvasPosition);
			}
		}		/// <summary>
		/// Applies the current animation offset to the rect transform position.
		/// </summary>
		public virtual void PlaceAtOffset()
		{
			// This only applies when no other placement mode is active.
			if (canvas != null && !settings.position.atCursor && atOtherUI == null && atGameObject == null)
			{
				if (atScreenPosition)
				{
					lastPlacementPosition = setScreenPosition;
				}
				// All offsets are summed in local space on top of the stored placement position.
				transform.localPosition = lastPlacementPosition + baseOffset + screenOffset + animationOffset;
				lastAnimationOffset = animationOffset;
			}
		}		/// <summary>
		/// Keeps this UI Box within the screen space.
		/// </summary>

		protected virtual void ClampToCanvas()
		{
			if (canvas != null)
			{
				UnityEngine.Vector3 position = rectTransform.localPosition;
				UnityEngine.Rect size = rectTransform.rect;
				ValueHelper.RectAddPadding(ref size, settings.position.screenPadding);
				// This is the range of local positions that keeps the padded rect inside the
				// canvas. A canvas min of (-960,-540) and a box rect min of (-100,-50) give a
				// lowest position of (-860,-490).
				UnityEngine.Vector3 minPosition = canvasRectTransform.rect.min - size.min;
				UnityEngine.Vector3 maxPosition = canvasRectTransform.rect.max - size.max;
				position.x = UnityEngine.Mathf.Clamp(rectTransform.localPosition.x, minPosition.x, maxPosition.x);
				position.y = UnityEngine.Mathf.Clamp(rectTransform.localPosition.y, minPosition.y, maxPosition.y);
				rectTransform.localPosition = position;
			}
		}		/// <summary>
		/// Called when the box got clicked.
		/// </summary>
		public virtual void BoxClicked()
		{
			if (IsOpen)
			{
				RequestFocus();
			}
		}		/// <summary>
		/// Called when the raycast was send on another ui box and obscured this box. Used if 'BlockOthersRaycast' was enabled.
		/// </summary>
		public virtual void OutOfBoxClicked()
		{
			if (IsOpen && control != null)
			{
				control.OutOfBoxClicked(this);
			}
		}		/// <summary>
		/// Return if the cursor is over this box.
		/// </summary>
		public virtual bool IsCursorOver
		{
			get
			{
				if (enabled && gameObject.activeInHierarchy)
				{
					// Any registered cursor receiver counts, so child areas outside the root rect
					// also count as over the box.
					for (int i = 0; i < cursorEvents.Count; i++)
					{
						if (cursorEvents[i].IsCursorOver)
						{
							return true;
						}
					}
				}
				return false;
			}
		}		/// <summary>
		/// Gets/sets the tooltip this box should display.
		/// </summary>
		public virtual IContent Tooltip
		{
			get
			{
				return tooltip;
			}
			set
			{
				tooltip = value;
			}
		}		/// <summary>
		/// Get the tooltip that's active on this box when the cursor is over a UI input.
		/// </summary>
		public virtual IContent CursorOverTooltip
		{
			get
			{
				//Inputs
				if (inputList != null)
				{
					for (int i = 0; i < inputList.Count; i++)
					{
						if (inputList[i] != null && inputList[i].IsCursorOver)
						{
							return inputList[i].Content.Tooltip;
						}
					}
				}
				//Tabs
				if (tabButtonList != null)
				{
					for (int i = 0; i < tabButtonList.Count; i++)
					{
						if (tabButtonList[i] != null && tabButtonList[i].IsCursorOver)
						{
							return tabButtonList[i].Content.Tooltip;
						}
					}
				}
				//Box general tooltip
				if (tooltip != null && IsCursorOver)
				{
					return tooltip;
				}
				return null;
			}
		}		/// <summary>
		/// Gets the index of the input that's currently under the cursor.
		/// </summary>
		public virtual int GetCursorOverInputIndex()
		{
			if (inputList != null)
			{
				for (int i = 0; i < inputList.Count; i++)
				{
					if (inputList[i] != null && inputList[i].IsCursorOver)
					{
						return i;
					}
				}
			}
			return -1;
		}		/// <summary>
		/// Gets/sets the current schematic set for this UI box.
		/// </summary>
		public virtual UIBoxSchematics Schematics
		{
			get
			{
				// A schematic set on this instance comes first, then the settings' set, then the
				// global default.
				if (schematics != null)
				{
					return schematics;
				}
				else if (boxSettings != null)
				{
					return boxSettings.Schematics;
				}
				return Maki.UIBoxes.schematics;
			}
			set
			{
				schematics = value;
			}
		}		/// <summary>
		/// The context object that gets passed to schematic calls.
		/// </summary>
		public virtual object SchematicContext
		{
			get
			{
				return schematicContext;
			}
			set
			{
				schematicContext = value;
			}
		}		/// <summary>
		/// Get the schematic context of the selected input content.
		/// </summary>
		public virtual object GetSelectedInputSchematicContext()
		{
			if (inputList != null && selectedIndex >= 0 && selectedIndex < inputList.Count && inputList[selectedIndex] != null && inputList[selectedIndex].Content != null)
			{
				return inputList[selectedIndex].Content.SchematicContext;
			}
			return null;
		}		/// <summary>
		/// The current UI box extensions if there is one.
		/// </summary>
		public virtual IUIBoxExtension Extension
		{
			get
			{
				return extensionInstance;
			}
		}		/// <summary>
		/// Set the extension of this UI Box.
		/// </summary>
		public virtual void SetExtension (object extension)
		{
			UnityEngine.GameObject extensionGo = extension as UnityEngine.GameObject;
			if (extensionGo != null)
			{
				// Setting the same prefab again keeps the existing instance.
				if (extensionPrefab != extensionGo)
				{
					//Remove old one
					ClearExtension();
					extensionPrefab = extensionGo;
					extensionGameObject = UnityWrapper.Instantiate(extensionGo, settings.inputSettings.inputParent != null ? settings.inputSettings.inputParent.transform : transform);
					if (extensionGameObject != null)
					{
						extensionInstance = extensionGameObject.GetComponentInChildren<IUIBoxExtension>();
						// A prefab without an extension component is destroyed again, and no
						// extension is kept.
						if (extensionInstance != null)
						{
							extensionInstance.Init(this);
						}
						else
						{
							UnityEngine.Object.Destroy(extensionGameObject);
							extensionGameObject = null;
						}
					}
				}
			}
			else
			{
				ClearExtension();
			}
		}		/// <summary>
		/// Destroy the current extension.
		/// </summary>

		public virtual void ClearExtension()
		{
			if (extensionGameObject != null)
			{
				UnityEngine.Object.Destroy(extensionGameObject);
			}
			extensionPrefab = null;
			extensionInstance = null;
			extensionGameObject = null;
		}
		#endregion
		#region [ UnityEngine Callbacks Methods ]
		///<summary>Called when unity serializes this object.</summary>
		public virtual void OnBeforeSerialize()
		{
			// The settings are stored as a data file, because Unity can't serialize the settings
			// object directly.
			serialize_setting = settings.GetData().GetComponentDataFile("settings");

		}		///<summary>Called when unity finished deserializing this object.</summary>
		public virtual void OnAfterDeserialize()
		{
			if (serialize_setting != null)
			{
				// The data file is cleared after loading, so the data lives only in the settings
				// object until the next serialize.
				settings.SetData(serialize_setting.ToDataObject());
				serialize_setting = null;
			}

		}
		#endregion
		#endregion
		#region [[ SUBCLASSES ]]
		/// <summary>
		/// Settings for the content, position, input and tab components of the UI box.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorHelp("Typewriter Finished Object", "Enable a game object when the typewriter effect finished.\nE.g. use this to display a cursor icon when the text is fully displayed.\nThe game object will be enabled immediately if the UI box doesn't use the typewriter effect.")]
			[EditorFoldout("Content Settings", "Select the components that'll display the content of the UI box.", "", new string[] { "Main Content", "Select the 'UI Content' components that handle the main content.", "" })]
			[EditorInfo(allowSceneObjects = true)]
			public UnityEngine.GameObject typewriterFinishedObject;

			[EditorHelp("Description Component", "Select the 'UI Content' component that handles the description content.\nThe description displays the selected input's description content.")]
			[EditorFoldout("Other Components", "Select components for displaying description, portraits and the scroll rect of the content.", "")]
			[EditorInfo(allowSceneObjects = true)]
			public UIContentComponent descriptionComponent;

			[EditorHelp("Content Scroll Rect", "Optionally select the 'Scroll Rect' component in case the content is viewed within a scrolling area.\nThis is used to scroll via horizontal/vertical keys (if no inputs are displayed).")]
			[EditorEndFoldout(2)]
			[EditorInfo(allowSceneObjects = true)]
			public UnityEngine.UI.ScrollRect contentScrollRect;

			[EditorFoldout("Position Settings", "Settings related to the positioning of the UI box, e.g. following the cursor or UI layout anchors.", "")]
			[EditorEndFoldout]
			public UIPositionSettings position = new UIPositionSettings();

			[EditorEndFoldout]
			public UIContentSetting mainContent = new UIContentSetting();

			[EditorFoldout("Title Content", "Select the 'UI Content' components that handle title/name content.\nLeave empty if no title/name is used.", "")]
			[EditorEndFoldout]
			public UIContentSetting titleContent = new UIContentSetting();

			[EditorFoldout("Portrait Content", "Select the 'UI Portrait' components that handle the portrait content.", "")]
			[EditorEndFoldout]
			public UIPortraitSetting portraitContent = new UIPortraitSetting();

			[EditorFoldout("Input Settings", "Settings related to ok/cancel buttons and other input components of the UI box.", "")]
			[EditorEndFoldout]
			public UIBoxInputSettings inputSettings = new UIBoxInputSettings();

			[EditorFoldout("Tab Buttons", "Define tab button settings to be used for displaying tabs.", "")]
			[EditorEndFoldout]
			public UIBoxTabSettings tabSettings = new UIBoxTabSettings();
		}
		#endregion
	}
}
