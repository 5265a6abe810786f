namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// The settings schematic nodes and dialogues play audio with: on a game object's audio
	/// source, an audio source or a sound channel (see PlayAudioSettings).
	/// </summary>
	public class PlaySchematicAudioSettings : PlayAudioSettings
	{
		public PlaySchematicAudioSettings()
		{
		}
	}
}
