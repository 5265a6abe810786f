using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.SceneManagement;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Schematics.Nodes;
using Xunit;

namespace VeldaRiaMakinom.Tests
{
	/// <summary>
	/// Game object nodes run by a project's global machine of type Call, on objects the test puts
	/// into the scene (the machine object).
	/// </summary>
	public class GameObjectNodeTests
	{
		/// <summary>
		/// Starts a game whose project holds the schematic as "s" and a Call machine "m" playing it,
		/// plus the given assets.
		/// </summary>
		private static GlobalMachine Load(SchematicSettings schematic, params string[] assets)
		{
			return Load("", schematic, assets);
		}

		/// <summary>As Load, with the given settings sections in the project.</summary>
		private static GlobalMachine Load(string sections, SchematicSettings schematic, params string[] assets)
		{
			return Load(sections, schematic, null, assets);
		}

		/// <summary>As Load, with the engine assets registered on the project before the game starts.</summary>
		private static GlobalMachine Load(string sections, SchematicSettings schematic, System.Action<MakinomProjectAsset> engineAssets, params string[] assets)
		{
			// The schematic and machine assets take the first two places; the given assets follow
			// from index 2.
			string[] all = new string[assets.Length + 2];
			all[0] = TestGame.Asset("VeldaRia.Makinom.MakinomSchematicAsset", "s", Inner(schematic));
			// A Call machine runs only when called, here through Call below.
			all[1] = TestGame.Asset("VeldaRia.Makinom.GlobalMachineAsset", "m",
				"<string name=\"type\">Call</string><data name=\"schematicAsset\"><string name=\"guid\">s</string></data>");
			assets.CopyTo(all, 2);
			TestGame.Start(TestGame.Project(sections, all), engineAssets);
			// The log is the message, so a failed start shows why.
			Assert.True(Maki.Initialized, string.Join("\n", TestGame.Log));
			return Maki.Data.FindAsset<GlobalMachineAsset>("m").Settings;
		}

		/// <summary>Schematic settings running the nodes in their order.</summary>
		private static SchematicSettings Nodes(params BaseSchematicNode[] nodes)
		{
			SchematicSettings settings = new SchematicSettings();
			// Every node but the last points to the one after it; the last keeps its own next.
			for(int i = 0; i < nodes.Length - 1; i++)
			{
				nodes[i].next = i + 1;
			}
			settings.node = nodes;
			settings.startIndex = 0;
			return settings;
		}

		/// <summary>The settings' XML without its root element, as an asset's settings.</summary>
		private static string Inner(BaseData settings)
		{
			string xml = settings.GetData().ToXML("x");
			// Cuts from after the first '>' up to the last closing tag, so "<x><int .../></x>"
			// gives "<int .../>".
			int start = xml.IndexOf('>') + 1;
			return xml.Substring(start, xml.LastIndexOf("</") - start);
		}

		/// <summary>Calls the machine with the object as machine and starting object, runs a frame.</summary>
		private static void Call(GlobalMachine machine, GameObject gameObject)
		{
			machine.Call(gameObject, gameObject, null);
			EngineLoop.RunFrame();
		}

		/// <summary>A reference to an asset: its GUID for data assets, its name for engine assets.</summary>
		private static T Ref<T>(string key, string value) where T : BaseData, new()
		{
			DataObject data = new DataObject();
			data.Set(key, value);
			T reference = new T();
			reference.SetData(data);
			return reference;
		}

		[Fact]
		public void ActivateObjectDeactivatesTheMachineObject()
		{
			ActivateObjectNode node = new ActivateObjectNode();
			node.setActive = false;
			GlobalMachine machine = Load(Nodes(node));
			GameObject door = new GameObject("Door");

			Call(machine, door);

			Assert.False(door.activeSelf, string.Join("\n", TestGame.Log));
		}
		[Fact]
		public void OrthographicCameraSwitchesTheMainCamera()
		{
			OrthographicCameraNode node = new OrthographicCameraNode();
			node.orthographic = true;
			node.orthographicSize = new FloatValue<SchematicObjectSelection>(3);
			GlobalMachine machine = Load(Nodes(node));
			GameObject cameraObject = new GameObject("Main Camera");
			// Tagged MainCamera so the node finds it as the main camera. The machine object itself
			// has no camera.
			cameraObject.tag = "MainCamera";
			Camera camera = cameraObject.AddComponent<Camera>();

			Call(machine, new GameObject("Machine"));

			Assert.True(camera.orthographic);
			Assert.Equal(3, camera.orthographicSize);
		}

