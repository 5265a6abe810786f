/*
 * Stores chosen fields of a RaycastOutput into variables. Each field is guarded by its own flag
 * and written with its own key, operator and, for Vector3 values, normalize flag. Hit point,
 * distance and normal are written for any hit. Centroid and fraction are written only for 2D hits,
 * and the barycentric, lightmap and texture coordinates and the triangle index only for other
 * hits. Three entry points follow the same rules: writing straight into one handler, adding
 * entries to lists on many handlers, or going through a VariableOriginSet whose pooled handler
 * list is handed back afterwards. SetData passes the loaded data on to every operator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// T is the object selection used by every key value and by the VariableOriginSet passed to
    /// StoreInVariableHandlers.
    /// </summary>
    [Serializable]
    public class RaycastOutputVariables<T> : BaseData where T : IObjectSelection, new()
    {
        /// <summary>
        /// Each group below pairs a store flag with a key and an operator. The key is resolved, and
        /// the value written, only when that flag is set.
        /// </summary>
        [EditorFoldout("Store Hit Point",
            "Optionally store the hit point into a Vector3 variable.", "")]
        [EditorHelp("Store Hit Point", "Store the hit point into a Vector3 variable.", "")]
        public bool storeHitPoint = false;
        /// <summary>
        /// Resolved through the IDataCall, so the variable name can change from call to call.
        /// </summary>
        [EditorCondition("storeHitPoint", true)]
        [EditorHelp("Hit Point Key", "Define the key of the variable used to store the hit point.", "")]
        [EditorAutoInit]
        public StringValue<T> hitPointKey;
        /// <summary>
        /// Despite its general name, this operator applies only to the hit point, and SetData uses
        /// "vector3Operator" as its key.
        /// </summary>
        [EditorSeparator]
        public Vector3Operator vector3Operator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        public bool vector3Normalize = false;

        [EditorFoldout("Store Distance",
            "Optionally store the distance into a float variable.", "")]
        [EditorHelp("Store Distance", "Store the distance to the hit point into a float variable.", "")]
        public bool storeDistance = false;
        [EditorCondition("storeDistance", true)]
        [EditorHelp("Distance Key", "Define the key of the variable used to store the distance.", "")]
        [EditorAutoInit]
        public StringValue<T> distanceKey;
        /// <summary>
        /// Starts as a FloatOperator built around a SetFloatOperator, like the triangle index and
        /// fraction operators.
        /// </summary>
        [EditorEndFoldout]
        [EditorEndCondition]
        public FloatOperator distanceOperator = new FloatOperator(new SetFloatOperator());

        [EditorFoldout("Store Normal Value",
            "Optionally store the normal of the hit surface into a Vector3 variable.", "")]
        [EditorHelp("Store Normal", "Store the normal of the surface that was hit into a Vector3 variable.", "")]
        public bool storeNormal = false;
        [EditorCondition("storeNormal", true)]
        [EditorHelp("Normal Key", "Define the key of the variable used to store the normal.", "")]
        [EditorAutoInit]
        public StringValue<T> normalKey;
        /// <summary>
        /// Applied to hit.normal; normalNormalize decides whether the result is normalized after
        /// the operation.
        /// </summary>
        public Vector3Operator normalOperator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        public bool normalNormalize = false;

        /// <summary>
        /// The fields from here through the triangle index are used only when the hit's is2D is
        /// false; on 2D hits they are ignored even if their flags are set.
        /// </summary>
        [EditorFoldout("3D Raycast Only",
            "The following values are only available for 3D raycasts.", "",
            "Store Barycentric Coord",
            "Optionally store the barycentric coordinate of the triangle that was hit into a Vector3 variable.", "")]
        [EditorHelp("Store Barycentric Coord",
            "Store the barycentric coordinate of the triangle that was hit into a Vector3 variable.", "")]
        public bool storeBarycentricCoord = false;
        [EditorCondition("storeBarycentricCoord", true)]
        [EditorHelp("Barycentric Coord Key",
            "Define the key of the variable used to store the barycentric coord.", "")]
        [EditorAutoInit]
        public StringValue<T> barycentricCoordKey;
        /// <summary>
        /// Applied to hit.barycentricCoord in each of the three store methods.
        /// </summary>
        public Vector3Operator barycentricCoordOperator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        public bool barycentricCoordNormalize = false;

        [EditorFoldout("Store Lightmap Coord",
            "Optionally store the UV lightmap coordinate at the impact point into a Vector3 variable.", "")]
        [EditorHelp("Store Lightmap Coord", "Store the UV lightmap coordinate at the impact point into a Vector3 variable.", "")]
        public bool storeLightmapCoord = false;
        [EditorCondition("storeLightmapCoord", true)]
        [EditorHelp("Lightmap Coord Key",
            "Define the key of the variable used to store the lightmap coord.", "")]
        [EditorAutoInit]
        public StringValue<T> lightmapCoordKey;
        /// <summary>
        /// Applied to hit.lightmapCoord, with lightmapCoordNormalize.
        /// </summary>
        public Vector3Operator lightmapCoordOperator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        public bool lightmapCoordNormalize = false;

        [EditorFoldout("Store Texture Coord",
            "Optionally store the UV texture coordinate at the impact point into a Vector3 variable.", "")]
        [EditorHelp("Store Texture Coord", "Store the UV texture coordinate at the impact point into a Vector3 variable.", "")]
        public bool storeTextureCoord = false;
        [EditorCondition("storeTextureCoord", true)]
        [EditorHelp("Texture Coord Key",
            "Define the key of the variable used to store the texture coord.", "")]
        [EditorAutoInit]
        public StringValue<T> textureCoordKey;
        /// <summary>
        /// Applied to hit.textureCoord, with textureCoordNormalize.
        /// </summary>
        public Vector3Operator textureCoordOperator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        public bool textureCoordNormalize = false;

        [EditorFoldout("Store 2nd Texture Coord",
            "Optionally store the secondary UV texture coordinate at the impact point into a Vector3 variable.", "")]
        [EditorHelp("Store 2nd Texture Coord",
            "Store the secondary UV texture coordinate at the impact point into a Vector3 variable.", "")]
        public bool storeTextureCoord2 = false;
        [EditorCondition("storeTextureCoord2", true)]
        [EditorHelp("2nd Texture Coord Key",
            "Define the key of the variable used to store the 2nd texture coord.", "")]
        [EditorAutoInit]
        public StringValue<T> textureCoord2Key;
        /// <summary>
        /// Applied to hit.textureCoord2, with textureCoord2Normalize.
        /// </summary>
        public Vector3Operator textureCoord2Operator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        public bool textureCoord2Normalize = false;

        [EditorFoldout("Store Triangle Index",
            "Optionally store the index of the triangle that was hit into an int variable.", "")]
        [EditorHelp("Store Triangle Index", "Store the index of the triangle that was hit into an int variable.", "")]
        public bool storeTriangleIndex = false;
        [EditorCondition("storeTriangleIndex", true)]
        [EditorLabel("The triangle index is only valid if the hit collider is a 'MeshCollider'.")]
        [EditorHelp("Triangle Index Key",
            "Define the key of the variable used to store the triangle index.", "")]
        [EditorAutoInit]
        public StringValue<T> triangleIndexKey;
        /// <summary>
        /// The triangle index is stored through ChangeInt, yet its operator is a FloatOperator,
        /// like the other integer changes in these classes.
        /// </summary>
        [EditorEndCondition]
        [EditorEndFoldout(2)]
        public FloatOperator triangleIndexOperator = new FloatOperator(new SetFloatOperator());

        /// <summary>
        /// Centroid and fraction are used only when the hit's is2D is true; on other hits they are
        /// ignored even if their flags are set.
        /// </summary>
        [EditorFoldout("2D Raycast Only",
            "The following values are only available for 2D raycasts.", "",
            "Store Centroid",
            "Optionally store the centroid of the primitive used to perform the cast into a Vector3 variable.", "")]
        [EditorHelp("Store Centroid", "Store the centroid of the primitive used to perform the cast" +
            " into a Vector3 variable.", "")]
        public bool storeCentroid = false;
        [EditorCondition("storeCentroid", true)]
        [EditorHelp("Centroid Key",
            "Define the key of the variable used to store the centroid.", "")]
        [EditorAutoInit]
        public StringValue<T> centroidKey;
        /// <summary>
        /// Applied to hit.centroid, with centroidNormalize.
        /// </summary>
        public Vector3Operator centroidOperator = new Vector3Operator();
        [EditorHelp("Normalize", "The Vector3 value will be normalized after the operation.", "")]
        [EditorEndFoldout]
        [EditorEndCondition]
        public bool centroidNormalize = false;

        [EditorFoldout("Store Fraction",
            "Optionally store the fraction of the distance along the ray that the hit occurred into a float variable.", "")]
        [EditorHelp("Store Fraction", "Store the fraction of the distance along the ray " +
            "that the hit occurred into a float variable.", "")]
        public bool storeFraction = false;
        [EditorCondition("storeFraction", true)]
        [EditorHelp("Fraction Key",
            "Define the key of the variable used to store the fraction.", "")]
        [EditorAutoInit]
        public StringValue<T> fractionKey;
        /// <summary>
        /// Applied to hit.fraction, which is written as a float variable.
        /// </summary>
        [EditorEndCondition]
        [EditorEndFoldout(2)]
        public FloatOperator fractionOperator = new FloatOperator(new SetFloatOperator());


        /// <summary>
        /// Runs the base load first, then passes the same data to all ten operators (three float,
        /// seven Vector3), each with its field name as the key argument. A new operator field needs
        /// its own line here.
        /// </summary>
        public override void SetData(DataObject data)
        {
            base.SetData(data);

            distanceOperator.OldDataUpgrade(data, "distanceOperator");
            triangleIndexOperator.OldDataUpgrade(data, "triangleIndexOperator");
            fractionOperator.OldDataUpgrade(data, "fractionOperator");
            vector3Operator.OldDataUpgrade(data, "vector3Operator");
            normalOperator.OldDataUpgrade(data, "normalOperator");
            barycentricCoordOperator.OldDataUpgrade(data, "barycentricCoordOperator");
            lightmapCoordOperator.OldDataUpgrade(data, "lightmapCoordOperator");
            textureCoordOperator.OldDataUpgrade(data, "textureCoordOperator");
            textureCoord2Operator.OldDataUpgrade(data, "textureCoord2Operator");
            centroidOperator.OldDataUpgrade(data, "centroidOperator");
        }



        /// <summary>
        /// True when at least one of the ten store flags is set. When false, none of the store
        /// methods writes anything, though StoreInVariableHandlers still gets a handler list and
        /// returns it to the pool.
        /// </summary>
        public bool StoreAny
        {
            get
            {
                return storeHitPoint == true ||
                    storeDistance == true ||
                    storeNormal == true ||
                    storeBarycentricCoord == true ||
                    storeLightmapCoord == true ||
                    storeTextureCoord == true ||
                    storeTextureCoord2 == true ||
                    storeTriangleIndex == true ||
                    storeCentroid == true ||
                    storeFraction == true;
            }
        }

        /// <summary>
        /// Covers only the four coordinate flags of non-2D hits; the triangle index, centroid and
        /// fraction are not included.
        /// </summary>
        public bool StoreAnyCoord
        {
            get
            {
                return storeBarycentricCoord == true ||
                    storeLightmapCoord == true ||
                    storeTextureCoord == true ||
                    storeTextureCoord2 == true;
            }
        }

        /// <summary>
        /// Writes each enabled value straight into one handler's variables and resolves each key
        /// when it is used. The handler is used without a null check as soon as any flag applies.
        /// Flags for the other dimension are skipped: a 2D hit never writes barycentric or texture
        /// data, even when those flags are set.
        /// </summary>
        public void StoreInVariableHandler(RaycastOutput hit, VariableHandler handler, IDataCall call)
        {
            if (storeHitPoint == true)
                handler.ChangeVector3(hitPointKey.GetValue(call), hit.point,
                    vector3Operator, vector3Normalize);

            // hit.distance goes through distanceOperator into a float variable.
            if (storeDistance == true)
                handler.ChangeFloat(distanceKey.GetValue(call), hit.distance,
                    distanceOperator);

            if (storeNormal == true)
                handler.ChangeVector3(normalKey.GetValue(call), hit.normal,
                    normalOperator, normalNormalize);


            // The hit itself picks the branch, so one configuration can serve both 2D and 3D
            // casts, and each cast writes only the fields valid for it.
            if (hit.is2D == true)
            {
                if (storeCentroid == true)
                    handler.ChangeVector3(centroidKey.GetValue(call), hit.centroid,
                        centroidOperator, centroidNormalize);

                if (storeFraction == true)
                    handler.ChangeFloat(fractionKey.GetValue(call), hit.fraction,
                        fractionOperator);
            }
            else
            {
                if (storeBarycentricCoord == true)
                    handler.ChangeVector3(barycentricCoordKey.GetValue(call), hit.barycentricCoord,
                        barycentricCoordOperator, barycentricCoordNormalize);

                if (storeLightmapCoord == true)
                    handler.ChangeVector3(lightmapCoordKey.GetValue(call), hit.lightmapCoord,
                        lightmapCoordOperator, lightmapCoordNormalize);

                if (storeTextureCoord == true)
                    handler.ChangeVector3(textureCoordKey.GetValue(call), hit.textureCoord,
                        textureCoordOperator, textureCoordNormalize);

                if (storeTextureCoord2 == true)
                    handler.ChangeVector3(textureCoord2Key.GetValue(call), hit.textureCoord2,
                        textureCoord2Operator, textureCoord2Normalize);

                // hit.triangleIndex goes through ChangeInt with the FloatOperator field.
                if (storeTriangleIndex == true)
                    handler.ChangeInt(triangleIndexKey.GetValue(call), hit.triangleIndex,
                        triangleIndexOperator);
            }
        }

        /// <summary>
        /// Adds each enabled value as a list entry on every handler, instead of changing a single
        /// variable. Keys are resolved once before the loop, so five handlers still cost only one
        /// GetValue per enabled key. The list is only read here and stays owned by the caller; an
        /// empty list writes nothing.
        /// </summary>
        public void StoreInVariableLists(RaycastOutput hit, List<VariableHandler> handlers, IDataCall call)
        {
            // Keys are resolved for 2D and 3D fields alike, whatever hit.is2D is. Disabled keys
            // stay empty strings and are never used, because the same flag guards their use below.
            string hitPoint = storeHitPoint == true ? hitPointKey.GetValue(call) : "";
            string distance = storeDistance == true ? distanceKey.GetValue(call) : "";
            string normal = storeNormal == true ? normalKey.GetValue(call) : "";
            string bcoord = storeBarycentricCoord == true ? barycentricCoordKey.GetValue(call) : "";
            string lcoord = storeLightmapCoord == true ? lightmapCoordKey.GetValue(call) : "";
            string tcoord = storeTextureCoord == true ? textureCoordKey.GetValue(call) : "";
            string tcoord2 = storeTextureCoord2 == true ? textureCoord2Key.GetValue(call) : "";
            string tindex = storeTriangleIndex == true ? triangleIndexKey.GetValue(call) : "";
            string cent = storeCentroid == true ? centroidKey.GetValue(call) : "";
            string fract = storeFraction == true ? fractionKey.GetValue(call) : "";

            for (int k = 0; k < handlers.Count; k++)
            {
                // Every field uses list change type Add with index -1; only the operator and
                // normalize settings differ between fields.
                if (storeHitPoint == true)
                    handlers[k].Lists.ChangeVector3(hitPoint, VariableListChangeType.Add, -1,
                        hit.point, vector3Operator, vector3Normalize);

                if (storeDistance == true)
                    handlers[k].Lists.ChangeFloat(distance, VariableListChangeType.Add, -1,
                        hit.distance, distanceOperator);

                if (storeNormal == true)
                    handlers[k].Lists.ChangeVector3(normal, VariableListChangeType.Add, -1,
                        hit.normal, normalOperator, normalNormalize);


                // Same 2D split as in StoreInVariableHandler, checked again for each handler even
                // though the hit does not change inside the loop.
                if (hit.is2D == true)
                {
                    if (storeCentroid == true)
                        handlers[k].Lists.ChangeVector3(cent, VariableListChangeType.Add, -1,
                            hit.centroid, centroidOperator, centroidNormalize);

                    if (storeFraction == true)
                        handlers[k].Lists.ChangeFloat(fract, VariableListChangeType.Add, -1,
                            hit.fraction, fractionOperator);
                }
                else
                {
                    // Barycentric, lightmap and texture coordinates go into Vector3 lists; the
                    // triangle index goes into an int list below.
                    if (storeBarycentricCoord == true)
                        handlers[k].Lists.ChangeVector3(bcoord, VariableListChangeType.Add, -1,
                            hit.barycentricCoord, barycentricCoordOperator,
                            barycentricCoordNormalize);

                    if (storeLightmapCoord == true)
                        handlers[k].Lists.ChangeVector3(lcoord, VariableListChangeType.Add, -1,
                            hit.lightmapCoord, lightmapCoordOperator, lightmapCoordNormalize);

                    if (storeTextureCoord == true)
                        handlers[k].Lists.ChangeVector3(tcoord, VariableListChangeType.Add, -1,
                            hit.textureCoord, textureCoordOperator, textureCoordNormalize);

                    if (storeTextureCoord2 == true)
                        handlers[k].Lists.ChangeVector3(tcoord2, VariableListChangeType.Add, -1,
                            hit.textureCoord2, textureCoord2Operator, textureCoord2Normalize);

                    if (storeTriangleIndex == true)
                        handlers[k].Lists.ChangeInt(tindex, VariableListChangeType.Add, -1,
                            hit.triangleIndex, triangleIndexOperator);
                }
            }
        }

        /// <summary>
        /// Gets handlers from variableOrigin, writes each enabled value through variableOrigin's
        /// change methods with the call, then hands the list back to the shared pool. As in
        /// StoreInVariableLists, keys are resolved once before the loop, and disabled keys stay
        /// empty and unused.
        /// </summary>
        public void StoreInVariableHandlers(VariableOriginSet<T> variableOrigin,
            RaycastOutput hit, IDataCall call)
        {
            // This method owns the returned list because it goes back to the pool at the end, so
            // no reference to it should outlive this call.
            List<VariableHandler> handlers = variableOrigin.GetHandlers(call);

            string hitPoint = storeHitPoint == true ? hitPointKey.GetValue(call) : "";
            string distance = storeDistance == true ? distanceKey.GetValue(call) : "";
            string normal = storeNormal == true ? normalKey.GetValue(call) : "";
            string bcoord = storeBarycentricCoord == true ? barycentricCoordKey.GetValue(call) : "";
            string lcoord = storeLightmapCoord == true ? lightmapCoordKey.GetValue(call) : "";
            string tcoord = storeTextureCoord == true ? textureCoordKey.GetValue(call) : "";
            string tcoord2 = storeTextureCoord2 == true ? textureCoord2Key.GetValue(call) : "";
            string tindex = storeTriangleIndex == true ? triangleIndexKey.GetValue(call) : "";
            string cent = storeCentroid == true ? centroidKey.GetValue(call) : "";
            string fract = storeFraction == true ? fractionKey.GetValue(call) : "";

            // With an empty list the loop does nothing, but the list is still returned to the
            // pool.
            for (int k = 0; k < handlers.Count; k++)
            {
                // The change goes through variableOrigin rather than the handler directly, unlike
                // StoreInVariableHandler.
                if (storeHitPoint == true)
                    variableOrigin.ChangeVector3(call, handlers[k], hitPoint, hit.point,
                        vector3Operator, vector3Normalize);

                if (storeDistance == true)
                    variableOrigin.ChangeFloat(call, handlers[k], distance, hit.distance,
                        distanceOperator);

                if (storeNormal == true)
                    variableOrigin.ChangeVector3(call, handlers[k], normal, hit.normal,
                        normalOperator, normalNormalize);


                // The 2D check is repeated for each handler; the hit is the same for all of them.
                if (hit.is2D == true)
                {
                    if (storeCentroid == true)
                        variableOrigin.ChangeVector3(call, handlers[k], cent, hit.centroid,
                            centroidOperator, centroidNormalize);

                    if (storeFraction == true)
                        variableOrigin.ChangeFloat(call, handlers[k], fract, hit.fraction,
                            fractionOperator);
                }
                else
                {
                    if (storeBarycentricCoord == true)
                        variableOrigin.ChangeVector3(call, handlers[k], bcoord, hit.barycentricCoord,
                            barycentricCoordOperator, barycentricCoordNormalize);

                    if (storeLightmapCoord == true)
                        variableOrigin.ChangeVector3(call, handlers[k], lcoord, hit.lightmapCoord,
                            lightmapCoordOperator, lightmapCoordNormalize);

                    if (storeTextureCoord == true)
                        variableOrigin.ChangeVector3(call, handlers[k], tcoord, hit.textureCoord,
                            textureCoordOperator, textureCoordNormalize);

                    if (storeTextureCoord2 == true)
                        variableOrigin.ChangeVector3(call, handlers[k], tcoord2, hit.textureCoord2,
                            textureCoord2Operator, textureCoord2Normalize);

                    // The triangle index goes through ChangeInt, just as in the other two store
                    // methods.
                    if (storeTriangleIndex == true)
                        variableOrigin.ChangeInt(call, handlers[k], tindex, hit.triangleIndex,
                            triangleIndexOperator);
                }
            }

            // Reached only once the loop finishes; after this, the list belongs to the pool and
            // must not be used through handlers.
            Maki.Pooling.VariableHandlerLists.Add(handlers);
        }
    }
}
