/*
 * Holds the editor-set resource lists that a schematic draws from (prefabs, sprites and textures)
 * and the runtime objects that pick one entry per request. Each settings class exposes UseOrder,
 * Count and Get(index) through ISchematicResource. Its CreateRuntime wraps it in a
 * SchematicRuntimeResource, which keeps a cursor, currentIndex, that PreIndexUpdate moves before
 * each pick and PostIndexUpdate moves after it. Add or Set can give a runtime a
 * replacementResource array, and later picks then come from that array instead of the settings.
 * SchematicRuntimePrefab adds spawning on top of the same cursor, optional pooling, and two
 * parallel lists that track spawned instances so later calls can fetch, forget or destroy them.
 * SchematicResourceOverrides pushes its non-empty override arrays into a Schematic.
 */
namespace VeldaRia.Makinom.Schematics
{
    using Components;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Settings for one named prefab list. The runtime reads useOrder on every pick, and the auto
    /// destroy fields on every spawn.
    /// </summary>
    public class SchematicPrefab : BaseData, ISchematicResource<GameObject>
    {
        [
            EditorHelp("Name", "The name of this prefab.\nWill only be displayed in the editor."),
            EditorWidth(true)
        ]
        public string name = "";
        [
            EditorHelp("Use Order", "Select the order in which the prefabs will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a prefab.")
        ]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;
        [
            EditorHelp("Auto Destroy After Time", "Automatically destroy the spawned prefab after a defined amount of time.")
        ]
        public bool autoDestroyAfterTime = false;
        [
            EditorHelp("Time (s)", "The time in seconds before the spawned prefab is destroyed."),
            EditorIndent,
            EditorLimit(0, false),
            EditorCondition("autoDestroyAfterTime", true)
        ]
        public float destroyAfterTime = 0;
        [
            EditorHelp("Remove Prefab Saver", "Remove the spawned prefab from being saved by prefab savers.\nIf disabled and the prefab was spawned via a saved prefab, destroying it will save the game object's data and respawn it when loading the scene again."),
            EditorIndent,
            EditorEndCondition
        ]
        public bool removePrefabSaver = true;
        /// <summary>
        /// The list starts with one empty SchematicPrefabSingle, so Count is 1 on a fresh instance.
        /// </summary>
        [
            EditorArray("Add Prefab", "Adds a prefab.", "",
                "Remove", "Removes this prefab.", "",
                noRemoveCount = 1, isCopy = true, isMove = true, enbox = true)
        ]
        public SchematicPrefabSingle[] prefab = new SchematicPrefabSingle[] { new SchematicPrefabSingle() };

        /// <summary>
        /// SchematicRuntimeResource reads this on every PreIndexUpdate and PostIndexUpdate, so a
        /// change to useOrder takes effect on the next pick.
        /// </summary>
        public ResourceOrderType UseOrder
        {
            get
            {
                return useOrder;
            }
        }

        public int Count
        {
            get
            {
                return prefab.Length;
            }
        }

        /// <summary>
        /// Each call returns a new runtime with its own cursor and its own spawn tracking, so two
        /// runtimes made from the same settings advance independently.
        /// </summary>
        public SchematicRuntimePrefab CreateRuntime()
        {
            return new SchematicRuntimePrefab(this);
        }

        /// <summary>
        /// An out-of-range index returns null instead of throwing. SchematicRuntimeResource.Add
        /// relies on this when it copies Count + 1 slots.
        /// </summary>
        public GameObject Get(int index)
        {
            if(index >= 0 && index < prefab.Length)
            {
                return prefab[index].Prefab;
            }

            return null;
        }
    }

    public class SchematicRuntimePrefab : SchematicRuntimeResource<SchematicPrefab, GameObject>
    {
        /// <summary>
        /// Holds one flag per slot that tells Spawn and DoDestroy whether the slot goes through
        /// Maki.Pooling. It is null until CheckPooling runs, and while it is null every spawn
        /// instantiates a new object.
        /// </summary>
        private bool[] isPooled;
        /// <summary>
        /// spawnedPrefabs and spawnedIndex are parallel lists. Entry i of spawnedIndex is the
        /// prefab slot that produced entry i of spawnedPrefabs, or -1 for an object added through
        /// AddSpawned.
        /// </summary>
        private List<GameObject> spawnedPrefabs = Maki.Pooling.GameObjectLists.Get();
        /// <summary>
        /// Every add and every removal in this class touches both lists at the same position, which
        /// keeps the pairing intact.
        /// </summary>
        private List<int> spawnedIndex = new List<int>();

