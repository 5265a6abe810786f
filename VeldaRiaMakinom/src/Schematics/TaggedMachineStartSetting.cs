/*
 * Configures a machine started by tag: it keeps a list of start tags, AddComponent attaches a
 * TaggedMachineComponent with this instance as its start setting, and the CheckTags overloads test
 * requested tags against that list.
 */
using UnityEngine;

using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics
{
    [EditorSettingInfo("Tagged", "Starts using the 'Start Tagged Machine' node.")]
    public class TaggedMachineStartSetting : BaseMachineStartSetting
    {
        #region --- VARIABLES ---

        [EditorHelp("Starting Tag", "Define the tag that can start this machine.")]
        [EditorArray("Add Starting Tag", "Adds a tag that can start this machine.", "", "Remove", "Removes this tag.", "",
        isHorizontal = true)]
        [EditorLabel("Start tags can be used to start this machine in schematics.\nUse the 'Start Tagged Machine' node to start machines with defined tags on a game object.")]
        public string[] startTag = new string[0];

        #endregion

        #region --- COMPONENT ---

        public override BaseMachineComponent AddComponent(GameObject gameObject)
        {
            var component = gameObject.AddComponent<TaggedMachineComponent>();
            component.settings.startSetting = this;
            return component;
        }

        #endregion

        #region --- TAG ---

        /// <summary>
        /// Linear scan using string ==, which compares ordinally, so "Door" does not match "door";
        /// an empty startTag array matches nothing.
        /// </summary>
        public bool ContainsTag(string tag)
        {
            for (var i = 0; i < startTag.Length; i++)
            {
                if (startTag[i] == tag)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An empty tags array returns false under either rule, and tags must not be null. With All
        /// every requested tag must be in startTag, with One a single one suffices. For startTag
        /// {"door", "npc"} and tags {"door", "chest"}, One returns true at "door" while All returns
        /// false at "chest".
        /// </summary>
        public bool CheckTags(string[] tags, Needed needed)
        {
            if (tags.Length > 0)
            {
                for (var i = 0; i < tags.Length; i++)
                {
                    if (ContainsTag(tags[i]))
                    {
                        if (Needed.One == needed)
                        {
                            return true;
                        }
                    }
                    else if (needed == Needed.All)
                    {
                        return false;
                    }
                }
                if (needed == Needed.All)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same logic for a List; an empty list also returns false.
        /// </summary>
        public bool CheckTags(System.Collections.Generic.List<string> tags, Needed needed)
        {
            if (tags.Count > 0)
            {
                for (var i = 0; i < tags.Count; i++)
                {
                    if (ContainsTag(tags[i]))
                    {
                        if (Needed.One == needed)
                        {
                            return true;
                        }
                    }
                    else if (needed == Needed.All)
                    {
                        return false;
                    }
                }
                if (needed == Needed.All)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
