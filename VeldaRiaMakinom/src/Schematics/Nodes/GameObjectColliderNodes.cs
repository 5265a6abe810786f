/*
 * Two schematic nodes wrap Unity's layer collision matrix: the first sets whether collisions
 * between two layers are ignored, and the second reads that setting back. Both resolve their two
 * layer numbers as floats against the running schematic and cast them to int. Both use the
 * Physics2D or the 3D Physics API depending on is2D. The setting node then continues with next.
 * The check node can first write the result into a bool variable on every handler, and then
 * branches to next when the layers are ignored or to nextFail when they are not.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // NODES ----------------------------------------------------------------------------------------

    // IGNORE LAYER COLLISION -----------------------------

    [EditorHelp("Ignore Layer Collision", "Enables or disables " +
                "ignoring collision between colliders on two " +
                "layers.\nIf collisions are ignored, collision and " +
                "trigger events won't be received between all " +
                "affected colliders.", "")]
    [NodeInfo("Game Object/Collider")]
    public class IgnoreLayerCollisionNode : BaseSchematicNode
    {
        /// <summary>
        /// Unity's 2D and 3D physics keep separate layer collision matrices, so a value set with
        /// one flag setting is not seen when the other is read.
        /// </summary>
        [EditorHelp("Use 2D", "Use 2D colliders.\nIf disabled, " +
                    "3D colliders will be used.", "")]
        public bool is2D = false;
        
        /// <summary>
        /// Read as a float and truncated to int by the cast in Execute, so a value of 8.9 addresses
        /// layer 8; it should be a Unity layer index from 0 to 31.
        /// </summary>
        [EditorHelp("Layer", "The used layer.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Layer")]
        public FloatValue<SchematicObjectSelection> layer =
            new FloatValue<SchematicObjectSelection>();
        
        [EditorHelp("Layer 2", "The used layer.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Layer 2")]
        public FloatValue<SchematicObjectSelection> layer2 =
            new FloatValue<SchematicObjectSelection>();
        
        /// <summary>
        /// The same value is applied in both directions, since the layer collision matrix is
        /// symmetric for a pair of layers.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Ignore")]
        [EditorLabel("If 'true', collisions will be ignored.\n" +
                     "If 'false', collisions will be received")]
        public BoolValue<SchematicObjectSelection> ignore =
            new BoolValue<SchematicObjectSelection>();
        
        //----

        public override void Execute(Schematic schematic)
        {
            if (is2D)
            {
                // Both layer values and the flag are evaluated fresh on every execution, so they
                // can come from variables that change between runs.
                Physics2D.IgnoreLayerCollision(
                    (int)layer.GetValue(schematic),
                    (int)layer2.GetValue(schematic),
                    ignore.GetValue(schematic));
            }
            else
            {
                Physics.IgnoreLayerCollision(
                    (int)layer.GetValue(schematic),
                    (int)layer2.GetValue(schematic),
                    ignore.GetValue(schematic));
            }

            // The matrix change takes effect immediately, so the node continues at once without
            // any delay.
            schematic.NodeFinished(next);
        }

        //----

        public override string GetNodeDetails()
        {
            // Editor summary: first layer, a dash, second layer, then ' (2D): ' or ': ', followed
            // by the ignore value.
            return layer.ToString() + " - " + layer2.ToString()
                 + (is2D ? " (2D): " : ": ") 
                 + ignore.ToString();
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
    
    // CHECK IGNORE LAYER COLLISION ------------------------
    
    [EditorHelp("Check Ignore Layer Collision", "Checks if collisions between two layers are " +
                "ignored.\nIf collisions are ignored, 'Ignored' will be " +
                "executed, otherwise 'Not Ignored'.", "")]
    [NodeInfo("Game Object/Collider", "Check/Game Object")]
    public class CheckIgnoreLayerCollisionNode : BaseSchematicCheckNode
    {
        /// <summary>
        /// Only shown and used when store is true; supplies both the variable key and the handlers
        /// that receive the result.
        /// </summary>
        [EditorCondition("store", true)]
        [EditorEndCondition]
        [EditorAutoInit]
        public VariableSet<SchematicObjectSelection> variable;
        
        [EditorHelp("Use 2D", "Use 2D colliders.\nIf disabled, " +
                    "3D colliders will be used.", "")]
        public bool is2D = false;
        
        [EditorHelp("Layer", "The used layer.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Layer")]
        public FloatValue<SchematicObjectSelection> layer =
            new FloatValue<SchematicObjectSelection>();
        
        [EditorHelp("Layer 2", "The used layer.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Layer 2")]
        public FloatValue<SchematicObjectSelection> layer2 =
            new FloatValue<SchematicObjectSelection>();
        
        [EditorHelp("Store Into Variable", "Stores if collision between two " +
                    "layers is ignored into a bool variable.", "")]
        [EditorSeparator]
        [EditorTitleLabel("Store Into Variable")]
        public bool store = false;
        
        //----

        public override void Execute(Schematic schematic)
        {
            // The query needs no ignore value; it only reports the current matrix entry for the
            // two layers.
            bool value = false;
            if (is2D)
            {
                value = Physics2D.GetIgnoreLayerCollision(
                    (int)layer.GetValue(schematic),
                    (int)layer2.GetValue(schematic));
            }
            else
            {
                value = Physics.GetIgnoreLayerCollision(
                    (int)layer.GetValue(schematic),
                    (int)layer2.GetValue(schematic));
            }

            // Every handler from GetHandlers gets the same bool under the same key. The handler
            // list is then returned to the pool, so it must not be read after that.
            if (store)
            {
                string key = variable.key.GetValue(schematic);
                var handlers = variable.GetHandlers(schematic);
                for (int i = 0; i < handlers.Count; i++)
                {
                    variable.ChangeBool(schematic, handlers[i], key, value);
                }

                Maki.Pooling.VariableHandlerLists.Add(handlers);
            }
            
            // 'Ignored' is the label for output 0 and 'Not Ignored' the label for output 1 (see
            // GetNextName), matching this branch.
            if (value)
            {
                schematic.NodeFinished(next);
            }
            else
            {
                schematic.NodeFinished(nextFail);
            }
        }

        //----

        public override string GetNodeDetails()
        {
            // The variable text is appended only when storing is enabled, so the summary shows
            // where the result goes.
            return layer.ToString() + " - " + layer2.ToString()
                 + (is2D ? " (2D)" : "") + (store ? ", "
                 + variable.ToString() : "");
        }

        /// <summary>
        /// Labels for the two outputs; any index other than 0 or 1 gets an empty label.
        /// </summary>
        public override string GetNextName(int index)
        {
            if (index == 0)
            {
                return "Ignored";
            }
            else if (index == 1)
            {
                return "Not Ignored";
            }
            return "";
        }

        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
