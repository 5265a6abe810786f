/*
 * Applies a configured force to the Rigidbody, or Rigidbody2D when is2D is set, of each object
 * picked by usedObject, one object at a time. Execute gets the object list and hands it to a
 * Runtime, which handles one index per Continue call. Continue then calls itself directly, or
 * schedules itself through schematic.StartContinue when the gap between objects is positive. With
 * continueForce on, the force goes to a RigidbodyMoverComponent on the object; otherwise it is
 * added once. The next node is started by Execute when waitBetween is off, and by the Runtime
 * after the last object when it is on.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Rigidbody Add Force", "Adds a force to a rigidbody.", "")]
	[NodeInfo("Game Object/Rigidbody")]
	public class RigidbodyAddForceNode : BaseSchematicNode
	{
		[EditorTitleLabel("Rigidbody Object")]
		public SchematicObjectSelection	usedObject									= new SchematicObjectSelection();
		[EditorHelp("Time Between (s)", "The time in seconds between adding force to two objects.\nOnly used if greater than 0 and more than one object will add force.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue				= new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool		waitBetween													= true;
		
		[EditorSeparator]
		[EditorTitleLabel("Force Settings")]
		[EditorHelp("Use 2D", "Uses a Rigidbody2D component - only X and Y axis of the force vector will be used.\nIf disabled, a normal Rigidbody (3D) component will be used.", "")]
		public bool		is2D														= false;
		[EditorHelp("Relative Force", "The force is added relative to the object's coordinate system.\nUses 'Rigidbody.AddRelativeForce' instead of 'Rigidbody.AddForce'.", "")]
		public bool		relativeForce												= false;
		[EditorHelp("Continue Force", "Continue adding the force.\nIf disabled, the force is only added this frame.", "")]
		public bool		continueForce												= false;
		[EditorHelp("Limit Time", "Limit the time the force is added.\nIf disabled, the force will be added to the object until it's stopped or changed from somewhere else (e.g. other schematic)", "")]
		[EditorCondition("continueForce", true)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool		limitTime													= false;
		[EditorHelp("Time (s)", "The time in seconds used to add force.", "")]
		[EditorCondition("limitTime", true)]
		public FloatValue<SchematicObjectSelection> timeValue						= new FloatValue<SchematicObjectSelection>(1);
		[EditorHelp("Wait", "Wait until adding force has finished before the next node is executed.", "")]
		[EditorCondition("waitBetween", true)]
		[EditorEndCondition(2)]
		public bool		wait														= false;
		
		[EditorSeparator]
		[EditorTitleLabel("Force")]
		public Vector3Value<SchematicObjectSelection> force							= new Vector3Value<SchematicObjectSelection>();
		[EditorHelp("Force Multiply", "Multiply the force vector by this value.", "")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> forceMultiply					= new FloatValue<SchematicObjectSelection>(1);
		[EditorHelp("Force Mode", "Select the force mode.", "")]
		[EditorCondition("is2D", false)]
		public ForceMode	forceMode												= ForceMode.Force;
		[EditorHelp("Force Mode", "Select the force mode.", "")]
		[EditorElseCondition, EditorEndCondition]
		public ForceMode2D	forceMode2D												= ForceMode2D.Force;
		
		public RigidbodyAddForceNode()
		{
		}
		
		/// <summary>
		/// An empty selection goes straight back to the pool and the next node runs at once.
		/// Otherwise the first object always gets its force before the next node can start, even
		/// with waitBetween off.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			List<GameObject> l														= usedObject.GetObjects(schematic);
			if (l.Count > 0)
			{
				// Only the first object is handled here; the rest follow through the Runtime's own
				// calls to Continue, whether direct or scheduled.
				new Runtime(this, schematic, l).Continue();
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(l);
				
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails()
		{
			// "2D, " takes precedence over "Relative, ", so a node with both set shows only "2D,
			// ". The wait marker needs limitTime, waitBetween and wait all set.
			return usedObject.ToString() + ": " + this.force.ToString() + " * " + this.forceMultiply.ToString() + " " + (is2D ? "2D, " : (relativeForce ? "Relative, " : "")) + (limitTime ? timeValue.ToString() + "s " + (waitBetween && wait ? "(wait)" : "") : "");
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
		
		public class Runtime : SchematicRuntimeNode<RigidbodyAddForceNode>
		{
			/// <summary>
			/// Owned by this runtime until the last object is handled, then returned to the pool
			/// and set to null.
			/// </summary>
			List<GameObject>	list												= null;
			int					index												= 0;
			/// <summary>
			/// Force duration in seconds; -1 means the time is not limited.
			/// </summary>
			float				time												= 0;
			float				timeBetween											= 0;
			
			public Runtime(RigidbodyAddForceNode settings, Schematic schematic, List<GameObject> list)
				: base(settings, schematic)
			{
				this.list															= list;
				
				// A negative limited time is clamped to 0, so -2 becomes 0, while -1 is kept only
				// for the unlimited case.
				time																= settings.limitTime ? Mathf.Max(0, settings.timeValue.GetValue(schematic)) : -1;
				// Read once here, so every gap between objects uses the same value.
				timeBetween															= settings.timeBetweenValue.GetValue(schematic);
			}
			
			public override void Continue()
			{
				// Null entries in the list are skipped, but they still advance the index and take
				// part in the timing.
				if (list[index] != null)
				{
					// The force is evaluated again for each object, then scaled, e.g. (0, 10, 0) *
					// 2 gives (0, 20, 0).
					Vector3 forceValue											= settings.force.GetValue(schematic) * this.settings.forceMultiply.GetValue(schematic);
					if (settings.is2D)
					{
						Rigidbody2D rb2D										= list[index].GetComponent<Rigidbody2D>();
						if (rb2D != null)
						{
							if (this.settings.continueForce)
							{
								// Continued force is handed to the mover component together with
								// the time limit, the delta-time source and the pause state, so it
								// keeps applying the force after this call returns.
								RigidbodyMoverComponent component				= ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
								component.AddForce2D(rb2D, forceValue, settings.forceMode2D, this.settings.relativeForce, time, schematic.GetDeltaTime, schematic.InPause);
							}
							else
							{
								// One-off force: relative force uses the object's own axes, plain
								// force uses world axes.
								if (this.settings.relativeForce)
								{
									rb2D.AddRelativeForce(forceValue, settings.forceMode2D);
								}
								else
								{
									rb2D.AddForce(forceValue, settings.forceMode2D);
								}
							}
						}
					}
					else
					{
						Rigidbody rb										= list[index].GetComponent<Rigidbody>();
						if (rb != null)
						{
							if (this.settings.continueForce)
							{
								RigidbodyMoverComponent component			= ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
								component.AddForce(rb, forceValue, settings.forceMode, this.settings.relativeForce, time, schematic.GetDeltaTime, schematic.InPause);
							}
							else
							{
								if (this.settings.relativeForce)
								{
									rb.AddRelativeForce(forceValue, settings.forceMode);
								}
								else
								{
									rb.AddForce(forceValue, settings.forceMode);
								}
							}
						}
					}
				}
				
				// With 3 objects and a 0.5 s gap, object 0 gets force at once, object 1 after 0.5
				// s and object 2 after 1 s.
				index++;
				if (index < list.Count)
				{
					if (timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						// With no gap, every object is handled in this one call chain, and the
						// recursion gets one level deeper per object.
						Continue();
					}
				}
				else
				{
					Maki.Pooling.GameObjectLists.Add(list);
					list														= null;
					
					// With waitBetween off, Execute has already started the next node, so nothing
					// more happens here. With limitTime and wait both set, the next node starts
					// only after the force time has run out.
					if (settings.waitBetween)
					{
						if (settings.limitTime && settings.wait)
						{
							schematic.StartTime(time, settings.next);
						}
						else
						{
							schematic.NodeFinished(settings.next);
						}
					}
				}
			}
		}
	}
}
