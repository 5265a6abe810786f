using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// The changes made to an audio source by the 'Audio Source Settings' node: the mixer group
	/// and the volume.
	/// </summary>
	public class ChangeAudioSettings : BaseAudioSettings
	{
		[EditorHelp("Set Volume", "Set the volume of the audio source.", "")]
		[EditorSeparator]
		public bool setVolume = false;

		[EditorHelp("Volume", "The volume of the audio source (between 0 and 1).", "")]
		[EditorCondition("setVolume", true)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> volume = new FloatValue<SchematicObjectSelection>(1.0f);

		public ChangeAudioSettings()
		{
		}

		/// <summary>
		/// Changes the audio source's mixer group and volume (clamped to 0 - 1).
		/// </summary>
		/// <param name="source">The audio source.</param>
		/// <param name="schematic">The schematic the values are read with.</param>
		public override void Change(AudioSource source, Schematic schematic)
		{
			base.Change(source, schematic);
			if(source != null && this.setVolume)
			{
				source.volume = Mathf.Clamp01(this.volume.GetValue(schematic));
			}
		}
	}
}
