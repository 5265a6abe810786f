/*
 * Branches a schematic on the selection held by Game.Interactions. It checks either whether
 * anything is selected at all, or whether the selected object is one of the SelectableObject
 * components found on the chosen objects within the scope. Execute works out a single boolean,
 * then finishes to next when it is true and to nextFail when it is false.
 */
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Is Selected Object", "Checks if a game object is the currently selected object or if any game object is currently selected.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'", "")]
    [NodeInfo("Game Object/Selected Object", "Check/Game Object")]
    public class IsSelectedObjectNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// When true, the check only asks whether the selection is non-null.
        /// </summary>
        [EditorHelp("Any Object", "Checks if any object is currently selected.\nIf disabled, a specific object will be checked.", "")]
        public bool any = false;

        [EditorTitleLabel("Check Object")]
        [EditorLabel("The object that will be checked.")]
        [EditorCondition("any", false)]
        [EditorEndCondition]
        [EditorSeparator]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Only used when any is off. It decides how widely GetAllComponents searches around each
        /// chosen object.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of selectable object components that will be used:\n- Single: A single selectable object component attached to the game object.\n- In Children: A single selectable object component attached to the game object or any child object.\n- In Parent: A single selectable object component attached to the game object or any parent object.\n- From Root: A single selectable object component attached to the game object's root or any child object (from the root).\n- All: All selectable object components attached to the game object.\n- All In Children: All selectable object components attached to the game object and child objects.\n- All In Parent: All selectable object components attached to the game object and parent objects.\n- All From Root: All selectable object components attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;

        /// <summary>
        /// Passes to Success when the selection matches, otherwise to Failed.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Starts false, so the not-any path with nothing selected falls through to Failed.
            bool valid = false;
            if (any)
            {
                // In any mode the object selection and scope are not used at all.
                valid = Game.Interactions.Selected != null;
            }
            else
            {
                // With nothing selected the check fails without reading components.
                if (Game.Interactions.Selected != null)
                {
                    // Any selectable component within the scope counts, so a child's component can
                    // match when a children scope is chosen.
                    var list = usedObject.GetAllComponents<Components.SelectableObject>(schematic, scope);
                    // Contains compares against the gathered components, so a selection that lies
                    // outside the scope does not match.
                    valid = list.Contains(Game.Interactions.Selected);
                }
            }

            if (valid)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        public override string GetNodeDetails()
        {
            // Shows "Any Object" in any mode, because the object selection plays no part then.
            return any ? "Any Object" : usedObject.ToString();
        }

        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
