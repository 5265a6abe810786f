/*
 * Points the render target of one or more cameras at a RenderTexture, or clears it so the cameras
 * draw to the screen again. Execute resolves the texture first, then gathers the camera objects
 * and finds cameras on them either one per object or all per object, depending on the scope. It
 * assigns the same target to every camera it finds. It then passes the object list to the pool and
 * always continues with the next node.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// This node can be used to define the target texture of a camera.
    /// </summary>
    [EditorHelp("Camera Target Texture", "Set the 'RenderTexture' used as target for a camera - the camera will render into the defined texture.\n" +
         "You must select a 'RenderTexture' asset.\n" +
         "Select no texture to remove the target texture and render to the screen again.", "")]
    [NodeInfo("Game Object/Camera")]
    public class CameraTargetTextureNode : BaseSchematicNode
    {
        /// <summary>
        /// The object that has a single or several cameras, depending on the scope.
        /// </summary>
        [EditorTitleLabel("Camera Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection(SchematicObjectType.Camera);

        /// <summary>
        ///  The selected scope of the cameras.
        /// </summary>
        [EditorHelp("Scope", "Select the scope of cameras that will be used:\n" +
            "- Single: A single camera attached to the game object.\n" +
            "- In Children: A single camera attached to the game object or any child object.\n" +
            "- In Parent: A single camera attached to the game object or any parent object.\n" +
            "- From Root: A single camera attached to the game object's root or any child object (from the root).\n" +
            "- All: All cameras attached to the game object.\n" +
            "- All In Children: All cameras attached to the game object and child objects.\n" +
            "- All In Parent: All cameras attached to the game object and parent objects.\n" +
            "- All From Root: All cameras attached to the game object's root and child objects (from the root).")]
        public ComponentScope scope = ComponentScope.Single;

        /// <summary>
        /// The target texture.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Render Texture")]
        [EditorLabel("You must select a 'RenderTexture' asset.")]
        public SchematicTextureSelection texture = new SchematicTextureSelection();

        /// <summary>
        /// Executes this node.
        /// </summary>
        /// <param name="schematic">The Schematic that is executing this node.</param>
        public override void Execute(Schematic schematic)
        {
            // When the schematic's PerformCamera flag is off, no camera is touched, but the node
            // still finishes below so the schematic keeps running.
            if (schematic.PerformCamera)
            {
                // Stays null unless the resolved texture really is a RenderTexture. No texture or
                // any other Texture type therefore clears targetTexture instead of failing.
                RenderTexture target = null;
                Texture data = texture.GetTexture(schematic);
                if (data is RenderTexture)
                    target = data as RenderTexture;

                // One list is filled for all selected objects. Each object is searched on its own
                // with the chosen scope.
                List<GameObject> gameObjects = usedObject.GetObjects(schematic);
                // Single scopes yield at most one camera per object. The All scopes yield an
                // array, so the two cases need separate loops.
                if (ComponentHelper.IsSingleScope(scope))
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        // An object with no camera in the scope gives null and is skipped without
                        // error.
                        Camera camera = ComponentHelper.GetSingle<Camera>(gameObjects[i], scope);
                        if (camera != null)
                            camera.targetTexture = target;
                    }
                else
                    for (int i = 0; i < gameObjects.Count; i++)
                    {
                        // A null array means there are no cameras for this object, so it is
                        // skipped.
                        Camera[] cameras = ComponentHelper.GetAll<Camera>(gameObjects[i], scope);
                        if (cameras != null)
                            for (int j = 0; j < cameras.Length; j++)
                                cameras[j].targetTexture = target;
                    }
                // The list is passed to the pool only after both loops have finished reading it.
                Maki.Pooling.GameObjectLists.Add(gameObjects);
            }
            // Runs whether or not PerformCamera was set, so this node never stops the schematic.
            schematic.NodeFinished(next);
        }

        /// <inheritdoc/>
        public override string GetNodeDetails()
        {
            // Shown in the editor as the selected camera object and texture, e.g. "Player:
            // MiniMapTexture".
            return usedObject.ToString() + ": " + texture.ToString();
        }

        /// <inheritdoc/>
        public override Color EditorColor
        {
            get
            {
                // Shares its colour with the other game object nodes.
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
    }
}
