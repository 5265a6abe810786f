namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that allows changing a game object's material.
	/// </summary>
	[EditorHelp("Change Material", "Changes a renderer's material or indexed material.", "")]
	[NodeInfo("Game Object/Renderer")]
	public class ChangeMaterialNode : BaseSchematicNode
	{
		/// <summary>
		/// Index of the material that will be changed if enabled.
		/// </summary>
		[EditorCondition("useIndexed", true)]
		[EditorEndCondition]
		[EditorHelp("Material Index", "The index of the material.", "")]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> materialIndex;

		/// <summary>
		/// Material that will be used.
		/// </summary>
		[EditorHelp("Material", "Select the material that will be used.", "")]
		public SchematicMaterialSelection material = new SchematicMaterialSelection();

		/// <summary>
		/// Whether or not to use an indexed material instead of the main material.
		/// </summary>
		[EditorHelp("Change Indexed Material", "Change a material of the renderer's material array (renderer.materials).\n" +
			"If disabled, the renderer's main material will be changed (renderer.material).", "")]
		public bool useIndexed = false;

		/// <summary>
		/// Object that will change its material.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// Scope of renderers that will be used.
		/// </summary>
		///	<list type="definition">
		///		<item>
		///			<term><see cref="VeldaRia.Makinom.Schematics.ComponentScope.Single"/> <see cref="VeldaRia.Makinom.Schematics.ComponentScope.All"/></term>
		///			<description><see cref="UnityEngine.Renderer"/> attached to the object.</description>
		///		</item>
		///		<item>
		///			<term><see cref="VeldaRia.Makinom.Schematics.ComponentScope.InChildren"/> <see cref="VeldaRia.Makinom.Schematics.ComponentScope.AllInChildren"/></term>
		///			<description><see cref="UnityEngine.Renderer"/> attached to the object and its children objects.</description>
		///		</item>
		///		<item>
		///			<term><see cref="VeldaRia.Makinom.Schematics.ComponentScope.InParent"/> <see cref="VeldaRia.Makinom.Schematics.ComponentScope.AllInParent"/></term>
		///			<description><see cref="UnityEngine.Renderer"/> attached to the object and its parent objects.</description>
		///		</item>
		///		<item>
		///			<term><see cref="VeldaRia.Makinom.Schematics.ComponentScope.FromRoot"/> <see cref="VeldaRia.Makinom.Schematics.ComponentScope.AllFromRoot"/></term>
		///			<description><see cref="UnityEngine.Renderer"/> attached to the object's root and its children objects.</description>
		///		</item>
		///	</list>
		[EditorHelp("Scope", "Select the scope of renderers that will be used:\n" +
			"- Single: A single renderer attached to the game object.\n" +
			"- In Children: A single renderer attached to the game object or any child object.\n" +
			"- In Parent: A single renderer attached to the game object or any parent object.\n" +
			"- From Root: A single renderer attached to the game object's root or any child object (from the root).\n" +
			"- All: All renderers attached to the game object.\n" +
			"- All In Children: All renderers attached to the game object and child objects.\n" +
			"- All In Parent: All renderers attached to the game object and parent objects.\n" +
			"- All From Root: All renderers attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;

		/// <summary>
		/// Time in seconds used between changing two objects.
		/// </summary>
		///	<list type="definition">
		///		<item>
		///			<term>0</term>
		///			<description>No time added.</description>
		///		</item>
		///		<item>
		///			<term>Greater than 0</term>
		///			<description>Time waited between two objects.</description>
		///		</item>
		///	</list>
		[EditorHelp("Time Between (s)", "The time in seconds between changing two game objects.\n" +
			"Only used if greater than 0 and more than one game object will be changed.", "")]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Whether the next node will be triggered only after all objects have been changed.
		/// </summary>
		[EditorHelp("Wait Between", "Wait for all game objects to change before executing the next node.\n" +
			"If disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;

		#region BaseSchematicNode

		/// <summary>
		/// Executes the node. Do not forget to trigger the next node.
		/// </summary>
		/// <param name="schematic"></param>
		public override void Execute(Schematic schematic)
		{
			// The list is handed back to the pool on every path, either here when it is empty or
			// by the runtime once the last object has been handled.
			System.Collections.Generic.List<UnityEngine.GameObject> list = usedObject.GetObjects(schematic);
			// An empty list never creates a runtime, because Continue reads list[index] before it
			// checks the count and would throw on index 0.
			if(list.Count > 0)
			{
				// The runtime keeps itself alive only through StartContinue, so no reference to it
				// is stored here.
				new Runtime(this, schematic, list).Continue();
				// With waitBetween off, the next node starts right after the first object is
				// changed, and any remaining objects keep being changed on the delay in the
				// background.
				if(!waitBetween)
					schematic.NodeFinished(next);
			}
			else
			{
				// Nothing was changed, but the empty list still goes back to the pool and the
				// schematic still moves on.
				VeldaRia.Makinom.Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			}
		}

		#endregion

		/// <summary>
		/// Gets the details text that is displayed in the editor's node inbetween its title and ports.
		/// </summary>
		public override string GetNodeDetails()
		{
			// The index is only shown when useIndexed is set, because materialIndex is hidden in
			// the editor otherwise.
			return usedObject.ToString() + ": " + material.ToString() + (useIndexed ? ", index " + materialIndex.ToString() : "");
		}

		/// <summary>
		/// Color of the node in the editor. If null or transparent, the group color will be used instead.
		/// </summary>
		public override UnityEngine.Color EditorColor
		{
			get { return VeldaRia.Makinom.Maki.EditorSettings.gameObjectNodeColor; }
		}

		/// <summary>
		/// Runtime data of this node.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<ChangeMaterialNode>
		{
			private System.Collections.Generic.List<UnityEngine.GameObject> list; // The list of game objects.
			private int index = 0; // The next index of the list that will be checked.
			private float timeBetween = 0; // The time used between changing two objects.

			/// <summary>
			/// Creates runtime data from given settings for a schematic.
			/// </summary>
			public Runtime(ChangeMaterialNode settings, Schematic schematic, System.Collections.Generic.List<UnityEngine.GameObject> list) : base(settings, schematic)
			{
				this.list = list;
				// The delay is read once, so a dynamic value is fixed for the whole run and is not
				// read again for each object.
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}

			/// <summary>
			/// Continues the next action or finishes.
			/// </summary>
			public override void Continue()
			{
				// check current
				if(list[index] != null)
				{
					// Single scopes give at most one renderer, and All scopes give an array that
					// may be null.
					if(ComponentHelper.IsSingleScope(settings.scope))
						ChangeRenderer(ComponentHelper.GetSingle<UnityEngine.Renderer>(list[index], settings.scope));
					else
					{
						UnityEngine.Renderer[] rendererArray = ComponentHelper.GetAll<UnityEngine.Renderer>(list[index], settings.scope);
						if(rendererArray != null)
						{
							for(int i = 0; i < rendererArray.Length; ++i)
							{
								ChangeRenderer(rendererArray[i]);
							}
						}
					}
				}

				// goto next or end
				++index;
				// With a delay of zero or less, Continue calls itself directly, so the recursion
				// gets one level deeper for each object in the list.
				if(index < list.Count)
				{
					if(timeBetween > 0)
						schematic.StartContinue(timeBetween, this);
					else
						Continue();
				}
				else
				{
					// The list is cleared after it goes back to the pool, so this runtime can no
					// longer touch a list that another node may now be using.
					VeldaRia.Makinom.Maki.Pooling.GameObjectLists.Add(list);
					list = null;

					// The waitBetween check must match the one in Execute, so that NodeFinished
					// runs exactly once in either mode.
					if(settings.waitBetween)
						schematic.NodeFinished(settings.next);
				}
			}

			/// <summary>
			/// Change the renderer's material.
			/// </summary>
			private void ChangeRenderer(UnityEngine.Renderer renderer)
			{
				if(renderer != null)
				{
					// The material is read once per renderer, so a dynamic selection may give each
					// renderer a different material.
					UnityEngine.Material material = settings.material.GetMaterial(schematic);
					if(settings.useIndexed)
					{
						// The float index is truncated toward zero, so 1.9 becomes 1 and -0.5
						// becomes 0.
						int index = (int)settings.materialIndex.GetValue(schematic);
						// Out-of-range indices are skipped silently, so a renderer with 2
						// materials ignores index 2.
						if(index >= 0 && index < renderer.materials.Length)
						{
							// Changing an element of renderer.materials has no effect on the
							// renderer, so the array is changed and then assigned back.
							UnityEngine.Material[] mArray = renderer.materials;
							mArray[index] = material;
							renderer.materials = mArray;
						}
					}
					else
						renderer.material = material;
				}
			}
		}
	}
}
