/*
 * Resolves a child object below a given Transform or GameObject using a configurable search mode
 * (hierarchy path, name or tag) and a search string. UseChild gates every lookup. When the mode is
 * None or the string is empty, the single-result GetChild overloads return the parent unchanged
 * and GetAllChildren adds nothing. The object overload checks the runtime type and hands off to
 * the Transform or GameObject version. Upgrade turns data that stored only a string under a key
 * into the mode-plus-string form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Easily find child objects using varying methods.
    /// </summary>
    [Serializable]
    public class ChildObjectSettings : BaseData, ICustomVisualization
    {
        /// <summary>
        /// Chooses which TransformHelper lookup GetChild and GetAllChildren call. None turns child
        /// lookup off whatever childName holds.
        /// </summary>
        [EditorHide]
        [EditorHelp("Child Object Type", "Select how the child object will be searched:\n" +
            "- Path: A path in the object hierarchy, objects are separated by '/' (e.g. 'Path/to/Child').\n" +
            "- Name: The name of the child object.\n" +
            "- Tag: The tag of the child object.")]
        public ChildObjectType type = ChildObjectType.None;
        /// <summary>
        /// Read according to type: a '/'-separated path, an object name or a tag. An empty string
        /// also turns lookup off through UseChild.
        /// </summary>
        [EditorIndent]
        [EditorCondition("type", ChildObjectType.None)]
        [EditorElseCondition]
        [EditorEndCondition]
        [EditorHelp("Find Child", "Define the path to the child object ('Path' type) or the name/tag.\n" +
            "Leave empty if you don't want to use a child object.", "")]
        [EditorWidth(true)]
        public string childName = "";
        public ChildObjectSettings() { }
        public ChildObjectSettings(ChildObjectType type) { this.type = type; }
        /// <summary>
        /// Matches on both fields, so two equal settings resolve children the same way.
        /// </summary>
        public bool Equals(ChildObjectSettings check)
        {
            return type == check.type && childName == check.childName;
        }

        /// <summary>
        /// True only when a mode other than None and a non-empty string are both set. For example,
        /// type Name with childName "" is false, so GetChild returns the parent.
        /// </summary>
        public virtual bool UseChild { get { return (type != ChildObjectType.None && childName != ""); } }
        /// <summary>
        /// Falls back to the parent when the parent is null, when UseChild is false, or when type
        /// matches none of the three branches. Otherwise it returns whatever the TransformHelper
        /// lookup for the mode returns.
        /// </summary>
        public virtual Transform GetChild(Transform parent)
        {
            if (parent != null && UseChild)
            {
                if (ChildObjectType.Path == type) { return TransformHelper.GetChild(childName, parent); }
                else if (ChildObjectType.Name == type) { return TransformHelper.GetChildByName(childName, parent); }
                else if (ChildObjectType.Tag == type) { return TransformHelper.GetChildByTag(childName, parent); }
            }
            return parent;
        }
        /// <summary>
        /// Uses the same mode branches as the Transform overload and returns the found Transform's
        /// GameObject. The parent comes back unchanged when lookup is off.
        /// </summary>
        public virtual GameObject GetChild(GameObject parent)
        {
            if (parent != null && UseChild)
            {
                if (ChildObjectType.Path == type) { return TransformHelper.GetChild(childName, parent.transform).gameObject; }
                else if (ChildObjectType.Name == type) { return TransformHelper.GetChildByName(childName, parent.transform).gameObject; }
                else if (ChildObjectType.Tag == type) { return TransformHelper.GetChildByTag(childName, parent.transform).gameObject; }
            }
            return parent;
        }
        /// <summary>
        /// Checks the runtime type. Any other object, null included, is returned as passed in.
        /// </summary>
        public virtual object GetChild(object parent)
        {
            if (parent is Transform) { return GetChild((Transform)parent); }
            else if (parent is GameObject) { return GetChild((GameObject)parent); }
            return parent;
        }

        /// <summary>
        /// Builds a new list and fills it through the overload below.
        /// </summary>
        public virtual List<GameObject> GetAllChildren(GameObject parent)
        {
            List<GameObject> list = new List<GameObject>();
            GetAllChildren(parent, list);
            return list;
        }
        /// <summary>
        /// Appends to the caller's list without clearing it. Path mode adds one entry, the path
        /// target. Name and Tag modes let TransformHelper add every matching descendant.
        /// </summary>
        public virtual void GetAllChildren(GameObject parent, List<GameObject> list)
        {
            if (parent != null && UseChild)
            {
                if (ChildObjectType.Path == type) { list.Add(TransformHelper.GetChild(childName, parent.transform).gameObject); }
                else if (ChildObjectType.Name == type) { TransformHelper.GetAllChildrenByName(childName, parent, list); }
                else if (ChildObjectType.Tag == type) { TransformHelper.GetAllChildrenByTag(childName, parent, list); }
            }
        }
        /// <summary>
        /// Reads a plain string stored under key into childName and infers the mode. An empty
        /// string becomes None and any other string becomes Path, so 'A/B' is treated as a
        /// hierarchy path. When the key holds no string, both fields are left as they are.
        /// </summary>
        public void Upgrade(DataObject data, string key)
        {
            if (data.Contains<string>(key))
            {
                data.Get(key, ref childName);
                type = (childName == "") ? ChildObjectType.None : ChildObjectType.Path;
            }
        }
    }
}
