/*
 * Edits the global audio volume, a value from 0 to 1. It appears either as a float input from 0 to
 * 1 with a step of 0.1 or as an int input from 0 to 10 with a step of 1. GetContent reads
 * Maki.Audio.GlobalVolume, SetNewValue writes the input's value and ResetValue writes its initial
 * value. In int mode the value is multiplied by 10 on the way in and divided by 10 on the way out.
 * A write only happens when the content type matches volumeAsInt.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	[EditorSettingInfo("Global Volume", "Changes the global volume (0-1).")]
	public class GlobalVolumeInputOption<T> : BaseInputOption<T> 
		where T : IObjectSelection, new()
	{
		[EditorHelp("Int Volume", "Display the volume as an integer, i.e. a value from 0 to 10." + 
					"\nIf disabled, the volume will be displayed as a float, i.e. 0 to 1.", "")]
		[EditorLabel("Volume Text Codes:\n" +
			"<value> = current value, <min> = minimum value, <max> = maximum value\n" +
			"<startvalue> = original value, <change> = change to start value")]
		public bool volumeAsInt = false;

		[EditorHelp("Loop", "Loop the value input." + 
			"\nDecreasing at the minimum value will set to maximum value, " + 
				"increasing at the maximum value will set to minimum value.")]
		public bool loop = false;

		[EditorHelp("Formatting", "Define how float values will be formatted when using text codes " + 
					"(<min>, <max>, <value>, <startvalue>, <change>).\n" +
					"E.g. '0' will display whole numbers (e.g. 5), " +
					"'0.0' will display 1 decimal (e.g. 2.5), etc.", "")]
		[EditorSeparator]
		[EditorCondition("volumeAsInt", false)]
		[EditorEndCondition]
		public StringValue<T> formatting = new StringValue<T>("0.0");
		
		
		public override string GetFoldoutInfo()
		{
			return "Global Volume";
		}


		public override UIInputContent GetContent(IDataCall call)
		{
			if (volumeAsInt)
			{
				UIIntInputContent input = CreateContent<UIIntInputContent>();
				// The volume is scaled and rounded: 0.46 becomes 4.6 and then 5. Mathf.RoundToInt
				// rounds halves to even, so 0.25 becomes 2.5 and then 2.
				input.InitValue(Mathf.RoundToInt(Maki.Audio.GlobalVolume * 10), 0, 10, 1);
				input.LoopHorizontal = loop;
				return input;
			}
			else
			{
				UIFloatInputContent input = CreateContent<UIFloatInputContent>();
				input.InitValue(Maki.Audio.GlobalVolume, 0, 1, 0.1f);
				input.Formatting = formatting.GetValue(call);
				input.LoopHorizontal = loop;
				return input;
			}
		}

		public override void SetNewValue(IDataCall call, UIInputContent input)
		{
			if (volumeAsInt && input is UIIntInputContent)
			{
				// Dividing by 10f keeps the fraction, so 7 becomes 0.7, whereas integer division
				// would give 0.
				Maki.Audio.GlobalVolume = ((UIIntInputContent)input).Value / 10f;
			}
			else if (!volumeAsInt && input is UIFloatInputContent)
			{
				Maki.Audio.GlobalVolume = ((UIFloatInputContent)input).Value;
			}	
		}

		public override void ResetValue(IDataCall call, UIInputContent input)
		{
			if (volumeAsInt && input is UIIntInputContent)
			{
				// A reset applies the same scaling to the initial value, so an input opened at 5
				// restores a volume of 0.5.
				Maki.Audio.GlobalVolume = ((UIIntInputContent)input).InitialValue / 10f;
			}
			else if (!volumeAsInt && input is UIFloatInputContent)
			{
				Maki.Audio.GlobalVolume = ((UIFloatInputContent)input).InitialValue;
			}	
		}
	}
}
