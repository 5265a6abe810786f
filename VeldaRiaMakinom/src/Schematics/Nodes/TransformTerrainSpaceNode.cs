/*
 * Converts a position between world, terrain, alpha-map and height-map space for a terrain, and
 * writes the result into a Vector3 variable through vector3Operator, optionally normalized. The
 * position and the variable key are read once per run. When the variable's object is the same
 * selection as the terrain object, each selected object with a Terrain converts the position
 * against its own terrain and stores the result in its own ObjectVariablesComponent. Otherwise the
 * first Terrain found in the selection or its children is used once, and the single result goes to
 * every handler that the variable setting yields. The node continues to next in every case.
 */
using VeldaRia.Makinom.Components;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    // node info
    #region 
    [EditorHelp("Transform Terrain Space", "Transforms a position to or from terrain space and stores the result into a Vector3 variable.\n" +
                "The position can be defined and transformed to world space, terrain space, alpha map or height map position.", "")]
    [NodeInfo("Game Object/Terrain")]
    #endregion
    public class TransformTerrainSpaceNode : BaseSchematicNode
    {
        // node variables
        #region 
        #region variable settings
        // variable
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

        // vector 3 operator
        [EditorSeparator]
        public Vector3Operator vector3Operator = new Vector3Operator();

        // normalize
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        public bool normalize = false;
        #endregion

        #region terrain object
        // used object
        [EditorSeparator]
        [EditorTitleLabel("Terrain Object")]
        public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        #endregion

        #region target settings
        // position type
        [EditorHelp("Target Position Type", "Select the type the position will be transformed to:\n" +
                                            "- World Space: A position in world space.\n" +
                                            "- Terrain Space: Terrain space is between 0 and 1, a position outside of the terrain's space will be below 0 or above 1.\n" +
                                            "- Alpha Map: A position on the alpha map of the terrain (only uses X and Z, sets Y to 0).\n" +
                                            "- Height Map: A position on the height map of the terrain (only uses X and Z, sets Y to 0).", "")]
        [EditorSeparator]
        public TerrainPositionType targetType = TerrainPositionType.TerrainSpace;

        // force into bounds
        [EditorHelp("Force Into Bounds", "Force the position to be within the terrain's space.\n" +
                                         "If a position is outside of terrain space, it will be locked onto the nearest edge.", "")]
        public bool forceIntoBounds = false;
        #endregion

        #region source settings
        // position type
        [EditorHelp("Source Position Type", "Select the type the position is defined in:\n" +
                                            "- World Space: A position in world space.\n" +
                                            "- Terrain Space: Terrain space is between 0 and 1, a position outside of the terrain's space will be below 0 or above 1.\n" +
                                            "- Alpha Map: A position on the alpha map of the terrain (only uses X and Z, sets Y to 0).\n" +
                                            "- Height Map: A position on the height map of the terrain (only uses X and Z, sets Y to 0).", "")]
        [EditorTitleLabel("Source Position")]
        [EditorSeparator]
        public TerrainPositionType sourceType = TerrainPositionType.WorldSpace;

        // position
        [EditorSeparator]
        public Vector3Value<SchematicObjectSelection> position = new Vector3Value<SchematicObjectSelection>();
        #endregion
        #endregion

        #region data
        /// <summary>
        /// SetData is overridden so that the loaded data is also passed on to vector3Operator.
        /// </summary>
        public override void SetData(DataObject data)
        {
            // The base fields are set first; the operator is then handed the data together with
            // its key 'vector3Operator'.
            base.SetData(data);
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
        }
        #endregion

        // execute node
        #region 
        // execute node
        public override void Execute(Schematic schematic)
        {
            // get variable name
            string variableName = variable.key.GetValue(schematic);

            // get position
            Vector3 posOld = position.GetValue(schematic);

            // In the same-object case, each terrain needs its own conversion because sizes and map
            // resolutions can differ. For example, two terrains 500 and 1000 units wide give
            // different terrain-space values for the same world point, so each object stores its
            // own.
            if (variable.IsSameObject(usedObject))
            {
                // used object is same as variable object
                // get objects
                List<GameObject> objectList = usedObject.GetObjects(schematic);
                // go through objects
                for (int i = 0; i < objectList.Count; i++)
                {
                    // Null entries are skipped, and an object yields a value only if both
                    // components below are found.
                    if (objectList[i] != null)
                    {
                        // check if object has terrain component
                        Terrain terrain = objectList[i].GetComponent<Terrain>();
                        // The Terrain must sit on the object itself, while the variables component
                        // may also be on a child.
                        if (terrain != null)
                        {
                            // get variables component
                            ObjectVariablesComponent obComp = objectList[i].GetComponentInChildren<ObjectVariablesComponent>();
                            // check if it exists
                            if (obComp != null)
                            {
                                // The conversion runs once per matching object, inside this call,
                                // so each object gets a result for its own terrain. The object
                                // list goes back to the pool once the loop ends.
                                variable.ChangeVector3(schematic, obComp.Handler, variableName, VectorHelper.TransformTerrainSpace(posOld, terrain, sourceType, targetType, forceIntoBounds), vector3Operator, normalize);
                            }
                        }
                    }
                }
                // free list
                Maki.Pooling.GameObjectLists.Add(objectList);
            }
            else
            {
                // get single terrain component
                Terrain terrain = usedObject.GetFirstComponent<Terrain>(schematic, ComponentScopeSingle.InChildren);
                // check if component exists
                if (terrain != null)
                {
                    // get new position
                    Vector3 posNew = VectorHelper.TransformTerrainSpace(posOld, terrain, sourceType, targetType, forceIntoBounds);
                    // get variable handlers
                    List<VariableHandler> handlerList = variable.GetHandlers(schematic);
                    // set values
                    for (int i = 0; i < handlerList.Count; i++)
                    {
                        // One converted value, computed from the single terrain, is applied to
                        // every handler, and the handler list goes back to Maki.Pooling right
                        // after the loop. If no terrain was found, no variable is touched.
                        variable.ChangeVector3(schematic, handlerList[i], variableName, posNew, vector3Operator, normalize);
                    }
                    // free list
                    Maki.Pooling.VariableHandlerLists.Add(handlerList);
                }
            }
            // finished
            schematic.NodeFinished(next);
        }
        #endregion

        // details and color
        #region
        // get node details
        public override string GetNodeDetails()
        {
            // Details show the selection and the position, not the target type or the variable.
            return usedObject.ToString() + ": " + position.ToString();
        }

        // editor color
        public override Color EditorColor
        {
            get
            {
                return Maki.EditorSettings.gameObjectNodeColor;
            }
        }
        #endregion
    }
}
