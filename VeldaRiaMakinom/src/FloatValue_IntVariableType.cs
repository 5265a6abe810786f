using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The value of an int variable
	/// </summary>
	[EditorSettingInfo("Int Variable", "The value of an int variable.", listName = "Variable/Int Variable")]
	public class FloatValue_IntVariableType<T> : FloatValue_BaseType<T> where T : IObjectSelection, new()
	{
		/// <summary>
		/// The variable to get the value from
		/// </summary>
		public VariableGet<T> variable = new VariableGet<T>();
		/// <summary>
		/// Select how multiple values will be used (e.g. when using selected data with multiple variable sources)
		/// </summary>
		[EditorHelp("Multi Value Use", "Select how multiple values will be used (e.g. when using selected data with multiple variable sources):\n- First: Use the first available value.\n- Lowest: Use the lowest available value.\n- Highest: Use the highest available value.\n- Average: Use the average of all available values.\n- Add: Sum all available values (i.e. value1 + value 2 + value3 ...).\n- Sub: Subtract all available values (i.e. value1 - value2 - value3 ...).\n- Multiply: Multiply all available values (i.e. value1 * value2 * value3 ...).\n- Divide: Divide all available values (i.e. value1 / value2 / value3 ...).", "")]
		[EditorCondition("variable.IsSingle", false)]
		[EditorEndCondition]
		public MultiFloatValueUse multiValueType = MultiFloatValueUse.First;

		/// <summary>
		/// Get the value from the type
		/// </summary>
		/// <param name="call">The calling parameter</param>
		/// <returns>A value</returns>
		public override float GetValue(IDataCall call)
		{
			// The fallback is 0 when the single handler is missing.
			int value = 0;

			// Single sources return directly and skip pooling, since no handler list is built.
			if (variable.IsSingle)
			{
				VariableHandler handler = variable.GetFirstHandler(call);
				if (handler != null)
					return variable.GetInt(call, handler, variable.key.GetValue(call));
			}
			else
			{
				// This handler list is pooled at the end, so it must not be kept.
				List<VariableHandler> handlers = variable.GetHandlers(call);

				// For a list variable, only handlers whose int list has the key contribute to the
				// result.
				if (variable.IsList)
				{
					// The key is resolved once and shared by every handler.
					string key = variable.key.GetValue(call);
					List<int> values = new List<int>();

					for (int i = 0; i < handlers.Count; i++)
						if (handlers[i].HasLists && handlers[i].Lists.KeyExistsInt(key))
							values.Add(variable.GetInt(call, handlers[i], key));

					// The values are combined per multiValueType; for example, Sub with 10, 3 and
					// 2 gives 5.
					value = ValueHelper.GetMultiValue(values, multiValueType);
				}
				else
					value = VariableHandler.GetMultiInt(variable.key.GetValue(call), handlers, multiValueType);

				// The handler list goes back to the pool only after all reads are finished.
				Maki.Pooling.VariableHandlerLists.Add(handlers);
			}

			// The int result is widened to float on return.
			return value;
		}

		/// <summary>
		/// Get all used variable handlers
		/// </summary>
		/// <param name="list">The current (required) list containing all used variable handlers</param>
		/// <param name="call">The called object (required to cast the type's object selectiom if required)</param>
		public override void GetUsedHandlers(ref List<VariableHandler> list, DataCall call)
		{
			// Reports the handlers this value reads, so that callers can track its dependencies.
			variable.GetHandlers(ref list, call);
		}

		/// <summary>
		/// Get a string
		/// </summary>
		/// <returns>A string</returns>
		public override string ToString()
		{
			return variable.ToString();
		}
	}
}
