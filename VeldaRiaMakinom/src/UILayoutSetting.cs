using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom UILayout class.
	/// </summary>
	public class UILayoutSetting : BaseIndexData
	{
		/// <summary>
		/// The UI layout instance.
		/// </summary>
		private UIBaseLayout instance;

		/// <summary>
		/// The name of the UI layout.
		/// </summary>
		[EditorHelp("Name", "The name of the UI layout.","")]
		[EditorFoldout("UI Layout Settings", "UI layouts are used to arrange UI boxes when displayed, e.g. multiple boxes of an 'Information' HUD.\nLayouts can be shared by multiple sources (e.g. arranging UI boxes of multiple HUDs) or used for individual sources. This is defined where the layout is used.","")]
		[EditorWidth(true)]
		public string name="";

		/// <summary>
		/// The type of UI layout.
		/// </summary>
		[EditorHelp("Layout Type","Select which type of layout is used:","")]
		[EditorInfo(settingBaseType=typeof(UIBaseLayoutSettings), settingAutoSetup="settings")]
		[EditorEndFoldout]
		public string type=typeof(UIListLayoutSettings).ToString();

		/// <summary>
		/// The settings of the UI layout.
		/// </summary>
		public UIBaseLayoutSettings settings=new UIListLayoutSettings();

		/// <summary>
		/// Initializes a new instance of the <see cref="UILayoutSetting"/> class.
		/// </summary>
		public UILayoutSetting()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UILayoutSetting"/> class with the specified UI layout name.
		/// </summary>
		/// <param name="name">The UI layout name.</param>
		public UILayoutSetting(string name)
		{
			this.name=name;
		}

		/// <summary>
		/// Clear any created instance.
		/// </summary>
		public virtual void Clear()
		{
			// After clearing, CreateInstance builds a new layout on its next call.
			instance=null;
		}

		/// <summary>
		/// Auto-setup based on the editor selection.
		/// </summary>
		public override void EditorAutoSetup(string fieldName)
		{
			// A null settings object is also rebuilt, so the data passed on may be null.
			if ((settings==null) || (!settings.IsType(type)))
			{
				DataObject data=settings==null ? null : settings.GetData();
				object newType=ReflectionTypeHandler.Instance.CreateInstance(type, typeof(UIBaseLayoutSettings));
				if (newType is UIBaseLayoutSettings)
				{
					settings=(UIBaseLayoutSettings)newType;
					settings.SetData(data);
				}
				else
				{
					// Unknown types fall back to a list layout, and the stored type is updated to
					// match.
					settings=new UIListLayoutSettings();
					settings.SetData(data);
					type=settings.GetType().ToString();
				}
			}
		}

		/// <summary>
		/// Gets or sets the name displayed in the inspector.
		/// </summary>
		public override string EditorName
		{
			get
			{
				return name;
			}
			set
			{
				name=value;
			}
		}

		/// <summary>
		/// Gets whether this UI layout has an instance.
		/// </summary>
		public bool HasInstance
		{
			get
			{
				return instance!=null;
			}
		}

		/// <summary>
		/// Creates an instance using the given bounds if an instance doesn't exist already.
		/// </summary>
		public void CreateInstance(Rect bounds)
		{
			// The first bounds win; later calls keep the existing layout and ignore new bounds.
			if (instance==null)
			{
				instance=settings.Create(bounds);
			}
		}

		/// <summary>
		/// Gets the UI layout instance.
		/// </summary>
		public UIBaseLayout Instance
		{
			get
			{
				return instance;
			}
		}
	}
}
