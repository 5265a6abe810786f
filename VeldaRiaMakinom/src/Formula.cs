using VeldaRia.Makinom.Formulas;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A formula: starts with the call's initial value and changes it by its steps in order; the
	/// value after the last step is the result.
	/// E.g. the initial value 10 with the steps 'Add 5' and 'Multiply 2' gives 30.
	/// </summary>
	public class Formula : BaseIndexData
	{
		[EditorHelp("Name", "The name of the formula.", "")]
		[EditorFoldout("Formula Settings", "Set the name of the formula.", "")]
		[EditorEndFoldout]
		[EditorWidth(true)]
		public string name = "";

		[EditorArray("Add Step", "Adds a calculation step.\nThe steps are used in order, each changes the current result of the formula.", "", "Remove", "Removes this step.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Step", "A value combined with the current result of the formula.", "" })]
		public FormulaStep[] step = new FormulaStep[0];

		public Formula()
		{
		}

		public override string EditorName
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Calculates the formula.
		/// </summary>
		/// <param name="call">The formula call with the initial value, user and target.</param>
		/// <returns>The result, also stored in the call's result.</returns>
		public virtual float Calculate(FormulaCall call)
		{
			call.result = call.initialValue;
			for(int i = 0; i < step.Length; i++)
			{
				if(step[i] != null)
				{
					step[i].Calculate(call);
				}
			}
			return call.result;
		}

		/// <summary>
		/// Calculates the formula with the values' previews (e.g. in the editor).
		/// </summary>
		/// <param name="call">The formula call with the initial value, user and target.</param>
		/// <returns>The result, also stored in the call's result.</returns>
		public virtual float CalculatePreview(FormulaCall call)
		{
			call.result = call.initialValue;
			for(int i = 0; i < step.Length; i++)
			{
				if(step[i] != null)
				{
					step[i].CalculatePreview(call);
				}
			}
			return call.result;
		}
	}
}
