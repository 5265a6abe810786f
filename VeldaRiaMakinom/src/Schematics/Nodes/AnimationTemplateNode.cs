using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// A node that can play or stop an animation template.
	/// </summary>
	[EditorHelp("Animation Template", "Plays or stops an animation template on a game object.", "")]
	[NodeInfo("Animation")]
	public class AnimationTemplateNode : BaseSchematicNode
	{
		/// <summary>
		/// The used object.
		/// </summary>
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The time between each object handling.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between animating two objects.\nOnly used if greater than 0 and more than one object will be animated.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		
		/// <summary>
		/// Wait for all objects to start playing their animations before executing the next node?
		/// </summary>
		[EditorHelp("Wait Between", "Wait for all objects to start animating before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		
		/// <summary>
		/// The used animation template.
		/// </summary>
		[EditorHelp("Animation Template", "Select the animation template that will be played.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Animation")]
		public AssetSelection<AnimationTemplateAsset> template = new AssetSelection<AnimationTemplateAsset>();
		
		/// <summary>
		/// Play the animation instead of stopping it?
		/// </summary>
		[EditorHelp("Play/Stop", "If enabled, the animation will be played.\nIf disabled, the animation will be stopped.", "")]
		public bool play = true;
		
		/// <summary>
		/// Wait until the animation has finished until the next node is executed?
		/// </summary>
		[EditorHelp("Wait", "Wait until the animation has finished before the next node is executed.", "")]
		[EditorCondition(new string[] { "waitBetween", "play" }, new object[] { true, true })]
		[EditorEndCondition]
		public bool wait = false;
		
		/// <summary>
		/// Define for how long, normalized, to wait (0-1).
		/// </summary>
		[EditorHelp("Normalized Time (0-1)", "Define for which amount of the animation's play time to wait.\nThe value is defined between 0 and 1, 0 being no wait time and 1 being full wait time.\nE.g. 0.5 will wait for half of the animation's duration.", "")]
		[EditorCondition("wait", true)]
		[EditorEndCondition]
		[EditorLimit(0, 1)]
		public float waitNormalizedTime = 1;
		
		/// <summary>
		/// Used by the node to store the duration.
		/// </summary>
		[EditorSeparator]
		[EditorCondition("play", true)]
		[EditorEndCondition]
		public StoreAnimationDuration<SchematicObjectSelection> storeDuration = new StoreAnimationDuration<SchematicObjectSelection>();
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The used schematic.</param>
		public override void Execute(Schematic schematic)
		{
			List<GameObject> list = usedObject.GetObjects(schematic);
			// Without objects or a template nothing plays, but the next node still runs so the
			// schematic never stalls.
			if (list.Count > 0 && template.StoredAsset != null)
			{
				// The runtime owns the list from here on and pools it when done.
				new Runtime(this, schematic, list).Continue();
				
				// With waitBetween off the schematic moves on right away while the runtime keeps
				// stepping through objects on its own.
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			}
		}
		
		/// <summary>
		/// Steps through the objects one at a time, optionally delayed, while tracking the longest
		/// animation length.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<AnimationTemplateNode>
		{
			private List<GameObject> list;
			private int index = 0;
			/// <summary>
			/// Longest length seen so far. For example, lengths 1.2 and 0.8 leave 1.2, and a
			/// normalized wait of 0.5 then waits 0.6 seconds.
			/// </summary>
			private float time = 0;
			private float timeBetween = 0;
			
			public Runtime(AnimationTemplateNode settings, Schematic schematic, List<GameObject> list) : base (settings, schematic)
			{
				this.list = list;
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}
			
			public override void Continue()
			{
				// Null entries are skipped but still count toward the index.
				if (list[index] != null)
				{
					if (settings.play)
					{
						AnimInfo info = settings.template.StoredAsset.Settings.Play(new DataCall(list[index], schematic.InputID));
						if (info.length > time)
						{
							time = info.length;
						}
					}
					else
					{
						settings.template.StoredAsset.Settings.Stop(new DataCall(list[index], schematic.InputID));
					}
				}
				
				// Advances before the next object is handled so a delayed continue picks up the
				// next object.
				index++;
				if (index < list.Count)
				{
					if (timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						// With no delay, all objects are handled in one recursive call chain.
						Continue();
					}
				}
				else
				{
					if (settings.play)
					{
						// The stored duration is the longest length, not a sum of lengths.
						settings.storeDuration.Store(schematic, time);
					}
					
					Maki.Pooling.GameObjectLists.Add(list);
					// Cleared after pooling so this runtime cannot touch the pooled list again.
					list = null;
					
					// Without waitBetween the next node already ran in Execute, so it must not run
					// a second time here.
					if (settings.waitBetween)
					{
						// A total length of 0, such as when stopping, finishes at once instead of
						// waiting.
						if (settings.wait && time > 0)
						{
							schematic.StartTime(time * settings.waitNormalizedTime, settings.next);
						}
						else
						{
							schematic.NodeFinished(settings.next);
						}
					}
				}
			}
		}
		
		public override string GetNodeDetails()
		{
			return usedObject.ToString() + ": " + (play ? "Play " : "Stop ") + template.ToString() + ((play && waitBetween && wait) ? " (wait)" : "");
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.animationNodeColor;
			}
		}
	}
}
