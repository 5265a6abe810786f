/*
 * Measures pointer movement, taking either the mouse delta from Maki.Control or the combined delta
 * of moving touches. It writes the result into a Vector3 variable through the operator on every
 * resolved handler. Touch input counts only when exactly touchCount fingers are down; otherwise
 * the zero vector is written. The handler list goes back to the pool afterwards, and SetData
 * upgrades older operator data after the base load.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Mouse Touch Delta", "Stores mouse or touch movement delta into a Vector3 variable.", "")]
	[NodeInfo("Input", "Value/Variable")]
	public class MouseTouchDeltaNode : BaseSchematicNode
	{
		[EditorHelp("Use Touch", "Touch delta is used as instead of mouse delta.", "")]
		public bool useTouch = false;

		[EditorHelp("Touch Count", "Set the number of fingers used for touch input.\n" +
			"E.g.: 1 is one finger, 2 is two fingers, etc.", "")]
		[EditorLimit(1f, false)]
		[EditorCondition("useTouch", true)]
		public int touchCount = 1;

		[EditorHelp("Split Delta", "Devide the combined delta of all touches by the touch count.", "")]
		[EditorEndCondition]
		public bool splitDelta = true;

		[EditorSeparator]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorSeparator]
		public Vector3Operator vector3Operator = new Vector3Operator();

		[EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
		public bool normalize = false;

		//PUBLIC

		public override void SetData(DataObject data)
		{
			base.SetData(data);

			vector3Operator.OldDataUpgrade(data, "vector3Operator");
		}

		public override void Execute(Schematic schematic)
		{
			Vector3 vet = Vector3.zero;

			if (useTouch)
			{
				// This is an exact match: with touchCount 2, one or three fingers leave vet at
				// zero, and that zero is still applied to the variable by the operator.
				if (Input.touchCount == touchCount)
				{
					for (int i = 0; i < Input.touchCount; i++)
					{
						Touch touch = Input.GetTouch(i);

						// Touches that are stationary, beginning or ending add nothing here, but
						// they still count in the divisor below.
						if (touch.phase == TouchPhase.Moved)
						{
							// A touch delta is a Vector2, so the cast leaves Z at 0.
							vet += (Vector3)touch.deltaPosition;
						}
					}

					if (splitDelta)
					{
						// E.g. two fingers moving (4,0) and (6,2) sum to (10,2), which splits to
						// (5,1). If only the first finger moved, the result is (2,0).
						vet /= (float)touchCount;
					}
				}
			}
			else
			{
				vet = Maki.Control.MouseDelta;
			}

			// The key is resolved once here and then shared by every handler in the loop.
			string key = variable.key.GetValue(schematic);

			List<VariableHandler> list = variable.GetHandlers(schematic);

			for (int i = 0; i < list.Count; i++)
			{
				variable.ChangeVector3(schematic, list[i], key, vet, vector3Operator, normalize);
			}
			
			// The handler list goes back to the pool, and this method doesn't touch it again after
			// this point.
			Maki.Pooling.VariableHandlerLists.Add(list);

			schematic.NodeFinished(next);
		}

		public override string GetNodeDetails()
		{
			return (useTouch ? "Touch " + touchCount + ": " : "Mouse: ") + variable.ToString() + " " + vector3Operator.ToString();
		}
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.inputNodeColor;
			}
		}
	}
}
