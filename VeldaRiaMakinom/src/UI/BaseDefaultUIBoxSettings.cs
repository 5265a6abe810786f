namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The default UI box settings of the UI system, registered in FindTypes; UI modules may
	/// replace the type.
	/// </summary>
	public class BaseDefaultUIBoxSettings : BaseTypeData
	{
		public BaseDefaultUIBoxSettings()
		{

		}
	}
}
