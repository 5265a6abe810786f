using VeldaRia.Makinom.UI;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{

    
    /// <summary>
    /// This component will handle user interface element being faded in and out.
    /// </summary>
    [AddComponentMenu("Makinom/UI/UI Color Fadeable")]
    public class UIColorFadeable : MonoBehaviour, IColorFadeable
    {
        //Properties
        protected List<UIColorChanger> colorChangers;
        protected Color color = Color.white;
        protected Color tintColor = Color.white;
        protected CanvasGroup canvasGroup;
        protected bool updateColorChangers = true;




        /// <summary>
        /// The current color of the fadeable.
        /// </summary>
        public virtual Color Color
        {
            get
            {
                return color;
            }
            set
            {
                // Setting the same value does no work; any change repaints immediately.
                if (color != value)
                {
                    color = value;

                    UpdateColors();
                }
            }
        }
        /// <summary>
        /// Additional tint color of this fadeable.
        /// </summary>
        public virtual Color TintColor
        {
            get
            {
                return tintColor;
            }
            set
            {
                if (tintColor != value)
                {
                    tintColor = value;

                    UpdateColors();
                }
            }
        }



        //Awake
        protected virtual void Awake()
        {
            colorChangers = new List<UIColorChanger>(); ;
            canvasGroup = GetComponent<CanvasGroup>();
        }



        /// <summary>
        /// Updates the color changers that this fadeable is using.
        /// Call this method when this fadeable obtained new children that need their colors changed.
        /// </summary>
        public virtual void UpdateColorChangers()
        {
            updateColorChangers = true;
        }
        /// <summary>
        /// Updates the colors.
        /// </summary>
        public virtual void UpdateColors()
        {
            if (updateColorChangers)
            {
                // Includes inactive children and this object itself, and reuses the same list.
                gameObject.GetComponentsInChildren(true, colorChangers);

                for (int i = 0; i < colorChangers.Count; i++)
                {
                    colorChangers[i].UpdateRenderers();
                }

                updateColorChangers = false;
            }

            if (colorChangers != null && colorChangers.Count > 0)
            {
                // With a canvas group, alpha goes to the group and renderers get full alpha, so
                // nested elements are not faded twice.
                Color final = color * tintColor;
                if (canvasGroup != null)
                {
                    canvasGroup.alpha = final.a;
                    final.a = 1;
                }

                for (int i = 0; i < colorChangers.Count; i++)
                {
                    if (colorChangers[i] != null)
                    {
                        colorChangers[i].UpdateColors(final, false);
                    }
                    else
                    {
                        // A destroyed changer marks the list for a rebuild on the next update.
                        updateColorChangers = true;
                    }
                }
            }
            else
            {
                if (canvasGroup != null)
                {
                    // Without color changers the canvas group still fades, using the combined
                    // alpha.
                    canvasGroup.alpha = color.a * tintColor.a;
                }
            }
        }
    }
}
