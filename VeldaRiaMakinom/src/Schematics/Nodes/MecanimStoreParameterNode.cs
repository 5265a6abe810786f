/*
 * Reads a named Mecanim Animator parameter as bool, int or float and writes it into variables.
 * Numeric values are combined with the stored value through floatOperator. When the variable
 * target and the animator object are the same selection, each selected object writes its own
 * animator's value into its own ObjectVariablesComponent. Otherwise the first animator found
 * supplies one value to all variable handlers of the variable selection. The node never waits and
 * always continues to next.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// A node that can store an animator's parameter into a variable.
	/// </summary>
    [EditorHelp("Store Parameter", "Stores a parameter of an animator into a variable.", "")]
	[NodeInfo("Animation/Mecanim")]
	public class MecanimStoreParameterNode : BaseSchematicNode
	{
		/// <summary>
		/// The changed variable and value change.
		/// </summary>
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();
		
		/// <summary>
		/// Applied to int and float parameters, for example adding the read value instead of
		/// replacing it. Bool parameters bypass it.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("type", MecanimGetParameterType.Int)]
		[EditorCondition("type", MecanimGetParameterType.Float)]
		[EditorEndCondition]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());
		
		/// <summary>
		/// The name of the parameter.
		/// </summary>
		[EditorHelp("Parameter Name", "The name of the parameter.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Parameter Settings")]
		public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();
		
		/// <summary>
		/// The type of the parameter to store.
		/// </summary>
        [EditorHelp("Parameter Type", "Select the type of the value that will be used:\n- Bool: Sets a bool variable.\n- Int: Sets an int variable.\n- Float: Sets a float variable.", "")]
		public MecanimGetParameterType type = MecanimGetParameterType.Bool;
		
		/// <summary>
		/// Used by the node to get the used object.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The scope of the "Animator" component that will be used.
		/// </summary>
        [EditorHelp("Scope", "Select the scope of the 'Animator' component that will be used:\n- In Object: A component attached to the game object.\n- In Children: A component attached to the game object or any child object.\n- In Parent: A component attached to the game object or any parent object.\n- From Root: A component attached to the game object's root or any child object (from the root).", "")]
		public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;
		
		/// <summary>
		/// After the base fields are loaded, the operator gets the loaded data and its own key so
		/// it can take over values saved in the older format.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			floatOperator.OldDataUpgrade(data, "floatOperator");
		}
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The used schematic.</param>
		public override void Execute(Schematic schematic)
		{
			string key = name.GetValue(schematic);
			
			// With no parameter name nothing is read or written, but the node still moves on to
			// next.
			if (key != "")
			{
				// The variable key is resolved once and used for every object or handler below.
				string varKey = variable.key.GetValue(schematic);
				
				if (variable.IsSameObject(usedObject))
				{
					System.Collections.Generic.List<GameObject> list = usedObject.GetObjects(schematic);
					
					for (int j = 0; j < list.Count; j++)
					{
						if (list[j] != null)
						{
							// Variables may sit on a child, while the animator is searched by
							// componentScope from the object itself. Objects missing either are
							// skipped.
							Components.ObjectVariablesComponent variables = list[j].GetComponentInChildren<Components.ObjectVariablesComponent>();
							if (variables != null)
							{
								Animator animator = ComponentHelper.Get<Animator>(list[j], componentScope);
								
								if (animator != null)
								{
									if (type == MecanimGetParameterType.Bool)
									{
										variable.ChangeBool(schematic, variables.Handler, varKey, animator.GetBool(key));
									}
									else if (MecanimGetParameterType.Int == type)
									{
										// The integer is handed to ChangeInt together with the
										// float operator, so int parameters use the same operators
										// as floats.
										variable.ChangeInt(schematic, variables.Handler, varKey, animator.GetInteger(key), floatOperator);
									}
									else if (MecanimGetParameterType.Float == type)
									{
										variable.ChangeFloat(schematic, variables.Handler, varKey, animator.GetFloat(key), floatOperator);
									}
								}
							}
						}
					}
					
					// Returned to the pool after the loop; the list must not be used past this
					// point.
					Maki.Pooling.GameObjectLists.Add(list);
				}
				else
				{
					// Only the first animator found is read, so every handler receives the same
					// value. Without an animator, no handlers are fetched at all.
					Animator animator = usedObject.GetFirstComponent<Animator>(schematic, componentScope);
					if (animator != null)
					{
						System.Collections.Generic.List<VariableHandler> list = variable.GetHandlers(schematic);
						
						for (int j = 0; j < list.Count; j++)
						{
							if (type == MecanimGetParameterType.Bool)
							{
								variable.ChangeBool(schematic, list[j], varKey, animator.GetBool(key));
							}
							else if (MecanimGetParameterType.Int == type)
							{
								variable.ChangeInt(schematic, list[j], varKey, animator.GetInteger(key), floatOperator);
							}
							else if (MecanimGetParameterType.Float == type)
							{
								variable.ChangeFloat(schematic, list[j], varKey, animator.GetFloat(key), floatOperator);
							}
						}
						
						// Only lists that were actually fetched are returned, which is why this
						// sits inside the animator check.
						Maki.Pooling.VariableHandlerLists.Add(list);
					}
				}
			}
			
			schematic.NodeFinished(next);
		}
		
		public override string GetNodeDetails()
		{
			// Bool details leave out the operator, since it isn't applied to bool values.
			if (type == MecanimGetParameterType.Bool)
			{
				return usedObject.ToString() + ": " + variable.ToString() + " " + type.ToString() + " " + name.ToString();
			}
			else
			{
				return usedObject.ToString() + ": " + variable.ToString() + " " + floatOperator + " " + type.ToString() + " " + name.ToString();
			}
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
