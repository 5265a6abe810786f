// Part of the stand-in for the Unity engine: animation components (Animator, Animation and their data); values are held, nothing is animated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	#region Enums
	/// <summary>
	/// Stands in for Unity's animation components: the Animator, the legacy Animation with its
	/// states, constraints and the playable director store the values they are given and return
	/// them, and no method advances time or evaluates a pose.
	/// </summary>
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
	public enum AvatarIKGoal { LeftFoot = 0, RightFoot = 1, LeftHand = 2, RightHand = 3 }
	public enum AvatarTarget { Root = 0, Body = 1, LeftFoot = 2, RightFoot = 3, LeftHand = 4, RightHand = 5 }
	public enum HumanBodyBones
	{
		Hips = 0, LeftUpperLeg = 1, RightUpperLeg = 2, LeftLowerLeg = 3, RightLowerLeg = 4, LeftFoot = 5, RightFoot = 6,
		Spine = 7, Chest = 8, Neck = 9, Head = 10, LeftShoulder = 11, RightShoulder = 12, LeftUpperArm = 13,
		RightUpperArm = 14, LeftLowerArm = 15, RightLowerArm = 16, LeftHand = 17, RightHand = 18, LeftToes = 19,
		RightToes = 20, LeftEye = 21, RightEye = 22, Jaw = 23, UpperChest = 54, LastBone = 55
	}
	#endregion

	/// <summary>An animation clip asset: a name and a length in seconds.</summary>
	public class AnimationClip : Object
	{
		public float length;
		public float frameRate = 60;
		public WrapMode wrapMode;
	}

	/// <summary>An animator controller asset: the clips it uses.</summary>
	public class RuntimeAnimatorController : Object
	{
		private AnimationClip[] clips = new AnimationClip[0];

		public AnimationClip[] animationClips
		{
			get { return this.clips; }
			set { this.clips = value ?? new AnimationClip[0]; }
		}
	}

	/// <summary>Information about an animator state.</summary>
	public struct AnimatorStateInfo
	{
		internal int m_FullPath;
		internal int m_Name;
		internal int m_Tag;
		internal float m_Length;
		internal float m_NormalizedTime;
		internal bool m_Loop;

		public int fullPathHash { get { return m_FullPath; } }
		public int shortNameHash { get { return m_Name; } }
		public int tagHash { get { return m_Tag; } }
		public float length { get { return m_Length; } }
		public float normalizedTime { get { return m_NormalizedTime; } }
		public bool loop { get { return m_Loop; } }
	}

	/// <summary>
	/// The Mecanim animator: holds its values, parameters and the state last asked for per layer.
	/// Nothing is animated: root motion, IK and bone values are what was set.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		private readonly Dictionary<int, int> integers = new Dictionary<int, int>();
		private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
		private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		private readonly Dictionary<int, int> layerStates = new Dictionary<int, int>();
		private readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
		private readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
		private readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
		private readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();

		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1;
		public AnimatorCullingMode cullingMode = AnimatorCullingMode.AlwaysAnimate;
		public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
		public float feetPivotActive;

		public Vector3 bodyPosition;
		public Quaternion bodyRotation = Quaternion.identity;
		public Vector3 rootPosition;
		public Quaternion rootRotation = Quaternion.identity;
		public Vector3 deltaPosition { get; private set; }
		public Quaternion deltaRotation { get; private set; } = Quaternion.identity;
		public Vector3 pivotPosition { get; private set; }
		public Vector3 targetPosition { get; private set; }
		public Quaternion targetRotation { get; private set; } = Quaternion.identity;

		private Vector3 lookAtPosition;
		private float lookAtWeight;

		public static int StringToHash(string name)
		{
			// the same stable hash for the same name
			int hash = 0;
			if(name != null)
			{
				foreach(char c in name)
				{
					// This multiply-by-31 hash gives other numbers than Unity's StringToHash, so
					// hash constants taken from Unity do not match names hashed here.
					hash = unchecked(hash * 31 + c);
				}
			}
			return hash;
		}

		#region Parameters
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		/// <summary>
		/// An unknown parameter gives false here with no message; Unity also logs a warning that
		/// the parameter does not exist.
		/// </summary>
		public bool GetBool(int id) { bool value; return this.bools.TryGetValue(id, out value) && value; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { this.bools[id] = value; }
		/// <summary>Triggers are kept with the bools; nothing consumes them in the stand-in.</summary>
		public void SetTrigger(string name) { SetBool(StringToHash(name), true); }
		public void ResetTrigger(string name) { SetBool(StringToHash(name), false); }

		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float value; return this.floats.TryGetValue(id, out value) ? value : 0; }
		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { this.floats[id] = value; }

		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int value; return this.integers.TryGetValue(id, out value) ? value : 0; }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { this.integers[id] = value; }
		#endregion

		#region States
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// Layer -1 always means layer 0 here and normalizedTime is ignored; in Unity -1
			// searches the layers for the state, and the change only shows after the next animator
			// update.
			this.layerStates[layer < 0 ? 0 : layer] = stateNameHash;
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1,
			float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0.0f)
		{
			// The transition duration and times are ignored, so the state switches at once instead
			// of blending as in Unity.
			Play(StringToHash(stateName), layer, normalizedTimeOffset);
		}

		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1,
			float normalizedTimeOffset = float.NegativeInfinity, float normalizedTransitionTime = 0.0f)
		{
			Play(stateHashName, layer, normalizedTimeOffset);
		}

		/// <summary>The state last asked for on the layer (only its name hash is known).</summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// Only the name and path hashes are filled; tag, length, normalizedTime and loop stay
			// zero or false, where Unity reports them for the playing state.
			AnimatorStateInfo info = new AnimatorStateInfo();
			int hash;
			if(this.layerStates.TryGetValue(layerIndex, out hash))
			{
				info.m_Name = hash;
				info.m_FullPath = hash;
			}
			return info;
		}

		public float GetLayerWeight(int layerIndex)
		{
			float value;
			return this.layerWeights.TryGetValue(layerIndex, out value) ? value : (layerIndex == 0 ? 1 : 0);
		}

		public void SetLayerWeight(int layerIndex, float weight)
		{
			this.layerWeights[layerIndex] = weight;
		}

		/// <summary>Forgets the parameters and states, as a rebind resets the animator.</summary>
		public void Rebind()
		{
			this.floats.Clear();
			this.integers.Clear();
			this.bools.Clear();
			this.layerStates.Clear();
		}

		/// <summary>
		/// Empty here, while Unity evaluates the animator by deltaTime.
		/// </summary>
		public void Update(float deltaTime)
		{
		}

		/// <summary>
		/// Empty here, while Unity applies the root motion to the transform.
		/// </summary>
		public void ApplyBuiltinRootMotion()
		{
		}
		#endregion

		#region IK and targets
		/// <summary>
		/// Null for every bone, where Unity returns the bone's transform on a humanoid avatar.
		/// </summary>
		public Transform GetBoneTransform(HumanBodyBones humanBoneId)
		{
			// no avatar: no bones
			return null;
		}

		public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 v; return this.ikPositions.TryGetValue(goal, out v) ? v : Vector3.zero; }
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { this.ikPositions[goal] = goalPosition; }
		public Quaternion GetIKRotation(AvatarIKGoal goal) { Quaternion q; return this.ikRotations.TryGetValue(goal, out q) ? q : Quaternion.identity; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { this.ikRotations[goal] = goalRotation; }
		public float GetIKPositionWeight(AvatarIKGoal goal) { float w; return this.ikPositionWeights.TryGetValue(goal, out w) ? w : 0; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { this.ikPositionWeights[goal] = value; }
		public float GetIKRotationWeight(AvatarIKGoal goal) { float w; return this.ikRotationWeights.TryGetValue(goal, out w) ? w : 0; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { this.ikRotationWeights[goal] = value; }

		public void SetLookAtPosition(Vector3 lookAtPosition)
		{
			this.lookAtPosition = lookAtPosition;
		}

		public void SetLookAtWeight(float weight)
		{
			this.lookAtWeight = weight;
		}

		/// <summary>
		/// Only the overall weight is kept; Unity also applies the body, head, eyes and clamp
		/// weights.
		/// </summary>
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight = 1.0f, float eyesWeight = 0.0f, float clampWeight = 0.5f)
		{
			this.lookAtWeight = weight;
		}

		/// <summary>Sets the target to match: the transform's position and rotation stand for the avatar target.</summary>
		public void SetTarget(AvatarTarget targetIndex, float targetNormalizedTime)
		{
			// targetIndex and targetNormalizedTime are ignored; Unity uses the chosen body part at
			// that time.
			this.targetPosition = transform.position;
			this.targetRotation = transform.rotation;
		}
		#endregion
	}

	/// <summary>A state of the legacy Animation component.</summary>
	public class AnimationState
	{
		private readonly Dictionary<Transform, bool> mixingTransforms = new Dictionary<Transform, bool>();

		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float weight;
		public WrapMode wrapMode;
		public float time;
		public float speed = 1;
		public int layer;
		public AnimationBlendMode blendMode = AnimationBlendMode.Blend;

		public float length
		{
			get { return this.clip != null ? this.clip.length : 0; }
		}

		public float normalizedTime
		{
			get { return this.length > 0 ? this.time / this.length : 0; }
			set { this.time = value * this.length; }
		}

		public float normalizedSpeed
		{
			get { return this.length > 0 ? this.speed / this.length : 0; }
			set { this.speed = value * this.length; }
		}

		public void AddMixingTransform(Transform mix, bool recursive = true)
		{
			this.mixingTransforms[mix] = recursive;
		}

		public void RemoveMixingTransform(Transform mix)
		{
			this.mixingTransforms.Remove(mix);
		}
	}

	/// <summary>A script on an animator state; the stand-in runs no state machine, so its messages never come.</summary>
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	/// <summary>The legacy Animation component: its states by name; a state plays from Play until Stop, its time does not advance.</summary>
	public class Animation : Behaviour
	{
		private readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip;
		public WrapMode wrapMode;
		public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;

		public AnimationState this[string name]
		{
			get { return this.states.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = this[newName];
			if(state == null)
			{
				state = new AnimationState();
				state.name = newName;
				this.states.Add(state);
			}
			state.clip = clip;
		}

		/// <summary>True while a state is enabled.</summary>
		public bool isPlaying
		{
			get { return this.states.Exists(s => s.enabled); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		/// <summary>Records the state as enabled; its time does not advance in the stand-in.</summary>
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if(state != null)
			{
				// Other states stay enabled here, while Unity's Play by default stops the
				// animations in the same layer.
				state.enabled = true;
			}
			return state != null;
		}

		public void Stop()
		{
			foreach(AnimationState state in this.states)
			{
				state.enabled = false;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if(state != null)
			{
				state.enabled = false;
			}
		}

		public void Rewind()
		{
			foreach(AnimationState state in this.states)
			{
				state.time = 0;
			}
		}

		public void Rewind(string name)
		{
			AnimationState state = this[name];
			if(state != null)
			{
				state.time = 0;
			}
		}
	}
}

namespace UnityEngine.Animations
{
	/// <summary>A source of a constraint: a transform and its weight.</summary>
	[Serializable]
	public struct ConstraintSource
	{
		public Transform sourceTransform { get; set; }
		public float weight { get; set; }
	}

	public interface IConstraint
	{
		float weight { get; set; }
		bool constraintActive { get; set; }
		bool locked { get; set; }
		int sourceCount { get; }
		int AddSource(ConstraintSource source);
		void RemoveSource(int index);
		void GetSources(List<ConstraintSource> sources);
		void SetSources(List<ConstraintSource> sources);
	}

	/// <summary>The shared part of the constraints: a weight, flags and the list of sources. Nothing is driven.</summary>
	public abstract class ConstraintBehaviour : Behaviour, IConstraint
	{
		private readonly List<ConstraintSource> sources = new List<ConstraintSource>();

		public float weight { get; set; } = 1;
		public bool constraintActive { get; set; }
		public bool locked { get; set; }

		public int sourceCount
		{
			get { return this.sources.Count; }
		}

		public int AddSource(ConstraintSource source)
		{
			this.sources.Add(source);
			return this.sources.Count - 1;
		}

		public void RemoveSource(int index)
		{
			if(index < 0 || index >= this.sources.Count)
			{
				throw new ArgumentOutOfRangeException("index");
			}
			this.sources.RemoveAt(index);
		}

		public void GetSources(List<ConstraintSource> sources)
		{
			if(sources == null)
			{
				throw new ArgumentNullException("sources");
			}
			sources.Clear();
			sources.AddRange(this.sources);
		}

		public void SetSources(List<ConstraintSource> sources)
		{
			if(sources == null)
			{
				throw new ArgumentNullException("sources");
			}
			this.sources.Clear();
			this.sources.AddRange(sources);
		}
	}

	public sealed class AimConstraint : ConstraintBehaviour { }
	public sealed class LookAtConstraint : ConstraintBehaviour { }
	public sealed class ParentConstraint : ConstraintBehaviour { }
	public sealed class PositionConstraint : ConstraintBehaviour { }
	public sealed class RotationConstraint : ConstraintBehaviour { }
	public sealed class ScaleConstraint : ConstraintBehaviour { }
}

namespace UnityEngine.Playables
{
	public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }
	public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }
	public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }

	/// <summary>A playable asset (timeline); its duration is held.</summary>
	public class PlayableAsset : ScriptableObject
	{
		public virtual double duration { get; set; }
	}

	/// <summary>
	/// Holds the asset, time and play state; Play/Pause/Stop/Resume change the state.
	/// The time does not advance by itself.
	/// </summary>
	public class PlayableDirector : Behaviour
	{
		public PlayableAsset playableAsset;
		public DirectorWrapMode extrapolationMode = DirectorWrapMode.Hold;
		public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
		public double initialTime;
		public double time;

		public PlayState state { get; private set; } = PlayState.Paused;

		public double duration
		{
			get { return this.playableAsset != null ? this.playableAsset.duration : 0; }
		}

		public void Play()
		{
			this.state = PlayState.Playing;
		}

		public void Play(PlayableAsset asset)
		{
			this.playableAsset = asset;
			this.time = this.initialTime;
			Play();
		}

		public void Play(PlayableAsset asset, DirectorWrapMode mode)
		{
			this.extrapolationMode = mode;
			Play(asset);
		}

		public void Pause()
		{
			this.state = PlayState.Paused;
		}

		public void Resume()
		{
			this.state = PlayState.Playing;
		}

		public void Stop()
		{
			this.state = PlayState.Paused;
			this.time = this.initialTime;
		}
	}
}
