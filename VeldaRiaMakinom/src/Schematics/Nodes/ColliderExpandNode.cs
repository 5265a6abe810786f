/*
 * Grows the bounds of selected 2D or 3D colliders by a Vector3 amount, either in one step or over
 * time through a BoundsMoverComponent on each collider's game object. Execute gathers the
 * colliders with GetAllComponents and creates a Runtime or Runtime2D. That object visits the
 * colliders one at a time in Continue and can pause between them with schematic.StartContinue.
 * Either the runtime or Execute itself calls NodeFinished, depending on waitBetween, so the next
 * node is started exactly once.
 */
using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Collider Expand", "Expands a collider's bounds by increasing it's size.\nChanges bounds.size and doesn't use the bounds.Expand function.", "")]
	[NodeInfo ("Game Object/Collider")]
	public class ColliderExpandNode : BaseSchematicNode
	{
		[EditorHelp ("Use 2D", "The collider is a 2D collider.\nIf disabled, a 3D collider will be used.", "")]
		[EditorTitleLabel ("Collider Object")]
		public bool is2D = false;
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		[EditorHelp ("Scope", "Select the scope of colliders that will be used:\n- Single: A single collider attached to the game object.\n- In Children: A single collider attached to the game object or any child object.\n- In Parent: A single collider attached to the game object or any parent object.\n- From Root: A single collider attached to the game object's root or any child object (from the root).\n- All: All colliders attached to the game object.\n- All In Children: All colliders attached to the game object and child objects.\n- All In Parent: All colliders attached to the game object and parent objects.\n- All From Root: All colliders attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;
		/// <summary>
		/// Once changes the size immediately with ColliderHelper.Expand. Time, Start and Stop go
		/// through the collider's BoundsMoverComponent, and colliders without one are left alone.
		/// </summary>
		[EditorHelp ("Expansion Type", "Select how the collider will be expanded:\n- Once: The expansion happens only once.\n- Time: The expansion will run for a defined amount of time.\n- Start: Start expanding (no time limit, i.e. expands until stopped).\n- Stop: Stop expanding.", "")]
		[EditorSeparator]
		[EditorTitleLabel ("Expansion")]
		public BoundsExpansionType type = BoundsExpansionType.Once;
		[EditorSeparator]
		[EditorLabel ("Box Collider: Changes size (X = X, Y = Y, Z = Z).\nSphere Collider: Changes radius (X = radius, Y/Z not used).\nCapsule Collider: Changes radius, height (X = radius, Y = height, Z not used).\nBox Collider 2D: Changes size (X = X, Y = Y, Z not used).\nCircle Collider 2D: Changes radius (X = radius, Y/Z not used).")]
		[EditorCondition ("type", BoundsExpansionType.Stop)]
		[EditorElseCondition]
		public Vector3Value<SchematicObjectSelection> vector3Value = new Vector3Value<SchematicObjectSelection> ();
		/// <summary>
		/// In Once mode the amount is multiplied by the schematic's delta time. In the other modes
		/// the flag is passed on to StartExpansion.
		/// </summary>
		[EditorHelp ("Use Delta Time", "Use delta time when expanding the collider's bounds.\nI.e. the value will be multiplied with the delta time.", "")]
		[EditorEndCondition]
		public bool useDeltaTime = true;
		[EditorHelp ("Time (s)", "The time in seconds used to expand the collider's bounds.", "")]
		[EditorSeparator]
		[EditorCondition ("type", BoundsExpansionType.Time)]
		public FloatValue<SchematicObjectSelection> timeValue = new FloatValue<SchematicObjectSelection> (1f);
		/// <summary>
		/// Values of 0 or less mean that every collider is handled in the same call, one after
		/// another.
		/// </summary>
		[EditorHelp ("Time Between (s)", "The time in seconds between expanding two colliders.\nOnly used if greater than 0 and more than one collider will be expanded.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection> ();
		/// <summary>
		/// If false, Execute moves on right after starting the runtime, and the runtime never calls
		/// NodeFinished itself.
		/// </summary>
		[EditorHelp ("Wait Between", "Wait for all colliders to start expanding before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		[EditorHelp ("Wait", "Wait until the expansion has finished before the next node is executed.", "")]
		[EditorCondition ("waitBetween", true)]
		[EditorEndCondition(2)]
		public bool wait = false;

		/// <summary>
		/// With no time between and waitBetween on, the runtime finishes the node inside Continue,
		/// before the check below runs.
		/// </summary>
		public override void Execute (Schematic schematic)
		{
			if (is2D)
				new Runtime2D (this, schematic, usedObject.GetAllComponents<Collider2D> (schematic, scope)).Continue ();
			else
				new Runtime (this, schematic, usedObject.GetAllComponents<Collider> (schematic, scope)).Continue ();
			// The runtime skips NodeFinished when waitBetween is off, so this is the only place
			// the node finishes in that case.
			if (!waitBetween)
				schematic.NodeFinished (next);
		}

		public override string GetNodeDetails ()
		{
			return usedObject.ToString () + (is2D ? " (2D): " : ": ") + type.ToString () + " " + vector3Value.ToString () + (useDeltaTime ? "(delta)":"");
		}

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}

		/// <summary>
		/// Per-run state for 3D colliders. The settings are read once in the constructor, so later
		/// changes to their sources don't affect a run already in progress.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<ColliderExpandNode>
		{
			private System.Collections.Generic.List<Collider> list;
			private Vector3 value = Vector3.zero;
			/// <summary>
			/// Position of the next collider to handle; it advances even when that collider is
			/// skipped.
			/// </summary>
			private int index = 0;
			private float time = 0f;
			private float timeBetween = 0f;

			public Runtime (ColliderExpandNode settings, Schematic schematic, System.Collections.Generic.List<Collider> list) : base (settings, schematic)
			{
				this.list = list;
				this.value = this.settings.vector3Value.GetValue (schematic);
				// Negative times are clamped, e.g. -2 becomes 0.
				this.time = Mathf.Max (0f, this.settings.timeValue.GetValue (schematic));
				this.timeBetween = this.settings.timeBetweenValue.GetValue (schematic);
			}

			public override void Continue ()
			{
				// Null, disabled or out-of-range entries are skipped, but the sequence still
				// advances.
				if (index < list.Count && list [index] != null && list [index].enabled) {
					// With useDeltaTime, a value of (2, 0, 0) and a delta time of 0.02, the
					// collider grows by (0.04, 0, 0) in this call.
					if (settings.type == BoundsExpansionType.Once)
						ColliderHelper.Expand (list [index], settings.useDeltaTime ? value * schematic.GetDeltaTime () : value);
					else {
						// Without a BoundsMoverComponent nothing happens for this collider in the
						// timed modes.
						BoundsMoverComponent component = ComponentHelper.Get<BoundsMoverComponent> (list [index].gameObject);
						if (component != null) {
							if (BoundsExpansionType.Stop == settings.type)
								component.StopExpansion ();
							else {
								component.Setup (list[index], value, schematic.GetDeltaTime, schematic.InPause);
								// Start passes -1 as the duration, which the help text describes
								// as expanding until stopped; Time passes the clamped time.
								component.StartExpansion ((BoundsExpansionType.Start == settings.type)?-1:time, settings.useDeltaTime);
							}
						}
					}
				}
				index++;
				// With time between above 0, the next collider is handled in a later callback;
				// otherwise Continue calls itself, so a long list means deep recursion.
				if (index < list.Count) {
					if (timeBetween > 0f)
						schematic.StartContinue (timeBetween, this);
					else
						Continue ();
				} else {
					// Runs after the last collider. Example: Time mode, 2 s, wait on, time between
					// 0.5 s with three colliders: the last one starts at 1 s, and then StartTime
					// is given the 2 s together with the next node.
					if (settings.waitBetween) {
						if (settings.wait && BoundsExpansionType.Time == settings.type)
							schematic.StartTime (time, settings.next);
						else
							schematic.NodeFinished (settings.next);
					}
				}
			}
		}

		/// <summary>
		/// Same sequence as Runtime, but for Collider2D, and it uses Setup2D on the mover
		/// component.
		/// </summary>
		public class Runtime2D : SchematicRuntimeNode<ColliderExpandNode>
		{
			private System.Collections.Generic.List<Collider2D> list;
			private Vector3 value = Vector3.zero;
			private int index = 0;
			private float time = 0f;
			private float timeBetween = 0f;

			public Runtime2D (ColliderExpandNode settings, Schematic schematic, System.Collections.Generic.List<Collider2D> list2D) : base (settings, schematic)
			{
				this.list = list2D;
				this.value = this.settings.vector3Value.GetValue (schematic);
				this.time = Mathf.Max (0f, this.settings.timeValue.GetValue (schematic));
				this.timeBetween = this.settings.timeBetweenValue.GetValue (schematic);
			}

			public override void Continue ()
			{
				if (index < list.Count && list [index] != null && list [index].enabled) {
					if (settings.type == BoundsExpansionType.Once)
						ColliderHelper.Expand (list [index], settings.useDeltaTime ? value * schematic.GetDeltaTime () : value);
					else {
						BoundsMoverComponent component = ComponentHelper.Get<BoundsMoverComponent> (list [index].gameObject);
						if (component != null) {
							if (BoundsExpansionType.Stop == settings.type)
								component.StopExpansion ();
							else {
								component.Setup2D (list[index], value, schematic.GetDeltaTime, schematic.InPause);
								component.StartExpansion ((BoundsExpansionType.Start == settings.type)?-1:time, settings.useDeltaTime);
							}
						}
					}
				}
				index++;
				if (index < list.Count) {
					if (timeBetween > 0f)
						schematic.StartContinue (timeBetween, this);
					else
						Continue ();
				} else {
					if (settings.waitBetween) {
						if (settings.wait && BoundsExpansionType.Time == settings.type)
							schematic.StartTime (time, settings.next);
						else
							schematic.NodeFinished (settings.next);
					}
				}
			}
		}
	}
}
