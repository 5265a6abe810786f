namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom PortraitType class.
	/// </summary>
	public class PortraitType : BaseIndexData
	{
		/// <summary>
		/// The portrait name.
		/// </summary>
		[EditorHelp("Name", "The name of this portrait type.","")]
		[EditorFoldout("Base Settings", "Set the name of this portrait type.","")]
		[EditorEndFoldout]
		[EditorWidth(true)]
		public string name="";

		/// <summary>
		/// Initializes a new instance of the <see cref="PortraitType"/> class.
		/// </summary>
		public PortraitType()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortraitType"/> class with the specified name.
		/// </summary>
		/// <param name="name">The source name.</param>
		public PortraitType(string name):base(name)
		{
			// Sets the name used for display in the inspector, in addition to passing it to the
			// base data.
			this.name=name;
		}

		/// <summary>
		/// Gets or sets the name displayed in the inspector.
		/// </summary>
		public override string EditorName
		{
			get
			{
				return name;
			}
			set
			{
				name=value;
			}
		}
	}
}
