/*
 * Adds a RectTransform to the navigation bar point and a content prefab to its setting, for use
 * with Unity UI.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class UnityUINavigationBarPoint : NavigationBarPoint
    {
        protected RectTransform rectTransform;
        /// <summary>
        /// The property is virtual, so subclasses can swap in another RectTransform source.
        /// </summary>
        public virtual RectTransform RectTransform { get { return rectTransform; } set { rectTransform = value; } }
    }

    public class UnityUINavigationBarPointSetting : NavigationBarPointSetting
    {
        [EditorHelp("Content Prefab", "Select the prefab used display this point.\nUse a 'HUD Content Provider' component on the prefab to be able to use the content information on other HUD components on the prefab.")]
        public GameObject prefab;

        public UnityUINavigationBarPointSetting()
        {

        }

        /// <summary>
        /// Passes the source settings on to the base constructor and does nothing else; the prefab
        /// keeps its default value.
        /// </summary>
        public UnityUINavigationBarPointSetting(BaseNavigationBarPoint settings) : base(settings)
        {

        }
    }
}
