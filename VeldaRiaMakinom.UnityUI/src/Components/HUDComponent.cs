using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.UI;
using TMPro;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A HUD Component instance of <see cref="P:Makinom2.HUD"/>.
	/// </summary>
	[AddComponentMenu("Makinom/UI/HUD/HUD")]
	public class HUDComponent : HUDContentProviderComponent, IHUD, ISerializationCallbackReceiver
	{
		[NonSerialized]
		public HUDComponent.Settings settings = new HUDComponent.Settings();

		/// <summary>
		/// Class for the <see cref="P:Makinom2.HUD.Settings"/>.
		/// </summary>
		public class Settings : BaseData
		{
			/// <summary>
			/// Grouping of position-handling for this HUD.
			/// </summary>
			[EditorFoldout("Position Settings", "Settings related to the positioning of the HUD, e.g. following the cursor or UI layout anchors.")]
			[EditorEndFoldout]
			public UIPositionSettings position = new UIPositionSettings();

			public Settings() {}
		}

		// Color changers need updating when UI is first initialized so they are properly collected.
		protected bool updateColorChangers = true;
		protected bool blockColorChangers = false;

		protected bool autoOpen = false;
		protected bool initialized = false;

		/// <summary>
		/// The current open/close state of the HUD.
		/// </summary>
		protected UIBoxState state = UIBoxState.Closed;
		protected bool isHidden = false;
		protected bool isClickable = true;
		protected float closeAfterTimeout = 0f;
		protected bool removeAfterClose = false;
		protected Color color = Color.white;
		protected Color tintColor = Color.white;

		/// <summary>
		/// Locally saved settings, referenced with an instance created via <see cref="M:Makinom.UnityUISystem.CreateHUD"/>.
		/// </summary>
		protected HUDSetting hudSettings;
		/// <summary>
		/// A reference to the prefab used to initialize this HUD.
		/// </summary>
		protected GameObject prefab;
		/// <summary>
		/// Local reference to the UI layer, on which the HUD is placed on via hierarchy.
		/// </summary>
		protected UILayerSetting uiLayer;

		/// <summary>
		/// Local reference to the <see cref="T:UnityEngine.RectTransform"/> of the HUD.
		/// </summary>
		protected RectTransform rectTransform;
		/// <summary>
		/// Unchanged reference to the starting canvas, set via <see cref="M:Makinom.UnityUISystem.CreateHUD"/>.<br />
		/// null when initializing HUD via <see cref="M:Makinom.UnityUISystem.CreateHUDImmediately"/>.
		/// </summary>
		protected Canvas originalCanvas = null;
		/// <summary>
		/// The currently used <see cref="T:UnityEngine.Canvas"/> that contains this HUD element.<br />
		/// Will be changed when <see cref="P:Makinom2.HUDComponent.AtGameObject"/> is used and the other GameObject contains a canvas.
		/// </summary>
		protected Canvas canvas = null;
		/// <summary>
		/// <see cref="P:Makinom2.HUDComponent.CanvasGroup"/> reference to the canvas.
		/// </summary>
		protected CanvasGroup canvasGroup = null;
		/// <summary>
		/// The <see cref="T:UnityEngine.RectTransform"/> of the <see cref="P:Makinom2.HUDComponent.canvas"/>.
		/// </summary>
		protected RectTransform canvasRectTransform = null;

		/// <summary>
		/// The HUD control is used to pass certain events during the lifetime of the box.
		/// </summary>
		/// <remarks>
		/// Components attached as controls can have additional context menu items and provide extra information in the Unity Inspector.
		/// </remarks>
		protected HUDInstance control = null;

		/// <summary>
		/// All cached <see cref="P:Makinom2.UI.UIReceiveCursorEvents.ReceiveCursorEventsInfo"/> components within this HUD.
		/// </summary>
		protected List<UIReceiveCursorEvents> cursorEvents = null;

		/// <summary>
		/// Defines the interpolation to use on open and close.
		/// </summary>
		[Header("Open/Close")]
		[Tooltip("Define the behaviour that'll be used when opening/showing this UI.")]
		public UIStateChange openStateChange = new UIStateChange();
		/// <summary>
		/// Defines the interpolation to use on open and close.
		/// </summary>
		[Tooltip("Define the behaviour that'll be used when closing/removing this UI.")]
		public UIStateChange closeStateChange = new UIStateChange();

		/// <summary>
		/// Cached <see cref="T:Makinom2.BaseWaitForAnim"/> used in <see cref="P:Makinom2.HUDComponent.openStateChange"/> and <see cref="P:Makinom2.HUDComponent.closeStateChange"/>.
		/// </summary>
		/// <remarks>
		/// A wrapper for any execution in this HUD after a transition may be finished (Animation or Animator).
		/// </remarks>
		protected BaseWaitForAnim animationWrapper = null;

		/// <summary>
		/// Cached HUD <see cref="T:UIColorChanger"/> components to set their colors.
		/// </summary>
		protected List<UIColorChanger> colorChangers = null;

		/// <summary>
		/// Assign Tooltip data you can use for Unity tooltips.
		/// </summary>
		/// <remarks>
		/// <seealso cref="P:Makinom2.HUDComponent.CursorOverTooltip"/>
		/// </remarks>
		protected IContent tooltip;

		/// <summary>
		/// List of all registered <see cref="T:Makinom2.UI.IHUDHUDDrop"/> to be called.
		/// </summary>
		protected List<IHUDDrop> dropTargets = null;

		/// <summary>
		/// Base UI layout this HUD is placed on.
		/// </summary>
		/// <remarks>
		/// A HUD can only be part of one layout class!
		/// </remarks>
		protected UIBaseLayout layout = null;
		/// <summary>
		/// Flags if the placement position should be forced, even if values are the same.
		/// </summary>
		/// <remarks>
		/// As this might lead to commands always being executed, even if the update is part of a constant update cycle, <see cref="F:Makinom2.HUDComponent.layoutFirstPlacement"/> will be used for a fresh placement.
		/// </remarks>
		protected bool forceLayoutPosition = false;
		/// <summary>
		/// Flags the first placement operation to trigger, in case of a forced update (<see cref="F:Makinom2.HUDComponent.forceLayoutPosition"/>).
		/// </summary>
		protected bool layoutFirstPlacement = false;
		/// <summary>
		/// Caches the last layout position.
		/// </summary>
		protected Vector2 lastLayoutPosition = Vector2.zero;
		/// <summary>
		/// Interpolation on layout anchors to allow moving of Boxes, when updating (to support animated splitters).
		/// </summary>
		protected Interpolation.Vector2Instance layoutMove = null;
		/// <summary>
		/// Original position of the layout.
		/// </summary>
		protected Vector3 originalPosition = Vector3.zero;
		/// <summary>
		/// Cache HUD position, to allow <see cref="P:Makinom2.HUDComponent.AnimationOffset"/> to adjust it's position, if used before <see cref="F:Makinom2.UI.UIBaseLayout.Add"/> command.
		/// </summary>
		protected Vector3 lastPlacementPosition = Vector3.zero;

		/// Position shifting
		/// <summary>
		/// Positional offset, defined before GUI adjustments.
		/// </summary>
		protected Vector3 baseOffset = Vector3.zero;
		/// <summary>
		/// Positional offset, defined for GUI adjustments, e.g. moving HUD closer to screen edges (like tooltips).
		/// </summary>
		protected Vector3 screenOffset = Vector3.zero;
		/// <summary>
		/// Interpolation instance used in <see cref="M:Makinom2.HUDComponent.FadeAnimationOffset(UnityEngine.Vector2,Makinom2.Interpolation.Interpolation,System.Single)"/>.
		/// </summary>
		protected Interpolation.Vector2Instance fadeAnimationOffset = null;
		/// <summary>
		/// Instance used in <see cref="M:Makinom2.HUDComponent.ShakeAnimationOffset(Makinom2.UI.UIShakeAnimation.UIShakeMover)"/>.
		/// </summary>
		protected UIShakeMover shakeAnimationOffset = null;
		/// <summary>
		/// Positional offset, only used for animation, e.g. fading in and out of the screen when opening/showing and closing/hiding boxes.
		/// </summary>
		public Vector3 animationOffset = Vector3.zero;
		protected Vector3 lastAnimationOffset = Vector3.zero;
		/// <summary>
		/// Original local scale of the HUD.
		/// </summary>
		protected Vector3 originalScale = Vector3.one;
		/// <summary>
		/// Scale defined individually, e.g. to be used bei animation.
		/// </summary>
		public Vector3 scaleFactor = Vector3.one;
		/// <summary>
		/// Interpolation instance used in <see cref="M:Makinom2.HUDComponent.FadeScaleFactor(UnityEngine.Vector3,Makinom2.Interpolation.Interpolation,System.Single)"/>.
		/// </summary>
		protected Interpolation.Vector3Instance fadeScaleFactor = null;

		/// <summary>
		/// Local GameObject to match with <see cref="P:Makinom2.HUDComponent.CursorPos"/> or <see cref="F:Makinom2.HUDComponent.otherBoxAnchor"/>, can only be set if <see cref="P:Makinom2.UI.UIPositionSettings.useAtGameObjectCanvas"/> is turned on.
		/// </summary>
		protected GameObject atGameObject = null;
		protected IUIBase atOtherUI = null;
		protected TextAnchor otherBoxAnchor = TextAnchor.UpperLeft;
		protected bool atScreenPosition = false;
		protected Vector2 setScreenPosition = Vector2.zero;

		/// <summary>
		/// Flags if conditional schematics are registered.
		/// </summary>
		protected bool conditionalIsRegistered = false;
		/// <summary>
		/// List of <see cref="T:Makinom2.VariableHandler"/> used in conditional schematics to ease unregister calls.
		/// </summary>
		protected List<VariableHandler> conditionalUnregisterHandlers = null;
		/// <summary>
		/// Flags used internally in Status element visibility updates.
		/// </summary>
		protected bool[] conditionalCheckResult = null;

		// Serialized references for ISerializationCallbackReceiver
		[SerializeField, HideInInspector] private ComponentDataFile serialize_setting;
		#region ISerializationCallbackReceiver
		/// <inheritdoc/>
		public virtual void OnBeforeSerialize()
		{
			// Settings are stored as a data file for Unity serialization since the settings field
			// is not serialized itself.
			serialize_setting	= settings.GetData().GetComponentDataFile("settings", false);
		}
		/// <inheritdoc/>
		public virtual void OnAfterDeserialize()
		{
			if(serialize_setting != null)
			{
				settings.SetData(serialize_setting.ToDataObject());
				// Cleared after loading so the data is held only in settings until the next
				// serialization.
				serialize_setting = null;
			}
		}
		#endregion

		#region UI Initialization
		/// <summary>
		/// Initializes the basic HUD.
		/// </summary>
		/// <remarks>
		/// This function is always called when creating a new HUD, even when you init via <see cref="M:Makinom.UnityUISystem.CreateHUDImmediately"/>.
		/// </remarks>
		/// <param name="settings">Settings with book formatting, to create each individual instance of a HUD.</param>
		/// <param name="canvas">Canvas in which the HUD is initialized, null for <see cref="M:Makinom.UnityUISystem.CreateHUD"/>.</param>
		/// <param name="prefab">The original prefab of the HUD.</param>
		public virtual void Init(HUDSetting settings, UILayerAsset layerAsset, Canvas canvas, GameObject prefab)
		{
			// Initialize data
			this.hudSettings	= settings;
			this.prefab			= prefab;
			this.uiLayer		= (layerAsset != null) ? layerAsset.Settings : UnityUISystem.Handler.DefaultLayer;

			// Initialize basic UI components
			this.originalCanvas = canvas;
			this.canvas			= canvas;

			// Without a canvas the parent RectTransform is used, which needs the transform
			// hierarchy to already be in place.
			GetCanvasRectTransform();

			this.canvasGroup 		= GetComponent<CanvasGroup>();

			this.rectTransform	= GetComponent<RectTransform>();

			if(canvas != null)
			{
				// HUDs created with a canvas start inactive and become active only through Open.
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Caches the canvas rect transform.
		/// </summary>
		protected virtual void GetCanvasRectTransform()
		{
			// Get RectTransform based on canvas
			canvasRectTransform = (canvas != null) ?
				canvas.GetComponent<RectTransform>() : ((transform.parent != null) ?
				transform.parent.GetComponent<RectTransform>() :
				null);
		}

		/// <summary>
		/// Resets HUD rect transform to starting values.
		/// </summary>
		/// <remarks>
		/// Required to copy values from the prefab since the canvas change triggers a rect transform change during processing, which in return corrupts most values like anchors.
		/// </remarks>
		protected virtual void ResetRectTransform()
		{
			if(prefab != null)
			{
				RectTransform other = prefab.GetComponent<RectTransform>();

				rectTransform.anchoredPosition = other.anchoredPosition;
				rectTransform.anchorMin = other.anchorMin;
				rectTransform.anchorMax = other.anchorMax;
				rectTransform.offsetMin = other.offsetMin;
				rectTransform.offsetMax = other.offsetMax;
				rectTransform.pivot = other.pivot;
			}
		}

		/// <summary>
		/// Called on default Unity life cycle, handles a couple of initializations.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			// WaitForTransition for Animation/Animator
			Animator animator = GetComponentInChildren<Animator>();
			if(animator != null)
			{
				animationWrapper = new WaitForAnimatorTrigger(animator);
			}
			else
			{
				Animation animation = GetComponentInChildren<Animation>();
				if(animation != null)
				{
					animationWrapper = new WaitForAnimation(animation);
				}
			}

			// Initialize UIReceiveCursorEvents components during Awake for an early release.
			cursorEvents = new List<UIReceiveCursorEvents>();
			// Inactive children are included so receivers under hidden parts are also registered.
			GetComponentsInChildren<UIReceiveCursorEvents>(true, cursorEvents);
			for(int i = 0; i < cursorEvents.Count; i++)
			{
				cursorEvents[i].Register(this);
			}

			colorChangers = new List<UIColorChanger>();

			initialized = true;

			if(autoOpen)
			{
				Open();
			}
		}

		/// <see cref="M:Makinom2.HUD.RequestContentRefresh"/>
		public virtual void RequestContentRefresh()
		{
			ForceUserUpdate(user);
		}
		#endregion // UI Initialization

		/// <inheritdoc />
		virtual public HUDSetting HUDSettings
		{
			get { return hudSettings; }
		}
		/// <inheritdoc />
		virtual public UILayerSetting UILayer
		{
			get { return uiLayer; }
		}
		/// <inheritdoc />
		override public IHUD RootHUD
		{
			get { return this; }
		}

		/// <inheritdoc cref="P:Makinom2.HUD.Control" />
		virtual public HUDInstance Control
		{
			set { this.control = value; }
			get { return control; }
		}

		/// <inheritdoc />
		virtual public Color Color
		{
			get { return color; }
			set
			{
				// No need to run updates if nothing has changed.
				if(color != value)
				{
					color = value;
					UpdateColors();
				}
			}
		}

		/// <inheritdoc />
		virtual public Color TintColor
		{
			get { return tintColor;	}
			set
			{
				if(tintColor != value)
				{
					tintColor = value;
					UpdateColors();
				}
			}
		}

		/// <inheritdoc />
		virtual public bool BlockColorChangers
		{
			get { return blockColorChangers; }
			set { blockColorChangers = value; }
		}

		/// <summary>
		/// <see cref="P:Makinom2.HUD.IsHidden"/>
		/// </summary>
		virtual public bool IsHidden
		{
			get { return isHidden; }
			set
			{
				if(isHidden != value)
				{
					isHidden = value;

					// Keep Box Hidden even when fully Opened
					if(UIBoxState.Closed != state)
					{
						// A closed HUD stays inactive regardless of the hidden flag; Open applies
						// the flag when it activates.
						gameObject.SetActive(!isHidden);
					}
				}
			}
		}

		/// <inheritdoc />
		virtual public UIBoxState State
		{
			get { return state; }
		}

		/// <inheritdoc />
		virtual public bool IsOpen
		{
			get { return UIBoxState.Open == state; }
		}

		/// <inheritdoc />
		virtual public bool IsOpeningOrOpen
		{
			get
			{
				return UIBoxState.Opening == state || UIBoxState.Open == state;
			}
		}

		/// <inheritdoc />
		virtual public bool IsClosingOrClosed
		{
			get
			{
				return UIBoxState.Closing == state || UIBoxState.Closed == state;
			}
		}

		/// <inheritdoc />
		virtual public bool IsClickable
		{
			get { return isClickable; }
			set
			{
				if(isClickable != value)
				{
					isClickable = value;

					// Inactive children are included, so CanvasGroups under inactive objects
					// are updated as well.
					CanvasGroup[] comps =  GetComponentsInChildren<CanvasGroup>(true);
					if(comps != null)
					{
						for(int i = 0; i < comps.Length; i++)
						{
							if(comps[i] != null)
							{
								comps[i].blocksRaycasts = isClickable;
							}
						}
					}
				}
			}
		}

		#region UI Open/Close States
		/// <see cref="M:Makinom2.HUD.Open"/>
		public virtual void Open()
		{
			// A pending delayed open is dropped so a direct Open cannot be repeated later by the
			// coroutine.
			if(openDelayed != null)
			{
				Maki.StopCoroutine(openDelayed);
				openDelayed = null;
			}

			// Wait possibly with opening until HUD is usable
			if(!initialized)
			{
				autoOpen = true;
			}
			else
			{
				// Open when closed, or while closing
				if(UIBoxState.Open != state && UIBoxState.Opening != state)
				{
					// Closed -> Opening, store default parameters.
					if(UIBoxState.Closed == state)
					{
						originalPosition	= transform.localPosition;
						lastPlacementPosition = originalPosition;
						originalScale		= transform.localScale;
					}
					// Closing -> Opening, reset
					else
					{
						// Reopening mid-close restores the resting transform and drops animation
						// leftovers from the close transition.
						transform.localPosition	= originalPosition;
						lastPlacementPosition = originalPosition;
						transform.localScale	= originalScale;

						animationOffset			= Vector3.zero;
						scaleFactor				= Vector3.one;
					}

					// Use a set screen position as starting position
					if(atScreenPosition)
					{
						transform.localPosition = setScreenPosition;
						lastPlacementPosition = setScreenPosition;
					}

					// Set HUD Component state
					state = UIBoxState.Opening;

					if(animationWrapper != null)
					{
						animationWrapper.Reset();
					}

					// Use Layout position if available
					if(layout != null)
					{
						layout.Add(this);
					}

					// Set position based on settings
					else if(settings.position.atCursor)
					{
						PlaceAtCursorPosition();
					}

					// Update position individually.
					UpdateLayoutPosition(0f);

					// Forces the colour changer list to be rebuilt on the next colour update,
					// since children may differ after reopening.
					updateColorChangers = true;

					Maki.UI.AddHUD(this);

					// A hidden HUD stays inactive while opening; IsHidden activates it later.
					if(!isHidden)
					{
						gameObject.SetActive(true);
					}

					// BeforeOpen Schematic Implementation
					if(hudSettings != null)
					{
						// With waiting enabled, BeforeOpen is given DoOpen as callback; a false
						// return means it will not call back, so DoOpen runs here.
						if(hudSettings.Schematics.WaitBeforeOpen)
						{
							if(!hudSettings.Schematics.BeforeOpen(this, DoOpen))
							{
								DoOpen();
							}
						}
						else
						{
							hudSettings.Schematics.BeforeOpen(this, null);
							DoOpen();
						}
					}
					else
					{
						DoOpen();
					}
				}
			}
		}
		/// <summary>
		/// Internal call, to use state changes.
		/// </summary>
		protected virtual void DoOpen()
		{
			// Required because the BeforeOpen wait might have used CancelDelayedOpen to overwrite state.
			if(state == UIBoxState.Opening)
			{
				openStateChange.Use(animationWrapper, Opened, true);
			}
		}
		/// <see cref="Makinom.HUD.Open"/>
		public virtual void Open(float delay)
		{
			if(delay > 0f)
			{
				openDelayed = Maki.StartCoroutine(OpenDelay(delay));
			}
			else
			{
				Open();
			}
		}

		protected Coroutine openDelayed = null;
		protected virtual System.Collections.IEnumerator OpenDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			openDelayed = null;
			Open();
		}
		/// <see cref="M:Makinom2.HUD.CancelDelayedOpen"/>
		public virtual bool CancelDelayedOpen()
		{
			if(openDelayed != null)
			{
				// Opening immediately also stops the running delay coroutine inside Open.
				Open();
				return true;
			}

			return false;
		}

		// Called when HUD is fully opened
		protected virtual void Opened()
		{
			// Ignores a finished open transition if the HUD started closing meanwhile.
			if(state == UIBoxState.Opening)
			{
				// AfterOpen Schematic Implementation
				if(hudSettings != null)
				{
					if(hudSettings.Schematics.WaitAfterOpen)
					{
						if(!hudSettings.Schematics.AfterOpen(this, DoOpened))
						{
							DoOpened();
						}
					}
					else
					{
						hudSettings.Schematics.AfterOpen(this, null);
						DoOpened();
					}
				}
				else
				{
					DoOpened();
				}
			}
		}
		protected virtual void DoOpened()
		{
			state = UIBoxState.Open;

			// Register Conditional Schematics
			InitConditionalSchematics();
			RegisterConditionalSchematics();
			// May be used to re-register call backs, when user changes.
			UserChangeBefore += UnregisterConditionalSchematics;
			UserChangeAfter += ReRegisterConditionalSchematics;
		}
		/// <see cref="Makinom.HUD.CloseAfter"/>
		public virtual void CloseAfter(float time)
		{
			closeAfterTimeout = time;
		}
		/// <see cref="Makinom.HUD.Close"/>
		public virtual void Close()
		{
			// Set before the schematics run so DoClose and Closed can detect a reopen that
			// interrupts the close.
			state = UIBoxState.Closing;

			// BeforeClose Schematic Implementation
			if(hudSettings != null)
			{
				if(hudSettings.Schematics.WaitBeforeClose)
				{
					if(!hudSettings.Schematics.BeforeClose(this, DoClose))
					{
						DoClose();
					}
				}
				else
				{
					hudSettings.Schematics.BeforeClose(this, null);
					DoClose();
				}
			}
			else
			{
				DoClose();
			}
		}
		/// <summary>
		/// Internal call, to use state changes.
		/// </summary>
		protected virtual void DoClose()
		{
			if(UIBoxState.Closing == state)
			{
				closeStateChange.Use(animationWrapper, Closed, true);
			}
		}

		// Called when HUD is fully closed
		protected virtual void Closed()
		{
			if(UIBoxState.Closing == state)
			{
				// AfterClose Schematic Implementation
				if(hudSettings != null)
				{
					if(hudSettings.Schematics.WaitAfterClose)
					{
						if(!hudSettings.Schematics.AfterClose(this, DoClosed))
						{
							DoClosed();
						}
					}
					else
					{
						hudSettings.Schematics.AfterClose(this, null);
						DoClosed();
					}
				}
				else
				{
					DoClosed();
				}
			}
		}
		protected virtual void DoClosed()
		{
			// Early out if this component does not exist anymore
			if(this == null)
			{
				return;
			}

			state = UIBoxState.Closed;

			this.gameObject.SetActive(false);

			// Removed from the UI list before Clear so it is no longer ticked while its values
			// reset.
			Maki.UI.RemoveHUD(this);

			// Remove from layout
			if(layout != null)
			{
				layout.Remove(this);
				layout = null;
			}

			Clear();

			// Add to UISystem pool
			if(removeAfterClose)
			{
				// Flag is reset first so a pooled and reused HUD does not pool itself again on its
				// next close.
				removeAfterClose = false;
				UnityUISystem.Handler.Pool.AddHUD(this);
			}
		}

		/// <see cref="Makinom.UnityUI.HUD.SetRemoveAfterClose"/>
		public virtual void SetRemoveAfterClose()
		{
			if(UIBoxState.Closed == state)
			{
				// Already closed HUDs go to the pool immediately, as no close will trigger it.
				UnityUISystem.Handler.Pool.AddHUD(this);
			}
			else
			{
				this.removeAfterClose = true;
			}
		}
		#endregion // UI Open/Close States

		/// <summary>
		/// Resets all HUD values to their default state.
		/// </summary>
		protected virtual void Clear()
		{
			// Reset color and tint color
			color = Color.white;
			tintColor = Color.white;

			// Uses the property so child CanvasGroups get raycast blocking back.
			IsClickable = true;

			tooltip = null;

			if(colorChangers != null && colorChangers.Count > 0)
			{
				Color colorClear = Color.white;

				for(int i = 0; i < colorChangers.Count; i++)
				{
					// Don't update list to avoid complete reset
					colorChangers[i].UpdateColors(colorClear, false);
					// Remove reference to box
					colorChangers[i].SetBox(null);
				}

				colorChangers.Clear();
			}

			blockColorChangers = false;

			forceLayoutPosition = false;
			layoutFirstPlacement = false;
			lastLayoutPosition = Vector2.zero;
			layoutMove = null;

			// Position Offsets
			baseOffset = Vector3.zero;
			screenOffset = Vector3.zero;
			// Uses the property so the HUD is reparented to its original canvas when it had moved
			// to a world object's canvas.
			AtGameObject = null;
			atOtherUI = null;
			otherBoxAnchor = TextAnchor.UpperLeft;
			atScreenPosition = false;
			setScreenPosition = Vector2.zero;

			transform.localPosition = originalPosition;
			lastPlacementPosition = originalPosition;
			animationOffset = Vector3.zero;
			fadeAnimationOffset = null;
			shakeAnimationOffset = null;

			transform.localScale = originalScale;
			scaleFactor = Vector3.one;
			fadeScaleFactor = null;

			UserChangeBefore -= UnregisterConditionalSchematics;
			UserChangeAfter -= ReRegisterConditionalSchematics;
			// Unregisters after removing the user change handlers so a user switch cannot register
			// them again.
			UnregisterConditionalSchematics();
		}

		// Possibly shut down HUD, on HUD level
		protected override void OnDestroy()
		{
			// A HUD destroyed while open or animating would otherwise stay in the UI list.
			if(UIBoxState.Closed != state)
			{
				Maki.UI.RemoveHUD(this);
			}
		}

		/// <inheritdoc />
		virtual public void Tick(float delta)
		{
			UpdateLayoutPosition(delta);

			// The close timeout only counts down while fully open, and uses unscaled time so
			// pausing the game does not stop it.
			if(IsOpen)
			{
				// Checking this in every frame, while it is rarely used would be a waste of performance,
				//	so this is only working for open HUDs.
				if(closeAfterTimeout > 0f)
				{
					closeAfterTimeout -= Time.unscaledDeltaTime;
					if(closeAfterTimeout <= 0f)
					{
						Close();
					}
				}
			}
		}

		// Color related
		/// <summary>
		/// Process color changing, combining the color and tint color into the final color value to use for the HUD.
		/// </summary>
		virtual public void UpdateColors()
		{
			if(!blockColorChangers)
			{
				// The list is rebuilt lazily because children found during Open may not exist or
				// be initialised earlier.
				if(updateColorChangers)
				{
					// Update list of UIColorChangers
					gameObject.GetComponentsInChildren<UIColorChanger>(true, colorChangers);

					// When updating ColorChanger list, we'll need to Update the original Renderers of each ColorChanger too since some might not have been initialized.
					for(int i = 0; i < colorChangers.Count; i++)
					{
						colorChangers[i].UpdateRenderers();
					}

					updateColorChangers = false;
				}

				// If this HUD has ColorChangers, use these
				if(colorChangers != null && colorChangers.Count > 0)
				{
					// Colour and tint multiply per channel; white times a red tint yields red.
					Color col = color						* tintColor;

					// Separate alpha modifications, since it's no tint
					if(canvasGroup != null)
					{
						canvasGroup.alpha = col.a;
						// Avoid double or triple tinting (in case Box uses ColorChangers and has UIBoxColorChanger component)
						col.a = 1f;
					}

					for(int i = 0; i < colorChangers.Count; i++)
					{
						// Make sure ColorChanger is not null itself, e.g. Object got destroyed.
						if(colorChangers[i] != null)
						{
							// False stops the changer from triggering a colour update on this HUD
							// again.
							colorChangers[i].UpdateColors(col, false/*false is very important, to avoid endless loop.*/);
						}
						else
						{
							// A destroyed changer marks the list for a rebuild on the next update.
							updateColorChangers = true;
						}
					}
				}
				// Otherwise, use default CanvasGroup, when available
				else if(canvasGroup != null)
				{
					// Without changers only the combined alpha is applied; RGB has no target.
					canvasGroup.alpha = color.a * tintColor.a;
				}
			}
		}

		// Update position
		/// <summary>
		/// Updates the running animations and the position, based on layout, attached GameObject, other UI, cursor position or offsets.
		/// </summary>
		/// <param name="delta">Time passed since the last update.</param>
		virtual public void UpdateLayoutPosition(float delta)
		{
			// Process fade animation
			if(fadeAnimationOffset != null)
			{
				animationOffset = fadeAnimationOffset.Tick(delta);
				if(fadeAnimationOffset.Finished)
				{
					fadeAnimationOffset = null;
				}
			}

			// Process shake animation
			if(shakeAnimationOffset != null)
			{
				shakeAnimationOffset.Tick(delta, ref animationOffset);
				if(shakeAnimationOffset.Finished)
				{
					shakeAnimationOffset = null;
				}
			}

			// Process scale animation
			if(fadeScaleFactor != null)
			{
				scaleFactor = fadeScaleFactor.Tick(delta);
				if(fadeScaleFactor.Finished)
				{
					fadeScaleFactor = null;
				}
			}

			// Apply scale factor to transform
			transform.localScale = Vector3.Scale(originalScale, scaleFactor);

			if(layout != null)
			{
				// Update layout position
				layout.UpdatePlacement();

				// Layout moving process
				if(layoutMove != null)
				{
					transform.position = layoutMove.Tick(delta);

					if(layoutMove.Finished)
					{
						layoutMove = null;
					}
				}
				// Update offset animation
				else if(lastAnimationOffset != animationOffset)
				{
					// Reuses the last layout coordinates to reapply a changed animation offset
					// without asking the layout to place again.
					transform.position = canvas.transform.TransformPoint(CalculateLayoutPosition(lastLayoutPosition.x, lastLayoutPosition.y));
				}
			}
			// Running custom view position
			else if(atGameObject != null)
			{
				PlaceAtGameObject();
			}
			else if(atOtherUI != null)
			{
				PlaceAtOtherUI();
			}
			// Run it on every frame for cursor
			else if(settings.position.atCursor && settings.position.followCursor && (UIBoxState.Closing != state || settings.position.followAtClose))
			{
				PlaceAtCursorPosition();
			}
			// Runs only to update offsets
			else if(lastAnimationOffset != animationOffset)
			{
				PlaceAtOffset();
			}

			// Clamping runs after every placement branch, so it also overrides layout and
			// world-object positions.
			if(settings.position.limitToScreen)
			{
				ClampToCanvas();
			}

		}

		/// <inheritdoc />
		public UIBaseLayout Layout
		{
			get { return layout; }
			set
			{
				if(layout != value)
				{
					// Only a HUD that is not closed is registered with a layout; a closed HUD is
					// added in Open instead.
					if(UIBoxState.Closed != state && layout != null)
					{
						layout.Remove(this);
					}

					layout = value;

					// Forces the next SetLayoutPosition to place even if the coordinates match the
					// old layout's, and to place instantly.
					forceLayoutPosition = true;
					layoutFirstPlacement = true;

					if(UIBoxState.Closed != state && layout != null)
					{
						layout.Add(this);
					}
				}
			}
		}
		/// <inheritdoc />
		virtual public Rect ScreenBounds
		{
			get
			{
				Vector2 screenPos;

				// Get current world point on screen, with global X and Y transformations being mirrored to the default screen.
				screenPos = Maki.UI.DefaultScreenMatrix.RevertMatrix.MultiplyPoint3x4(RectTransformUtility.WorldToScreenPoint(canvas != null ? canvas.worldCamera : Maki.Game.Camera, rectTransform.position));

				// Base transformation, with pivot of the HUD at 0.5 of both axis.
				screenPos.x -= Size.x * rectTransform.pivot.x;
				// Flips Y from bottom-up screen space to top-down layout space; with a 1080 high
				// default screen, pivot 0.5, height 100 and a raw y of 600, the top edge becomes
				// 1080 - (600 + 50) = 430.
				screenPos.y = Maki.UISystem.defaultScreen.y - (screenPos.y + Size.y * (1f - rectTransform.pivot.y));

				// Apply animation and position offsets that do not affect center anchoring of the UI element.
				screenPos.x -= animationOffset.x;
				screenPos.y -= animationOffset.y;

				return new Rect(screenPos, Size);
			}
		}

		/// <inheritdoc />
		virtual public Vector2 Size
		{
			get
			{
				return rectTransform.sizeDelta;
			}
		}

		/// <inheritdoc />
		virtual public TextAnchor LayoutAnchor
		{
			get
			{
				return settings.position.layoutAnchor;
			}
		}

		/// <inheritdoc />
		virtual public void SetLayoutPosition(float x, float y)
		{
			// Skips work when the position is unchanged unless a forced update is pending; a null
			// canvas skips placement entirely, so the cached position is not updated either.
			if(null != canvas && (lastLayoutPosition.x != x || lastLayoutPosition.y != y || forceLayoutPosition))
			{
				// Reset forced update when position has just changed
				forceLayoutPosition = false;

				// For comparing
				lastLayoutPosition.Set(x, y);

				Vector2 pos = CalculateLayoutPosition(x, y);

				// Move the HUD instance to the new position
				if(!layoutFirstPlacement && layout != null && layout.UseMove && UIBoxState.Open == state)
				{
					// Reset first placement state, even when nothing has happened
					layoutFirstPlacement = false;

					layoutMove = layout.MoveInterpolation.CreateVector2(rectTransform.position, canvas.transform.TransformPoint(pos), layout.MoveTime);
				}
				// Reset placement instantly
				else
				{
					// Reset first placement state, even when nothing has happened
					layoutFirstPlacement = false;

					transform.position = canvas.transform.TransformPoint(pos);
				}
			}
		}

		/// <summary>
		/// Calculates World position of layout, based on anchor, assuming left top pivot.
		/// </summary>
		/// <param name="x">Layout position X.</param>
		/// <param name="y">Layout position Y (from the top).</param>
		/// <returns>The local position within the canvas.</returns>
		protected virtual Vector2 CalculateLayoutPosition(float x, float y)
		{
			Vector2 pos;

			// Convert to local Coordinates
			RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, Maki.UI.DefaultScreenMatrix.Matrix.MultiplyPoint3x4(new Vector2(x, Maki.UISystem.defaultScreen.y - y)), canvas != null ? canvas.worldCamera : null, out pos);

			// Adjust position to make sure the HUD is properly anchored "by" its pivot, ignoring animation offsets.
			pos.x += Size.x * rectTransform.pivot.x;
			pos.y -= Size.y * (1f - rectTransform.pivot.y);
			// store ref for Status display visibility
			this.lastPlacementPosition = canvas.transform.TransformPoint(pos);

			// Add animation offset
			pos.x += animationOffset.x;
			pos.y += animationOffset.y;
			// Remembered so UpdateLayoutPosition can tell when only the animation offset changed
			// and a re-placement is needed.
			this.lastAnimationOffset = animationOffset;

			return pos;
		}

		/// <inheritdoc />
		override protected void OnRectTransformDimensionsChange()
		{
			base.OnRectTransformDimensionsChange();

			if(layout != null)
			{
				forceLayoutPosition = true;
				layout.MarkUpdate();
			}
		}

		/// <inheritdoc />
		virtual public Bounds GetBoundsInCanvas()
		{
			return rectTransform.GetBoundsIn(canvasRectTransform);
		}

		// Offset Management
		/// <summary>
		/// Sets the base positional anchor based on top left, for cursor changes.
		/// </summary>
		virtual public Vector2 BaseOffset
		{
			get { return baseOffset; }
			set
			{
				baseOffset.x = value.x;
				// Y is negated because callers give offsets with Y pointing down from the top
				// left, while local space points up.
				baseOffset.y = -value.y;

				// Reset instantly when changing values while HUD is active
				if(IsOpeningOrOpen)
				{
					PlaceAtOffset();
				}
			}
		}

		/// <summary>
		/// Sets the screen positional anchor based on top left, for global screen vales.
		/// </summary>
		virtual public Vector2 ScreenOffset
		{
			get { return screenOffset; }
			set
			{
				screenOffset.x = value.x;
				screenOffset.y = -value.y;

				// Reset instantly when changing values while HUD is active
				if(IsOpeningOrOpen)
				{
					PlaceAtOffset();
				}
			}
		}

		/// <summary>
		/// Sets the animation positional anchor based on top left, e.g. for animated splitters.
		/// </summary>
		virtual public Vector2 AnimationOffset
		{
			get { return animationOffset; }
			set
			{
				animationOffset.x = value.x;
				animationOffset.y = -value.y;

				// Reset instantly when changing values while HUD is active
				if(IsOpeningOrOpen)
				{
					UpdateLayoutPosition(0);
				}
			}
		}

		/// <inheritdoc />
		virtual public Vector3 ScaleFactor
		{
			get { return scaleFactor; }
			set
			{
				scaleFactor = value;

				// Reset instantly when changing values while HUD is active
				if(IsOpeningOrOpen)
				{
					UpdateLayoutPosition(0);
				}
			}
		}

		/// <inheritdoc />
		virtual public void FadeAnimationOffset(Vector2 offset, Interpolation interpolation, float duration)
		{
			// Starts from the current offset so a new fade continues smoothly from any running
			// animation.
			fadeAnimationOffset = interpolation.CreateVector2(animationOffset, offset, duration);
		}

		/// <inheritdoc />
		virtual public void ShakeAnimationOffset(UIShakeMover shake)
		{
			shakeAnimationOffset = shake;
		}

		/// <inheritdoc />
		virtual public void FadeScaleFactor(Vector3 factor, Interpolation interpolation, float duration)
		{
			fadeScaleFactor = interpolation.CreateVector3(scaleFactor, factor, duration);
		}

		/// <inheritdoc />
		virtual public GameObject AtGameObject
		{
			get { return atGameObject; }
			set
			{
				if(atGameObject != value)
				{
					atGameObject = value;

					// Get new canvas, when placing at a different GameObject, but settings limits it to same canvas.
					if(settings.position.useAtGameObjectCanvas)
					{
						// Reset to Original Canvas
						if(atGameObject == null)
						{
							if(canvas != originalCanvas)
							{
								canvas = originalCanvas;

								if(canvas != null)
								{
									// Change the parent without world position stay.
									transform.SetParent(canvas.transform, false);
									// Reparenting distorts anchors and offsets, so prefab values
									// are copied back before the canvas rect is cached again.
									ResetRectTransform();
									GetCanvasRectTransform();
								}
							}
						}
						// Get new canvas
						else
						{
							Canvas temp = atGameObject.GetComponentInChildren<Canvas>();
							if(temp != null)
							{
								canvas = temp;

								if(canvas != null)
								{
									// Change the parent without world position stay.
									transform.SetParent(canvas.transform, false);
									ResetRectTransform();
									GetCanvasRectTransform();
								}
							}
						}
					}

					if(IsOpeningOrOpen)
					{
						// Zeroed before placing so stale anchored values from the previous parent
						// do not add to the new position.
						rectTransform.anchoredPosition = Vector2.zero;

						if(atGameObject == null)
						{
							// Without a target the HUD returns to the last layout or offset
							// placement rather than staying where the object was.
							transform.localPosition = lastPlacementPosition;
						}
						else
						{
							PlaceAtGameObject();
						}
					}
				}
			}
		}

		/// <inheritdoc />
		virtual public void SetRelativeTo(IUIBase other, TextAnchor anchor)
		{
			atOtherUI = other;
			otherBoxAnchor = anchor;

			if(IsOpeningOrOpen)
			{
				rectTransform.anchoredPosition = Vector2.zero;

				if(atOtherUI == null)
				{
					transform.localPosition = lastPlacementPosition;
				}
				else
				{
					PlaceAtOtherUI();
				}
			}
		}

		/// <inheritdoc />
		virtual public void SetScreenPosition(Vector2 screenPosition)
		{
			atScreenPosition = true;
			setScreenPosition = screenPosition;
			if(IsOpeningOrOpen)
			{
				PlaceAtOffset();
			}
		}

		/// <summary>
		/// Attach this <see cref="T:Makinom2.HUD"/> to the current cursor position.
		/// </summary>
		virtual protected void PlaceAtCursorPosition()
		{
			if(null != canvas)
			{
				Vector2 pos = Input.mousePosition + baseOffset + screenOffset + animationOffset;

				// Settings offset
				pos += settings.position.cursorOffset;

				// Convert to local Coordinates
				Vector2 localPoint;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, pos, canvas.worldCamera, out localPoint);

				transform.position = canvas.transform.TransformPoint(localPoint);
			}
		}

		/// <summary>
		/// Attach this <see cref="T:Makinom2.HUD"/> over a GameObject, e.g. world objects.
		/// </summary>
		virtual protected void PlaceAtGameObject()
		{
			// Only do when visible
			if(null != canvas && canvas == originalCanvas && atGameObject != null && Makinom.Maki.Game.Camera != null)
			{
				// Check GameObject orientation, to check if it's in front, or Behned the main camera
				if(Makinom.Maki.Game.Camera.WorldToViewportPoint(atGameObject.transform.position).z < 0)
				{
					IsHidden = true;
				}
				else
				{
					IsHidden = false;
					Vector3 screenPoint = RectTransformUtility.WorldToScreenPoint(Maki.Game.Camera, atGameObject.transform.position);
					Vector2 pos = screenPoint + baseOffset + screenOffset + animationOffset;

					// Convert to local Coordinates
					Vector2 localPoint;
					RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, pos, canvas.worldCamera, out localPoint);

					transform.position = canvas.transform.TransformPoint(localPoint);
				}
			}
		}

		/// <summary>
		/// Attach this <see cref="T:Makinom2.HUD"/> to another <see cref="T:Makinom2.UI.IUIBase"/>.
		/// </summary>
		virtual protected void PlaceAtOtherUI()
		{
			// Only do when visible
			if(null != canvas && null != atOtherUI)
			{
				// Get position based on anchor
				Vector2 pos = UIHelper.GetRectAnchor(atOtherUI.ScreenBounds, otherBoxAnchor);
				// Anchor and offsets are in top-down default screen units; Y is mirrored and
				// mapped through the screen matrix before conversion to canvas space.
				Vector2 newPos = Maki.UI.DefaultScreenMatrix.Matrix.MultiplyPoint3x4(new Vector2(pos.x + baseOffset.x + screenOffset.x + animationOffset.x, Maki.UISystem.defaultScreen.y - (pos.y + baseOffset.y + screenOffset.y + animationOffset.y)));

				// Convert to local Coordinates
				Vector2 localPoint;
				RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, newPos, canvas.worldCamera, out localPoint);

				transform.position = canvas.transform.TransformPoint(localPoint);
			}
		}

		/// <summary>
		/// Attach this <see cref="T:Makinom2.HUD"/> to a screen offset, based on <see cref="P:Makinom2.HUD.BaseOffset"/> and <see cref="P:Makinom2.HUD.ScreenOffset"/>.
		/// </summary>
		virtual public void PlaceAtOffset()
		{
			// Only do when visible
			if(null != canvas && !settings.position.atCursor && atOtherUI == null && atGameObject == null)
			{
				// If first show is at Screen, use offset
				if(atScreenPosition)
				{
					// A set screen position overrides the cached placement, so offsets always
					// stack on that point.
					lastPlacementPosition = setScreenPosition;
				}

				transform.localPosition = lastPlacementPosition + baseOffset + screenOffset + animationOffset;
				lastAnimationOffset = animationOffset;
			}
		}

		/// <inheritdoc />
		virtual protected void ClampToCanvas()
		{
			if(null != canvas)
			{
				Vector3 offset = rectTransform.localPosition;
				Rect myBounds = rectTransform.rect;
				ValueHelper.RectAddPadding(ref myBounds, settings.position.screenPadding);

				// Allowed local range keeps the padded rectangle inside the canvas; min and max
				// are rect edges relative to the pivot, so subtracting yields the pivot position
				// limits.
				Vector3 minPosition = canvasRectTransform.rect.min - myBounds.min;
				Vector3 maxPosition = canvasRectTransform.rect.max - myBounds.max;

				offset.x = Mathf.Clamp(rectTransform.localPosition.x, minPosition.x, maxPosition.x);
				offset.y = Mathf.Clamp(rectTransform.localPosition.y, minPosition.y, maxPosition.y);
				rectTransform.localPosition = offset;
			}
		}

		/// <inheritdoc />
		virtual public bool IsCursorOver
		{
			get
			{
				// An inactive or disabled HUD never reports the cursor as over it, regardless of
				// child state.
				if(this.enabled && gameObject.activeInHierarchy)
				{
					for(int i = 0; i < cursorEvents.Count; i++)
					{
						if(cursorEvents[i].IsCursorOver)
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <inheritdoc />
		virtual public IContent Tooltip
		{
			set { tooltip = value; }
			get { return tooltip; }
		}

		/// <inheritdoc />
		virtual public IContent CursorOverTooltip
		{
			get
			{
				if(tooltip != null && IsCursorOver)
				{
					return tooltip;
				}
				else
				{
					return null;
				}
			}
		}

		/// <inheritdoc />
		virtual public bool CanDragSort
		{
			set { }
			get { return false; }
		}

		/// <inheritdoc />
		virtual public bool DropReceived(DragInfo drag)
		{
			if(dropTargets != null)
			{
				for(int i = 0; i < dropTargets.Count; i++)
				{
					if(dropTargets[i].DropReceived(this, drag))
					{
						return true;
					}
				}
			}

			// If no other component uses this drag, let control component try to handle it
			if(control is IHUDDrop)
			{
				return ((IHUDDrop)control).DropReceived(this, drag);
			}

			return false;
		}

		/// <inheritdoc />
		virtual public void RegisterDropReceived(IHUDDrop dropTarget)
		{
			if(dropTargets == null)
			{
				dropTargets = new List<IHUDDrop>();

				// In case no receiver is present, add one
				if(0 == cursorEvents.Count)
				{
					UIReceiveCursorEvents comp = gameObject.AddComponent<UIReceiveCursorEvents>();
					comp.Register(this);
					cursorEvents.Add(comp);
				}
			}

			dropTargets.Add(dropTarget);
		}

		/// <inheritdoc />
		virtual public void UnregisterDropReceived(IHUDDrop dropTarget)
		{
			if(dropTargets != null)
			{
				dropTargets.Remove(dropTarget);
			}
		}

		/// <summary>
		/// Initialize all used API calls for use in the conditional Status elements.
		/// </summary>
		virtual public void InitConditionalSchematics()
		{
			if(hudSettings != null && hudSettings.Schematics.HasConditionalSchematics)
			{
				// Initial check
				hudSettings.Schematics.ConditionalInitialCheck(this, this.DataCall, ref conditionalCheckResult);
			}
		}

		/// <summary>
		/// Runs the conditional schematics check on demand, used for event based check, e.g. after user updates.
		/// </summary>
		virtual public void CheckConditionalSchematics()
		{
			// Only open HUDs run update checks; InitConditionalSchematics does the first check on
			// open.
			if(hudSettings != null && hudSettings.Schematics.HasConditionalSchematics && IsOpen)
			{
				hudSettings.Schematics.ConditionalUpdateCheck(this, this.DataCall, ref conditionalCheckResult);
			}
		}

		/// <summary>
		/// Reregisters conditional schematics, even if already registered and updates them.
		/// </summary>
		virtual public void ReRegisterConditionalSchematics()
		{
			RegisterConditionalSchematics();
			// Rechecks after re-registering so the elements reflect the new user at once.
			CheckConditionalSchematics();
		}

		/// <summary>
		/// Registers for API call events to updates the conditional Status elements.
		/// </summary>
		virtual public void RegisterConditionalSchematics()
		{
			// Guarded by the flag because user change events may request registration while
			// already registered.
			if(!conditionalIsRegistered && hudSettings != null && hudSettings.Schematics.HasConditionalSchematics)
			{
				hudSettings.Schematics.ConditionalRegister(this.DataCall, CheckConditionalSchematics, ref conditionalUnregisterHandlers);

				// Make sure we don't try to register multiple times, caused by the event calls when switching users.
				conditionalIsRegistered = true;
			}
		}

		/// <summary>
		/// Unregisters for API call events to updates the conditional Status elements.
		/// </summary>
		virtual public void UnregisterConditionalSchematics()
		{
			// hudSettings is not checked here; registration only happens when it is set.
			if(conditionalIsRegistered)
			{
				hudSettings.Schematics.ConditionalUnregister(this.DataCall, CheckConditionalSchematics, conditionalUnregisterHandlers);

				// Store the list of handlers for later use to avoid re-allocation overhead.
				if(conditionalUnregisterHandlers != null)
				{
					// The handler list is returned to the pool and dropped so the next
					// registration gets a fresh one.
					Maki.Pooling.VariableHandlerLists.Add(conditionalUnregisterHandlers);
					conditionalUnregisterHandlers = null;
				}

				// Make sure we don't try to register or unregister multiple times.
				conditionalIsRegistered = false;
			}
		}
	}
}
