/*
 * Edits the global mute flag as a bool input. GetContent reads Maki.Audio.MuteGlobalVolume,
 * SetNewValue writes the input's value and ResetValue restores the value the input started with.
 * Each write only happens if the input is a bool content.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
	[EditorSettingInfo("Mute Global Volume", "Mutes or unmutes the global volume.")]
	public class MuteGlobalVolumeInputOption<T> : BaseInputOption<T> 
		where T : IObjectSelection, new()
	{
		public override string GetFoldoutInfo()
		{
			return "Mute Global Volume";
		}


		public override UIInputContent GetContent(IDataCall call)
		{
			UIBoolInputContent input = CreateContent<UIBoolInputContent>();
			input.InitValue(Maki.Audio.MuteGlobalVolume);

			return input;
		}

		public override void SetNewValue(IDataCall call, UIInputContent input)
		{
			if (input is UIBoolInputContent)
			{
				Maki.Audio.MuteGlobalVolume = ((UIBoolInputContent)input).Value;
			}	
		}

		public override void ResetValue(IDataCall call, UIInputContent input)
		{
			if (input is UIBoolInputContent)
			{
				Maki.Audio.MuteGlobalVolume = ((UIBoolInputContent)input).InitialValue;
			}	
		}
	}
}