		[Fact]
		public void ColliderChangeTriggerMakesTheColliderATrigger()
		{
			ColliderChangeTriggerNode node = new ColliderChangeTriggerNode();
			node.isTrigger = new BoolValue<SchematicObjectSelection>(true);
			GlobalMachine machine = Load(Nodes(node));
			GameObject gate = new GameObject("Gate");
			BoxCollider collider = gate.AddComponent<BoxCollider>();

			Call(machine, gate);

			Assert.True(collider.isTrigger);
		}

		[Fact]
		public void AddComponentAddsTheNamedComponent()
		{
			AddComponentNode node = new AddComponentNode();
			node.componentName = "BoxCollider";
			GlobalMachine machine = Load(Nodes(node));
			GameObject crate = new GameObject("Crate");

			Call(machine, crate);

			Assert.NotNull(crate.GetComponent<BoxCollider>());
		}

		[Fact]
		public void SetConstraintWeightChangesTheConstraint()
		{
			SetConstraintWeightNode node = new SetConstraintWeightNode();
			node.weight = new FloatValue<SchematicObjectSelection>(0.5f);
			GlobalMachine machine = Load(Nodes(node));
			GameObject follower = new GameObject("Follower");
			PositionConstraint constraint = follower.AddComponent<PositionConstraint>();

			Call(machine, follower);

			Assert.Equal(0.5f, constraint.weight);
		}

		[Fact]
		public void GridCellObjectMovesToTheNextCell()
		{
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new StringValue<SchematicObjectSelection>("board");
			create.size = new Vector3Value<SchematicObjectSelection>(new Vector3(3, 1, 3));
			create.cellPosition = new Vector3Value<SchematicObjectSelection>(new Vector3(2, 1, 2));
			SetGridCellNode set = new SetGridCellNode();
			set.gridIndex.gridKey = new StringValue<SchematicObjectSelection>("board");
			MoveGridCellNode move = new MoveGridCellNode();
			move.gridIndex.gridKey = new StringValue<SchematicObjectSelection>("board");
			move.indexChange = new Vector3Value<SchematicObjectSelection>(new Vector3(1, 0, 0));
			// Moving by (1,0,0) must end the piece in cell (1,0,0) and leave (0,0,0) empty.
			GlobalMachine machine = Load(Nodes(create, set, move));
			GameObject piece = new GameObject("Piece");

			Call(machine, piece);

			GameObjectGrid grid = Maki.Game.GetGrid("board");
			Assert.NotNull(grid);
			Assert.Null(grid.Get(0, 0, 0).GameObject);
			Assert.Same(piece, grid.Get(1, 0, 0).GameObject);
			Assert.Equal(grid.Get(1, 0, 0).Position, piece.transform.position);
			// Cells (0,0,0) and (1,0,0) differ in position, so the position check above tells them
			// apart.
			Assert.NotEqual(grid.Get(0, 0, 0).Position, piece.transform.position);
		}

		[Fact]
		public void ChangeLightFloatFadesTheIntensity()
		{
			ChangeLightFloatNode node = new ChangeLightFloatNode();
			node.type = LightFloatType.Intensity;
			node.fadeType = FadeType.Fade;
			node.fadeSettings = new FadeFloatSettings<SchematicObjectSelection>();
			node.fadeSettings.time = new FloatValue<SchematicObjectSelection>(1);
			node.fadeSettings.endValue = new FloatValue<SchematicObjectSelection>(3);
			GlobalMachine machine = Load(Nodes(node));
			GameObject lamp = new GameObject("Lamp");
			Light light = lamp.AddComponent<Light>();
			light.intensity = 1;

			Call(machine, lamp);
			// Midway through the one-second fade from 1 to 3, the intensity is near 2. The range
			// allows for frame timing.
			EngineLoop.RunFrames(29);
			Assert.InRange(light.intensity, 1.8f, 2.2f);
			EngineLoop.RunFrames(40);
			// 40 more frames pass the end of the fade, which lands on 3.
			Assert.Equal(3, light.intensity, 3);
		}

		[Fact]
		public void SpawnPrefabPlacesAnInstanceAtTheObject()
		{
			SpawnPrefabNode node = new SpawnPrefabNode();
			SchematicSettings schematic = Nodes(node);
			SchematicPrefab prefab = new SchematicPrefab();
			prefab.prefab[0].prefab = Ref<AssetSource<GameObject>>("name", "Crate");
			schematic.prefab = new SchematicPrefab[] { prefab };
			GlobalMachine machine = Load(schematic);
			GameObject crate = new GameObject("Crate");
			EngineLoop.MakePrefab(crate);
			// Added after the start; the prefab is looked up by its name only when the node runs.
			Maki.Data.ProjectAsset.assets.Add(crate);
			GameObject spot = new GameObject("Spot");
			spot.transform.position = new Vector3(2, 0, 4);

			Call(machine, spot);

			// The instance carries Unity's "(Clone)" suffix.
			GameObject spawned = GameObject.Find("Crate(Clone)");
			Assert.NotNull(spawned);
			Assert.True(spawned.activeInHierarchy);
			Assert.Equal(new Vector3(2, 0, 4), spawned.transform.position);
		}

