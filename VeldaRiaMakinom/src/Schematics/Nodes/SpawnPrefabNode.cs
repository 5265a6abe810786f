/*
 * Spawns instances of a selected prefab at a fixed position, at a spawn point, or at target
 * objects, then sets their scale, name, audio and selection. Execute creates a Runtime, and its
 * constructor picks a branch from targetType and, for objects, from objectType. Every branch ends
 * up in schematic.SpawnPrefab, either directly or through SpawnAtObject and Spawn, and then goes
 * on to PlayAudio and UseObject. Only the All mode spans several calls: it keeps the target list
 * and an index and steps through them with Continue. Object lists taken from GetObjects are handed
 * back to the GameObjectLists pool once used.
 */
using System.Collections.Generic;
using System.Linq;
using VeldaRia.Makinom.Components;
using static VeldaRia.Makinom.Maki;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes {
  [EditorHelp("Spawn Prefab", "Spawns a prefab.", "")]
  [NodeInfo("Game Object/Prefab")]
  public class SpawnPrefabNode : BaseSchematicNode {
    #region public member

    [EditorHelp("Prefab", "Select the prefab that will be spawned.\nEach prefab can optionally keep track of it's spawned instances - the first spawned instance will have ID 0, the second ID 1, etc.\nYou can use spawned prefabs individually or all at once in other nodes.")]
    [EditorInfo(isTabPopup = true, tabPopupID = 2)]
    public int id = 0;

    [EditorHelp("Add Prefab Saver", "Add the spawned prefab instance to it's matching prefab saver.\nIf a prefab saver is set up for the used prefab, the prefab's data (e.g. position) will be saved when changing scenes, respawning the prefab when returning to the scene.\nPrefab savers are set up in 'Base/Control > Prefab Savers'.")]
    public bool addPrefabSaver = false;

    [EditorHelp("Keep Reference", "The prefab will keep track of the spawned instance.\nThe spawned instance can be used in later nodes using it's 'Spawned Prefab ID', the first spawned instance will have ID 0, the second ID 1, etc.")]
    public bool keepReference = true;

    [EditorHelp("Use Prefab Position", "Adds the position defined in the prefab to the spawn position.")]
    public bool usePrefabPosition = false;

    [EditorHelp("Use Prefab Rotation", "Adds the rotation defined in the prefab to the spawn rotation.")]
    public bool usePrefabRotation = false;

    /// <summary>
    /// Only read by the Position target. That branch spawns with zero rotation, unit scale, no
    /// parent and no mounting.
    /// </summary>
    [EditorSeparator]
    [EditorTitleLabel("Position")]
    [EditorCondition("targetType", (int)SpawnTarget.Position)]
    [EditorEndCondition]
    [EditorAutoInit]
    public Vector3Value<SchematicObjectSelection> position;

    /// <summary>
    /// SpawnTarget.Object is the fallback in the runtime: any target that is not Position or
    /// SpawnPoint goes on to the objectType checks.
    /// </summary>
    [EditorHelp("Target Type", "Select the target used to spawn the prefab:\n- Object: A game object (e.g. an actor) is used.\n- Spawn Point: A spawn point is used.\n- Position: A defined position is used.")]
    public SpawnTarget targetType = SpawnTarget.Object;

    /// <summary>
    /// If no spawn point with this ID is found, nothing is spawned, but the next node still runs.
    /// </summary>
    [EditorHelp("Spawn Point ID", "The ID of the spawn point the prefab will be spawned at.\nThere must be a game object with a 'Spawn Point' component with the defined ID in the scene when the schematic is executed.")]
    [EditorCondition("targetType", (int)SpawnTarget.SpawnPoint)]
    [EditorEndCondition]
    public int spawnID = 0;

    /// <summary>
    /// Resolved fresh on every execution through GetObjects. Null entries in the result are
    /// skipped, not treated as errors.
    /// </summary>
    [EditorSeparator]
    [EditorTitleLabel("Target Object")]
    [EditorLabel("When using all spawned instances of a prefab (ID: -1), a prefab will be spawned at every instance of the selected prefab.")]
    [EditorCondition("targetType", (int)SpawnTarget.Object)]
    public SchematicObjectSelection useObject = new SchematicObjectSelection();

    /// <summary>
    /// First, Center and Random spawn at most one instance. All spawns one instance per non-null
    /// object.
    /// </summary>
    [EditorHelp("Spawn At", "Select on which available target object the prefab will be spawned:\n- First: At the first available object (i.e. spawned one time).\n- All: At all available objects (i.e. spawned multiple times).\n- Center: At the center of all available objects (i.e. spawned one time).\n- Random: At a randomly selected available object (i.e. spawned one time).")]
    public SpawnAtType objectType = SpawnAtType.First;

    /// <summary>
    /// Read once, when the All mode starts. A value of zero or less spawns every instance in one
    /// call.
    /// </summary>
    [EditorHelp("Time Between (s)", "The time in seconds between spawning two prefabs.\nOnly used if greater than 0 and more than one prefab will be spawned.")]
    [EditorCondition("objectType", (int)SpawnAtType.All)]
    public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

    /// <summary>
    /// When false, the next node is started as soon as the first spawn has been made, and the
    /// remaining spawns carry on afterwards.
    /// </summary>
    [EditorHelp("Wait Between", "Wait for all prefabs to spawn before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
    [EditorEndCondition]
    public bool waitBetween = true;

    /// <summary>
    /// Only used by Center. The other object modes take setScale and scale from place.
    /// </summary>
    [EditorHelp("Set Scale", "Set the scale when placing the object.")]
    [EditorCondition("objectType", (int)SpawnAtType.Center)]
    public bool setScale = false;
    [EditorHelp("Scale", "The scale the object will be set to.")]
    [EditorCondition("setScale", true)]
    [EditorEndCondition]
    public Vector3 scale = Vector3.one;

    /// <summary>
    /// Gives position and rotation from each target's transform in the First, All and Random modes,
    /// and also the scale options and the child lookup used for mounting.
    /// </summary>
    [EditorElseCondition]
    [EditorAutoInit]
    public MountSettings place = new MountSettings();

    /// <summary>
    /// Parenting only happens for spawns that have a target object. The Position, SpawnPoint and
    /// Center paths never mount.
    /// </summary>
    [EditorHelp("Mount", "The prefab will be mounted on the object it spawns at.\nIf disabled, the prefab will only be set to the object's position.")]
    [EditorEndCondition(2)]
    [EditorDefaultValue(false)]
    public bool mount = false;

    [EditorHelp("Set Name", "Set the name of the spawned prefab.")]
    [EditorSeparator]
    public bool setName = false;

    /// <summary>
    /// Evaluated again for every spawned instance, so in All mode each instance can get a different
    /// name.
    /// </summary>
    [EditorHelp("Name", "The name used for the spawned prefab.")]
    [EditorCondition("setName", true)]
    [EditorEndCondition]
    [EditorAutoInit]
    public StringValue<SchematicObjectSelection> name;

    [EditorHelp("Play Audio", "Play an audio clip when spawning the prefab.\nThe clip will be played on the prefab.")]
    [EditorSeparator]
    [EditorTitleLabel("Audio Settings")]
    public bool useAudio = false;

    /// <summary>
    /// Only used when useSoundType is set. If it is null, no clip is looked up and nothing is
    /// played.
    /// </summary>
    [EditorHelp("Sound Type", "Select the sound type that will be played.")]
    [EditorCondition("useSoundType", true)]
    [EditorAutoInit]
    public AssetSelection<SoundTypeAsset> soundType;

    [EditorHelp("Use Sound Type", "The assigned audio clip of a selected sound type will be used.\nIf the object doesn't have a 'Sound Assignment' component, no audio clip will be played and the next node will be executed immediately.")]
    [EditorCondition("useAudio", true)]
    public bool useSoundType = false;

    [EditorHelp("Audio Clip", "Select the audio clip that will be played.")]
    [EditorElseCondition]
    [EditorEndCondition]
    [EditorAutoInit]
    public SchematicAudioClipSelection audioClip;

    /// <summary>
    /// Plays the chosen clip on the spawned instance. It is only called when a clip was found.
    /// </summary>
    [EditorEndCondition]
    [EditorSeparator]
    [EditorAutoInit]
    public PlaySchematicAudioSettings audio;

    [EditorHelp("Use Spawned Object", "Define what the spawned game object will be used for:\n- None: Nothing.\n- Selected Data: The game object will be used to change selected data.\n- Selected Object: The game object will be the new selected object.")]
    [EditorSeparator]
    [EditorTitleLabel("Select Game Object")]
    public UsedObjectChange useObjectChange = UsedObjectChange.None;

    /// <summary>
    /// Receives a first flag, so that in All mode the first spawned instance can be treated apart
    /// from the later ones.
    /// </summary>
    [EditorCondition("useObjectChange", UsedObjectChange.SelectedData)]
    [EditorEndCondition]
    [EditorAutoInit]
    public SelectedDataChange<SchematicObjectSelection> dataChange;

    /// <summary>
    /// Holds the per-execution state of one run of the node. Only the All mode keeps state between
    /// calls.
    /// </summary>
    public class Runtime : SchematicRuntimeNode<SpawnPrefabNode> {
      /// <summary>
      /// Pooled list of targets for All mode. It is set back to null once it has been returned to
      /// the pool, so it must not be read after that.
      /// </summary>
      List<GameObject> list;
      /// <summary>
      /// Position of the next target in list.
      /// </summary>
      int index = 0;
      /// <summary>
      /// True until the first instance has been passed to UseObject.
      /// </summary>
      bool first = true;

      /// <summary>
      /// Delay between spawns in All mode, read once when the mode starts.
      /// </summary>
      float timeBetween = 0;

      public Runtime(SpawnPrefabNode settings, Schematic schematic) : base(settings, schematic) {
        if (SpawnTarget.Position == this.settings.targetType) {
          Spawn(this.settings.position.GetValue(schematic), Vector3.zero, false, Vector3.one, null);
          schematic.NodeFinished(this.settings.next);
        } else if (SpawnTarget.SpawnPoint == this.settings.targetType) {
          // A spawn point gives position, rotation and scale, but only position and rotation go
          // into SpawnPrefab. Scale is applied afterwards.
          SpawnPoint point = SpawnPoint.GetSpawnPoint(this.settings.spawnID);
          if (point != null) {
            Vector3 position = Vector3.zero, rotation = Vector3.zero, scl = Vector3.one;
            point.GetVector3s(ref position, ref rotation, ref scl);
            GameObject gameObject = this.schematic.SpawnPrefab(this.settings.id, this.settings.usePrefabPosition, position, this.settings.usePrefabRotation, rotation, this.settings.keepReference, this.settings.addPrefabSaver);
            if (gameObject != null) {
              // GetScale receives the instance's own local scale by reference, and whatever it
              // leaves there becomes the local scale.
              scl = gameObject.transform.localScale;
              point.GetScale(ref scl);
              gameObject.SetActive(true);
              gameObject.transform.localScale = scl;
              if (this.settings.setName) {
                gameObject.name = this.settings.name.GetValue(this.schematic);
              }
              if (this.settings.useAudio) {
                PlayAudio(gameObject);
              }
              UseObject(gameObject);
            }
          }
          // Runs whether or not a point was found and an instance spawned.
          schematic.NodeFinished(this.settings.next);
        } else if (this.settings.objectType == SpawnAtType.First) {
          List<GameObject> list = this.settings.useObject.GetObjects(schematic);
          // Only the first non-null target is used. An empty list, or one with only nulls, spawns
          // nothing.
          for (int i = 0; i < list.Count; i++) {
            if (list[i] != null) {
              SpawnAtObject(list[i]);
              break;
            }
          }
          // The list came from the pool and is returned once it is no longer needed.
          Maki.Pooling.GameObjectLists.Add(list);
          schematic.NodeFinished(this.settings.next);
        } else if (SpawnAtType.All == this.settings.objectType) {
          if (this.list != null) {
            Maki.Pooling.GameObjectLists.Add(this.list);
          }
          // The index starts at 0, so Continue spawns at the first target within this constructor.
          this.list = this.settings.useObject.GetObjects(schematic);
          this.index = 0;
          // An empty list returns straight to the pool and finishes without spawning.
          if (this.list.Count > 0) {
            timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
            Continue();
            // When waitBetween is set, Continue finishes the node after the last target. Otherwise
            // it is finished here, after the first spawn.
            if (!this.settings.waitBetween) {
              schematic.NodeFinished(this.settings.next);
            }
          } else {
            Maki.Pooling.GameObjectLists.Add(this.list);
            this.list = null;
            schematic.NodeFinished(this.settings.next);
          }
        } else if (SpawnAtType.Center == this.settings.objectType) {
          Vector3 pos = Vector3.zero, rot = Vector3.zero;
          var objectsList = this.settings.useObject.GetObjects(schematic);
          // All objects go into the center calculation. The list is returned before spawning, and
          // the instance has no parent, so it is never mounted.
          TransformHelper.GetCenterPosRot(objectsList, ref pos, ref rot);
          Maki.Pooling.GameObjectLists.Add(objectsList);
          Spawn(pos, rot, this.settings.setScale, this.settings.scale, null);
          schematic.NodeFinished(this.settings.next);
        } else if (SpawnAtType.Random == this.settings.objectType) {
          var objectsList = this.settings.useObject.GetObjects(schematic);
          if (objectsList.Count > 0) {
            // A single random pick. If that entry is null, nothing is spawned and no other entry
            // is tried.
            int i = UnityWrapper.Range(0, objectsList.Count);
            if (objectsList[i] != null) {
              SpawnAtObject(objectsList[i]);
            }
          }
          Maki.Pooling.GameObjectLists.Add(objectsList);
          schematic.NodeFinished(this.settings.next);
        } else {
          // For an objectType outside the known values, the node just finishes.
          schematic.NodeFinished(this.settings.next);
        }
      }

      /// <summary>
      /// Spawns at the current target, moves on by one, and then either schedules the next step
      /// through StartContinue with timeBetween or, at zero or below, calls itself right away. With
      /// three targets and no delay, this means three nested calls in one go.
      /// </summary>
      public override void Continue() {
        if (this.list[index] != null) {
          SpawnAtObject(this.list[index]);
        }
        this.index++;
        if (this.list != null && this.index < this.list.Count) {
          if (this.timeBetween > 0) {
            this.schematic.StartContinue(this.timeBetween, this);
          } else {
            Continue();
          }
        } else {
          // After the last target, the list goes back to the pool and the state is reset. The node
          // is only finished here when waitBetween is set, because otherwise the constructor has
          // already done it.
          Maki.Pooling.GameObjectLists.Add(this.list);
          this.list = null;
          this.index = 0;
          if (this.settings.waitBetween) {
            this.schematic.NodeFinished(this.settings.next);
          }
        }
      }

      /// <summary>
      /// Position and rotation come from the target's transform, using mount rules when mounting
      /// and place rules when not. The target becomes the parent candidate for Spawn.
      /// </summary>
      void SpawnAtObject(GameObject gameObject) {
        Vector3 position = Vector3.zero, rotation = Vector3.zero;
        if (this.settings.mount) {
          this.settings.place.GetMountTo(gameObject.transform, ref position, ref rotation);
        } else {
          this.settings.place.GetPlace(gameObject.transform, ref position, ref rotation);
        }
        Spawn(position, rotation, this.settings.place.setScale, (this.settings.place.setScale) ? this.settings.place.scale : Vector3.one, gameObject);
      }

      /// <summary>
      /// When SpawnPrefab returns null, nothing else happens for this spawn, including audio and
      /// selection.
      /// </summary>
      void Spawn(Vector3 pos, Vector3 rot, bool setScale, Vector3 sc, GameObject parent) {
        GameObject gameObject = this.schematic.SpawnPrefab(this.settings.id, this.settings.usePrefabPosition, pos, this.settings.usePrefabRotation, rot, this.settings.keepReference, this.settings.addPrefabSaver);
        if (gameObject != null) {
          gameObject.SetActive(true);
          // Scale is applied before parenting unless the instance is mounted and scaleAfterMount
          // is set. Because Unity's SetParent keeps the world transform, scaling before parenting
          // fixes the world scale, while scaling after parenting makes sc the local scale under
          // the mount child.
          if (setScale && (!this.settings.mount || !this.settings.place.scaleAfterMount)) {
            gameObject.transform.localScale = sc;
          }
          if (this.settings.setName) {
            gameObject.name = this.settings.name.GetValue(this.schematic);
          }
          if (parent != null) {
            if (this.settings.mount) {
              // The actual parent is the child transform that childObject selects under the
              // target, not necessarily the target itself.
              gameObject.transform.SetParent(this.settings.place.childObject.GetChild(parent.transform));
              if (setScale && this.settings.place.scaleAfterMount) {
                gameObject.transform.localScale = sc;
              }
            }
          }
          if (this.settings.useAudio) {
            PlayAudio(gameObject);
          }
          UseObject(gameObject);
        }
      }

      /// <summary>
      /// With a sound type, every ISoundAssignment on the spawned instance is asked in order, and
      /// the first non-null clip wins. With no clip, nothing plays.
      /// </summary>
      void PlayAudio(GameObject gameObject) {
        AudioClip clip = null;
        if (this.settings.useSoundType) {
          SoundTypeAsset type = settings.soundType;
          if (type != null) {
            ISoundAssignment[] assignments = gameObject.GetComponents<ISoundAssignment>();
            if (assignments != null) {
              for (int i = 0; i < assignments.Length; i++) {
                clip = assignments[i].GetClip(type);
                if (clip != null) {
                  break;
                }
              }
            }
          }
        } else {
          // Without a sound type, the clip comes from the node's own audio clip selection,
          // resolved through the schematic.
          clip = this.settings.audioClip.GetAudioClip(this.schematic);
        }
        if (clip != null) {
          this.settings.audio.PlayAudio(gameObject, clip, this.schematic);
        }
      }

      /// <summary>
      /// In All mode each spawn runs this in turn, so for SelectedObject the last spawned instance
      /// ends up selected. If it has no SelectableObject, GetComponent gives null, which becomes
      /// the selection.
      /// </summary>
      void UseObject(GameObject gameObject) {
        if (UsedObjectChange.SelectedData == this.settings.useObjectChange) {
          this.settings.dataChange.Change(gameObject, this.schematic, first);
        } else if (UsedObjectChange.SelectedObject == this.settings.useObjectChange) {
          Maki.Game.Interactions.Selected = gameObject.GetComponent<SelectableObject>();
        }
        // Cleared after any use, even when useObjectChange is None, so only the first spawn of
        // this runtime sees true.
        first = false;
      }
    }

    public override void Execute(Schematic schematic) {
      // The constructor does all the work. No reference is kept here, so the later steps of All
      // mode rely on the runtime having been handed to StartContinue.
      new Runtime(this, schematic);
    }

    /// <summary>
    /// Sample outputs are "Prefab 2: Spawn ID 4" for a spawn point, or the object selection text
    /// with " (mount)" added when mounting.
    /// </summary>
    public override string GetNodeDetails() {
      if (SpawnTarget.SpawnPoint == this.targetType) {
        return "Prefab " + this.id + ": Spawn ID " + this.spawnID;
      } else if (SpawnTarget.Position == this.targetType) {
        return "Prefab " + this.id + ": " + this.position;
      } else if (this.targetType == SpawnTarget.Object) {
        return "Prefab " + this.id + ": " + this.useObject + (mount ? " (mount)" : "");
      } else {
        return "Prefab " + this.id;
      }
    }

    public override Color EditorColor {
      get {
        return Maki.EditorSettings.gameObjectNodeColor;
      }
    }

    #endregion
  }
}
