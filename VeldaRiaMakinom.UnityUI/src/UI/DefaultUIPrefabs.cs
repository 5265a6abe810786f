/*
 * Holds the default prefabs that UI code can use to build buttons and input controls. Each field
 * is an AssetSource that the editor fills in, and the help text on each field names the component
 * that its prefab must carry. There is one field for each kind of control: plain buttons, tab
 * buttons, and bool, string, int, float and dropdown inputs.
 */
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class DefaultUIPrefabs : BaseData
    {
        /// <summary>
        /// The prefab needs a 'UI Button Input' component itself, whereas the input prefabs below
        /// accept any component derived from the named one.
        /// </summary>
        [EditorHelp("Button Prefab", "Select the prefab used to create buttons.\nRequires a 'UI Button Input' component on the prefab.", "")]
        public AssetSource<GameObject> buttonPrefab = new AssetSource<GameObject>();

        /// <summary>
        /// The tab variant requires a 'UI Tab Button' component instead of 'UI Button Input'.
        /// </summary>
        [EditorHelp("Tab Button Prefab", "Select the prefab used to create buttons.\nRequires a 'UI Tab Button' component on the prefab.", "")]
        public AssetSource<GameObject> tabButtonPrefab = new AssetSource<GameObject>();

        [EditorHelp("Bool Input Prefab", "Select the prefab used for bool inputs (e.g. toggles).\nRequires a component derived from 'UI Bool Input' component on the prefab.", "")]
        public AssetSource<GameObject> boolInputPrefab = new AssetSource<GameObject>();

        [EditorHelp("String Input Prefab", "Select the prefab used for text inputs (e.g. input fields).\nRequires a component derived from 'UI String Input' component on the prefab.", "")]
        public AssetSource<GameObject> stringInputPrefab = new AssetSource<GameObject>();

        [EditorHelp("Int Input Prefab", "Select the prefab used for int inputs (e.g. sliders).\nRequires a component derived from 'UI Int Input' component on the prefab.", "")]
        public AssetSource<GameObject> intInputPrefab = new AssetSource<GameObject>();

        [EditorHelp("Float Input Prefab", "Select the prefab used for float inputs (e.g. sliders).\nRequires a component derived from 'UI Float Input' component on the prefab.", "")]
        public AssetSource<GameObject> floatInputPrefab = new AssetSource<GameObject>();

        [EditorHelp("Dropdown Input Prefab", "Select the prefab used for dropdown inputs.\nRequires a component derived from 'UI Dropdown Input' component on the prefab.", "")]
        public AssetSource<GameObject> dropdownInputPrefab = new AssetSource<GameObject>();
    }
}
