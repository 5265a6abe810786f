using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using UnityEngine;
using UnityEngine.UI;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// The UI box's tab settings, holding all settings that apply to a tab.
    /// </summary>
    public class UIBoxTabSettings : BaseData
    {
        #region Subclasses

        /// <summary>
        /// A placed tab, holding a reference to a <see cref="UITabButton"/> that can be used already placed and rendered, without instantiation.
        /// </summary>
        public class PlacedTab : BaseData
        {
            #region Properties

            /// <summary>
            /// The tab button already placed.
            /// </summary>
            [EditorInfo(allowSceneObjects = true)]
            [EditorHelp("Placed Tab Button", "Select an already placed 'UI Tab Button' component - it'll be used as the tab buttons that are added to the UI box.\nAny tab exceeding the placed buttons will instantiate a new tab button using the tab button prefab, placing it on the tab button parent.")]
            public UITabButton button;

            #endregion
            #region Constructor

            /// <summary>
            /// Empty constructor for construction in editor.
            /// </summary>
            public PlacedTab()
            {

            }

            /// <summary>
            /// Constructor taking a tab <see cref="UITabButton"/>.
            /// </summary>
            /// <param name="button">The placed tab button.</param>
            public PlacedTab(UITabButton button)
            {
                this.button = button;
            }

            #endregion
        }

        #endregion
        #region Properties

        /// <summary>
        /// The parent transform of the tab buttons.
        /// </summary>
        [EditorInfo(allowSceneObjects = true)]
        [EditorHelp("Tab Parent", "Select the game object that tab button prefabs will be parented to.")]
        public RectTransform tabParent;

        /// <summary>
        /// The tab button's scroll rect.
        /// </summary>
        [EditorInfo(allowSceneObjects = true)]
        [EditorHelp("Scroll Rect", "Optionally select the 'Scroll Rect' component in case the tab buttons are viewed within a scrolling area.\nThis is used to scroll to a selected tab.")]
        public ScrollRect scrollRect;

        /// <summary>
        /// The tab button to change to the previous tab.
        /// </summary>
        [EditorInfo(allowSceneObjects = true)]
        [EditorHelp("Previous Tab Button", "Optionally select the 'UI Tab Button' component used to change to the previous tab.")]
        public UITabButton previousTabButton;

        /// <summary>
        /// The tab button to change to the next tab.
        /// </summary>
        [EditorInfo(allowSceneObjects = true)]
        [EditorHelp("Next Tab Button", "Optionally select the 'UI Tab Button' component used to change to the next tab.")]
        public UITabButton nextTabButton;

        /// <summary>
        /// The tab button prefab.
        /// </summary>
        [EditorHelp("Button Prefab", "Select the prefab used to create tab buttons.\nRequires a 'UI Tab Button' component on the prefab.")]
        public GameObject buttonPrefab;

        /// <summary>
        /// The tab's selection cursor.
        /// </summary>
        [EditorSeparator]
        [EditorTitleLabel("Selection Settings")]
        [EditorInfo(allowSceneObjects = true)]
        [EditorHelp("Selection Cursor", "Optionally select an 'UI Selection Cursor' component to be displayed at the currently selected tab button.")]
        public UISelectionCursorComponent selectionCursor;

        /// <summary>
        /// Flag to indicate whether to center the currently selected tab button. Needs 'ScrollRect' set to have an effect.
        /// </summary>
        [EditorIndent]
        [EditorCondition("scrollRect", null)]
        [EditorElseCondition]
        [EditorHelp("Scroll To Center", "Scrolling to a selected tab will try to center the view on it.")]
        public bool scrollToCenter = false;

        /// <summary>
        /// Padding for the scroll to the currently selected tab button.
        /// </summary>
        [EditorIndent]
        [EditorCondition("scrollToCenter", false)]
        [EditorEndCondition(2)]
        [EditorHelp("Scroll Padding", "The padding at the borders of this scroll rect when scrolling to a selected tab - left (x), top (y), right (z) and bottom (w).")]
        public Vector4 scrollPadding = new Vector4(0, 0, 0, 0);

        /// <summary>
        /// Tab buttons that have already been placed and rendered.
        /// </summary>
        [EditorSeparator]
        [EditorArray("Add Placed Tab", "Adds a placed tab button.\nDefine already placed 'UI Tab Button' components - they'll be used as the first tab buttons that are added to the UI box.\nAny tab exceeding the placed buttons will instantiate a new tab button using the tab button prefab, placing it on the tab button parent.", "", "Remove", "Removes this placed tab button", "", isMove = true, foldout = true, foldoutText = new string[] { "Placed Tab", "Define already placed 'UI Tab Button' components - they'll be used as the first tab buttons that are added to the UI box.\nAny tab exceeding the placed buttons will instantiate a new tab button using the tab button prefab, placing it on the tab button parent.", "" })]
        public PlacedTab[] placedTabs = new PlacedTab[0];

        #endregion
        #region Methods

        /// <summary>
        /// Checks whether the <see cref="UITabButton"/> is part of the placed tabs array.
        /// </summary>
        /// <param name="button">The tab button to check for.</param>
        /// <returns>True if the button is part of the array, false if not.</returns>
        public virtual bool IsPlaced(UITabButton button)
        {
            // An empty array returns false at once. Every entry must be non-null, because its
            // button is read without a null check.
            for (int i = 0; i < placedTabs.Length; i++)
            {
                // Matches by the button type's equality operator. A null argument matches an entry
                // whose button was never assigned.
                if (placedTabs[i].button == button) return true;
            }
            // Also reached when nothing is placed, which is the default state.
            return false;
        }

        /// <summary>
        /// Adds a placed tab to the tabs array.
        /// </summary>
        /// <param name="button">The tab button to add.</param>
        public virtual void AddPlacedTab(UITabButton button)
        {
            // Duplicates are skipped, so a button appears at most once. New entries go at the end,
            // and the order matters: placed buttons are used as the first tabs in array order, and
            // any further tab is instantiated from the prefab.
            if(!IsPlaced(button)) ArrayHelper.Add(ref placedTabs, new PlacedTab(button));
        }

        #endregion
    }
}
