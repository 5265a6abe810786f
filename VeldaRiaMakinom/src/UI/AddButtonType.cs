namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// None is 0, so a default-initialized field adds no button.
	/// </summary>
	public enum AddButtonType
	{
		None = 0,
		First,
		Last
	}
}
