/*
 * Shows one value as a row of icons. Each icon is a HUDValueBarComponent filled from 0 to 1. Icons
 * are taken first from placed scene objects, then instantiated from a prefab as the value range
 * needs. HUDIconBarContentComponentSettings holds the parent, prefab, value source, icon sizing
 * and placed icons, and BaseHUDIconBarContentComponent reads them. Start collects the placed
 * icons, UpdateContent scales the numbers into icon units and gives each icon its share, and
 * Register/Unregister hook the value's change handlers to MarkUpdateContent. The icons list is
 * kept between updates and only grows; surplus icons are deactivated, not removed.
 */
using System.Collections.Generic; // List
using UnityEngine; // Object
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
    /// <summary>
    /// A component that uses IHUDValueBarSettings.
    /// </summary>
    /// <typeparam name="T">IHUDValueBarSettings type.</typeparam>
    [System.Serializable]
    public class HUDIconBarContentComponentSettings<T> : BaseData where T : IHUDValueBarSettings, new()
    {
        /// <summary>
        /// CreateIcon puts instantiated icons under this parent; when it is null they go under this
        /// component's own transform.
        /// </summary>
        [EditorHelp("Icon Parent", "Select the game object that icon prefabs will be parented to.")]
        [EditorInfo(allowSceneObjects = true)]
        public RectTransform iconParent;

        /// <summary>
        /// CreateIcon destroys an instance again and yields null if no HUDValueBarComponent is
        /// found on it or its children.
        /// </summary>
        [EditorHelp("Icon Prefab", "Select the prefab used to create icons.\nRequires a 'HUD Value Bar' component on the prefab.")]
        public GameObject iconPrefab;

        /// <summary>
        /// Supplies value, displayed value, minimum and maximum through GetValues, and the change
        /// handlers used in Register.
        /// </summary>
        [EditorSeparator]
        public T values = new T();

        /// <summary>
        /// Holds fromZero, inPercent and iconValue, which UpdateContent uses to turn the value
        /// range into a number of icons.
        /// </summary>
        [EditorSeparator]
        public HUDIconBarSettings icons = new HUDIconBarSettings();

        [System.Serializable]
        public class PlacedIcon : BaseData
        {
            [EditorHelp("Placed Icon", "Define already placed icons ('HUD Value Bar' components). The game object of unused icons will be disabled.\nAny icon exceeding the placed icons will instantiate a new game object using the icon prefab, placing it on the defined icon parent.")]
            [EditorInfo(allowSceneObjects = true)]
            public HUDValueBarComponent icon;
        }

        /// <summary>
        /// Placed icons fill the first slots of the icons list in array order; entries without an
        /// icon are skipped, so later ones move up.
        /// </summary>
        [EditorArray("Add Placed Icon", "Adds a placed icon.\nDefine already placed icons ('HUD Value Bar' components). The game object of unused icons will be disabled.\nAny icon exceeding the placed icons will instantiate a new game object using the icon prefab, placing it on the defined icon parent.", "", "Remove", "Removes athe placed icon.", "", isMove = true, foldout = true, foldoutText = new string[3] { "Placed Icon", "Define already placed icons ('HUD Value Bar' components). The game object of unused icons will be disabled.\nAny icon exceeding the placed icons will instantiate a new game object using the icon prefab, placing it on the defined icon parent.", "" })]
        public PlacedIcon[] placedIcons = new PlacedIcon[0];
    }

    /// <summary>
    /// A content component. Uses a HUDIconBarComponent and components are put into settings.
    /// </summary>
    /// <typeparam name="T">IHUDValueBarSettings type.</typeparam>
    public abstract class BaseHUDIconBarContentComponent<T> : HUDContentComponent<HUDIconBarContentComponentSettings<T>> where T : IHUDValueBarSettings, new()
    {
        #region Fields

        /// <summary>
        /// The used icons.
        /// </summary>
        protected List<HUDValueBarComponent> icons;

        /// <summary>
        /// The registered variable handlers.
        /// </summary>
        protected List<VariableHandler> unregisterHandlers;

        #endregion Fields
        #region Start

        /// <summary>
        /// Start component.
        /// </summary>
        protected override void Start()
        {
            // Without a content provider there is nothing to read, so the component turns itself
            // off and base.Start is skipped.
            if (contentProvider != null)
            {
                InitList();
                base.Start();
            }
            else
            {
                enabled = false;
            }
        }

        /// <summary>
        /// Builds the icons list only once; later calls return at once, so UpdateContent can call
        /// it whether or not Start has run.
        /// </summary>
        protected virtual void InitList()
        {
            if (icons == null)
            {
                // create list for icons
                icons = new List<HUDValueBarComponent>();
                for (int i = 0; i < settings.placedIcons.Length; i++)
                {
                    if (settings.placedIcons[i].icon != null)
                    {
                        // Placed icons start hidden; UpdateContent activates only as many as the
                        // value range needs.
                        settings.placedIcons[i].icon.gameObject.SetActive(false);
                        icons.Add(settings.placedIcons[i].icon);
                    }
                }
            }
        }

        #endregion Start
        #region UpdateContent

        /// <summary>
        /// Update the content. Called when component is registered.
        /// </summary>
        public override void UpdateContent()
        {
            if (contentProvider == null)
            {
                if (gameObject.activeSelf)
                {
                    gameObject.SetActive(false);
                }
                return;
            }

            DataCall call = contentProvider.DataCall;
            float value = 0, displayedValue = 0, minValue = 0, maxValue = 0;
            // GetValues fills the four numbers; a false result hides this game object instead of
            // drawing icons.
            if (settings.values.GetValues(call, ref value, ref displayedValue, ref minValue, ref maxValue))
            {
                // The object is shown again only if the content provider's CheckRootActivate
                // allows it.
                if (!gameObject.activeSelf && contentProvider.CheckRootActivate(gameObject))
                {
                    gameObject.SetActive(true);
                }

                // check if from 0 and set min to 0
                if (settings.icons.fromZero)
                {
                    // With fromZero the bar counts from 0, so a value of 35 in a range of 20..100
                    // covers 35 units instead of 15.
                    minValue = 0;
                }

                // get max icon value
                // percent of max value
                float maxIconValue = settings.icons.inPercent ? ((maxValue - minValue) / 100 * settings.icons.iconValue.GetValue(call)) : settings.icons.iconValue.GetValue(call);
                // icon values need to be atleast 1
                if (maxIconValue < 1) { maxIconValue = 1; }
                // convert values by icon values
                value /= maxIconValue;
                displayedValue /= maxIconValue;
                minValue /= maxIconValue;
                maxValue /= maxIconValue;

                // calculate amount of needed icons
                maxIconValue = maxValue - minValue;

                // ensure icons
                InitList();
                // maxIconValue is now the number of icons needed. For example, range 0..100 with
                // an icon value of 10 gives 10 icons, and with inPercent and 20 gives 100 / 100 *
                // 20 = 20 units, so 5 icons. A fractional count such as 9.5 gets a tenth, partly
                // filled icon, since the loops compare i against the float.
                if (icons.Count < maxIconValue)
                {
                    // Prefabs without a value bar come back null and are not added, so the list
                    // can stay shorter than needed; the loop still makes only one attempt per
                    // missing slot.
                    for (int i = icons.Count; i < maxIconValue; i++)
                    {
                        HUDValueBarComponent icon = CreateIcon();
                        if (icon != null)
                        {
                            icons.Add(icon);
                        }
                    }
                }

                for (int i = 0; i < icons.Count; i++)
                {
                    // An entry is null when its icon object was destroyed; it is recreated from
                    // the prefab in the same slot.
                    if (icons[i] == null)
                    {
                        icons[i] = CreateIcon();
                    }
                    if (icons[i] != null)
                    {
                        // Icons at or beyond the needed count are kept but deactivated, so a
                        // later, larger range reuses them.
                        if (i < maxIconValue)
                        {
                            icons[i].gameObject.SetActive(true);
                            // calculate percentage for icon
                            float percent = value - minValue - i;
                            // Each icon shows only its own share: icon i gets value minus minimum
                            // minus i, clamped to 0..1, e.g. 3.5 gives icons 0-2 full, icon 3 half,
                            // the rest empty.
                            ValueHelper.Limit(ref percent, 0f, 1f);
                            // The displayed value is split across the icons the same way, so a
                            // displayed value that lags behind also moves icon by icon.
                            float show = displayedValue - minValue - i;
                            ValueHelper.Limit(ref show, 0f, 1f);
                            // Each icon works in its own 0..1 range and receives its clamped share
                            // as both value and displayed value.
                            icons[i].UpdateContent(call, percent, show, 0f, 1f);
                        }
                        else
                        {
                            icons[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
            else if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        protected virtual HUDValueBarComponent CreateIcon()
        {
            GameObject go = UnityWrapper.Instantiate(settings.iconPrefab, settings.iconParent != null ? settings.iconParent : transform);
            HUDValueBarComponent icon = go.GetComponentInChildren<HUDValueBarComponent>();
            if (icon == null)
            {
                // destroy
                Object.Destroy(go);
            }
            return icon;
        }

        /// <summary>
        /// Tells each icon its source changed, so the next value it gets is taken as a fresh start
        /// rather than continued from the old source.
        /// </summary>
        protected virtual void UpdateSources()
        {
            if (icons != null)
            {
                for (int i = 0; i < icons.Count; i++)
                {
                    if (icons[i] != null) { icons[i].SourceChanged(); }
                }
            }
        }

        #endregion UpdateContent

        #region Register

        /// <summary>
        /// Register the content component.
        /// </summary>
        public override void Register()
        {
            // unregisterHandlers is passed by ref so the value settings can store the handlers
            // they register, for Unregister to remove.
            if (!isRegistered)
            {
                // add handlers
                settings.values.Register(contentProvider.DataCall, MarkUpdateContent, ref unregisterHandlers);
                base.Register();
            }
        }

        /// <summary>
        /// Unregister the content component.
        /// </summary>
        public override void Unregister()
        {
            if (isRegistered)
            {
                // remove handlers
                settings.values.Unregister(contentProvider.DataCall, MarkUpdateContent, ref unregisterHandlers);
                if (unregisterHandlers != null)
                {
                    // The handler list goes back to the pool and the field is cleared, so the next
                    // Register starts from null instead of the pooled list.
                    Maki.Pooling.VariableHandlerLists.Add(unregisterHandlers);
                    unregisterHandlers = null;
                }

                // for new value search
                UpdateSources();
                base.Unregister();
            }
        }

        #endregion Register
    }
}