        public SchematicRuntimePrefab(SchematicPrefab settings) : base(settings)
        {
        }

        /// <summary>
        /// Forgets all tracked instances without destroying them and sets every pooling flag to
        /// false while keeping the array's length. Later spawns therefore instantiate new objects
        /// until CheckPooling runs again.
        /// </summary>
        public void Clear()
        {
            spawnedPrefabs.Clear();
            spawnedIndex.Clear();

            if(isPooled != null)
            {
                for(int i = 0; i < isPooled.Length; i++)
                {
                    isPooled[i] = false;
                }
            }
        }

        /// <summary>
        /// Rebuilds isPooled with the length of whichever array Spawn will index. When a
        /// replacement array is set, the flags still come from settings.prefab by position, and
        /// slots past the end of the settings array stay false. For example, 2 settings prefabs and
        /// 3 replacements give the flags [p0, p1, false].
        /// </summary>
        public void CheckPooling()
        {
            if(replacementResource == null)
            {
                isPooled = new bool[settings.prefab.Length];

                for(int i = 0; i < isPooled.Length; i++)
                {
                    isPooled[i] = settings.prefab[i].CheckPooling();
                }
            }
            else
            {
                isPooled = new bool[replacementResource.Length];

                for(int i = 0; i < isPooled.Length; i++)
                {
                    if(i < settings.prefab.Length)
                    {
                        isPooled[i] = settings.prefab[i].CheckPooling();
                    }
                }
            }
        }

        /// <summary>
        /// Besides storing the array, recomputes the pooling flags so that isPooled has the
        /// replacement array's length.
        /// </summary>
        public override void Set(GameObject[] resource)
        {
            replacementResource = resource;
            CheckPooling();
        }

