using VeldaRia.Makinom.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// This component handles a single-line content that will have an int value. It has UI elements for changing this value.
	/// Pressing left/right arrows will decrease/increase the value by an amount. When the minimum/maximum value is reached,
	/// by default no loop will happen.
	/// Alternatively you can make the value to loop. In that case the value will be loop horizontally/vertically.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Box/Input/UI Int Button Input")]
	public class UIIntButtonInput : UIIntInputComponent, ISerializationCallbackReceiver
	{
		/// <summary>
		/// The settings of the component.
		/// </summary>
		[System.NonSerialized]
		public Settings settings = new Settings();

		/// <summary>
		/// Settings is not serialized by Unity directly; it is written into this field before
		/// serialization and read back and cleared after deserialization.
		/// </summary>
		[SerializeField]
		[HideInInspector]
		protected ComponentDataFile serialize_setting;

		/// <summary>
		/// This component handles a single-line content that will have an int value. It has UI elements for changing this value.
		/// Pressing left/right arrows will decrease/increase the value by an amount. When the minimum/maximum value is reached,
		/// by default no loop will happen.
		/// Alternatively you can make the value to loop. In that case the value will be loop horizontally/vertically.
		/// </summary>
		public class Settings : BaseData
		{
			/// <summary>
			/// The component that will be used for horizontal decrease.
			/// </summary>
			[EditorHelp("Horizontal Decrease", "Select the 'Button' component that will be used for horizontal decrease.")]
			[EditorInfo(allowSceneObjects = true)]
			public Button horizontalDecrease;

			/// <summary>
			/// The component that will be used for horizontal increase.
			/// </summary>
			[EditorHelp("Horizontal Increase", "Select the 'Button' component that will be used for horizontal increase.")]
			[EditorInfo(allowSceneObjects = true)]
			public Button horizontalIncrease;

			/// <summary>
			/// The component that will be used for vertical decrease.
			/// </summary>
			[EditorHelp("Vertical Decrease", "Select the 'Button' component that will be used for vertical decrease.")]
			[EditorSeparator]
			[EditorInfo(allowSceneObjects = true)]
			public Button verticalDecrease;

			/// <summary>
			/// The component that will be used for vertical increase.
			/// </summary>
			[EditorHelp("Vertical Increase", "Select the 'Button' component that will be used for vertical increase.")]
			[EditorInfo(allowSceneObjects = true)]
			public Button verticalIncrease;

			/// <summary>
			/// Whether horizontal input will be inversed.
			/// </summary>
			[EditorHelp("Inverse Horizontal Input", "Horizontal input will be inversed, i.e. left increases and right decreases the value.\nIf disabled, left decreases and right increases.")]
			public bool inverseHorizontalInput = false;

			/// <summary>
			/// Whether vertical input will be inversed.
			/// </summary>
			[EditorHelp("Inverse Vertical Input", "Vertical input will be inversed, i.e. down increases and up decreases the value.\nIf disabled, down decreases and up increases.")]
			public bool inverseVerticalInput = false;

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
			settings.mainContent.FindMainContent(gameObject);
		}

		/// <summary>
		/// Get the selectable component attached.
		/// </summary>
		public override Selectable Selectable
		{
			get
			{
				// This component has no single selectable; its step buttons are selected
				// individually by CheckInput.
				return null;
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
		/// This gets called by the <see cref="UIInputContent"/> when its active state changes.
		/// </summary>
		public override void ActiveStateChanged()
		{
			base.ActiveStateChanged();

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
		/// This gets called by the result after the component is considered as active.
		/// </summary>
		public override void Selected()
		{
		}

		protected override void Update()
		{
			PointerDownUpdate();
		}

		/// <summary>
		/// On awake set processing.
		/// </summary>
		protected virtual void Awake()
		{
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

		/// <summary>
		/// Set the content this component displays.
		/// </summary>
		/// <param name="content"> The content. </param>
		/// <param name="typewriterContent"> The attached typewriter content. </param>
		public override void SetContent(UIInputContent content, Queue<UIContentComponent> typewriterContent)
		{
			if (this.content != null)
			{
				// Callbacks are detached from the previous content so it no longer drives this
				// component after being replaced.
				this.content.ActiveStateCallback = null;
				this.content.Changed = null;
			}

			// Content of any other type is treated as no content and clears the display.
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
		/// When displayed value needs updating (content changed).
		/// </summary>
		public virtual void UpdateDisplayedValue()
		{
			if (content != null)
			{
				SetContentIndex(content);

				UIContent copy = content.GetCopy();
				// The placeholders are replaced in a copy so the content's own text keeps them for
				// later updates; change is value minus start value, for example 7 minus 5 gives 2.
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
			if (timeoutPassed && content != null)
			{
				// Any step button still selected from a previous press is deselected first, so
				// only the button matching the current direction ends up selected below.
				if ((settings.horizontalDecrease != null && EventSystem.current.currentSelectedGameObject == settings.horizontalDecrease.gameObject) ||
					(settings.horizontalIncrease != null && EventSystem.current.currentSelectedGameObject == settings.horizontalIncrease.gameObject) ||
					(settings.verticalDecrease != null && EventSystem.current.currentSelectedGameObject == settings.verticalDecrease.gameObject) ||
					(settings.verticalIncrease != null && EventSystem.current.currentSelectedGameObject == settings.verticalIncrease.gameObject))
				{
					EventSystem.current.SetSelectedGameObject(null);
				}

				// A step of zero disables this axis entirely, so its input falls through to the
				// vertical check.
				if (content.ChangeHorizontal != 0)
				{
					if (settings.inverseHorizontalInput)
					{
						// Inverting flips the sign before the threshold tests, so a left input of
						// -1 becomes 1 and runs the increase branch.
						direction.x *= -1;
					}

					// Inputs between -0.3 and 0.3 are ignored as a dead zone; horizontal input is
					// checked first and returns, so a diagonal press changes only the horizontal
					// value.
					if (direction.x < -0.3f)
					{
						if (settings.horizontalDecrease != null)
						{
							EventSystem.current.SetSelectedGameObject(settings.horizontalDecrease.gameObject);
						}
						HorizontalDecrease();
						return true;
					}
					else if (direction.x > 0.3f)
					{
						if (settings.horizontalIncrease != null)
						{
							EventSystem.current.SetSelectedGameObject(settings.horizontalIncrease.gameObject);
						}
						HorizontalIncrease();
						return true;
					}
				}

				if (content.ChangeVertical != 0)
				{
					if (settings.inverseVerticalInput)
					{
						direction.y *= -1;
					}

					if (direction.y < -0.3f)
					{
						if (settings.verticalDecrease != null)
						{
							EventSystem.current.SetSelectedGameObject(settings.verticalDecrease.gameObject);
						}
						VerticalDecrease();
						return true;
					}
					else if (direction.y > 0.3f)
					{
						if (settings.verticalIncrease != null)
						{
							EventSystem.current.SetSelectedGameObject(settings.verticalIncrease.gameObject);
						}
						VerticalIncrease();
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Value changes horizontally to decrease direction.
		/// </summary>
		public virtual void HorizontalDecrease()
		{
			if (content != null)
			{
				// Looping is checked before stepping, so at or below the minimum the value jumps
				// to the real maximum instead of going lower; without looping the step is applied
				// unchanged and the content decides what happens past the limit.
				if (content.LoopHorizontal && !(content.Value > content.RealMinimumValue))
				{
					ValueChanged(content.RealMaximumValue);
				}
				else
				{
					ValueChanged(content.Value - content.ChangeHorizontal);
				}
			}
		}

		/// <summary>
		/// Value changes horizontally to increase direction.
		/// </summary>
		public virtual void HorizontalIncrease()
		{
			if (content != null)
			{
				// At or above the real maximum with looping on, the value wraps to the real
				// minimum; for example with minimum 0, maximum 10 and value 10, the next increase
				// gives 0.
				if (content.LoopHorizontal && !(content.Value < content.RealMaximumValue))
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
		/// Value changes vertically to decrease direction.
		/// </summary>
		public virtual void VerticalDecrease()
		{
			if (content != null)
			{
				if (content.LoopVertical && !(content.Value > content.RealMinimumValue))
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
		/// Value changes vertically to increase direction.
		/// </summary>
		public virtual void VerticalIncrease()
		{
			if (content != null)
			{
				if (content.LoopVertical && !(content.Value < content.RealMaximumValue))
				{
					ValueChanged(content.RealMinimumValue);
				}
				else
				{
					ValueChanged(content.Value + content.ChangeVertical);
				}
			}
		}

		/// <summary>
		/// When value change is requested.
		/// </summary>
		public virtual void ValueChanged(int value)
		{
			if (box != null)
			{
				bool playClick = false;
				// The selection timeout is set on every request, even when the value does not
				// change, such as when stepping at a limit without looping.
				box.SetSelectionTimeout();

				// Nothing is updated and no click plays when the requested value equals the
				// current one.
				if (content != null && content.Value != value)
				{
					content.Value = value;
					playClick = true;
					UpdateDisplayedValue();

					if (!inputSource.IsSelectedInput(index))
					{
						inputSource.SelectInput(index);
					}
				}

				// The input source is notified even when the value did not change.
				inputSource.InputValueChanged(index);

				// play after updating selection because UpdateDisplayValue resets the timeout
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
			// The settings are stored under the key "settings", which OnAfterDeserialize reads
			// back.
			serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
		}

		public override void OnAfterDeserialize()
		{
			base.OnAfterDeserialize();
			if (serialize_setting != null)
			{
				settings.SetData(serialize_setting.ToDataObject());
				// Clearing the field after loading keeps the settings object as the only live copy
				// until the next serialization.
				serialize_setting = null;
			}
		}
	}
}
