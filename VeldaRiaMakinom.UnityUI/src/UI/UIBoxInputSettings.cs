/*
 * Configures a UI box that shows inputs: optional Ok and Cancel buttons, the parent and scroll
 * area for inputs, and a prefab for each input type. It also holds selection and scrolling
 * settings, header content and a list of input components already placed in the scene. IsPlaced
 * and AddPlacedInput keep that list. AddPlacedInput checks IsPlaced first, so an input added
 * through it appears in the list only once.
 */
using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.UI
{
    /// <summary>
    /// Serializable so Unity can store these settings inside the object that holds them. The editor
    /// attributes on each field decide how it is drawn and when it is shown.
    /// </summary>
    [System.Serializable]
    public class UIBoxInputSettings : BaseData
    {
        // Ok Button
        [EditorHelp("Ok Button", "Select the 'UI Button' component of the 'Ok' button.\n" +
            "Leave empty if no 'Ok' button is used.")]
        [EditorInfo(allowSceneObjects = true)]
        public UIButton okButtonComponent;

        // Cancel Button
        [EditorHelp("Cancel Button", "Select the 'UI Button' component of the 'Cancel' button.\n" +
            "Leave empty if no 'Cancel' button is used.")]
        [EditorInfo(allowSceneObjects = true)]
        public UIButton cancelButtonComponent;

        // Input Parent
        [EditorHelp("Input Parent", "Select the game object that input prefabs will be parented to."), EditorSeparator]
        [EditorInfo(allowSceneObjects = true)]
        public RectTransform inputParent;

        // Scroll Rect
        [EditorHelp("Scroll Rect", "Optionally select the 'Scroll Rect' component in case the inputs are viewed within a scrolling area.\n" +
            "This is used to scroll to a selected input.")]
        [EditorInfo(allowSceneObjects = true)]
        public ScrollRect scrollRect;


        // Button Prefab
        [EditorHelp("Button Prefab", "Select the prefab used to create buttons.\n" +
            "Requires a 'UI Button Input' component on the prefab.\n" +
            "If none is selected, the prefab defined in the 'UI System' settings will be used."), EditorSeparator]
        [EditorTitleLabel("Input Prefab Settings")]
        public GameObject buttonPrefab;

        // Bool Input Prefab
        [EditorHelp("Bool Input Prefab", "Select the prefab used for bool inputs (e.g. toggles).\n" +
            "Requires a component derived from 'UI Bool Input' component on the prefab.\n" +
            "If none is selected, the prefab defined in the 'UI System' settings will be used.")]
        public GameObject boolInputPrefab;

        // Text Input Prefab
        [EditorHelp("String Input Prefab", "Select the prefab used for text inputs (e.g. input fields).\n" +
            "Requires a component derived from 'UI String Input' component on the prefab.\n" +
            "If none is selected, the prefab defined in the 'UI System' settings will be used.")]
        public GameObject stringInputPrefab;

        // Int Input Prefab
        [EditorHelp("Int Input Prefab", "Select the prefab used for int inputs (e.g. sliders).\n" +
            "Requires a component derived from 'UI Int Input' component on the prefab.\n" +
            "If none is selected, the prefab defined in the 'UI System' settings will be used.")]
        public GameObject intInputPrefab;

        // Float Input Prefab
        [EditorHelp("Float Input Prefab", "Select the prefab used for float inputs (e.g. sliders).\n" +
            "Requires a component derived from 'UI Float Input' component on the prefab.\n" +
            "If none is selected, the prefab defined in the 'UI System' settings will be used.")]
        public GameObject floatInputPrefab;

        // Dropdown Input Prefab
        [EditorHelp("Dropdown Input Prefab", "Select the prefab used for dropdown inputs.\n" +
            "Requires a component derived from 'UI Dropdown Input' component on the prefab.\n" +
            "If none is selected, the prefab defined in the 'UI System' settings will be used.")]
        public GameObject dropdownInputPrefab;


        // Selection Cursor
        [EditorHelp("Selection Cursor", "Optionally select an 'UI Selection Cursor' component to be displayed at the currently selected input."), EditorSeparator]
        [EditorTitleLabel("Selection Settings"), EditorInfo(allowSceneObjects = true)]
        public UISelectionCursorComponent selectionCursor;

        // Scroll To Center
        [EditorHelp("Scroll To Center", "Scrolling to a selected input will try to center the view on it."), EditorIndent]
        [EditorCondition("scrollRect", null), EditorElseCondition]
        public bool scrollToCenter = false;

        // Scroll Padding
        [EditorHelp("Scroll Padding", "The padding at the borders of this scroll rect when scrolling to a selected input - left (x), top (y), right (z) and bottom (w)."), EditorIndent]
        [EditorCondition("scrollToCenter", false), EditorEndCondition(2)]
        public Vector4 scrollPadding = new Vector4(0, 0, 0, 0);

        // Horizontal Input Change
        [EditorHelp("Horizontal Input Change", "Define how horizontal keys will change the input selection.")]
        [EditorLabel("Set both horizontal and vertical input change to 0 to use direction based input selection.")]
        public int horizontalInputChange = 0;

        // Vertical Input Change
        [EditorHelp("Vertical Input Change", "Define how vertical keys will change the input selection.")]
        public int verticalInputChange = 1;


        // Header Content
        [EditorFoldout("Header Content", "Select the 'UI Content' components that handle header content.\nLeave empty if no header is used.", "")]
        [EditorEndFoldout]
        public UIContentSetting headerContent = new UIContentSetting();


        // Add Placed Input
        [EditorArray("Add Placed Input", "Adds a placed input.\n" +
            "Define already placed input components (e.g. 'UI Button Input') - they'll be used as the inputs buttons that are added to the UI box.\n" +
            "The type of the placed input must match the input added to the UI box, e.g. a button/choice must be a 'UI Button Input' component. " +
            "Any input exceeding the placed inputs will instantiate a new input using the input's prefab, placing it on the input parent.", "", "Remove", "Removes this placed input", "",
            isMove = true, foldout = true, foldoutText = new string[] { "Placed Input", "Define already placed input components (e.g. 'UI Button Input') - they'll be used as the inputs buttons that are added to the UI box.\n" +
                "The type of the placed input must match the input added to the UI box, e.g. a button/choice must be a 'UI Button Input' component. " +
                "Any input exceeding the placed inputs will instantiate a new input using the input's prefab, placing it on the input parent.", "" })]
        public PlacedInput[] placedInputs = new PlacedInput[0];


        // Is Placed
        public virtual bool IsPlaced(UIInputComponent input)
        {
            // A linear scan comparing each entry's input with ==, so the cost grows with the list
            // length. An empty list returns false.
            for(int i = 0; i < placedInputs.Length; i++)
            {
                // A null argument matches any entry whose input is unset, so IsPlaced(null) is
                // true when such an entry exists.
                if(placedInputs[i].input == input)
                {
                    return true;
                }
            }
            return false;
        }

        // Add Placed Input
        public virtual void AddPlacedInput(UIInputComponent input)
        {
            // The IsPlaced check stops AddPlacedInput from adding the same component twice.
            // Entries set in the editor are not checked against each other.
            if (!IsPlaced(input))
            {
                // placedInputs is passed by ref so the field can be reassigned to the array that
                // holds the new entry.
                ArrayHelper.Add(ref placedInputs, new PlacedInput(input));
            }
        }

        /// <summary>
        /// Wraps one input component per element of the placedInputs array. Its field carries the
        /// editor help and allows scene objects to be picked.
        /// </summary>
        public class PlacedInput : BaseData
        {
            // Input
            [EditorHelp("Placed Input", "Select an already placed input component (e.g. 'UI Button Input') - it'll be used as the inputs that are added to the UI box.\n" +
                "The type of the placed input must match the input added to the UI box, e.g. a button/choice must be a 'UI Button Input' component. " +
                "Any input exceeding the placed inputs will instantiate a new input using the input's prefab, placing it on the input parent.")]
            [EditorInfo(allowSceneObjects = true)]
            public UIInputComponent input;

            /// <summary>
            /// Leaves input null, and an entry made this way matches IsPlaced(null).
            /// </summary>
            public PlacedInput() { }

            /// <summary>
            /// Used by AddPlacedInput to wrap the component being added.
            /// </summary>
            public PlacedInput(UIInputComponent input)
            {
                this.input = input;
            }
        }
    }
}
