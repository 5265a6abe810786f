/*
 * Runs single movement nodes through machine components on the moved object and checks the
 * resulting transform or component values after a set number of frames. Each test starts a project
 * holding the node's schematic, then creates the object, attaches a Tick or Auto machine with
 * TestGame.Machine and turns on its start or update trigger. RunOnStart wraps that sequence for
 * nodes that only need to run once on start. Frame counts follow the loop's 60 frames a second, so
 * 60 frames make one second.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Movement nodes run by machines on the moved object (the nodes' default 'Machine Object').
	/// </summary>
	public class MovementTests
	{
		/// <summary>
		/// The project is started first, then the object is made with the given components and
		/// given an Auto machine that runs on start; the one frame run before returning starts the
		/// node.
		/// </summary>
		private static GameObject RunOnStart(BaseSchematicNode node, params Type[] components)
		{
			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("schematic", node)));
			GameObject moved = new GameObject("Moved", components);
			TestGame.Machine<AutoMachineComponent>(moved, "schematic").settings.startSetting.isStart = true;
			EngineLoop.RunFrame();
			return moved;
		}

		[Fact]
		public void MoveInATickMachineMovesOneUnitPerSecond()
		{
			MoveNode move = new MoveNode();
			move.change = new Vector3Value<SchematicObjectSelection>(Vector3.right);
			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("move", move)));
			GameObject box = new GameObject("Box");
			// isUpdate runs the schematic every frame; with the change scaled by delta time, 60
			// frames × 1/60 s × 1 unit comes to about 1 on x, checked to 2 decimals.
			TestGame.Machine<TickMachineComponent>(box, "move").settings.startSetting.isUpdate = true;

			EngineLoop.RunFrames(60);

			Assert.Equal(1f, box.transform.position.x, 2);
		}

		[Fact]
		public void MoveWithALockedAxisKeepsTheObjectOnThatAxis()
		{
			MoveNode move = new MoveNode();
			move.change = new Vector3Value<SchematicObjectSelection>(Vector3.right);
			// Without delta time the whole change is applied in a single run, so one frame is
			// enough.
			move.useDeltaTime = false;
			move.componentSettings.lockAxis.y = true;
			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("move", move)));
			GameObject box = new GameObject("Box");
			box.transform.position = new Vector3(0, 5, 0);
			TestGame.Machine<AutoMachineComponent>(box, "move").settings.startSetting.isStart = true;

			EngineLoop.RunFrame();

			// The x move is applied, and y stays at its starting 5 because that axis is locked.
			Assert.Equal(new Vector3(1, 5, 0), box.transform.position);
		}

		[Fact]
		public void ChangeScaleFadesToTheScaleOverOneSecond()
		{
			ChangeScaleNode node = new ChangeScaleNode();
			node.scale = new Vector3Value<SchematicObjectSelection>(new Vector3(3, 3, 3));
			node.fade = true;
			node.timeValue = new FloatValue<SchematicObjectSelection>(1);
			// With the default interpolation the scale is expected to move linearly, from 1
			// towards 3.
			node.interpolation = new Interpolation();

			GameObject scaled = RunOnStart(node);
			EngineLoop.RunFrames(29);
			// After about 30 frames (0.5 s), halfway from 1 to 3 gives 2, checked to 1 decimal.
			Assert.Equal(2f, scaled.transform.localScale.x, 1);

			EngineLoop.RunFrames(40);
			// 40 more frames goes past the 1 s fade, so the exact end scale is expected.
			Assert.Equal(new Vector3(3, 3, 3), scaled.transform.localScale);
		}

		[Fact]
		public void NavMeshDestinationSetsTheAgentsTargetAndSpeed()
		{
			NavMeshDestinationNode node = new NavMeshDestinationNode();
			node.position = new Vector3Value<SchematicObjectSelection>(new Vector3(5, 0, 5));
			node.setSpeed = true;
			node.speed = new FloatValue<SchematicObjectSelection>(2);

			NavMeshAgent agent = RunOnStart(node, typeof(NavMeshAgent)).GetComponent<NavMeshAgent>();

			Assert.Equal(new Vector3(5, 0, 5), agent.destination);
			Assert.Equal(2f, agent.speed);
			// From the origin to (5, 0, 5) the distance is √(5² + 5²) = √50 ≈ 7.071.
			Assert.Equal(Mathf.Sqrt(50), agent.remainingDistance, 3);
		}

		[Fact]
		public void ChangeRotationFadesNinetyDegreesOverOneSecond()
		{
			ChangeRotationNode node = new ChangeRotationNode();
			node.fade = true;
			// No rotation is set; the assertions expect the node's default to turn the object 90°
			// about y, so the halfway point gives 45°.
			node.timeValue = new FloatValue<SchematicObjectSelection>(1);

			GameObject turned = RunOnStart(node);
			EngineLoop.RunFrames(29);
			Assert.Equal(45f, turned.transform.eulerAngles.y, 0);

			EngineLoop.RunFrames(40);
			Assert.Equal(90f, turned.transform.eulerAngles.y, 2);
		}

		[Fact]
		public void FollowPathVisitsTheWaypointsInTurn()
		{
			FollowPathNode node = new FollowPathNode();
			node.followType = PathFollowType.Speed;
			node.value = new FloatValue<SchematicObjectSelection>(1);
			// Each leg is one unit long (origin to (1,0,0), then to (1,0,1), then to (0,0,1)), so
			// at speed 1 each takes about 60 frames; 61 frames are run per waypoint.
			Vector3[] points = { new Vector3(1, 0, 0), new Vector3(1, 0, 1), new Vector3(0, 0, 1) };

			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("path", node)));
			GameObject walker = new GameObject("Walker");
			WaypointPathComponent path = walker.AddComponent<WaypointPathComponent>();
			// One new transform is created per point, and the loop below moves each one onto its
			// point.
			path.waypoint = Array.ConvertAll(points, p => new GameObject("Point").transform);
			for(int i = 0; i < points.Length; i++)
			{
				path.waypoint[i].position = points[i];
			}
			TestGame.Machine<AutoMachineComponent>(walker, "path").settings.startSetting.isStart = true;

			for(int i = 0; i < points.Length; i++)
			{
				EngineLoop.RunFrames(61);
				Assert.True(Vector3.Distance(points[i], walker.transform.position) < 0.05f,
					"waypoint " + i + ": " + walker.transform.position);
			}
		}

		[Fact]
		public void FollowPathWaitingOnAnEmptyPathGoesOnToTheNextNode()
		{
			FollowPathNode node = new FollowPathNode();
			node.followType = PathFollowType.Speed;
			node.value = new FloatValue<SchematicObjectSelection>(1);
			// Waiting is on, but the path has no waypoints; the print node must still run within 2
			// frames.
			node.wait = true;

			TestGame.Start(TestGame.Project("", TestGame.SchematicAsset("path", node, Graph.Print("path done", -1))));
			GameObject walker = new GameObject("Walker");
			walker.AddComponent<WaypointPathComponent>();
			TestGame.Machine<AutoMachineComponent>(walker, "path").settings.startSetting.isStart = true;
			EngineLoop.RunFrames(2);

			Assert.Equal(new[] { "path done" }, Graph.Printed("path done"));
		}

		[Theory]
		[InlineData(typeof(TransformMoveComponentType), null)]
		[InlineData(typeof(AutoMoveComponentType), null)]
		[InlineData(typeof(AutoMoveComponentType), typeof(CharacterController))]
		[InlineData(typeof(CharacterControllerMoveComponentType), typeof(CharacterController))]
		[InlineData(typeof(RigidbodyMoveComponentType), typeof(Rigidbody))]
		[InlineData(typeof(Rigidbody2DMoveComponentType), typeof(Rigidbody2D))]
		[InlineData(typeof(NavMeshAgentMoveComponentType), typeof(NavMeshAgent))]
		public void MoveComponentTypesMoveTheObjectByTheChange(Type moveType, Type component)
		{
			MoveNode move = new MoveNode();
			move.change = new Vector3Value<SchematicObjectSelection>(Vector3.right);
			move.useDeltaTime = false;
			move.componentSettings.type = moveType.ToString();
			// The settings instance is created from the same type whose full name was stored in
			// the type string.
			move.componentSettings.settings = (BaseMoveComponentType)Activator.CreateInstance(moveType);

			// A null component leaves the object with only its Transform, which covers plain
			// transform movement and the Auto type falling back without a controller.
			GameObject moved = RunOnStart(move, component != null ? new Type[] { component } : new Type[0]);

			Assert.Equal(Vector3.right, moved.transform.position);
		}
	}
}
