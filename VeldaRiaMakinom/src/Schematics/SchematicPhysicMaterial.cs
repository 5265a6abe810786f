/*
 * Describes an editor-chosen list of 3D physic materials and returns one by index. Each entry
 * converts its asset source on first access and caches the result.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicPhysicMaterial : BaseData, ISchematicResource<PhysicMaterial>
    {
        [EditorHelp("Name", "The name of this physic material.\nWill only be displayed in the editor.", "")]
        [EditorWidth(true)]
        public string name = "";

        [EditorHelp("Use Order", "Select the order in which the physic materials will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a physic material.", "")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;

        /// <summary>
        /// Starts with one entry, so Count is 1 until more are added in the editor.
        /// </summary>
        [EditorArray("Add Physic Material",
                     "Adds a physic material.",
                     "",
                     "Remove",
                     "Removes this physic material.",
                     "",
                     noRemoveCount = 1,
                     isCopy = true,
                     isMove = true,
                     enbox = true)]
        public SchematicPhysicMaterialSingle[] material = new SchematicPhysicMaterialSingle[] { new SchematicPhysicMaterialSingle() };

        public SchematicRuntimeResource<SchematicPhysicMaterial, PhysicMaterial> CreateRuntime()
        {
            return new SchematicRuntimeResource<SchematicPhysicMaterial, PhysicMaterial>(this);
        }

        public PhysicMaterial Get(int index)
        {
            // Bounds are checked before indexing, so an index equal to Count or below 0 returns
            // null.
            if (index >= 0 && index < material.Length)
            {
                return material[index].Material;
            }
            return null;
        }

        public ResourceOrderType UseOrder
        {
            get { return useOrder; }
        }

        public int Count
        {
            // Counts entries, including any whose source resolves to no material.
            get { return material.Length; }
        }
    }

    public class SchematicPhysicMaterialSingle : BaseData
    {
        private PhysicMaterial usedMaterial;

        public PhysicMaterial Material
        {
            get
            {
                // Caches the material converted from the asset source field declared below; field
                // order does not matter in C#. A null or destroyed cache is refilled from the
                // source.
                if (usedMaterial == null)
                {
                    usedMaterial = material;
                }
                return usedMaterial;
            }
        }

        [EditorHelp("Physic Material", "Select the physic material you want to use.", "")]
        public AssetSource<PhysicMaterial> material = new AssetSource<PhysicMaterial>();
    }
}
