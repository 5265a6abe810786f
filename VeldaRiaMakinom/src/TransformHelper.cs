/*
 * Static Unity helpers for moving, finding, spawning, removing and measuring game objects.
 * Instantiate records the source prefab on a SpawnedPrefabObject, and Destroy later reads that
 * record to ask Maki.Pooling whether to deactivate the instance or destroy it, so objects spawned
 * any other way are always destroyed. Several methods read shared settings: the turning code
 * branches on Maki.GameSettings.horizontalPlane, and the value readers take change data from an
 * ObjectChanges component. Lookups return the parent or null when nothing is found, and the
 * averaging methods skip null list entries and return zero when no entry is usable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;

namespace VeldaRia.Makinom
{
    public static class TransformHelper
    {
        /// <summary>
        /// The matrix is built with scale one, so the point is moved by the transform's position
        /// and rotation only; a transform at the origin with no rotation and scale (2,2,2) maps
        /// (1,0,0) to (1,0,0), not (2,0,0).
        /// </summary>
        public static Vector3 TransformPointUnscaled(this Transform transform, Vector3 position)
        {
            return Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).MultiplyPoint3x4(position);
        }

        /// <summary>
        /// Inverts the same scale-free matrix, so it reverses TransformPointUnscaled and maps a
        /// world point into a local space that ignores the transform's scale.
        /// </summary>
        public static Vector3 InverseTransformPointUnscaled(this Transform transform, Vector3 position)
        {
            Matrix4x4 matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
            matrix = matrix.inverse;
            return matrix.MultiplyPoint3x4(position);
        }

        /// <summary>
        /// Nothing happens unless both objects exist. On the XY plane only the z Euler angle is
        /// replaced by the angle toward the other object, keeping x and y; on any other plane
        /// LookAt aims at the other object's position raised or lowered to the turning object's own
        /// height, so the turn is only around the vertical axis. storedRotation is written only
        /// when the machine object turns, and before it turns, so a caller can later restore its
        /// previous facing.
        /// </summary>
        public static void InteractionTurns(bool turnStartingObject, GameObject startingObject, bool turnMachineObject, GameObject machineObject, ref Quaternion storedRotation)
        {
            if (startingObject != null && machineObject != null)
            {
                if (HorizontalPlaneType.XY == Maki.GameSettings.horizontalPlane)
                {
                    if (turnStartingObject)
                    {
                        Vector3 rot = startingObject.transform.eulerAngles;
                        rot.z = VectorHelper.DirectionToAngle(VectorHelper.GetDirection(startingObject.transform.position, machineObject.transform.position), Maki.GameSettings.horizontalPlane);
                        startingObject.transform.eulerAngles = rot;
                    }

                    if (turnMachineObject)
                    {
                        storedRotation = machineObject.transform.rotation;
                        Vector3 rot = machineObject.transform.eulerAngles;
                        rot.z = VectorHelper.DirectionToAngle(VectorHelper.GetDirection(machineObject.transform.position, startingObject.transform.position), Maki.GameSettings.horizontalPlane);
                        machineObject.transform.eulerAngles = rot;
                    }
                }
                else
                {
                    if (turnStartingObject)
                    {
                        startingObject.transform.LookAt(new Vector3(machineObject.transform.position.x, startingObject.transform.position.y, machineObject.transform.position.z));
                    }

                    if (turnMachineObject)
                    {
                        storedRotation = machineObject.transform.rotation;
                        machineObject.transform.LookAt(new Vector3(startingObject.transform.position.x, machineObject.transform.position.y, startingObject.transform.position.z));
                    }
                }
            }
        }

        /// <summary>
        /// Unity's overloaded != also treats destroyed objects as null, so those are skipped too; a
        /// null, empty or all-null list gives null.
        /// </summary>
        public static GameObject GetFirstObject(List<GameObject> list)
        {
            //return first object which is not null
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        return list[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the largest of the NavMeshAgent radius and every 3D and 2D collider radius that
        /// ColliderHelper reports. Because the start value is 0, negative values never lower the
        /// result, and a null object or one with none of these components gives 0. For example, an
        /// agent radius of 0.5 and a collider radius of 0.8 give 0.8.
        /// </summary>
        public static float DetermineRadius(GameObject gameObject)
        {
            float radius = 0f;
            if (gameObject != null)
            {
                NavMeshAgent navMeshRadius = gameObject.GetComponent<NavMeshAgent>();
                if (navMeshRadius != null)
                {
                    if (radius < navMeshRadius.radius)
                    {
                        radius = navMeshRadius.radius;
                    }
                }

                Collider[] colliders = gameObject.GetComponents<Collider>();
                if (colliders != null)
                {
                    for (int j = 0; j < colliders.Length; j++)
                    {
                        float nextRadius = ColliderHelper.GetColliderRadius(colliders[j]);
                        if (radius < nextRadius)
                        {
                            radius = nextRadius;
                        }
                    }
                }

                Collider2D[] colliders2D = gameObject.GetComponents<Collider2D>();
                if (colliders2D != null)
                {
                    for (int j = 0; j < colliders2D.Length; j++)
                    {
                        float nextRadius2D = ColliderHelper.GetCollider2DRadius(colliders2D[j]);
                        if (radius < nextRadius2D)
                        {
                            radius = nextRadius2D;
                        }
                    }
                }
            }

            return radius;
        }

        /// <summary>
        /// Skips null entries and measures each remaining one with VectorHelper.Distance, passing
        /// the axis and radius flags through. The strict less-than keeps the earliest of equally
        /// near entries, and the result is null when the list is null, empty or holds only nulls.
        /// </summary>
        public static GameObject GetNearest(GameObject origin, List<GameObject> list, AxisBool ignoreDistance, bool ignoreRadius)
        {
            GameObject nearest = null;

            if (list != null)
            {
                float distance = Mathf.Infinity;
                float newDistance = distance;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        newDistance = VectorHelper.Distance(origin, list[i], ignoreDistance, ignoreRadius);

                        if (newDistance < distance)
                        {
                            distance = newDistance;
                            nearest = list[i];
                        }
                    }
                }
            }

            return nearest;
        }

        /// <summary>
        /// Same search from a point. VectorHelper.Distance is called with the list entry first and
        /// the origin second, the reverse order of the GameObject overload.
        /// </summary>
        public static GameObject GetNearest(Vector3 origin, List<GameObject> list, AxisBool ignoreDistance, bool ignoreRadius)
        {
            GameObject nearest = null;

            if (list != null)
            {
                float distance = Mathf.Infinity;
                float newDistance = distance;
                for (int i = 0; i < list.Count; i++)
                {
                    if (list[i] != null)
                    {
                        newDistance = VectorHelper.Distance(list[i], origin, ignoreDistance, ignoreRadius);
                        if (newDistance < distance)
                        {
                            distance = newDistance;
                            nearest = list[i];
                        }
                    }
                }
            }

            return nearest;
        }

        /// <summary>
        /// Uses plain Euclidean distance between transform positions. The guard checks origin
        /// rather than the list, so a null origin returns null.
        /// </summary>
        public static GameObject GetNearest(GameObject origin, List<GameObject> list)
        {
            GameObject nearest = null;

            if (origin != null)
            {
                float distance = Mathf.Infinity;
                for (int i = 0; i < list.Count; i++)
                {
                    float newDistance = Vector3.Distance(origin.transform.position, list[i].transform.position);
                    if (newDistance < distance)
                    {
                        distance = newDistance;
                        nearest = list[i];
                    }
                }
            }

            return nearest;
        }

        /// <summary>
        /// Plain Euclidean distance from a point; a null list returns null, and ties keep the
        /// earliest entry.
        /// </summary>
        public static GameObject GetNearest(Vector3 origin, List<GameObject> list)
        {
            GameObject nearest = null;

            if (list != null)
            {
                float distance = Mathf.Infinity;
                for (int i = 0; i < list.Count; i++)
                {
                    float newDistance = Vector3.Distance(origin, list[i].transform.position);
                    if (newDistance < distance)
                    {
                        distance = newDistance;
                        nearest = list[i];
                    }
                }
            }

            return nearest;
        }

        /// <summary>
        /// Starts from the origin itself, so a null or empty list returns the origin unchanged
        /// rather than a default vector.
        /// </summary>
        public static Vector3 GetNearest(Vector3 origin, List<Vector3> list)
        {
            Vector3 nearest = origin;

            if (list != null)
            {
                float distance = Mathf.Infinity;
                for (int i = 0; i < list.Count; i++)
                {
                    float newDistance = Vector3.Distance(origin, list[i]);
                    if (newDistance < distance)
                    {
                        distance = newDistance;
                        nearest = list[i];
                    }
                }
            }

            return nearest;
        }

        /// <summary>
        /// The clone is tagged with its source prefab so Destroy can later ask the pool about it.
        /// </summary>
        public static GameObject Instantiate(this GameObject prefab)
        {
            GameObject spawn = UnityWrapper.Instantiate(prefab);
            ComponentHelper.Get<SpawnedPrefabObject>(spawn).usedPrefab = prefab;
            return spawn;
        }

        /// <summary>
        /// The rotation arrives as Euler angles and is converted with Quaternion.Euler before
        /// cloning; the clone is then tagged with its prefab like the overload above.
        /// </summary>
        public static GameObject Instantiate(this GameObject prefab, Vector3 position, Vector3 rotation)
        {
            GameObject spawn = UnityWrapper.Instantiate(prefab, position, Quaternion.Euler(rotation));
            ComponentHelper.Get<SpawnedPrefabObject>(spawn).usedPrefab = prefab;
            return spawn;
        }

        /// <summary>
        /// Prefabs the pool reports as pooled are taken from Maki.Pooling.Get. Others go through
        /// the tagging Instantiate above, so a later Destroy call can still reach them.
        /// </summary>
        public static GameObject InstantiateCheckPooled(GameObject prefab, Vector3 position, Vector3 rotation)
        {
            if (Maki.Pooling.IsPooled(prefab))
            {
                return Maki.Pooling.Get(prefab, position, rotation);
            }

            return Instantiate(prefab, position, rotation);
        }

        /// <summary>
        /// Deactivates the object instead of destroying it only when it carries a
        /// SpawnedPrefabObject with a recorded prefab and the pool reports this instance as pooled
        /// for that prefab; every other object is destroyed. A null object is ignored.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            if (gameObject != null)
            {
                SpawnedPrefabObject prefabObject = gameObject.GetComponent<SpawnedPrefabObject>();
                if (prefabObject != null && prefabObject.usedPrefab != null && Maki.Pooling.IsPooled(prefabObject.usedPrefab, gameObject))
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    UnityWrapper.Destroy(gameObject);
                }
            }
        }

        /// <summary>
        /// Timed form of Destroy: for pooled instances the delay is handed to the
        /// SpawnedPrefabObject's SetActive, otherwise to the timed UnityWrapper.Destroy.
        /// </summary>
        public static void Destroy(GameObject gameObject, float time)
        {
            if (gameObject != null)
            {
                SpawnedPrefabObject prefabObject = gameObject.GetComponent<SpawnedPrefabObject>();
                if (prefabObject != null && prefabObject.usedPrefab != null && Maki.Pooling.IsPooled(prefabObject.usedPrefab, gameObject))
                {
                    prefabObject.SetActive(false, time);
                }
                else
                {
                    UnityWrapper.Destroy(gameObject, time);
                }
            }
        }

        /// <summary>
        /// Transform.Find accepts a slash-separated path such as "Arm/Hand". An empty path, a null
        /// parent or a child that is not found all return the parent, so callers cannot tell a
        /// missing child from an empty path.
        /// </summary>
        public static Transform GetChild(string path, Transform parent)
        {
            if (parent != null && path != "")
            {
                Transform child = parent.Find(path);
                if (child != null)
                {
                    return child;
                }
            }

            return parent;
        }

        /// <summary>
        /// GameObject form of GetChild with the same fallback to the parent.
        /// </summary>
        public static GameObject GetChildObject(string path, GameObject parent)
        {
            if (parent != null && path != "")
            {
                Transform child = parent.transform.Find(path);
                if (child != null)
                {
                    return child.gameObject;
                }
            }

            return parent;
        }

        /// <summary>
        /// Checks every direct child before descending, so a direct child named like a deeper one
        /// wins; after that it descends into each child in order. The parent itself is never
        /// matched, and the parent is returned when nothing is found.
        /// </summary>
        public static Transform GetChildByName(string name, Transform parent)
        {
            if (parent != null && name != "")
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    Transform child = parent.GetChild(i);
                    if (child.name == name)
                    {
                        return child;
                    }
                }

                // A recursive call that finds nothing returns its own parent argument, here the
                // child, so a result different from child means a match deeper down.
                for (int i = 0; i < parent.childCount; i++)
                {
                    Transform child = parent.GetChild(i);
                    Transform result = GetChildByName(name, child);
                    if (child != result)
                    {
                        return result;
                    }
                }
            }

            return parent;
        }

        /// <summary>
        /// Same search order and fallback as GetChildByName, but matches with CompareTag.
        /// </summary>
        public static Transform GetChildByTag(string tag, Transform parent)
        {
            if (parent != null && tag != "")
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    Transform child = parent.GetChild(i);
                    if (child.CompareTag(tag))
                    {
                        return child;
                    }
                }

                for (int i = 0; i < parent.childCount; i++)
                {
                    Transform child = parent.GetChild(i);
                    // As in the name search, a result equal to child means this branch held no
                    // match.
                    Transform result = GetChildByTag(tag, child);
                    if (child != result)
                    {
                        return result;
                    }
                }
            }

            return parent;
        }

        /// <summary>
        /// Appends every descendant in depth-first order, each child before its own children,
        /// excluding the object itself. The list is not cleared first, so results add to what it
        /// already holds.
        /// </summary>
        public static void GetAllChildren(GameObject gameObject, List<GameObject> list)
        {
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                GameObject child = gameObject.transform.GetChild(i).gameObject;
                list.Add(child);
                GetAllChildren(child, list);
            }
        }

        /// <summary>
        /// Collects every descendant with this exact name in depth-first order. The search goes on
        /// below a match, so nested objects with the same name are also added.
        /// </summary>
        public static void GetAllChildrenByName(string name, GameObject parent, List<GameObject> list)
        {
            if (parent != null && name != "")
            {
                for (int i = 0; i < parent.transform.childCount; i++)
                {
                    GameObject child = parent.transform.GetChild(i).gameObject;
                    if (child.name == name)
                    {
                        list.Add(child);
                    }
                    GetAllChildrenByName(name, child, list);
                }
            }
        }

        /// <summary>
        /// Same walk as the name search, matching with CompareTag and descending below matches.
        /// </summary>
        public static void GetAllChildrenByTag(string tag, GameObject parent, List<GameObject> list)
        {
            if (parent != null && tag != "")
            {
                for (int i = 0; i < parent.transform.childCount; i++)
                {
                    GameObject child = parent.transform.GetChild(i).gameObject;
                    if (child.CompareTag(tag))
                    {
                        list.Add(child);
                    }
                    GetAllChildrenByTag(tag, child, list);
                }
            }
        }

        /// <summary>
        /// The world pose is set before parenting, and SetParent keeps the world pose by default,
        /// so the child ends up at the offset position and at the parent's Euler angles plus
        /// rotationOffset.
        /// </summary>
        public static void Mount(Transform parent, Transform child, LocalSpace localSpace, Vector3 positionOffset, bool useRotation, Vector3 rotationOffset, bool setScale, bool scaleAfterMount, Vector3 scale)
        {
            if (useRotation)
            {
                child.SetPositionAndRotation(localSpace.GetOffsetPosition(parent, positionOffset), Quaternion.Euler(parent.eulerAngles + rotationOffset));
            }
            else
            {
                child.position = localSpace.GetOffsetPosition(parent, positionOffset);
            }

            // Scale set before parenting is kept as world scale. For an unparented child, scale
            // (1,1,1) under a parent of scale 2 becomes local scale 0.5.
            if (setScale && !scaleAfterMount)
            {
                child.localScale = scale;
            }

            child.SetParent(parent);

            // Scale set after parenting is local to the new parent, so (1,1,1) under a parent of
            // scale 2 gives a world scale of 2.
            if (setScale && scaleAfterMount)
            {
                child.localScale = scale;
            }
        }

        /// <summary>
        /// Computes the pose Mount would give without changing any transform; rot is left as passed
        /// in when useRotation is false.
        /// </summary>
        public static void GetMount(Transform parent, LocalSpace localSpace, Vector3 positionOffset, bool useRotation, Vector3 rotationOffset, ref Vector3 pos, ref Vector3 rot)
        {
            pos = localSpace.GetOffsetPosition(parent, positionOffset);
            if (useRotation)
            {
                rot = parent.eulerAngles + rotationOffset;
            }
        }

        /// <summary>
        /// Mount without reparenting: the child keeps its current parent, so the scale is applied
        /// as local scale to that parent.
        /// </summary>
        public static void Place(Transform parent, Transform child, LocalSpace localSpace, Vector3 positionOffset, bool useRotation, Vector3 rotationOffset, bool setScale, Vector3 scale)
        {
            if (useRotation)
            {
                child.SetPositionAndRotation(localSpace.GetOffsetPosition(parent, positionOffset), Quaternion.Euler(parent.eulerAngles + rotationOffset));
            }
            else
            {
                child.position = localSpace.GetOffsetPosition(parent, positionOffset);
            }

            if (setScale)
            {
                child.localScale = scale;
            }
        }

        /// <summary>
        /// Same values as GetMount, since placing and mounting use the same position and rotation.
        /// </summary>
        public static void GetPlace(Transform parent, LocalSpace localSpace, Vector3 positionOffset, bool useRotation, Vector3 rotationOffset, ref Vector3 pos, ref Vector3 rot)
        {
            pos = localSpace.GetOffsetPosition(parent, positionOffset);
            if (useRotation)
            {
                rot = parent.eulerAngles + rotationOffset;
            }
        }

        /// <summary>
        /// Mean of the non-null positions: (0,0,0) and (2,4,0) give (1,2,0). With no usable entries
        /// the zero vector is returned, because the division is skipped.
        /// </summary>
        public static Vector3 GetCenterPosition(List<GameObject> list)
        {
            Vector3 pos = Vector3.zero;
            int validObjects = 0;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    pos += list[i].transform.position;
                    validObjects++;
                }
            }

            if (validObjects > 0)
            {
                pos /= validObjects;
            }

            return pos;
        }

        /// <summary>
        /// Transform-list form of GetCenterPosition with the same averaging and zero result when no
        /// entry is usable.
        /// </summary>
        public static Vector3 GetCenterPosition(List<Transform> list)
        {
            Vector3 pos = Vector3.zero;
            int validObjects = 0;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    pos += list[i].position;
                    validObjects++;
                }
            }

            if (validObjects > 0)
            {
                pos /= validObjects;
            }

            return pos;
        }

        /// <summary>
        /// Each Euler component is averaged on its own, using the values Unity reports, which lie
        /// between 0 and 360.
        /// </summary>
        public static Vector3 GetAverageEulerAngles(List<GameObject> list)
        {
            Vector3 rot = Vector3.zero;
            int validObjects = 0;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    rot += list[i].transform.eulerAngles;
                    validObjects++;
                }
            }

            if (validObjects > 0)
            {
                rot /= validObjects;
            }

            return rot;
        }

        /// <summary>
        /// Averages local scales, not world scales; an all-null list yields the zero vector.
        /// </summary>
        public static Vector3 GetAverageScale(List<GameObject> list)
        {
            Vector3 scale = Vector3.zero;
            int validObjects = 0;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    scale += list[i].transform.localScale;
                    validObjects++;
                }
            }

            if (validObjects > 0)
            {
                scale /= validObjects;
            }

            return scale;
        }

        /// <summary>
        /// Applies the mean position and mean Euler angles to the transform. With no usable entries
        /// it still applies them, moving the transform to the world origin with no rotation.
        /// </summary>
        public static void SetCenterPosRot(Transform transform, List<GameObject> list)
        {
            Vector3 newPos = Vector3.zero;
            Vector3 newRot = Vector3.zero;
            int validObjects = 0;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    newPos += list[i].transform.position;
                    newRot += list[i].transform.eulerAngles;
                    validObjects++;
                }
            }

            if (validObjects > 0)
            {
                newPos /= validObjects;
                newRot /= validObjects;
            }

            transform.SetPositionAndRotation(newPos, Quaternion.Euler(newRot));
        }

        /// <summary>
        /// Both outputs are always overwritten, and they end as zero vectors when no entry is
        /// usable.
        /// </summary>
        public static void GetCenterPosRot(List<GameObject> list, ref Vector3 position, ref Vector3 rotation)
        {
            position = Vector3.zero;
            rotation = Vector3.zero;
            int validObjects = 0;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    position += list[i].transform.position;
                    rotation += list[i].transform.eulerAngles;
                    validObjects++;
                }
            }

            if (validObjects > 0)
            {
                position /= validObjects;
                rotation /= validObjects;
            }
        }

        /// <summary>
        /// With useChange set, the Position, Rotation, Scale, LocalPosition, LocalRotation and
        /// LastMoveDirection origins read change values from the ObjectChanges component. When the
        /// call is a Schematic, the changes for its UpdateType are read; otherwise the component's
        /// default properties are used. Without useChange the current transform values are read,
        /// but LastMoveDirection still comes from ObjectChanges. Direction and velocity origins
        /// read the same data either way. An unmatched origin or a missing component leaves the
        /// zero vector.
        /// </summary>
        public static Vector3 GetTransformValue(GameObject gameObject, IDataCall call, TransformVectorOrigin origin, bool useChange, TransformChange transformChange)
        {
            Vector3 vector = Vector3.zero;
            if (useChange)
            {
                if (origin == TransformVectorOrigin.Position)
                {
                    ObjectChanges objectChanges = ComponentHelper.Get<ObjectChanges>(gameObject);
                    if (objectChanges != null)
                    {
                        if (call != null && call is Schematic)
                        {
                            vector = objectChanges.GetChanges(((Schematic)call).UpdateType).positionChange;
                        }
                        else
                        {
                            vector = objectChanges.PositionChange;
                        }
                    }
                }
                else if (TransformVectorOrigin.Rotation == origin)
                {
                    ObjectChanges objectChanges = ComponentHelper.Get<ObjectChanges>(gameObject);
                    if (objectChanges != null)
                    {
                        if (call != null && call is Schematic)
                        {
                            vector = objectChanges.GetChanges(((Schematic)call).UpdateType).rotationChange;
                        }
                        else
                        {
                            vector = objectChanges.RotationChange;
                        }
                    }
                }
                else if (TransformVectorOrigin.Scale == origin)
                {
                    ObjectChanges objectChanges = ComponentHelper.Get<ObjectChanges>(gameObject);
                    if (objectChanges != null)
                    {
                        if (call != null && call is Schematic)
                        {
                            vector = objectChanges.GetChanges(((Schematic)call).UpdateType).scaleChange;
                        }
                        else
                        {
                            vector = objectChanges.ScaleChange;
                        }
                    }
                }
                else if (TransformVectorOrigin.Up == origin)
                {
                    vector = gameObject.transform.up;
                }
                else if (TransformVectorOrigin.Down == origin)
                {
                    vector = -gameObject.transform.up;
                }
                else if (TransformVectorOrigin.Forward == origin)
                {
                    vector = gameObject.transform.forward;
                }
                else if (TransformVectorOrigin.Back == origin)
                {
                    vector = -gameObject.transform.forward;
                }
                else if (TransformVectorOrigin.Right == origin)
                {
                    vector = gameObject.transform.right;
                }
                else if (TransformVectorOrigin.Left == origin)
                {
                    vector = -gameObject.transform.right;
                }
                else if (TransformVectorOrigin.Velocity == origin)
                {
                    // A 3D Rigidbody takes priority. A Rigidbody2D velocity becomes a Vector3 with
                    // z = 0, and with neither body the result stays zero.
                    Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
                    if (rigidbody != null)
                    {
                        vector = rigidbody.velocity;
                    }
                    else
                    {
                        Rigidbody2D rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
                        if (rigidbody2D != null)
                        {
                            vector = rigidbody2D.velocity;
                        }
                    }
                }
                else if (TransformVectorOrigin.LocalPosition == origin)
                {
                    ObjectChanges objectChanges = ComponentHelper.Get<ObjectChanges>(gameObject);
                    if (objectChanges != null)
                    {
                        if (call != null && call is Schematic)
                        {
                            vector = objectChanges.GetChanges(((Schematic)call).UpdateType).localPositionChange;
                        }
                        else
                        {
                            vector = objectChanges.LocalPositionChange;
                        }
                    }
                }
                else if (TransformVectorOrigin.LocalRotation == origin)
                {
                    ObjectChanges objectChanges = ComponentHelper.Get<ObjectChanges>(gameObject);
                    if (objectChanges != null)
                    {
                        if (call != null && call is Schematic)
                        {
                            vector = objectChanges.GetChanges(((Schematic)call).UpdateType).localRotationChange;
                        }
                        else
                        {
                            vector = objectChanges.LocalRotationChange;
                        }
                    }
                }
                else if (TransformVectorOrigin.LastMoveDirection == origin)
                {
                    ObjectChanges objectChanges = ComponentHelper.Get<ObjectChanges>(gameObject);
                    if (objectChanges != null)
                    {
                        if (call != null && call is Schematic)
                        {
                            vector = objectChanges.GetChanges(((Schematic)call).UpdateType).localLastDirection;
                        }
                        else
                        {
                            vector = objectChanges.LocalLastDirection;
                        }
                    }
                }
            }
            else
            {
                // Direct reads of the current transform. Rotation values are Euler angles from 0
                // to 360, and scale is local scale.
                if (origin == TransformVectorOrigin.Position)
                {
                    vector = gameObject.transform.position;
                }
                else if (TransformVectorOrigin.Rotation == origin)
                {
                    vector = gameObject.transform.eulerAngles;
                }
                else if (TransformVectorOrigin.Scale == origin)
                {
                    vector = gameObject.transform.localScale;
                }
                else if (TransformVectorOrigin.Up == origin)
                {
                    vector = gameObject.transform.up;
                }
                else if (TransformVectorOrigin.Down == origin)
                {
                    vector = -gameObject.transform.up;
                }
                else if (TransformVectorOrigin.Forward == origin)
                {
                    vector = gameObject.transform.forward;
                }
                else if (TransformVectorOrigin.Back == origin)
                {
                    vector = -gameObject.transform.forward;
                }
                else if (TransformVectorOrigin.Right == origin)
                {
                    vector = gameObject.transform.right;
                }
                else if (TransformVectorOrigin.Left == origin)
                {
                    vector = -gameObject.transform.right;
                }
                else if (TransformVectorOrigin.Velocity == origin)
                {
                    Rigidbody rigidbody = gameObject.GetComponent<Rigidbody>();
                    if (rigidbody != null)
                    {
                        vector = rigidbody.velocity;
                    }
                    else
                    {
                        Rigidbody2D rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
                        if (rigidbody2D != null)
                        {
                            vector = rigidbody2D.velocity;
                        }
                    }
                }
                else if (TransformVectorOrigin.LocalPosition == origin)
                {
                    vector = gameObject.transform.localPosition;
                }
                else if (TransformVectorOrigin.LocalRotation == origin)
                {
                    vector = gameObject.transform.localEulerAngles;
                }
                else if (TransformVectorOrigin.LastMoveDirection == origin)
                {
                    ObjectChanges objectChanges = ComponentHelper.Get<ObjectChanges>(gameObject);
                    if (objectChanges != null)
                    {
                        if (call != null && call is Schematic)
                        {
                            vector = objectChanges.GetChanges(((Schematic)call).UpdateType).localLastDirection;
                        }
                        else
                        {
                            vector = objectChanges.LocalLastDirection;
                        }
                    }
                }
            }

            // The chosen TransformChange is applied to the vector after it has been read, for
            // every origin; None leaves it unchanged.
            if (TransformChange.None != transformChange)
            {
                vector = VectorHelper.UseTransformChange(vector, transformChange, gameObject);
            }

            return vector;
        }

        /// <summary>
        /// Each non-null object's value is read with the same settings, so any TransformChange is
        /// applied per object before averaging. For example, velocities (2,0,0) and (0,4,0) average
        /// to (1,2,0).
        /// </summary>
        public static Vector3 GetTransformValueAverage(List<GameObject> gameObjects, IDataCall call, TransformVectorOrigin origin, bool useChange, TransformChange transformChange)
        {
            int validObjects = 0;
            Vector3 vector = Vector3.zero;
            for (int i = 0; i < gameObjects.Count; i++)
            {
                if (gameObjects[i] != null)
                {
                    validObjects++;
                    vector += GetTransformValue(gameObjects[i], call, origin, useChange, transformChange);
                }
            }

            // Dividing by one would change nothing, so only more than one object triggers the
            // division; with none the zero vector is returned.
            if (validObjects > 1)
            {
                vector /= validObjects;
            }

            return vector;
        }
    }
}
