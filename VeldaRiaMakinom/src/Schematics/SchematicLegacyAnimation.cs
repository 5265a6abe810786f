using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Plays or stops an animation of a legacy 'Animation' component, optionally changing the
	/// animation's layer and speed first.
	/// </summary>
	public class SchematicLegacyAnimation : BaseData
	{
		/// <summary>
		/// What a played animation reports back.
		/// </summary>
		public struct PlayInfo
		{
			/// <summary>
			/// The play time in seconds (the clip's length at the animation's speed), 0 when
			/// stopping or without the animation.
			/// </summary>
			public float length;
		}

		[EditorHelp("Animation Name", "The name of the animation.\nWhen stopping, leave empty to stop all animations.", "")]
		public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Play Mode", "Select how the animation is used:\n- Stop: The animation is stopped.\nOther modes play the animation.", "")]
		public LegacyAnimationPlayMode playType = LegacyAnimationPlayMode.Stop;

		[EditorHelp("Set Layer", "Set the layer of the animation before playing it.", "")]
		[EditorCondition("playType", LegacyAnimationPlayMode.Stop)]
		[EditorElseCondition]
		public bool setLayer = false;

		[EditorHelp("Layer", "The layer of the animation.", "")]
		[EditorCondition("setLayer", true)]
		[EditorEndCondition]
		public int layer = 0;

		[EditorHelp("Set Speed", "Set the speed of the animation before playing it.", "")]
		public bool setSpeed = false;

		[EditorHelp("Speed", "The speed of the animation (1 is the normal speed).", "")]
		[EditorCondition("setSpeed", true)]
		[EditorEndCondition(2)]
		public FloatValue<SchematicObjectSelection> speed = new FloatValue<SchematicObjectSelection>(1.0f);

		public SchematicLegacyAnimation()
		{
		}

		/// <summary>
		/// Sets the layer and speed of the animation.
		/// </summary>
		/// <param name="schematic">The schematic the values are read with.</param>
		/// <param name="animation">The animation component.</param>
		public virtual void Init(Schematic schematic, Animation animation)
		{
			AnimationState state = animation != null ? animation[this.name.GetValue(schematic)] : null;
			if(state != null)
			{
				if(this.setLayer)
				{
					state.layer = this.layer;
				}
				if(this.setSpeed)
				{
					state.speed = this.speed.GetValue(schematic);
				}
			}
		}

		/// <summary>
		/// Plays or stops the animation.
		/// </summary>
		/// <param name="schematic">The schematic the values are read with.</param>
		/// <param name="animation">The animation component.</param>
		/// <returns>The play time of the played animation.</returns>
		public virtual PlayInfo Play(Schematic schematic, Animation animation)
		{
			PlayInfo info = new PlayInfo();
			if(animation != null)
			{
				string animationName = this.name.GetValue(schematic);
				if(LegacyAnimationPlayMode.Stop == this.playType)
				{
					if(string.IsNullOrEmpty(animationName))
					{
						animation.Stop();
					}
					else
					{
						animation.Stop(animationName);
					}
				}
				else
				{
					animation.Play(animationName);
					AnimationState state = animation[animationName];
					if(state != null && state.speed != 0)
					{
						info.length = state.length / Mathf.Abs(state.speed);
					}
				}
			}
			return info;
		}

		public override string ToString()
		{
			return this.name.ToString() + " (" + this.playType.ToString() + ")";
		}
	}
}
