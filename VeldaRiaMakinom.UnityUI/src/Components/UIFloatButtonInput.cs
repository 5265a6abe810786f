using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Drives a float input with up to four step buttons; any button left unset simply has no
	/// effect, as every use checks for null.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Box/Input/UI Float Button Input")]
	public class UIFloatButtonInput : UIFloatInputComponent, ISerializationCallbackReceiver
	{
		#region Settings

		/// <summary>
		/// Editor-facing settings; stored through serialize_setting rather than by Unity directly.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorHelp("Horizontal Decrease", "Select the 'Button' component that will be used for horizontal decrease.")]
			[EditorInfo(allowSceneObjects = true)]
			public Button	horizontalDecrease;

			[EditorHelp("Horizontal Increase", "Select the 'Button' component that will be used for horizontal increase.")]
			[EditorInfo(allowSceneObjects = true)]
			public Button	horizontalIncrease;

			[EditorSeparator, EditorHelp("Vertical Decrease", "Select the 'Button' component that will be used for vertical decrease.")]
			[EditorInfo(allowSceneObjects = true)]
			public Button	verticalDecrease;

			[EditorHelp("Vertical Increase", "Select the 'Button' component that will be used for vertical increase.")]
			[EditorInfo(allowSceneObjects = true)]
			public Button	verticalIncrease;

			[EditorHelp("Inverse Horizontal Input", "Horizontal input will be inversed, i.e. left increases and right decreases the value.\nIf disabled, left decreases and right increases.")]
			public bool		inverseHorizontalInput	= false;

			[EditorHelp("Inverse Vertical Input", "Vertical input will be inversed, i.e. down increases and up decreases the value.\nIf disabled, down decreases and up increases.")]
			public bool		inverseVerticalInput	= false;

			[EditorSeparator, EditorTitleLabel("Content")]
			public UI.UIContentSetting mainContent		= new UI.UIContentSetting();
		}
		/// <summary>
		/// Settings is not a Unity-serializable type, so it is kept out of Unity's serializer and
		/// round-tripped through serialize_setting instead.
		/// </summary>
		[NonSerialized]																				  // Tell Unity not to serialize this.
		public Settings		settings				= new Settings();								  // The actual settings.
		[SerializeField, HideInInspector]															  // Tell Unity to serialize this, but hide it from the inspector.
		protected ComponentDataFile
							serialize_setting;														  // Serialized settings.

		#endregion Settings

		#region Component

		protected UI.UIFloatInputContent
							content;																  // The currently displayed content.

		// Called to set default values when added to an object (or when reset via component menu).
		protected virtual void Reset()
		{
			settings.mainContent.FindMainContent(gameObject);
		}

		/// <summary>
		/// The main UI component that can be used to select this.
		/// </summary>
		public override Selectable Selectable
		{
			// No single control stands for this input, so it reports no selectable; selection is
			// handled through the step buttons in CheckInput.
			get { return null; }
		}

		/// <summary>
		/// The currently displayed content.
		/// </summary>
		public override UI.UIInputContent Content
		{
			get { return content; }
		}

		/// <summary>
		/// This component changed to/from active state.
		/// </summary>
		public override void ActiveStateChanged()
		{
			base.ActiveStateChanged();

			// Without content there is no active state to mirror, so the buttons keep their
			// current interactable state.
			if (Content != null)
			{
				if (settings.horizontalDecrease != null)
				{
					settings.horizontalDecrease.interactable = Content.IsActive;
				}
				if (settings.horizontalIncrease != null)
				{
					settings.horizontalIncrease.interactable = Content.IsActive;
				}
				if (settings.verticalDecrease != null)
				{
					settings.verticalDecrease.interactable = Content.IsActive;
				}
				if (settings.verticalIncrease != null)
				{
					settings.verticalIncrease.interactable = Content.IsActive;
				}
			}
		}

		/// <summary>
		/// This component got selected.
		/// </summary>
		public override void Selected()
		{
		}

		/// <summary>
		/// Called every frame.
		/// </summary>
		protected override void Update()
		{
			// Only the pointer-down handling runs per frame; value changes come from clicks and
			// CheckInput, not polling.
			PointerDownUpdate();
		}

		#endregion Component

		#region Unity messages

		// Initialization.
		protected virtual void Awake()
		{
			// Listeners are added once here; assigning buttons after Awake leaves them unwired.
			if (settings.horizontalDecrease != null)
			{
				settings.horizontalDecrease.onClick.AddListener(HorizontalDecrease);
			}
			if (settings.horizontalIncrease != null)
			{
				settings.horizontalIncrease.onClick.AddListener(HorizontalIncrease);
			}
			if (settings.verticalDecrease != null)
			{
				settings.verticalDecrease.onClick.AddListener(VerticalDecrease);
			}
			if (settings.verticalIncrease != null)
			{
				settings.verticalIncrease.onClick.AddListener(VerticalIncrease);
			}
		}

		#endregion Unity messages

		#region Methods

		/// <summary>
		/// Set the content for this component.
		/// </summary>
		public override void SetContent(UI.UIInputContent content, Queue<UIContentComponent> typewriterContent)
		{
			// Clean up the old content.
			if (this.content != null)
			{
				// Detaches callbacks so the old content no longer drives this component after it
				// is replaced.
				this.content.ActiveStateCallback	= null;
				this.content.Changed				= null;
			}

			// Setup the new content.
			this.content = content as UI.UIFloatInputContent;
			if (this.content != null)
			{
				this.content.ActiveStateCallback	= ActiveStateChanged;
				this.content.Changed				= UpdateDisplayedValue;

				// Runs after the callbacks are set so the buttons and text reflect the new content
				// immediately.
				ActiveStateChanged();
				UpdateDisplayedValue();
			}
			else
			{
				// Clear this.
				settings.mainContent.ClearContent();
			}

			// Update the tooltip.
			UpdateTooltip();
		}

		/// <summary>
		/// Update the displayed value.
		/// </summary>
		public virtual void UpdateDisplayedValue()
		{
			if (content != null)
			{
				// Update the content index.
				SetContentIndex(content);

				// Update the displayed content.
				UI.UIContent uicontent	= content.GetCopy();
				// Every placeholder uses the content's format; "<change>" is the offset from the
				// start value, e.g. value 7.5 with start 5 shows 2.5.
				uicontent.Replace(new string[]{"<min>", "<max>", "<value>", "<startvalue>", "<change>"},
					new string[] {
					content.MinimumValue.ToString(content.Formatting), content.MaximumValue.ToString(content.Formatting),
					content.Value.ToString(content.Formatting), content.InitialValue.ToString(content.Formatting),
					(content.Value - content.InitialValue).ToString(content.Formatting)
					});
				settings.mainContent.SetContent(uicontent, null, null);
			}
		}

		/// <summary>
		/// Called when input is accepted and this input is selected.
		/// </summary>
		public override bool Accept()
		{
			if (inputSource != null)
			{
				inputSource.InputAccepted(index);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Perform any input checks in this input (i.e. handle navigation input).
		/// </summary>
		/// <param name="direction"> The direction to navigate in. </param>
		/// <param name="timeoutPassed"> If time between navigation inputs has passed and navigation should happen. </param>
		public override bool CheckInput(Vector3 direction, bool timeoutPassed)
		{
			if (timeoutPassed && content != null)
			{
				// Make sure buttons have no selection.
				if (settings.horizontalDecrease != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == settings.horizontalDecrease.gameObject
					|| settings.horizontalIncrease != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == settings.horizontalIncrease.gameObject
					|| settings.verticalDecrease != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == settings.verticalDecrease.gameObject
					|| settings.verticalIncrease != null && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == settings.verticalIncrease.gameObject
					)
				{
					UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
				}

				// A zero step means this axis is unused, letting the input fall through to the
				// other axis or to normal navigation.
				if (content.ChangeHorizontal != 0f)
				{
					if (settings.inverseHorizontalInput)
					{
						// Flips the sign so the same thresholds below serve both the normal and
						// the inversed mapping.
						direction.x	*= -1f;
					}
					// The 0.3 dead zone ignores small stick drift; only one axis acts per call,
					// horizontal taking priority.
					if (direction.x < -0.3f)
					{
						// Decrease the value.
						if (settings.horizontalDecrease != null)
						{
							// Highlights the matching button as visual feedback for controller
							// input.
							UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(settings.horizontalDecrease.gameObject);
						}
						HorizontalDecrease();

						return true;
					}
					else
					if (direction.x > 0.3f)
					{
						// Increase the value.
						if (settings.horizontalIncrease != null)
						{
							UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(settings.horizontalIncrease.gameObject);
						}
						HorizontalIncrease();

						return true;
					}
				}
				if (content.ChangeVertical != 0f)
				{
					if (settings.inverseVerticalInput)
					{
						direction.y	*= -1f;
					}
					if (direction.y < -0.3f)
					{
						// Decrease the value.
						if (settings.verticalDecrease != null)
						{
							UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(settings.verticalDecrease.gameObject);
						}
						VerticalDecrease();

						return true;
					}
					else
					if (direction.y > 0.3f)
					{
						// Increase the value.
						if (settings.verticalIncrease != null)
						{
							UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(settings.verticalIncrease.gameObject);
						}
						VerticalIncrease();

						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Decrease the value.
		/// </summary>
		public virtual void HorizontalDecrease()
		{
			// Decrease the value.
			if (content != null)
			{
				// Wrapping only triggers once the value is already at or past the bound, so a step
				// from 0.5 above the minimum lands below it first.
				if (content.LoopHorizontal && content.Value <= content.RealMinimumValue)
				{
					ValueChanged(content.RealMaximumValue);
				}
				else
				{
					// Without looping the stepped value is passed on as is; ValueChanged itself
					// does no clamping.
					ValueChanged(content.Value - content.ChangeHorizontal);
				}
			}
		}
		/// <summary>
		/// Increase the value.
		/// </summary>
		public virtual void HorizontalIncrease()
		{
			// Increase the value.
			if (content != null)
			{
				if (content.LoopHorizontal && content.Value >= content.RealMaximumValue)
				{
					ValueChanged(content.RealMinimumValue);
				}
				else
				{
					ValueChanged(content.Value + content.ChangeHorizontal);
				}
			}
		}
		/// <summary>
		/// Decrease the value.
		/// </summary>
		public virtual void VerticalDecrease()
		{
			// Decrease the value.
			if (content != null)
			{
				if (content.LoopVertical && content.Value <= content.RealMinimumValue)
				{
					ValueChanged(content.RealMaximumValue);
				}
				else
				{
					ValueChanged(content.Value - content.ChangeVertical);
				}
			}
		}
		/// <summary>
		/// Increase the value.
		/// </summary>
		public virtual void VerticalIncrease()
		{
			// Increase the value.
			if (content != null)
			{
				if (content.LoopVertical && content.Value >= content.RealMaximumValue)
				{
					ValueChanged(content.RealMinimumValue);
				}
				else
				{
					ValueChanged(content.Value + content.ChangeVertical);
				}
			}
		}

		// The value changed.
		public virtual void ValueChanged(float value)
		{
			// Changes are ignored until the component belongs to a box.
			if (box != null)
			{
				bool change		= false;

				// Resets the box's selection timeout on every attempt, even when the value stays
				// the same.
				box.SetSelectionTimeout();
				// Equal values skip the update, sound and selection, but the input source is still
				// notified below.
				if (content != null && content.Value != value)
				{
					content.Value	= value;
					change			= true;
					UpdateDisplayedValue();
					// Changing the value selects this input so later accept or navigation targets
					// it.
					if (!inputSource.IsSelectedInput(index))
					{
						inputSource.SelectInput(index);
					}
				}
				inputSource.InputValueChanged(index);

				if (change)
				{
					// The change sound plays only when the value actually changed, not on every
					// press at a bound.
					Play(UI.UIBoxAudioType.ValueInput);
				}
			}
		}

		#endregion Methods

		#region Serialization

		/// <summary>
		/// Called before Unity serializes this object.
		/// </summary>
		public override void OnBeforeSerialize()
		{
			base.OnBeforeSerialize();

			// Copies the live settings into the serialized field right before Unity writes it.
			serialize_setting		= settings.GetData().GetComponentDataFile("settings", false);
		}

		/// <summary>
		/// Called after Unity deserialized this object.
		/// </summary>
		public override void OnAfterDeserialize()
		{
			base.OnAfterDeserialize();

			if (serialize_setting != null)
			{
				settings.SetData(serialize_setting.ToDataObject());
				// Cleared after loading so the live settings stay the only copy until the next
				// save.
				serialize_setting	= null;
			}
		}

		#endregion Serialization
	}
}
