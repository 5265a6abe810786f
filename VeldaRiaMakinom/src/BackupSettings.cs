namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's backup settings. They are only used by the editor, the running game reads
	/// nothing from them.
	/// </summary>
	public class BackupSettings : BaseData
	{
		public BackupSettings()
		{
		}
	}
}
