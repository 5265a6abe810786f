namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// The UI system's settings of a custom input (e.g. its own prefab), registered in FindTypes;
	/// UI modules replace the type with their own.
	/// </summary>
	public class BaseUICustomInputSettings : BaseTypeData
	{
		public BaseUICustomInputSettings()
		{

		}

		/// <summary>
		/// True if a custom input is defined; the base settings define none.
		/// </summary>
		public virtual bool Has
		{
			get
			{
				return false;
			}
		}
	}
}