        /// <summary>
        /// Picks the next prefab with the shared cursor and either instantiates it or takes it from
        /// the pool. It can then register the instance with prefab savers, track it and schedule
        /// its destruction. Returns null when the chosen slot holds no prefab or creation fails,
        /// and the cursor still advances in those cases as long as the array isn't empty.
        /// </summary>
        public GameObject Spawn(bool usePrefabPosition, Vector3 position, bool usePrefabRotation, Vector3 rotation, bool keepReference, bool addPrefabSaver)
        {
            GameObject spawned = null;

            if(replacementResource == null)
            {
                if(settings.prefab.Length > 0)
                {
                    // PreIndexUpdate must run before currentIndex is read: on the first call it
                    // moves the cursor off -1, and in Random mode it picks the slot here.
                    PreIndexUpdate(settings.prefab.Length);

                    // The range check covers a cursor left over from a longer array, for example
                    // after Set swapped in a shorter one. That call spawns nothing, and
                    // PostIndexUpdate then wraps the cursor.
                    if(currentIndex >= 0
                        && currentIndex < settings.prefab.Length
                        && settings.prefab[currentIndex].Prefab != null)
                    {
                        // With usePrefabPosition, the passed position becomes an offset from the
                        // prefab asset's own position. A prefab at (0, 1, 0) with position (2, 0,
                        // 0) spawns at (2, 1, 0). Rotation works the same way with Euler angles.
                        if(usePrefabPosition)
                        {
                            position = settings.prefab[currentIndex].Prefab.transform.position + position;
                        }

                        if(usePrefabRotation)
                        {
                            rotation = settings.prefab[currentIndex].Prefab.transform.eulerAngles + rotation;
                        }

                        // The pool is used only when CheckPooling flagged this slot.
                        if(isPooled != null && isPooled[currentIndex])
                        {
                            spawned = Maki.Pooling.Get(settings.prefab[currentIndex].Prefab, position, rotation);
                        }
                        else
                        {
                            spawned = TransformHelper.Instantiate(settings.prefab[currentIndex].Prefab, position, rotation);
                        }

                        if(spawned != null)
                        {
                            if(addPrefabSaver)
                            {
                                Maki.PrefabSavers.AddPrefabInstance(settings.prefab[currentIndex].Prefab, spawned);
                            }

                            // A tracked instance with auto destroy goes through Destroy(int, ...)
                            // at its new list position. DoDestroy then removes it from both lists
                            // later and can return a pooled object by deactivating it.
                            if(keepReference)
                            {
                                spawnedPrefabs.Add(spawned);
                                spawnedIndex.Add(currentIndex);

                                if(settings.autoDestroyAfterTime)
                                {
                                    Destroy(spawnedPrefabs.Count - 1, settings.destroyAfterTime, settings.removePrefabSaver);
                                }
                            }
                            else if(settings.autoDestroyAfterTime)
                            {
                                // An untracked instance goes straight to TransformHelper.Destroy
                                // and bypasses DoDestroy. It is destroyed rather than deactivated,
                                // and its prefab saver is not removed here.
                                TransformHelper.Destroy(spawned, settings.destroyAfterTime);
                            }
                        }
                    }

                    // Runs even when nothing was spawned, so in the sequence modes an empty slot
                    // is simply passed over on the next call.
                    PostIndexUpdate(settings.prefab.Length);
                }
            }
            else if(replacementResource.Length > 0)
            {
                // This branch mirrors the settings branch but always instantiates. The pooling
                // flags are not read here.
                PreIndexUpdate(replacementResource.Length);

                if(currentIndex >= 0
                    && currentIndex < replacementResource.Length
                    && replacementResource[currentIndex] != null)
                {
                    if(usePrefabPosition)
                    {
                        position = replacementResource[currentIndex].transform.position + position;
                    }

                    if(usePrefabRotation)
                    {
                        rotation = replacementResource[currentIndex].transform.eulerAngles + rotation;
                    }

                    spawned = TransformHelper.Instantiate(replacementResource[currentIndex], position, rotation);

                    if(spawned != null)
                    {
                        if(addPrefabSaver)
                        {
                            Maki.PrefabSavers.AddPrefabInstance(replacementResource[currentIndex], spawned);
                        }

                        if(keepReference)
                        {
                            spawnedPrefabs.Add(spawned);
                            spawnedIndex.Add(currentIndex);

                            if(settings.autoDestroyAfterTime)
                            {
                                Destroy(spawnedPrefabs.Count - 1, settings.destroyAfterTime, settings.removePrefabSaver);
                            }
                        }
                        else if(settings.autoDestroyAfterTime)
                        {
                            TransformHelper.Destroy(spawned, settings.destroyAfterTime);
                        }
                    }
                }

                PostIndexUpdate(replacementResource.Length);
            }

            return spawned;
        }

        /// <summary>
        /// Tracks an object this runtime did not spawn. Its slot of -1 makes DoDestroy destroy it
        /// instead of deactivating it.
        /// </summary>
        public void AddSpawned(GameObject gameObject)
        {
            spawnedPrefabs.Add(gameObject);
            spawnedIndex.Add(-1);
        }

        /// <summary>
        /// The index follows a convention shared with GetSpawned, Remove and Destroy: -1 means any
        /// or all, -2 means the last tracked entry, and any other value is a list position. Here -1
        /// returns the first entry that isn't null (Unity reports destroyed objects as null), while
        /// -2 and a position can return a destroyed entry as it is. An out-of-range index gives
        /// null.
        /// </summary>
        public GameObject GetFirstSpawned(int index)
        {
            if(index == -1)
            {
                for(int i = 0; i < spawnedPrefabs.Count; i++)
                {
                    if(spawnedPrefabs[i] != null)
                    {
                        return spawnedPrefabs[i];
                    }
                }
            }
            else if(index == -2)
            {
                if(spawnedPrefabs.Count > 0)
                {
                    return spawnedPrefabs[spawnedPrefabs.Count - 1];
                }
            }
            else
            {
                if(index >= 0 && index < spawnedPrefabs.Count)
                {
                    return spawnedPrefabs[index];
                }
            }

            return null;
        }

        /// <summary>
        /// Fills a list taken from Maki.Pooling.GameObjectLists: -1 copies every entry including
        /// destroyed ones, -2 copies only the last, and a position copies only that entry. An
        /// unmatched index yields an empty list, not null.
        /// </summary>
        public List<GameObject> GetSpawned(int index)
        {
            List<GameObject> spawned = Maki.Pooling.GameObjectLists.Get();

            if(index == -1)
            {
                spawned.AddRange(spawnedPrefabs);
            }
            else if(index == -2)
            {
                if(spawnedPrefabs.Count > 0)
                {
                    spawned.Add(spawnedPrefabs[spawnedPrefabs.Count - 1]);
                }
            }
            else
            {
                if(index >= 0 && index < spawnedPrefabs.Count)
                {
                    spawned.Add(spawnedPrefabs[index]);
                }
            }

            return spawned;
        }