		[Fact]
		public void RaycastStoresTheHitPointInAVariable()
		{
			RaycastNode node = new RaycastNode();
			node.storeVariables.storeHitPoint = true;
			node.storeVariables.hitPointKey = new StringValue<SchematicObjectSelection>("hit");
			GlobalMachine machine = Load(Nodes(node));
			GameObject wall = new GameObject("Wall");
			// A unit box centred at z 5 has its near face at z 4.5, where the ray from the Eye at
			// the origin hits.
			wall.transform.position = new Vector3(0, 0, 5);
			wall.AddComponent<BoxCollider>();

			Call(machine, new GameObject("Eye"));

			Assert.Equal(new Vector3(0, 0, 4.5f), Maki.Game.Variables.GetVector3("hit"));
		}

		[Fact]
		public void MaterialColorColoursTheRenderer()
		{
			MaterialColorNode node = new MaterialColorNode();
			node.color = Color.red;
			GlobalMachine machine = Load(Nodes(node));
			GameObject ball = new GameObject("Ball");
			Renderer renderer = ball.AddComponent<Renderer>();
			renderer.material = new Material((Shader)null);

			Call(machine, ball);

			Assert.Equal(Color.red, renderer.material.color);
		}

		[Fact]
		public void RigidbodyChangeVelocitySetsTheVelocity()
		{
			RigidbodyChangeVelocityNode node = new RigidbodyChangeVelocityNode();
			node.velocity = new Vector3Value<SchematicObjectSelection>(new Vector3(0, 5, 0));
			GlobalMachine machine = Load(Nodes(node));
			GameObject ball = new GameObject("Ball");
			Rigidbody body = ball.AddComponent<Rigidbody>();

			Call(machine, ball);

			Assert.Equal(new Vector3(0, 5, 0), body.velocity);
		}

		[Fact]
		public void SelectNearestObjectSelectsTheClosestInRange()
		{
			SelectNearestObjectNode node = new SelectNearestObjectNode();
			// With onlyVisible off, objects count without being seen by a camera, and this scene
			// has none.
			GlobalMachine machine = Load("<data name=\"GameControlsSettings\"><data name=\"objectSelection\">" +
				"<bool name=\"onlyVisible\">false</bool></data></data>", Nodes(node));
			GameObject far = new GameObject("Far");
			far.transform.position = new Vector3(4, 0, 0);
			far.AddComponent<SelectableObject>();
			GameObject near = new GameObject("Near");
			near.transform.position = new Vector3(-2, 0, 0);
			SelectableObject nearSelectable = near.AddComponent<SelectableObject>();
			// A frame before the call lets both selectables start.
			EngineLoop.RunFrame();

			Call(machine, new GameObject("Player"));

			// Near is 2 from the player at the origin, Far is 4.
			Assert.Same(nearSelectable, Maki.Game.Interactions.Selected);
		}

		[Fact]
		public void ChangeTerrainHeightRaisesThePointOnly()
		{
			ChangeTerrainHeightNode node = new ChangeTerrainHeightNode();
			node.height = new FloatValue<SchematicObjectSelection>(3);
			node.position = new Vector3Value<SchematicObjectSelection>(new Vector3(10, 0, 12));
			GlobalMachine machine = Load(Nodes(node));
			GameObject ground = new GameObject("Ground");
			Terrain terrain = ground.AddComponent<Terrain>();
			terrain.terrainData = new TerrainData();
			// 33 height samples over 32 units give one sample per unit, so world (10, 12) is
			// sample x 10, y 12.
			terrain.terrainData.heightmapResolution = 33;
			terrain.terrainData.size = new Vector3(32, 32, 32);

			Call(machine, ground);

			// Heights are stored relative to size.y: 3 / 32 = 0.09375.
			Assert.Equal(3f / 32, terrain.terrainData.GetHeights(10, 12, 1, 1)[0, 0], 4);
			// The swapped coordinates stay 0, so only the one sample changed and x and z are not
			// mixed up.
			Assert.Equal(0, terrain.terrainData.GetHeights(12, 10, 1, 1)[0, 0]);
		}

