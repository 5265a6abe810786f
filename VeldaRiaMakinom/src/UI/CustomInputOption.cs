/*
 * Binds one string, bool, int or float value to a dialogue input, stored in PlayerPrefs under a
 * key or in variables found through the call. GetContent chooses the UI content type from
 * inputType and seeds it with the stored value. For numbers it also passes the minimum, maximum,
 * step and loop setting. SetNewValue writes the input's value back, and numbers are combined with
 * the stored value through floatOperator. ResetValue writes the initial value back with a plain
 * set. Every write first checks that the input's content type matches inputType and otherwise
 * writes nothing. Variable reads use the first handler, while writes reach every handler found.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	[EditorSettingInfo("Custom", "A custom option, changes variables or PlayerPrefs.")]
	public class CustomInputOption<T> : BaseInputOption<T> 
		where T : IObjectSelection, new()
	{
		[EditorHelp("Is PlayerPrefs", "Use PlayerPrefs instead of variables.", "")]
		[EditorLabel("Int/Float Text Codes:\n" +
			"<value> = current value, <min> = minimum value, <max> = maximum value\n" +
			"<startvalue> = original value, <change> = change to start value")]
		public bool isPlayerPrefs = false;

		[EditorHelp("PlayerPrefs Key", "Define the key of the variable.", "")]
		[EditorCondition("isPlayerPrefs", true)]
		public StringValue<T> playerPrefsKey = new StringValue<T>();


		[EditorHelp("Variable Key", "Define the key of the variable.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		public Variable<T> variable = new Variable<T>();

		[EditorHelp("Input Type", "Select the type of the input value (variable):" +
			"\n- String: A string variable." +
			"\n- Bool: A bool variable." +
			"\n- Float: A float variable." +
			"\n- Int: An int variable (uses float for PlayerPrefs)." +
			"\nThe initial value of the input will be taken from the used variable.", "")]
		public VariableInputType inputType = VariableInputType.String;

		[EditorSeparator]
		[EditorHelp("Loop", "Loop the value input." + 
			"\nDecreasing at the minimum value will set to maximum value, " + 
			"increasing at the maximum value will set to minimum value.")]
		[EditorCondition("inputType", VariableInputType.Float)]
		[EditorCondition("inputType", VariableInputType.Int)]
		public bool loop = false;

		[EditorHelp("Minimum Value", "The minimum value (lower limit) of the field.", "")]
		[EditorSeparator]
		[EditorAutoInit]
		public FloatValue<T> minValue;
		
		[EditorHelp("Maximum Value", "The maximum value (upper limit) of the field.", "")]
		[EditorSeparator]
		[EditorAutoInit]
		public FloatValue<T> maxValue;
		
		[EditorTitleLabel("Start Value (float)")]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
		
		[EditorHelp("Value Change", "The value that will be added/subtracted from the field per input.", "")]
		[EditorSeparator]
		[EditorEndCondition]
		public FloatValue<T> valueChange = new FloatValue<T>(1f);
		
		[EditorHelp("Formatting", "Define how float values will be formatted when using text codes " + 
					"(<min>, <max>, <value>, <startvalue>, <change>).\n" +
					"E.g. '0' will display whole numbers (e.g. 5), " +
					"'0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
		[EditorSeparator]
		[EditorCondition("inputType", VariableInputType.Float)]
		[EditorEndCondition]
		public StringValue<T> formatting = new StringValue<T>("0.0");

		public override void SetData(DataObject data)
		{
			// The base data is loaded first, then floatOperator runs its upgrade on the same data
			// under the "floatOperator" name.
			base.SetData(data);

			floatOperator.OldDataUpgrade(data, "floatOperator");
		}
		
		
		public override string GetFoldoutInfo()
		{
			return "Custom (" + (isPlayerPrefs ? playerPrefsKey.ToString() : variable.ToString()) + ")";
		}


		public override UIInputContent GetContent(IDataCall call)
		{
			// The PlayerPrefs branch and the variable branch below build the same four content
			// types and differ only in where the starting value is read.
			if (isPlayerPrefs)
			{
				if (inputType == VariableInputType.String)
				{
					UIStringInputContent input = CreateContent<UIStringInputContent>();
					// Missing keys give an empty string here and 0 in the numeric and bool
					// branches.
					input.InitValue(PlayerPrefs.GetString(playerPrefsKey.GetValue(call), ""));
					return input;
				}
				else if (VariableInputType.Bool == inputType)
				{
					UIBoolInputContent input = CreateContent<UIBoolInputContent>();
					// Bools are stored as ints: only a stored 1 reads as true, and 0 or any other
					// number reads as false.
					input.InitValue(PlayerPrefs.GetInt(playerPrefsKey.GetValue(call), 0) == 1);
					return input;
				}
				else if (VariableInputType.Int == inputType)
				{
					UIIntInputContent input = CreateContent<UIIntInputContent>();
					// Int mode reads an int entry and casts the float limits and step to int,
					// which truncates toward zero: a minimum of -1.7, maximum of 9.9 and change of
					// 2.5 become -1, 9 and 2.
					input.InitValue(PlayerPrefs.GetInt(playerPrefsKey.GetValue(call), 0),
						(int)minValue.GetValue(call), (int)maxValue.GetValue(call), (int)valueChange.GetValue(call));
					input.LoopHorizontal = loop;
					return input;
				}
				else if (VariableInputType.Float == inputType)
				{
					// Float mode keeps the limits and step unrounded, and it is the only mode that
					// gets a format string.
					UIFloatInputContent input = CreateContent<UIFloatInputContent>();
					input.InitValue(PlayerPrefs.GetFloat(playerPrefsKey.GetValue(call), 0),
						minValue.GetValue(call), maxValue.GetValue(call), valueChange.GetValue(call));
					input.Formatting = formatting.GetValue(call);
					input.LoopHorizontal = loop;
					return input;
				}
			}
			else
			{
				// Only the first handler supplies the starting value; when none is found, every
				// branch is skipped and null is returned.
				VariableHandler handler = variable.GetFirstHandler(call);
				if (handler != null)
				{
					if (inputType == VariableInputType.String)
					{
						UIStringInputContent input = CreateContent<UIStringInputContent>();
						input.InitValue(handler.GetString(variable.key.GetValue(call)));
						return input;
					}
					else if (VariableInputType.Bool == inputType)
					{
						UIBoolInputContent input = CreateContent<UIBoolInputContent>();
						input.InitValue(handler.GetBool(variable.key.GetValue(call)));
						return input;
					}
					else if (VariableInputType.Int == inputType)
					{
						UIIntInputContent input = CreateContent<UIIntInputContent>();
						// This uses the same int truncation of limits and step as the PlayerPrefs
						// int branch above.
						input.InitValue(handler.GetInt(variable.key.GetValue(call)),
							(int)minValue.GetValue(call), (int)maxValue.GetValue(call), (int)valueChange.GetValue(call));
						input.LoopHorizontal = loop;
						return input;
					}
					else if (VariableInputType.Float == inputType)
					{
						UIFloatInputContent input = CreateContent<UIFloatInputContent>();
						input.InitValue(handler.GetFloat(variable.key.GetValue(call)),
							minValue.GetValue(call), maxValue.GetValue(call), valueChange.GetValue(call));
						input.Formatting = formatting.GetValue(call);
						input.LoopHorizontal = loop;
						return input;
					}
				}
			}

			// Reached when no handler was found or when inputType matches none of the four
			// branches.
			return null;
		}

		public override void SetNewValue(IDataCall call, UIInputContent input)
		{
			if (isPlayerPrefs)
			{
				// The type test guards the cast: if the content does not match inputType, this
				// branch writes nothing.
				if (inputType == VariableInputType.String && input is UIStringInputContent)
				{
					PlayerPrefs.SetString(playerPrefsKey.GetValue(call), ((UIStringInputContent)input).Value);
				}
				else if (VariableInputType.Bool == inputType && input is UIBoolInputContent)
				{
					// true is saved as 1 and false as 0, which is the encoding GetContent reads
					// back.
					PlayerPrefs.SetInt(playerPrefsKey.GetValue(call), (((UIBoolInputContent)input).Value ? 1 : 0));
				}
				else if (VariableInputType.Int == inputType && input is UIIntInputContent)
				{
					string key = playerPrefsKey.GetValue(call);
					// The stored int is read first because floatOperator combines it with the
					// input's value, and the combined result is what gets saved.
					int oldIntAmount = PlayerPrefs.GetInt(key, 0);
					
					floatOperator.Use(ref oldIntAmount, ((UIIntInputContent)input).Value);
					
					PlayerPrefs.SetInt(key, oldIntAmount);
				}
				else if (VariableInputType.Float == inputType && input is UIFloatInputContent)
				{
					string key = playerPrefsKey.GetValue(call);
					// Float mode follows the same read, combine and store order as int mode, with
					// 0 for a missing key.
					float oldFloatAmount = PlayerPrefs.GetFloat(key, 0);
					
					floatOperator.Use(ref oldFloatAmount, ((UIFloatInputContent)input).Value);
					
					PlayerPrefs.SetFloat(key, oldFloatAmount);
				}
			}
			else
			{		
				// Unlike GetContent, this writes to every handler the variable resolves to and
				// skips null entries.
				List<VariableHandler> handler = variable.GetHandlers(call);
				string key = variable.key.GetValue(call);
				
				for (int i = 0; i < handler.Count; i++)
				{
					if (handler[i] != null)
					{
						if (inputType == VariableInputType.String && input is UIStringInputContent)
						{
							handler[i].Set(key, ((UIStringInputContent)input).Value);
						}
						else if (VariableInputType.Bool == inputType && input is UIBoolInputContent)
						{
							handler[i].Set(key, ((UIBoolInputContent)input).Value);
						}
						else if (VariableInputType.Int == inputType && input is UIIntInputContent)
						{
							// Numbers go through ChangeInt or ChangeFloat with the configured
							// floatOperator, matching the combining step on the PlayerPrefs route.
							handler[i].ChangeInt(key, ((UIIntInputContent)input).Value, floatOperator);
						}
						else if (VariableInputType.Float == inputType && input is UIFloatInputContent)
						{
							handler[i].ChangeFloat(key, ((UIFloatInputContent)input).Value, floatOperator);
						}
					}
				}

				// The handler list is handed to the pool after the loop, so any further use of it
				// has to happen before this call.
				Maki.Pooling.VariableHandlerLists.Add(handler);
			}
		}

		public override void ResetValue(IDataCall call, UIInputContent input)
		{
			if (isPlayerPrefs)
			{
				if (inputType == VariableInputType.String && input is UIStringInputContent)
				{
					PlayerPrefs.SetString(playerPrefsKey.GetValue(call),
						((UIStringInputContent)input).InitialValue);
				}
				else if (VariableInputType.Bool == inputType && input is UIBoolInputContent)
				{
					PlayerPrefs.SetInt(playerPrefsKey.GetValue(call),
						(((UIBoolInputContent)input).InitialValue ? 1 : 0));
				}
				else if (VariableInputType.Int == inputType && input is UIIntInputContent)
				{
					// A reset writes InitialValue directly and does not pass it through
					// floatOperator, unlike SetNewValue.
					PlayerPrefs.SetInt(playerPrefsKey.GetValue(call),
						((UIIntInputContent)input).InitialValue);
				}
				else if (VariableInputType.Float == inputType && input is UIFloatInputContent)
				{
					PlayerPrefs.SetFloat(playerPrefsKey.GetValue(call),
						((UIFloatInputContent)input).InitialValue);
				}
			}
			else
			{		
				List<VariableHandler> handler = variable.GetHandlers(call);
				string key = variable.key.GetValue(call);
				
				for (int i = 0; i < handler.Count; i++)
				{
					if (handler[i] != null)
					{
						if (inputType == VariableInputType.String && input is UIStringInputContent)
						{
							handler[i].Set(key, ((UIStringInputContent)input).InitialValue);
						}
						else if (VariableInputType.Bool == inputType && input is UIBoolInputContent)
						{
							handler[i].Set(key, ((UIBoolInputContent)input).InitialValue);
						}
						else if (VariableInputType.Int == inputType && input is UIIntInputContent)
						{
							// FloatOperator.Set is passed instead of the configured operator, so a
							// reset does not combine the initial value with the stored one.
							handler[i].ChangeInt(key, ((UIIntInputContent)input).InitialValue, FloatOperator.Set);
						}
						else if (VariableInputType.Float == inputType && input is UIFloatInputContent)
						{
							handler[i].ChangeFloat(key, ((UIFloatInputContent)input).InitialValue, FloatOperator.Set);
						}
					}
				}

				// The handler list is handed to the pool after the loop, so any further use of it
				// has to happen before this call.
				Maki.Pooling.VariableHandlerLists.Add(handler);
			}
		}
	}
}
