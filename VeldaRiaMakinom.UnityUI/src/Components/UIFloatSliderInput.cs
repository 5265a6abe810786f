using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Drives a float input with a Unity Slider; the slider's own value event feeds the content.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Box/Input/UI Float Slider Input")]
	public class UIFloatSliderInput : UIFloatInputComponent, ISerializationCallbackReceiver
	{
		#region Settings

		public class Settings : BaseData
		{
			[EditorHelp("Slider", "Select the 'Slider' component that will be used.")]
			[EditorInfo(allowSceneObjects = true)]
			public Slider	slider;

			[EditorSeparator, EditorTitleLabel("Content")]
			public UI.UIContentSetting mainContent	= new UI.UIContentSetting();
		}
		/// <summary>
		/// Kept out of Unity's serializer; saved through serialize_setting instead.
		/// </summary>
		[NonSerialized]																					// Tell Unity not to serialize this.
		public Settings		settings					= new Settings();							// The actual settings.
		[SerializeField, HideInInspector]																// Tell Unity to serialize this, but hide it from the inspector.
		protected ComponentDataFile
							serialize_setting;															// Serialized settings.

		#endregion Settings

		#region Component

		protected UI.UIFloatInputContent
							content;																	// The currently displayed content.

		// Called to set default values when added to an object (or when reset via component menu).
		protected virtual void Reset()
		{
			settings.slider							= GetComponentInChildren<Slider>();
			settings.mainContent.FindMainContent(gameObject);
		}

		/// <summary>
		/// The main UI component that can be used to select this.
		/// </summary>
		public override Selectable Selectable
		{
			get { return settings.slider; }
		}

		/// <summary>
		/// The currently displayed content.
		/// </summary>
		public override UI.UIInputContent Content
		{
			get { return content; }
		}

		#endregion Component

		#region Unity messages

		// Initialization.
		protected virtual void Awake()
		{
			// Get components.
			if (settings.slider == null)
			{
				// Falls back to a child slider when none was assigned in the editor.
				settings.slider = GetComponentInChildren<Slider>();
			}

			// Setup some stuff.
			if (settings.slider != null)
			{
				// The slider's own drag events route into ValueChanged.
				settings.slider.onValueChanged.AddListener(ValueChanged);
				// Whole numbers are forced off so fractional steps are not rounded away.
				settings.slider.wholeNumbers	= false;

				// Setup pointer click support.
				if (settings.slider.gameObject != gameObject)
				{
					// A slider on a child object gets a forwarder so pointer clicks reach this
					// component.
					settings.slider.gameObject.AddComponent<PointerClickForwarder>().parent	= this;
				}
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
				this.content.ActiveStateCallback	= null;
				this.content.Changed				= null;
			}

			// Setup the new content.
			this.content = content as UI.UIFloatInputContent;
			if (this.content != null)
			{
				this.content.ActiveStateCallback	= ActiveStateChanged;
				this.content.Changed				= UpdateDisplayedValue;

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
				if (settings.slider != null)
				{
					// The listener is removed while minimum, maximum and value are set so these
					// assignments do not re-enter ValueChanged.
					settings.slider.onValueChanged.RemoveListener(ValueChanged);
					// The range is applied before the value so the slider does not clamp the value
					// against a stale range.
					settings.slider.minValue	= content.MinimumValue;
					settings.slider.maxValue	= content.MaximumValue;
					settings.slider.value		= content.Value;
					settings.slider.onValueChanged.AddListener(ValueChanged);
				}
				UI.UIContent uicontent	= content.GetCopy();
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
			// Needs a box, a slider and content; otherwise the input is left to normal navigation.
			if (timeoutPassed && box != null && settings.slider != null && content != null)
			{
				// A zero step disables the axis; the 0.3 threshold filters stick drift, with
				// horizontal checked first.
				if (content.ChangeHorizontal != 0f)
				{
					if (direction.x < -0.3f)
					{
						// Decrease the value.
						if (content.LoopHorizontal && settings.slider.value <= content.RealMinimumValue)
						{
							settings.slider.value	= content.RealMaximumValue;
						}
						else
						{
							// Writing to the slider raises its value event, which applies the
							// change through ValueChanged.
							settings.slider.value	-= content.ChangeHorizontal;
						}

						box.SetSelectionTimeout();

						return true;
					}
					else
					if (direction.x > 0.3f)
					{
						// Increase the value.
						if (content.LoopHorizontal && settings.slider.value >= content.RealMaximumValue)
						{
							settings.slider.value	= content.RealMinimumValue;
						}
						else
						{
							settings.slider.value	+= content.ChangeHorizontal;
						}

						box.SetSelectionTimeout();

						return true;
					}
				}
				if (content.ChangeVertical != 0f)
				{
					if (direction.y < -0.3f)
					{
						// Decrease the value.
						if (content.LoopVertical && settings.slider.value <= content.RealMinimumValue)
						{
							settings.slider.value	= content.RealMaximumValue;
						}
						else
						{
							settings.slider.value	-= content.ChangeVertical;
						}

						box.SetSelectionTimeout();

						return true;
					}
					else
					if (direction.y > 0.3f)
					{
						// Increase the value.
						if (content.LoopVertical && settings.slider.value >= content.RealMaximumValue)
						{
							settings.slider.value	= content.RealMinimumValue;
						}
						else
						{
							settings.slider.value	+= content.ChangeVertical;
						}

						box.SetSelectionTimeout();

						return true;
					}
				}
			}
			return false;
		}

		// The value changed.
		public virtual void ValueChanged(float value)
		{
			if (box != null && settings.slider != null)
			{
				bool change		= false;

				if (content != null && content.Value != value)
				{
					content.Value	= value;
					// If the content adjusts the assigned value, the slider is moved to match it.
					if (content.Value != settings.slider.value)
					{
						settings.slider.value	= content.Value;
					}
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
				// Cleared after loading so the live settings stay the only copy.
				serialize_setting	= null;
			}
		}

		#endregion Serialization
	}
}
