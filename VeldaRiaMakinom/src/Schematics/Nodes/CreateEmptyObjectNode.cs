/*
 * Creates a new empty game object from values evaluated at run time: name, world position, Euler
 * rotation and layer. It can optionally make the new object the current selection by adding a
 * selectable component, and can optionally update selected data with it. Control always continues
 * to the next node.
 */
using VeldaRia.Makinom;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Create Empty Object", "Creates an empty game object.", "")]
    [NodeInfo("Game Object/Game Object")]
    public class CreateEmptyObjectNode : BaseSchematicNode
    {
        [EditorHelp("Object Name", "The name of the new game object.", "")]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("Position")]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

        [EditorSeparator]
        [EditorTitleLabel("Rotation")]
        public Vector3Value<SchematicObjectSelection> rotation = new Vector3Value<SchematicObjectSelection>();

        [EditorHelp("Layer", "The layer the game object will be set to.", "")]
        [EditorSeparator]
        public FloatValue<SchematicObjectSelection> layer = new FloatValue<SchematicObjectSelection>();

        [EditorHelp("Select Object", "The new game object will be set as selected object.\nThis will add a 'SelectableObject' component to the game object.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Use Object Settings")]
        public bool setSelected = false;

        [EditorHelp("Change Selected Data", "Use the new game object to change selected data.", "")]
        public bool changeSelectedData = false;
        [EditorCondition("changeSelectedData", true), EditorEndCondition]
        [EditorAutoInit]
        public SelectedDataChange<SchematicObjectSelection> dataChange;

        public override void Execute(Schematic schematic)
        {
            GameObject newObj = new GameObject(name.GetValue(schematic));
            // Rotation values are Euler angles in degrees, converted to a quaternion. Position and
            // rotation are applied in world space in one call.
            newObj.transform.SetPositionAndRotation(position.GetValue(schematic), Quaternion.Euler(rotation.GetValue(schematic)));
            // The float layer is truncated, so 3.7 becomes layer 3.
            newObj.layer = (int)layer.GetValue(schematic);
            if (setSelected)
            {
                // The component is added only in this branch, so objects created without
                // setSelected have no selectable component.
                Maki.Game.Interactions.Selected = newObj.AddComponent<Components.SelectableObject>();
            }
            if (changeSelectedData)
            {
                // A clearing change needs no source object, so null is passed. Any other change
                // type gets the new object.
                if (dataChange.IsClear)
                {
                    dataChange.Change(null, schematic, true);
                }
                else
                {
                    dataChange.Change(newObj, schematic, true);
                }
            }

            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return name.ToString() + ": " + position.ToString();
        }

        public override Color EditorColor
        {
            get { return Maki.EditorSettings.gameObjectNodeColor; }
        }
    }
}
