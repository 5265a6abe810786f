namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A selection of an audio mixer used by a schematic.
	/// </summary>
	[EditorCombinedField("mixerID")]
	public class SchematicAudioMixerSelection : BaseData, ICustomVisualization
	{
		/// <summary>
		/// The used audio mixer's ID.
		/// </summary>
		[EditorHelp("Audio Mixer", "Select the audio mixer that will be used.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 6)]
		[EditorHide]
		[EditorWidth(150, noHorizontal = true)]
		public int mixerID = 0;

		/// <summary>
		/// A local audio mixer asset.
		/// </summary>
		[EditorHelp("Audio Mixer Asset", "Select the audio mixer asset that will be used.", "")]
		[EditorIndent]
		[EditorCondition("mixerID", 0)]
		[EditorEndCondition]
		public AssetSource<UnityEngine.Audio.AudioMixer> mixer = new AssetSource<UnityEngine.Audio.AudioMixer>();

		/// <summary>
		/// Get the audio mixer to be used.
		/// </summary>
		/// <param name="schematic">The calling schematic.</param>
		/// <returns>The audio mixer.</returns>
		public UnityEngine.Audio.AudioMixer GetAudioMixer(Schematic schematic)
		{
			// An ID of 0 selects the local mixer asset; ID n uses the schematic's audio mixer
			// resource n - 1.
			return (mixerID == 0) ? mixer : schematic.GetAudioMixer(mixerID - 1);
		}

		/// <summary>
		/// Override to ToString.
		/// </summary>
		/// <returns>To string.</returns>
		public override string ToString()
		{
			// The label shows the zero-based resource index, matching GetAudioMixer.
			return mixerID == 0 ? mixer.ToString() : "Audio Mixer " + (mixerID - 1);
		}
	}
}
