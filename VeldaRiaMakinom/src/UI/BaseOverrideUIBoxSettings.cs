namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Settings of a UI box that override the UI system's defaults, registered in FindTypes; UI
	/// modules may replace the type.
	/// </summary>
	public class BaseOverrideUIBoxSettings : BaseTypeData
	{
		public BaseOverrideUIBoxSettings()
		{

		}
	}
}
