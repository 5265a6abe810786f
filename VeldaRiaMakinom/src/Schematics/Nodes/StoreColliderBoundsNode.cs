/*
 * Reads one quantity from a collider's world bounds and writes it into a Vector3 variable through
 * a configurable operator. Execute picks the 2D or 3D collider type and then one of two paths. If
 * the variable lives on the collider object itself, each enabled collider writes its own value
 * into the ObjectVariablesComponent found on it. Otherwise the first enabled collider gives one
 * value, which is written to every handler the variable selection resolves. GetValue turns a
 * Bounds into the chosen center, extents, corner, size or random point.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// This node stores a value of the collider's bounds into a Vector3 variable.
    /// </summary>
    [EditorHelp("Store Collider Bounds", "Stores a value of the collider's bounds into a Vector3 variable.")]
    [NodeInfo("Game Object/Collider")]
    public class StoreColliderBoundsNode : BaseSchematicNode
    {
        /// <summary>
        /// The variable.
        /// </summary>
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

        /// <summary>
        /// The operator which determines how the previous value and this new value is processed.
        /// </summary>
        [EditorSeparator]
        public Vector3Operator vector3Operator = new Vector3Operator();

        /// <summary>
        /// If enabled, the Vector3 value will be normalized after the operation.
        /// </summary>
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.")]
        public bool vector3Normalize = false;

        /// <summary>
        /// If enabled, the 2D collider will be taken, otherwise the 3D collider will be taken.
        /// </summary>
        [EditorHelp("Use 2D", "The collider is a 2D collider.\n" +
             "If disabled, a 3D collider will be used.")]
        [EditorSeparator]
        [EditorTitleLabel("Collider Object")]
        public bool is2D = false;

        /// <summary>
        /// The object that has a collider, depending on the scope.
        /// </summary>
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        /// <summary>
        ///  The selected scope of the collider.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of the collider that will be used:\n" +
            "- In Object: A collider attached to the game object.\n" +
            "- In Children: A collider attached to the game object or any child object.\n" +
            "- In Parent: A collider attached to the game object or any parent object.\n" +
            "- From Root: A collider attached to the game object's root or any child object (from the root).")]
        public ComponentScopeSingle scope = ComponentScopeSingle.InObject;

        /// <summary>
        /// The value of the bounds that will be stored.
        /// </summary>
        [EditorHelp("Bounds Value", "Select the value of the collider's bounds that will be stored.\n" +
            "'Random Position' uses a random position within the bounds.")]
        [EditorSeparator]
        public BoundsValueType type = BoundsValueType.Center;

        /// <inheritdoc/>
        public override void SetData(DataObject data)
        {
            // The base class fills the fields first. The operator upgrade then reads its legacy
            // entry from the same data under the "vector3Operator" key.
            base.SetData(data);
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
        }

        /// <summary>
        /// Executes this node.
        /// </summary>
        /// <param name="schematic">The Schematic that is executing this node.</param>
        public override void Execute(Schematic schematic)
        {
            // The variable key is resolved once and used for every handler written below.
            string key = variable.key.GetValue(schematic);
            if (is2D)
            {
                // When the variable targets the same object as the collider, the values are stored
                // per collider instead of being shared.
                if (variable.IsSameObject(usedObject))
                {
                    // All colliders in the scope are used here, not just the first one.
                    List<Collider2D> colliders = usedObject.GetAllComponents<Collider2D>(schematic, scope);
                    for (int i = 0; i < colliders.Count; i++)
                        if (colliders[i] != null && colliders[i].enabled)
                        {
                            // A collider whose object and children have no
                            // ObjectVariablesComponent is skipped without writing anything.
                            ObjectVariablesComponent handlerComponent = colliders[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (handlerComponent != null)
                            {
                                // GetValue runs for each collider, so every object gets a value
                                // from its own bounds, and RandomPosition draws a fresh point each
                                // time.
                                variable.ChangeVector3(schematic, handlerComponent.Handler, key, GetValue(colliders[i].bounds), vector3Operator, vector3Normalize);
                            }
                        }
                }
                else
                {
                    // Only the first enabled collider in the scope gives the value.
                    Collider2D collider = usedObject.GetFirstComponent<Collider2D>(schematic, scope);
                    if (collider != null && collider.enabled)
                    {
                        // The value is computed once before the loop, so with RandomPosition every
                        // handler gets the same random point.
                        Vector3 value = GetValue(collider.bounds);
                        // The handler list is used for the writes and then handed to the pool
                        // below.
                        List<VariableHandler> handlers = variable.GetHandlers(schematic);
                        for (int i = 0; i < handlers.Count; i++)
                            variable.ChangeVector3(schematic, handlers[i], key, value, vector3Operator, vector3Normalize);
                        // Handed on only after the loop has finished with it.
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                    }
                }
            }
            else
            {
                // The 3D path follows the same two cases with Collider instead of Collider2D.
                if (variable.IsSameObject(usedObject))
                {
                    List<Collider> colliders = usedObject.GetAllComponents<Collider>(schematic, scope);
                    for (int i = 0; i < colliders.Count; i++)
                        if (colliders[i] != null && colliders[i].enabled)
                        {
                            ObjectVariablesComponent handlerComponent = colliders[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (handlerComponent != null)
                            {
                                variable.ChangeVector3(schematic, handlerComponent.Handler, key, GetValue(colliders[i].bounds), vector3Operator, vector3Normalize);
                            }
                        }
                }
                else
                {
                    // A missing or disabled collider means no variable is changed, but the node
                    // still continues.
                    Collider collider = usedObject.GetFirstComponent<Collider>(schematic, scope);
                    if (collider != null && collider.enabled)
                    {
                        Vector3 value = GetValue(collider.bounds);
                        List<VariableHandler> handlers = variable.GetHandlers(schematic);
                        for (int i = 0; i < handlers.Count; i++)
                            variable.ChangeVector3(schematic, handlers[i], key, value, vector3Operator, vector3Normalize);
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                    }
                }
            }
            // Always called, even if nothing was written.
            schematic.NodeFinished(next);
        }

        /// <summary>
        /// Example: for center (0,1,0) and size (2,2,2), the extents are (1,1,1), min is (-1,0,-1)
        /// and max is (1,2,1). RandomPosition picks each axis on its own between min and max.
        /// </summary>
        private Vector3 GetValue(Bounds bounds)
        {
            // The checks run in order. The first matching type returns its value.
            if (type == BoundsValueType.Center)
                return bounds.center;
            else if (BoundsValueType.Extents == type)
                return bounds.extents;
            else if (BoundsValueType.Min == type)
                return bounds.min;
            else if (BoundsValueType.Max == type)
                return bounds.max;
            else if (BoundsValueType.Size == type)
                return bounds.size;
            else if (BoundsValueType.RandomPosition == type)
                return new Vector3(UnityWrapper.Range(bounds.min.x, bounds.max.x), UnityWrapper.Range(bounds.min.y, bounds.max.y), UnityWrapper.Range(bounds.min.z, bounds.max.z));
            // Returned for any type not handled above.
            return Vector3.zero;
        }

        /// <inheritdoc/>
        public override string GetNodeDetails()
        {
            // Builds the editor summary from variable, operator, collider object, a "(2D)" marker
            // when set, and the bounds value type.
            return variable.ToString() + " " + vector3Operator.ToString() + " " + usedObject.ToString() + (is2D ? "(2D) " : " ") + type.ToString();
        }

        /// <inheritdoc/>
        public override Color EditorColor
        {
            get
            {
                // Same colour as the other game object nodes.
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
