namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A selection of an audio mixer group used by a schematic.
	/// </summary>
	[EditorCombinedField("mixerGroupID")]
	public class SchematicAudioMixerGroupSelection : BaseData, ICustomVisualization
	{
		/// <summary>
		/// The used audio mixer group's ID.
		/// </summary>
		[EditorHelp("Audio Mixer Group", "Select the audio mixer  groupthat will be used.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 7)]
		[EditorHide]
		[EditorWidth(150, noHorizontal = true)]
		public int mixerGroupID = 0;

		/// <summary>
		/// A local audio mixer group asset.
		/// </summary>
		[EditorHelp("Audio Mixer Group Asset", "Select the audio mixer group asset that will be used.", "")]
		[EditorIndent]
		[EditorCondition("mixerGroupID", 0)]
		[EditorEndCondition]
		public AssetSource<UnityEngine.Audio.AudioMixerGroup> mixerGroup = new AssetSource<UnityEngine.Audio.AudioMixerGroup>();

		/// <summary>
		/// Get the audio mixer group to be used.
		/// </summary>
		/// <param name="schematic">The calling schematic.</param>
		/// <returns>The audio mixer group.</returns>
		public UnityEngine.Audio.AudioMixerGroup GetAudioMixerGroup(Schematic schematic)
		{
			// An ID of 0 selects the local mixer group asset; ID n uses the schematic's audio
			// mixer group resource n - 1, e.g. ID 1 uses index 0.
			return (mixerGroupID == 0) ? mixerGroup : schematic.GetAudioMixerGroup(mixerGroupID - 1);
		}

		/// <summary>
		/// Override to ToString.
		/// </summary>
		/// <returns>To string.</returns>
		public override string ToString()
		{
			// The displayed number is the zero-based resource index, matching the index used in
			// GetAudioMixerGroup.
			return mixerGroupID == 0 ? mixerGroup.ToString() : "Audio Mixer Group " + (mixerGroupID - 1);
		}
	}
}
