using VeldaRia.Makinom.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// This component handles a single-line content that will have a boolean value. It has a toggle UI.
	/// Pressing accept input will change the value between false and true if the 'Toggle' component is set.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Box/Input/UI Toggle Input")]
	public class UIToggleInput : UIBoolInputComponent, ISerializationCallbackReceiver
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
		/// This component handles a single-line content that will have a boolean value. It has a toggle UI.
		/// Pressing accept input will change the value between false and true if the 'Toggle' component is set.
		/// </summary>
		public class Settings : BaseData
		{
			/// <summary>
			/// The component that will be used.
			/// </summary>
			[EditorHelp("Toggle", "Select the 'Toggle' component that will be used.")]
			[EditorInfo(allowSceneObjects = true)]
			public Toggle toggle;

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
			settings.toggle = GetComponentInChildren<Toggle>();
			settings.mainContent.FindMainContent(gameObject);
		}

		/// <summary>
		/// Get the selectable component attached.
		/// </summary>
		public override Selectable Selectable
		{
			get
			{
				return settings.toggle;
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
		protected UIBoolInputContent content;

		/// <summary>
		/// On awake set processing.
		/// </summary>
		protected virtual void Awake()
		{
			if (settings.toggle == null)
			{
				settings.toggle = GetComponentInChildren<Toggle>();
			}

			if (settings.toggle != null)
			{
				settings.toggle.onValueChanged.AddListener(ValueChanged);
				// The click forwarder is only added when the toggle sits on a child object.
				if (settings.toggle.gameObject != gameObject)
				{
					settings.toggle.gameObject.AddComponent<PointerClickForwarder>().parent = this;
				}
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
				this.content.ActiveStateCallback = null;
				this.content.Changed = null;
			}

			this.content = content as UIBoolInputContent;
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

				// The content itself is shown, since boolean content has no value placeholders to
				// replace.
				settings.mainContent.SetContent(content, null, null);

				if (settings.toggle != null)
				{
					// The listener is removed while isOn is set from the content so this update
					// does not call ValueChanged.
					settings.toggle.onValueChanged.RemoveListener(ValueChanged);
					settings.toggle.isOn = content.Value;
					settings.toggle.onValueChanged.AddListener(ValueChanged);
				}
			}
		}

		/// <summary>
		/// Accept this content component to have its attachment triggered.
		/// Return true if this content component accepts the input, false if not.
		/// </summary>
		public override bool Accept()
		{
			if (settings.toggle != null && box != null)
			{
				// The click is played here and flipping isOn calls ValueChanged through the
				// listener, which plays it again when the value changes.
				Play(UIBoxAudioType.ValueInput);
				settings.toggle.isOn = !settings.toggle.isOn;
				return true;
			}

			return false;
		}

		/// <summary>
		/// When value change is requested.
		/// </summary>
		/// <param name="value"></param>
		public virtual void ValueChanged(bool value)
		{
			if (box != null && settings.toggle != null)
			{
				// The click plays only when the value actually changes; the input source is
				// notified in every case.
				if (content != null && content.Value != value)
				{
					Play(UIBoxAudioType.ValueInput);
					content.Value = value;

					if (!inputSource.IsSelectedInput(index))
					{
						inputSource.SelectInput(index);
					}
				}

				inputSource.InputValueChanged(index);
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
				// The field is cleared after loading so the settings object stays the only live
				// copy.
				serialize_setting = null;
			}
		}
	}
}
