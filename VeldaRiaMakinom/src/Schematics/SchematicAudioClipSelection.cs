namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A selection of an audio clip used by a schematic.
	/// </summary>
	[EditorCombinedField("clipID")]
	public class SchematicAudioClipSelection : BaseData, ICustomVisualization
	{
		/// <summary>
		/// The used audio clip's ID.
		/// </summary>
		[EditorHelp("Audio Clip", "Select the audio clip that will be used.", "")]
		[EditorInfo(isTabPopup = true, tabPopupID = 3)]
		[EditorHide]
		[EditorWidth(150, noHorizontal = true)]
		public int clipID = 0;

		/// <summary>
		/// A local audio clip asset.
		/// </summary>
		[EditorHelp("Audio Clip Asset", "Select the audio clip asset that will be used.", "")]
		[EditorIndent]
		[EditorCondition("clipID", 0)]
		[EditorEndCondition]
		public AssetSource<UnityEngine.AudioClip> clip = new AssetSource<UnityEngine.AudioClip>();

		/// <summary>
		/// Get the audio clip to be used.
		/// </summary>
		/// <param name="schematic">The calling schematic.</param>
		/// <returns>The audio clip.</returns>
		public UnityEngine.AudioClip GetAudioClip(Schematic schematic)
		{
			// An ID of 0 selects the local asset; any higher ID maps to the schematic's audio clip
			// resource at ID - 1, e.g. ID 3 uses resource index 2.
			return (clipID == 0) ? clip : schematic.GetAudioClip(clipID - 1);
		}

		/// <summary>
		/// Override to ToString.
		/// </summary>
		/// <returns>To string.</returns>
		public override string ToString()
		{
			// The label shows the zero-based resource index, matching the lookup in GetAudioClip.
			return clipID == 0 ? clip.ToString() : "Audio Clip " + (clipID - 1);
		}
	}
}
