/*
 * Reads either the mouse position or the average of exactly touchCount touches and puts it in the
 * default screen space, with Y running downward. It can then clamp the position to that space and
 * scale it to 0..1. The result is written into a Vector3 variable on every resolved handler
 * through the operator. With touch on and a different finger count, the zero vector is used. The
 * handler list goes back to the pool afterwards, and SetData upgrades older operator data after
 * the base load.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Mouse Touch Position", "Stores the mouse or touch position into a Vector3 variable.\n" +
		"The position will be calculated in the 'Default Screen Size', i.e.:\n" +
		"Upper left corner: X=0, Y=0\n" +
		"Upper right corner: X=default screen width, Y=0\n" +
		"Lower left corner: X=0, Y=default screen height\n" +
		"Lower right corner: X=default screen width, Y=default screen height", "")]
	[NodeInfo("Input", "Value/Variable")]
	public class MouseTouchPositionNode : BaseSchematicNode
	{
		[EditorHelp("Use Touch", "Touch position is used as instead of mouse position.", "")]
		public bool useTouch = false;

		[EditorHelp("Touch Count", "Set the number of fingers used for touch input.\n" +
			"E.g.: 1 is one finger, 2 is two fingers, etc.\n" +
			"When more than one finger is used, the avarage position of all touches is used as position.", "")]
		[EditorLimit(1f, false)]
		[EditorCondition("useTouch", true)]
		[EditorEndCondition]
		public int touchCount = 1;

		[EditorHelp("Limit To Screen", "The position will be limited to the screen.\n" +
			"Positions outside the screen will stick to the screen border, i.e.:\n" +
			"- X will be between 0 and default screen width\n" +
			"- Y will be between 0 and default screen height", "")]
		public bool limitToScreen = false;

		[EditorHelp("Normalize Position", "The position will be normalized, i.e. between 0 and 1.\n" +
			"Upper left corner: X=0, Y=0\n" +
			"Upper right corner: X=1, Y=0\n" +
			"Lower left corner: X=0, Y=1\n" +
			"Lower right corner: X=1, Y=1", "")]
		public bool normalizePosition = false;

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

			// Runs after base.SetData, so the operator gets its chance at the data stored under
			// the "vector3Operator" key once the base load has finished.
			vector3Operator.OldDataUpgrade(data, "vector3Operator");
		}

		public override void Execute(Schematic schematic)
		{
			Vector3 vet = Vector3.zero;

			if (useTouch)
			{
				// Any other finger count skips this block entirely, so vet stays zero before the
				// clamp and normalize steps below.
				if (Input.touchCount == touchCount)
				{
					for (int i = 0; i < Input.touchCount; i++)
					{
						Touch touch = Input.GetTouch(i);

						vet += (Vector3)touch.position;
					}

					// This averages the touches: e.g. touches at (100,200) and (300,400) give
					// (200,300).
					vet /= (float)touchCount;
					// Unity touch positions start at the bottom left, so this flips Y to start at
					// the top. E.g. y 300 on a 1080-pixel screen becomes 780.
					vet.y = Screen.height - vet.y;
					// Maps the flipped pixel position through the default screen matrix's revert
					// matrix. The mouse branch skips this step and takes
					// Maki.Control.MousePosition as it is.
					vet = Maki.UI.DefaultScreenMatrix.RevertMatrix.MultiplyPoint3x4(vet);
				}
			}
			else
			{
				vet = Maki.Control.MousePosition;
			}

			// Clamping happens before normalizing, so with both options on, each axis ends up
			// between 0 and 1. E.g. x = -20 becomes 0, and an x past the default width becomes
			// that width.
			if (limitToScreen)
			{
				if (vet.x < 0)
				{
					vet.x = 0;
				}
				else if (vet.x > Maki.UISystem.defaultScreen.x)
				{
					vet.x = Maki.UISystem.defaultScreen.x;
				}

				if (vet.y < 0)
				{
					vet.y = 0;
				}
				else if (vet.y > Maki.UISystem.defaultScreen.y)
				{
					vet.y = Maki.UISystem.defaultScreen.y;
				}
			}

			if (normalizePosition)
			{
				// Divides by the default screen size: with a default width of 1920, x = 960
				// becomes 0.5. Without the clamp, off-screen points give values below 0 or above
				// 1.
				vet.x /= Maki.UISystem.defaultScreen.x;
				vet.y /= Maki.UISystem.defaultScreen.y;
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
