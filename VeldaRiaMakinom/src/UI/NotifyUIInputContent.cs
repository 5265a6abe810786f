namespace VeldaRia.Makinom.UI
{
	/// <summary>
	/// Receives the input content that was added to the box.
	/// </summary>
	public delegate void NotifyUIInputContent( UIInputContent content );
}
