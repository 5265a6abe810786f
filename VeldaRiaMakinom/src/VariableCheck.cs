/*
 * Defines checks of single variables against configured values, plus a wrapper that chooses among
 * a single check, a list of conditions or a condition template. CheckVariable.Check dispatches on
 * conditionType. Variable goes to SimpleCheckVariable, which resolves its key and first handler
 * and hands them to CheckVariableBase.Check. Conditions goes to SimpleVariableCondition, and
 * Template resolves the asset and evaluates its settings with a fresh DataCall.
 * CheckVariableBase.Check then dispatches on the variable type to the matching VariableGet check
 * method, and GetUsedHandlers follows the same dispatch to report which handlers a check reads.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Picks one of three check sources by conditionType. Check, ToString and GetUsedHandlers read
	/// only the field that matches the current type, and the other fields are ignored.
	/// </summary>
	public class CheckVariable<T> :
			BaseData,
			IFoldoutInfo where T : IObjectSelection, new()
	{
		[EditorHelp("Condition Type",
			"Select what will be checked:\n" +
			"- Variable: A single variable will be checked.\n" +
			"- Conditions: Defined variable conditions will be checked, allows more complex conditions.\n" +
			"- Template: A variable condition template will be used.",
			"")]
		public VariableConditionType conditionType = VariableConditionType.Variable;

		[EditorSeparator]
		[EditorCondition("conditionType", VariableConditionType.Variable)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SimpleCheckVariable<T> checkVariable;

		[EditorCondition("conditionType", VariableConditionType.Conditions)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SimpleVariableCondition<T> condition;

		[EditorHelp("Template", "Select the variable condition template that will be used.", "")]
		[EditorCondition("conditionType", VariableConditionType.Template)]
		[EditorAutoInit]
		public AssetSelection<VariableConditionTemplateAsset> template;

		/// <summary>
		/// Compared against the template's result, so false inverts it; it is only read in Template
		/// mode.
		/// </summary>
		[EditorHelp("Is Valid", "The template's condition check must be valid for this variable check to be valid.\nIf disabled, the template's condition check must be invalid for this variable check to be valid.")]
		public bool templateIsValid = true;

		/// <summary>
		/// User and target selections are only resolved in Template mode, to build the new DataCall
		/// that is passed to the template.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("User Object")]
		[EditorAutoInit]
		public T userObject;

		[EditorSeparator]
		[EditorTitleLabel("Target Object")]
		[EditorEndCondition]
		[EditorAutoInit]
		public T targetObject;

		public CheckVariable()
		{
		}

		public virtual string GetFoldoutInfo()
		{
			return ToString();
		}

		public bool Check(IDataCall call)
		{
			// Any conditionType outside the three handled values falls through to false.
			if (conditionType == VariableConditionType.Variable)
			{
				return checkVariable.Check(call);
			}
			else if (VariableConditionType.Conditions == conditionType)
			{
				return condition.CheckVariables(call);
			}
			else if (VariableConditionType.Template == conditionType)
			{
				// A null result means there is no usable template, which makes the check false
				// whatever templateIsValid is.
				VariableConditionTemplateAsset usedTemplate = template;
				// Example: the template returns false and templateIsValid is false, so false ==
				// false gives true.
				return usedTemplate != null && usedTemplate.Settings.Check(
						new DataCall(
								userObject.GetObject(call),
								targetObject.GetObject(call),
								call.Variables, call.SelectedData, call.InputID)
						) == templateIsValid;
			}
			return false;
		}

		public override string ToString()
		{
			if (conditionType == VariableConditionType.Variable)
			{
				return checkVariable != null ? checkVariable.ToString() : "";
			}
			else if (VariableConditionType.Conditions == conditionType)
			{
				return "Conditions";
			}
			else if (VariableConditionType.Template == conditionType)
			{
				// Template text is prefixed with 'not ' when templateIsValid is false.
				return template != null ? (templateIsValid ? "" : "not ") + template.ToString() : "";
			}
			return "";
		}

		/// <summary>
		/// Appends to list the handlers the active check reads from, resolved through the same
		/// call; the list is not cleared first.
		/// </summary>
		public void GetUsedHandlers(ref List<VariableHandler> list, IDataCall call)
		{
			if (conditionType == VariableConditionType.Variable)
			{
				checkVariable.variable.GetHandlers(ref list, call);
			}
			else if (VariableConditionType.Conditions == conditionType)
			{
				condition.GetUsedHandlers(ref list, call);
			}
			else if (VariableConditionType.Template == conditionType)
			{
				VariableConditionTemplateAsset usedTemplate = template;
				if (usedTemplate != null)
				{
					usedTemplate.Settings.GetUsedHandlers(ref list, call);
				}
			}
		}
	}

	/// <summary>
	/// Shared settings for checking one variable. The type field selects which value fields feed
	/// the matching VariableGet check, and isValid and exists are passed through unchanged.
	/// </summary>
	public class CheckVariableBase<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorHelp("Is Valid", "The check must be valid.\nIf disabled, the check must be invalid.", "")]
		[EditorSeparator]
		public bool isValid = true;
		[EditorHelp("Exists",
				"The variable must exist for the check to be valid.\n" +
				"I.e. the variable has to already be set.\n" +
				"If disabled, also non-existing variables can result in a valid check, e.g. a not set float variable will be 0 and a not set bool variable will be false.",
				"")]
		public bool exists = false;

		[EditorHelp("Type",
				"Select the type of the variable:\n" +
				"- String: A string variable.\n" +
				"- Bool: A bool variable.\n" +
				"- Int: An int variable.\n" +
				"- Float: A float variable.\n" +
				"- Vector3: A Vector3 variable.\n" +
				"- Axis Vector3: A single axis of a Vector3 variable.",
				"")]
		public VariableType type = VariableType.String;

		[EditorHelp("Axis", "Select the axis of the Vector3 variable that will be used.", "")]
		[EditorCondition("type", VariableType.AxisVector3)]
		[EditorEndCondition]
		public AxisType axisType = AxisType.X;

		[EditorHelp("Check Type",
				"The check is valid if:\n" +
				"- Is Equal: The current value equals the defined value.\n" +
				"- Starts With: The current value starts with the defined value.\n" +
				"- Ends With: The current value ends with the defined value.\n" +
				"- Contains: The current value contains the defined value.",
				"")]
		[EditorCondition("type", VariableType.String)]
		public StringValueCheck stringCheck = StringValueCheck.IsEqual;

		[EditorHelp("String Value", "Define the value the variable will be checked with.", "")]
		[EditorEndCondition]
		[EditorAutoInit]
		public StringValue<T> stringValue;

		[EditorHelp("Check Type",
				"The check is valid if the current value is equal, not equal, less or greater than the defined value.\n" +
				"Range inclusive checks if the current value is between two defined values, including the values.\n" +
				"Range exclusive checks if the current value is between two defined values, excluding the values.\n" +
				"Approximately checks if the current value is similar to the defined value.\n" +
				"Vector3 uses the distance between the current Vector3 value and the defined Vector3 value.",
				"")]
		[EditorCondition("type", VariableType.Int)]
		[EditorCondition("type", VariableType.Float)]
		[EditorCondition("type", VariableType.AxisVector3)]
		[EditorCondition("type", VariableType.Vector3)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ValueCheck<T> check;

		[EditorTitleLabel("Vector3 Value")]
		[EditorCondition("type", VariableType.Vector3)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<T> vector3Value;

		public CheckVariableBase()
		{
		}

		public bool Check(string key, VariableGet<T> variable, VariableHandler handler, IDataCall call)
		{
			// Without a handler there is nothing to read, so the result is false, even when
			// isValid is false.
			if (handler != null)
			{
				if (type == VariableType.String)
				{
					return variable.CheckString(call, handler, exists, isValid, key, stringValue.GetValue(call), stringCheck);
				}
				else if (VariableType.Bool == type)
				{
					return variable.CheckBool(call, handler, exists, isValid, key);
				}
				else if (VariableType.Int == type)
				{
					// Int mode reads float values and casts them, which truncates toward zero: 2.7
					// becomes 2 and -2.7 becomes -2. A missing value2 counts as 0.
					return variable.CheckInt(call, handler, exists, isValid,
							key, (int)check.value.GetValue(call), (int)(check.value2 != null ? check.value2.GetValue(call) : 0f), check.type);
				}
				else if (VariableType.Float == type)
				{
					return variable.CheckFloat(call, handler, exists, isValid,
							key, check.value.GetValue(call), check.value2 != null ? check.value2.GetValue(call) : 0f, check.type);
				}
				else if (VariableType.Vector3 == type)
				{
					// Vector3 mode passes the defined Vector3 together with the numeric check
					// values; a missing value2 again counts as 0.
					return variable.CheckVector3(call, handler, exists, isValid,
							key, vector3Value.GetValue(call), check.value.GetValue(call), check.value2 != null ? check.value2.GetValue(call) : 0f, check.type);
				}
				else if (VariableType.AxisVector3 == type)
				{
					return variable.CheckAxisVector3(call, handler, exists, isValid,
							axisType,
							key, check.value.GetValue(call), check.value2 != null ? check.value2.GetValue(call) : 0f, check.type);
				}
			}
			return false;
		}

		public override string ToString()
		{
			if (type == VariableType.String)
			{
				// Null-conditional calls make unset value fields show as empty text instead of
				// throwing.
				return (isValid ? "is " : "is not ") + stringCheck.ToString() + " " + stringValue?.ToString();
			}
			else if (VariableType.Bool == type)
			{
				// Bool text reflects only isValid, since no bool value is stored here.
				return (isValid ? "is true" : "is false");
			}
			else if (VariableType.Int == type)
			{
				return (isValid ? "is " : "is not ") + check?.ToString();
			}
			else if (VariableType.Float == type)
			{
				return (isValid ? "is " : "is not ") + check?.ToString();
			}
			else if (VariableType.Vector3 == type)
			{
				return " - " + vector3Value?.ToString() + (isValid ? " is " : " is not ") + check?.ToString();
			}
			else if (VariableType.AxisVector3 == type)
			{
				return (isValid ? "is " : "is not ") + axisType.ToString() + " " + check?.ToString();
			}
			return "";
		}
	}

	public class CheckVariableNextNode<T> : CheckVariableBase<T> where T : IObjectSelection, new()
	{
		[EditorHide]
		public int next = -1;

		public CheckVariableNextNode()
		{
		}
	}

	/// <summary>
	/// Combines the base check settings with its own VariableGet, so a single variable can be
	/// checked without the condition-type switch of CheckVariable.
	/// </summary>
	public class SimpleCheckVariable<T> :
			CheckVariableBase<T>,
			IFoldoutInfo where T : IObjectSelection, new()
	{
		public VariableGet<T> variable = new VariableGet<T>();

		public SimpleCheckVariable()
		{
		}

		public bool Check(IDataCall call)
		{
			// Resolves the key through the call and checks only the first handler from the
			// variable's origin. When no handler is found, the base Check returns false.
			return Check(variable.key.GetValue(call), variable, variable.GetFirstHandler(call), call);
		}

		public virtual string GetFoldoutInfo()
		{
			return variable.ToString();
		}

		public override string ToString()
		{
			// Variable text comes first, then a space, then the base check text.
			return variable.ToString() + " " + base.ToString();
		}
	}
}
