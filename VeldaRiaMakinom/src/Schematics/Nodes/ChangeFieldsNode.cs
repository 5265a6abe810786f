/*
 * Sets fields or properties through reflection on instances picked by class origin. Execute
 * collects the targets: components named by fields.className on the selected game objects, or
 * matching classes in selected data. It then hands them to a Runtime, which changes one instance
 * per Continue call, optionally spaced out by a delay. The static origin changes static members
 * once, without a Runtime. Execute finishes the node itself unless a Runtime was started with
 * waitBetween on, in which case the Runtime finishes it after the last instance.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Reflection;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change Fields", "Uses reflection to change fields or properties of a component.")]
    [NodeInfo("Function")]
    public class ChangeFieldsNode : BaseSchematicNode
    {
        [EditorHelp("Class Origin", "Select where the defined class/field/property comes from:\n" +
                                    "- Component: A component on a defined game object.\n" +
                                    "- Static: A static field/property of the class.\n" +
                                    "- Selected Data: A class instance stored in selected data.")]
        [EditorTitleLabel("Field Settings")] public ReflectionClassOrigin classOrigin = ReflectionClassOrigin.Component;
        public SchematicChangeFields fields = new SchematicChangeFields();
        
        [EditorSeparator] [EditorTitleLabel("Selected Data")] [EditorCondition("classOrigin", ReflectionClassOrigin.SelectedData)]
        [EditorEndCondition]
        public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();
        
        [EditorSeparator] [EditorTitleLabel("Object")] [EditorCondition("classOrigin", ReflectionClassOrigin.Component)]
        [EditorEndCondition]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        
        [EditorSeparator]
        [EditorCondition("classOrigin", ReflectionClassOrigin.SelectedData)]
        [EditorCondition("classOrigin", ReflectionClassOrigin.Component)]
        [EditorHelp("Time Between (s)", "The time in seconds between adding a component to two objects.\n" +
                                        "Only used if greater than 0 and more than one object will be used.")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        
        [EditorHelp("Wait Between", "Wait for all objects to add a component before executing the next node.\n" +
                                    "If disabled, the next node will execute immediately while this node continues.")]
        [EditorEndCondition]
        public bool waitBetween = true;
        
        public override void Execute(Schematic schematic) {
            // Stays false unless a Runtime was started with waitBetween enabled; false means
            // Execute itself continues at next, so an empty class name, an empty field array, no
            // matching instances and the static origin all move on immediately.
            bool valid = false;

            if (fields.className != "" && fields.field.Length != 0) {
                if (classOrigin == ReflectionClassOrigin.Component) {
                    List<object> instances = new List<object>();
                    
                    List<GameObject> gameObjects = usedObject.GetObjects(schematic);

                    for (int i = 0; i < gameObjects.Count; i++) {
                        object instance = ComponentHelper.Get(gameObjects[i], ComponentScopeSingle.InObject, fields.className);
                        if (instance != null) {
                            instances.Add(instance);
                        }
                    }
                    
                    // The game object list is not read after this point; only the found components
                    // in instances are carried into the Runtime.
                    Maki.Pooling.GameObjectLists.Add(gameObjects);

                    if (instances.Count > 0) {
                        new Runtime(this, schematic, instances).Continue();

                        if (waitBetween) {
                            valid = true;
                        }   
                    }
                } else if (ReflectionClassOrigin.Static == classOrigin) {
                    // Passing null with true changes static members; timeBetween and waitBetween
                    // are hidden for this origin in the editor and have no effect here.
                    fields.Change(null, schematic, true);
                } else if (ReflectionClassOrigin.SelectedData == classOrigin) {
                    var instances = SelectedDataHelper.GetClass(selectedData.GetSelectedData(schematic), fields.className);

                    if (instances.Count > 0) {
                        new Runtime(this, schematic, instances).Continue();
                        
                        if (waitBetween) {
                            valid = true;
                        }   
                    }
                }
            }

            if (!valid) {
                schematic.NodeFinished(next);
            }
        }
        
        public override string GetNodeDetails() {
            return classOrigin.ToString() + ": " + fields.ToString();
        }

        public override Color EditorColor => Maki.EditorSettings.functionNodeColor;

        public class Runtime : SchematicRuntimeNode<ChangeFieldsNode>
        {
            private List<object> list;
            private int index = 0;
            /// <summary>
            /// Read once in the constructor, so the delay is fixed for the whole run; a value of 0
            /// or less processes all instances in one pass.
            /// </summary>
            private float timeBetween = 0f;
            
            public Runtime(ChangeFieldsNode settings, Schematic schematic, List<object> list) : base(settings, schematic) {
                this.list = list;
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }
            
            /// <summary>
            /// Changes the instance at index, then advances. With instances A, B, C and timeBetween
            /// 0.5, A is changed now, and B and C each follow after a StartContinue delay of 0.5;
            /// with timeBetween 0 the method calls itself until the list is done. Execute only
            /// creates a Runtime for a non-empty list, so list[index] is valid on the first call.
            /// </summary>
            public override void Continue() {
                if (list[index] != null) {
                    settings.fields.Change(list[index], schematic, false);
                }
                
                index++;

                if (index < list.Count) {
                    if (timeBetween > 0f) {
                        schematic.StartContinue(timeBetween, this);
                    } else {
                        Continue();
                    }
                } else if (settings.waitBetween) {
                    schematic.NodeFinished(settings.next);
                }
            }
        }
    }
}
