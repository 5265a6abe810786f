/*
 * Describes an editor-chosen list of 2D physics materials and returns one by index. The list class
 * keeps the order setting and entries, and each entry turns its asset source into a
 * PhysicsMaterial2D on first access and keeps it for later calls.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicPhysicsMaterial2D : BaseData, ISchematicResource<PhysicsMaterial2D>
    {
        [EditorHelp("Name", "The name of this physics material 2D.\nWill only be displayed in the editor.", "")]
        [EditorWidth(true)]
        public string name = "";

        [EditorHelp("Use Order", "Select the order in which the physics material 2Ds will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a physics material 2D.", "")]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;

        /// <summary>
        /// One entry exists from the start, so Count is 1 for a new instance.
        /// </summary>
        [EditorArray("Add Physics Material 2D",
                     "Adds a physics material 2D.",
                     "",
                     "Remove",
                     "Removes this physics material 2D.",
                     "",
                     noRemoveCount = 1,
                     isCopy = true,
                     isMove = true,
                     enbox = true)]
        public SchematicPhysicsMaterial2DSingle[] material = new SchematicPhysicsMaterial2DSingle[] { new SchematicPhysicsMaterial2DSingle() };

        /// <summary>
        /// Passes this settings object to a new runtime resource on each call.
        /// </summary>
        public SchematicRuntimeResource<SchematicPhysicsMaterial2D, PhysicsMaterial2D> CreateRuntime()
        {
            return new SchematicRuntimeResource<SchematicPhysicsMaterial2D, PhysicsMaterial2D>(this);
        }

        public PhysicsMaterial2D Get(int index)
        {
            // Out-of-range indices give null; with entries 0 and 1, Get(2) returns null.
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

    public class SchematicPhysicsMaterial2DSingle : BaseData
    {
        private PhysicsMaterial2D usedMaterial;

        [EditorHelp("Physic Material 2D", "Select the physic material 2D you want to use.", "")]
        public AssetSource<PhysicsMaterial2D> material = new AssetSource<PhysicsMaterial2D>();

        public PhysicsMaterial2D Material
        {
            get
            {
                // Conversion happens only while the cache is null, so the first non-null result is
                // reused even if material is changed later; a null result is not cached.
                if (usedMaterial == null)
                {
                    usedMaterial = material;
                }
                return usedMaterial;
            }
        }
    }
}
