namespace VeldaRia.Makinom
{
	/// <summary>
	/// UpdateHUD is raised when the HUDs showing this object need to be updated.
	/// </summary>
	public interface IHUDUpdate
	{
		event Notify UpdateHUD;
	}
}