        /// <summary>
        /// Only drops references from both tracking lists. The game objects stay in the scene, and
        /// pooled ones are not deactivated. An out-of-range position, or -2 on an empty list, does
        /// nothing.
        /// </summary>
        public void Remove(int index)
        {
            if(index == -1)
            {
                spawnedPrefabs.Clear();
                spawnedIndex.Clear();
            }
            else if(index == -2)
            {
                index = spawnedPrefabs.Count - 1;

                if(index >= 0 && index < spawnedPrefabs.Count)
                {
                    spawnedPrefabs.RemoveAt(index);
                    spawnedIndex.RemoveAt(index);
                }
            }
            else
            {
                if(index >= 0 && index < spawnedPrefabs.Count)
                {
                    spawnedPrefabs.RemoveAt(index);
                    spawnedIndex.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Destroys tracked objects right away when time is 0 or less, or after time seconds
        /// otherwise. Entries that are null are skipped.
        /// </summary>
        public void Destroy(int index, float time, bool removePrefabSaver)
        {
            if(index == -1)
            {
                // Iterates over a copy because DoDestroy removes entries from spawnedPrefabs when
                // time is 0 or less, which would shift the original list during the loop. The copy
                // is handed back to Maki.Pooling.GameObjectLists afterwards.
                List<GameObject> copy = Maki.Pooling.GameObjectLists.Get();
                copy.AddRange(spawnedPrefabs);

                for(int i = 0; i < copy.Count; i++)
                {
                    if(copy[i] != null)
                    {
                        Destroy(copy[i], time, removePrefabSaver);
                    }
                }

                Maki.Pooling.GameObjectLists.Add(copy);
            }
            else if(index == -2)
            {
                // -2 resolves to the last position. On an empty list this becomes -1, and the
                // range check skips it.
                index = spawnedPrefabs.Count - 1;

                if(index >= 0 && index < spawnedPrefabs.Count)
                {
                    if(spawnedPrefabs[index] != null)
                    {
                        Destroy(spawnedPrefabs[index], time, removePrefabSaver);
                    }
                }
            }
            else
            {
                if(index >= 0 && index < spawnedPrefabs.Count)
                {
                    if(spawnedPrefabs[index] != null)
                    {
                        Destroy(spawnedPrefabs[index], time, removePrefabSaver);
                    }
                }
            }
        }

        /// <summary>
        /// The prefab saver is removed at once, even when destruction is delayed.
        /// </summary>
        private void Destroy(GameObject gameObject, float time, bool removePrefabSaver)
        {
            if(removePrefabSaver)
            {
                PrefabSaverComponent.Remove(gameObject, false);
            }

            // A positive time defers the work through a coroutine started on Maki. Zero or a
            // negative time destroys within this call.
            if(time > 0)
            {
                Maki.StartCoroutine(DestroyAfterTime(gameObject, time));
            }
            else
            {
                DoDestroy(gameObject);
            }
        }

        /// <summary>
        /// By the time the wait ends, the object may no longer be tracked. DoDestroy then finds it
        /// at IndexOf -1 and destroys it through TransformHelper.
        /// </summary>
        private IEnumerator DestroyAfterTime(GameObject gameObject, float time)
        {
            yield return new WaitForSeconds(time);

            DoDestroy(gameObject);
        }

        /// <summary>
        /// Removes the object from both tracking lists and chooses between deactivating and
        /// destroying it. It is only deactivated when no replacement array is set, its recorded
        /// slot is flagged as pooled and Maki.Pooling confirms the instance belongs to that
        /// prefab's pool. Everything else is destroyed through TransformHelper, including untracked
        /// objects and AddSpawned entries with slot -1.
        /// </summary>
        private void DoDestroy(GameObject gameObject)
        {
            int gameObjIndex = spawnedPrefabs.IndexOf(gameObject);

            int index = -1;

            if(gameObjIndex >= 0 && gameObjIndex < spawnedIndex.Count)
            {
                index = spawnedIndex[gameObjIndex];

                spawnedPrefabs.RemoveAt(gameObjIndex);
                spawnedIndex.RemoveAt(gameObjIndex);
            }

            if(replacementResource == null
               && isPooled != null
               && index >= 0 && index < isPooled.Length
               && isPooled[index]
               && Maki.Pooling.IsPooled(settings.prefab[index].Prefab, gameObject))
            {
                gameObject.SetActive(false);
            }
            else
            {
                TransformHelper.Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// One prefab entry of a SchematicPrefab list, with its own pooling switch.
    /// </summary>
    public class SchematicPrefabSingle : BaseData
    {
        [
            EditorHelp("Prefab", "Select the prefab you want to use.")
        ]
        public AssetSource<GameObject> prefab = new AssetSource<GameObject>();
        [
            EditorHelp("Use Pooling",
                       "This prefab will try to get an instance from the game object pool." +
                       "\nIf the prefab is added to the pooling settings (found in 'Game Settings'), an already created game object from the object pool will be used." +
                       "\nIf the prefab isn't added to the pooling settings or no pooled object is free, a new object will be created." +
                       "\nWhen using pooling, the game object will only be disabled when using 'Destroy Prefab' nodes - using 'Destroy Object' will destroy the game object.")
        ]
        public bool usePooling = true;

        public GameObject Prefab
        {
            get
            {
                return prefab.StoredAsset;
            }
        }

        /// <summary>
        /// True only when pooling is enabled, the asset resolves to a prefab and Maki.Pooling has
        /// that prefab registered. SchematicRuntimePrefab caches this result in isPooled.
        /// </summary>
        public bool CheckPooling()
        {
            return usePooling && prefab.StoredAsset != null && Maki.Pooling.IsPooled(prefab.StoredAsset);
        }
    }

    /// <summary>
    /// Editor-set replacements for a started schematic's prefab and audio clip lists. The array
    /// positions match the schematic's own lists.
    /// </summary>
    public class SchematicResourceOverrides : BaseData
    {
        [
            EditorFoldout("Resource Overrides", "Optionally override prefabs and audio clips of the started schematic.", initialState = false),
            EditorArray("Add Prefab Override", "Adds a prefab override that'll replace the prefab setup of the schematic." +
                                               "\nKKeep in mind that you also need to set up prefabs in the schematic, or you won't be able to select them in the schematic's nodes.", "",
                "Remove", "Removes this prefab override.", "",
                isCopy = true, isMove = true, foldout = true, foldoutText = new [] { "Prefab Override", "The prefab overrides the prefab of the same index in the schematic's settings.", "" }),
            EditorTitleLabel("Prefab Settings")
        ]
        public SchematicPrefab[] prefab = new SchematicPrefab[0];
        [
            EditorSeparator,
            EditorArray("Add Audio Clip Override", "Adds an audio clip override that'll replace the audio clips setup of the schematic." +
                                                   "\nKeep in mind that you also need to set up audio clips in the schematic, or you won't be able to select them in the schematic's nodes.", "",
                "Remove", "Removes this audio clip override.", "",
                isCopy = true, isMove = true, foldout = true, foldoutText = new[] { "Audio Clip Override", "The audio clip overrides the audio clip of the same index in the schematic's settings.", "" }),
            EditorTitleLabel("Audio Clip Settings"),
            EditorEndFoldout
        ]
        public SchematicAudioClip[] audioClip = new SchematicAudioClip[0];

        /// <summary>
        /// An empty override array leaves the schematic's own resources untouched. A non-empty one
        /// is passed whole to SetPrefabs or SetAudioClips.
        /// </summary>
        public virtual void UseOverrides(Schematic schematic)
        {
            if(prefab.Length > 0)
            {
                schematic.SetPrefabs(prefab);
            }

            if(audioClip.Length > 0)
            {
                schematic.SetAudioClips(audioClip);
            }
        }
    }

    /// <summary>
    /// Generic cursor over a settings list T whose entries are of type V. currentIndex starts at
    /// -1, meaning no pick has happened yet. When replacementResource is not null, it replaces the
    /// settings as the source for Get and Contains.
    /// </summary>
    public class SchematicRuntimeResource<T, V> where T : ISchematicResource<V> where V : class
    {
        protected T settings;
        protected V[] replacementResource;
        protected int currentIndex = -1;

        public SchematicRuntimeResource(T settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// In sequence with three entries, the first call sets 0 and PostIndexUpdate then moves the
        /// cursor to 1, then 2, then wraps to 0. In reversed sequence the first call sets 2, then
        /// the cursor moves to 1, then 0, and -1 wraps to 2.
        /// </summary>
        protected virtual void PreIndexUpdate(int length)
        {
            if(currentIndex == -1)
            {
                if(settings.UseOrder == ResourceOrderType.InSequence)
                {
                    currentIndex = 0;
                }
                else if(ResourceOrderType.InReversedSequence == settings.UseOrder)
                {
                    currentIndex = length - 1;
                }
            }

            // Random ignores the previous cursor and draws a new slot through UnityWrapper.Range
            // on every call.
            if(ResourceOrderType.Random == settings.UseOrder)
            {
                currentIndex = UnityWrapper.Range(0, length);
            }
        }

        /// <summary>
        /// Wraps using the length of the array just used, so a change of source array takes effect
        /// at the next wrap. In Random mode the cursor is left as it is.
        /// </summary>
        protected virtual void PostIndexUpdate(int length)
        {
            if(settings.UseOrder == ResourceOrderType.InSequence)
            {
                currentIndex++;

                if(currentIndex >= length)
                {
                    currentIndex = 0;
                }
            }
            else if(ResourceOrderType.InReversedSequence == settings.UseOrder)
            {
                currentIndex--;

                if(currentIndex < 0)
                {
                    currentIndex = length - 1;
                }
            }
        }

        /// <summary>
        /// The first Add copies the settings entries into a new array one slot longer and puts the
        /// new resource in the last slot. The copy loop also asks settings.Get for index Count,
        /// which returns null before that slot is overwritten. With 2 settings entries, the first
        /// Add gives [s0, s1, r]. Later calls append through ArrayHelper.
        /// </summary>
        public void Add(V resource)
        {
            if(replacementResource == null)
            {
                replacementResource = new V[settings.Count + 1];

                for(int i = 0; i < replacementResource.Length; i++)
                {
                    replacementResource[i] = settings.Get(i);
                }

                replacementResource[replacementResource.Length - 1] = resource;
            }
            else
            {
                ArrayHelper.Add(ref replacementResource, resource);
            }
        }

        /// <summary>
        /// Replaces any earlier replacement array, including one built by Add, with a single-entry
        /// array, so every later Get returns this resource whatever the order.
        /// </summary>
        public virtual void Set(V resource)
        {
            replacementResource = new [] { resource };
        }

        /// <summary>
        /// Passing null makes the settings the source again. An empty array makes Get return null
        /// without moving the cursor.
        /// </summary>
        public virtual void Set(V[] resource)
        {
            replacementResource = resource;
        }

        /// <summary>
        /// Runs the same pick cycle as SchematicRuntimePrefab.Spawn but without spawning. Returns
        /// the entry at the cursor, or null when the list or the slot is empty.
        /// </summary>
        public virtual V Get()
        {
            V value = null;

            if(replacementResource == null)
            {
                if(settings.Count > 0)
                {
                    PreIndexUpdate(settings.Count);

                    if(currentIndex >= 0
                        && currentIndex < settings.Count
                        && settings.Get(currentIndex) != null)
                    {
                        value = settings.Get(currentIndex);
                    }

                    PostIndexUpdate(settings.Count);
                }
            }
            else if(replacementResource.Length > 0)
            {
                PreIndexUpdate(replacementResource.Length);

                if(currentIndex >= 0
                    && currentIndex < replacementResource.Length
                    && replacementResource[currentIndex] != null)
                {
                    value = replacementResource[currentIndex];
                }

                PostIndexUpdate(replacementResource.Length);
            }

            return value;
        }

        /// <summary>
        /// Compares by reference, because == on a type parameter constrained to class is reference
        /// equality, so Unity's overloaded equality does not apply. Only the active source is
        /// searched.
        /// </summary>
        public virtual bool Contains(V resource)
        {
            if(replacementResource == null)
            {
                for(int i = 0; i < settings.Count; i++)
                {
                    if(settings.Get(i) == resource)
                    {
                        return true;
                    }
                }
            }
            else
            {
                for(int i = 0; i < replacementResource.Length; i++)
                {
                    if(replacementResource[i] == resource)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Sprite settings with the same shape as SchematicPrefab, except that CreateRuntime returns
    /// the plain generic runtime.
    /// </summary>
    public class SchematicSprite : BaseData, ISchematicResource<Sprite>
    {
        [
            EditorHelp("Name", "The name of this sprite.\nWill only be displayed in the editor."),
            EditorWidth(true)
        ]
        public string name = "";
        [
            EditorHelp("Use Order", "Select the order in which the sprites will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a sprite.")
        ]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;
        [
            EditorArray("Add Sprite", "Adds a sprite.", "",
                "Remove", "Removes this sprite.", "",
                noRemoveCount = 1, isCopy = true, isMove = true, enbox = true)
        ]
        public SchematicSpriteSingle[] sprite = new SchematicSpriteSingle[] { new SchematicSpriteSingle() };

        public ResourceOrderType UseOrder
        {
            get
            {
                return useOrder;
            }
        }

        public int Count
        {
            get
            {
                return sprite.Length;
            }
        }

        public SchematicRuntimeResource<SchematicSprite, Sprite> CreateRuntime()
        {
            return new SchematicRuntimeResource<SchematicSprite, Sprite>(this);
        }

        public Sprite Get(int index)
        {
            if(index >= 0 && index < sprite.Length)
            {
                return sprite[index].Sprite;
            }

            return null;
        }
    }

    public class SchematicSpriteSingle : BaseData
    {
        [
            EditorHelp("Sprite", "Select the sprite you want to use.")
        ]
        public AssetSource<Sprite> sprite = new AssetSource<Sprite>();
        /// <summary>
        /// Caches the resolved sprite, which the getter reads from the AssetSource through its
        /// conversion to Sprite. While the cache is null, every access resolves again, so an entry
        /// with no sprite is looked up each time.
        /// </summary>
        Sprite usedSprite;

        public Sprite Sprite
        {
            get
            {
                if(usedSprite == null)
                {
                    usedSprite = sprite;
                }

                return usedSprite;
            }
        }
    }

    /// <summary>
    /// Texture settings with the same shape as SchematicSprite, picked through the plain generic
    /// runtime.
    /// </summary>
    public class SchematicTexture : BaseData, ISchematicResource<Texture>
    {
        [
            EditorHelp("Name", "The name of this texture.\nWill only be displayed in the editor."),
            EditorWidth(true)
        ]
        public string name = "";
        [
            EditorHelp("Use Order", "Select the order in which the textures will be used:\n- In Sequence: Starting with the first (0) and ending with the last.\n- In Reversed Sequence: Starting with the last and ending with the first (0).\n- Random: Randomly selects a texture.")
        ]
        public ResourceOrderType useOrder = ResourceOrderType.InSequence;
        [
            EditorArray("Add Texture", "Adds a texture.", "",
                "Remove", "Removes this texture.", "",
                noRemoveCount = 1, isCopy = true, isMove = true, enbox = true)
        ]
        public SchematicTextureSingle[] texture = new SchematicTextureSingle[] { new SchematicTextureSingle() };

        public ResourceOrderType UseOrder
        {
            get
            {
                return useOrder;
            }
        }

        public int Count
        {
            get
            {
                return texture.Length;
            }
        }

        public SchematicRuntimeResource<SchematicTexture, Texture> CreateRuntime()
        {
            return new SchematicRuntimeResource<SchematicTexture, Texture>(this);
        }

        public Texture Get(int index)
        {
            if(index >= 0 && index < texture.Length)
            {
                return texture[index].Texture;
            }

            return null;
        }
    }

    public class SchematicTextureSingle : BaseData
    {
        [
            EditorHelp("Texture", "Select the texture you want to use.")
        ]
        public AssetSource<Texture> texture = new AssetSource<Texture>();
        /// <summary>
        /// Caches the texture resolved from the AssetSource. As with the sprite, an entry that
        /// resolves to null is looked up again on every access.
        /// </summary>
        Texture usedTexture;

        public Texture Texture
        {
            get
            {
                if(usedTexture == null)
                {
                    usedTexture = texture;
                }

                return usedTexture;
            }
        }
    }
}
