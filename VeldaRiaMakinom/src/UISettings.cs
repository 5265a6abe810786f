using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The general UI settings: default buttons, drag and drop, the exit game question and the
	/// defaults of flying texts.
	/// </summary>
	public class UISettings : BaseData, IUISystemChanged
	{
		[EditorFoldout("Default Buttons", "The default buttons used by the UI.", "")]
		[EditorEndFoldout]
		public DefaultButtonSettings defaultButtons = new DefaultButtonSettings();

		[EditorFoldout("Drag and Drop", "Define how dragging and dropping change the selection of UI boxes.", "")]
		[EditorEndFoldout]
		public DragDropSettings dragDrop = new DragDropSettings();

		[EditorFoldout("Exit Game Question", "The question asked before exiting the game, e.g. after saving in a save menu.", "")]
		[EditorEndFoldout]
		public QuestionControl exitGameQuestion = new QuestionControl();

		// flying texts
		[EditorHelp("Check Visibility", "Flying texts are only displayed while their position is within the camera's viewport.", "")]
		[EditorFoldout("Flying Text Settings", "The default settings of flying texts.", "")]
		public bool flyingTextCheckVisibility = true;

		[EditorHelp("Viewport Padding", "The padding added to the viewport check.\nPositive values expand the viewport, negative values contract it.\nA position is visible if the x and y axes are between 0 and 1 and the z axis is 0 or greater.", "")]
		[EditorCondition("flyingTextCheckVisibility", true)]
		[EditorEndCondition]
		public Vector3 flyingTextViewportPadding = Vector3.zero;

		[EditorSeparator]
		[EditorTitleLabel("Display Range")]
		public UIDisplayRangeSettings flyingTextDisplayRange = new UIDisplayRangeSettings();

		[EditorSeparator]
		[EditorTitleLabel("Object Creation")]
		public FlyingTextObjectCreationSettings flyingTextObjectCreation = new FlyingTextObjectCreationSettings();

		[EditorSeparator]
		[EditorTitleLabel("Default Positions")]
		public FlyingTextPositionSettings defaultFlyingTextPositions = new FlyingTextPositionSettings();

		/// <summary>
		/// The UI used by flying texts whose own settings create none, depending on the UI system.
		/// </summary>
		[EditorEndFoldout]
		public BaseUIFlyingTextSettings defaultFlyingText = Maki.UISystem.settings.Create<BaseUIFlyingTextSettings>();

		public UISettings()
		{
		}

		/// <summary>
		/// The flying text UI is checked after loading, since the stored data may belong to a
		/// different UI system than the current one.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			CheckUIData();
		}

		/// <summary>
		/// Makes sure the flying text UI settings are of the current UI system's type.
		/// </summary>
		public virtual void CheckUIData()
		{
			if(!Maki.UISystem.settings.CheckType<BaseUIFlyingTextSettings>(defaultFlyingText))
			{
				UISystemChanged();
			}
		}

		/// <summary>
		/// Recreates the flying text UI settings for the current UI system, keeping their data.
		/// </summary>
		public virtual void UISystemChanged()
		{
			DataObject data = defaultFlyingText.GetData();
			defaultFlyingText = Maki.UISystem.settings.Create<BaseUIFlyingTextSettings>();
			defaultFlyingText.SetData(data);
		}
	}
}
