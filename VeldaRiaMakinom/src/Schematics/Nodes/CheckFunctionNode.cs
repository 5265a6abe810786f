/*
 * Calls a method through reflection and branches on whether its return value passes method.Check.
 * Component and selected-data origins look up instances of method.className and succeed on the
 * first instance that passes. The static origin evaluates one static check. Success continues at
 * next, otherwise at nextFail.
 */
using VeldaRia.Makinom.Reflection;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Check Function", "Uses reflection to call a function in a component and check the return value.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Function", "Check/Function")]
    public class CheckFunctionNode : BaseSchematicCheckNode
    {
        [EditorHelp("Class Origin", "Select where the defined class/function comes from:\n" +
                                    "- Component: A component on a defined game object.\n" +
                                    "- Static: A static function of the class.\n" +
                                    "- Selected Data: A class instance stored in selected data.")]
        [EditorTitleLabel("Function Settings")] public ReflectionClassOrigin classOrigin = ReflectionClassOrigin.Component;
        public SchematicCheckMethod method = new SchematicCheckMethod();
        
        [EditorSeparator] [EditorTitleLabel("Selected Data")] [EditorCondition("classOrigin", ReflectionClassOrigin.SelectedData)]
        [EditorEndCondition]
        public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
        
        [EditorSeparator] [EditorTitleLabel("Target Object")] [EditorCondition("classOrigin", ReflectionClassOrigin.Component)]
        [EditorEndCondition]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        public override void Execute(Schematic schematic) {
            bool valid = false;

            // Both a class name and a function name are required; if either is empty, no check
            // runs and the node fails.
            if (method.className != "" && method.functionName != "") {
                if (classOrigin == ReflectionClassOrigin.Component) {
                    List<GameObject> gameObjects = usedObject.GetObjects(schematic);

                    for (int i = 0; i < gameObjects.Count; i++) {
                        object instance = ComponentHelper.Get(gameObjects[i], ComponentScopeSingle.InObject, method.className);

                        // Because of the break, checks stop at the first passing instance; with
                        // objects A, B, C where A fails and B passes, method.Check is evaluated
                        // for A and B but never for C.
                        if (instance != null && method.Check(instance, schematic, false)) {
                            valid = true;
                            break;
                        }
                    }
                    
                    // Reached after the loop whether it broke early or not, so the list is passed
                    // to Maki.Pooling.GameObjectLists on both outcomes.
                    Maki.Pooling.GameObjectLists.Add(gameObjects);
                } else if (ReflectionClassOrigin.Static == classOrigin) {
                    // A null instance with true evaluates the static function, and its result
                    // decides the branch directly.
                    valid = method.Check(null, schematic, true);
                } else if (ReflectionClassOrigin.SelectedData == classOrigin) {
                    var instances = SelectedDataHelper.GetClass(selectedData.GetSelectedData(schematic), method.className);

                    // Null entries from the selected data are skipped, and an empty list leaves
                    // valid false, giving the Failed path.
                    for (int i = 0; i < instances.Count; i++) {
                        if (instances[i] != null && method.Check(instances[i], schematic, false)) {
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
            return classOrigin.ToString() + ": " + method.ToString();
        }
        
        public override Color EditorColor => Maki.EditorSettings.functionNodeColor;
    }
}
