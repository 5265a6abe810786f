using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// An animation template: an animation that is played on or stopped for a game object, either
	/// a legacy animation (Animation component) or a Mecanim state (Animator component), found on
	/// the call's user or its children.
	/// </summary>
	public class AnimationTemplate : BaseIndexData
	{
		[EditorHelp("Name", "The name of the animation template.", "")]
		[EditorFoldout("Template Settings", "Set the name and animation system of the animation template.", "")]
		[EditorWidth(true)]
		public string name = "";

		[EditorHelp("Animation System", "Select the animation system that will be used:\n- Legacy: An animation of an 'Animation' component.\n- Mecanim: A state of an 'Animator' component.", "")]
		[EditorEndFoldout]
		public AnimationSystem system = AnimationSystem.Legacy;

		// legacy
		[EditorHelp("Animation Name", "The name of the animation of the 'Animation' component.", "")]
		[EditorFoldout("Legacy Animation", "The animation of the 'Animation' component.", "")]
		[EditorCondition("system", AnimationSystem.Legacy)]
		[EditorEndCondition]
		[EditorEndFoldout]
		[EditorWidth(true)]
		public string animationName = "";

		// mecanim
		[EditorHelp("Play Mode", "Select how the state will be played:\n- None: No state is played.\n- Play: Uses Animator.Play to play the state directly.\n- Cross Fade: Uses Animator.CrossFade to fade from the current state to the state.", "")]
		[EditorFoldout("Mecanim Animation", "The state of the 'Animator' component.", "")]
		[EditorCondition("system", AnimationSystem.Mecanim)]
		public MecanimPlayMode playMode = MecanimPlayMode.Play;

		[EditorHelp("State Name", "The name of the animation state (without layer name).", "")]
		[EditorWidth(true)]
		public string stateName = "";

		[EditorHelp("Layer Index", "The index of the AnimatorController layer the animation state is on.", "")]
		public int layer = 0;

		[EditorHelp("Transition Duration (s)", "The time in seconds used to transition from the current state to the state.", "")]
		[EditorCondition("playMode", MecanimPlayMode.CrossFade)]
		[EditorEndCondition]
		[EditorLimit(0.0f, false)]
		public float transitionDuration = 0.1f;

		[EditorHelp("Stop State Name", "The name of the state played (on the same layer) when the animation is stopped.\nIf empty, stopping changes nothing.", "")]
		[EditorWidth(true)]
		public string stopStateName = "";

		[EditorHelp("Duration Type", "Select how the animation's duration is found:\n- Fixed: A defined duration.\n- Animation Clip: The length of an animation clip of the animator's controller.", "")]
		[EditorSeparator]
		public MecanimDurationType durationType = MecanimDurationType.Fixed;

		[EditorHelp("Duration (s)", "The duration of the state's animation.", "")]
		[EditorIndent]
		[EditorLimit(0.0f, false)]
		[EditorCondition("durationType", MecanimDurationType.Fixed)]
		[EditorEndCondition]
		public float duration = 0;

		[EditorHelp("Animation Clip Name", "The name of the animation clip whose length is used.\nIf empty, the state name is used.", "")]
		[EditorIndent]
		[EditorWidth(true)]
		[EditorCondition("durationType", MecanimDurationType.AnimationClip)]
		[EditorEndCondition(2)]
		[EditorEndFoldout]
		public string durationClipName = "";

		public AnimationTemplate()
		{
		}

		public override string EditorName
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Plays the animation on the call's user (or its children).
		/// </summary>
		/// <param name="call">The call, its user is the animated game object.</param>
		/// <returns>The played animation and its length, AnimInfo.None if nothing was played.</returns>
		public virtual AnimInfo Play(DataCall call)
		{
			GameObject gameObject = call != null ? call.UserGameObject : null;
			if(AnimationSystem.Legacy == system)
			{
				Animation animation = ComponentHelper.GetInChildren<Animation>(gameObject);
				AnimationState state = animation != null && animationName != "" ? animation[animationName] : null;
				if(state != null)
				{
					// an enabled state with full weight plays from its start
					state.enabled = true;
					state.weight = 1;
					state.time = 0;
					return new AnimInfo(AnimationSystem.Legacy, animationName,
						AnimationHelper.GetLength(animation, animationName));
				}
			}
			else if(AnimationSystem.Mecanim == system)
			{
				Animator animator = ComponentHelper.GetInChildren<Animator>(gameObject);
				if(animator != null && MecanimPlayMode.None != playMode && stateName != "")
				{
					if(MecanimPlayMode.CrossFade == playMode)
					{
						animator.CrossFade(stateName, Mathf.Max(0, transitionDuration), layer);
					}
					else
					{
						animator.Play(stateName, layer);
					}
					float length = MecanimDurationType.AnimationClip == durationType ?
						AnimationHelper.GetClipLength(animator, durationClipName != "" ? durationClipName : stateName) :
						duration;
					return new AnimInfo(AnimationSystem.Mecanim, stateName, length);
				}
			}
			return AnimInfo.None;
		}

		/// <summary>
		/// Stops the animation on the call's user (or its children): a legacy animation is
		/// disabled and rewound, a Mecanim animator plays the stop state.
		/// </summary>
		/// <param name="call">The call, its user is the animated game object.</param>
		public virtual void Stop(DataCall call)
		{
			GameObject gameObject = call != null ? call.UserGameObject : null;
			if(AnimationSystem.Legacy == system)
			{
				Animation animation = ComponentHelper.GetInChildren<Animation>(gameObject);
				AnimationState state = animation != null && animationName != "" ? animation[animationName] : null;
				if(state != null)
				{
					state.enabled = false;
					state.time = 0;
				}
			}
			else if(AnimationSystem.Mecanim == system)
			{
				Animator animator = ComponentHelper.GetInChildren<Animator>(gameObject);
				if(animator != null && stopStateName != "")
				{
					animator.Play(stopStateName, layer);
				}
			}
		}
	}
}
