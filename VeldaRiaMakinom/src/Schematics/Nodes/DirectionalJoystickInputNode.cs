/*
 * Turns two float inputs into a direction relative to a chosen game object, the camera by default,
 * and writes it into a Vector3 variable on every handler the variable set resolves. The direction
 * comes from InputHelper.GetDirectionJoystick, using the object's transform and the game's
 * horizontal plane setting. The result is combined with each stored value by the Vector3 operator
 * and can be normalized afterwards. Handler lists go back to Maki.Pooling after use. SetData lets
 * the operator upgrade older saved data once the base load is done.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Directional Joystick Input", "Stores horizontal and vertical values (e.g. input key axes) transformed by the " +
        "direction of a game object (e.g. a camera) into a Vector3 variable.\n" +
        "E.g. use this for joystick input based on the camera direction.", "")]
	[NodeInfo("Input")]
    public class DirectionalJoystickInputNode : BaseSchematicNode
    {
        [EditorHelp("Horizontal Value (X-Axis)", "Defines the value that will be used for the horizontal axis of the input.\n" +
            "This will be stored in the X-axis of the Vector3 variable, usually representing left/right movement.", "")]
        public FloatValue<SchematicObjectSelection> horizontalValue = new FloatValue<SchematicObjectSelection>();

        [EditorHelp("Vertical Value (Z-Axis)", "Defines the value that will be used for the vertical axis of the input.\n" +
            "This will be stored in the Z-axis of the Vector3 variable, usually representing forward/backward movement.", "")]
        public FloatValue<SchematicObjectSelection> verticalValue = new FloatValue<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);

        [EditorSeparator]
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

        [EditorSeparator]
        public Vector3Operator vector3Operator = new Vector3Operator();

        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;

        //METHODS

        public override void SetData(DataObject data)
        {
            base.SetData(data);

            // Runs after base.SetData, so the operator gets its chance at the data stored under
            // the "vector3Operator" key once the base load has finished.
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
        }

        public override void Execute(Schematic schematic)
        {
            GameObject go = usedObject.GetObject(schematic);

            // If no object is found, no handler list is fetched and no variable changes, but the
            // flow still continues with next.
            if (go != null)
            {
                // Both floats are resolved on each run. The object's transform and
                // Maki.GameSettings.horizontalPlane decide how the horizontal and vertical values
                // are turned into a direction.
                Vector3 vet = InputHelper.GetDirectionJoystick(horizontalValue.GetValue(schematic), verticalValue.GetValue(schematic),
                    go.transform, Maki.GameSettings.horizontalPlane, 0f);

                // The key is resolved once here and then shared by every handler in the loop.
                string key = variable.key.GetValue(schematic);

                List<VariableHandler> list = variable.GetHandlers(schematic);

                for (int i = 0; i < list.Count; i++)
                {
                    variable.ChangeVector3(schematic, list[i], key, vet, vector3Operator, normalize);
                }

                // The handler list goes back to the pool, and this method doesn't touch it again
                // after this point.
                Maki.Pooling.VariableHandlerLists.Add(list);
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            // E.g. the text is the variable's text, then ": H=" and the horizontal value, ", V="
            // and the vertical value, and finally the object selection's text.
            return variable.ToString() + ": H=" + horizontalValue.ToString() +
                ", V=" + verticalValue.ToString() + ", " + usedObject.ToString();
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
