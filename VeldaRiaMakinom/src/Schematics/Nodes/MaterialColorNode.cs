namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that allows changing a game object's material color.
	/// </summary>
	[EditorHelp("Material Color", "Changes the color of a renderer's material or indexed material.\n" +
		"If the renderer is a SpriteRenderer, the renderer's color will be changed instead.", "")]
	[NodeInfo("Game Object/Renderer")]
	public class MaterialColorNode : BaseSchematicNode
	{
		/// <summary>
		/// Color that will be used.
		/// </summary>
		[EditorHelp("Color", "Select the color that will be used.", "")]
		public UnityEngine.Color color;

		/// <summary>
		/// Index of the material that will be changed if enabled.
		/// </summary>
		[EditorCondition("useIndexed", true)]
		[EditorEndCondition]
		[EditorHelp("Material Index", "The index of the material.", "")]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> materialIndex;

		/// <summary>
		/// Name of the material property, for example "_Color", "_SpecColor", "_Emission" or "_ReflectColor".
		/// </summary>
		[EditorHelp("Property Name", "Define the property name of the color, e.g.:\n" +
			"- _Color: The main color.\n" +
			"- _SpecColor: The specular color.\n" +
			"- _Emission: The emission color.\n" +
			"- _ReflectColor: The reflection color.\n" +
			"If the renderer is a SpriteRenderer, this setting won't be used.", "")]
		public StringValue<SchematicObjectSelection> propertyName = new StringValue<SchematicObjectSelection>("_Color");

		/// <summary>
		/// Whether or not to use an indexed material instead of the main material.
		/// </summary>
		[EditorHelp("Change Indexed Material", "Change a material color of the renderer's material array (renderer.materials).\n" +
			"If disabled, the renderer's main material color will be changed (renderer.material).\n" +
			"Note that this setting isn't used when the renderer is a SpriteRenderer.", "")]
		public bool useIndexed = false;

		/// <summary>
		/// Object that will change its material color.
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
				new Runtime(this, schematic, list).Continue();
				// With waitBetween off, the next node starts right after the first object is
				// changed, and any remaining objects keep being changed on the delay in the
				// background.
				if(!waitBetween)
					schematic.NodeFinished(next);
			}
			else
			{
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
			return usedObject.ToString() + ": " + color.ToString() + (useIndexed ? ", index " + materialIndex.ToString() : "");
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
		public class Runtime : SchematicRuntimeNode<MaterialColorNode>
		{
			private System.Collections.Generic.List<UnityEngine.GameObject> list; // The list of game objects.
			private int index = 0; // The next index of the list that will be checked.
			private float timeBetween = 0; // The time used between changing two objects.

			/// <summary>
			/// Creates runtime data from given settings for a schematic.
			/// </summary>
			public Runtime(MaterialColorNode settings, Schematic schematic, System.Collections.Generic.List<UnityEngine.GameObject> list) : base(settings, schematic)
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
			/// Change the renderer color.
			/// </summary>
			private void ChangeRenderer(UnityEngine.Renderer renderer)
			{
				if(renderer != null)
				{
					// A SpriteRenderer gets its own color set directly, and both propertyName and
					// useIndexed are ignored for it.
					if(renderer is UnityEngine.SpriteRenderer)
						((UnityEngine.SpriteRenderer)renderer).color = settings.color;
					else
					{
						if(settings.useIndexed)
						{
							// The float index is truncated toward zero, so 1.9 becomes 1.
							int index = (int)settings.materialIndex.GetValue(schematic);
							// The index has to pass the bounds check before the element is read;
							// an index outside the array, or a null material, is skipped without
							// changing anything.
							if(index >= 0 && index < renderer.materials.Length && renderer.materials[index] != null)
								renderer.materials[index].SetColor(settings.propertyName.GetValue(schematic), settings.color);
						}
						else
						{
							// Reading renderer.material gives the renderer its own material
							// instance, so other renderers that share the material are not
							// changed.
							if(renderer.material != null)
								renderer.material.SetColor(settings.propertyName.GetValue(schematic), settings.color);
						}
					}
				}
			}
		}
	}
}
