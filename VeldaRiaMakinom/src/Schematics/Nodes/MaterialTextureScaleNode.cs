namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that allows changing a game object's material texture scale.
	/// </summary>
	[EditorHelp("Material Texture Scale", "Changes a texture scale of a renderer's material or indexed material.", "")]
	[NodeInfo("Game Object/Renderer")]
	public class MaterialTextureScaleNode : BaseSchematicNode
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
		/// Scale that will be used.
		/// </summary>
		[EditorTitleLabel("Texture Scale")]
		[EditorLabel("Only uses the X and Y values of the Vector3.")]
		public Vector3Value<SchematicObjectSelection> scale = new Vector3Value<SchematicObjectSelection>();

		/// <summary>
		/// Name of the texture property, for example "_MainTex", "_BumpMap" or "_Cube".
		/// </summary>
		///	<list type="definition">
		///		<item>
		///			<term><c>_MainTex</c></term>
		///			<description>The main texture.</description>
		///		</item>
		///		<item>
		///			<term><c>_BumpMap</c></term>
		///			<description>The normal map.</description>
		///		</item>
		///		<item>
		///			<term><c>_Cube</c></term>
		///			<description>The reflection cubemap.</description>
		///		</item>
		///	</list>
		[EditorHelp("Property Name", "Define the property name of the texture, e.g.:\n" +
			"- _MainTex: The main texture.\n" +
			"- _BumpMap: The normal map.\n" +
			"- _Cube: The reflection cubemap.", "")]
		[EditorSeparator]
		public StringValue<SchematicObjectSelection> propertyName = new StringValue<SchematicObjectSelection>("_MainTex");

		/// <summary>
		/// Whether or not to use an indexed material instead of the main material.
		/// </summary>
		[EditorHelp("Change Indexed Material", "Change a material texture of the renderer's material array (renderer.materials).\n" +
			"If disabled, the renderer's main material texture will be changed (renderer.material).", "")]
		public bool useIndexed = false;

		/// <summary>
		/// Object that will change its material texture.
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
			return usedObject.ToString() + ": " + scale.ToString() + ", " + propertyName.ToString() + (useIndexed ? ", index " + materialIndex.ToString() : "");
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
		public class Runtime : SchematicRuntimeNode<MaterialTextureScaleNode>
		{
			private System.Collections.Generic.List<UnityEngine.GameObject> list; // The list of game objects.
			private int index = 0; // The next index of the list that will be checked.
			private float timeBetween = 0; // The time used between changing two objects.

			/// <summary>
			/// Creates runtime data from given settings for a schematic.
			/// </summary>
			public Runtime(MaterialTextureScaleNode settings, Schematic schematic, System.Collections.Generic.List<UnityEngine.GameObject> list) : base(settings, schematic)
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
			/// Change the renderer scale.
			/// </summary>
			private void ChangeRenderer(UnityEngine.Renderer renderer)
			{
				if(renderer != null)
				{
					if(settings.useIndexed)
					{
						// The float index is truncated toward zero, so 1.9 becomes 1.
						int index = (int)settings.materialIndex.GetValue(schematic);
						// The Vector3 scale is passed where a Vector2 is expected, so Z is
						// dropped; a scale of (2, 3, 5) tiles the texture 2 by 3.
						if(index >= 0 && index < renderer.materials.Length && renderer.materials[index] != null)
							renderer.materials[index].SetTextureScale(settings.propertyName.GetValue(schematic), settings.scale.GetValue(schematic));
					}
					else
					{
						// Reading renderer.material gives the renderer its own material instance,
						// so other renderers that share the material are not changed.
						if(renderer.material != null)
							renderer.material.SetTextureScale(settings.propertyName.GetValue(schematic), settings.scale.GetValue(schematic));
					}
				}
			}
		}
	}
}
