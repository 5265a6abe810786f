using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// The audio source settings a schematic changes before playing audio on it or when changing
	/// an audio source: the audio mixer group the source outputs to.
	/// </summary>
	public abstract class BaseAudioSettings : BaseData
	{
		[EditorHelp("Set Mixer Group", "Set the audio mixer group the audio source outputs to.", "")]
		public bool setMixerGroup = false;

		[EditorCondition("setMixerGroup", true)]
		[EditorEndCondition]
		public SchematicAudioMixerGroupSelection mixerGroup = new SchematicAudioMixerGroupSelection();

		public BaseAudioSettings()
		{
		}

		/// <summary>
		/// Changes the audio source's settings.
		/// </summary>
		/// <param name="source">The audio source.</param>
		/// <param name="schematic">The schematic the values are read with.</param>
		public virtual void Change(AudioSource source, Schematic schematic)
		{
			if(source != null && this.setMixerGroup)
			{
				source.outputAudioMixerGroup = this.mixerGroup.GetAudioMixerGroup(schematic);
			}
		}
	}
}
