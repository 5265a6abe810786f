namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Node that allows checking a game object's material texture.
	/// </summary>
	[EditorHelp("Material Texture Fork", "Checks the texture of a renderer's material.\n" +
		"If a texture matches, it's next node will be executed.\n" +
		"If no texture matches, 'Failed' will be executed.", "")]
	[NodeInfo("Game Object/Renderer")]
	public class MaterialTextureForkNode : BaseSchematicNode
	{
		/// <summary>
		/// Index of the material that will be checked if enabled.
		/// </summary>
		[EditorCondition("useIndexed", true)]
		[EditorEndCondition]
		[EditorHelp("Material Index", "The index of the material.", "")]
		[EditorAutoInit]
		public FloatValue<SchematicObjectSelection> materialIndex;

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
		public StringValue<SchematicObjectSelection> propertyName = new StringValue<SchematicObjectSelection>("_MainTex");

		/// <summary>
		/// Whether or not to use an indexed material instead of the main material.
		/// </summary>
		[EditorHelp("Check Indexed Material", "Check a material texture of the renderer's material array (renderer.materials).\n" +
			"If disabled, the renderer's main material texture will be checked (renderer.material).", "")]
		[EditorSeparator]
		public bool useIndexed = false;

		/// <summary>
		/// Object whose material texture will be checked.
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
		/// Textures that will be checked.
		/// </summary>
		[EditorArray("Add Texture", "Adds a texture that will be checked.", "", "Remove", "Removes this texture.", "", isMove = true, isCopy = true, noRemoveCount = 1, foldout = true, foldoutText = new string[] {
			"Texture",
			"Define the texture that must be matched.",
			""
		})]
		public SchematicTextureCheck[] textureCheck = new SchematicTextureCheck[] {new SchematicTextureCheck()};

		#region BaseSchematicNode

		/// <summary>
		/// Executes the node. Do not forget to trigger the next node.
		/// </summary>
		/// <param name="schematic"></param>
		public override void Execute(Schematic schematic)
		{
			// The node starts on the Failed port, port 0, and only a matching texture check
			// replaces it.
			int nextNode = next; // check next
			System.Collections.Generic.List<UnityEngine.GameObject> list = usedObject.GetObjects(schematic);
			// Objects are checked in list order, and the first renderer whose texture matches
			// decides the branch for the whole node.
			for(int i = 0; i < list.Count; ++i)
			{
				if(list[i] != null)
				{
					if(ComponentHelper.IsSingleScope(scope))
					{
						if(CheckTexture(ref nextNode, ComponentHelper.GetSingle<UnityEngine.Renderer>(list[i], scope), schematic))
							break;
					}
					else
					{
						UnityEngine.Renderer[] rendererArray = ComponentHelper.GetAll<UnityEngine.Renderer>(list[i], scope);
						if(rendererArray != null)
						{
							// Despite its name, this flag marks that a match was found, so the
							// outer loop stops as well.
							bool error = false;
							for(int j = 0; j < rendererArray.Length; ++j)
							{
								if(CheckTexture(ref nextNode, rendererArray[j], schematic))
								{
									error = true;
									break;
								}
							}

							if(error)
								break;
						}
					}
				}
			}
			// The list goes back to the pool only after every use of it, and an empty selection
			// ends on Failed.
			VeldaRia.Makinom.Maki.Pooling.GameObjectLists.Add(list);
			schematic.NodeFinished(nextNode);
		}

		/// <summary>
		/// Check the renderer's texture.
		/// </summary>
		private bool CheckTexture(ref int check, UnityEngine.Renderer renderer, Schematic schematic)
		{
			if(renderer != null)
			{
				UnityEngine.Texture texture = null;
				if(useIndexed)
				{
					// The float index is truncated toward zero, and an index outside the array
					// counts as no texture.
					int index = (int)materialIndex.GetValue(schematic);
					if(index >= 0 && index < renderer.materials.Length && renderer.materials[index] != null)
						texture = renderer.materials[index].GetTexture(propertyName.GetValue(schematic));
				}
				else if(renderer.material != null)
					texture = renderer.material.GetTexture(propertyName.GetValue(schematic));

				if(texture != null)
				{
					// Checks run in array order, so the first entry that matches wins even if a
					// later one also matches.
					for(int i = 0; i < textureCheck.Length; ++i)
					{
						if(textureCheck[i].Check(texture, schematic))
						{
							check = textureCheck[i].next;
							return true;
						}
					}
				}
			}
			// A null renderer, a missing material or a null texture all return false, so the
			// search goes on to the next renderer.
			return false;
		}

		#endregion

		/// <summary>
		/// Gets the details text that is displayed in the editor's node inbetween its title and ports.
		/// </summary>
		public override string GetNodeDetails()
		{
			return usedObject.ToString();
		}

		/// <summary>
		/// Color of the node in the editor. If null or transparent, the group color will be used instead.
		/// </summary>
		public override UnityEngine.Color EditorColor
		{
			get { return VeldaRia.Makinom.Maki.EditorSettings.gameObjectNodeColor; }
		}

		/// <summary>
		/// Gets the text that is shown for the interface port at the given index.
		/// </summary>
		public override string GetNextName(int index)
		{
			// Port 0 is Failed, and port n belongs to textureCheck[n-1]; for example, port 2 is
			// shown as "1: ..." for the second check.
			if(index == 0)
				return "Failed";
			else if(index > 0)
				return (index-1).ToString() + ": " +textureCheck[index-1].ToString();
			// Negative indices give an empty name.
			return "";
		}

		/// <summary>
		/// Gets the amount of interface ports.
		/// </summary>
		public override int GetNextCount()
		{
			// One port for each texture check, plus the Failed port, so 3 checks give 4 ports.
			return textureCheck.Length+1;
		}

		/// <summary>
		/// Gets the next node index of the interface port at the given index.
		/// </summary>
		public override int GetNext(int index)
		{
			if(index == 0)
				return next;
			else if(index > 0)
				return textureCheck[index-1].next;
			// Negative indices have no port, so -1 is returned.
			return -1;
		}

		/// <summary>
		/// Sets the next node index of the interface port at the given index.
		/// </summary>
		public override void SetNext(int index, int next)
		{
			// Negative indices are ignored.
			if(index == 0)
				this.next = next;
			else if(index > 0)
				textureCheck[index-1].next = next;
		}
	}
}
