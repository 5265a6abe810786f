/*
 * Adds a force at a world position to the Rigidbody or Rigidbody2D of each selected object, one
 * object at a time. The timing and node flow work as in the add-force node. The position comes
 * from one of two sources. With useObject set, it comes from the target objects in usedObject2:
 * their shared center, the target at the same index, or the first target, each shifted by an
 * offset in local space. Otherwise it comes from a position value placed relative to each
 * rigidbody's transform. For a center over several targets, the constructor creates a helper
 * object with a CenterMoverComponent. The Runtime owns both object lists until it returns them to
 * the pool after the last object.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp("Rigidbody Position Force", "Adds a force at a position and applies force and torque to a rigidbody.", "")]
	[NodeInfo("Game Object/Rigidbody")]
	public class RigidbodyPositionForceNode : BaseSchematicNode
	{
		[EditorTitleLabel("Rigidbody Object")]
		public SchematicObjectSelection usedObject										= new SchematicObjectSelection();
		[EditorHelp("Time Between (s)", "The time in seconds between adding force to two objects.\nOnly used if greater than 0 and more than one object will be forced.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue					= new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all objects to start adding force before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool		waitBetween														= true;
		
		[EditorSeparator]
		[EditorTitleLabel("Force Settings")]
		[EditorHelp("Use 2D", "Uses a Rigidbody2D component - only X and Y axis of the force vector will be used.\nIf disabled, a normal Rigidbody (3D) component will be used.", "")]
		public bool		is2D															= false;
		[EditorHelp("Continue Force", "Continue adding the force.\nIf disabled, the force is only added this frame.", "")]
		public bool		continueForce													= false;
		[EditorHelp("Limit Time", "Limit the time the force is added.\nIf disabled, the force will be added to the object until it's stopped or changed from somewhere else (e.g. other schematic)", "")]
		[EditorCondition("continueForce", true)]
		[EditorEndCondition]
		[EditorDefaultValue(false)]
		public bool		limitTime														= false;
		[EditorHelp("Time (s)", "The time in seconds used to add force.", "")]
		[EditorCondition("limitTime", true)]
		public FloatValue<SchematicObjectSelection> timeValue						= new FloatValue<SchematicObjectSelection>(1);
		[EditorHelp("Wait", "Wait until adding force has finished before the next node is executed.", "")]
		[EditorCondition("waitBetween", true)]
		[EditorEndCondition(2)]
		public bool		wait															= false;
		
		[EditorSeparator]
		[EditorTitleLabel("Force")]
		public Vector3Value<SchematicObjectSelection> force								= new Vector3Value<SchematicObjectSelection>();
		[EditorHelp("Force Multiply", "Multiply the force vector by this value.", "")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> forceMultiply						= new FloatValue<SchematicObjectSelection>(1);
		[EditorHelp("Force Mode", "Select the force mode.", "")]
		[EditorCondition("is2D", false)]
		public ForceMode	forceMode													= ForceMode.Force;
		[EditorHelp("Force Mode", "Select the force mode.", "")]
		[EditorElseCondition, EditorEndCondition]
		public ForceMode2D	forceMode2D													= ForceMode2D.Force;
		
		/// <summary>
		/// Switches the force position between the target objects and the fixed position value.
		/// </summary>
		[EditorHelp("Use Object", "Use another object's position as the position of the force.", "")]
		[EditorSeparator]
		[EditorTitleLabel("Force Position")]
		public bool									useObject							= false;
		
		[EditorCondition("useObject", true)]
		[EditorAutoInit]
		public SchematicObjectSelection				usedObject2							= null;
		/// <summary>
		/// Only takes effect when at least one target exists; a single target is then used directly
		/// as the center.
		/// </summary>
		[EditorHelp("Use Center", "The center of all force objects will be used.\nIf disabled, the force object with the same index as the rigidbody object is used (or the first existing force object).", "")]
		public bool									useCenter							= false;
		public LocalSpace							localSpace							= new LocalSpace(false);
		[EditorHelp("Offset", "The offset added to the force object's position.", "")]
		public Vector3								offset								= Vector3.zero;
		
		[EditorSeparator]
		[EditorTitleLabel("Position")]
		[EditorElseCondition, EditorAutoInit]
		public Vector3Value<SchematicObjectSelection>	position						= new Vector3Value<SchematicObjectSelection>();
		[EditorEndCondition]
		public LocalSpace									localPosition				= new LocalSpace(false);
		
		public RigidbodyPositionForceNode()
		{
		}
		
		/// <summary>
		/// lTarget stays null unless useObject is set. When a needed list is empty, nothing is
		/// forced and both lists go back to the pool.
		/// </summary>
		public override void Execute(Schematic schematic)
		{
			List<GameObject> l															= this.usedObject.GetObjects(schematic);
			List<GameObject> lTarget													= this.useObject ? usedObject2.GetObjects(schematic) : null;
			
			// Needs at least one rigidbody object and, with useObject set, at least one target
			// object.
			if (l.Count > 0 && (!useObject || lTarget.Count > 0))
			{
				new Runtime(this, schematic, l, lTarget).Continue();
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(l);
				Maki.Pooling.GameObjectLists.Add(lTarget);
				
				schematic.NodeFinished(next);
			}
		}
		
		public override string GetNodeDetails()
		{
			// Shows the target selection when useObject is set, otherwise the position value.
			return usedObject.ToString() + ": " + this.force.ToString() + " * " + this.forceMultiply.ToString() + (this.is2D ? ", 2D " : ", ") + (this.useObject ? usedObject2.ToString() : this.position.ToString());
		}
		
		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
		
		public class Runtime : SchematicRuntimeNode<RigidbodyPositionForceNode>
		{
			List<GameObject>		list											= null;
			List<GameObject>		target											= null;
			/// <summary>
			/// Used only with useCenter. It is either the single target itself or a generated
			/// object that follows the targets' center.
			/// </summary>
			GameObject				centerObject									= null;
			int						index											= 0;
			float					time											= 0;
			float					timeBetween										= 0;
			
			public Runtime(RigidbodyPositionForceNode settings, Schematic schematic, List<GameObject> list, List<GameObject> target)
				: base(settings, schematic)
			{
				this.list														= list;
				this.target														= target;
				
				// A negative limited time is clamped to 0; -1 marks an unlimited force.
				time															= settings.limitTime ? Mathf.Max(0, this.settings.timeValue.GetValue(schematic)) : -1;
				timeBetween														= this.settings.timeBetweenValue.GetValue(schematic);
				
				// The center object is set up only once per run, here, before any force is added.
				if (this.target != null && this.settings.useCenter && this.target.Count > 0)
				{
					if (this.target.Count == 1)
					{
						centerObject											= this.target[0];
					}
					else
					{
						centerObject											= new GameObject("_CenterObj");
						CenterMoverComponent cmc								= centerObject.AddComponent<CenterMoverComponent>();
						// The center is kept for the whole run, which spans timeBetween times the
						// number of gaps. With 4 rigidbodies and a 0.5 s gap, that is 0.5 * 3 =
						// 1.5 s.
						cmc.SetCenter(this.target, this.settings.localSpace.localSpace, settings.offset, timeBetween * (this.list.Count - 1), schematic.GetDeltaTime, schematic.InPause);
					}
				}
			}
			
			public override void Continue()
			{
				if (list[index] != null)
				{
					// Stays Vector3.zero when GetTarget finds no object, for example when the
					// center object is null.
					Vector3 positionValue										= Vector3.zero;
					if (this.settings.useObject)
					{
						GameObject	go											= GetTarget();
						
						if (go != null)
						{
							// The offset is applied in the target's space or in world space,
							// depending on the localSpace setting.
							positionValue										= this.settings.localSpace.GetOffsetPosition(go.transform, this.settings.offset);
						}
					}
					else
					{
						// Without target objects, the position value is placed relative to the
						// current rigidbody's own transform.
						positionValue											= this.settings.localPosition.GetPosition(list[index].transform, this.settings.position.GetValue(schematic));
					}
					Vector3 forceValue											= settings.force.GetValue(schematic) * this.settings.forceMultiply.GetValue(schematic);
					
					if (settings.is2D)
					{
						Rigidbody2D rb2D												= list[index].GetComponent<Rigidbody2D>();
						if (rb2D != null)
						{
							if (this.settings.continueForce)
							{
								RigidbodyMoverComponent component = ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
								component.AddForceAtPosition2D(rb2D, forceValue, settings.forceMode2D, positionValue, time, schematic.GetDeltaTime, schematic.InPause);
							}
							else
							{
								// Casting to Vector2 drops the Z value of both the force and the
								// position.
								rb2D.AddForceAtPosition((Vector2)forceValue, (Vector2)positionValue, settings.forceMode2D);
							}
						}
					}
					else
					{
						Rigidbody	rb										= list[index].GetComponent<Rigidbody>();
						if (rb != null)
						{
							if (this.settings.continueForce)
							{
								RigidbodyMoverComponent component			= ComponentHelper.Get<RigidbodyMoverComponent>(list[index]);
								// The mover component receives the position, so continued force
								// keeps pushing at that fixed point.
								component.AddForceAtPosition(rb, forceValue, positionValue, settings.forceMode, time, schematic.GetDeltaTime, schematic.InPause);
							}
							else
							{
								rb.AddForceAtPosition(forceValue, positionValue, settings.forceMode);
							}
						}
					}
				}
				
				index++;
				if (index < list.Count)
				{
					// The next object is scheduled after the gap, or handled at once in the same
					// call when the gap is 0 or less.
					if (timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						Continue();
					}
				}
				else
				{
					// Both lists are returned to the pool and cleared, so later calls to GetTarget
					// return null.
					Maki.Pooling.GameObjectLists.Add(list);
					list														= null;
					Maki.Pooling.GameObjectLists.Add(target);
					target														= null;
					
					// With Wait Between on, the node finishes right after the last rigidbody gets
					// its force, or after the limited force time when Wait is enabled.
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
			
			/// <summary>
			/// Picks the object that gives the force position. With 3 rigidbodies and 2 targets,
			/// index 0 uses target 0, index 1 uses target 1, and index 2 falls back to target 0.
			/// With useCenter set, every index uses the center object.
			/// </summary>
			private GameObject GetTarget()
			{
				if (target != null && target.Count > 0)
				{
					if (settings.useCenter)
					{
						return centerObject;
					}
					else
					{
						if (index < target.Count)
						{
							return target[index];
						}
						return target[0];
					}
				}
				else return null;
			}
		}
	}
}
