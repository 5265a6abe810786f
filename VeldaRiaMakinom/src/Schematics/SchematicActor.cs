/*
 * Editor configuration for one actor of a schematic: its name, portraits, scene object use and
 * actor type. The type string and the settings instance must describe the same type.
 * EditorAutoSetup rebuilds settings when the string changes, and CreateRuntime wraps this
 * configuration in a SchematicRuntimeActor for a running schematic.
 */
using System;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
    public class SchematicActor : BaseData, IFoldoutInfo
    {
        public SchematicActor()
        { }
        /// <summary>
        /// The type string is taken from the given instance so that the two stay matched.
        /// </summary>
        public SchematicActor(BaseActorType type)
        {
            settings = type;
            this.type = settings.GetType().ToString();
        }
        [EditorHelp("Name", "The name of the actor.", "")]
        [EditorWidth(true)]
        [EditorCondition("setName", (object)true)]
        [EditorEndCondition()]
        [EditorAutoInit()]
        [EditorLanguageExport("ActorName")]
        public LanguageData<TextContent> actorName;

        [EditorHelp("Actor Type", "Select the type of the actor:", "")]
        [EditorInfo(settingBaseType = typeof(BaseActorType), settingAutoSetup = "settings")]
        public string type = typeof(MachineObjectActorType).ToString();
        [EditorSeparator()]
        public BaseActorType settings = new MachineObjectActorType();

        [EditorHelp("Use Scene Object", "Use the content of a scene object for this actor, if available.\nIf the actor's object has a 'Scene Object' component, the name and portraits of the scene object will be used.", "")]
        [EditorSeparator()]
        [EditorTitleLabel("Name/Portrait Settings")]
        public bool useSceneObject = true;
        [EditorHelp("Set Name", "Set the name of this actor.\nIf enabled, this overrides the name of a used 'Scene Object' component.", "")]
        public bool setName = false;
        [EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", foldout = true, foldoutText = new string[] { "Portrait", "This portrait is available in dialogue nodes.", "" })]
        public PortraitWithType[] portrait = new PortraitWithType[0];

        /// <summary>
        /// Reacts only to the "settings" field, and only when settings no longer matches type.
        /// </summary>
        public override void EditorAutoSetup(string fieldName)
        {
            if ("settings" == fieldName)
            {
                if (!settings.IsType(type))
                {
                    // The current settings are saved first so that shared fields carry over to the
                    // new instance.
                    DataObject data = settings.GetData();
                    object action = ReflectionTypeHandler.Instance.CreateInstance(type, typeof(BaseActorType));
                    if (action is BaseActorType)
                    {
                        settings = (BaseActorType)action;
                        settings.SetData(data);
                    }
                    else
                    {
                        // When the type string can't be turned into a BaseActorType, this falls
                        // back to MachineObjectActorType and rewrites type to match it.
                        settings = new MachineObjectActorType();
                        settings.SetData(data);
                        type = settings.GetType().ToString();
                    }
                }
            }
        }
        /// <summary>
        /// The label comes from the actor type, for example "Machine Object" or "Player".
        /// </summary>
        public virtual string GetFoldoutInfo()
        {
            return settings.EditorName;
        }

        public SchematicRuntimeActor CreateRuntime()
        {
            return new SchematicRuntimeActor(this);
        }
    }
}
