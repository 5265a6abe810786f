/*
 * Edits music volume for either the master music volume or one music channel picked by index. It
 * appears as a float input from 0 to 1 with a step of 0.1, or as an int input from 0 to 10 with a
 * step of 1. GetContent reads RealVolume or RealMusicVolume, while SetNewValue and ResetValue
 * write the Volume or MusicVolume properties. In int mode values are multiplied by 10 when read
 * and divided by 10 when written. A write only happens when the input's content type matches
 * volumeAsInt.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	[EditorSettingInfo("Music Volume", "Changes the music volume (0-1).")]
	public class MusicVolumeInputOption<T> : BaseInputOption<T> 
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


		[EditorHelp("Use Music Channel", "Change the volume of a music channel.\nIf disabled, " +
					"the master music volume (affecting all music channels) will be used.", "")]
		[EditorSeparator]
		public bool useMusicChannel = false;

		[EditorHelp("Music Channel", "Define the music channel that will be changed.", "")]
		[EditorLimit(0f, false)]
		[EditorCondition("useMusicChannel", true)]
		[EditorEndCondition]
		public int musicChannel = 0;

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
			return "Music Volume";
		}


		public override UIInputContent GetContent(IDataCall call)
		{
			if (volumeAsInt)
			{
				UIIntInputContent input = CreateContent<UIIntInputContent>();
				// The channel or master volume is scaled by 10 and rounded, so a volume of 0.64
				// shows as 6.
				input.InitValue(
					Mathf.RoundToInt(((useMusicChannel) ? Maki.Audio.GetMusicChannel(musicChannel).RealVolume
										: Maki.Audio.RealMusicVolume) * 10), 0, 10, 1);
				input.LoopHorizontal = loop;
				return input;
			}
			else
			{
				UIFloatInputContent input = CreateContent<UIFloatInputContent>();
				// Float mode shows the same volume source unscaled, with fixed limits of 0 and 1.
				input.InitValue(((useMusicChannel) ? Maki.Audio.GetMusicChannel(musicChannel).RealVolume
										: Maki.Audio.RealMusicVolume), 0, 1, 0.1f);
				input.Formatting = formatting.GetValue(call);
				input.LoopHorizontal = loop;
				return input;
			}
		}

		public override void SetNewValue(IDataCall call, UIInputContent input)
		{
			if (volumeAsInt && input is UIIntInputContent)
			{
				if (useMusicChannel)
				{
					// Dividing by 10f keeps the fraction, so an input of 6 sets the chosen channel
					// to 0.6.
					Maki.Audio.GetMusicChannel(musicChannel).Volume
						= ((UIIntInputContent)input).Value / 10f;
				}
				else
				{
					// Without a channel the master music volume is written, using the same
					// scaling.
					Maki.Audio.MusicVolume = ((UIIntInputContent)input).Value / 10f;
				}
			}
			else if (!volumeAsInt && input is UIFloatInputContent)
			{
				if (useMusicChannel)
				{
					Maki.Audio.GetMusicChannel(musicChannel).Volume
						= ((UIFloatInputContent)input).Value;
				}
				else
				{
					Maki.Audio.MusicVolume = ((UIFloatInputContent)input).Value;
				}
			}	
		}

		public override void ResetValue(IDataCall call, UIInputContent input)
		{
			// A reset writes InitialValue through the same target choice and scaling as
			// SetNewValue.
			if (volumeAsInt && input is UIIntInputContent)
			{
				if (useMusicChannel)
				{
					Maki.Audio.GetMusicChannel(musicChannel).Volume
						= ((UIIntInputContent)input).InitialValue / 10f;
				}
				else
				{
					Maki.Audio.MusicVolume = ((UIIntInputContent)input).InitialValue / 10f;
				}
			}
			else if (!volumeAsInt && input is UIFloatInputContent)
			{
				if (useMusicChannel)
				{
					Maki.Audio.GetMusicChannel(musicChannel).Volume
						= ((UIFloatInputContent)input).InitialValue;
				}
				else
				{
					Maki.Audio.MusicVolume = ((UIFloatInputContent)input).InitialValue;
				}
			}	
		}
	}
}
