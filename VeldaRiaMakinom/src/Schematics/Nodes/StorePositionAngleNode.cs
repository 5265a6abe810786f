/*
 * Computes the horizontal angle from the first selected game object to a resolved position on the
 * chosen plane. It can make that angle absolute, then applies it through the float operator to one
 * variable key in every resolved handler, and finishes the node through 'next' whether or not
 * anything was stored.
 */
using UnityEngine;
using System.Collections.Generic;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Uses only the position-based angle; there is no direction option because a position has no
	/// forward direction.
	/// </summary>
	[EditorHelp ("Store Position Angle", "Stores the angle from a game object to a position into a float variable.")]
	[NodeInfo ("Movement/Rotation", "Value/Float", "Value/Variable")]
	public class StorePositionAngleNode : BaseSchematicNode
	{
		[EditorTitleLabel ("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection> ();
		
		[EditorSeparator]
		public FloatOperator floatOperator = new FloatOperator (new SetFloatOperator ());
		
		[EditorSeparator]
		[EditorTitleLabel ("From Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		
		[EditorSeparator]
		[EditorTitleLabel ("To Position")]
		public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection> ();
		
		[EditorSeparator]
		public HorizontalPlaneOverride horizontalPlane = new HorizontalPlaneOverride ();
		
		[EditorHelp ("Use Absolute Value", "Use the absolute value of the angle, e.g. -90 will become 90.")]
		public bool useAbs = false;

		public override void Execute (Schematic schematic)
		{
			GameObject from = usedObject.GetObject (schematic);
			
			// A missing object skips the store but still continues to 'next'.
			if (from != null)
			{
				// The target position is evaluated once per execution, after the object has been
				// found.
				float angle = VectorHelper.HorizontalAngle (from.transform, position.GetValue (schematic), (HorizontalPlaneType)horizontalPlane);
				
				// The absolute value is taken before the operator runs, so an angle of -30 reaches
				// every handler as 30.
				angle = useAbs ? Mathf.Abs (angle) : angle;
				
				// The key is resolved once, so every handler gets the same key and angle.
				string key = variable.key.GetValue (schematic);
				
				// The handler list comes from the pool and goes back to it after the loop, so it
				// must not be kept past this block.
				List<VariableHandler> list = variable.GetHandlers (schematic);
		
				for (int i = 0; i < list.Count; i++)
				{
					variable.ChangeFloat (schematic, list[i], key, angle, floatOperator);
				}
				
				Maki.Pooling.VariableHandlerLists.Add (list);
			}
			
			schematic.NodeFinished (next);
		}

#region UI

		public override string GetNodeDetails ()
		{
			// Joins the variable, operator, object and position texts into one summary line.
			return variable.ToString () + " " + floatOperator.ToString () + ": " + usedObject.ToString () + " - " + position.ToString ();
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
