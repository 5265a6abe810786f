/*
 * Describes an editor-chosen list of materials and returns one by index. SchematicMaterial holds
 * the array and order setting, and each SchematicMaterialSingle converts its asset source on first
 * access and keeps the material.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicMaterial : BaseData, ISchematicResource<Material>
    {
        [EditorHelp("Name", "The name of this material.\nWill only be displayed in the editor.", "")]
        [EditorWidth(true)]
        public string name = "";

        [EditorHelp("Use Order", "Select the order in which the materials will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a material.", "")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;

        /// <summary>
        /// Begins with one entry, so a fresh instance has Count 1.
        /// </summary>
        [EditorArray("Add Material",
             "Adds a material.",
             "",
             "Remove",
             "Removes this material.",
             "",
             noRemoveCount = 1,
             isCopy = true,
             isMove = true,
             enbox = true)]
        public SchematicMaterialSingle[] material = new SchematicMaterialSingle[] { new SchematicMaterialSingle() };

        public SchematicRuntimeResource<SchematicMaterial, Material> CreateRuntime()
        {
            return new SchematicRuntimeResource<SchematicMaterial, Material>(this);
        }

        public Material Get(int index)
        {
            // Indices outside 0..Count-1 return null; for example, -1 or 1 on a one-entry list.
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
            get { return material.Length; }
        }
    }

    public class SchematicMaterialSingle : BaseData
    {
        private Material usedMaterial;

        [EditorHelp("Material", "Select the material you want to use.", "")]
        public AssetSource<Material> material = new AssetSource<Material>();

        public Material Material
        {
            get
            {
                // The conversion from AssetSource runs only while nothing is cached. After that,
                // this getter ignores edits to material, and a null result is retried on the next
                // access.
                if (usedMaterial == null)
                {
                    usedMaterial = material;
                }
                return usedMaterial;
            }
        }
    }
}
