/*
 * Holds the game-control interaction settings: the mode that decides where the interact key looks
 * for interactions, the interaction distances, the cursor raycast options, and nested settings for
 * the interaction controller prefab, the selected object's range and a line-of-sight check. The
 * mode properties each compare the stored mode against one enum value. AddInteractionController
 * puts a prefab instance under a game object only when no 'Interaction Controller' exists anywhere
 * below it yet. The line-of-sight Check casts one ray from the user toward the target and passes
 * when the first thing hit belongs to the target or the user.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Where the interaction key looks for interactions.
	/// </summary>
	public enum InteractionMode
	{
		/// <summary>
		/// The explicit 0 makes this the enum's default value, so a field that is never assigned
		/// falls back to using only interaction controllers.
		/// </summary>
		InteractionController = 0,
		SelectedObject,
		BothControllerFirst,
		BothSelectedFirst
	}

	/// <summary>
	/// The interaction settings of the game controls: how the player interacts with interaction
	/// machines (interaction controllers, the selected object, the cursor), the interaction key and
	/// the default distances.
	/// </summary>
	public class InteractionSetting : BaseData
	{
		#region Interaction

		[EditorHelp("Interaction Mode", "Select how the 'Interact Key' finds interactions:\n" +
			"- Interaction Controller: Interactions in the trigger of the player's 'Interaction Controller' components.\n" +
			"- Selected Object: Interactions on the selected object ('Selectable Object' component).\n" +
			"- Both (Controller First): Both, the interaction controllers are used first.\n" +
			"- Both (Selected First): Both, the selected object is used first.")]
		[EditorFoldout("Interaction Settings", "Define how the player interacts with machines.", "")]
		public InteractionMode interactionMode = InteractionMode.InteractionController;

		[EditorHelp("Interact Key", "Select the input key used to interact.")]
		[EditorSeparator]
		public AssetSelection<InputKeyAsset> interactKey = new AssetSelection<InputKeyAsset>();

		[EditorHelp("Max Interaction Distance", "The maximum distance in world units to allow starting an interaction by pressing the 'Interact Key'.\nSet to -1 to allow interaction without checking the distance.\nThis setting can be overridden by the individual interactions.")]
		[EditorLabel("-1 = No distance limit")]
		[EditorLimit(-1f)]
		[EditorSeparator]
		public float maxInteractionDistance = 3f;

		[EditorHelp("Max Mouse Distance", "The maximum distance in world units to allow starting an interaction by mouse/touch.\nSet to 0 to not allow clicking.\nSet to -1 to allow clicking without checking the distance.\nThis setting can be overridden by the individual interactions.")]
		[EditorLabel("0 = No click interaction\n-1 = No distance limit")]
		[EditorLimit(-1f)]
		[EditorEndFoldout]
		public float maxMouseDistance = 3f;

		[EditorFoldout("Interaction Controller", "The prefab added as 'Interaction Controller' to game objects, e.g. by the 'Add Interaction Controller' node.", "")]
		[EditorEndFoldout]
		public InteractionControllerSetting interactionController = new InteractionControllerSetting();

		[EditorFoldout("Selected Object", "Interactions with the selected object.", "")]
		[EditorEndFoldout]
		public InteractionSelectedObjectSetting selectedObject = new InteractionSelectedObjectSetting();

		[EditorFoldout("Line Of Sight", "Optionally require a free line of sight between the player and an interaction.", "")]
		[EditorEndFoldout]
		public InteractionLineOfSight lineOfSight = new InteractionLineOfSight();

		#endregion


		#region Cursor

		[EditorHelp("Start Cursor Interaction", "The 'Interact Key' starts the interaction of the game object below the cursor when no other interaction was started.")]
		[EditorFoldout("Cursor Interactions", "The interactions of the game object below the mouse cursor, found by a raycast.", "")]
		public bool startCursorInteraction = false;

		[EditorHelp("Raycast Distance", "The distance of the raycast from the cursor into the scene.")]
		[EditorLimit(0f, false)]
		public float cusrorRaycastDistance = 100f;

		/// <summary>
		/// In Unity a layer mask of -1 has all bits set, so by default the cursor raycast can hit
		/// every layer.
		/// </summary>
		[EditorHelp("Layer Mask", "Select the layers the raycast can hit.")]
		public LayerMask cusrorLayerMask = -1;

		[EditorHelp("Use", "Select which interactions of the hit game object are used:\n" +
			"- Only Hit: Only on the hit game object.\n" +
			"- In Children: On the hit game object and its children.\n" +
			"- In Parent: On the hit game object and its parents.\n" +
			"- In Children First: Children, if none found the parents.\n" +
			"- In Parent First: Parents, if none found the children.\n" +
			"- All: Children and parents.")]
		public InteractionRaycastUse cursorUse = InteractionRaycastUse.OnlyHit;

		[EditorHelp("From Root", "Use the root of the hit game object.")]
		[EditorEndFoldout]
		public bool cursorFromRoot = false;

		#endregion


		public InteractionSetting()
		{
		}


		#region Mode

		/// <summary>
		/// Each of these four properties is true for exactly one mode value, so for any defined
		/// mode exactly one of them is true.
		/// </summary>
		public bool IsInteractionController
		{
			get { return InteractionMode.InteractionController == this.interactionMode; }
		}

		public bool IsSelectedObject
		{
			get { return InteractionMode.SelectedObject == this.interactionMode; }
		}

		public bool IsBothController
		{
			get { return InteractionMode.BothControllerFirst == this.interactionMode; }
		}

		public bool IsBothSelected
		{
			get { return InteractionMode.BothSelectedFirst == this.interactionMode; }
		}

		#endregion
	}

	/// <summary>
	/// The prefab used as interaction controller.
	/// </summary>
	public class InteractionControllerSetting : BaseData
	{
		[EditorHelp("Prefab", "Select the prefab with the 'Interaction Controller' component (and a trigger collider).")]
		public AssetSource<GameObject> prefab = new AssetSource<GameObject>();

		[EditorHelp("Offset", "The local position of the controller on the game object.")]
		public Vector3 offset = Vector3.zero;

		public InteractionControllerSetting()
		{
		}

		/// <summary>
		/// Adds an instance of the prefab as child of the game object, if the game object has no
		/// 'Interaction Controller' component yet.
		/// </summary>
		/// <returns>The added controller object, or null.</returns>
		public GameObject AddInteractionController(GameObject gameObject)
		{
			GameObject prefabObject = this.prefab;
			// GetComponentInChildren with true also finds inactive components and checks the
			// object itself, so a disabled controller anywhere in the hierarchy still blocks
			// adding a second one.
			if(gameObject != null && prefabObject != null &&
				gameObject.GetComponentInChildren<InteractionController>(true) == null)
			{
				GameObject instance = UnityEngine.Object.Instantiate(prefabObject);
				// Passing false to SetParent keeps the instance's local values instead of its
				// world position, and the next two lines then overwrite them. The controller
				// therefore sits at the offset in the parent's space with the parent's rotation,
				// whatever transform the prefab had.
				instance.transform.SetParent(gameObject.transform, false);
				instance.transform.localPosition = this.offset;
				instance.transform.localRotation = Quaternion.identity;
				return instance;
			}
			return null;
		}
	}

	/// <summary>
	/// Interactions with the selected object.
	/// </summary>
	public class InteractionSelectedObjectSetting : BaseData
	{
		[EditorHelp("Limit Range", "The selected object must be within range of the player to interact with it.")]
		public bool soLimitRange = false;

		[EditorCondition("soLimitRange", true)]
		[EditorEndCondition]
		public RangeValue soRange = new RangeValue(5);

		public InteractionSelectedObjectSetting()
		{
		}
	}

	/// <summary>
	/// An optional line of sight check between the user and an interaction, done by a raycast.
	/// </summary>
	public class InteractionLineOfSight : BaseData
	{
		[EditorHelp("Check Line Of Sight", "A raycast from the user to the interaction's game object must not hit anything else.")]
		public bool check = false;

		[EditorHelp("Layer Mask", "Select the layers that can block the line of sight.")]
		[EditorCondition("check", true)]
		public LayerMask layerMask = -1;

		[EditorHelp("User Offset", "Offset added to the user's position (e.g. the eye height).")]
		public Vector3 userOffset = Vector3.zero;

		[EditorHelp("Target Offset", "Offset added to the interaction's position.")]
		[EditorEndCondition]
		public Vector3 targetOffset = Vector3.zero;

		public InteractionLineOfSight()
		{
		}

		/// <summary>
		/// True if the check isn't used, or the raycast from the user to the target hits nothing
		/// or only the target (or its children/parents).
		/// </summary>
		public bool Check(GameObject user, GameObject target)
		{
			// When the check is off, or the user or target is missing, no ray is cast and the
			// result is true.
			if(this.check && user != null && target != null)
			{
				Vector3 origin = user.transform.position + this.userOffset;
				// Both offsets are applied before the direction is built. Example: a user at
				// (0,0,0) with a user offset of (0,1.6,0) and a target at (0,0,4) give a direction
				// of (0,-1.6,4) and a distance of about 4.31.
				Vector3 direction = (target.transform.position + this.targetOffset) - origin;
				float distance = direction.magnitude;
				RaycastOutput output;
				// The distance > 0 test prevents dividing by zero when the direction is
				// normalised. If the two points coincide, no ray is cast and the check passes.
				if(distance > 0 &&
					RaycastHelper.Raycast(Maki.GameSettings.raycastType, origin, direction / distance, out output, distance, this.layerMask) &&
					output.transform != null)
				{
					// A hit only fails the check when it is unrelated to both objects. IsChildOf
					// is also true for the transform itself, so hitting the target, one of its
					// children or parents, or the user's own hierarchy still counts as a free line
					// of sight.
					return output.transform.IsChildOf(target.transform) ||
						target.transform.IsChildOf(output.transform) ||
						output.transform.IsChildOf(user.transform);
				}
			}
			// This is also reached when the ray hits nothing, so an empty path between the two
			// points counts as a free line of sight.
			return true;
		}
	}
}
