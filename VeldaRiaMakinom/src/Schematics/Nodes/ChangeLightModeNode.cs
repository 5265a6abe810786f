/*
 * Changes one enum-valued setting of each Light component found on the selected game objects:
 * light type, lightmap bake type, render mode, shadow resolution or shadow mode. The type field
 * picks which one of the five value fields is applied; the rest are ignored. Execute gathers the
 * lights in scope and passes them to a Runtime, which changes one light per Continue call, either
 * immediately one after another or spaced through schematic.StartContinue. Finishing follows the
 * same rules as the other light nodes: at once from Execute when no lights are found or
 * waitBetween is off, and otherwise from the Runtime after the last light.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
	#region EditorHelp
    
	[EditorHelp ("Change Light Mode", "Changes the mode of a light.\nYou can change the light type, lightmapping mode, render mode, shadow resolution and shadows.", "")]

	#endregion
	#region EditorInformation

	[NodeInfo ("Game Object/Light")]

	#endregion
	public class ChangeLightModeNode : BaseSchematicNode
	{
        #region EditorHelp
        
        [EditorHelp ("Change Mode", "Select what will be changed:\n- Light Type: The type of the light.\n- Lightmap Bake Type: The lightmap bake type of the light.\n- Render Mode: How the light is rendered.\n- Shadow Resolution: The resolution of the shadow map.\n- Light Shadows: How the light casts shadows.", "")]

        #endregion
        
		public LightModeType type = LightModeType.LightType;

        #region EditorHelp
        
        [EditorHelp ("Light Type", "Select the type of light that will be used.", "")]
        [EditorCondition ("type", LightModeType.LightType)]
        [EditorEndCondition]

        #endregion
        
        public UnityEngine.LightType lightType = UnityEngine.LightType.Spot;
        
        #region EditorHelp
        
        [EditorHelp ("Lightmap Bake Type", "Select the lightmap bake type that will be used.", "")]
        [EditorCondition ("type", LightModeType.LightmapBakeType)]
        [EditorEndCondition]

        #endregion
        
        public UnityEngine.LightmapBakeType lightmapBakeType = UnityEngine.LightmapBakeType.Realtime;
        
        #region EditorHelp
        
        [EditorHelp ("Render Mode", "Select the render mode that will be used.", "")]
        [EditorCondition ("type", LightModeType.RenderMode)]
        [EditorEndCondition]

        #endregion
        
        public UnityEngine.LightRenderMode renderMode = UnityEngine.LightRenderMode.Auto;
        
        #region EditorHelp
        
        [EditorHelp ("Shadow Resolution", "Select the shadow resolution mode that will be used.", "")]
        [EditorCondition ("type", LightModeType.ShadowResolution)]
        [EditorEndCondition]

        #endregion
        
        public UnityEngine.Rendering.LightShadowResolution shadowresolution = UnityEngine.Rendering.LightShadowResolution.FromQualitySettings;
        
        #region EditorHelp
        
        [EditorHelp ("Light Shadows", "Select the shadow mode that will be used.", "")]
        [EditorCondition ("type", LightModeType.LightShadows)]
        [EditorEndCondition]

        #endregion
        
        public UnityEngine.LightShadows lightShadows = UnityEngine.LightShadows.None;

        #region EditorHelp

        [EditorSeparator]
        [EditorTitleLabel ("Light Game Object")]

        #endregion
        
        public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
        
        #region EditorHelp
        
        [EditorHelp ("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]

        #endregion
        
		public ComponentScope scope = ComponentScope.Single;
		
        #region EditorHelp
        
        [EditorHelp ("Time Between (s)", "The time in seconds between changing two lights.\nOnly used if greater than 0 and more than one object will be used.", "")]
        [EditorSeparator]

        #endregion
        
        public FloatValue <SchematicObjectSelection> timeBetweenValue = new FloatValue <SchematicObjectSelection> ();
        
        #region EditorHelp
        
        [EditorHelp ("Wait Between", "Wait for all lighs to be changed before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]

        #endregion
        
        public bool waitBetween = true;

		public override void Execute (Schematic schematic)
		{
			// Only Light components are collected, so game objects within the selection that have
			// no light contribute nothing.
			var list = usedObject.GetAllComponents <UnityEngine.Light> (schematic, scope);
			
			if (list.Count > 0)
			{
				// The first light is changed right away within this call.
				new Runtime (this, schematic, list).Continue ();
				
				if (!waitBetween)
				{
					// The schematic continues without waiting, while the runtime keeps changing
					// the remaining lights on its own.
					schematic.NodeFinished (next);
				}
			}
			else
			{
				// Nothing to change: the node finishes immediately.
				schematic.NodeFinished (next);
			}
		}
		
		public override string GetNodeDetails ()
		{
			// The summary adds the value being applied for the selected kind, for example "...:
			// LightType = Spot".
			if (type == LightModeType.LightType)
			{
				return usedObject.ToString () + ": " + type.ToString () + " = " + lightType.ToString ();
			}
			else if (LightModeType.LightmapBakeType == type)
			{
				return usedObject.ToString () + ": " + type.ToString () + " = " + lightmapBakeType.ToString ();
			}
			else if (LightModeType.RenderMode == type)
			{
				return usedObject.ToString () + ": " + type.ToString () + " = " + renderMode.ToString ();
			}
			else if (LightModeType.ShadowResolution == type)
			{
				return usedObject.ToString () + ": " + type.ToString () + " = " + shadowresolution.ToString ();
			}
			else if (LightModeType.LightShadows == type)
			{
				return usedObject.ToString () + ": " + type.ToString () + " = " + lightShadows.ToString ();
			}
			
			// Reached only when type matches none of the five cases above; the summary then omits
			// the value.
			return usedObject.ToString () + ": " + type.ToString ();
		}
		
		public override UnityEngine.Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}

        #region class Runtime
        
		public class Runtime : SchematicRuntimeNode <ChangeLightModeNode>
		{
			private System.Collections.Generic.List <UnityEngine.Light> list;
			private int index = 0;
			private float timeBetween = 0;

			public Runtime (ChangeLightModeNode settings, Schematic schematic, System.Collections.Generic.List <UnityEngine.Light> list) : base (settings, schematic)
			{
				this.list = list;
				
				// The delay is evaluated once when the runtime is created, not before each light.
				timeBetween = this.settings.timeBetweenValue.GetValue (schematic);
			}

			public override void Continue ()
			{
				// Null entries are skipped, but the index still moves on and the delay still
				// applies.
				if (list [index] != null)
				{
					// The value fields are read from settings on each call instead of being copied
					// in the constructor.
					if (settings.type == LightModeType.LightType)
					{
						list [index].type = settings.lightType;
					}
					else if (LightModeType.LightmapBakeType == settings.type)
					{
						list [index].lightmapBakeType = settings.lightmapBakeType;
					}
					else if (LightModeType.RenderMode == settings.type)
					{
						list [index].renderMode = settings.renderMode;
					}
					else if (LightModeType.ShadowResolution == settings.type)
					{
						list [index].shadowResolution = settings.shadowresolution;
					}
					else if (LightModeType.LightShadows == settings.type)
					{
						list [index].shadows = settings.lightShadows;
					}
				}
				
				// The index is advanced before the check, so the call that handles the last light
				// is the one that ends the loop.
				index++;
				
				// Example: with 4 lights and a delay of 1, light 0 changes during Execute and the
				// remaining three follow one StartContinue step apart; with a delay of 0, all four
				// change before Execute returns.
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
					// Only finishes here when waitBetween is on, because otherwise Execute already
					// finished the node.
					if (settings.waitBetween)
					{
						schematic.NodeFinished (settings.next);
					}
				}
			}
		}
	    
        #endregion
	}
}
