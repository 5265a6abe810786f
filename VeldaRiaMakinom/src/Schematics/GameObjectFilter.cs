/*
 * Decides whether a game object passes a set of optional checks, reading the compared values from
 * a schematic each time it checks. Check runs the checks in a fixed order (name, tag, required
 * components, then exclusion lists) and returns false at the first one that fails, so later
 * checks, including building the exclusion lists, are skipped for a rejected object. HasFilter and
 * ToString read the same flags and arrays as Check. All three treat a name or tag check as unused
 * when its value is null, even if its flag is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Filters game objects by name, tag and attached components, and can exclude defined game
	/// objects. A game object passes the filter if it matches all used checks.
	/// </summary>
	public class GameObjectFilter : BaseData
	{
		[EditorHelp("Check Name", "Check the name of the game object.", "")]
		[EditorFoldout("Name Filter", "Optionally filter the game objects by name.", "")]
		public bool checkName = false;

		[EditorHelp("Name", "The name the game object's name will be checked with.", "")]
		[EditorCondition("checkName", true)]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> name;

		[EditorHelp("Check Type", "The check is valid if:\n" +
			"- Is Equal: The game object's name equals the defined value.\n" +
			"- Starts With: The game object's name starts with the defined value.\n" +
			"- Ends With: The game object's name ends with the defined value.\n" +
			"- Contains: The game object's name contains the defined value.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public StringValueCheck nameCheck = StringValueCheck.IsEqual;

		[EditorHelp("Check Tag", "Check the tag of the game object.", "")]
		[EditorFoldout("Tag Filter", "Optionally filter the game objects by tag.", "")]
		public bool checkTag = false;

		[EditorHelp("Tag", "The tag the game object's tag will be checked with.", "")]
		[EditorCondition("checkTag", true)]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> tag;

		[EditorHelp("Check Type", "The check is valid if:\n" +
			"- Is Equal: The game object's tag equals the defined value.\n" +
			"- Starts With: The game object's tag starts with the defined value.\n" +
			"- Ends With: The game object's tag ends with the defined value.\n" +
			"- Contains: The game object's tag contains the defined value.", "")]
		[EditorEndFoldout]
		[EditorEndCondition]
		public StringValueCheck tagCheck = StringValueCheck.IsEqual;

		[EditorHelp("Component Scope", "Select where the components will be searched:\n" +
			"- In Object: On the game object.\n" +
			"- In Children: On the game object or any child object.\n" +
			"- In Parent: On the game object or any parent object.\n" +
			"- From Root: On the game object's root or any child object (from the root).", "")]
		[EditorFoldout("Component Filter", "Optionally filter the game objects by attached components.\nThe game object must have all defined components.", "")]
		public ComponentScopeSingle componentScope = ComponentScopeSingle.InObject;

		[EditorArray("Add Component", "Adds a component the game object must have.", "",
			"Remove", "Removes this component.", "", isMove = true, isCopy = true)]
		[EditorEndFoldout]
		public string[] componentName = new string[0];

		[EditorFoldout("Exclude Game Objects", "Optionally exclude defined game objects.", "")]
		[EditorArray("Add Excluded Object", "Adds game objects that will be excluded.", "",
			"Remove", "Removes this excluded game object.", "", isMove = true, isCopy = true,
			foldout = true, foldoutText = new string[] { "Excluded Object", "These game objects will be excluded.", "" })]
		[EditorEndFoldout]
		public SchematicObjectSelection[] exclude = new SchematicObjectSelection[0];

		public GameObjectFilter()
		{

		}

		/// <summary>
		/// True if any check is used, i.e. game objects can fail the filter.
		/// </summary>
		public bool HasFilter
		{
			get
			{
				// A name or tag check counts only when its flag is set and its value exists, the
				// same condition Check uses to run it. When nothing counts, every non-null game
				// object passes Check.
				return (this.checkName && this.name != null) ||
					(this.checkTag && this.tag != null) ||
					this.componentName.Length > 0 ||
					this.exclude.Length > 0;
			}
		}

		/// <summary>
		/// Checks if a game object passes the filter. A null game object never passes.
		/// </summary>
		/// <param name="gameObject">The game object.</param>
		/// <param name="schematic">The schematic the filter values are taken from.</param>
		public bool Check(GameObject gameObject, Schematic schematic)
		{
			if(gameObject == null)
			{
				return false;
			}
			// The compared name is read from the schematic on every call, so one filter can match
			// different names in different schematic runs. The meaning of nameCheck (equal, starts
			// with, ends with, contains) is the one given in the field's help text.
			if(this.checkName && this.name != null &&
				!ValueHelper.CheckValue(gameObject.name, this.name.GetValue(schematic), this.nameCheck))
			{
				return false;
			}
			if(this.checkTag && this.tag != null &&
				!ValueHelper.CheckValue(gameObject.tag, this.tag.GetValue(schematic), this.tagCheck))
			{
				return false;
			}
			// Every listed component must be found within the single componentScope shared by all
			// entries. An empty array skips this loop.
			for(int i = 0; i < this.componentName.Length; i++)
			{
				if(ComponentHelper.Get(gameObject, this.componentScope, this.componentName[i]) == null)
				{
					return false;
				}
			}
			for(int i = 0; i < this.exclude.Length; i++)
			{
				// Null entries in the exclude array are skipped, not treated as a failure.
				if(this.exclude[i] != null)
				{
					List<GameObject> list = this.exclude[i].GetObjects(schematic);
					bool excluded = list.Contains(gameObject);
					// The list is handed to Maki.Pooling.GameObjectLists right after the Contains
					// test and before the early return, so it is handed over whether or not the
					// object is excluded. Don't use the list after this line.
					Maki.Pooling.GameObjectLists.Add(list);
					if(excluded)
					{
						return false;
					}
				}
			}
			// Reached only when every used check passed.
			return true;
		}

		public override string ToString()
		{
			// Each part appears only for a used check. For example, with no name or tag check, two
			// component names and one excluded entry, the text is "2 Components 1 Excluded".
			return (this.checkName && this.name != null ? "Name " + this.nameCheck + " " + this.name.ToString() + " " : "") +
				(this.checkTag && this.tag != null ? "Tag " + this.tagCheck + " " + this.tag.ToString() + " " : "") +
				(this.componentName.Length > 0 ? this.componentName.Length + " Components " : "") +
				(this.exclude.Length > 0 ? this.exclude.Length + " Excluded" : "");
		}
	}
}
