namespace VeldaRia.Makinom
{
	/// <summary>
	/// Collects debug information while a call runs.
	/// </summary>
	public interface IDebug
	{
		void AddInfo( string info );

		/// <summary>
		/// origin is the object that produced value.
		/// </summary>
		void AddValue( object origin, object value );
	}
}
