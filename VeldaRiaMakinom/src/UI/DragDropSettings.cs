namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Defines if dragging or dropping on a UI box input selects it.
	/// </summary>
	public class DragDropSettings : BaseData
	{
		[EditorHelp("Drag Set Selection", "Starting to drag an input selects it in its UI box.", "")]
		public bool dragSetSelection = false;

		[EditorHelp("Drop Set Selection", "Dropping on an input selects it in its UI box.", "")]
		public bool dropSetSelection = false;

		public DragDropSettings()
		{
		}
	}
}
