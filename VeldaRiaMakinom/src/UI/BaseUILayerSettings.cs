namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The UI system's settings of a UI layer, registered in FindTypes; UI modules replace the type
	/// with their own (e.g. the canvas of a layer).
	/// </summary>
	public class BaseUILayerSettings : BaseTypeData
	{
		public BaseUILayerSettings()
		{

		}
	}
}
