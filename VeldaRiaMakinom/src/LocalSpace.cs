/*
 * Turns a position or offset set in the editor into a world position. The value is read either in
 * a transform's local space or as world coordinates.
 */
using System;
using UnityEngine;

namespace VeldaRia.Makinom
{
    [Serializable]
    public class LocalSpace : BaseData
    {
        [EditorHelp("Local Space", "Use the local space of the game object.", "")]
        public bool localSpace = true;

        [EditorIndent, EditorCondition("localSpace", true), EditorEndCondition]
        [EditorHelp("Ignore Scale", "Ignore the scale when using local space.", "")]
        public bool ignoreScale = false;

        public LocalSpace()
        {
        }

        public LocalSpace(bool localSpace)
        {
            this.localSpace = localSpace;
        }

        /// <summary>
        /// Example: a transform at (10,0,0) with scale 2 and no rotation, offset (1,0,0). Local
        /// space without ignoreScale gives TransformPoint = (12,0,0); world space gives (11,0,0).
        /// </summary>
        public Vector3 GetOffsetPosition(Transform transform, Vector3 offset)
        {
            if (localSpace)
            {
                if (ignoreScale)
                    return TransformHelper.TransformPointUnscaled(transform, offset);
                else
                    return transform.TransformPoint(offset);
            }
            else
                return transform.position + offset;
        }

        /// <summary>
        /// Unlike GetOffsetPosition, world mode returns the position as given, without adding the
        /// transform's position.
        /// </summary>
        public Vector3 GetPosition(Transform transform, Vector3 position)
        {
            if (localSpace)
            {
                if (ignoreScale)
                    return TransformHelper.TransformPointUnscaled(transform, position);
                else
                    return transform.TransformPoint(position);
            }
            else
                return position;
        }
    }
}
