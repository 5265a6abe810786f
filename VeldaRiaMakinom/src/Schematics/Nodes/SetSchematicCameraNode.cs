using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>Sets the camera for this schematic.</summary>
    [NodeInfo("Game Object/Camera", "Machine")]
    [EditorHelp("Set Schematic Camera", "Sets the camera used by the schematic ('Camera' object selection).", "")]
    public class SetSchematicCameraNode : BaseSchematicNode
    {
        [EditorTitleLabel("Camera Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        [EditorHelp("Scope", "Select the scope of the camera component that will be used:\n- In Object: A component attached to the game object.\n" +
            "- In Children: A component attached to the game object or any child object.\n" +
            "- In Parent: A component attached to the game object or any parent object.\n" +
            "- From Root: A component attached to the game object's root or any child object (from the root).", "")]
        public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;

        /// <summary>Should return the background color for this node e.g. used in editor to color the node.</summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        /// <summary>
        /// Unlike the other camera nodes, this is not gated by PerformCamera, so it changes the
        /// schematic's camera even when camera actions are off.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Only the first Camera found on the selected objects, within the chosen component
            // scope, is passed on.
            schematic.SetCamera(usedObject.GetFirstComponent<Camera>(schematic, componentScope));
            schematic.NodeFinished(next);
        }

        /// <summary>Returns a string representing details of this node. Used in editor.</summary>
        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }
    }
}
