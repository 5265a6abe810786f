using VeldaRia.Makinom.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// This component handles a single-line content that will have an int value. It has a slider UI where the int value
	/// is set between the minimum and maximum values of the content (and UI slider). If you have a text object it will change
	/// when the value of the slider changes.
	/// Pressing left/right arrows will decrease/increase the value by an amount. When the minimum/maximum value is reached,
	/// by default no loop will happen.
	/// Alternatively you can make the value to loop. In that case the value will be loop horizontally/vertically.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Box/Input/UI Int Slider Input")]
	public class UIIntSliderInput : UIIntInputComponent, ISerializationCallbackReceiver
	{
		/// <summary>
		/// The settings of the component.
		/// </summary>
		[System.NonSerialized]
		public Settings settings = new Settings();

		[SerializeField]
		[HideInInspector]
		protected ComponentDataFile serialize_setting;

		/// <summary>
		/// This component handles a single-line content that will have an int value. It has a slider UI where the int value
		/// is set between the minimum and maximum values of the content (and UI slider). If you have a text object it will change
		/// when the value of the slider changes.
		/// Pressing left/right arrows will decrease/increase the value by an amount. When the minimum/maximum value is reached,
		/// by default no loop will happen.
		/// Alternatively you can make the value to loop. In that case the value will be loop horizontally/vertically.
		/// </summary>
		public class Settings : BaseData
		{
			/// <summary>
			/// The component that will be used.
			/// </summary>
			[EditorHelp("Slider", "Select the 'Slider' component that will be used.")]
			[EditorInfo(allowSceneObjects = true)]
			public Slider slider;

			/// <summary>
			/// The main component of the content.
			/// </summary>
			[EditorSeparator]
			[EditorTitleLabel("Content")]
			public UIContentSetting mainContent = new UIContentSetting();
		}

		/// <summary>
		/// Reset to default values.
		/// </summary>
		protected virtual void Reset()
		{
			settings.slider = GetComponentInChildren<Slider>();
			settings.mainContent.FindMainContent(gameObject);
		}

		/// <summary>
		/// Get the selectable component attached.
		/// </summary>
		public override Selectable Selectable
		{
			get
			{
				return settings.slider;
			}
		}

		/// <summary>
		/// Get the content this component displays.
		/// </summary>
		public override UIInputContent Content
		{
			get
			{
				return content;
			}
		}

		/// <summary>
		/// The content this component displays.
		/// </summary>
		protected UIIntInputContent content;

		/// <summary>
		/// On awake set processing.
		/// </summary>
		protected virtual void Awake()
		{
			if (settings.slider == null)
			{
				settings.slider = GetComponentInChildren<Slider>();
			}

			if (settings.slider != null)
			{
				settings.slider.onValueChanged.AddListener(ValueChanged);
				// Whole numbers keep slider values integral, matching the int content.
				settings.slider.wholeNumbers = true;
				// The click forwarder is only needed when the slider sits on a child object, since
				// clicks on this object already reach this component.
				if (settings.slider.gameObject != gameObject)
				{
					settings.slider.gameObject.AddComponent<PointerClickForwarder>().parent = this;
				}
			}
		}

		/// <summary>
		/// Set the content this component displays.
		/// </summary>
		/// <param name="content"> The content. </param>
		/// <param name="typewriterContent"> The typewriter content. </param>
		public override void SetContent(UIInputContent content, Queue<UIContentComponent> typewriterContent)
		{
			if (this.content != null)
			{
				this.content.ActiveStateCallback = null;
				this.content.Changed = null;
			}

			this.content = content as UIIntInputContent;
			if (this.content != null)
			{
				this.content.ActiveStateCallback = ActiveStateChanged;
				this.content.Changed = UpdateDisplayedValue;

				ActiveStateChanged();
				UpdateDisplayedValue();
			}
			else
			{
				settings.mainContent.ClearContent();
			}

			// update tooltip if enabled
			UpdateTooltip();
		}

		/// <summary>
		/// When displayed value needs updating due to content change.
		/// </summary>
		public virtual void UpdateDisplayedValue()
		{
			if (content != null)
			{
				SetContentIndex(content);

				if (settings.slider != null)
				{
					// The listener is removed while the slider is set from the content so these
					// assignments do not call ValueChanged and loop back into this method.
					settings.slider.onValueChanged.RemoveListener(ValueChanged);
					settings.slider.minValue = content.MinimumValue;
					settings.slider.maxValue = content.MaximumValue;
					settings.slider.value = content.Value;
					settings.slider.onValueChanged.AddListener(ValueChanged);
				}

				UIContent copy = content.GetCopy();
				copy.Replace(new string[] { "<min>", "<max>", "<value>", "<startvalue>", "<change>" }, new string[] { content.MinimumValue.ToString(), content.MaximumValue.ToString(), content.Value.ToString(), content.InitialValue.ToString(), (content.Value - content.InitialValue).ToString() });

				settings.mainContent.SetContent(copy, null, null);
			}
		}

		/// <summary>
		/// Accept this content component to have its attachment triggered.
		/// Return true if this content component accepts the input, false if not.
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
		/// Check selectable content input (if enabled).
		/// The direction of the input is given as a vector that has each direction from -1 to 1.
		/// If horizontal input is enabled, this makes horizontal input react to direction in X axis.
		/// Also wait time for holding down the input is given to determine if repeating can occur.
		/// </summary>
		/// <param name="direction"> The direction of the input. </param>
		/// <param name="timeoutPassed"> Whether the hold down timeout has passed. </param>
		/// <returns></returns>
		public override bool CheckInput(Vector3 direction, bool timeoutPassed)
		{
			if (timeoutPassed && box != null && settings.slider != null && content != null)
			{
				if (content.ChangeHorizontal != 0)
				{
					if (direction.x < -0.3f)
					{
						// Changes are made on the slider, whose onValueChanged then calls
						// ValueChanged to update the content; looping wraps from the real minimum
						// to the real maximum.
						if (content.LoopHorizontal && settings.slider.value <= content.RealMinimumValue)
						{
							settings.slider.value = content.RealMaximumValue;
						}
						else
						{
							settings.slider.value -= content.ChangeHorizontal;
						}
						// The timeout is set here as well because ValueChanged does not set it for
						// the slider.
						box.SetSelectionTimeout();
						return true;
					}
					else if (direction.x > 0.3f)
					{
						if (content.LoopHorizontal && settings.slider.value >= content.RealMaximumValue)
						{
							settings.slider.value = content.RealMinimumValue;
						}
						else
						{
							settings.slider.value += content.ChangeHorizontal;
						}
						box.SetSelectionTimeout();
						return true;
					}
				}

				if (content.ChangeVertical != 0)
				{
					if (direction.y < -0.3f)
					{
						if (content.LoopVertical && settings.slider.value <= content.RealMinimumValue)
						{
							settings.slider.value = content.RealMaximumValue;
						}
						else
						{
							settings.slider.value -= content.ChangeVertical;
						}
						box.SetSelectionTimeout();
						return true;
					}
					else if (direction.y > 0.3f)
					{
						if (content.LoopVertical && settings.slider.value >= content.RealMaximumValue)
						{
							settings.slider.value = content.RealMinimumValue;
						}
						else
						{
							settings.slider.value += content.ChangeVertical;
						}
						box.SetSelectionTimeout();
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// When value change is requested.
		/// </summary>
		/// <param name="value"> The value. </param>
		public virtual void ValueChanged(float value)
		{
			if (box != null && settings.slider != null)
			{
				bool playClick = false;

				if (content != null && content.Value != value)
				{
					// The float is truncated to int; if the content adjusts the value, such as by
					// clamping, the slider is moved back to match it.
					content.Value = (int)value;
					if (content.Value != settings.slider.value)
					{
						settings.slider.value = content.Value;
					}
					playClick = true;
					UpdateDisplayedValue();

					if (!inputSource.IsSelectedInput(index))
					{
						inputSource.SelectInput(index);
					}
				}

				inputSource.InputValueChanged(index);

				// play after updating selection because UpdateDisplayValue might reset the timeout
				if (playClick)
				{
					Play(UIBoxAudioType.ValueInput);
				}
			}
		}

		//========================================================================
		// Save/Load
		//========================================================================

		public override void OnBeforeSerialize()
		{
			base.OnBeforeSerialize();
			serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
		}

		public override void OnAfterDeserialize()
		{
			base.OnAfterDeserialize();
			if (serialize_setting != null)
			{
				settings.SetData(serialize_setting.ToDataObject());
				serialize_setting = null;
			}
		}
	}
}
