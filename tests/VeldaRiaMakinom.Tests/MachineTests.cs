/*
 * Tests machine start types and machine nodes. Each test builds a project from XML assets, starts
 * it, then triggers machines by sending engine messages, running frames or playing schematics, and
 * checks global variables afterwards. Most machines run CountSchematic, so Count() gives the
 * number of runs. Tests call TestGame.Start before Find, Place or a template that points at a
 * schematic, because Find looks assets up through Maki.Data of the started project. The helpers
 * chain nodes into schematic assets, strip the root element from serialised settings, and place
 * machines through an instantiated prefab so their settings pass through serialisation.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Machines: each start type's component runs the project's schematic when the engine sends its
	/// message, and the machine nodes start machines and machine stacks.
	/// </summary>
	public class MachineTests
	{
		/// <summary>
		/// Type name written as the asset type of every schematic asset in the test projects;
		/// SchematicFile and the override test both use it.
		/// </summary>
		private const string SchematicAsset = "VeldaRia.Makinom.MakinomSchematicAsset";

		/// <summary>The project's schematic that adds 1 to the global int 'count'.</summary>
		private static readonly string CountSchematic = SchematicFile("count", Add("count", 1));

		#region Machine setup (job 5)

		[Fact]
		public void TemplateAddedByTheNodeGivesTheMachineOfItsStartType()
		{
			MachineTemplate template = new MachineTemplate("Counter");
			template.machineSetup.type = typeof(AutoMachineStartSetting).ToString();
			// The setting object has to match the type string set on the line above; the cast on
			// the next line depends on that match.
			template.machineSetup.startSettings = new AutoMachineStartSetting();
			((AutoMachineStartSetting)template.machineSetup.startSettings).isStart = true;
			// the template names the project's schematic by its GUID in the project file
			MakinomSchematicAsset named = ScriptableObject.CreateInstance<MakinomSchematicAsset>();
			// Gives the in-memory asset the GUID "count", so the serialised template points at
			// CountSchematic once the project is loaded.
			named.SetAssetData("count", 0, null);
			template.machineSetup.assetSetting.schematicAsset = named;
			AddMachineComponentNode add = new AddMachineComponentNode();
			// GUID "counter" matches the MachineTemplateAsset added to the project below. The node
			// resolves its template from this GUID when it runs.
			add.template.SetData(Guid("counter"));
			TestGame.Start(TestGame.Project("", CountSchematic, SchematicFile("add", add),
				TestGame.Asset("VeldaRia.Makinom.MachineTemplateAsset", "counter", Inner(template))));
			GameObject chest = new GameObject("Chest");

			// The chest is passed as both machine object and starting object, and the node adds
			// the template's component to it.
			Schematic.Play(Find("add"), null, null, chest, chest);
			// The added auto machine starts on a frame, not while the node runs, so a frame is
			// needed before the count can reach 1.
			EngineLoop.RunFrame();

			Assert.NotNull(chest.GetComponent<AutoMachineComponent>());
			// A count of 1 shows the added component ran the schematic named in the template, not
			// just that the component exists.
			Assert.Equal(1, Count());
		}

		#endregion


		#region Auto (job 6)

		[Fact]
		public void AutoMachineRunsOnStartAndWhenItsVariableChanges()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			Place<AutoMachineComponent>("count", m =>
			{
				m.settings.startSetting.isStart = true;
				// Notifies the machine when the global int variable "hp" changes. Other variables
				// such as "mp" are ignored.
				NotifyMachineStart notify = new NotifyMachineStart();
				((GlobalVariableChangeNotifyMachineStart)notify.settings).type = VariableRemoveType.Int;
				((GlobalVariableChangeNotifyMachineStart)notify.settings).key = "hp";
				m.settings.startSetting.notifyStart = new NotifyMachineStart[] { notify };
			});
			// Placing the machine does not run it yet; the start-type run waits for the first
			// frame.
			Assert.Equal(0, Count());

			EngineLoop.RunFrame();
			Assert.Equal(1, Count());

			// The change notification runs the machine right away, with no frame in between.
			// Trace: 1 run on start plus 1 for "hp" gives 2, and "mp" adds nothing.
			Maki.Game.Variables.Set("hp", 5);
			Maki.Game.Variables.Set("mp", 5);
			Assert.Equal(2, Count());
		}

		#endregion


		#region Interaction (job 7)

		[Fact]
		public void InteractionMachineRunsWhenThePlayerInteractsThroughItsController()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			GameObject player = Player();
			GameObject controller = new GameObject("Interaction Controller");
			// The controller sits on a child of the player. The interaction test checks that
			// Interact(player) finds machines through this child.
			controller.transform.SetParent(player.transform, false);
			controller.AddComponent<InteractionController>();
			InteractionMachineComponent door = Place<InteractionMachineComponent>("count", m => m.settings.startSetting.isInteract = true);
			BoxCollider doorCollider = door.gameObject.AddComponent<BoxCollider>();
			EngineLoop.RunFrame();
			// No machine has entered the controller's trigger yet, so there is nothing to interact
			// with and Interact returns false.
			Assert.False(Maki.Game.Interactions.Interact(player));

			// Simulates the door's collider entering the controller's trigger, which makes the
			// door machine available to the player.
			controller.SendMessage("OnTriggerEnter", doorCollider);

			Assert.True(Maki.Game.Interactions.Interact(player));
			Assert.Equal(1, Count());
		}

		#endregion


		#region Trigger (job 8)

		[Fact]
		public void TriggerMachineRunsWhenThePlayerEntersNotOtherObjects()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			BoxCollider player = Player().AddComponent<BoxCollider>();
			BoxCollider other = new GameObject("Crate").AddComponent<BoxCollider>();
			TriggerMachineComponent zone = Place<TriggerMachineComponent>("count", m => m.settings.startSetting.isTriggerEnter = true);

			// The crate is not the player, so the trigger does not start the machine and the count
			// stays 0.
			zone.gameObject.SendMessage("OnTriggerEnter", other);
			Assert.Equal(0, Count());

			zone.gameObject.SendMessage("OnTriggerEnter", player);
			Assert.Equal(1, Count());
		}

		[Fact]
		public void TriggerMachineStartedByOtherWithoutChecksRunsForAnyObject()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			BoxCollider crate = new GameObject("Crate").AddComponent<BoxCollider>();
			// the object checks are left out of the machine's data: the loader creates them empty
			TriggerMachineComponent zone = Place<TriggerMachineComponent>("count", m =>
			{
				m.settings.startSetting.isTriggerEnter = true;
				// With startByOther set and no object checks in the data, any entering collider
				// starts the machine, the non-player crate included.
				m.settings.startSetting.startByOther = true;
			});

			zone.gameObject.SendMessage("OnTriggerEnter", crate);
			Assert.Equal(1, Count());
		}

		#endregion


		#region Collision (job 9)

		[Fact]
		public void CollisionMachineRunsWhenThePlayerCollidesNotOtherObjects()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			BoxCollider player = Player().AddComponent<BoxCollider>();
			BoxCollider other = new GameObject("Crate").AddComponent<BoxCollider>();
			CollisionMachineComponent wall = Place<CollisionMachineComponent>("count", m => m.settings.startSetting.isCollisionEnter = true);

			// Builds a collision against the non-player crate; only the collision that follows,
			// with the player's collider, counts.
			wall.gameObject.SendMessage("OnCollisionEnter", new Collision(other, Vector3.zero, new ContactPoint[0]));
			Assert.Equal(0, Count());

			wall.gameObject.SendMessage("OnCollisionEnter", new Collision(player, Vector3.zero, new ContactPoint[0]));
			Assert.Equal(1, Count());
		}

		#endregion


		#region Render (job 10)

		[Fact]
		public void RenderMachineRunsOnItsRenderMessageOnly()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			RenderMachineComponent machine = Place<RenderMachineComponent>("count", m => m.settings.startSetting.isBecameVisible = true);

			// Only isBecameVisible is set, so the invisible message must leave the count at 0.
			machine.gameObject.SendMessage("OnBecameInvisible");
			Assert.Equal(0, Count());

			machine.gameObject.SendMessage("OnBecameVisible");
			Assert.Equal(1, Count());
		}

		#endregion


		#region Application (job 11)

		[Fact]
		public void ApplicationMachineRunsOnLostFocusAndQuit()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			ApplicationMachineComponent machine = Place<ApplicationMachineComponent>("count", m =>
			{
				m.settings.startSetting.isFocusLost = true;
				m.settings.startSetting.isQuit = true;
			});

			// A true argument means focus was gained. Only losing focus (false) and quitting are
			// enabled, so the count stays 0 here.
			machine.gameObject.SendMessage("OnApplicationFocus", true);
			Assert.Equal(0, Count());

			machine.gameObject.SendMessage("OnApplicationFocus", false);
			Assert.Equal(1, Count());

			// Quitting runs the machine once more, synchronously: 1 run from lost focus plus 1
			// from quit gives 2.
			Application.Quit();
			Assert.Equal(2, Count());
		}

		#endregion


		#region Tick (job 12)

		[Fact]
		public void TickMachineRunsOncePerFrame()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			Place<TickMachineComponent>("count", m => m.settings.startSetting.isUpdate = true);

			// isUpdate runs the machine each frame, so 3 frames give a count of exactly 3.
			EngineLoop.RunFrames(3);

			Assert.Equal(3, Count());
		}

		#endregion


		#region Animation (job 13)

		[Fact]
		public void AnimationMachineRunsOnTheAnimationEventWithItsParameter()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			AnimationMachineComponent machine = Place<AnimationMachineComponent>("count", m =>
			{
				m.settings.startSetting.isAnimationEventString = true;
				m.settings.startSetting.checkStringParameter = true;
				// The event's string must equal "open"; "close" is rejected before the machine
				// runs.
				m.settings.startSetting.stringParameterValue = new StringValue<GameObjectSelection>("open");
			});

			machine.gameObject.SendMessage("AnimationEventString", "close");
			Assert.Equal(0, Count());

			machine.gameObject.SendMessage("AnimationEventString", "open");
			Assert.Equal(1, Count());
		}

		#endregion


		#region Tagged (job 14)

		[Fact]
		public void StartTaggedMachineRunsOnlyTheMachinesWithTheTag()
		{
			StartTaggedMachineNode start = new StartTaggedMachineNode();
			start.all = true;
			start.useSameObject = true;
			start.tag = new string[] { "door" };
			TestGame.Start(TestGame.Project("", CountSchematic, SchematicFile("open doors", start)));
			// Two machines run the same schematic but carry different tags; only the "door" one
			// matches the node's tag list.
			Place<TaggedMachineComponent>("count", m => m.settings.startSetting.startTag = new string[] { "door" });
			Place<TaggedMachineComponent>("count", m => m.settings.startSetting.startTag = new string[] { "window" });

			Schematic.Play(Find("open doors"), null, null, null, null);

			// A count of 1, not 2, shows the "window" machine was skipped.
			Assert.Equal(1, Count());
		}

		#endregion


		#region Animation state machine (job 15)

		[Fact]
		public void AnimationStateMachineRunsWhenTheAnimatorEntersItsState()
		{
			TestGame.Start(TestGame.Project("", CountSchematic));
			Animator animator = new GameObject("Door").AddComponent<Animator>();
			// The state machine component is a ScriptableObject, so the test creates it directly
			// and calls its state callbacks by hand instead of through an animator controller.
			AnimationStateMachineComponent state = ScriptableObject.CreateInstance<AnimationStateMachineComponent>();
			state.startSetting.isStateEnter = true;
			state.assetSetting.schematicAsset = Find("count");

			// Only state enter is enabled, so exiting the state must not run the schematic.
			state.OnStateExit(animator, new AnimatorStateInfo(), 0);
			Assert.Equal(0, Count());

			state.OnStateEnter(animator, new AnimatorStateInfo(), 0);
			Assert.Equal(1, Count());
		}

		#endregion


		#region Machine nodes (job 46)

		[Fact]
		public void StartMachineNodeRunsTheMachineAndWaitsForItsEnd()
		{
			WaitNode wait = new WaitNode();
			wait.time = new FloatValue<SchematicObjectSelection>(0.5f);
			StartMachineNode start = new StartMachineNode();
			start.startWithoutObjects = true;
			// The started machine is the "door" schematic, found by GUID. startWithoutObjects lets
			// it run even though the test passes no objects.
			start.machineStart.schematicAsset.SetData(Guid("door"));
			TestGame.Start(TestGame.Project("", SchematicFile("door", wait, Add("count", 1)),
				SchematicFile("open", start, Add("done", 1))));

			Schematic.Play(Find("open"), null, null, null, null);
			// After one frame the door's 0.5-second wait is still running, and "open" is waiting
			// for it, so "done" is still 0.
			EngineLoop.RunFrame();
			Assert.Equal(0, Maki.Game.Variables.GetInt("done"));

			// Enough frames pass for the wait to end. The door then adds to "count" and "open"
			// continues to add to "done", so both read 1.
			EngineLoop.RunFrames(60);
			Assert.Equal(1, Count());
			Assert.Equal(1, Maki.Game.Variables.GetInt("done"));
		}

		#endregion


		#region Machine stack (job 47)

		[Fact]
		public void MachineStackRunsItsMachinesInOrderAndEmpties()
		{
			StartMachineStackNode start = new StartMachineStackNode();
			start.key = new StringValue<SchematicObjectSelection>("q");
			TestGame.Start(TestGame.Project("",
				SchematicFile("a", Append("order", "a")), SchematicFile("b", Append("order", "b")), SchematicFile("c", Append("order", "c")),
				SchematicFile("fill", Stack("a"), Stack("b"), Stack("c")), SchematicFile("run", start)));
			GameObject machine = new GameObject("Machine");

			Schematic.Play(Find("fill"), null, null, machine, machine);
			// Adding the machines to stack "q" only queues them; none has run yet, so "order" is
			// still empty.
			Assert.Equal(3, Maki.MachineHandler.GetStack("q").Count);
			Assert.Equal("", Maki.Game.Variables.GetString("order"));

			Schematic.Play(Find("run"), null, null, machine, machine);
			// Running the stack plays the queued machines in the order they were added, which
			// builds "abc", and then empties the stack.
			Assert.Equal("abc", Maki.Game.Variables.GetString("order"));
			Assert.Equal(0, Maki.MachineHandler.GetStack("q").Count);
		}

		/// <summary>A stacked run spawns the prefab of its resource override, not the schematic's own.</summary>
		[Fact]
		public void StackedMachineSpawnsItsOverridePrefab()
		{
			SchematicSettings settings = new SchematicSettings();
			settings.node = new BaseSchematicNode[] { new SpawnPrefabNode() };
			// The schematic's own prefab list holds "Box", and the spawn node uses this list by
			// default.
			settings.prefab = new SchematicPrefab[] { Prefab("Box") };
			settings.startIndex = 0;
			AddMachineToStackNode add = Stack("spawn");
			// The stack entry overrides the prefab list with "Crate"; the stacked run should spawn
			// this one instead.
			add.resourceOverrides.prefab = new SchematicPrefab[] { Prefab("Crate") };
			StartMachineStackNode start = new StartMachineStackNode();
			start.key = new StringValue<SchematicObjectSelection>("q");
			TestGame.Start(TestGame.Project("", TestGame.Asset(SchematicAsset, "spawn", Inner(settings)),
				SchematicFile("run", add, start)), project =>
				{
					// Both prefabs must exist as project assets so that either name can be
					// resolved, which makes the absence of "Box(Clone)" meaningful.
					foreach(string name in new[] { "Box", "Crate" })
					{
						GameObject prefab = new GameObject(name);
						EngineLoop.MakePrefab(prefab);
						project.assets.Add(prefab);
					}
				});
			GameObject machine = new GameObject("Machine");

			Schematic.Play(Find("run"), null, null, machine, machine);

			// Spawned instances get Unity's "(Clone)" suffix; finding "Crate(Clone)" but no
			// "Box(Clone)" shows the override was used.
			Assert.NotNull(GameObject.Find("Crate(Clone)"));
			Assert.Null(GameObject.Find("Box(Clone)"));
		}

		#endregion


		#region Helpers

		/// <summary>A schematic prefab setting with the project's prefab of the name.</summary>
		private static SchematicPrefab Prefab(string name)
		{
			DataObject data = new DataObject();
			// The asset source finds the project's prefab by this name, matching what was
			// registered in project.assets.
			data.Set("name", name);
			SchematicPrefab prefab = new SchematicPrefab();
			// Indexes element 0, so this needs SchematicPrefab to create its prefab array with at
			// least one entry.
			prefab.prefab[0].prefab = new AssetSource<GameObject>();
			prefab.prefab[0].prefab.SetData(data);
			return prefab;
		}

		private static int Count()
		{
			// Reads the global int that CountSchematic adds 1 to on each run; the tests use it as
			// a run counter.
			return Maki.Game.Variables.GetInt("count");
		}

		private static MakinomSchematicAsset Find(string guid)
		{
			return Maki.Data.FindAsset<MakinomSchematicAsset>(guid);
		}

		/// <summary>The data of a reference to the project's asset with the GUID.</summary>
		private static DataObject Guid(string guid)
		{
			DataObject data = new DataObject();
			data.Set("guid", guid);
			return data;
		}

		/// <summary>A new game object made the player.</summary>
		private static GameObject Player()
		{
			GameObject player = new GameObject("Player");
			Maki.Game.Player.SetPlayer(player, false, false, false, false);
			return player;
		}

		/// <summary>Adds the schematic to the machine stack 'q', the schematic's machine object as machine and starting object.</summary>
		private static AddMachineToStackNode Stack(string schematic)
		{
			AddMachineToStackNode add = new AddMachineToStackNode();
			// Every stacked machine goes on stack "q", the same key the StartMachineStackNode in
			// the tests uses.
			add.key = new StringValue<SchematicObjectSelection>("q");
			add.schematicAsset.SetData(Guid(schematic));
			return add;
		}

		/// <summary>
		/// Places a machine in the scene as a scene holds it: the component with its settings on a
		/// prefab, instantiated (the settings go through the component's serialisation). The
		/// machine runs the project's schematic with the GUID.
		/// </summary>
		private static T Place<T>(string schematic, Action<T> setup) where T : BaseMachineComponent
		{
			GameObject prefab = new GameObject("Machine");
			EngineLoop.MakePrefab(prefab);
			T machine = prefab.AddComponent<T>();
			// Find needs the started project, so Place only works after TestGame.Start.
			machine.assetSetting.schematicAsset = Find(schematic);
			// Setup changes the prefab's component, not the instance, so its settings reach the
			// machine only through the copy made when instantiating.
			setup(machine);
			// Returns the component of the instantiated clone; the prefab's own component is not
			// the one that receives messages in the tests.
			return UnityEngine.Object.Instantiate(prefab).GetComponent<T>();
		}

		/// <summary>
		/// A schematic asset of the project: the nodes run one after another.
		/// </summary>
		private static string SchematicFile(string guid, params BaseSchematicNode[] nodes)
		{
			SchematicSettings settings = new SchematicSettings();
			// Links each node to the one after it, unless its next is already set (a negative
			// value counts as unset). Example with three nodes: node 0 gets next 1 and node 1 gets
			// next 2. The last node is skipped by the loop bound, so it keeps its own next and
			// ends the schematic.
			for(int i = 0; i < nodes.Length - 1; i++)
			{
				if(nodes[i].next < 0)
				{
					nodes[i].next = i + 1;
				}
			}
			settings.node = nodes;
			// Execution starts at the first node passed in.
			settings.startIndex = 0;
			return TestGame.Asset(SchematicAsset, guid, Inner(settings));
		}

		/// <summary>The settings' data as the content of a project's settings element.</summary>
		private static string Inner(BaseData settings)
		{
			string xml = settings.GetData().ToXML("data");
			// Keeps the text between the end of the root's opening tag and the start of its
			// closing tag. For example, "<data><int name=\"a\">1</int></data>" becomes "<int
			// name=\"a\">1</int>", which the test project places inside its own asset element.
			int start = xml.IndexOf('>') + 1;
			return xml.Substring(start, xml.LastIndexOf("</") - start);
		}

		/// <summary>Adds the value to a global int variable.</summary>
		private static ChangeVariablesNode Add(string key, float value)
		{
			ChangeVariableBase<SchematicObjectSelection> change = new ChangeVariableBase<SchematicObjectSelection>();
			change.variable.key = new StringValue<SchematicObjectSelection>(key);
			// The value is passed as a float but the variable type is Int, so the float add
			// operator changes an int variable; Count reads it with GetInt.
			change.type = VariableType.Int;
			change.floatOperator = new FloatOperator(new AddFloatOperator());
			change.floatValue = new FloatValue<SchematicObjectSelection>(value);
			return Change(change);
		}

		/// <summary>Appends the text to a global string variable.</summary>
		private static ChangeVariablesNode Append(string key, string text)
		{
			ChangeVariableBase<SchematicObjectSelection> change = new ChangeVariableBase<SchematicObjectSelection>();
			change.variable.key = new StringValue<SchematicObjectSelection>(key);
			change.type = VariableType.String;
			// Appends at the end of the current string, which is why the stacked runs build "abc"
			// in run order.
			change.stringOperator = new StringOperator(new AppendBackStringOperator());
			change.stringValue = new StringValue<SchematicObjectSelection>(text);
			return Change(change);
		}

		private static ChangeVariablesNode Change(ChangeVariableBase<SchematicObjectSelection> change)
		{
			ChangeVariable<SchematicObjectSelection> variable = new ChangeVariable<SchematicObjectSelection>();
			variable.variable = change;
			ChangeVariablesNode node = new ChangeVariablesNode();
			// Each node carries a single variable change.
			node.change.variable = new ChangeVariable<SchematicObjectSelection>[] { variable };
			return node;
		}

		#endregion
	}
}
