using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// A helper class for UI calculations.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// Get a correct anchor based on offset and anchor type.
        /// </summary>
        public static Vector2 GetVector2Anchor(Vector2 offset, TextAnchor anchor)
        {
            // Upper and left anchors add nothing, so the result is an offset from the top left
            // corner.
            var position = Vector2.zero;

            if (TextAnchor.UpperCenter == anchor || TextAnchor.MiddleCenter == anchor || TextAnchor.LowerCenter == anchor)
            {
                // Example: offset (100, 40) with MiddleCenter gives (50, 20).
                position.x += offset.x / 2f;
            }
            else if (TextAnchor.UpperRight == anchor || TextAnchor.MiddleRight == anchor || TextAnchor.LowerRight == anchor)
            {
                position.x += offset.x;
            }

            if (TextAnchor.MiddleLeft == anchor || TextAnchor.MiddleCenter == anchor || TextAnchor.MiddleRight == anchor)
            {
                position.y += offset.y / 2f;
            }
            else if (TextAnchor.LowerLeft == anchor || TextAnchor.LowerCenter == anchor || TextAnchor.LowerRight == anchor)
            {
                position.y += offset.y;
            }

            return position;
        }

        /// <summary>
        /// Get an alignment based on width and alignment type.
        /// </summary>
        public static float GetAlignment(float width, TextAlignment alignment)
        {
            // Left and any other value give 0.
            if (TextAlignment.Center == alignment)
            {
                return width / 2f;
            }
            if (TextAlignment.Right == alignment)
            {
                return width;
            }
            return 0f;
        }

        /// <summary>
        /// Get an alignment based on height and alignment type.
        /// </summary>
        public static float GetAlignment(float height, VerticalAlignment alignment)
        {
            if (VerticalAlignment.Middle == alignment)
            {
                return height / 2f;
            }
            if (VerticalAlignment.Bottom == alignment)
            {
                return height;
            }
            return 0f;
        }

        /// <summary>
        /// Get x anchor based on width and anchor type.
        /// </summary>
        public static float GetXAnchor(float width, TextAnchor anchor)
        {
            // Left anchors and any other value give 0.
            if (TextAnchor.UpperCenter == anchor || TextAnchor.MiddleCenter == anchor || TextAnchor.LowerCenter == anchor)
            {
                return width / 2f;
            }
            if (TextAnchor.UpperRight == anchor || TextAnchor.MiddleRight == anchor || TextAnchor.LowerRight == anchor || TextAnchor.LowerRight == anchor)
            {
                return width;
            }
            return 0f;
        }

        /// <summary>
        /// Get y anchor based on height and anchor type.
        /// </summary>
        public static float GetYAnchor(float height, TextAnchor anchor)
        {
            // Upper anchors and any other value give 0; y grows downward as in GUI space.
            if (TextAnchor.MiddleLeft == anchor || TextAnchor.MiddleCenter == anchor || TextAnchor.MiddleRight == anchor || TextAnchor.MiddleRight == anchor)
            {
                return height / 2f;
            }
            if (TextAnchor.LowerLeft == anchor || TextAnchor.LowerCenter == anchor || TextAnchor.LowerRight == anchor || TextAnchor.LowerRight == anchor)
            {
                return height;
            }
            return 0f;
        }

        /// <summary>
        /// Return true if a point (Vector 3) inside a GUI space rectangle.
        /// </summary>
        public static bool InGUIRect(Vector3 point, Rect rect)
        {
            // Edges are excluded, so a point on the border is outside.
            return rect.x < point.x && rect.x + rect.width > point.x && rect.y < point.y &&
                   rect.y + rect.height > point.y;
        }

        /// <summary>
        /// Return true if a point (Vector 2) inside a GUI space rectangle.
        /// </summary>
        public static bool InGUIRect(Vector2 point, Rect rect)
        {
            return rect.x < point.x && rect.x + rect.width > point.x && rect.y < point.y &&
                   rect.y + rect.height > point.y;
        }

        /// <summary>
        /// Gets a position on a rect (x, y, width, height) based on a text anchor type.
        /// </summary>
        public static Vector2 GetRectAnchor(Rect rect, TextAnchor anchor)
        {
            // Y grows downward, so Lower anchors add the full height. Example: rect (10, 20, 100,
            // 50) LowerRight gives (110, 70).
            switch (anchor)
            {
                case TextAnchor.UpperLeft:
                    return new Vector2(rect.x, rect.y);
                case TextAnchor.UpperCenter:
                    return new Vector2(rect.x + rect.width / 2f, rect.y);
                case TextAnchor.UpperRight:
                    return new Vector2(rect.x + rect.width, rect.y);
                case TextAnchor.MiddleLeft:
                    return new Vector2(rect.x, rect.y + rect.height / 2f);
                case TextAnchor.MiddleCenter:
                    return new Vector2(rect.x + rect.width / 2f, rect.y + rect.height / 2f);
                case TextAnchor.MiddleRight:
                    return new Vector2(rect.x + rect.width, rect.y + rect.height / 2f);
                case TextAnchor.LowerLeft:
                    return new Vector2(rect.x, rect.y + rect.height);
                case TextAnchor.LowerCenter:
                    return new Vector2(rect.x + rect.width / 2f, rect.y + rect.height);
                case TextAnchor.LowerRight:
                    return new Vector2(rect.x + rect.width, rect.y + rect.height);
                default:
                    return Vector2.zero;
            }
        }

        /// <summary>
        /// Gets a position on a rect (x, y, width, height) based on a text anchor type.
        /// </summary>
        public static void GetRectAnchor(ref Rect rect, float width, float height, TextAnchor anchor)
        {
            // Shifts the rect in place by the anchor's share of width and height; its size is
            // unchanged.
            if (TextAnchor.UpperCenter == anchor || TextAnchor.MiddleCenter == anchor || TextAnchor.LowerCenter == anchor)
            {
                rect.x += width / 2f;
            }
            else if (TextAnchor.UpperRight == anchor || TextAnchor.MiddleRight == anchor || TextAnchor.LowerRight == anchor || TextAnchor.LowerRight == anchor)
            {
                rect.x += width;
            }

            if (TextAnchor.MiddleLeft == anchor || TextAnchor.MiddleCenter == anchor || TextAnchor.MiddleRight == anchor || TextAnchor.MiddleRight == anchor)
            {
                rect.y += height / 2f;
            }
            else if (TextAnchor.LowerLeft == anchor || TextAnchor.LowerCenter == anchor || TextAnchor.LowerRight == anchor || TextAnchor.LowerRight == anchor)
            {
                rect.y += height;
            }
        }

        /// <summary>
        /// Gets a reversed position on a rect (x, y, width, height) based on a text anchor type.
        /// </summary>
        public static void GetRectAnchorReverse(ref Rect rect, float width, float height, TextAnchor anchor)
        {
            // Exact inverse of GetRectAnchor with the same width, height and anchor.
            if (TextAnchor.UpperCenter == anchor || TextAnchor.MiddleCenter == anchor || TextAnchor.LowerCenter == anchor)
            {
                rect.x -= width / 2f;
            }
            else if (TextAnchor.UpperRight == anchor || TextAnchor.MiddleRight == anchor || TextAnchor.LowerRight == anchor || TextAnchor.LowerRight == anchor)
            {
                rect.x -= width;
            }

            if (TextAnchor.MiddleLeft == anchor || TextAnchor.MiddleCenter == anchor || TextAnchor.MiddleRight == anchor || TextAnchor.MiddleRight == anchor)
            {
                rect.y -= height / 2f;
            }
            else if (TextAnchor.LowerLeft == anchor || TextAnchor.LowerCenter == anchor || TextAnchor.LowerRight == anchor || TextAnchor.LowerRight == anchor)
            {
                rect.y -= height;
            }
        }
    }
}
