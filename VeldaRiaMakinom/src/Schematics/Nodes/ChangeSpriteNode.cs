/*
 * Assigns one sprite to SpriteRenderer components on each selected game object. Execute gathers
 * the objects and hands them to a Runtime that visits them one by one, looking up renderers per
 * object according to the scope and changing each one found. The walk either runs through at once
 * or pauses Time Between seconds between objects. The game object list comes from a shared pool
 * and goes back to it: Execute returns it when empty, the runtime after its last object.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Change Sprite", "Changes a SpriteRenderer's sprite.", "")]
    [NodeInfo("Game Object/Renderer")]
    public class ChangeSpriteNode : BaseSchematicNode
    {
        // Variables
        [EditorHelp("Sprite", "Select the sprite that will be used.", "")]
        public SchematicSpriteSelection sprite = new SchematicSpriteSelection();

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

        [EditorHelp("Time Between (s)", "The time in seconds between changing two game objects.\n" +
            "Only used if greater than 0 and more than one game object will be changed.", "")]
        public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
        [EditorHelp("Wait Between", "Wait for all game objects to change before executing the next node.\n" +
            "If disabled, the next node will execute immediately while this node continues.", "")]
        public bool waitBetween = true;

        // Functions
        public override void Execute(Schematic schematic)
        {
            // The list belongs to a pool, so whichever side finishes with it must return it to
            // Maki.Pooling.GameObjectLists.
            List<GameObject> list = usedObject.GetObjects(schematic);

            if (list.Count > 0)
            {
                // The first object is changed before this returns; with Wait Between off, the next
                // node starts while later objects may still be pending.
                new Runtime(this, schematic, list).Continue();

                if (!this.waitBetween)
                {
                    schematic.NodeFinished(this.next);
                }
            }
            else
            {
                // No runtime takes ownership of an empty list, so it goes back to the pool here.
                Maki.Pooling.GameObjectLists.Add(list);
                schematic.NodeFinished(this.next);
            }
        }

        public override string GetNodeDetails()
        {
            return this.usedObject.ToString() + ": " + sprite.ToString();
        }

        // Editor Functions
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        // Runtime
        public class Runtime : SchematicRuntimeNode<ChangeSpriteNode>
        {
            /// <summary>
            /// Objects to visit, owned by this runtime until it returns them to the pool.
            /// </summary>
            private List<GameObject> list = null;
            private int index = 0;
            private float timeBetween = 0;

            public Runtime(ChangeSpriteNode settings, Schematic schematic, List<GameObject> list) : base(settings, schematic)
            {
                this.list = list;

                // Evaluated once when the runtime is created and reused for every gap.
                this.timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            }

            public override void Continue()
            {
                // Null or destroyed objects are skipped but still count toward the index.
                if (list[this.index] != null)
                {
                    // Single scopes yield at most one renderer; the other scopes return an array,
                    // which may be null and is then ignored.
                    if (ComponentHelper.IsSingleScope(this.settings.scope))
                    {
                        this.ChangeRenderer(ComponentHelper.GetSingle<SpriteRenderer>(this.list[this.index], this.settings.scope));
                    }
                    else
                    {
                        SpriteRenderer[] renderers = ComponentHelper.GetAll<SpriteRenderer>(this.list[this.index], this.settings.scope);
                        if (renderers != null)
                        {
                            for (int i = 0; i < renderers.Length; i++)
                            {
                                this.ChangeRenderer(renderers[i]);
                            }
                        }
                    }
                }

                // Moves to the next object; a positive delay passes this runtime to StartContinue,
                // otherwise Continue calls itself straight away.
                this.index++;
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
                    // The list is returned to the pool before the reference is dropped and must
                    // not be used after this.
                    Maki.Pooling.GameObjectLists.Add(this.list);
                    this.list = null;

                    // With Wait Between off, Execute has already reported the node finished.
                    if (this.settings.waitBetween)
                    {
                        this.schematic.NodeFinished(this.settings.next);
                    }
                }
            }

            /// <summary>
            /// Null renderers, such as when the scope finds none, are skipped. The sprite selection
            /// is evaluated again for every renderer instead of once per node.
            /// </summary>
            private void ChangeRenderer(SpriteRenderer renderer)
            {
                if (renderer != null)
                {
                    renderer.sprite = this.settings.sprite.GetSprite(this.schematic);
                }
            }
        }
    }
}
