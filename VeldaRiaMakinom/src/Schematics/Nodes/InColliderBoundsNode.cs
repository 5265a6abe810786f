/*
 * Tests whether positions lie inside the axis-aligned bounds of the first enabled 2D or 3D
 * collider found on an object. Check picks either a single Vector3 value or the positions of a
 * list of game objects. With a list, it applies the One or All rule and returns the list to the
 * pool on every exit. Execute maps the result onto the success or fail path.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// This node checks if a collider's bounds contain a game object's position or a Vector3 value.
    /// </summary>
    [EditorHelp("In Collider Bounds", "Checks if a collider's bounds contain a game object's position or a Vector3 value.\n" +
        "If the position/value is within a collider's bounds, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Game Object/Collider", "Check/Game Object")]
    public class InColliderBoundsNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// If enabled, the 2D collider will be taken, otherwise the 3D collider will be taken.
        /// </summary>
        [EditorHelp("Use 2D", "The collider is a 2D collider.\n" +
             "If disabled, a 3D collider will be checked.")]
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
        /// If enabled, the position of an object will be used for checking, otherwise a Vector3 value will be used.
        /// </summary>
        [EditorHelp("Use Object", "Use the position of a game object.\n" +
            "If disabled, a Vector3 value will be used.")]
        [EditorSeparator]
        [EditorTitleLabel("Check Settings")]
        public bool useObject = false;

        /// <summary>
        /// If only one or all game objects need to be in the collider's bounds.
        /// </summary>
        [EditorHelp("Needed", "Either all or only one of the game objects must be within the collider's bounds.")]
        [EditorCondition("useObject", true)]
        public Needed needed = Needed.One;

        /// <summary>
        /// The object that is being checked.
        /// </summary>
        public SchematicObjectSelection checkObject = new SchematicObjectSelection();

        /// <summary>
        /// The value that is being checked.
        /// </summary>
        [EditorElseCondition]
        [EditorEndCondition]
        public Vector3Value<SchematicObjectSelection> value = new Vector3Value<SchematicObjectSelection>();

        /// <summary>
        /// Executes this node.
        /// </summary>
        /// <param name="schematic">The Schematic that is executing this node.</param>
        public override void Execute(Schematic schematic)
        {
            // Check always gives a result, so exactly one of the two follow-up nodes runs.
            if (Check(schematic))
                schematic.NodeFinished(next);
            else
                schematic.NodeFinished(nextFail);
        }

        /// <summary>
        /// Returns false when there is no collider or it is disabled. In object mode, null entries
        /// in the target list are ignored. One returns true at the first target inside. All returns
        /// false at the first target outside. Example: with targets at (0,0,0) and (5,0,0) and
        /// bounds spanning -1 to 1 on each axis, One gives true and All gives false.
        /// </summary>
        private bool Check(Schematic schematic)
        {
            if (is2D)
            {
                // Only the first matching collider in the scope is used, even if the object
                // carries several.
                Collider2D collider = usedObject.GetFirstComponent<Collider2D>(schematic, scope);
                if (collider != null && collider.enabled)
                {
                    // The object list is only fetched in this mode. In value mode no list is
                    // created, so nothing needs to be pooled.
                    if (useObject)
                    {
                        List<GameObject> targets = checkObject.GetObjects(schematic);
                        for (int i = 0; i < targets.Count; i++)
                        {
                            if (targets[i] != null)
                            {
                                // Only the transform position is tested. An object that reaches
                                // into the bounds but has its position outside counts as outside.
                                if (collider.bounds.Contains(targets[i].transform.position))
                                {
                                    if (Needed.One == needed)
                                    {
                                        Maki.Pooling.GameObjectLists.Add(targets);
                                        return true;
                                    }
                                }
                                else if (needed == Needed.All)
                                {
                                    // The list goes back to the pool before every early return as
                                    // well as after the loop.
                                    Maki.Pooling.GameObjectLists.Add(targets);
                                    return false;
                                }
                            }
                        }
                        // Reached when no early return fired. For One this means no target was
                        // inside.
                        Maki.Pooling.GameObjectLists.Add(targets);
                        // All returns true here when every non-null target passed, and also when
                        // the list is empty or only has nulls. One falls through to the final
                        // false.
                        if (needed == Needed.All)
                            return true;
                    }
                    else
                        return collider.bounds.Contains(value.GetValue(schematic));
                }
            }
            else
            {
                // The 3D path uses the same rules as the 2D path, only with Collider instead of
                // Collider2D.
                Collider collider = usedObject.GetFirstComponent<Collider>(schematic, scope);
                if (collider != null && collider.enabled)
                {
                    if (useObject)
                    {
                        List<GameObject> targets = checkObject.GetObjects(schematic);
                        for (int i = 0; i < targets.Count; i++)
                        {
                            if (targets[i] != null)
                            {
                                if (collider.bounds.Contains(targets[i].transform.position))
                                {
                                    if (Needed.One == needed)
                                    {
                                        Maki.Pooling.GameObjectLists.Add(targets);
                                        return true;
                                    }
                                }
                                else if (needed == Needed.All)
                                {
                                    Maki.Pooling.GameObjectLists.Add(targets);
                                    return false;
                                }
                            }
                        }
                        Maki.Pooling.GameObjectLists.Add(targets);
                        if (needed == Needed.All)
                            return true;
                    }
                    else
                        return collider.bounds.Contains(value.GetValue(schematic));
                }
            }
            // Covers a missing or disabled collider, and One with no target inside.
            return false;
        }

        /// <inheritdoc/>
        public override string GetNodeDetails()
        {
            // The 2D marker goes between the collider object and the tested object or value, e.g.
            // "Enemy (2D): Player".
            return usedObject.ToString() + (is2D ? " (2D): " : ": ") + (useObject ? checkObject.ToString() : value.ToString());
        }

        /// <inheritdoc/>
        public override Color EditorColor
        {
            get
            {
                // Uses the shared game object node colour.
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
