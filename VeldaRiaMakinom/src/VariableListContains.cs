/*
 * Checks whether any variable list held by the handlers of a variable's origin contains a given
 * value, with the kind of value picked by type. Check collects the handlers, skips those without
 * lists, and stops at the first handler whose list under the resolved key contains the value.
 * ToString builds a 'variable ? value' summary for display.
 */
using System.Text;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	public class VariableListContains<T> : BaseData where T : IObjectSelection, new()
	{
		public Variable<T> variable = new Variable<T>();

		[EditorHelp("Type",
				"Select the type of the variable:\n" +
				"- String: A string variable.\n" +
				"- Bool: A bool variable.\n" +
				"- Int: An int variable.\n" +
				"- Float: A float variable.\n" +
				"- Vector3: A Vector3 variable.\n" +
				"- Axis Vector3: A single axis of a Vector3 variable.\n" +
				"Please note that 'Float', 'Vector3' and 'Axis Vector3' checks for the approximate value.",
				"")]
		[EditorSeparator]
		public VariableType type = VariableType.String;

		[EditorHelp("String Value", "The string value used for the check.", "")]
		[EditorCondition("type", VariableType.String)]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<T> stringValue = new StringValue<T>();

		[EditorHelp("Axis", "Select the axis of the Vector3 variable that will be checked.", "")]
		[EditorCondition("type", VariableType.AxisVector3)]
		[EditorEndCondition]
		public AxisType axisType = AxisType.X;

		[EditorSeparator]
		[EditorTitleLabel("Bool Value")]
		[EditorCondition("type", VariableType.Bool)]
		[EditorEndCondition]
		[EditorAutoInit]
		public BoolValue<T> boolValue;

		[EditorHelp("Check Value", "The value used for the check.", "")]
		[EditorCondition("type", VariableType.Int)]
		[EditorCondition("type", VariableType.Float)]
		[EditorCondition("type", VariableType.AxisVector3)]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<T> floatValue;

		[EditorSeparator]
		[EditorTitleLabel("Vector3 Value")]
		[EditorCondition("type", VariableType.Vector3)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<T> vector3Value;

		public VariableListContains()
		{

		}


		public bool Check(IDataCall call)
		{
			// The key is resolved once and reused for every handler.
			string key = variable.key.GetValue(call);
			// The handler list is returned to Maki.Pooling.VariableHandlerLists on every exit
			// path, so it must not be kept or used after this method returns.
			List<VariableHandler> handlers = variable.GetHandlers(call);
			for (int i = 0; i < handlers.Count; ++i)
			{
				// Handlers without lists are skipped; if no handler matches, the method returns
				// false.
				if (handlers[i].HasLists)
				{
					if (type == VariableType.String)
					{
						// Each value is read through the call again for every handler that has
						// lists.
						if (handlers[i].Lists.Contains(key, stringValue.GetValue(call)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.Bool == type)
					{
						if (handlers[i].Lists.Contains(key, boolValue.GetValue(call)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.Int == type)
					{
						// Int mode reads the float value and casts it, which truncates toward
						// zero: 3.9 looks for 3.
						if (handlers[i].Lists.Contains(key, (int)floatValue.GetValue(call)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.Float == type)
					{
						if (handlers[i].Lists.Contains(key, floatValue.GetValue(call)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.Vector3 == type)
					{
						if (handlers[i].Lists.Contains(key, vector3Value.GetValue(call)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
					else if (VariableType.AxisVector3 == type)
					{
						// AxisVector3 mode passes axisType along with the float value to the list
						// lookup.
						if (handlers[i].Lists.Contains(key, axisType, floatValue.GetValue(call)))
						{
							Maki.Pooling.VariableHandlerLists.Add(handlers);
							return true;
						}
					}
				}
			}
			Maki.Pooling.VariableHandlerLists.Add(handlers);
			return false;
		}

		/// <summary>
		/// Appends instead of returning, so callers can build one summary from several checks. The
		/// value part uses the field that matches type, and Int and Float share floatValue.
		/// </summary>
		public void ToString(ref StringBuilder builder)
		{
			builder.Append(variable.ToString()).Append(" ? ");
			if (type == VariableType.String)
			{
				builder.Append(stringValue.ToString());
			}
			else if (VariableType.Bool == type)
			{
				builder.Append(boolValue.ToString());
			}
			else if (VariableType.Int == type)
			{
				builder.Append(floatValue.ToString());
			}
			else if (VariableType.Float == type)
			{
				builder.Append(floatValue.ToString());
			}
			else if (VariableType.Vector3 == type)
			{
				builder.Append(vector3Value.ToString());
			}
			else if (VariableType.AxisVector3 == type)
			{
				builder.Append(axisType).Append(" ").Append(floatValue.ToString());
			}
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder();
			ToString(ref builder);
			return builder.ToString();
		}
	}
}
