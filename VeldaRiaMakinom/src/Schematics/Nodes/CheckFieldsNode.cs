/*
 * Tests fields or properties through reflection and branches on the result. For component and
 * selected-data origins it looks up instances of fields.className and succeeds as soon as one
 * instance passes fields.Check. For the static origin it checks the class's static members once.
 * Success continues at next, anything else at nextFail.
 */
using VeldaRia.Makinom.Reflection;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Check Fields", "Uses reflection to check the value of fields or properties of a component.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Function", "Check/Function")]
    public class CheckFieldsNode : BaseSchematicCheckNode
    {
        [EditorHelp("Class Origin", "Select where the defined class/field/property comes from:\n" +
                                    "- Component: A component on a defined game object.\n" +
                                    "- Static: A static field/property of the class.\n" +
                                    "- Selected Data: A class instance stored in selected data.")]
        [EditorTitleLabel("Field Settings")] public ReflectionClassOrigin classOrigin = ReflectionClassOrigin.Component;
        public SchematicCheckFields fields = new SchematicCheckFields();
        
        [EditorSeparator] [EditorTitleLabel("Selected Data")] [EditorCondition("classOrigin", ReflectionClassOrigin.SelectedData)]
        [EditorEndCondition]
        public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
        
        [EditorSeparator] [EditorTitleLabel("Object")] [EditorCondition("classOrigin", ReflectionClassOrigin.Component)]
        [EditorEndCondition]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        public override void Execute(Schematic schematic) {
            bool valid = false;

            // An empty class name or an empty field array skips every check, so valid stays false
            // and the node takes the Failed path.
            if (fields.className != "" && fields.field.Length != 0) {
                if (classOrigin == ReflectionClassOrigin.Component) {
                    List<GameObject> gameObjects = usedObject.GetObjects(schematic);

                    for (int i = 0; i < gameObjects.Count; i++) {
                        object instance = ComponentHelper.Get(gameObjects[i], ComponentScopeSingle.InObject, fields.className);

                        // Null lookups are skipped rather than failing the node; the loop stops at
                        // the first instance that passes, so with three objects where only the
                        // second matches, the third is never checked.
                        if (instance != null && fields.Check(instance, schematic, false)) {
                            valid = true;
                            break;
                        }
                    }
                    
                    // Reached after the loop whether it broke early or not, so the list is passed
                    // to Maki.Pooling.GameObjectLists on both outcomes.
                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                } else if (ReflectionClassOrigin.Static == classOrigin) {
                    // A null instance with true selects a static check, and its result decides the
                    // branch directly.
                    valid = fields.Check(null, schematic, true);
                } else if (ReflectionClassOrigin.SelectedData == classOrigin) {
                    var instances = SelectedDataHelper.GetClass(selectedData.GetSelectedData(schematic), fields.className);
                    
                    // An empty instance list leaves valid false, giving the Failed path.
                    for (int i = 0; i < instances.Count; i++) {
                        if (instances[i] != null && fields.Check(instances[i], schematic, false)) {
                            valid = true;
                            break;
                        }
                    }
                }
            }

            if (valid) {
                schematic.NodeFinished(next);
            } else {
                schematic.NodeFinished(nextFail);
            }
        }
        
        public override string GetNodeDetails() {
            return classOrigin.ToString() + ": " + fields.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.functionNodeColor;
    }
}
