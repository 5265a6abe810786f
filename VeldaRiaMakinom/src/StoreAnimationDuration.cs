/*
 * Writes an animation duration into float variables: Store scales the given duration by
 * normalizedTime and applies it through floatOperator to the handler or handlers selected by
 * variable. Nothing is written unless store is enabled.
 */
using System.Collections.Generic;
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom
{
	public class StoreAnimationDuration<T> : BaseData where T : IObjectSelection, new()
	{
		[EditorSeparator]
		[EditorTitleLabel("Variable Settings")]
		[EditorAutoInit]
		public VariableSet<T>		variable;
		[EditorHelp("Store Duration", "Store the duration of the animation into a float game variable.", "")]
		public bool					store = false;
		[EditorCondition("store", true)]
		[EditorHelp("Normalized Time (0-1)", "Define which amount of the animation's play time to store.\nThe value is defined between 0 and 1, 0 being no time and 1 being full time.\nE.g. 0.5 will store half of the animation's duration.", "")]
		[EditorLimit(0f, 1f)]
		public float				normalizedTime = 1f;
		[EditorEndCondition]
		public FloatOperator		floatOperator = new FloatOperator(new SetFloatOperator());


		/// <summary>
		/// Runs the base data load first, then lets floatOperator upgrade from older saved data
		/// kept under the "floatOperator" key.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			floatOperator.OldDataUpgrade(data, "floatOperator");
		}

		public void Store(IDataCall call, float duration)
		{
			if(store == true)
			{
				// A single handler is changed directly; otherwise each non-null handler in the
				// list is changed, with the key evaluated again for every handler. E.g. a 2 second
				// animation with normalizedTime 0.5 writes 1.
				if(variable.IsSingleHandler == true)
					variable.ChangeFloat(call, variable.GetFirstHandler(call), variable.key.GetValue(call), duration * normalizedTime, floatOperator);
				else
				{
					List<VariableHandler> list = variable.GetHandlers(call);

					for(int i = 0; i < list.Count; i++)
					{
						if(list[i] != null)
							variable.ChangeFloat(call, list[i], variable.key.GetValue(call), duration * normalizedTime, floatOperator);
					}
				}
			}
		}
	}
}
