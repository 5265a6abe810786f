namespace VeldaRia.Makinom
{
	/// <summary>
	/// Returns a float value when called, e.g. a schematic's delta time (Schematic.GetDeltaTime),
	/// read again each frame by the mover components.
	/// </summary>
	public delegate float GetFloat();
}
