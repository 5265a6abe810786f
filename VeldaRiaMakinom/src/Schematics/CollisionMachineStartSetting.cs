/*
 * Decides whether collision-type physics callbacks may start a machine, for both 3D and 2D
 * physics, particles and character controllers. Each Check method first requires that callback's
 * start flag, then optionally that the colliding object be a hierarchy root, then calls CanStart.
 * The override of CanStart filters the starting object by layer and by player status or custom
 * object checks before the base check on the machine's active state and conditions. The 2D methods
 * share their flags with the 3D ones. AddComponent attaches a CollisionMachineComponent referring
 * back to this instance.
 */
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics {
	[EditorSettingInfo ("Collision", "Starts upon collision, e.g. when the player collides with the machine's game object.")]
	public class CollisionMachineStartSetting : BaseMachineStartSetting {
		[EditorHelp ("Collision Enter", "Starts when a game object starts colliding with the machine's game object (OnCollisionEnter, OnCollisionEnter2D).")] [EditorTitleLabel("Start Types")]
		public bool isCollisionEnter = false;
		[EditorHelp ("Collision Stay", "Starts while a game object is colliding with the machine's game object (OnCollisionStay, OnCollisionStay2D).")]
		public bool isCollisionStay = false;
		[EditorHelp ("Collision Exit", "Starts when a game object stops colliding with the machine's game object (OnCollisionExit, OnCollisionExit2D).")]
		public bool isCollisionExit = false;
		[EditorHelp ("Particle Collision", "Starts when a particle collides with the machine's game object (OnParticleCollision).")]
		public bool isParticleCollision = false;
		[EditorHelp ("Controller Collider Hit", "Starts when a CharacterController collides with the machine's game object (OnControllerColliderHit).")]
		public bool isControllerColliderHit = false;


		/// <summary>
		/// The root test compares the colliding transform with its own root, so it passes only for
		/// objects that have no parent.
		/// </summary>
		[EditorHelp ("Start By Root", "This machine will only be started when the root object " +
			"of the starting object causes the collision event.")]
		[EditorFoldout ("Starting Objects", "Optionally use conditions on the starting object, e.g. only start by root or start by other objects than the player.", "", initialState = false)]
		public bool startByRoot = false;
		[EditorHelp ("Start By Other", "The machine can be started by other objects than the player.")]
		public bool startByOther = false;
		/// <summary>
		/// Chooses whether all or just one entry in startObjectCheck must accept the starting
		/// object. It only applies when startByOther is set.
		/// </summary>
		[EditorHelp ("Needed", "Either all or only one check must be valid.")]
		[EditorCondition ("startByOther", true)]
		public Needed needed = Needed.One;
		[EditorArray ("Add Check", "Adds a check to determine if the game object can start the machine.", "", "Remove", "Removes this check.", "", enbox = true)]
		[EditorEndFoldout, EditorEndCondition, EditorAutoInit]
		public MachineStartObjectCheck[] startObjectCheck;

		[EditorHelp ("Limit Layers", "Limit the layers that can start the machine.")]
		[EditorFoldout ("Layer Limitation", "Optionally limit the layers that can start the machine.", "", initialState = false)]
		public bool limitLayers = false;
		[EditorHelp ("Layer Mask", "Select the layers that can interact with the machine.")]
		[EditorEndFoldout ,EditorCondition ("limitLayers", true), EditorEndCondition]
		public LayerMask layerMask = -1;


		public virtual void DisableAll() {
			isCollisionEnter = false;
			isCollisionStay = false;
			isCollisionExit = false;
			isParticleCollision = false;
			isControllerColliderHit = false;
		}

		public virtual void GetUsedStartTypeNames(ref System.Collections.Generic.List<string> list) {
			if (isCollisionEnter) {
				list.Add ("Collision Enter");
			}
			if (isCollisionStay) {
				list.Add ("Collision Stay");
			}
			if (isCollisionExit) {
				list.Add ("Collision Exit");
			}
			if (isParticleCollision) {
				list.Add ("Particle Collision");
			}
			if (isControllerColliderHit) {
				list.Add ("Controller Collider Hit");
			}
		}

		public override BaseMachineComponent AddComponent(GameObject gameObject) {
			CollisionMachineComponent result = gameObject.AddComponent<CollisionMachineComponent> ();
			result.settings.startSetting = this;
			return result;
		}


		/// <summary>
		/// The starting-object filter runs first; when it fails, the base activity and condition
		/// checks are skipped.
		/// </summary>
		public override bool CanStart (BaseConditionComponent machine, GameObject startingObject) {
			return CheckStartObject (startingObject) && base.CanStart (machine, startingObject);
		}

		/// <summary>
		/// The layer passes when OR-ing its bit leaves the mask unchanged, meaning the bit was
		/// already set. With mask 0b0101, layer 2 gives 0b0101 and passes, while layer 1 gives
		/// 0b0111 and fails. With startByOther off, only the player is accepted; with it on, only
		/// startObjectCheck decides, so the player passes only if those checks accept it.
		/// </summary>
		private bool CheckStartObject(GameObject startingObject) {
			return (!limitLayers || layerMask.value == (layerMask.value | (1 << startingObject.layer))) &&
			((!startByOther && Maki.Game.Player.IsPlayer (startingObject)) || 
			(startByOther && MachineStartObjectCheck.CheckObject (startingObject, needed, startObjectCheck)));
		}


		/// <summary>
		/// The callback flag is tested first, so a disabled start type never reaches the root or
		/// condition checks.
		/// </summary>
		public virtual bool CheckCollisionEnter<T> (T component, Collision collision) 
			where T : BaseConditionComponent {
			return isCollisionEnter && (!startByRoot || collision.transform == collision.transform.root) && 
				CanStart (component, collision.gameObject);
		}

		public virtual bool CheckCollisionStay<T>(T component, Collision collision) 
			where T : BaseConditionComponent {
			return isCollisionStay && (!startByRoot || collision.transform == collision.transform.root) && 
				CanStart (component, collision.gameObject);
		}

		public virtual bool CheckCollisionExit<T>(T component, Collision collision) 
			where T : BaseConditionComponent {
			return isCollisionExit && (!startByRoot || collision.transform == collision.transform.root) && 
				CanStart (component, collision.gameObject);
		}

		/// <summary>
		/// Particle collisions deliver the other game object directly, so the root test and
		/// CanStart use it as is.
		/// </summary>
		public virtual bool CheckParticleCollision<T>(T component, GameObject other) 
			where T : BaseConditionComponent {
			return isParticleCollision && (!startByRoot || other.transform == other.transform.root) && 
				CanStart (component, other);
		}

		/// <summary>
		/// Uses the game object and transform reported by the controller hit as the starting
		/// object.
		/// </summary>
		public virtual bool CheckControllerColliderHit<T>(T component, ControllerColliderHit hit) 
			where T : BaseConditionComponent {
			return isControllerColliderHit && (!startByRoot || hit.transform == hit.transform.root) && 
				CanStart (component, hit.gameObject);
		}

		/// <summary>
		/// Reuses isCollisionEnter, so enabling Collision Enter covers both the 3D and 2D
		/// callbacks. Stay and Exit below follow the same pairing.
		/// </summary>
		public virtual bool CheckCollisionEnter2D<T>(T component, Collision2D collision) 
			where T : BaseConditionComponent {
			return isCollisionEnter && (!startByRoot || collision.transform == collision.transform.root) && 
				CanStart (component, collision.gameObject);
		}

		public virtual bool CheckCollisionStay2D<T>(T component, Collision2D collision) 
			where T : BaseConditionComponent {
			return isCollisionStay && (!startByRoot || collision.transform == collision.transform.root) && 
				CanStart (component, collision.gameObject);
		}

		public virtual bool CheckCollisionExit2D<T>(T component, Collision2D collision) 
			where T : BaseConditionComponent {
			return isCollisionExit && (!startByRoot || collision.transform == collision.transform.root) && 
				CanStart (component, collision.gameObject);
		}
	}
}
