using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A parameter of a mecanim animator set by a schematic: a bool, int or float value, or a
	/// trigger.
	/// </summary>
	public class SchematicMecanimParameter : BaseData
	{
		/// <summary>
		/// The type of an animator parameter.
		/// </summary>
		public enum ParameterType
		{
			Bool = 0,
			Int,
			Float,
			Trigger
		}

		[EditorHelp("Parameter Name", "The name of the animator parameter.", "")]
		[EditorWidth(true)]
		public string name = "";

		[EditorHelp("Parameter Type", "Select the type of the parameter:\n- Bool: A bool parameter.\n- Int: An int parameter (the value is used as an integer).\n- Float: A float parameter.\n- Trigger: A trigger parameter is set.", "")]
		public ParameterType type = ParameterType.Bool;

		[EditorHelp("Bool Value", "The value the bool parameter is set to.", "")]
		[EditorCondition("type", ParameterType.Bool)]
		[EditorEndCondition]
		public BoolValue<SchematicObjectSelection> boolValue = new BoolValue<SchematicObjectSelection>();

		[EditorHelp("Value", "The value the int or float parameter is set to.", "")]
		[EditorCondition("type", ParameterType.Int)]
		[EditorCondition("type", ParameterType.Float)]
		[EditorEndCondition]
		public FloatValue<SchematicObjectSelection> floatValue = new FloatValue<SchematicObjectSelection>();

		public SchematicMecanimParameter()
		{
		}

		/// <summary>
		/// Sets the parameter on the animator.
		/// </summary>
		/// <param name="animator">The animator.</param>
		/// <param name="schematic">The schematic the value is read with.</param>
		public virtual void Set(Animator animator, Schematic schematic)
		{
			if(animator != null && this.name != "")
			{
				if(ParameterType.Bool == this.type)
				{
					animator.SetBool(this.name, this.boolValue.GetValue(schematic));
				}
				else if(ParameterType.Int == this.type)
				{
					animator.SetInteger(this.name, (int)this.floatValue.GetValue(schematic));
				}
				else if(ParameterType.Float == this.type)
				{
					animator.SetFloat(this.name, this.floatValue.GetValue(schematic));
				}
				else if(ParameterType.Trigger == this.type)
				{
					animator.SetTrigger(this.name);
				}
			}
		}

		public override string ToString()
		{
			return this.name + " (" + this.type.ToString() + ")";
		}
	}
}
