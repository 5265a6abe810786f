/*
 * Sets the culling mask of each Light component found on the selected game objects. The mask comes
 * from a float value configured as a layer mask type, is cast to an int once when the Runtime is
 * created, and is then applied to one light per Continue call. With a positive time between, the
 * lights are spaced out through schematic.StartContinue; otherwise they are all changed during
 * Execute. The next node runs from Execute when there are no lights or waitBetween is off, and
 * otherwise from the Runtime after the last light.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
	#region EditorHelp
    
	[EditorHelp ("Light Culling Mask", "Changes the culling mask of a light.", "")]

	#endregion
	#region EditorInformation

	[NodeInfo ("Game Object/Light")]

	#endregion
	public class LightCullingMaskNode : BaseSchematicNode
	{
        #region EditorHelp
        
        [EditorHelp ("Culling Mask", "The layers the light's culling mask will be set to.", "")]

        #endregion
        
		public FloatValue <SchematicObjectSelection> cullingMask = new FloatValue <SchematicObjectSelection> (typeof (FloatValue_LayerMaskType <SchematicObjectSelection>));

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
			var list = usedObject.GetAllComponents <UnityEngine.Light> (schematic, scope);
			
			// Only a non-empty list starts the runtime, because Continue reads the entry at index
			// 0 without first checking the count.
			if (list.Count > 0)
			{
				// The first light gets its mask before this call returns.
				new Runtime (this, schematic, list).Continue ();
				
				if (!waitBetween)
				{
					// The next node starts now, and the remaining lights keep being changed in the
					// background.
					schematic.NodeFinished (next);
				}
			}
			else
			{
				schematic.NodeFinished (next);
			}
		}
		
		public override string GetNodeDetails ()
		{
			// Shows the configured mask value next to the selection, not the mask resolved at
			// runtime.
			return usedObject.ToString () + ": " + cullingMask.ToString ();
		}
		
		public override UnityEngine.Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}

        #region class Runtime
        
		public class Runtime : SchematicRuntimeNode <LightCullingMaskNode>
		{
			private System.Collections.Generic.List <UnityEngine.Light> list;
			private int index = 0;
			private float timeBetween = 0;
			private int mask = 0;

			public Runtime (LightCullingMaskNode settings, Schematic schematic, System.Collections.Generic.List <UnityEngine.Light> list) : base (settings, schematic)
			{
				this.list = list;
				
				timeBetween = this.settings.timeBetweenValue.GetValue (schematic);
				// The float is truncated to an int, so a fractional result loses its fractional
				// part; every light in this run gets the same mask.
				mask = (int)this.settings.cullingMask.GetValue (schematic);
			}

			public override void Continue ()
			{
				// A null entry, such as a destroyed light, is skipped without stopping the loop.
				if (list [index] != null)
				{
					list [index].cullingMask = mask;
				}
				
				// The index moves on before the bounds check, so the call that handles the last
				// light ends the loop.
				index++;
				
				if (index < list.Count)
				{
					// Example: with 2 lights and a delay of 0.25, the first light is masked during
					// Execute and the second one StartContinue step later; a delay of 0 or less
					// changes both at once.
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
					// Finishing here only when waitBetween is on keeps the node from being
					// finished twice.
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
