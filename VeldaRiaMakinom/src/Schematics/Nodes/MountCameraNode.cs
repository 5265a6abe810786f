/*
 * Parents the schematic's camera to the first non-null target object using the configured mount
 * settings, or detaches it from its parent when mount is off. The target list comes from a pool
 * and is returned afterwards, and the next node runs in every case.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>Mounts the camera to the transform.</summary>
    [NodeInfo("Game Object/Camera")]
    [EditorHelp("Mount Camera", "Mounts or unmounts the camera to a game object.", "")]
    public class MountCameraNode : BaseSchematicNode
    {
        [EditorHelp("Mount", "If enabled, the camera will be mounted to a game object.\nIf disabled, the camera will be unmounted from it's current parent object.", "")]
        public bool mount = false;

        [EditorSeparator]
        [EditorTitleLabel("Target Object")]
        [EditorCondition("mount", true)]
        [EditorAutoInit]
        public SchematicObjectSelection usedObject;
        [EditorEndCondition]
        [EditorAutoInit]
        public MountSettings mountSettings;

        /// <summary>Should return the background color for this node e.g. used in editor to color the node.</summary>
        public override Color EditorColor { get { return Maki.EditorSettings.gameObjectNodeColor; } }

        public override void Execute(Schematic schematic)
        {
            if (schematic.PerformCamera)
            {
                var cam = schematic.GetCamera();
                // Fetched even when unmounting; the list is pooled and returned below either way.
                var list = usedObject.GetObjects(schematic);
                // Stays 0 when no entry is non-null; the null check before mounting then skips the
                // mount.
                int index = 0;

                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        index = i;
                        break;
                    }
                }

                if (cam != null)
                {
                    if (mount)
                    {
                        if (list.Count > 0 && list[index] != null)
                        {
                            // The mount settings decide how the camera transform is placed under
                            // the target.
                            mountSettings.MountTo(list[index].transform, cam.transform);
                        }
                    }
                    else
                    {
                        // SetParent(null) moves the camera to the scene root; by Unity's default
                        // it keeps its world position.
                        cam.transform.SetParent(null);
                    }
                }

                // Returned inside this branch because the list is only fetched when camera work is
                // allowed.
                Maki.Pooling.GameObjectLists.Add(list);
            }

            schematic.NodeFinished(next);
        }

        /// <summary>Returns a string representing details of this node. Used in editor.</summary>
        public override string GetNodeDetails()
        {
            return mount ? "Mount on " + usedObject.ToString() : "Unmount";
        }
    }
}
