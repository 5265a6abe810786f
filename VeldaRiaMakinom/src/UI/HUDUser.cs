namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// None is 0, so a default-initialized field shows the HUD without a user.
	/// </summary>
	public enum HUDUser
	{
		None = 0,
		Player,
		SelectedData,
		SelectedObject,
		FindObjects
	}
}
