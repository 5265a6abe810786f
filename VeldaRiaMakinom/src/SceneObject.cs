/*
 * Defines the editor-facing data for scene objects and scene object types, along with the asset
 * wrappers that store each of them. A scene object picks its type through an asset selection. Its
 * cursor and portrait lookups check the object's own settings first and then fall back to that
 * type. Both classes apply their custom text codes to a string by passing it by reference through
 * each code in turn. Editor attributes lay out the inspector, and the foldouts and conditions show
 * some fields only while a flag is set.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom {
	/// <summary>
	/// Asset wrapper for scene object data, typed by scene object type assets.
	/// </summary>
	public class SceneObjectAsset : MakinomGenericAssetWithType<SceneObject, SceneObjectTypeAsset> {
		/// <summary>
		/// The returned label matches the "Scene Object" name given in the text code attribute
		/// below.
		/// </summary>
		public override string DataName { get { return "Scene Object"; } }
	}

	/// <summary>
	/// The text code list and the label list are matched by index, so their order and length must
	/// be kept in step.
	/// </summary>
	[TextCode(typeof(SceneObjectAsset), "Scene Object", "<sceneobject.",
		new string[] { "<sceneobject.name=", "<sceneobject.shortname=", "<sceneobject.description=", "<sceneobject.icon=", "<sceneobject.custom guid=\"",
			"<sceneobject.type.name=", "<sceneobject.type.shortname=", "<sceneobject.type.description=", "<sceneobject.type.icon=", "<sceneobject.type.custom guid=\"" },
		new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content", "Type Name", "Type Short Name", "Type Description", "Type Icon", "Type Custom Content" })]
	[EditorLanguageExport("SceneObject")]
	public class SceneObject : BaseLanguageDataWithType<SceneObjectTypeAsset, SceneObjectType>, ICustomTextCodes, IPortraitContent {
		// TypeAsset reads StoredAsset from this selection, so an empty selection leaves the object
		// without a type. The cursor and portrait fallbacks then give a fresh cursor or null.
		[EditorHelp("Type", "Select the scene object type.", "")]
		[EditorFoldout("Object Settings", "Settings for this scene object.", "")]
		public AssetSelection<SceneObjectTypeAsset> sceneObjectType = new AssetSelection<SceneObjectTypeAsset>();
		[EditorHelp("No Tooltip", "This scene object doesn't cause tooltips.", "")]
		public bool noTooltip = false;
		[EditorHelp("Object Variable Text Codes", "Variable text codes will use the values of object variables attached to the game object with the 'Scene Object' component.\nIf disabled, global variables will be used for variable text codes.", "")]
		[EditorEndFoldout]
		public bool useObjectVariableTextCodes = false;

		[EditorHelp("Own Cursor Change", "This scene object overrides the cursor change of the scene object type.", "")]
		[EditorFoldout("Cursor Change", "Scene objects can change the cursor while being over the scene object.\nThis scene object can optionally override the cursor of the selected scene object type.\nThe game object with the 'Scene Object' component needs a collider attached for this to work.", "")]
		public bool ownCursorChange = false;
		// The Cursor property returns this field only while ownCursorChange is set. Otherwise its
		// contents are ignored and the type's cursor is used.
		[EditorEndFoldout]
		[EditorCondition("ownCursorChange", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public CursorChange cursorChange;

		[EditorHelp("Own Object Variables", "This scene object overrules it's scene object type's object variables.")]
		[EditorFoldout("Object Variable Settings", "You can automatically add an 'Object Variables' component to the scene object's game object.\nThe object variables can be initialized with default values.", "")]
		public bool ownObjectVariables = false;
		// This flag is shown only while ownObjectVariables is set, which nests it under the
		// object's own override.
		[EditorHelp("Use Object Variables", "Automatically adds an 'Object Variables' component to the scene object's game object.\nObject variables are used to bind variables to game objects in the scene.", "")]
		[EditorCondition("ownObjectVariables", true)]
		public bool useObjectVariables = false;
		// The count of 2 closes both open conditions, ownObjectVariables and useObjectVariables,
		// so objectVariables appears only when both are set.
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("useObjectVariables", true)]
		[EditorEndCondition(2)]
		[EditorAutoInit]
		public ObjectVariableSetting objectVariables;

		// GetPortrait scans this array before the type's portraits, so an entry here hides the
		// type's portrait of the same portrait type.
		[EditorFoldout("Portraits", "Portraits are used in dialogue nodes to display an image as speaker.\nOverrule the scene object type's portraits by defining a portrait for the same portrait type.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Portrait", "This portrait is available in dialogue nodes.", ""})]
		public PortraitWithType[] portrait = new PortraitWithType[0];

		// Only these codes are applied by this class's ReplaceCustomTextCodes; the type's textCode
		// array is not read there.
		[EditorFoldout("Custom Text Codes", "Scene Objects can overrule custom text codes defined in 'UI > Text Codes'.\nDialogues will first use text codes of the speaker's actor (e.g. coming from a scene object component), before using the default custom text codes.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Custom Text Code", "Adds a custom text code.", "", "Remove", "Removes this custom text code.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Custom Text Code", "Define the text code and its replacement text.", "" })]
		public CustomTextCode[] textCode = new CustomTextCode[0];

		public SceneObject() { }

		// The name is passed on to the base language data.
		public SceneObject(string name) : base(name) { }

		// The object's own cursor is used when enabled, then the type's cursor, then a new empty
		// CursorChange, so the result is never null here unless cursorChange is.
		public CursorChange Cursor {
			get {
				// For example, with ownCursorChange false and a type selected, the type's
				// cursorChange is returned. With no type selected, the last branch runs.
				if (ownCursorChange) {
					return cursorChange;
				} else if (TypeAsset != null) {
					return TypeAsset.Settings.cursorChange;
				}
				// A new instance is built on every call in this case, so changes made to the
				// returned value are not kept between calls.
				return new CursorChange();
			}
		}

		// Resolves the selected type asset, which may be null when no type is set.
		public override SceneObjectTypeAsset TypeAsset { get { return sceneObjectType.StoredAsset; } }

		// Looks for the object's own portrait of the given type first, then falls back to the
		// type's portrait. Returns null if neither has one.
		public IPortrait GetPortrait(PortraitTypeAsset portraitType) {
			// For example, with portraits of types A and B, asking for B returns the second entry,
			// while asking for C falls through to the type.
			for (int i = 0; i < portrait.Length; i++) {
				// Only the first match is returned, so a later entry with the same portrait type
				// is never reached.
				if (portrait[i].portraitType.Is(portraitType)) {
					return portrait[i];
				}
			}
			// TypeData comes from the base class. When it is null, no fallback is possible and the
			// method returns null.
			SceneObjectType type = TypeData;
			if (type != null) {
				return type.GetPortrait(portraitType);
			}
			return null;
		}

		// Applies the object's codes in array order, so a later code sees text already changed by
		// earlier ones.
		public void ReplaceCustomTextCodes(ref string text, VariableHandler handler) {
			// An empty array leaves the text unchanged. Each Replace call receives the text as
			// changed by the calls before it.
			for (int i = 0; i < textCode.Length; i++) {
				textCode[i].Replace(ref text, handler);
			}
		}
	}

	/// <summary>
	/// Asset wrapper for scene object type data.
	/// </summary>
	public class SceneObjectTypeAsset : MakinomGenericAsset<SceneObjectType> {
		/// <summary>
		/// Types are stored with the plain generic asset, since a type has no type of its own,
		/// unlike SceneObjectAsset.
		/// </summary>
		public override string DataName { get { return "Scene Object Type"; } }
	}

	/// <summary>
	/// The text code list and the label list are matched by index, so their order and length must
	/// be kept in step.
	/// </summary>
	[TextCode(typeof(SceneObjectTypeAsset), "Scene Object Type", "<sceneobjecttype.",
		new string[] { "<sceneobjecttype.name=", "<sceneobjecttype.shortname=", "<sceneobjecttype.description=", "<sceneobjecttype.icon=", "<sceneobjecttype.custom guid=\"" },
		new string[] { "Name", "Short Name", "Description", "Icon", "Custom Content" })]
	[EditorLanguageExport("SceneObjectType")]
	public class SceneObjectType : BaseLanguageData, ICustomTextCodes, IPortraitContent {
		// This is the type-level counterpart of the flag of the same name on SceneObject.
		[EditorHelp("Object Variable Text Codes", "Variable text codes will use the values of object variables attached to the game object with the 'Scene Object' component.\nIf disabled, global variables will be used for variable text codes.", "")]
		[EditorFoldout("Base Settings", "Settings of this scene object type.", "")]
		[EditorEndFoldout]
		public bool useObjectVariableTextCodes = false;

		// It starts as a new instance, so SceneObject.Cursor reads a non-null value from the type
		// unless this field is replaced.
		[EditorFoldout("Cursor Change", "Scene objects of this scene object type can change the cursor while being over the scene object.\nScene objects can optionally override the cursor of their scene object type.\nThe game object with the 'Scene Object' component needs a collider attached for this to work.", "")]
		[EditorEndFoldout]
		public CursorChange cursorChange = new CursorChange();

		[EditorHelp("Use Object Variables", "Automatically adds an 'Object Variables' component to the scene object's game object.\nObject variables are used to bind variables to game objects in the scene.\nScene objects can overrule the type's object variables.", "")]
		[EditorFoldout("Object Variable Settings", "You can automatically add an 'Object Variables' component to the scene object's game object.\nThe object variables can be initialized with default values.\nScene objects can overrule the type's object variables.", "")]
		public bool useObjectVariables = false;
		// Only one condition is open here, so the end marker takes no count, unlike the object's
		// two nested conditions.
		[EditorSeparator]
		[EditorEndFoldout]
		[EditorCondition("useObjectVariables", true)]
		[EditorEndCondition]
		[EditorAutoInit]
		public ObjectVariableSetting objectVariables;

		// SceneObject.GetPortrait reads this array only when the object itself has no portrait of
		// the requested type.
		[EditorFoldout("Portraits", "Portraits are used in dialogue nodes to display an image as speaker.\nScene objects can overrule these portraits by defining a portrait for the same portrait type.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Portrait", "Adds a portrait.", "", "Remove", "Removes this portrait.", "", isMove = true, isCopy = true, foldout = true, foldoutText = new string[] { "Portrait", "This portrait is available in dialogue nodes.", "" })]
		public PortraitWithType[] portrait = new PortraitWithType[0];

		[EditorFoldout("Custom Text Codes", "Scene Objects can overrule custom text codes defined in 'UI > Text Codes'.\nDialogues will first use text codes of the speaker's actor (e.g. coming from a scene object component), before using the default custom text codes.", "")]
		[EditorEndFoldout]
		[EditorArray("Add Custom Text Code", "Adds a custom text code.", "", "Remove", "Removes this custom text code.", "", isCopy = true, isMove = true, foldout = true, foldoutText = new string[] { "Custom Text Code", "Define the text code and its replacement text.", "" })]
		public CustomTextCode[] textCode = new CustomTextCode[0];

		public SceneObjectType() { }

		public SceneObjectType(string name) : base(name) { }

		// Returns the first portrait matching the type, or null, so duplicate portrait types after
		// the first are never used.
		public IPortrait GetPortrait(PortraitTypeAsset portraitType) {
			for (int i = 0; i < portrait.Length; i++) {
				if (portrait[i].portraitType.Is(portraitType)) {
					return portrait[i];
				}
			}
			return null;
		}

		// The codes are applied in array order, with the same chaining as the object's version. An
		// empty array leaves the text as it was.
		public void ReplaceCustomTextCodes(ref string text, VariableHandler handler) {
			for (int i = 0; i < textCode.Length; i++) {
				textCode[i].Replace(ref text, handler);
			}
		}
	}
}
