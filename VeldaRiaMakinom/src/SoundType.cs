namespace VeldaRia.Makinom
{
	/// <summary>
	/// A sound type, e.g. 'Footstep' or 'Hit'. Sound assignments of game objects give the audio
	/// clip they use for a sound type.
	/// </summary>
	public class SoundType : BaseIndexData
	{
		[EditorHelp("Name", "The name of this sound type.", "")]
		[EditorWidth(true)]
		public string name = "";

		public SoundType()
		{
		}

		public override string EditorName
		{
			get { return name; }
			set { name = value; }
		}
	}
}
