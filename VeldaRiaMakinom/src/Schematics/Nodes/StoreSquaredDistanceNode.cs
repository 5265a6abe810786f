/*
 * Measures the squared distance from a position to a collider's world bounds and writes it into a
 * float variable through an operator that by default sets the value. The position and the variable
 * key are resolved once at the start. If the variable lives on the collider object, each enabled
 * collider in the scope writes its own distance into the ObjectVariablesComponent found on it.
 * Otherwise the first enabled collider's distance goes to every handler the variable resolves. The
 * 2D and 3D paths differ only in the collider type.
 */
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// This node stores the smallest squared distance between a collider's bounds and a position (Vector3) into a float variable.
    /// </summary>
    [EditorHelp("Store Squared Distance", "Stores the smallest squared distance between a collider's bounds and a position (Vector3) into a float variable.")]
    [NodeInfo("Game Object/Collider")]
    public class StoreSquaredDistanceNode : BaseSchematicNode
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
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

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
        /// The position the squared distance to the collider's bounds is measured from.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Position")]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();

        /// <inheritdoc/>
        public override void SetData(DataObject data)
        {
            // The base class loads the fields before the operator upgrades its legacy entry stored
            // under "floatOperator".
            base.SetData(data);
            floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        /// <summary>
        /// Executes this node.
        /// </summary>
        /// <param name="schematic">The Schematic that is executing this node.</param>
        public override void Execute(Schematic schematic)
        {
            // Resolved once and used by every write below.
            string key = variable.key.GetValue(schematic);
            // The position is resolved once, so every collider and handler is measured against the
            // same point.
            Vector3 pos = position.GetValue(schematic);
            if (is2D)
            {
                // When the variable is on the collider object, each collider gets its own distance
                // instead of one shared value.
                if (variable.IsSameObject(usedObject))
                {
                    List<Collider2D> colliders = usedObject.GetAllComponents<Collider2D>(schematic, scope);
                    for (int i = 0; i < colliders.Count; i++)
                        if (colliders[i] != null && colliders[i].enabled)
                        {
                            ObjectVariablesComponent handlerComponent = colliders[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (handlerComponent != null)
                            {
                                // Bounds.SqrDistance gives 0 for a point inside the bounds.
                                // Example: bounds spanning -1 to 1 on each axis and a point at
                                // (4,0,0) are 3 apart, so 9 is stored.
                                variable.ChangeFloat(schematic, handlerComponent.Handler, key, colliders[i].bounds.SqrDistance(pos), floatOperator);
                            }
                        }
                }
                else
                {
                    // Only the first enabled collider in the scope is measured on this path.
                    Collider2D collider = usedObject.GetFirstComponent<Collider2D>(schematic, scope);
                    if (collider != null && collider.enabled)
                    {
                        // The distance is evaluated again for each handler. The inputs do not
                        // change, so every handler receives the same number.
                        List<VariableHandler> handlers = variable.GetHandlers(schematic);
                        for (int i = 0; i < handlers.Count; i++)
                            variable.ChangeFloat(schematic, handlers[i], key, collider.bounds.SqrDistance(pos), floatOperator);
                        // The handler list is handed to the pool once the loop is done with it.
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                    }
                }
            }
            else
            {
                // The 3D path uses the same two cases with Collider instead of Collider2D.
                if (variable.IsSameObject(usedObject))
                {
                    List<Collider> colliders = usedObject.GetAllComponents<Collider>(schematic, scope);
                    for (int i = 0; i < colliders.Count; i++)
                        if (colliders[i] != null && colliders[i].enabled)
                        {
                            ObjectVariablesComponent handlerComponent = colliders[i].GetComponentInChildren<ObjectVariablesComponent>();
                            if (handlerComponent != null)
                            {
                                variable.ChangeFloat(schematic, handlerComponent.Handler, key, colliders[i].bounds.SqrDistance(pos), floatOperator);
                            }
                        }
                }
                else
                {
                    // A missing or disabled collider leaves every variable untouched.
                    Collider collider = usedObject.GetFirstComponent<Collider>(schematic, scope);
                    if (collider != null && collider.enabled)
                    {
                        List<VariableHandler> handlers = variable.GetHandlers(schematic);
                        for (int i = 0; i < handlers.Count; i++)
                            variable.ChangeFloat(schematic, handlers[i], key, collider.bounds.SqrDistance(pos), floatOperator);
                        Maki.Pooling.VariableHandlerLists.Add(handlers);
                    }
                }
            }
            // The schematic continues whether or not any variable was changed.
            schematic.NodeFinished(next);
        }

        /// <inheritdoc/>
        public override string GetNodeDetails()
        {
            // Summarises variable, operator, collider object with an optional "(2D)" marker, and
            // the measured position for the editor.
            return variable.ToString() + " " + floatOperator.ToString() + " " + usedObject.ToString() + (is2D ? "(2D) - " : " - ") + position.ToString();
        }

        /// <inheritdoc/>
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
