/*
 * Turns pointer presses and drags on a HUD element into a single-axis value for an input key, and
 * moves the input display along that axis. A press records the start position and the drag offset,
 * drags add to the offset on the chosen axis, and SetInput scales it into -1..1 before sending it
 * through Settings.Set. Pointer up, auto release, disabling and the key's reset event move the
 * display back to the start position and send 0. While not pressed, with showFromInput on, Update
 * mirrors the key's current axis value on the display instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Component that provides a HUD control for an axis.
	/// Requires a <see cref="HUDInputDisplay"/> on either the labeled parent or itself that will show the input state.
	/// </summary>
	[AddComponentMenu("Makinom/UI/HUD/Control/HUD Axis Control Content")]
	public class HUDAxisControlContentComponent : HUDContentComponent<HUDAxisControlContentComponent.Settings>, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IDragHandler
	{
		/// <summary>
		/// Settings for <see cref="HUDAxisControlContentComponent"/>.
		/// </summary>
		[System.Serializable]
		public class Settings : BaseData
		{
			[EditorHelp("Input Display", "Select the 'HUD Input Display' component that handles displaying the input's state.")]
			[EditorInfo(allowSceneObjects = true)]
			public HUDInputDisplay inputDisplay;
			
			[EditorHelp("Input Key", "Select the input key that will receive the input from this HUD control.", "")]
			[EditorSeparator()]
			public AssetSelection<InputKeyAsset> inputKey = new AssetSelection<InputKeyAsset>();
			
			[EditorHelp("Axis Type", "Select if the control axis moves horizontally or vertically.", "")]
			public ColumnFill axisType = ColumnFill.Horizontal;
			
			[EditorHelp("Invert Axis", "Invert the axis values of the input key, -1 and 1 will be transposed.", "")]
			public bool invertAxis = false;
			
			[EditorHelp("Maximum Distance", "The maximum distance the control can be moved.\nThe maximum distance will be axis -1 or 1.", "")]
			public float maxDistance = 50f;

			[EditorHelp("Full Input Factor (0-1)", "Define at which distance the full input (-1/1) will be reached.\nE.g. 1 is at maximum distance, 0.5 is at half of the maximum distance.")]
			[EditorLimit(0, 1, isSlider = true)]
			public float fullInputFactor = 1;

			[EditorHelp("Place At Down", "Place the control at the position that was clicked/touched.")]
			public bool placeAtDown = true;
			
			[EditorHelp("Show From Input", "Show pressed state and position from the used input key when not getting input from the HUD control.\nUse this option to highlight input coming from other sources.", "")]
			public bool showFromInput = false;
			
			[EditorHelp("Auto Release", "Automatically release the control if the cursor/touch is a defined distance away from the center (original position).", "")]
			[EditorSeparator()]
			public bool autoRelease = false;
			
			[EditorHelp("Release Distance", "The maximum distance to the center (original position) that will release the control.", "")]
			[EditorCondition("autoRelease", true)]
			[EditorEndCondition()]
			public float releaseDistance = 100;
			
			[EditorHelp("Left Click", "Clicking with the left mouse button will use this control.", "")]
			[EditorSeparator()]
			public bool leftClick = true;
			
			[EditorHelp("Middle Click", "Clicking with the middle mouse button will use this control.", "")]
			public bool middleClick = false;
			
			[EditorHelp("Right Click", "Clicking with the right mouse button will use this control.", "")]
			public bool rightClick = false;
			
			/// <summary>
			/// Sends the control's input.
			/// </summary>
			public void Set(int inputID, float value)
			{
				if(inputKey.StoredAsset != null)
				{
					// Inverting negates the value before sending, so a drag worth 0.4 is sent as
					// -0.4.
					inputKey.StoredAsset.Settings.SetAxisHUD(inputID, invertAxis ? -value : value);
				}
			}
			
			/// <summary>
			/// Releases the input.
			/// </summary>
			public void Release(int inputID)
			{
				if(inputKey.StoredAsset != null)
				{
					inputKey.StoredAsset.Settings.SetAxisHUD(inputID, 0f);
				}
			}

			/// <summary>
			/// Checks the click button of the pointer event complies with the active click settings.
			/// </summary>
			public bool CheckClick(PointerEventData pointerEventData)
			{
				// Only the pointer's button is checked, so a release with a disabled button is
				// ignored by OnPointerUp as well.
				return (pointerEventData.button == PointerEventData.InputButton.Left && leftClick) || (PointerEventData.InputButton.Middle == pointerEventData.button && middleClick) || (PointerEventData.InputButton.Right == pointerEventData.button && rightClick);
			}
		}
		
		/// <summary>
		/// Position of the input display when a press or mirroring began; the release paths move
		/// the display back here.
		/// </summary>
		protected Vector2 startPosition = Vector2.zero;
		/// <summary>
		/// Pointer offset from startPosition; the pointer handlers only change the component of the
		/// configured axis.
		/// </summary>
		protected Vector2 dragChange = Vector2.zero;

		/// <summary>
		/// isPressed drives the display state and the value sent; isPointerDown tracks whether a
		/// matching pointer press is in progress.
		/// </summary>
		protected bool isPressed = false;
		protected bool isPointerOver = false;
		protected bool isPointerDown = false;
			
		/// <summary>
		/// Real time of the last press, set to -1 on release.
		/// </summary>
		protected float clickTime = 0;

		/// <summary>
		/// True while Update is mirroring the key's input on the display.
		/// </summary>
		protected bool showingInput = false;
		

		protected override void Reset()
		{
			base.Reset();
			
			settings.inputDisplay = GetComponentInParent<HUDInputDisplay>();
		}
		
		protected override void Start()
		{
			// The display and the input key are both needed to show and send input, so the
			// component disables itself without them.
			if(contentProvider != null && settings.inputDisplay != null && settings.inputKey.StoredAsset != null)
			{
				base.Start();
			}
			else
			{
				enabled = false;
			}
		}

		protected virtual void OnDisable()
		{
			// Release is sent explicitly because ResetInput only sends through SetInput when the
			// pressed state changes, and SetInput needs a provider; the fallback ID covers a
			// missing provider.
			ResetInput();
			settings.Release(contentProvider != null ? contentProvider.InputID : Maki.Control.InputID);
		}
		
		protected override void Update()
		{
			if(!isPressed && settings.showFromInput && contentProvider != null && settings.inputDisplay != null)
			{
				// Offset of the display for the key's axis value. For example, maxDistance 50,
				// factor 1 and axis 0.5 give 25 units.
				var maxDist = (settings.maxDistance * settings.fullInputFactor);
				var axis = Mathf.Min(InputKey.GetAxis(settings.inputKey.StoredAsset, contentProvider.InputID) * maxDist, maxDist);
				
				if(axis != 0)
				{
					if(!showingInput)
					{
						showingInput = true;
						
						// Captured only on the first mirrored frame so StopShowingInput can
						// restore the resting position.
						startPosition = settings.inputDisplay.transform.position;	

						settings.inputDisplay.State = HUDInputDisplay.InputState.Pressed;
					}

					if(ColumnFill.Horizontal == settings.axisType)
					{
						settings.inputDisplay.transform.position = startPosition + new Vector2(axis, 0);
					}
					else
					{
						settings.inputDisplay.transform.position = startPosition + new Vector2(0, axis);
					}
				}
				else
				{
					StopShowingInput();
				}
			}
		}
		
		protected virtual void StopShowingInput()
		{
			if(showingInput)
			{
				showingInput = false;
				
				// Restores hover or idle state depending on whether the cursor is still over the
				// control.
				settings.inputDisplay.State = isPointerOver ? HUDInputDisplay.InputState.CursorOver : HUDInputDisplay.InputState.NonPressed;
				settings.inputDisplay.transform.position = startPosition;
			}
		}
		
		/// <summary>
		/// Sets the input.
		/// </summary>
		public virtual void SetInput()
		{
			if(contentProvider != null)
			{					
				if(isPressed)
				{
					float change = 0;
					if(ColumnFill.Horizontal == settings.axisType)
					{
						change = dragChange.x;
					}
					else
					{
						change = dragChange.y;
					}

					// Example: maxDistance 50 with factor 0.5 gives a limit of 25, so a drag of 10
					// sends 0.4.
					var limit = settings.maxDistance * settings.fullInputFactor;
					// A zero or negative limit would divide by zero or flip the sign below, so it
					// is forced to 0.1.
					if(limit <= 0) limit = 0.1f;
					
					// Clamping before dividing keeps the sent value within -1..1. For example, a
					// limit of 25 and a change of 40 send 1.
					ValueHelper.Limit(ref change, -limit, limit);

					settings.Set(contentProvider.InputID, change / limit);
				}
				else
				{
					settings.Release(contentProvider.InputID);
				}
			}
		}
		
		/// <summary>
		/// Whether the control is pressed.
		/// </summary>
		public virtual bool IsPressed
		{
			get{return isPressed;}
			set
			{
				// Only a real change acts, so assigning the same value again neither restarts
				// clickTime nor resends input.
				if(isPressed != value)
				{
					isPressed = value;	
				
					if(isPressed)
					{
						clickTime = Time.realtimeSinceStartup;

						if(settings.inputDisplay != null)
						{
							settings.inputDisplay.State = HUDInputDisplay.InputState.Pressed;
						}
					}
					else
					{
						clickTime = -1;

						if(settings.inputDisplay != null)
						{
							settings.inputDisplay.State = isPointerOver ? HUDInputDisplay.InputState.CursorOver : HUDInputDisplay.InputState.NonPressed;
						}
					}
					
					// Sends the scaled drag on press, or 0 on release.
					SetInput();
				}
			}
		}
		
		/// <summary>
		/// Resets the input.
		/// </summary>
		public virtual void ResetInput()
		{
			IsPressed = false;
			
			// The display position and the drag are only restored if a pointer press was in
			// progress.
			if(isPointerDown)
			{
				isPointerDown = false;
				
				if(settings.inputDisplay != null)
				{
					settings.inputDisplay.transform.position = startPosition;
				}
				dragChange = Vector2.zero;
			}
		}

		/// <summary>
		/// See <see cref="IPointerDownHandler"/>.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData pointerEventData)
		{
			if(!isPointerDown && settings.CheckClick(pointerEventData))
			{
				// Lets ancestors react to the click; DontRequireReceiver avoids an error when none
				// handles it.
				SendMessageUpwards("CheckExternalClick", pointerEventData, SendMessageOptions.DontRequireReceiver);

				if(contentProvider != null)
				{
					settings.inputKey.StoredAsset.Settings.SetDownTime(contentProvider.InputID);
				}
				
				isPointerDown = true;
				// Mirroring stops first, so the display is back at rest before its position is
				// taken as the new start.
				StopShowingInput();
				
				if(settings.placeAtDown)
				{
					if(settings.inputDisplay != null)
					{
						// With placeAtDown the pointer's offset from the display becomes the
						// initial drag. For example, display at x 100 and pointer at 180 give 80,
						// and with maxDistance 50 the display moves to 150.
						startPosition = settings.inputDisplay.transform.position;
						
						if(ColumnFill.Horizontal == settings.axisType)
						{
							dragChange.x = pointerEventData.position.x - startPosition.x;
						}
						else
						{
							dragChange.y = pointerEventData.position.y - startPosition.y;
						}

						settings.inputDisplay.transform.position = startPosition + Vector2.ClampMagnitude(dragChange, settings.maxDistance);
					}
					else
					{
						// Without a display the offset is measured from the last stored
						// startPosition.
						if(ColumnFill.Horizontal == settings.axisType)
						{
							dragChange.x = pointerEventData.position.x - startPosition.x;
						}
						else
						{
							dragChange.y = pointerEventData.position.y - startPosition.y;
						}
					}
				}
				else
				{
					if(settings.inputDisplay != null)
					{
						startPosition = settings.inputDisplay.transform.position;
					}
					// Without placeAtDown input starts at zero until the pointer is dragged.
					dragChange = Vector2.zero;
				}
				
				// Set last so SetInput sees the drag offset computed above.
				IsPressed = true;
			}
		}
		
		/// <summary>
		/// See <see cref="IPointerUpHandler"/>.
		/// </summary>
		public virtual void OnPointerUp(PointerEventData pointerEventData)
		{
			// Requires the same button rules as the press, so releasing a disabled button does not
			// end it.
			if(isPointerDown && settings.CheckClick(pointerEventData))
			{
				if(contentProvider != null)
				{
					settings.inputKey.StoredAsset.Settings.ReleaseDownTime(contentProvider.InputID);
				}
								
				isPointerDown = false;

				if(settings.inputDisplay != null)
				{
					settings.inputDisplay.transform.position = startPosition;
				}
				dragChange = Vector2.zero;
				
				IsPressed = false;
			}
		}
		
		/// <summary>
		/// See <see cref="IPointerEnterHandler"/>.
		/// </summary>
		public virtual void OnPointerEnter(PointerEventData pointerEventData)
		{
			isPointerOver = true;
			
			if(!isPointerDown && settings.inputDisplay != null)
			{
				settings.inputDisplay.State = HUDInputDisplay.InputState.CursorOver;
			}
		}
		
		/// <summary>
		/// See <see cref="IPointerExitHandler"/>.
		/// </summary>
		public virtual void OnPointerExit(PointerEventData pointerEventData)
		{
			// Exit also fires when moving onto a child; hover is cleared only if the pointer is
			// over nothing or over something outside this object's hierarchy.
			if(pointerEventData.pointerCurrentRaycast.gameObject == null || !pointerEventData.pointerCurrentRaycast.gameObject.transform.IsChildOf(transform))
			{
				isPointerOver = false;
				
				if(!isPointerDown)
				{
					if(settings.inputDisplay != null)
					{
						settings.inputDisplay.State = HUDInputDisplay.InputState.NonPressed;
					}
				}
			}
		}
		
		/// <summary>
		/// See <see cref="IDragHandler"/>.
		/// </summary>
		public virtual void OnDrag(PointerEventData pointerEventData)
		{
			if(isPointerDown)
			{
				if(ColumnFill.Horizontal == settings.axisType)
				{
					// Deltas accumulate, so dragChange stays the total offset from startPosition.
					dragChange.x += pointerEventData.delta.x;
				}
				else
				{
					dragChange.y += pointerEventData.delta.y;
				}
			
				// Auto release uses the unclamped offset. For example, releaseDistance 100
				// releases after a 100-unit drag even though the display stopped at maxDistance.
				if(settings.autoRelease && settings.releaseDistance <= dragChange.magnitude)
				{
					if(contentProvider != null)
					{
						settings.inputKey.StoredAsset.Settings.ReleaseDownTime(contentProvider.InputID);
					}
									
					isPointerDown = false;
	
					if(settings.inputDisplay != null)
					{
						settings.inputDisplay.transform.position = startPosition;
					}
					dragChange = Vector2.zero;
					
					isPointerDown = false;
					// Clearing the pressed state sends 0 and resets the display state.
					IsPressed = false;
				}
				else
				{
					if(settings.inputDisplay != null)
					{
						// The display is clamped to maxDistance, while SetInput scales against the
						// smaller full-input limit.
						settings.inputDisplay.transform.position = startPosition + Vector2.ClampMagnitude(dragChange, settings.maxDistance);
					}
				
					SetInput();
				}
			}
		}

		public override void Register()
		{
			if(!isRegistered)
			{
				if(settings.inputKey.StoredAsset != null)
				{
					// Subscribed once per registration, so a reset of the key clears this control;
					// Unregister removes it again.
					settings.inputKey.StoredAsset.Settings.OnReset += ResetInput;
				}

				base.Register();
			}
		}
		
		public override void Unregister()
		{
			if(isRegistered)
			{
				if(settings.inputKey.StoredAsset != null)
				{
					settings.inputKey.StoredAsset.Settings.OnReset -= ResetInput;
				}
				
				base.Unregister();
			}
		}
	}
}
