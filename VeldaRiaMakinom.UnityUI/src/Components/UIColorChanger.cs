using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// This component will set the attached graphics renderer colors if they're in children.
    /// </summary>
    [AddComponentMenu("Makinom/UI/UI Color Changer")]
    public class UIColorChanger : MonoBehaviour
    {
        /// <summary>
        /// Color changer to this UI canvas renderer(s) (and child objects if enabled, see 'in children' below).
        /// </summary>
        [Tooltip("Use the 'Canvas Renderer' components of child objects for color changes.\nIf disabled, only uses this game object's renderer.")]
        public bool inChildren = true;
        //Stored components.
        protected UIBoxComponent box;

        //Stored variables.
        protected Color color = Color.white;
        protected Color highlightColor = Color.white;
        protected Color finalColor = Color.white;
        protected bool firstUpdate = true;
        //Stored variables: Children
        protected List<CanvasRenderer> canvasRenderer = new List<CanvasRenderer>();
        protected List<bool> doFlash = new List<bool>();
        protected List<bool> doFade = new List<bool>();

        


        //Disable
        protected virtual void OnDisable()
        {
            // A disabled element drops its highlight so it does not come back still highlighted.
            highlightColor = Color.white;
            firstUpdate = true;
        }
        /// <summary>
        /// Sets the linked UI box.
        /// </summary>
        public virtual void SetBox(UIBoxComponent box)
        {
            this.box = box;
        }

        /// <summary>
        /// Update the stored graphics renderers.
        /// </summary>
        public virtual void UpdateRenderers()
        {
            canvasRenderer.Clear();
            doFlash.Clear();
            doFade.Clear();

            if (inChildren)
            {
                CanvasRenderer rend = gameObject.GetComponent<CanvasRenderer>(); //Own canvas renderer
                if (rend != null)
                {
                    canvasRenderer.Add(rend);
                }

                for (int i = 0; i < transform.childCount; i++)  //Add canvas renderer in children game objects
                {
                    FindChildRenderers(transform.GetChild(i));
                }
            }
            else  //Just use the own canvas renderer
            {
                CanvasRenderer rend = gameObject.GetComponent<CanvasRenderer>();
                if (rend != null)
                {
                    canvasRenderer.Add(rend);
                }
            }

            // The flags are built parallel to the renderer list, so both lists must always be
            // cleared and refilled together.
            for(int i = 0; i < canvasRenderer.Count; i++)
            {
                doFlash.Add(canvasRenderer[i].GetComponent<NoFlashComponent>() == null);
                doFade.Add(canvasRenderer[i].GetComponent<NoFadeComponent>() == null);
            }

            // Forces the next UpdateColors call to apply even when the color did not change.
            firstUpdate = true;
        }
        /// <summary>
        /// Sets the highlight color of these elements.
        /// </summary>
        public virtual void SetHighlightColor(Color highlightColor)
        {
            this.highlightColor = highlightColor;
            firstUpdate = true;
            UpdateColors(color, false);
        }
        /// <summary>
        /// Changes the color of the UI elements.
        /// </summary>
        /// <param name="color">The new color.</param>
        /// <param name="isFlash">Is this a flash of the box?</param>
        public virtual void UpdateColors(Color color, bool isFlash = false)
        {
            // Skips work when inactive or when the color is unchanged; firstUpdate forces one
            // write after renderers or highlight change even for the same color.
            if (isActiveAndEnabled && (firstUpdate || this.color != color))
            {
                firstUpdate = false;
                this.color = color;
                // The highlight multiplies per channel, e.g. a color with alpha 0.5 times a
                // highlight with alpha 0.8 gives alpha 0.4.
                finalColor = this.color * highlightColor;

                // Flashes skip renderers marked NoFlash and fades skip those marked NoFade; each
                // call applies only one of the two lists.
                if (isFlash)
                {
                    for (int i = 0; i < canvasRenderer.Count; i++)
                    {
                        if (doFlash[i] && canvasRenderer[i] != null)
                        {
                            canvasRenderer[i].SetColor(finalColor);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < canvasRenderer.Count; i++)
                    {
                        if (doFade[i] && canvasRenderer[i] != null)
                        {
                            canvasRenderer[i].SetColor(finalColor);
                        }
                    }
                }
            }
        }



        //Find children graphics recursively
        protected virtual void FindChildRenderers(Transform transform)
        {
            // A child with its own color changer and its whole subtree are left to that changer,
            // so no renderer is colored by two changers.
            if (transform.GetComponent<UIColorChanger>() == null) //Make sure color changer components are not affected
            {
                CanvasRenderer rend = transform.GetComponent<CanvasRenderer>();
                if (rend != null)
                {
                    canvasRenderer.Add(rend);
                }

                for (int i = 0; i < transform.childCount; i++)
                {
                    FindChildRenderers(transform.GetChild(i));
                }
            }
        }
    }
}
