/*
 * Holds the editor settings for a scene change and turns them into a SceneTargetInstance. Create
 * reads the scene name, or the active scene's name when reloading, and then only the values that
 * the chosen position type needs, resolving each one through the given IDataCall. For
 * ScenePosition it instead asks the game's scene handler for the stored position of that scene.
 * NeedsCall tells callers whether resolving depends on call data, and ToString builds a short
 * label from the same settings.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VeldaRia.Makinom
{
    public class SceneTarget<T> : BaseData where T : IObjectSelection, new()
    {
        [EditorSeparator]
        [EditorTitleLabel("Spawn Position")]
        [EditorCondition("positionType", SceneTargetType.Position)]
        [EditorAutoInit]
        public Vector3Value<T> position;

        [EditorSeparator]
        [EditorTitleLabel("Spawn Rotation")]
        [EditorAutoInit]
        public Vector3Value<T> rotation;

        [EditorHelp(
            "Reload Scene",
            "Reloads the current scene.",
            ""
        )]
        public bool reloadScene = false;

        [EditorHelp(
            "Target Scene",
            "The name of the scene the player will be teleported to.\n" +
            "The name of the scene must match the filename of the scene (without extension).",
            ""
        )]
        [EditorCondition("reloadScene", false)]
        [EditorEndCondition]
        [EditorAutoInit]
        public StringValue<T> sceneName = new StringValue<T>();

        [EditorHelp(
            "Position Type",
            "Select how the position will be selected:\n" +
            "- None: The player will not be spawned.\n" +
            "- Spawn ID: Set the ID of the spawn point the player will be spawned at.\n" +
            "- Position: The player will be spawned at a defined position.\n" +
            "- Scene Position: The stored scene position of the scene (set via 'Set Scene Position' schematic node).",
            ""
        )]
        [EditorSeparator]
        public SceneTargetType positionType = SceneTargetType.None;

        [EditorHelp(
            "Load Type",
            "Select how the scene is loaded:\n" +
            "- Load Level: Closes all current loaded scenes and loads a scene.\n" +
            "- Load Level Additive: Adds the scene to the current loaded scenes.\n" +
            "- Load Async: Closes all current loaded scenes and loads a scene asynchronously in the background.\n" +
            "- Load Async Additive: Adds the scene to the current loaded scenes and loads it asynchronously in the background.",
            ""
        )]
        [EditorCondition("positionType", SceneTargetType.ScenePosition)]
        [EditorEndCondition]
        [EditorElseCondition]
        public SceneLoadType loadType = SceneLoadType.LoadLevel;

        [EditorHelp(
            "Spawn ID",
            "The spawn point's ID the player will be spawned at.\n" +
            "Use -1 if you don't want to spawn the player.",
            ""
        )]
        [EditorSeparator]
        [EditorCondition("positionType", SceneTargetType.SpawnID)]
        [EditorEndCondition]
        [EditorAutoInit]
        public FloatValue<T> spawnID = new FloatValue<T>();

        [EditorSeparator]
        [EditorTitleLabel("Spawn Scale")]
        [EditorEndCondition]
        public Vector3Value<T> scale = new Vector3Value<T>(Vector3.one);


        public SceneTarget()
        { }


        public virtual bool NeedsCall
        {
            get
            {
                // && binds tighter than ||, so each clause counts only for its own setting:
                // sceneName unless reloading, spawnID for SpawnID, and position, rotation or scale
                // for Position. ScenePosition and None look only at sceneName.
                return
                    !reloadScene && sceneName.NeedsCall ||
                    SceneTargetType.SpawnID == positionType && spawnID.NeedsCall ||
                    SceneTargetType.Position == positionType &&
                        (position.NeedsCall || rotation.NeedsCall || scale.NeedsCall);
            }
        }


        public SceneTargetInstance Create(IDataCall call)
        {
            if (SceneTargetType.ScenePosition == positionType)
            {
                // The lookup is keyed by the active scene's name when reloading, otherwise by the
                // resolved sceneName.
                return Maki.Game.Scene.GetScenePosition(reloadScene ?
                    SceneManager.GetActiveScene().name : sceneName.GetValue(call));
            }
            else
            {
                var instance = new SceneTargetInstance();
                instance.sceneName = reloadScene ? SceneManager.GetActiveScene().name : sceneName.GetValue(call);
                instance.loadType = loadType;
                instance.positionType = positionType;
                if (SceneTargetType.SpawnID == positionType)
                {
                    // The cast truncates toward zero, so a value of 2.7 gives spawn point 2, and
                    // -1.0 gives -1, which skips spawning.
                    instance.spawnID = (int)spawnID.GetValue(call);
                }
                else if (SceneTargetType.Position == positionType)
                {
                    instance.position = position.GetValue(call);
                    instance.rotation = rotation.GetValue(call);
                    instance.scale = scale.GetValue(call);
                }

                // For None only the scene name, load type and position type are set; the other
                // fields keep their defaults.
                return instance;
            }
        }


        /// <summary>
        /// Labels use each unresolved value's own ToString, so no IDataCall is needed; for SpawnID
        /// the label is the scene text, then " (ID ", the spawn ID text and ")".
        /// </summary>
        public override string ToString()
        {
            if (SceneTargetType.SpawnID == positionType)
            {
                return (reloadScene ? "Reload Scene" : sceneName.ToString()) + " (ID " + spawnID.ToString() + ")";
            }
            else if (SceneTargetType.Position == positionType)
            {
                return (reloadScene ? "Reload Scene" : sceneName.ToString()) + " " + position.ToString();
            }
            else if (SceneTargetType.ScenePosition == positionType)
            {
                return (reloadScene ? "Reload Scene" : sceneName.ToString()) + " (Scene Position)";
            }

            return reloadScene ? "Reload Scene" : sceneName.ToString();
        }
    }
}
