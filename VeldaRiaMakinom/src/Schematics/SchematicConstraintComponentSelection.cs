/*
 * Gathers Unity animation constraint components (Aim, LookAt, Parent, Position, Rotation, Scale,
 * or any IConstraint) for a schematic. They come either from selected data or from the game
 * objects yielded by usedObject. The returning overload of GetComponents builds a new list through
 * the ref overload, which appends to the caller's list. On the object path, objects are filtered
 * in place, and each is searched according to scope with the component type picked by the type
 * field. The object list is then passed to Maki.Pooling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Defines a constraint component selection with optional custom data selection.
	/// </summary>
	public class SchematicConstraintComponentSelection : BaseData
	{
		/// <summary>
		/// Defines which kind of component will be used.
		/// </summary>
		public enum ConstraintComponentType
		{
			/// <summary>
			/// All searches by the IConstraint interface, so every constraint kind matches.
			/// SelectedData switches GetComponents away from the object search completely.
			/// </summary>
			All, Aim, LookAt, Parent, Position, Rotation, Scale, SelectedData
		}

		/// <summary>
		/// The kind of constraint component that will be used.
		/// </summary>
		[EditorHelp("Constraint", "Select which kind of constraint component will be used:\n- All: Uses all constraint components.\n- Aim: Uses 'Aim Constraint' components.\n- Look At: Uses 'Look At Constraint' components.\n- Parent: Uses 'Parent Constraint' components.\n- Position: Uses 'Position Constraint' components.\n- Rotation: Uses 'Rotation Constraint' components.\n- Scale: Uses 'Scale Constraint' components.\n- Selected Data: Uses constraint components stored in selected data.")]
		public ConstraintComponentType type = ConstraintComponentType.All;

		/// <summary>
		/// The static selected data.
		/// </summary>
		[EditorCondition("type", ConstraintComponentType.SelectedData)]
		[EditorAutoInit]
		public SelectedData<SchematicObjectSelection> selectedData;

		/// <summary>
		/// Scope of component search.
		/// </summary>
		[EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
		[EditorElseCondition]
		public ComponentScope scope = ComponentScope.Single;

		/// <summary>
		/// The used game object.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();

		/// <summary>
		/// Filter game objects containing the component.
		/// </summary>
		[EditorFoldout("Filter Game Objects", "You can optionally filter the used game objects and exclude defined game objects.", "", initialState = false)]
		[EditorEndFoldout]
		[EditorEndCondition]
		public GameObjectFilter filter = new GameObjectFilter();

		/// <summary>
		/// Gets the component.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		/// <returns>The component.</returns>
		public List<IConstraint> GetComponents(Schematic schematic)
		{
			// A fresh list means the result is empty, never null, when nothing matches.
			List<IConstraint> result = new List<IConstraint>();
			GetComponents(schematic, ref result);
			return result;
		}

		/// <summary>
		/// Gets the component.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		/// <param name="list">The list to add components to.</param>
		public void GetComponents(Schematic schematic, ref List<IConstraint> list)
		{
			// The selected data path delegates the lookup to selectedData, with
			// SelectedDataHelper.Get<IConstraint> as the getter passed in. In this case scope,
			// usedObject and filter play no part.
			if (ConstraintComponentType.SelectedData == type) { selectedData.GetSelectedData<IConstraint>(ref list, schematic, SelectedDataHelper.Get<IConstraint>); }
			else
			{
				List<GameObject> objects = usedObject.GetObjects(schematic);
				// Filtering only runs when the filter reports it has something to check.
				if (filter.HasFilter)
				{
					for (int o = 0; o < objects.Count; o++)
					{
						// Removing at o and then decrementing o re-checks the same index, because
						// the next object has shifted into it. For example, with [A,B], if A fails
						// at o=0, B moves to 0, o becomes -1 and then 0 again.
						if ((objects[o] == null) || !filter.Check(objects[o], schematic)) { objects.RemoveAt(o--); }
					}
				}
				if (objects.Count > 0)
				{
					for (int o = 0; o < objects.Count; o++)
					{
						// Null objects can still be present here when no filter ran.
						if (objects[o] != null)
						{
							// Single scopes yield at most one component per object; the other
							// scopes yield an array.
							if (ComponentHelper.IsSingleScope(scope))
							{
								// The type check is repeated for each object. SelectedData cannot
								// reach this point, so every remaining value picks exactly one
								// search.
								IConstraint component = null;
								if (type == ConstraintComponentType.All) { component = ComponentHelper.GetSingle<IConstraint>(objects[o], scope); }
								else if (ConstraintComponentType.Aim == type) { component = ComponentHelper.GetSingle<AimConstraint>(objects[o], scope); }
								else if (ConstraintComponentType.LookAt == type) { component = ComponentHelper.GetSingle<LookAtConstraint>(objects[o], scope); }
								else if (ConstraintComponentType.Parent == type) { component = ComponentHelper.GetSingle<ParentConstraint>(objects[o], scope); }
								else if (ConstraintComponentType.Position == type) { component = ComponentHelper.GetSingle<PositionConstraint>(objects[o], scope); }
								else if (ConstraintComponentType.Rotation == type) { component = ComponentHelper.GetSingle<RotationConstraint>(objects[o], scope); }
								else if (ConstraintComponentType.Scale == type) { component = ComponentHelper.GetSingle<ScaleConstraint>(objects[o], scope); }
								// The Contains check keeps a constraint reached from several
								// objects, or already in the caller's list, from being added
								// twice.
								if ((component != null) && !list.Contains(component)) { list.Add(component); }
							}
							else
							{
								IConstraint[] components = null;
								if (type == ConstraintComponentType.All) { components = ComponentHelper.GetAll<IConstraint>(objects[o], scope); }
								else
								{
									// Each concrete constraint array is stored in the
									// IConstraint[] variable through C# array covariance, since
									// these classes implement IConstraint.
									if (ConstraintComponentType.Aim == type) { components = ComponentHelper.GetAll<AimConstraint>(objects[o], scope); }
									else if (ConstraintComponentType.LookAt == type) { components = ComponentHelper.GetAll<LookAtConstraint>(objects[o], scope); }
									else if (ConstraintComponentType.Parent == type) { components = ComponentHelper.GetAll<ParentConstraint>(objects[o], scope); }
									else if (ConstraintComponentType.Position == type) { components = ComponentHelper.GetAll<PositionConstraint>(objects[o], scope); }
									else if (ConstraintComponentType.Rotation == type) { components = ComponentHelper.GetAll<RotationConstraint>(objects[o], scope); }
									else if (ConstraintComponentType.Scale == type) { components = ComponentHelper.GetAll<ScaleConstraint>(objects[o], scope); }
								}
								// A search can return null, and the array can contain null
								// entries. Both are skipped.
								if (components != null)
								{
									for (int c = 0; c < components.Length; c++) { if ((components[c] != null) && !list.Contains(components[c])) { list.Add(components[c]); } }
								}
							}
						}
					}
				}
				// The object list goes to Maki.Pooling.GameObjectLists after all objects are
				// searched and is not used again here.
				Maki.Pooling.GameObjectLists.Add(objects);
			}
		}

		/// <summary>
		/// Gets the selection's string.
		/// </summary>
		/// <returns>The selection's string.</returns>
		public override string ToString()
		{
			// For example, type Aim gives "Aim(" plus the usedObject text plus ")". SelectedData
			// uses the text of the selected data instead.
			return ConstraintComponentType.SelectedData == type ? selectedData.ToString() : type.ToString() + "(" + usedObject.ToString() + ")";
		}
	}
}
