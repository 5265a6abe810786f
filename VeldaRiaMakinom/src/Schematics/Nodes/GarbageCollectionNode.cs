/*
 * Forces a full garbage collection through System.GC.Collect on every run, then continues to the
 * next node. GC.Collect is a blocking collection, so NodeFinished is reached only after it
 * returns.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Garbage Collection", "Explicitly requests a garbage collection, calling System.GC.Collect().", "")]
    [NodeInfo("Game/Application")]
    #endregion
    public class GarbageCollectionNode : BaseSchematicNode
    {
        // execute node
        #region
        // execute node
        public override void Execute(Schematic schematic)
        {
            // collect garbage
            GC.Collect();

            // finished
            schematic.NodeFinished(next);
        }
        #endregion

        // details and color
        #region
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameNodeColor;
            }
        }
        #endregion
    }
}
