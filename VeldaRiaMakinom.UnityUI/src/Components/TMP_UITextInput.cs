/*
 * Links a TextMesh Pro input field to a UI box input. SetContent attaches a UIStringInputContent
 * whose Changed callback writes its value into the field, and the field's onValueChanged and
 * onEndEdit events write typed text back into the content. Settings decide whether editing starts
 * when the input is selected or only on Accept, and whether the input source is notified on every
 * change or only when editing ends.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using TMPro;

using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Adds <see cref="IMakinomStringContent"/> type string input to a UI box.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Box/Input/UI Text Input (TextMesh Pro)")]
	public class TMP_UITextInput : UIStringInputComponent, ISerializationCallbackReceiver
	{
		#region Fields

		[NonSerialized]
		public Settings settings = new Settings();

		[SerializeField, HideInInspector]
		protected ComponentDataFile serialize_setting;

		protected UIStringInputContent content;

		/// <summary>
		/// Set by Accept and by content changes in ValueChanged; EndEditing plays a sound and
		/// commits the text only while it is set, then clears it.
		/// </summary>
		protected bool wasChanged = false;
		/// <summary>
		/// True while Update selects this input through the input source; if that call leads back
		/// into Selected, Selected does nothing.
		/// </summary>
		protected bool isSelecting = false;
		#endregion

		#region Unity

		protected virtual void Reset()
		{
			settings.inputField = GetComponentInChildren<TMP_InputField>();
		}

		public override Selectable Selectable { get { return settings.inputField; } }

		public override UIInputContent Content { get { return content; } }
		#endregion

		#region TMP_UI_Text_Input

		protected virtual void Awake()
		{
			if(settings.inputField == null) settings.inputField = GetComponentInChildren<TMP_InputField>();
			if(settings.inputField != null)
			{
				settings.inputField.onValueChanged.AddListener(ValueChanged);
				settings.inputField.onEndEdit.AddListener(EndEditing);
			}
		}
		#endregion

		#region UI Box Filter
		public override void SetContent(UIInputContent content, Queue<UIContentComponent> typewriterContent)
		{
			if(this.content != null)
			{
				this.content.ActiveStateCallback = null;
				this.content.Changed = null;
			}

			this.content = content as UIStringInputContent;
			if(this.content != null)
			{
				this.content.ActiveStateCallback = ActiveStateChanged;
				this.content.Changed = UpdateDisplayedValue;

				ActiveStateChanged();
				UpdateDisplayedValue();
			}
			else settings.mainContent.ClearContent();

			UpdateTooltip();
		}

		public virtual void UpdateDisplayedValue()
		{
			if(content != null)
			{
				SetContentIndex(content);

				settings.mainContent.SetContent(content, null, null);

				if(settings.inputField != null)
				{
					// Removing the listener keeps the text pushed from the content from being
					// handled as user typing.
					settings.inputField.onValueChanged.RemoveListener(ValueChanged);
					settings.inputField.text = content.Value;
					settings.inputField.onValueChanged.AddListener(ValueChanged);
				}
			}
		}

		/// <summary>
		/// With autoStartEditing the base selection behaviour runs. Otherwise only the event
		/// system's selected object is set, which is skipped while the event system is already
		/// changing its selection.
		/// </summary>
		public override void Selected()
		{
			if(!isSelecting)
			{
				if(settings.autoStartEditing) base.Selected();
				else
				{
					if(EventSystem.current != null && !EventSystem.current.alreadySelecting)
					{
						EventSystem.current.SetSelectedGameObject(gameObject);
					}
				}
			}
		}

		/// <summary>
		/// Returns true even when the field is missing or already focused, so the accept input is
		/// always consumed.
		/// </summary>
		public override bool Accept()
		{
			if(settings.inputField != null && !settings.inputField.isFocused && box != null)
			{
				Play(UIBoxAudioType.Accept);

				settings.inputField.ActivateInputField();
				wasChanged = true;
			}
			return true;
		}

		/// <summary>
		/// Only plays the cancel sound while the field has focus; it does not end editing itself.
		/// </summary>
		public override bool Cancel()
		{
			if(settings.inputField != null && settings.inputField.isFocused)
			{
				Play(UIBoxAudioType.Cancel);
				return true;
			}
			return false;
		}

		/// <summary>
		/// No accept sound plays when the field reports it was canceled. When valueChangeOnEnd is
		/// off, the input source is notified on every call, even when the text already equals the
		/// content.
		/// </summary>
		public virtual void ValueChanged(string value)
		{
			if(box != null && settings.inputField != null)
			{
				if(content != null && content.Value != value)
				{
					if(!settings.inputField.wasCanceled) Play(UIBoxAudioType.Accept);

					content.Value = value;
					wasChanged = true;
				}

				if(!settings.valueChangeOnEnd)
				{
					inputSource.InputValueChanged(index);
				}
			}
		}

		public virtual void EndEditing(string value)
		{
			if(box != null && settings.inputField != null)
			{
				// Input axes are reset before the wasChanged check, so this happens on every end
				// of editing.
				Maki.InputKeys.ResetInputAxes(true);

				if(wasChanged)
				{
					wasChanged = false;

					if(settings.inputField.wasCanceled)
					{
						Play(UIBoxAudioType.Cancel);
					}
					else
					{
						Play(UIBoxAudioType.Accept);
					}

					// The final text is always stored, but the input source is notified here only
					// when valueChangeOnEnd is set; otherwise ValueChanged has already done so.
					if(content != null)
					{
						content.Value = value;
						if(settings.valueChangeOnEnd)
						{
							inputSource.InputValueChanged(index);
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// When the field gains focus directly, for example by clicking it, and is not yet the
		/// selected input, the input source is told to select it. base.Update is not called.
		/// </summary>
		protected override void Update()
		{
			PointerDownUpdate();

			if(inputSource != null && settings.inputField != null && settings.inputField.isFocused && !inputSource.IsSelectedInput(index))
			{
				isSelecting = true;
				inputSource.SelectInput(index);
				isSelecting = false;
			}
		}
		#region ISerializationCallbackReceiver
		public override void OnBeforeSerialize()
		{
			base.OnBeforeSerialize();

			serialize_setting = settings.GetData().GetComponentDataFile("settings", false);
		}

		public override void OnAfterDeserialize()
		{
			base.OnAfterDeserialize();

			if(serialize_setting != null)
			{
				settings.SetData(serialize_setting.ToDataObject());
				serialize_setting = null;
			}
		}
		#endregion

		#region Classes
		/// <summary>
		/// Settings data for <see cref="TMP_UITextInput"/>.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorHelp("InputField", "Select the 'Input Field' component that will be used.")]
			[EditorInfo(allowSceneObjects = true)]
			public TMP_InputField inputField;

			[EditorHelp("Auto Start Editing", "Start editing when selecting the input field.\nIf disabled, the player needs to use the 'Accept' key to start editing the text.")]
			public bool autoStartEditing = false;

			[EditorHelp("Value Change On End", "The new value will be used when text field editing ends (e.g. via 'Return' input or selecting a different input).\nIf disabled, every value change will notify of a new value.")]
			public bool valueChangeOnEnd = false;

			[EditorSeparator, EditorTitleLabel("Content")]
			public UIContentSetting mainContent = new UIContentSetting();
		}
		#endregion
	}
}
