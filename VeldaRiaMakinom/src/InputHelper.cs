/*
 * Turns joystick axes into a facing angle in degrees or into a normalized direction on the
 * configured horizontal plane, turned by a transform and an extra offset.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
    public static class InputHelper
    {
        public static float JoystickToAngle(float horizontalAxis, float verticalAxis, float offset)
        {
            // The horizontal axis is Atan2's first argument, so the angle runs from straight up
            // toward the right: input (0,1) gives 0 and (1,0) gives 90 before the offset is added.
            float joystickAngle = Mathf.Atan2(horizontalAxis, verticalAxis) * Mathf.Rad2Deg;
            joystickAngle += offset;
            ValueHelper.SecureRotation(ref joystickAngle);

            return joystickAngle;
        }

        public static Vector3 GetDirectionJoystick(float horizontalAxis, float verticalAxis, Transform transform, HorizontalPlaneType horizontalPlane, float directionOffset)
        {
            if (HorizontalPlaneType.XY == horizontalPlane)
            {
                Vector3 direction = Quaternion.Euler(0, 0, directionOffset) * (transform.TransformDirection(horizontalAxis, verticalAxis, 0));
                direction.z = 0;
                return direction.normalized;
            }
            else
            {
                Vector3 direction = Quaternion.Euler(0, directionOffset, 0) * (Quaternion.Euler(0, transform.eulerAngles.y, transform.eulerAngles.z) * new Vector3(horizontalAxis, 0, verticalAxis));
                direction.y = 0;
                return direction.normalized;
            }
        }
    }
}
