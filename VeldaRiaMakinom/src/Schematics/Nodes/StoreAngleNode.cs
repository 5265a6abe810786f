/*
 * Measures the horizontal angle between a single 'from' object and a single 'to' object and writes
 * it into a float variable on each selected variable handler. The angle uses either the forward
 * directions or the positions, optionally made absolute, and the node always continues with
 * 'next'.
 */
using UnityEngine;
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Store Angle", "Stores the angle between two objects into a float variable.")]
	[NodeInfo ("Movement/Rotation", "Value/Float", "Value/Variable")]
	public class StoreAngleNode : BaseSchematicNode
	{
		[EditorTitleLabel ("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection> ();
		
		[EditorSeparator]
		public FloatOperator floatOperator = new FloatOperator (new SetFloatOperator ());
		
		[EditorSeparator]
		[EditorTitleLabel ("From Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		
		[EditorSeparator]
		[EditorTitleLabel ("To Object")]
		public SchematicObjectSelection usedObject2 = new SchematicObjectSelection ();
		
		[EditorSeparator]
		public HorizontalPlaneOverride horizontalPlane = new HorizontalPlaneOverride ();
		
		[EditorHelp ("Use Direction", "The angle between the forward directions of the objects will be used." + "\n" + 
		             "E.g. the angle will be 0 if both are looking into the same direction, -180/180 if they look into opposite directions." + "\n" + 
		             "If disabled, the angle between the positions will be checked." + "\n" +
		             "E.g. the result will be 0 if 'from' looks directly at the 'to', -180/180 if he looks away from the 'to'.")]
		public bool direction = false;
		
		[EditorHelp ("Use Absolute Value", "Use the absolute value of the angle, e.g. -90 will become 90.")]
		public bool useAbs = false;

		public override void Execute (Schematic schematic)
		{
			GameObject from = usedObject.GetObject (schematic);
			GameObject to = usedObject2.GetObject (schematic);
			
			// If either object is missing, no variable is changed, but the node still continues.
			if (from != null && to != null)
			{
				float angle = direction
					? VectorHelper.HorizontalDirectionAngle (from.transform, to.transform, (HorizontalPlaneType)horizontalPlane)
					: VectorHelper.HorizontalAngle (from.transform, to.transform, (HorizontalPlaneType)horizontalPlane);
				
				// Applied after the angle type has been chosen, so it affects both direction and
				// position angles.
				angle = useAbs ? Mathf.Abs (angle) : angle;
				
				// The key is evaluated once and used for every handler, and each handler receives
				// the same angle through floatOperator, whose default is a SetFloatOperator
				// instance.
				string key = variable.key.GetValue (schematic);
				
				List<VariableHandler> list = variable.GetHandlers (schematic);
				
				for (int i = 0; i < list.Count; i++)
				{
					variable.ChangeFloat (schematic, list[i], key, angle, floatOperator);
				}
				
				// The handler list is returned to the pool after the loop and is not used
				// afterwards.
				Maki.Pooling.VariableHandlerLists.Add (list);
			}
			
			schematic.NodeFinished (next);
		}

#region UI
		
		public override string GetNodeDetails ()
		{
			return variable.ToString () + " " + floatOperator.ToString () + ": " + usedObject.ToString () + " - " + usedObject2.ToString ();
		}
		
		#endregion

		#region Editor

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}

		#endregion
	}
}
