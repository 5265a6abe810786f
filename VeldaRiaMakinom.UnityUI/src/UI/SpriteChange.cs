/*
 * Describes an optional sprite swap and color change for a UI Image. Change applies it directly
 * and blends the color toward a partner change when both set a color. BackupChange applies only
 * the parts that another SpriteChange leaves unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
    [System.Serializable]
    public class SpriteChange : BaseData
    {
        // Sprite
        [EditorHelp("Sprite", "Select the sprite that will be used.", ""), EditorCondition("changeSprite", true), EditorEndCondition, EditorAutoInit]
        public Sprite sprite;

        // Change Sprite
        [EditorHelp("Change Sprite", "Change the sprite.", "")]
        public bool changeSprite = false;

        // Change Color
        [EditorHelp("Change Color", "Change the color.", ""), EditorSeparator]
        public bool changeColor = false;

        // Color
        [EditorHelp("Color", "Select the color that will be used.", ""), EditorCondition("changeColor", true), EditorEndCondition]
        public Color color = Color.white;


        // Change
        public virtual void Change(Image image, SpriteChange interpolate, float interpolationValue = 1f)
        {
            // A null image makes the call do nothing.
            if (image != null)
            {
                if (changeSprite)
                {
                    // Sets overrideSprite, which the Image shows in place of its assigned sprite,
                    // so the assigned sprite itself stays as it was.
                    image.overrideSprite = sprite;
                }
                if (changeColor)
                {
                    // Blends only when the partner also changes color. Color.Lerp clamps the
                    // factor to 0-1, so the default of 1 gives this color and 0 gives the
                    // partner's.
                    if (interpolate != null && interpolate.changeColor)
                    {
                        image.color = Color.Lerp(interpolate.color, color, interpolationValue);
                    }
                    else
                    {
                        image.color = color;
                    }
                }
            }
        }

        public virtual void BackupChange(SpriteChange other, Image image, SpriteChange interpolate, float interpolationValue = 1f)
        {
            if (image != null)
            {
                // other is read whenever image is non-null. Each part is set here only if other
                // does not change it, so this change fills in behind other.
                if (!other.changeSprite && changeSprite)
                {
                    image.overrideSprite = sprite;
                }
                if (!other.changeColor && changeColor)
                {
                    if (interpolate != null && interpolate.changeColor)
                    {
                        image.color = Color.Lerp(interpolate.color, color, interpolationValue);
                    }
                    else
                    {
                        image.color = color;
                    }
                }
            }
        }
    }
}
