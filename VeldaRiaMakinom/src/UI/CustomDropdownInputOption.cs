/*
 * Shows an int value as a dropdown and uses the selected index as the value. GetContent builds one
 * option per configured text and image entry and preselects the stored index, read from
 * PlayerPrefs or from the first variable handler. SetNewValue writes the selected index to
 * PlayerPrefs or to every handler found. ResetValue writes back the index the dropdown started
 * with. Both methods do nothing unless the input is a dropdown content.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	[EditorSettingInfo("Custom Dropdown", "A custom dropdown option, changes int variables or int PlayerPrefs." +
		"\nA dropdown shows a list of options, the selected option's index will be used.")]
	public class CustomDropdownInputOption<T> : BaseInputOption<T> 
		where T : IObjectSelection, new()
	{
		[EditorHelp("Is PlayerPrefs", "Use PlayerPrefs instead of variables.", "")]
		public bool isPlayerPrefs = false;

		[EditorHelp("PlayerPrefs Key", "Define the key of the int variable.", "")]
		[EditorCondition("isPlayerPrefs", true)]
		public StringValue<T> playerPrefsKey = new StringValue<T>();


		[EditorHelp("Variable Key", "Define the key of the int variable.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public Variable<T> variable = new Variable<T>();


		[EditorArray("Add Option", "Adds an option to the dropdown.", "", "Remove", "Removes this option.", "",
			isCopy = true, isMove = true, foldout = true, foldoutText = new string[]{
				"Option", "Define the text and image of the option.", "" })]
		public LanguageData<TextImageContent>[] optionContent = new LanguageData<TextImageContent>[0];
		

		public override string GetFoldoutInfo()
		{
			return "Custom Dropdown (" + (isPlayerPrefs ? playerPrefsKey.ToString() : variable.ToString()) + ")";
		}
		
         
		public override UIInputContent GetContent(IDataCall call)
		{
			List<IContent> options = new List<IContent>();

			for (int i = 0; i < optionContent.Length; i++)
			{
				// The cast assumes each entry's current language value is a UIText; its text,
				// sprite and texture become one option, and the two other tooltip fields stay
				// empty.
				UIText content = ((UIText)optionContent[i].Current);
				options.Add(new TooltipContent(content.Text, "", "", content.sprite, content.texture));
			}
			
			if (isPlayerPrefs)
			{
				UIDropdownInputContent dropdown = CreateContent<UIDropdownInputContent>();
				// A missing PlayerPrefs key reads as 0, so the first option is preselected.
				dropdown.InitValue(PlayerPrefs.GetInt(playerPrefsKey.GetValue(call), 0), options);
				return dropdown;
			}
			else
			{
				// Only the first handler supplies the starting index; if there is none, no
				// dropdown is built.
				VariableHandler handler = variable.GetFirstHandler(call);
				if (handler != null)
				{
					UIDropdownInputContent dropdown = CreateContent<UIDropdownInputContent>();
					dropdown.InitValue(handler.GetInt(variable.key.GetValue(call)), options);
					return dropdown;
				}
			}

			// Reached only on the variable route when no handler was found, so callers receive
			// null instead of an input.
			return null;
		}

		public override void SetNewValue(IDataCall call, UIInputContent input)
		{
			UIDropdownInputContent inputContent = input as UIDropdownInputContent;
			if (inputContent != null)
			{
				if (isPlayerPrefs)
				{
					PlayerPrefs.SetInt(playerPrefsKey.GetValue(call), inputContent.Value);
				}
				else
				{		
					// Every non-null handler gets the same index, while GetContent read only from
					// the first one.
					List<VariableHandler> handler = variable.GetHandlers(call);
					string key = variable.key.GetValue(call);
					
					for (int i = 0; i < handler.Count; i++)
					{
						if (handler[i] != null)
						{
							handler[i].Set(key, inputContent.Value);
						}
					}
					
					// The handler list is handed to the pool after the loop, so any further use of
					// it has to happen before this call.
					Maki.Pooling.VariableHandlerLists.Add(handler);
				}
			}
		}

		public override void ResetValue(IDataCall call, UIInputContent input)
		{
			UIDropdownInputContent inputContent = input as UIDropdownInputContent;
			if (inputContent != null)
			{
				if (isPlayerPrefs)
				{
					// InitialValue is the index the dropdown was opened with, so a reset undoes
					// any live changes made while the dialogue was open.
					PlayerPrefs.SetInt(playerPrefsKey.GetValue(call), inputContent.InitialValue);
				}
				else
				{		
					List<VariableHandler> handler = variable.GetHandlers(call);
					string key = variable.key.GetValue(call);
					
					for (int i = 0; i < handler.Count; i++)
					{
						if (handler[i] != null)
						{
							handler[i].Set(key, inputContent.InitialValue);
						}
					}

					Maki.Pooling.VariableHandlerLists.Add(handler);
				}
			}
		}
	}
}
