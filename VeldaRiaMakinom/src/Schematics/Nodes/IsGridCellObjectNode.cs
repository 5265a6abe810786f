/*
 * Checks whether the selected game objects are the game objects of the grid cells taken from
 * gridIndex, and goes to next on success or nextFail otherwise. DoCheck compares each non-null
 * object against every cell: with Needed.One, a single match is enough, and with Needed.All, every
 * non-null object must match some cell. An empty object list or an empty cell list always fails.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
	#region EditorHelp

	[EditorHelp ("Is Grid Cell Object", "Checks if game objects are part of a grid.\nIf the game objects are part of the grid, 'Success' will be executed, otherwise 'Failed'.", "")]

	#endregion
	#region EditorInformation

	[NodeInfo ("Game Object/Grid", "Check/Grid")]

	#endregion
	public class IsGridCellObjectNode : BaseSchematicCheckNode
	{
	    [EditorTitleLabel ("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
        
        #region EditorHelp
        
        [EditorHelp ("Needed", "Either all or only one of the game objects must be grid cell objects.", "")]

        #endregion
        
        public Needed needed = Needed.One;
		
        #region EditorHelp
        
        [EditorFoldout ("Grid Settings", "Settings for the grids cells that will be used.", "")]
        [EditorEndFoldout]

        #endregion
        
        public GridIndex<SchematicObjectSelection> gridIndex = new GridIndex<SchematicObjectSelection> ();

		public override void Execute (Schematic schematic)
		{
			var list = usedObject.GetObjects (schematic);
			var cells = gridIndex.GetCells (schematic);

			if (DoCheck (list, cells))
			{
				// The object list is added back to the pool on both branches, once the check no
				// longer needs it.
				Maki.Pooling.GameObjectLists.Add (list);
				
				schematic.NodeFinished (next);
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add (list);
				
				schematic.NodeFinished (nextFail);
			}
		}

		public bool DoCheck (System.Collections.Generic.List <UnityEngine.GameObject> list, System.Collections.Generic.List <GridCell> cells)
		{
			// With no objects or no cells, the method falls through to false, whichever Needed
			// mode is set.
			if (list.Count > 0 && cells.Count > 0)
			{
				for (int i = 0; i < list.Count; ++i)
				{
					// Null objects are ignored, so with Needed.All a list holding only nulls
					// passes the check.
					if (list [i] != null)
					{
						var found = false;
						
						for (int j = 0; j < cells.Count; ++j)
						{
							if (cells [j].GameObject == list [i])
							{
								if (VeldaRia.Makinom.Needed.One == needed)
								{
									// With Needed.One, the first object found in any cell ends the
									// search as a success.
									return true;
								}
								
								found = true;
							}
						}
						
						// With Needed.All, one non-null object that matches no cell fails the
						// whole check.
						if (VeldaRia.Makinom.Needed.All == needed && !found)
						{
							return false;
						}
					}
				}

				// Reaching this point with Needed.All means every non-null object matched; with
				// Needed.One it means none did.
				if (needed == VeldaRia.Makinom.Needed.All)
				{
					return true;
				}
			}
			
			return false;
		}

		public override string GetNodeDetails ()
		{
			return usedObject.ToString () + ": " + gridIndex.ToString ();
		}
		
		public override UnityEngine.Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
}
