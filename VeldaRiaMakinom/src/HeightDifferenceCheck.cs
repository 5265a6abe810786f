using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Checks the height difference between two positions, i.e. if a position is above or below
	/// another position. The height is the Y axis on the XZ plane and the Z axis on the XY plane.
	/// </summary>
	[Serializable]
	public class HeightDifferenceCheck : BaseData
	{
		public HorizontalPlaneOverride horizontalPlane = new HorizontalPlaneOverride();

		[EditorHelp("Check Type", "Checks the height difference (from position minus to position, i.e. positive if 'from' is above 'to') against defined values:\n" +
			"- Is Equal/Not Equal/Is Less/Is Less Equal/Is Greater/Is Greater Equal: Compares against 'Check Value'.\n" +
			"- Range Inclusive/Exclusive/Inclusive Lower/Inclusive Upper: Between 'Check Value' and 'Check Value 2'.\n" +
			"- Approximately/Not Approximately: Approximately equal (or not) to 'Check Value'.\n" +
			"E.g. 'Is Greater' with 0 checks if 'from' is above 'to'.", "")]
		[EditorSeparator]
		public ValueCheckType check = ValueCheckType.IsGreater;

		[EditorHelp("Check Value", "The value the height difference is checked with.\nIn range checks, this is the lower limit.", "")]
		public float value = 0;

		[EditorHelp("Check Value 2", "The upper limit of the range.", "")]
		[EditorCondition("check", ValueCheckType.RangeInclusive)]
		[EditorCondition("check", ValueCheckType.RangeExclusive)]
		[EditorCondition("check", ValueCheckType.RangeInclusiveLower)]
		[EditorCondition("check", ValueCheckType.RangeInclusiveUpper)]
		[EditorEndCondition]
		public float value2 = 0;

		public HeightDifferenceCheck()
		{

		}

		/// <summary>
		/// Checks the height of a position relative to another position.
		/// </summary>
		/// <param name="from">The checked position.</param>
		/// <param name="to">The position it's compared with.</param>
		public bool Check(Vector3 from, Vector3 to)
		{
			float difference = HorizontalPlaneType.XY == (HorizontalPlaneType)this.horizontalPlane ?
				from.z - to.z : from.y - to.y;
			return ValueHelper.CheckValue(difference, this.value, this.value2, this.check);
		}

		public override string ToString()
		{
			return this.check.ToString() + " " + this.value +
				(ValueCheckType.RangeInclusive == this.check || ValueCheckType.RangeExclusive == this.check ||
				ValueCheckType.RangeInclusiveLower == this.check || ValueCheckType.RangeInclusiveUpper == this.check ?
					" - " + this.value2 : "");
		}
	}
}
