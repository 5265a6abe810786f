/*
 * Starts one or more game objects moving along a waypoint path, then continues the schematic
 * either at once or after the movers report back. Execute resolves the path component and the
 * object list, and a Runtime instance walks the list one object per Continue call, optionally
 * spacing objects with schematic.StartContinue. For each object with a WaypointPathMover, Runtime
 * starts a time- or speed-based follow and passes PathFinished as the callback, counting pending
 * movers in waitCount. The node is finished from Execute when waitBetween is off, from the end of
 * Continue, or from PathFinished once the count drops to zero.
 */
using UnityEngine;
using System.Collections.Generic;
using VeldaRia.Makinom.Components;
using static VeldaRia.Makinom.Maki;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	[EditorHelp ("Follow Path", "Makes a game object follow the path of a 'Waypoint Path' component.")]
	[NodeInfo ("Movement/Waypoint Path")]
	public class FollowPathNode : BaseSchematicNode
	{
		[EditorCondition ("ownRotation", true)]
		[EditorAutoInit]
		public PathRotationSettings rotationSettings;
		
		[EditorSeparator]
		[EditorTitleLabel ("Rotation")]
		[EditorCondition("rotationSettings.type", PathRotationType.Value)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Vector3Value<SchematicObjectSelection> rotation;

		[EditorSeparator]
		[EditorTitleLabel ("Look At Object")]
		[EditorCondition("rotationSettings.type", PathRotationType.LookAtObject)]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicObjectSelection lookAtObject;
		
		[EditorHelp ("Smooth Rotation", "The value used for smoothing rotations." + "\n" +
				"Smoothing rotation changes will be used when the value is above 0." + "\n" +
				"A higher value means a faster change (e.g. 0.3 is slow, 10 is fast).")]
		[EditorSeparator]
		[EditorCondition ("rotationSettings.type", PathRotationType.None)]
		[EditorElseCondition]
		[EditorEndCondition (2)]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> smoothRotation;

		[EditorTitleLabel ("Moving Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
		
		[EditorSeparator]
		public MoveComponentSettings componentSettings = new MoveComponentSettings ();

		[EditorHelp ("Gravity", "Select if gravity will be applied to objects following the path:" + "\n" + 
		             "- None: No additional gravity will be applied." + "\n" + 
		             "- Physics: The current physics gravity will be applied (Physics.gravity)." + "\n" +
		             "- Physics 2D: The current 2D physics gravity will be applied (Physics2D.gravity).")]
		public GravityType gravityType = GravityType.None;
		
		[EditorHelp ("Time Between (s)", "The time in seconds between moving two objects." + "\n" + 
		             "Only used if greater than 0 and more than one object will be moved.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection> ();
		
		[EditorHelp ("Wait Between", "Wait for all objects to start following the path before executing the next node." + "\n" + 
		             "If disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		
		[EditorSeparator]
		[EditorTitleLabel ("Path Object")]
		[EditorLabel ("The game object that has the 'Waypoint Path' component attached.")]
		public SchematicObjectSelection pathObject = new SchematicObjectSelection ();

		[EditorHelp ("Scope", "Select the scope of the path component that will be used:" + "\n" + 
		             "- In Object: A path component attached to the game object." + "\n" + 
		             "- In Children: A path component attached to the game object or any child object." + "\n" +
		             "- In Parent: A path component attached to the game object or any parent object." + "\n" +
		             "- From Root: A path component attached to the game object's root or any child object (from the root).")]
		public ComponentScopeSingle scope = ComponentScopeSingle.InChildren;
		
		[EditorHelp ("Follow Type", "Select how the game object will follow the path:" + "\n" +
		             "- Time: Follows the path in a defined amount of time." + "\n" +
		             "- Speed: Follows the path at a defined speed.")]
		[EditorSeparator]
		[EditorTitleLabel ("Follow Settings")]
		public PathFollowType followType = PathFollowType.Time;
		
		public PathStartSettings startSettings = new PathStartSettings ();
		
		[EditorHelp ("Wait", "Wait until the game object finished following the path one time.")]
		[EditorCondition ("waitBetween", true)]
		[EditorEndCondition]
		public bool wait = false;
		
		[EditorHelp ("Time/Speed", "The value used (depending on 'Follow Type'):" + "\n" +
		             "- Time: The time in seconds used to follow the path.\n" +
		             "- Speed: The speed in world units per second used to follow the path.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection> ();
		
		[EditorHelp ("Path Point Timeout (s)", "The time in seconds the moving object will wait at path points.")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> pointTimeout = new FloatValue<SchematicObjectSelection> ();
		
		[EditorHelp ("Own Rotation", "Overrides the path or path point rotation settings.")]
		[EditorSeparator]
		[EditorTitleLabel ("Rotation Settings")]
		public bool ownRotation = false;

		public override void Execute (Schematic schematic)
		{
			// Without a path component, the object list is never fetched and the node continues
			// right away.
			WaypointPathComponent comp = pathObject.GetFirstComponent<WaypointPathComponent> (schematic, scope);
			
			if (comp != null)
			{
				List<GameObject> list = usedObject.GetObjects (schematic);
				
				if (list.Count > 0)
				{
					// Runtime owns the list from here and returns it to the pool after its last
					// object. With waitBetween off, the node continues right after this first
					// Continue call, while later objects may still be handled by scheduled calls.
					// In that mode Runtime never calls NodeFinished itself.
					new Runtime (this, schematic, comp, list).Continue ();

					if (!waitBetween)
					{
						schematic.NodeFinished (next);
					}
				}
				else
				{
					// An empty list is pooled here because no Runtime takes it over.
					Maki.Pooling.GameObjectLists.Add (list);
					schematic.NodeFinished (next);
				}
			}
			else
			{
				schematic.NodeFinished (next);
			}
		}

		#region Runtime
		
		/// <summary>
		/// Per-execution state for walking the object list. index is the next list position, and
		/// waitCount counts movers that were started but have not yet called PathFinished. finished
		/// marks that the list is done and the node is waiting for those movers.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<FollowPathNode>
		{
			private List<GameObject> list;
			private WaypointPathComponent path;
			private Transform lookAt;

			private int waitCount = 0;
			private int index = 0;
			private bool finished = false;
			
			private Vector3 rotation = Vector3.zero;
			private float smooth = 0.0f;
			private float timeBetween = 0.0f;

			/// <summary>
			/// timeBetween and the rotation values are evaluated once here and shared by all
			/// objects. The rotation values are read only when ownRotation is on. smooth is read
			/// for any type other than None, the vector only for Value, and lookAt only for
			/// LookAtObject. lookAt stays null if no object is found.
			/// </summary>
			public Runtime (FollowPathNode settings, Schematic schematic, WaypointPathComponent path, List<GameObject> list) : base (settings, schematic)
			{
				this.path = path;
				this.list = list;

				this.timeBetween = settings.timeBetweenValue.GetValue (schematic);

				if (settings.ownRotation)
				{
					if (PathRotationType.None != settings.rotationSettings.type)
					{
						smooth = settings.smoothRotation.GetValue (schematic);
					}

					if (PathRotationType.Value == settings.rotationSettings.type)
					{
						rotation = settings.rotation.GetValue (schematic);
					}
					else if (PathRotationType.LookAtObject == settings.rotationSettings.type)
					{
						GameObject go = settings.lookAtObject.GetObject (schematic);
						
						if (go != null)
						{
							lookAt = go.transform;
						}
					}
				}
			}

			public override void Continue ()
			{
				// Null entries and objects without a WaypointPathMover are skipped without
				// counting toward waitCount, but they still advance index.
				if (list[index] != null)
				{
					WaypointPathMover moverComp = ComponentHelper.Get<WaypointPathMover> (list[index]);
					
					if (moverComp != null)
					{
						// Incremented before the follow call, so the pending count already
						// includes this mover when PathFinished later decrements it.
						waitCount++;

						if (settings.followType == PathFollowType.Time)
						{
							// The time or speed value, the point timeout and the move component
							// instance are evaluated for each object, so they can differ between
							// objects. rotationSettings is passed only with ownRotation on and is
							// null otherwise.
							moverComp.FollowTime (path, settings.componentSettings.CreateInstance (list[index]),
								settings.startSettings,
								settings.value.GetValue (schematic),
								settings.pointTimeout.GetValue (schematic),
								settings.gravityType,
								settings.ownRotation ? settings.rotationSettings : null, lookAt,
								rotation, smooth, schematic.GetDeltaTime, schematic.InPause, PathFinished);
						}
						else if (PathFollowType.Speed == settings.followType)
						{
							moverComp.FollowSpeed (path, settings.componentSettings.CreateInstance (list[index]),
								settings.startSettings,
								settings.value.GetValue (schematic),
								settings.pointTimeout.GetValue (schematic),
								settings.gravityType,
								settings.ownRotation ? settings.rotationSettings : null, lookAt,
								rotation, smooth, schematic.GetDeltaTime, schematic.InPause, PathFinished);
						}
					}
				}
				
				index++;
				
				// With no positive delay, the next object is handled by a direct recursive call,
				// so all objects start within the first Continue call. A positive delay has the
				// schematic call Continue again later.
				if (index < list.Count)
				{
					if (timeBetween > 0)
					{
						schematic.StartContinue (timeBetween, this);
					}
					else
					{
						Continue ();
					}
				}
				else
				{
					Maki.Pooling.GameObjectLists.Add (list);
					list = null;

					// With wait, finishing is deferred to PathFinished; if no mover is still
					// running, waitCount is 0 and the node continues right away.
					if (settings.wait && settings.waitBetween && waitCount > 0)
					{
						finished = true;
					}
					else if (settings.waitBetween)
					{
						schematic.NodeFinished (settings.next);
					}
				}
			}

			/// <summary>
			/// Called by each mover when it has followed the path. The node continues only when
			/// finished is set and the count reaches zero, and finished is reset so this happens
			/// once. E.g. with three movers, waitCount is 3 and finished is true after the last
			/// Continue; the callbacks take the count to 2, 1 and 0, and the third one continues
			/// the node. Callbacks that arrive before the list is done only lower the count.
			/// </summary>
			public void PathFinished ()
			{
				waitCount--;
				
				if (waitCount == 0 && finished)
				{
					finished = false;
					schematic.NodeFinished (settings.next);
				}
			}
		}
		
		#endregion

		#region UI

		public override string GetNodeDetails ()
		{
			return usedObject.ToString () + ": " + pathObject.ToString ();
		}

		#endregion

		#region Editor

		public override Color EditorColor {
			get {
				return Maki.EditorSettings.movementNodeColor;
			}
		}

		#endregion
	}
}
