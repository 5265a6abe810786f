/*
 * Links a TextMesh Pro dropdown to a UI box input. SetContent attaches a UIDropdownInputContent,
 * and that content's Changed callback rebuilds the dropdown's option list; the dropdown's
 * onValueChanged event writes the user's choice back into the content and notifies the input
 * source. While the list is open, Update collects the generated option toggles and tracks which
 * one is selected, CheckInput and SetSelectedIndex move that selection with vertical input, Accept
 * commits it, and Cancel closes the list. Settings live in a non-serialized object and are saved
 * to and loaded from a hidden data file field by the serialization callbacks.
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
	/// Adds <see cref="UIOptionComponent"/> dropdown string input to a UI box.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Box/Input/UI Dropdown Input (TextMesh Pro)")]
	public class TMP_UIDropdownInput : UIDropdownInputComponent, ISerializationCallbackReceiver
	{
		#region Fields

		/// <summary>
		/// Unity does not serialize this object directly: OnBeforeSerialize writes it into
		/// serialize_setting and OnAfterDeserialize rebuilds it from there.
		/// </summary>
		[NonSerialized]
		public Settings settings = new Settings();

		/// <summary>
		/// Holds data only between the serialization callbacks; OnAfterDeserialize sets it back to
		/// null after restoring the settings.
		/// </summary>
		[SerializeField, HideInInspector]
		protected ComponentDataFile serialize_setting;

		protected UIDropdownInputContent content;

		/// <summary>
		/// The option toggles found under the dropdown while it is open; null while closed or not
		/// yet collected. A selectedIndex of -1 means no option is tracked.
		/// </summary>
		protected Toggle[] options;
		protected int selectedIndex = -1;
		#endregion

		#region Unity

		protected virtual void Reset()
		{
			settings.dropdown = GetComponentInChildren<TMP_Dropdown>();
			settings.mainContent.FindMainContent(gameObject);
		}

		public override Selectable Selectable { get { return settings.dropdown; } }

		public override UIInputContent Content { get { return content; } }

		/// <summary>
		/// Reports false when no dropdown is assigned, as well as when the list is closed.
		/// </summary>
		public override bool IsDropdownOpen { get { return settings.dropdown != null && settings.dropdown.IsExpanded; } }
		#endregion

		#region PointerClickForwarder

		protected virtual void Awake()
		{
			if(settings.dropdown == null) settings.dropdown = GetComponentInChildren<TMP_Dropdown>();
			if(settings.dropdown != null)
			{
				settings.dropdown.onValueChanged.AddListener(ValueChanged);

				// When the dropdown sits on a child object, a forwarder is added there so that
				// pointer down and up events on the dropdown reach this component.
				if(settings.dropdown.gameObject != gameObject)
				{
					PointerClickForwarder pointerForwarder = settings.dropdown.gameObject.AddComponent<PointerClickForwarder>();
					pointerForwarder.parent = this;
				}
			}
		}
		#endregion

		#region UI Box Filter
		/// <summary>
		/// Callbacks are removed from the previous content so it stops driving this component.
		/// Content that is not a UIDropdownInputContent leaves this.content null and clears the
		/// displayed main content.
		/// </summary>
		public override void SetContent(UIInputContent content, Queue<UIContentComponent> typewriterContent)
		{
			if(this.content != null)
			{
				this.content.ActiveStateCallback = null;
				this.content.Changed = null;
			}

			this.content = content as UIDropdownInputContent;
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

				if(settings.dropdown != null)
				{
					// The listener is removed during the rebuild so that clearing, adding and
					// setting the value do not run ValueChanged, which would play audio and notify
					// the input source; it is added back at the end.
					settings.dropdown.onValueChanged.RemoveListener(ValueChanged);

					settings.dropdown.ClearOptions();
					List<TMP_Dropdown.OptionData> optionList = new List<TMP_Dropdown.OptionData>();
					for(int i = 0; i < content.OptionsCount; i++)
					{
						optionList.Add(settings.GetOptionData(content.GetOption(i)));
					}
					settings.dropdown.AddOptions(optionList);
					settings.dropdown.value = content.Value;

					settings.dropdown.RefreshShownValue();

					settings.dropdown.onValueChanged.AddListener(ValueChanged);
				}
			}
		}

		protected virtual void ClearOptions()
		{
			options = null;
			selectedIndex = -1;
		}

		/// <summary>
		/// With the list open, a tracked option is committed through ValueChanged. ValueChanged
		/// plays the accept sound only for a new value, so it is played here when the value is
		/// unchanged: with content.Value 2 and selectedIndex 2, exactly one sound plays. Returns
		/// false only when there is no dropdown or no box.
		/// </summary>
		public override bool Accept()
		{
			if(settings.dropdown != null && box != null)
			{
				if(settings.dropdown.IsExpanded)
				{
					if(options != null && selectedIndex >= 0 && selectedIndex < options.Length)
					{
						if(content.Value == selectedIndex)
						{
							Play(UIBoxAudioType.Accept);
						}
						ValueChanged(selectedIndex);
					}
					else Play(UIBoxAudioType.Accept);

					settings.dropdown.Hide();
					ClearOptions();
				}
				else
				{
					Play(UIBoxAudioType.Accept);
					settings.dropdown.Show();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Consumes the cancel input only while the list is open; otherwise returns false so other
		/// handlers can use it.
		/// </summary>
		public override bool Cancel()
		{
			if(settings.dropdown != null && settings.dropdown.IsExpanded)
			{
				Play(UIBoxAudioType.Cancel);
				settings.dropdown.Hide();
				ClearOptions();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Acts only after the selection timeout has passed. Vertical input with magnitude up to
		/// 0.3 is ignored; downward input moves to the next option and upward input moves to the
		/// previous one.
		/// </summary>
		public override bool CheckInput(Vector3 direction, bool timeoutPassed)
		{
			if(timeoutPassed && content != null && settings.dropdown.IsExpanded && options != null && options.Length > 0)
			{
				if(direction.y < -0.3f)
				{
					SetSelectedIndex(selectedIndex + 1);
					return true;
				}
				else if(direction.y > 0.3f)
				{
					SetSelectedIndex(selectedIndex - 1);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Out-of-range indexes wrap or clamp. With 4 options, index 4 becomes 0 when looping and 3
		/// otherwise, and index -1 becomes 3 or 0. The toggle is then selected and the box's
		/// selection timeout restarted.
		/// </summary>
		public virtual void SetSelectedIndex(int index)
		{
			if(options != null && options.Length > 0)
			{
				selectedIndex = index;
				if(selectedIndex < 0)
				{
					selectedIndex = settings.loop ? options.Length - 1 : 0;
				}
				if(selectedIndex >= options.Length)
				{
					selectedIndex = settings.loop ? 0 : options.Length - 1;
				}
				options[selectedIndex].Select();
				box.SetSelectionTimeout();
			}
		}

		/// <summary>
		/// The content is updated only when the value differs. content.Value is then read back, and
		/// the dropdown is set to it if they disagree, so the dropdown shows what the content
		/// holds. InputValueChanged runs even when the value is unchanged.
		/// </summary>
		public virtual void ValueChanged(int value)
		{
			if(box != null && settings.dropdown != null)
			{
				if(content != null && content.Value != value)
				{
					Play(UIBoxAudioType.Accept);
					box.SetSelectionTimeout();
					content.Value = value;
					if(content.Value != settings.dropdown.value)
					{
						settings.dropdown.value = content.Value;
					}

					settings.dropdown.RefreshShownValue();

					if(!inputSource.IsSelectedInput(index))
					{
						inputSource.SelectInput(index);
					}
				}
				inputSource.InputValueChanged(index);
			}
		}
		#endregion

		/// <summary>
		/// On the first open frame the option toggles are collected, and selectedIndex starts at
		/// the selected toggle, or at dropdown.value if none is selected. Later frames search again
		/// only when the tracked toggle is no longer selected, for example after pointer
		/// navigation. base.Update runs only while the list is closed.
		/// </summary>
		protected override void Update()
		{
			if(settings.dropdown != null)
			{
				if(settings.dropdown.IsExpanded)
				{
					PointerDownUpdate();

					if(options == null)
					{
						selectedIndex = -1;

						options = settings.dropdown.GetComponentsInChildren<Toggle>();
						for(int i = 0; i < options.Length; i++)
						{
							if(options[i].IsSelected())
							{
								selectedIndex = i;
								break;
							}
						}
						if(selectedIndex < 0) selectedIndex = settings.dropdown.value;
					}
					else if(!(selectedIndex >= 0 && selectedIndex < options.Length && options[selectedIndex].IsSelected()))
					{
						for(int i = 0; i < options.Length; i++)
						{
							if(options[i].IsSelected())
							{
								selectedIndex = i;
								break;
							}
						}
					}
				}
				else 
				{
					if(options != null) ClearOptions();
					base.Update();
				}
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
		/// Settings data for <see cref="TMP_UIDropdownInput"/>.
		/// </summary>
		public class Settings : BaseData
		{
			[EditorHelp("Dropdown", "Select the 'Dropdown' component that will be used.")]
			[EditorInfo(allowSceneObjects = true)]
			public TMP_Dropdown dropdown;

			[EditorHelp("Loop", "Using vertical input keys to navigate the dropdown list will loop between first and last option.")]
			public bool loop = false;

			[EditorSeparator, EditorTitleLabel("Content")]
			public UIContentSetting mainContent = new UIContentSetting();

			[EditorHelp("Use Option Icon", "Use the sprite icon of the options.")]
			[EditorSeparator, EditorTitleLabel("Option Content")]
			public bool useOptionIcon = false;

			[EditorHelp("Option Content Text", "The text used to display the option content.")]
			[EditorLabel("<name> = name, <shortname> = short name, <description> = description, <icon> = icon, <customcontent=KEY> = custom content 'KEY'\n<typename> = type name, <typeshortname> = type short name, <typedescription> = type description, <typeicon> = type icon, <typecustomcontent=KEY> = type custom content 'KEY'")]
			[EditorLanguageExport("OptionContentLayout")]
			public LanguageData<TextContent> optionContent = new LanguageData<TextContent>("<name>");

			/// <summary>
			/// The current-language option text is filled from the content's text codes, then from
			/// its custom codes using the game variables; the sprite is added only when
			/// useOptionIcon is set.
			/// </summary>
			public TMP_Dropdown.OptionData GetOptionData(IContent content)
			{
				UIText optionText = optionContent.Current;
				optionText.ReplaceContent(content);

				ICustomTextCodes custom = content as ICustomTextCodes;
				if(custom != null)
				{
					custom.ReplaceCustomTextCodes(ref optionText.text, Maki.Game.Variables);
				}

				TMP_Dropdown.OptionData optionData = new TMP_Dropdown.OptionData(optionText.Text);
				if(useOptionIcon)
				{
					optionData.image = content.GetIconSprite();
				}
				return optionData;
			}
		}
		#endregion
	}
}
