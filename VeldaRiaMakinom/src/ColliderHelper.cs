/*
 * Grows or measures Unity 3D and 2D colliders by checking each collider's concrete type and then
 * changing or reading that type's own size fields. Collider types not listed in Expand are left
 * unchanged. The radius helpers fall back to the larger half-extent of the collider's world-space
 * bounds.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// 3D 충돌체 유틸
    /// </summary>
    public static class ColliderHelper
    {
        /// <summary>
        /// 3D 충돌체 크기 확장 
        /// </summary>
        public static void Expand(Collider collider, Vector3 value)
        {
            if (collider is BoxCollider)
            {
                var bx = collider as BoxCollider;
                // The whole vector is added to the local box size, so a size of (1,2,1) grown by
                // (0.5,0,0.5) becomes (1.5,2,1.5).
                bx.size += value;
            }
            else if (collider is SphereCollider)
            {
                var sp = collider as SphereCollider;
                // A sphere has a single radius, so only value.x is used and y and z are ignored.
                sp.radius += value.x;
            }
            else if (collider is CapsuleCollider)
            {
                var cp = collider as CapsuleCollider;
                cp.radius += value.x;
                // A capsule's radius grows by x and its height by y; z is unused.
                cp.height += value.y;
            }
        }


        /// <summary>
        /// 2D 충돌체 크기 확장 
        /// </summary>
        public static void Expand(Collider2D collider, Vector3 value)
        {
            if (collider is BoxCollider2D)
            {
                var bx = collider as BoxCollider2D;
                // The cast to Vector2 drops value.z before it is added to the box size.
                bx.size += (Vector2)value;
            }
            else if (collider is CircleCollider2D)
            {
                var cc = collider as CircleCollider2D;
                cc.radius += value.x;
            }
        }


        /// <summary>
        /// 3D 충돌체 크기 확인(반지름)
        /// </summary>
        public static float GetColliderRadius(Collider collider)
        {
            if (collider is CharacterController)
            {
                var cc = collider as CharacterController;
                return cc.radius;
            }
            else if (collider is BoxCollider)
            {
                var bc = collider as BoxCollider;
                // This returns the full size on the wider horizontal axis, not half of it, so a
                // box of size (2,1,4) gives 4 while a sphere of radius 2 gives 2.
                return bc.size.x > bc.size.z ? bc.size.x : bc.size.z;
            }
            else if (collider is CapsuleCollider)
            {
                var cc = collider as CapsuleCollider;
                return cc.radius;
            }
            else if (collider is SphereCollider)
            {
                var sc = collider as SphereCollider;
                return sc.radius;
            }
            else if (collider is WheelCollider)
            {
                var wc = collider as WheelCollider;
                return wc.radius;
            }
            else
            {
                // Other collider types compare only the x and z half-extents of the world bounds,
                // so height has no effect.
                return collider.bounds.extents.x > collider.bounds.extents.z ? collider.bounds.extents.x : collider.bounds.extents.z;
            }
        }

        /// <summary>
        /// 2D 충돌체 크기 확인(반지름)
        /// </summary>
        public static float GetCollider2DRadius(Collider2D collider)
        {
            if (collider is BoxCollider2D)
            {
                var bc = collider as BoxCollider2D;
                return bc.size.x > bc.size.y ? bc.size.x : bc.size.y;
            }
            else if (collider is CapsuleCollider2D)
            {
                var cc = collider as CapsuleCollider2D;
                // Like the 2D box, the capsule returns its larger full dimension rather than a
                // half size.
                return cc.size.x > cc.size.y ? cc.size.x : cc.size.y;
            }
            else if (collider is CircleCollider2D)
            {
                var sc = collider as CircleCollider2D;
                return sc.radius;
            }
            else
            {
                // In 2D the fallback compares the x and y half-extents of the bounds.
                return collider.bounds.extents.x > collider.bounds.extents.y ? collider.bounds.extents.x : collider.bounds.extents.y;
            }
        }
    }
}
