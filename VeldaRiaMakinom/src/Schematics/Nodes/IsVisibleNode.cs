/*
 * Branches a schematic on whether renderers of the selected game objects pass a visibility check.
 * Execute picks the node's own check or the one from the game settings, runs Check over the
 * objects, returns the pooled list and continues on next when visible or nextFail when not,
 * matching the names from GetNextName. Check applies the Needed mode: One accepts the first
 * visible renderer anywhere, while All requires every non-null object to have at least one visible
 * renderer.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Is Visible", "Checks if a game object's renderer is visible by any camera.\n" +
        "If the object is visible, 'Visible' will be executed, otherwise 'Not Visible'.", "")]
    [NodeInfo(new string[] { "Game Object/Game Object", "Game Object/Renderer", "Check/Game Object" })]
    public class IsVisibleNode : BaseSchematicCheckNode
    {
        // Variables
        [EditorCondition("customCheck", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public VisibilityCheck check;

        [EditorHelp("Custom Check", "Use a custom visibility check.\n" +
            "If disabled, the 'Visibility Settings' defined in 'Game > Game Settings' will be used.", "")]
        public bool customCheck = false;

        // Object Variables
        [EditorSeparator]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();

        [EditorHelp("Needed", "Either all or only one of the game objects must be visible.", "")]
        public Needed needed = Needed.One;

        [EditorHelp("Scope", "Select the scope of renderers that will be used:\n" +
            "- Single: A single renderer attached to the game object.\n" +
            "- In Children: A single renderer attached to the game object or any child object.\n" +
            "- In Parent: A single renderer attached to the game object or any parent object.\n" +
            "- From Root: A single renderer attached to the game object's root or any child object (from the root).\n" +
            "- All: All renderers attached to the game object.\n" +
            "- All In Children: All renderers attached to the game object and child objects.\n" +
            "- All In Parent: All renderers attached to the game object and parent objects.\n" +
            "- All From Root: All renderers attached to the game object's root and child objects (from the root).", "")]
        [EditorSeparator]
        public ComponentScope scope = ComponentScope.Single;

        // Functions
        public override void Execute(Schematic schematic)
        {
            List<GameObject> list = this.usedObject.GetObjects(schematic);
            // Custom Check selects the node's own check; otherwise the shared game settings check
            // is used.
            if (Check(list, this.customCheck ? this.check : Maki.GameSettings.visibilityCheck))
            {
                // Both branches return the list to the pool before continuing.
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(this.next);
            }
            else
            {
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(this.nextFail);
            }
        }

        // Example with All and two objects: the first has one visible renderer out of three, so it
        // passes; the second has none, so the method returns false at that object without looking
        // further.
        private bool Check(List<GameObject> list, VisibilityCheck isVisible)
        {
            // An empty selection is never visible, in either mode.
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    // Null objects are skipped and do not make All fail.
                    if (list[i] != null)
                    {
                        // Tracks whether this object had any visible renderer; one is enough for
                        // the object to pass.
                        bool hadVisibility = false;

                        if (ComponentHelper.IsSingleScope(this.scope))
                        {
                            Renderer renderer = ComponentHelper.GetSingle<Renderer>(list[i], this.scope);
                            if (isVisible.CheckVisibility(renderer))
                            {
                                hadVisibility = true;
                                if (Needed.One == this.needed)
                                    return true;
                            }
                        }
                        else
                        {
                            Renderer[] renderers = ComponentHelper.GetAll<Renderer>(list[i], this.scope);
                            for (int r = 0; r < renderers.Length; r++)
                            {
                                if (isVisible.CheckVisibility(renderers[r]))
                                {
                                    hadVisibility = true;
                                    if (Needed.One == this.needed)
                                        return true;
                                }
                            }
                        }

                        // Under All, the first object without a visible renderer decides the
                        // result.
                        if (!hadVisibility && this.needed == Needed.All)
                            return false;
                    }
                }
                // All only reaches this point when no object failed; One reaches it only when
                // nothing was visible and falls through to false.
                if (this.needed == Needed.All)
                    return true;
            }

            return false;
        }

        public override string GetNodeDetails()
        {
            return this.usedObject.ToString();
        }

        // Index 0 names the branch taken on success (next) and index 1 the failure branch
        // (nextFail); any other index has no name.
        public override string GetNextName(int index)
        {
            if (index == 0) return "Visible";
            else if (index == 1) return "Not Visible";
            return "";
        }

        // Editor Functions
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }
    }
}
