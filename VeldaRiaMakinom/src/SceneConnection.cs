/*
 * Describes how a scene links to other scenes. A SceneConnection holds a scene name and a list of
 * scene changer records. Each record holds a position, its scene targets and the conditions under
 * which it is available. A record can be built from a live SceneChanger component by copying its
 * position, targets and condition settings through GetData/SetData. CheckTargets walks a record's
 * targets to test whether one leads to a given scene, collecting the other scene names it passes.
 * SceneConnectionCondition evaluates its condition list with all-or-one logic.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom {
	public class SceneConnection : BaseData {
		[EditorHelp("Scene Name", "The name of the scene.", "")]
		[EditorWidth(true)]
		public string sceneName = "";
		[EditorArray("Add Scene Changer Data", "Adds scene changer data to the list.\nThis doesn't add a real scene changer to the scene.", "", "Remove", "Removes this scene changer data.", "", foldout = true, foldoutText = new string[] { "Scene Changer", "Target and position of the scene changer in the scene.", "" })]
		public SceneConnectionSceneChanger[] sceneChanger = new SceneConnectionSceneChanger[0];

		public SceneConnection() { }

		public SceneConnection(string sceneName, SceneConnectionSceneChanger[] sceneChanger) {
			this.sceneName = sceneName;
			this.sceneChanger = sceneChanger;
		}
	}

	public class SceneConnectionCondition : BaseData {
		[EditorHelp("Needed", "Either all or just one of the conditions needs to be valid.", "")]
		public Needed needed = Needed.All;
		[EditorArray("Add Condition", "Add a condition that must be valid.", "", "Remove", "Removes this condition.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Condition", "Define the condition that must be valid.", "" })]
		public ComponentCondition[] condition = new ComponentCondition[0];

		public virtual bool HasConditions { get { return (condition.Length != 0); } }

		/// <summary>
		/// Stops early: with Needed.One the first passing condition returns true, and with
		/// Needed.All the first failing one returns false. If the loop finishes, All means every
		/// condition passed (true) and One means none did (false). An empty list always passes.
		/// Example: conditions pass, fail, pass give true at the first one for One, and false at
		/// the second one for All.
		/// </summary>
		public virtual bool Check(DataCall call) {
			if (condition.Length != 0) {
				for (int i = 0; i < condition.Length; i++) {
					if (condition[i].Check(call)) {
						if (Needed.One == needed) {
							return true;
						}
					} else {
						if (needed == Needed.All) {
							return false;
						}
					}
				}

				if (needed == Needed.All) {
					return true;
				}
				return false;
			} else {
				return true;
			}
		}
	}

	public class SceneConnectionSceneChanger : BaseData {
		[EditorHelp("Position", "The scene changer's position in the scene.", "")]
		public Vector3 position = Vector3.zero;
		[EditorArray("Add Scene Target", "Adds scene target.", "", "Remove", "Removes this scene target.", "", foldout = true, foldoutText = new string[] { "Scene Target", "Target scene and spawn ID.", "" })]
		public SceneTarget<GameObjectSelection>[] target = new SceneTarget<GameObjectSelection>[0];
		[EditorFoldout("Conditions", "The conditions when this scene changer is available.", "")]
		[EditorEndFoldout]
		public SceneConnectionCondition condition = new SceneConnectionCondition();

		public SceneConnectionSceneChanger() { }

		/// <summary>
		/// Each target is a new SceneTarget filled from the matching component target's data, and
		/// the condition is filled from the component's condition setting.
		/// </summary>
		public SceneConnectionSceneChanger(SceneChanger sceneChanger) {
			position = sceneChanger.transform.position;
			target = new SceneTarget<GameObjectSelection>[sceneChanger.settings.target.Length];
			for (int i = 0; i < target.Length; i++) {
				target[i] = new SceneTarget<GameObjectSelection>();
				target[i].SetData(sceneChanger.settings.target[i].GetData());
			}
			condition = new SceneConnectionCondition();
			condition.SetData(sceneChanger.conditionSetting.GetData());
		}

		/// <summary>
		/// Returns true as soon as a target's scene name, resolved through call, equals
		/// targetScene. Targets with reloadScene set are skipped. Every other scene name is
		/// appended to scenes only if it is not already there. On a match, names of later targets
		/// are not added.
		/// </summary>
		public bool CheckTargets(IDataCall call, string targetScene, ref List<string> scenes) {
			for (int i = 0; i < target.Length; i++) {
				if (!target[i].reloadScene) {
					string scene = target[i].sceneName.GetValue(call);
					if (scene == targetScene) {
						return true;
					} else {
						if (!scenes.Contains(scene)) {
							scenes.Add(scene);
						}
					}
				}
			}
			return false;
		}
	}
}
