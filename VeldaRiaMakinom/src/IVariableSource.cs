namespace VeldaRia.Makinom
{
	/// <summary>
	/// HasVariables tells whether Variables holds anything to use.
	/// </summary>
	public interface IVariableSource
	{
		VariableHandler Variables { get; }
		bool HasVariables { get; }
	}
}
