/*
 * Base for page indicators tied to a UIContentComponent: Awake subscribes the subclass's
 * ContentUpdated to the provider's Changed event and OnDestroy unsubscribes, so the indicator
 * refreshes whenever the provider sets content or changes page. CheckEmpty lets subclasses hide
 * the indicator when the provider has one page or fewer.
 */
using VeldaRia.Makinom.UI;
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// Base component for displaying page count information, supported by the UIContentComponent class.
    /// </summary>
    public abstract class UIPageInfoComponent : MonoBehaviour
    {
        [Tooltip("Disable this game object if no page is used by the page content.")]
        public bool disableIfEmpty = false;
        [Tooltip("The 'UI Content' component which's page information should be displayed.")]
        public UIContentComponent pageProvider;

        public abstract void ContentUpdated();

        protected virtual void Reset()
        {
            if (pageProvider == null)
            {
                // Reset searches parents, since an indicator usually sits inside the content it
                // describes.
                pageProvider = GetComponentInParent<UIContentComponent>();
            }
        }

        protected virtual void Awake()
        {
            // The subscription is made only here, so pageProvider must be assigned before Awake
            // for updates to arrive.
            if(pageProvider != null)
            {
                pageProvider.Changed += ContentUpdated;
            }
        }

        protected virtual void OnDestroy()
        {
            if (pageProvider != null)
            {
                pageProvider.Changed -= ContentUpdated;
            }
        }

        public virtual void CheckEmpty()
        {
            // Without a provider the count is treated as a single page.
            var pageCount = pageProvider != null ? pageProvider.PageCount : 1;
            // Only acts with disableIfEmpty and when the state disagrees, e.g. an active indicator
            // with 1 page is hidden and an inactive one with 3 pages is shown.
            if (disableIfEmpty && gameObject.activeSelf == pageCount <= 1)
            {
                gameObject.SetActive(pageCount > 1);
            }
        }
    }
}