		[Fact]
		public void ChangeCameraPositionPlacesTheCameraAtTheTarget()
		{
			ChangeCameraPositionNode node = new ChangeCameraPositionNode();
			node.cameraPosition = Ref<AssetSelection<CameraPositionAsset>>("guid", "cp");
			GlobalMachine machine = Load(Nodes(node), TestGame.Asset("VeldaRia.Makinom.CameraPositionAsset", "cp",
				"<string name=\"name\">Behind</string><bool name=\"setRotation\">false</bool>" +
				"<vector3 name=\"position\">0;2;-5</vector3>"));
			GameObject cameraObject = new GameObject("Main Camera");
			cameraObject.tag = "MainCamera";
			cameraObject.AddComponent<Camera>();
			GameObject hero = new GameObject("Hero");
			hero.transform.position = new Vector3(1, 0, 3);

			Call(machine, hero);

			// The position is added to the hero's: (1,0,3) + (0,2,-5) = (1,2,-2).
			Assert.Equal(new Vector3(1, 2, -2), cameraObject.transform.position);
		}

		[Fact]
		public void PooledPrefabIsSpawnedFromThePoolOfTheFirstScene()
		{
			SpawnPrefabNode node = new SpawnPrefabNode();
			SchematicSettings schematic = Nodes(node);
			SchematicPrefab prefab = new SchematicPrefab();
			prefab.prefab[0].prefab = Ref<AssetSource<GameObject>>("name", "Crate");
			schematic.prefab = new SchematicPrefab[] { prefab };
			// The prefab must be on the project before the start, since the pool creates its 3
			// instances then.
			GlobalMachine machine = Load("", schematic, project =>
				{
					GameObject crate = new GameObject("Crate");
					EngineLoop.MakePrefab(crate);
					project.assets.Add(crate);
				},
				TestGame.Asset("VeldaRia.Makinom.PoolAsset", "pool",
					"<data name=\"prefab\"><string name=\"name\">Crate</string></data><int name=\"startSize\">3</int>"));
			// The pool's instances sit at the scene root, inactive.
			GameObject[] pooled = System.Array.FindAll(SceneManager.GetActiveScene().GetRootGameObjects(), o => o.name == "Crate(Clone)");
			Assert.Equal(3, pooled.Length);
			Assert.DoesNotContain(pooled, o => o.activeSelf);
			GameObject spot = new GameObject("Spot");
			spot.transform.position = new Vector3(1, 2, 3);

			Call(machine, spot);

			GameObject spawned = GameObject.Find("Crate(Clone)");
			Assert.Contains(spawned, pooled);
			Assert.Equal(new Vector3(1, 2, 3), spawned.transform.position);
			// Still 3 clones, so the spawn reused a pooled one instead of creating another.
			Assert.Equal(3, System.Array.FindAll(SceneManager.GetActiveScene().GetRootGameObjects(), o => o.name == "Crate(Clone)").Length);
		}

		/// <summary>
		/// Fill Grid Cells takes a pooled prefab from the pool: each cell gets its own instance, and
		/// it is active.
		/// </summary>
		[Fact]
		public void FillGridCellsTakesActiveInstancesFromThePool()
		{
			CreateGridNode create = new CreateGridNode();
			create.gridKey = new StringValue<SchematicObjectSelection>("board");
			// Two cells, both filled from the pool of 3.
			create.size = new Vector3Value<SchematicObjectSelection>(new Vector3(2, 1, 1));
			FillGridCellsNode fill = new FillGridCellsNode();
			fill.gridIndex.gridKey = new StringValue<SchematicObjectSelection>("board");
			fill.gridIndex.allCells = true;
			SchematicSettings schematic = Nodes(create, fill);
			SchematicPrefab prefab = new SchematicPrefab();
			prefab.prefab[0].prefab = Ref<AssetSource<GameObject>>("name", "Crate");
			schematic.prefab = new SchematicPrefab[] { prefab };
			GlobalMachine machine = Load("", schematic, project =>
				{
					GameObject crate = new GameObject("Crate");
					EngineLoop.MakePrefab(crate);
					project.assets.Add(crate);
				},
				TestGame.Asset("VeldaRia.Makinom.PoolAsset", "pool",
					"<data name=\"prefab\"><string name=\"name\">Crate</string></data><int name=\"startSize\">3</int>"));

			Call(machine, new GameObject("Table"));

			GameObjectGrid grid = Maki.Game.GetGrid("board");
			GameObject first = grid.Get(0, 0, 0).GameObject;
			GameObject second = grid.Get(1, 0, 0).GameObject;
			Assert.True(first.activeInHierarchy);
			Assert.True(second.activeInHierarchy);
			Assert.NotSame(first, second);
		}
	}
}
