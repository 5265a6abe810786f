using System;
using UnityEngine;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;


namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Instance of flying text.
	/// </summary>
	[AddComponentMenu("")]
	public class FlyingText : MonoBehaviour, ISchematicStarter
	{
		#region Settings
		/// <summary>
		/// Flying text color.
		/// </summary>
		protected Color color = Color.white;
		/// <summary>
		/// Flying text color.
		/// </summary>
		public virtual Color Color
		{
			set
			{
				// A change is pushed to an existing UI at once. Before the UI exists, the colour
				// is only stored.
				if(color != value)
				{
					color = value;
					
					if(uiFlyingText != null)
					{
						uiFlyingText.Color = color;
					}
				}
			}
			
			get
			{
				return color;
			}
		}
		#endregion


		#region Render
		/// <summary>
		/// The settings used to render the UI.
		/// </summary>
		protected FlyingTextSettings settings = null;

		/// <summary>
		/// The parent object used to rotate the flying text.
		/// </summary>
		protected GameObject parentObject = null;

		/// <summary>
		/// The schematic used to store this flying text instance for the control counting.
		/// </summary>
		protected Schematic schematic = null;
	

		/// <summary>
		/// Gets the UIFlyingText instance.
		/// </summary>
		/// <value>The UIFlyingText instance.</value>
		protected IUIFlyingText uiFlyingText = null;


		/// <summary>
		/// The content of the flying text.
		/// </summary>
		protected UIContent content = null;

		/// <summary>
		/// The value to be displayed.
		/// </summary>
		protected float value = 0f;


		/// <summary>
		/// The format of the number string.
		/// </summary>
		protected string numberFormat = null;

		/// <summary>
		/// The current value.
		/// </summary>
		protected float currentValue = 0;
		

		/// <summary>
		/// The current time.
		/// </summary>
		protected float time = 0f;

		/// <summary>
		/// The interpolation instance.
		/// </summary>
		protected Interpolation.FloatInstance interpolation = null;
		

		/// <summary>
		/// Clones the settings to the object and initialyzes required components.
		/// </summary>
		/// <param name="content">The content to be displayed.</param>
		/// <param name="value">The value to be displayed.</param>
		/// <param name="numberFormat">The format of the number string.</param>
		/// <param name="parent">The parent object used to rotate the flying text.</param>
		/// <param name="settings">The settings to be used.</param>
		public virtual void ShowNumber(UIContent content, float value, string numberFormat, GameObject parent, FlyingTextSettings settings)
		{
			this.content = content;
			this.parentObject = parent;
			this.settings = settings;
			this.numberFormat = numberFormat;
			
			// InitSettings destroys the object when settings is null, so nothing further is done.
			if(InitSettings())
			{
				this.value = value;
				
				if(this.settings.countToValue)
				{
					// startCountFrom is a percentage of the target value. For example, value 200
					// and startCountFrom 50 count up from 100 to 200 over countTime.
					interpolation = this.settings.countInterpolation.CreateFloat(this.value / 100.0f * this.settings.startCountFrom, this.value, this.settings.countTime);
				}
				else
				{
					currentValue = this.value;
				}
				
				CreateContent();
				uiFlyingText.Open();
			}
		}


		/// <summary>
		/// Clones the settings to the object and initialyzes required components.
		/// </summary>
		/// <param name="content">The content to be displayed.</param>
		/// <param name="parent">The parent object used to rotate the flying text.</param>
		/// <param name="settings">The settings to be used.</param>
		public virtual void ShowText(UIContent content, GameObject parent, FlyingTextSettings settings)
		{
			this.content = content;
			this.parentObject = parent;
			this.settings = settings;
			
			if(InitSettings())
			{
				CreateContent();
				uiFlyingText.Open();
			}
		}

		/// <summary>
		/// Initializes the settings in ShowText and ShowNumber.
		/// </summary>
		/// <returns><c>true</c>, if settings were loaded, <c>false</c> otherwise.</returns>
		protected virtual bool InitSettings()
		{
			if(settings != null)
			{
				// If no UI can be created, false is returned without destroying the object.
				uiFlyingText = settings.settings.CreateUI(this);

				if(uiFlyingText != null)
				{
					MakinomSchematicAsset schematicAsset = (MakinomSchematicAsset)settings.schematicAsset;

					if(schematicAsset != null)
					{
						schematic = new Schematic(schematicAsset);
						// While a schematic runs, the text lives until that schematic finishes.
						// SchematicFinished then destroys it, and destroyTime is ignored.
						schematic.PlaySchematic(0, this, gameObject, parentObject, false, MachineUpdateType.Update, Maki.Control.InputID);
					}

					return true;
				}
			}
			else
			{
				UnityWrapper.Destroy(gameObject);
			}

			return false;
		}

		/// <summary>
		/// Updates this instance and the current UI.
		/// </summary>
		protected virtual void Update()
		{
			if(content != null && uiFlyingText != null && settings != null)
			{
				float deltaTime = Maki.Game.DeltaTime;
				time += deltaTime;
				
				// Without a schematic, destroyTime in game-time seconds decides the lifetime.
				if(schematic == null && time >= settings.destroyTime)
				{
					UnityWrapper.Destroy(gameObject);
				}
				
				if(interpolation != null)
				{
					currentValue = interpolation.Tick(deltaTime);
					
					if(interpolation.Finished)
					{
						// On finishing, the exact target value is set so that the last display
						// isn't off by interpolation rounding.
						currentValue = value;
						interpolation = null;
					}
					
					// Content is only rebuilt while counting. A static value is rendered once in
					// Show.
					CreateContent();
				}
			}
		}
		#endregion




		#region Content
		/// <summary>
		/// Creates the content of the flying UIBox.
		/// </summary>
		protected virtual void CreateContent()
		{
			if(content != null && uiFlyingText != null)
			{
				// A copy is taken so that the <value> placeholder stays in the template for later
				// updates.
				UIContent nextContent = content.GetCopy();
				nextContent.Replace("<value>", currentValue.ToString(numberFormat));
				uiFlyingText.SetContent(nextContent);
			}
		}

		/// <summary>
		/// Called when the used Schematic finished.
		/// </summary>
		/// <param name="schematic">Schematic instance.</param>
		public virtual void SchematicFinished(Schematic schematic)
		{
			UnityWrapper.Destroy(gameObject);
		}


		/// <summary>
		/// Makes sure the flying text is removed from the UIHandler at deletion.
		/// </summary>
		protected virtual void OnDestroy()
		{
			if(uiFlyingText != null)
			{
				// Closes the UI when this object is destroyed, so that it is not left on screen.
				uiFlyingText.Close();
			}
		}
		#endregion
	}
}
