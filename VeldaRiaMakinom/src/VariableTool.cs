/*
 * Gets the variable handler of an object that is an IVariableSource, returning null for any other
 * object.
 */
namespace VeldaRia.Makinom {
	public static class VariableTool {
		/// <summary>
		/// Also returns null when the source reports no variables, and reads Variables only when
		/// HasVariables is true.
		/// </summary>
		public static VariableHandler GetHandler(object value) {
			if (value is IVariableSource) {
				IVariableSource source = (IVariableSource)value;
				if (source.HasVariables) {
					return source.Variables;
				}
			}
			return null;
		}

		public static VariableHandler GetHandlerCreate(object value) {
			if (value is IVariableSource) {
				IVariableSource source = (IVariableSource)value;
				return source.Variables;
			}
			return null;
		}
	}
}
