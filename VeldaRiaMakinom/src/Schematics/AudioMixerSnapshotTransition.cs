namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A snapshot of an audio mixer, found by its name, and its weight in a transition.
	/// </summary>
	public class AudioMixerSnapshotTransition : BaseData
	{
		[EditorHelp("Snapshot Name", "The name of the audio mixer's snapshot.", "")]
		public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Weight", "The weight of the snapshot in the transition.", "")]
		public FloatValue<SchematicObjectSelection> weight = new FloatValue<SchematicObjectSelection>(1.0f);

		public AudioMixerSnapshotTransition()
		{
		}
	}
}
