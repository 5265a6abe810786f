/*
 * Copies a Vector3 list variable into the position arrays of LineRenderer components found on the
 * selected objects. Execute collects the renderers for the chosen scope, resolves the list's key
 * once and starts a Runtime that walks the renderers one at a time. The walk either runs straight
 * through in a single call chain or pauses Time Between seconds between renderers. Each renderer
 * reads its positions either from its own object's variables or from the variable's first handler.
 * The node reports itself finished right after the runtime starts when Wait Between is off, or
 * after the last renderer when it is on.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change Line Renderer Positions", "Sets the positions of a 'Line Renderer' component using a Vector 3 variable list.", "")]
    [NodeInfo("Game Object/Renderer")]
    public class ChangeLineRendererPositionsNode : BaseSchematicNode
    {
        // Variables
        [EditorTitleLabel("Variable Settings")]
        public Variable<SchematicObjectSelection> variable = new Variable<SchematicObjectSelection>();

        // Object Variables
        [EditorSeparator]
        [EditorTitleLabel("Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of renderers that will be used:\n" +
            "- Single: A single renderer attached to the game object.\n" +
            "- In Children: A single renderer attached to the game object or any child object.\n" +
            "- In Parent: A single renderer attached to the game object or any parent object.\n" +
            "- From Root: A single renderer attached to the game object's root or any child object (from the root).\n" +
            "- All: All renderers attached to the game object.\n" +
            "- All In Children: All renderers attached to the game object and child objects.\n" +
            "- All In Parent: All renderers attached to the game object and parent objects.\n" +
            "- All From Root: All renderers attached to the game object's root and child objects (from the root).", "")]
        public ComponentScope scope = ComponentScope.Single;

        [EditorHelp("Time Between (s)", "The time in seconds between activating two objects.\n" +
            "Only used if greater than 0 and more than one object will be used.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all objects to activate before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        // Functions
        public override void Execute(Schematic schematic)
        {
            // The scope decides whether each selected object contributes one LineRenderer or all
            // matching ones; the runtime treats every entry in the resulting list the same way.
            List<LineRenderer> list = this.usedObject.GetAllComponents<LineRenderer>(schematic, this.scope);
            // An empty result skips the runtime entirely, which also keeps index 0 valid for the
            // runtime's first Continue call.
            if (list.Count > 0)
            {
                // The variable key is evaluated once here, so every renderer reads the list stored
                // under the same name. Continue runs synchronously for the first renderer before
                // the Wait Between check below.
                new Runtime(this, schematic, list, this.variable.key.GetValue(schematic)).Continue();

                // Completion is reported in one place only: here when Wait Between is off,
                // otherwise by the runtime after its last renderer.
                if (!this.waitBetween)
                {
                    schematic.NodeFinished(this.next);
                }
            }
            else
            {
                schematic.NodeFinished(this.next);
            }
        }

        public override string GetNodeDetails()
        {
            return this.usedObject.ToString() + ": " + this.variable.ToString();
        }

        // Editor Functions
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        // Runtime
        public class Runtime : SchematicRuntimeNode<ChangeLineRendererPositionsNode>
        {
            /// <summary>
            /// Renderers still to update, in order; cleared when the walk ends.
            /// </summary>
            private List<LineRenderer> list = null;
            private int index = 0;
            private float timeBetween = 0;
            /// <summary>
            /// List variable name, resolved once in Execute.
            /// </summary>
            private string key = "";

            public Runtime(ChangeLineRendererPositionsNode settings, Schematic schematic, List<LineRenderer> list, string key) : base(settings, schematic)
            {
                this.list = list;
                this.key = key;

                // Read once, so the delay stays the same for every step of the walk.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Destroyed renderers compare equal to null in Unity and are skipped, but they
                // still advance the index.
                if (list[this.index] != null)
                {
                    List<Vector3> positions = null;

                    // When the variable points at the same selection as the renderers, each
                    // renderer reads from its own object's variables, so every line can get a
                    // different list; otherwise all renderers share the list from the variable's
                    // first handler.
                    if (this.settings.variable.IsSameObject(this.settings.usedObject))
                    {
                        // Searches the renderer's object and its children; if no component is
                        // found the renderer keeps its current positions.
                        ObjectVariablesComponent comp = this.list[this.index].GetComponentInChildren<ObjectVariablesComponent>();
                        if (comp != null)
                        {
                            positions = comp.Handler.Lists.GetVector3(this.key);
                        }
                    }
                    else
                    {
                        VariableHandler handler = this.settings.variable.GetFirstHandler(this.schematic);

                        if (handler != null)
                        {
                            positions = handler.Lists.GetVector3(this.key);
                        }
                    }

                    // A missing list leaves the renderer as it was, while an empty list sets
                    // positionCount to 0.
                    if (positions != null)
                    {
                        // The count is set first because SetPosition only accepts indices below
                        // positionCount; three stored vectors give a count of 3 and indices 0 to
                        // 2.
                        list[this.index].positionCount = positions.Count;
                        for (int i = 0; i < positions.Count; i++)
                        {
                            list[this.index].SetPosition(i, positions[i]);
                        }
                    }
                }

                this.index++;
                // With a positive delay this runtime is passed to StartContinue and the next
                // renderer is handled when Continue runs again; otherwise Continue recurses, so
                // all renderers are updated in one call chain as deep as the list.
                if (this.index < this.list.Count)
                {
                    if (this.timeBetween > 0)
                    {
                        this.schematic.StartContinue(this.timeBetween, this);
                    }
                    else
                    {
                        this.Continue();
                    }
                }
                else
                {
                    // Dropping the reference marks the walk as complete.
                    this.list = null;
                    if (this.settings.waitBetween)
                    {
                        this.schematic.NodeFinished(this.settings.next);
                    }
                }
            }
        }
    }
}
