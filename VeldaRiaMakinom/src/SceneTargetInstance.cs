/*
 * Holds a resolved scene change: which scene to load, how to load it, and where to place the
 * player or another object afterwards. LoadScene starts loading with the stored load type and
 * reports whether the current scenes stay open. SpawnPlayer and Spawn place the player or any
 * GameObject using positionType, spawnID, position, rotation and scale. SaveGame and LoadGame
 * write and read every field under fixed keys, so the instance can be restored from saved data.
 */
using VeldaRia.Makinom.Components;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace VeldaRia.Makinom
{
    public class SceneTargetInstance : ISaveData
    {
        public string sceneName = "";
        public SceneLoadType loadType = SceneLoadType.LoadLevel;
        /// <summary>
        /// Defaults to SpawnID, which together with spawnID 0 targets spawn point 0.
        /// </summary>
        public SceneTargetType positionType = SceneTargetType.SpawnID;
        public int spawnID = 0;
        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;
        public Vector3 scale = Vector3.one;


        public SceneTargetInstance()
        { }

        public SceneTargetInstance(string sceneName, int spawnID)
        {
            this.sceneName = sceneName;
            this.spawnID = spawnID;
            this.positionType = SceneTargetType.SpawnID;
        }


        /// <summary>
        /// An empty name marks an instance that has no scene to go to.
        /// </summary>
        public bool Exists { get { return sceneName != ""; } }

        public bool IsLoaded
        {
            get
            {
                // Each loaded scene is compared to the full sceneName and, if that holds a '/', to
                // the text after the last '/'; for example, "Levels/Forest" matches a loaded scene
                // named "Forest".
                for (int i = 0; i < SceneManager.sceneCount; i++)
                {
                    // Declared inside the loop so that each scene starts again from the full name.
                    string name = sceneName;
                    if (SceneManager.GetSceneAt(i).name == name)
                    {
                        return true;
                    }

                    if (name.Contains("/"))
                    {
                        name = name.Substring(name.LastIndexOf("/") + 1);
                        if (SceneManager.GetSceneAt(i).name == name)
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Loads the scene
        /// </summary>
        /// <returns>
        /// False if the current scene will be closed,
        /// Otherwise true.
        /// </returns>
        public bool LoadScene()
        {
            // Only the additive modes return true; the Single modes and any unmatched loadType
            // return false, and an unmatched type loads nothing.
            if (loadType == SceneLoadType.LoadLevel)
            {
                UnityWrapper.LoadScene(sceneName, LoadSceneMode.Single);
            }
            else if (SceneLoadType.LoadLevelAdditive == loadType)
            {
                UnityWrapper.LoadScene(sceneName, LoadSceneMode.Additive);
                return true;
            }
            else if (SceneLoadType.LoadAsync == loadType)
            {
                UnityWrapper.LoadSceneAsync(sceneName, LoadSceneMode.Single);
            }
            else if (SceneLoadType.LoadAsyncAdditive == loadType)
            {
                UnityWrapper.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
                return true;
            }

            return false;
        }

        public void SpawnPlayer(Vector3 offset)
        {
            // A negative spawnID, such as -1, skips spawning; any other positionType spawns
            // nothing here.
            if (SceneTargetType.SpawnID == positionType && spawnID >= 0)
            {
                Maki.Game.Player.Spawn(spawnID, offset);
            }
            else if (SceneTargetType.Position == positionType)
            {
                // The offset is added to the stored position, and rotation and scale are passed
                // unchanged.
                Maki.Game.Player.Spawn(position + offset, true, rotation, true, scale);
            }
        }


        public void Spawn(GameObject obj, Vector3 offset)
        {
            if (SceneTargetType.SpawnID == positionType && spawnID >= 0)
            {
                SpawnPoint spawnPoint = SpawnPoint.GetSpawnPoint(spawnID);
                // An unknown spawn ID leaves the object where it is.
                if (spawnPoint != null)
                {
                    spawnPoint.Spawn(obj, offset);
                }
            }
            else if (SceneTargetType.Position == positionType)
            {
                // rotation holds Euler angles in degrees; scale is applied as localScale, so it is
                // relative to any parent.
                obj.transform.SetPositionAndRotation(position + offset, Quaternion.Euler(rotation));
                obj.transform.localScale = scale;
            }
        }


        public override string ToString()
        {
            if (SceneTargetType.SpawnID == positionType && spawnID >= 0)
            {
                // No space comes before the bracket, so scene "Forest" with ID 3 gives "Forest(ID
                // 3)".
                return sceneName + "(ID " + spawnID.ToString() + ")";
            }
            else if (SceneTargetType.Position == positionType)
            {
                return sceneName + position.ToString();
            }

            return sceneName;
        }


        #region Saving

        public DataObject SaveGame()
        {
            DataObject data = new DataObject();

            // These keys must match the ones read in LoadGame.
            data.Set("sceneName", sceneName);
            data.SetEnum<SceneLoadType>("loadType", loadType);
            data.SetEnum<SceneTargetType>("positionType", positionType);
            data.Set("spawnID", spawnID);
            data.Set("position", position);
            data.Set("rotation", rotation);
            data.Set("scale", scale);

            return data;
        }

        public void LoadGame(DataObject data)
        {
            // A null data object leaves every field as it is.
            if (data != null)
            {
                data.Get("sceneName", ref sceneName);
                data.GetEnum<SceneLoadType>("loadType", ref loadType);
                data.GetEnum<SceneTargetType>("positionType", ref positionType);
                data.Get("spawnID", ref spawnID);
                data.Get("position", ref position);
                data.Get("rotation", ref rotation);
                data.Get("scale", ref scale);
            }
        }

        #endregion
    }
}
