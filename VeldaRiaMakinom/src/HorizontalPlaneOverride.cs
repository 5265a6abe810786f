/*
 * Lets a setting pick XZ or XY as its horizontal plane, or defer to the plane in the game
 * settings. The implicit conversion and the two properties resolve Default against the current
 * game settings each time they are read.
 */
using System;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// A horizontal plane override.
    /// </summary>
    [Serializable]
    public class HorizontalPlaneOverride : BaseData
    {
        [EditorHelp("Horizontal Plane", "Select the horizontal plane that will be used (i.e. which axes are used as the ground/horizontal level):\n" +
            "- Default: The default horizontal plane defined in 'Game > Game Settings'.\n" +
            "- XZ: The X and Z axes define the ground, i.e. default 3D behaviour.\n" +
            "- XY: The X and Y axes define the ground, i.e. default 2D behaviour.")]
        public HorizontalPlaneOverrideType type = HorizontalPlaneOverrideType.Default;

        public HorizontalPlaneOverride() { }

        /// <summary>
        /// A null override or Default gives the game settings' plane. XZ and XY map directly, and
        /// any other value also falls back to the game settings.
        /// </summary>
        public static implicit operator HorizontalPlaneType(HorizontalPlaneOverride plane)
        {
            if (plane == null || plane.type == HorizontalPlaneOverrideType.Default) { return Maki.GameSettings.horizontalPlane; }
            else if (HorizontalPlaneOverrideType.XZ == plane.type) { return HorizontalPlaneType.XZ; }
            else if (HorizontalPlaneOverrideType.XY == plane.type) { return HorizontalPlaneType.XY; }
            return Maki.GameSettings.horizontalPlane;
        }

        /// <summary>
        /// True for an explicit XZ, or for Default while the game settings use XZ.
        /// </summary>
        public bool IsXZ
        {
            get
            {
                return (HorizontalPlaneOverrideType.XZ == type || (type == HorizontalPlaneOverrideType.Default && Maki.GameSettings.horizontalPlane == HorizontalPlaneType.XZ));
            }
        }
        /// <summary>
        /// True for an explicit XY, or for Default while the game settings use XY. Both properties
        /// can't be true at once.
        /// </summary>
        public bool IsXY
        {
            get
            {
                return (HorizontalPlaneOverrideType.XY == type || (type == HorizontalPlaneOverrideType.Default && HorizontalPlaneType.XY == Maki.GameSettings.horizontalPlane));
            }
        }
    }
}
