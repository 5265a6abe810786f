namespace VeldaRia.Makinom
{
	/// <summary>
	/// The cursor change of a scene object (type) while the cursor is over the scene object.
	/// </summary>
	public class CursorChange : BaseData
	{
		public CursorChange()
		{

		}
	}
}
