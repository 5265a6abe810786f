/*
 * Turns pointer presses on a HUD element into a virtual axis value on a selected input key and
 * mirrors the press on a linked input display. Pointer events set IsPressed according to the key's
 * handling mode, which UpdateContent reads for the provider's input ID. The IsPressed setter
 * updates the display and then calls SetInput, which writes +1, -1 or 0 through Settings.
 * LateUpdate ends one-shot Down and Up presses. When the button is idle, it can also show the
 * key's state from other sources. Register and Unregister hook ResetInput to the key's reset
 * event.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Component that handles the logic and communication between a <see cref="HUDInputDisplay"/> component and the input provider.
	/// </summary>
	[AddComponentMenu("Makinom/UI/HUD/Control/HUD Button Control Content")]
	public class HUDButtonControlContentComponent : HUDContentComponent<HUDButtonControlContentComponent.Settings>,
	                                                IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		#region Private Fields
		/// <summary>
		/// Stays Any until UpdateContent reads the key's handling, so Any's press-on-down behaviour
		/// applies before that.
		/// </summary>
		protected InputHandling	inputHandling = InputHandling.Any;
		protected bool			isPressed = false;
		protected bool			isPointerOver = false;
		protected bool			isPointerDown = false;
		/// <summary>
		/// Realtime at which the current press began, or -1 after release; LateUpdate compares
		/// against it to end one-shot presses.
		/// </summary>
		protected float			clickTime = 0;
		#endregion


		#region Editor
		protected override void Reset()
		{
			base.Reset();

			// Links the nearest display in the parent hierarchy when the component is reset in the
			// editor.
			settings.inputDisplay = GetComponentInParent<HUDInputDisplay>();
		}
		#endregion
		

		#region MonoBehaviour
		// Don't initialize if input key can not be found
		protected override void Start()
		{
			// Setting enabled to false here also runs OnDisable, which releases the axis.
			if ( (null != contentProvider) && (settings.inputKey.StoredAsset != null) )
				base.Start();
			else
				enabled = false;
		}

		protected virtual void OnDisable()
		{
			ResetInput();

			// Falls back to the global control's input ID when there is no content provider, so
			// the axis is still cleared to 0.
			settings.Release( null != contentProvider ? contentProvider.InputID : Maki.Control.InputID );
		}

		protected virtual void LateUpdate()
		{
			if ( isPressed )
			{
				// Down and Up presses last only until realtime moves past clickTime. For example,
				// a press at 10.00 is cleared by a LateUpdate at 10.02, and SetInput then writes
				// 0.
				if ( ( ( InputHandling.Down == inputHandling ) || ( InputHandling.Up == inputHandling ) ) &&
					 ( clickTime < Time.realtimeSinceStartup ) )
				{
					IsPressed = false;
				}
			}
			else if ( ( settings.showFromInput ) && ( null != contentProvider ) && ( null != settings.inputDisplay ) )
			{
				// Reached only while the HUD control itself is not pressed, so a press from
				// another device still highlights the display.
				if ( InputKey.GetButton( settings.inputKey.StoredAsset, contentProvider.InputID ) )
					settings.inputDisplay.State = HUDInputDisplay.InputState.Pressed;
				else
					settings.inputDisplay.State = isPointerOver ? HUDInputDisplay.InputState.CursorOver : HUDInputDisplay.InputState.NonPressed;
			}
		}
		#endregion


		#region Virtual Methods
		public virtual void SetInput()
		{
			if ( null != contentProvider )
			{
				if ( isPressed )
					settings.Set( contentProvider.InputID );
				else
					settings.Release( contentProvider.InputID );
			}
		}
		#endregion


		#region Properties
		public virtual bool IsPressed
		{
			get { return isPressed; }
			set
			{
				// Acts only on a change, so repeated assignments never rewrite the axis or the
				// display.
				if ( isPressed != value )
				{
					isPressed = value;

					if ( isPressed )
					{
						clickTime = Time.realtimeSinceStartup;

						if ( null != settings.inputDisplay )
							settings.inputDisplay.State = HUDInputDisplay.InputState.Pressed;
					}
					else
					{
						clickTime = -1;

						if ( null != settings.inputDisplay )
							settings.inputDisplay.State = isPointerOver ? HUDInputDisplay.InputState.CursorOver : HUDInputDisplay.InputState.NonPressed;
					}

					// Runs after the display update and writes the axis: the signed button value
					// while pressed, 0 once released.
					SetInput();
				}
			}
		}
		#endregion


		#region Interface: IDataContent
		public virtual void ResetInput()
		{
			isPointerDown = false;
			IsPressed = false;
		}
		#endregion


		#region MonoBehaviour Event Handler
		public virtual void OnPointerDown( PointerEventData pointerEventData )
		{
			// The isPointerDown guard ignores a second button going down while one is held.
			// CheckClick drops buttons that are not enabled in the settings.
			if ( ( false == isPointerDown ) && ( true == settings.CheckClick( pointerEventData ) ) )
			{
				// Notifies parent components of the click; a missing receiver is not an error.
				SendMessageUpwards( "CheckExternalClick", pointerEventData, SendMessageOptions.DontRequireReceiver );

				if ( null != contentProvider )
					settings.inputKey.StoredAsset.Settings.SetDownTime( contentProvider.InputID );

				isPointerDown = true;

				// Up mode is left out here because its press happens on release.
				if ( ( InputHandling.Down == inputHandling ) || ( InputHandling.Hold == inputHandling ) || ( InputHandling.Any == inputHandling ) )
					IsPressed = true;
			}
		}

		public virtual void OnPointerUp( PointerEventData pointerEventData )
		{
			if ( ( true == isPointerDown ) && ( true == settings.CheckClick( pointerEventData ) ) )
			{
				if ( null != contentProvider )
					settings.inputKey.StoredAsset.Settings.ReleaseDownTime( contentProvider.InputID );

				isPointerDown = false;

				// In Up mode, release starts a one-shot press that LateUpdate clears. Every other
				// mode releases here.
				if ( InputHandling.Up == inputHandling )
					IsPressed = true;
				else
					IsPressed = false;
			}
		}

		public virtual void OnPointerEnter( PointerEventData pointerEventData )
		{
			isPointerOver = true;

			if ( ( false == isPointerDown ) && ( null != settings.inputDisplay ) )
				settings.inputDisplay.State = HUDInputDisplay.InputState.CursorOver;
		}

		public virtual void OnPointerExit( PointerEventData pointerEventData )
		{
			// An exit is ignored while the raycast still hits a child of this button, such as a
			// label, so moving onto it keeps the hover state.
			if ( ( null == pointerEventData.pointerCurrentRaycast.gameObject ) ||
			     ( false == pointerEventData.pointerCurrentRaycast.gameObject.transform.IsChildOf( transform ) ) )
			{
				isPointerOver = false;

				if ( false == isPointerDown )
				{
					if ( null != settings.inputDisplay )
						settings.inputDisplay.State = HUDInputDisplay.InputState.NonPressed;
				}
				else if ( true == settings.autoRelease )
				{
					if ( null != contentProvider )
						settings.inputKey.StoredAsset.Settings.ReleaseDownTime( contentProvider.InputID );

					isPointerDown = false;
					IsPressed = false;
				}
			}
		}
		#endregion


		#region Interface: IContent
		public override void UpdateContent()
		{
			// Handling depends on the provider's input ID, so it is refreshed whenever content
			// updates.
			if ( ( null != contentProvider ) && ( null != settings.inputKey.StoredAsset ) )
				inputHandling = settings.inputKey.StoredAsset.Settings.GetHandling( contentProvider.InputID );
		}
		#endregion


		#region Interface: IContent
		public override void Register()
		{
			if ( false == isRegistered )
			{
				// The isRegistered guard keeps the OnReset subscription from being added twice, so
				// a key reset clears the HUD press exactly once.
				if ( null != settings.inputKey.StoredAsset )
					settings.inputKey.StoredAsset.Settings.OnReset += ResetInput;

				base.Register();
			}
		}

		public override void Unregister()
		{
			if ( true == isRegistered )
			{
				// Unsubscribes before base unregistering, matching Register's order.
				if ( null != settings.inputKey.StoredAsset )
					settings.inputKey.StoredAsset.Settings.OnReset -= ResetInput;

				base.Unregister();
			}
		}
		#endregion


		#region Class: Settings
		/// <summary>
		/// Settings for the <see cref="HUDButtonControlContentComponent"/> .
		/// </summary>
		public class Settings : BaseData
		{
			#region Info Fields
			[EditorHelp( "Input Display", "Select the 'HUD Input Display' component that handles displaying the input's state." )]
			[EditorInfo( allowSceneObjects = true )]
			public HUDInputDisplay			inputDisplay;


			[EditorHelp( "Input Key", "Select the input key that will receive the input from this HUD control.", "" )]
			[EditorSeparator]
			public AssetSelection<InputKeyAsset>	inputKey = new AssetSelection<InputKeyAsset>();


			[EditorHelp( "Positive Button", "The input will be set as positive button (1).\nIf disabled, the input will be set as negative button (-1)." )]
			public bool						positiveButton = true;


			[EditorHelp( "Show From Input", "Show pressed state from the used input key when not getting input from the HUD control.\n" +
			                                "Use this option to highlight input coming from other sources.", "" )]
			public bool						showFromInput = false;


			[EditorHelp( "Auto Release", "Automatically release the control if the cursor/touch leaves the bounds of it.", "" )]
			public bool						autoRelease = false;


			[EditorHelp( "Left Click", "Clicking with the left mouse button will use this control.", "" )]
			[EditorSeparator]
			public bool						leftClick = true;

			[EditorHelp( "Middle Click", "Clicking with the middle mouse button will use this control.", "" )]
			public bool						middleClick = false;

			[EditorHelp( "Right Click", "Clicking with the right mouse button will use this control.", "" )]
			public bool						rightClick = false;
			#endregion


			#region Methods
			public void Set( int inputID )
			{
				if ( null != inputKey.StoredAsset )
					inputKey.StoredAsset.Settings.SetAxisHUD( inputID, positiveButton ? 1 : -1 );
			}

			public void Release( int inputID )
			{
				if ( null != inputKey.StoredAsset )
					inputKey.StoredAsset.Settings.SetAxisHUD( inputID, 0 );
			}

			public bool CheckClick( PointerEventData pointerEventData )
			{
				// Returns true only when the event's button is one enabled here. For example, a
				// right click with only leftClick set returns false.
				return ( ( ( PointerEventData.InputButton.Left == pointerEventData.button ) && ( true == leftClick ) ) ||
				         ( ( PointerEventData.InputButton.Middle == pointerEventData.button ) && ( true == middleClick ) ) ||
				         ( ( PointerEventData.InputButton.Right == pointerEventData.button ) && ( true == rightClick ) ) );
			}
			#endregion
		}
		#endregion
	}
}
