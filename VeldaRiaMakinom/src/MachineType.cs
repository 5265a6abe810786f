/// @file MachineType.cs
///
/// @section DESCRIPTION
///
/// Contains the machine type.

namespace VeldaRia.Makinom
{
	/// A machine type asset.
	public class MachineTypeAsset : MakinomGenericAsset <MachineTypeSetting>
	{
		/// Gets the name of the data as string.
		/// @return The name as string.
		public override string DataName {get { return "Machine Type"; } }
	}
	
	/// A machine type setting.
	public class MachineTypeSetting : BaseIndexData
	{
		/// The name of the machine type.
		[EditorHelp ("Name", "The name of the machine type.", "")]
		[EditorFoldout ("Machine Type Settings", "Define the name of the machine type.", "")]
		[EditorEndFoldout]
		[EditorWidth (true)] public string name = "";
	
		/// Empty constructor, only for internal use.
		public MachineTypeSetting() : base ()
		{
		}

		/// <summary>
		/// Sets both the base index name and the editor-visible name field to the same value.
		/// </summary>
		public MachineTypeSetting (string name) : base (name)
		{
			this.name = name;
		}

		/// <summary>
		/// The editor shows and renames the type through the name field.
		/// </summary>
		public override string EditorName {get {return name;} set {name = value;} }
	}
}
