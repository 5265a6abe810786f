using System.Collections.Generic;

namespace VeldaRia.Makinom.UI
{
	public class UIBackgroundSettings : BaseData, IUISystemChanged
	{
		[EditorHelp("UI Layer", "Select the UI layer of this prefab.\nYou can use layers to organize displaying your menus, HUDs and other on-screen messages.\nHigher index layers will be drawn after lower index layers, i.e. they will be displayed above them.\nE.g. UI layer 0 will be displayed behind UI layer 1.")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();

		[EditorHelp("Close When Closed", "Close the UI prefab when the parent UI content (e.g. save game menu) finished closing.\nIf disabled, the UI prefab will be closed when the parent UI content is closed.")]
		public bool closeWhenClosed = false;

		public BaseUIBackgroundSettings settings = Maki.UISystem.settings.Create<BaseUIBackgroundSettings>();

		[EditorSeparator]
		[EditorTitleLabel("Schematics")]
		public UIBackgroundSchematics schematics = new UIBackgroundSchematics();

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			CheckUIData();
		}

		// This custom class keeps the prefab active state.
		public class Instances
		{
			private UIBackgroundSettings[] settings;
			private List<IUIBackground> instances;
			private List<IUIBackground> closing = new List<IUIBackground>();
			private bool isOpen = false;

			// The prefabs have been opened.
			public bool IsOpen { get { return isOpen; } }
			// No prefab is still closing.
			public bool IsClosed { get { return closing.Count == 0; } }

			public Instances(UIBackgroundSettings[] settings)
			{
				this.settings = settings;
			}

			// Create all prefabs from the stored settings and open them.
			public void Open()
			{
				// Not done before?
				if (!isOpen)
				{
					isOpen = true;
					if (settings != null && settings.Length > 0)
					{
						// GetBlank prepares an empty list, so entries line up with settings by
						// index again.
						ArrayHelper.GetBlank<IUIBackground>(ref instances);
						for (int i = 0; i < settings.Length; i++)
						{
							IUIBackground instance = settings[i].Create();
							instances.Add(instance);
							if (instance != null)
							{
								// Registered before Open so that a close right after opening still
								// removes the instance from the closing list.
								instance.NotifyClosed(Closed);
								instance.Open();
							}
						}
					}
				}
			}

			// Create all prefabs from the stored settings and open them after a delay.
			public void Open(float delay)
			{
				// Not done before?
				if (!isOpen)
				{
					isOpen = true;
					if (settings != null && settings.Length > 0)
					{
						ArrayHelper.GetBlank<IUIBackground>(ref instances);
						for (int i = 0; i < settings.Length; i++)
						{
							IUIBackground instance = settings[i].Create();
							instances.Add(instance);
							if (instance != null)
							{
								instance.NotifyClosed(Closed);
								instance.Open(delay);
							}
						}
					}
				}
			}

			// Stop delays.
			public bool CancelDelayedOpen()
			{
				bool done = false;
				if (isOpen && instances != null)
				{
					// Loops over settings.Length and indexes instances in step, which relies on
					// instances still holding one entry per setting.
					for (int i = 0; i < settings.Length; i++)
					{
						if (instances[i] != null)
						{
							if (instances[i].CancelDelayedOpen())
							{
								done = true;
							}
						}
					}
				}
				return done;
			}

			// Close the prefabs depending on the Close result of their settings.
			public void Close(bool isClosed)
			{
				// Began opening?
				if (isOpen)
				{
					if (instances != null && instances.Count > 0)
					{
						for (int i = 0; i < settings.Length; i++)
						{
							if (instances[i] != null && settings[i].Close(instances[i], isClosed))
							{
								// Clear instance...
								IUIBackground background = instances[i];
								// Nulling the slot keeps index alignment and stops the second
								// Close pass from closing the same background twice.
								instances[i] = null;
								// Add to closing list...
								closing.Add(background);
								// Now close.
								background.Close();
							}
						}
						// All settings should be updated, closed anyway - clear instances!
						if (isClosed)
						{
							instances.Clear();
						}
					}
					if (isClosed)
					{
						isOpen = false;
					}
				}
			}

			protected virtual void Closed(IUIBackground background)
			{
				closing.Remove(background);
			}
		}

		public virtual IUIBackground Create()
		{
			return settings.Create(this);
		}

		public virtual bool Close(IUIBackground instance, bool isClosed)
		{
			if (instance != null)
			{
				// For example, with closeWhenClosed=true, the call made when closing starts
				// (isClosed=false) returns false, and the call made when closing finishes returns
				// true.
				if (isClosed || !closeWhenClosed)
				{
					return true;
				}
			}
			return false;
		}

		public virtual void CheckUIData()
		{
			// If the settings aren't for the current UI (not the right type)...
			if (!Maki.UISystem.settings.CheckType<BaseUIBackgroundSettings>(settings))
			{
				UISystemChanged();
			}
		}

		/// <summary>
		/// Moves the stored data across to a settings object of the current UI system's type, so
		/// the configured values survive a UI system change.
		/// </summary>
		public virtual void UISystemChanged()
		{
			// Back up data.
			DataObject data = settings.GetData();
			// Create new settings for the current UI.
			settings = Maki.UISystem.settings.Create<BaseUIBackgroundSettings>();
			// Set the data.
			settings.SetData(data);
		}
	}
}
