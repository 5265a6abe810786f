/*
 * Compares a number against one or two limits using a ValueCheckType, and hands every comparison
 * to ValueHelper.CheckValue. BaseValueCheck exposes the check type through CheckType.
 * ValueCheck<T> takes its limits from FloatValue<T> entries evaluated per call,
 * ValueCheckNextNode<T> adds a next index to it, and the non-generic ValueCheck holds plain float
 * limits. The second limit matters only for the four range types. Overloads with an offset shift
 * both limits by the same amount before comparing.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	public abstract class BaseValueCheck : BaseData, ICustomVisualization
	{
		/// <summary>
		/// Virtual so that subclasses can map it onto their own type field, as both ValueCheck
		/// classes here do.
		/// </summary>
		public virtual ValueCheckType	CheckType { get; set; }
	}

	/// <summary>
	/// Limits here are FloatValue&lt;T&gt; entries, so each Check evaluates them against the given
	/// call. value2 may be null, and in that case 0 is passed as the upper limit.
	/// </summary>
	public class ValueCheck<T> : BaseValueCheck where T : IObjectSelection, new()
	{
		[EditorCondition("type", ValueCheckType.RangeInclusive)]
		[EditorCondition("type", ValueCheckType.RangeExclusive)]
		[EditorCondition("type", ValueCheckType.RangeInclusiveLower)]
		[EditorCondition("type", ValueCheckType.RangeInclusiveUpper)]
		[EditorHelp("Check Value 2", "The value used for the check (upper limit).", "")]
		[EditorEndCondition]
		[EditorAutoInit]
		public FloatValue<T>		value2;
		[EditorHide]
		[EditorHelp("Check Type", "Select the used value check:\n- Is Equal: The value is equal to the defined check value (==).\n- Not Equal: The value is not equal to the defined check value (!=).\n- Is Less: The value is less (smaller) than the defined check value (<).\n- Is Less Equal: The value is equal or less (smaller) than the defined check value (<=).\n- Is Greater: The value is greater (bigger) than the defined check value (>).\n- Is Greater Equal: The value is equal or greater (bigger) than the defined check value (>=).\n- Range Inclusive: The value is between the two defined check values, including the values (>= v1, <= v2).\n- Range Exclusive: The value is between the two defined check values, excluding the values (> v1, < v2).\n- Range Inclusive Lower: The value is between the two defined check values, including value 1, excluding value 2 (>= v1, < v2).\n- Range Inclusive Upper: The value is between the two defined check values, excluding value 1, including value 2 (> v1, <= v2).\n- Approximately: The value is approximately equal to the defined check value, best used for float value equality checks (==).\n- Not Approximately: The value is not approximately equal to the defined check value, best used for float value inequality checks (!=).", "")]
		public ValueCheckType		type = ValueCheckType.IsEqual;
		[EditorHelp("Check Value", "The value used for the check.\nIn range inclusive/exclusive checks, this is the lower limit.", "")]
		public FloatValue<T>		value = new FloatValue<T>();


		public ValueCheck() {}
		public ValueCheck(float value) { this.value = new FloatValue<T>(value); }
		/// <summary>
		/// Creates value2 only for the four range types. For any other type value2 is not set here,
		/// and the value2 argument is ignored.
		/// </summary>
		public ValueCheck(ValueCheckType type, float value, float value2)
		{
			this.type = type;
			this.value = new FloatValue<T>(value);

			if(ValueCheckType.RangeInclusive == this.type || ValueCheckType.RangeExclusive == this.type || ValueCheckType.RangeInclusiveLower == this.type || ValueCheckType.RangeInclusiveUpper == this.type)
				this.value2 = new FloatValue<T>(value2);
		}


		/// <summary>
		/// True when either limit needs a call to be evaluated; a null value2 never counts.
		/// </summary>
		public virtual	bool				NeedsCall { get { return value.NeedsCall || (value2 != null && value2.NeedsCall == true); } }
		public override	ValueCheckType		CheckType { get { return type; } set { type = value; } }


		/// <summary>
		/// Both limits are cast to int, which truncates toward zero, so a limit of 2.7 compares as
		/// 2.
		/// </summary>
		public virtual	bool		Check(int checkValue, IDataCall call)
		{
			return ValueHelper.CheckValue(checkValue, (int)value.GetValue(call), value2 != null ? (int)value2.GetValue(call) : 0, type);
		}

		public virtual	bool		Check(float checkValue, IDataCall call)
		{
			return ValueHelper.CheckValue(checkValue, value.GetValue(call), value2 != null ? value2.GetValue(call) : 0f, type);
		}

		/// <summary>
		/// The offset is added to both limits after the int cast. E.g. limits 5 and 10 with offset
		/// 2 check the range 7 to 12, and a missing value2 becomes 0 + offset.
		/// </summary>
		public virtual	bool		Check(int checkValue, int offset, IDataCall call)
		{
			return ValueHelper.CheckValue(checkValue, (int)value.GetValue(call) + offset, (value2 != null ? (int)value2.GetValue(call) : 0) + offset, type);
		}

		public virtual	bool		Check(float checkValue, float offset, IDataCall call)
		{
			return ValueHelper.CheckValue(checkValue, value.GetValue(call) + offset, (value2 != null ? value2.GetValue(call) : 0f) + offset, type);
		}

		/// <summary>
		/// The second limit is printed only when value2 exists and the type is one of the range
		/// types.
		/// </summary>
		public override string ToString()
		{
			return type.ToString() + " " + value.ToString() + (value2 != null && (ValueCheckType.RangeInclusive == type || ValueCheckType.RangeExclusive == type || ValueCheckType.RangeInclusiveLower == type || ValueCheckType.RangeInclusiveUpper == type) ? " ~ " + value2.ToString() : "");
		}
	}

	/// <summary>
	/// Adds a next index, starting at -1, to the generic check; its constructors pass straight
	/// through to ValueCheck&lt;T&gt;.
	/// </summary>
	public class ValueCheckNextNode<T> : ValueCheck<T> where T : IObjectSelection, new()
	{
		[EditorHide]
		public int			next = -1;


		public ValueCheckNextNode() {}
		public ValueCheckNextNode(float value) : base(value) {}
		public ValueCheckNextNode(ValueCheckType type, float value, float value2) : base(type, value, value2) {}
	}

	/// <summary>
	/// Plain float version: the limits are stored fields, so checks need no call, and value2 is
	/// passed on every check whatever the type.
	/// </summary>
	public class ValueCheck : BaseValueCheck
	{
		[EditorHide]
		[EditorHelp("Check Type", "Select the used value check:\n- Is Equal: The value is equal to the defined check value (==).\n- Not Equal: The value is not equal to the defined check value (!=).\n- Is Less: The value is less (smaller) than the defined check value (<).\n- Is Less Equal: The value is equal or less (smaller) than the defined check value (<=).\n- Is Greater: The value is greater (bigger) than the defined check value (>).\n- Is Greater Equal: The value is equal or greater (bigger) than the defined check value (>=).\n- Range Inclusive: The value is between the two defined check values, including the values (>= v1, <= v2).\n- Range Exclusive: The value is between the two defined check values, excluding the values (> v1, < v2).\n- Range Inclusive Lower: The value is between the two defined check values, including value 1, excluding value 2 (>= v1, < v2).\n- Range Inclusive Upper: The value is between the two defined check values, excluding value 1, including value 2 (> v1, <= v2).\n- Approximately: The value is approximately equal to the defined check value, best used for float value equality checks (==).\n- Not Approximately: The value is not approximately equal to the defined check value, best used for float value inequality checks (!=).", "")]
		public ValueCheckType		type = ValueCheckType.IsEqual;
		[EditorHelp("Check Value", "The value used for the check.\nIn range inclusive/exclusive checks, this is the lower limit.", "")]
		public float 				value = 0f;
		[EditorCondition("type", ValueCheckType.RangeInclusive)]
		[EditorCondition("type", ValueCheckType.RangeExclusive)]
		[EditorCondition("type", ValueCheckType.RangeInclusiveLower)]
		[EditorCondition("type", ValueCheckType.RangeInclusiveUpper)]
		[EditorHelp("Check Value 2", "The value used for the check (upper limit).", "")]
		[EditorEndCondition]
		public float 				value2 = 0f;


		public ValueCheck() {}
		public ValueCheck(float value) { this.value = value; }
		public ValueCheck(ValueCheckType type, float value, float value2)
		{
			this.type = type;
			this.value = value;
			this.value2 = value2;
		}


		public override	ValueCheckType		CheckType { get { return type; } set { type = value; } }


		/// <summary>
		/// The int casts truncate both limits, so limits of 1.9 and 4.5 become 1 and 4.
		/// </summary>
		public virtual	bool		Check(int checkValue)
		{
			return ValueHelper.CheckValue(checkValue, (int)value, (int)value2, type);
		}

		public virtual	bool		Check(float checkValue)
		{
			return ValueHelper.CheckValue(checkValue, value, value2, type);
		}

		public virtual	bool		Check(int checkValue, int offset)
		{
			return ValueHelper.CheckValue(checkValue, (int)value + offset, (int)value2 + offset, type);
		}

		/// <summary>
		/// Shifts both limits by offset before comparing. E.g. a limit of 3 with offset 0.5
		/// compares against 3.5.
		/// </summary>
		public virtual	bool		Check(float checkValue, float offset)
		{
			return ValueHelper.CheckValue(checkValue, value + offset, value2 + offset, type);
		}

		/// <summary>
		/// Appends " ~ " and value2 only for the range types.
		/// </summary>
		public override string ToString()
		{
			return type.ToString() + " " + value.ToString() + (ValueCheckType.RangeInclusive == type || ValueCheckType.RangeExclusive == type || ValueCheckType.RangeInclusiveLower == type || ValueCheckType.RangeInclusiveUpper == type ? " ~ " + value2 : "");
		}
	}
}
