/*
 * Manages one on-screen flying text, from creation to removal. A ShowText or ShowNumber call
 * stores the content and settings, then InitSettings builds the UI element and, if configured,
 * starts a schematic. The text is then opened and registered with Maki.UI, which calls Tick
 * repeatedly. Tick keeps the follow position current, counts a number toward its target, toggles
 * visibility against the camera viewport and applies the first color. The text ends through
 * Destroy, which is reached on destroyTime expiry (no schematic), on SchematicFinished, or through
 * Close.
 */
using System;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
  public class FlyingText : ISchematicStarter, IColorFadeable
  {
    /// <summary>
    /// Left null until a Show call; Tick does nothing while it, content or the UI element is
    /// missing.
    /// </summary>
    protected FlyingTextSettings settings;
    protected FlyingTextComponent createdObject;
    protected UnityEngine.GameObject parentObject;
	  protected Schematic schematic;

    protected IUIFlyingText uiFlyingText;
    protected UIContent content;
    protected UnityEngine.Color color = UnityEngine.Color.white;
    protected bool initialSetColor = true;
    protected bool followWorldPosition = true;
    protected UnityEngine.Vector3 worldPosition = UnityEngine.Vector3.zero;
    protected UnityEngine.Transform followTransform;
    protected UnityEngine.Vector3 followOffset = UnityEngine.Vector3.zero;
    protected LocalSpace followLocalSpace;

    protected float value;
    protected FormatFloatValue numberFormatFunction;
    protected string numberFormat = "0";
    protected float currentValue;
    protected float time;
    protected Interpolation.FloatInstance interpolation;

    public FlyingText(){}

    /// <summary>
    /// Call this before a Show call so the created object is passed to the schematic started in
    /// InitSettings. The component keeps a back reference that Destroy clears.
    /// </summary>
    public virtual void SetCreatedObject(UnityEngine.GameObject gameObject)
    {
      if(gameObject != null)
      {
        createdObject = gameObject.AddComponent<FlyingTextComponent>();
        createdObject.FlyingText = this;
      }
    }

    public virtual void SetFollowTransform(UnityEngine.Transform transform, UnityEngine.Vector3 offset, LocalSpace localSpace)
    {
      followTransform = transform;
      followOffset = offset;
      followLocalSpace = localSpace;
      UpdateFollowPosition();
    }

    /// <summary>
    /// Writes only the worldPosition field, which the WorldPosition getter reports only while no
    /// created object exists.
    /// </summary>
    protected virtual void UpdateFollowPosition()
    {
      if(followTransform != null && followLocalSpace != null)
        worldPosition = followLocalSpace.GetOffsetPosition(followTransform,followOffset);
    }
    
    public virtual FlyingTextComponent CreatedObject
    {
      get{ return createdObject; }
    }

    /// <summary>
    /// A created object's transform takes precedence over the stored worldPosition on both read and
    /// write.
    /// </summary>
    public virtual UnityEngine.Vector3 WorldPosition
    {
      get 
      {
        return createdObject != null ? createdObject.transform.position : worldPosition;
      }
      set
      {
        if(createdObject != null)
          createdObject.transform.position = value;
        else
          worldPosition = value;
      }
    }

    public virtual UnityEngine.Color Color
    {
      get { return color; }
      set 
      {
        // Setting an equal color does nothing. Before the UI element exists the color is only
        // stored, and the first Tick pushes it.
        if(color != value)
        {
          color = value;
          if(uiFlyingText != null)
          {
            initialSetColor = false;
            uiFlyingText.Color = color;
          }
        }
      }
    }

    public virtual UnityEngine.Color TintColor
    {
      get 
      {
        return uiFlyingText != null ? uiFlyingText.TintColor : UnityEngine.Color.white;
      }
      set 
      {
        if(uiFlyingText != null)
          uiFlyingText.TintColor = value;
      }
    }

    public virtual bool FollowWorldPosition
    {
      get { return followWorldPosition; }
      set { followWorldPosition = value; }
    }

    public virtual void ShowNumber(UIContent content, float value, string numberFormat, UnityEngine.GameObject parent, FlyingTextSettings settings)
    {
      this.content = content;
      parentObject = parent;
      this.settings = settings;
      this.numberFormat = numberFormat;
      
      // If InitSettings fails it has already called Destroy, so nothing is opened or registered.
      if(InitSettings())
      {
        this.value = value;
        // When counting, currentValue starts at the value from GetCountStartValue and Tick
        // advances it; otherwise the final value is shown at once.
        if(this.settings.countToValue)
          interpolation = this.settings.countInterpolation.CreateFloat(GetCountStartValue(),this.value,this.settings.countTime);
        else
          currentValue = this.value;
        CreateContent();
        uiFlyingText.Open();
        Maki.UI.AddFlyingText(this);
      }
    }

    public virtual void ShowNumber(UIContent content, float value, FormatFloatValue numberFormatFunction, UnityEngine.GameObject parent, FlyingTextSettings settings)
    {
      this.content = content;
      parentObject = parent;
      this.settings = settings;
      this.numberFormatFunction = numberFormatFunction;

      if(InitSettings())
      {
        this.value = value;
        if(this.settings.countToValue)
          interpolation = this.settings.countInterpolation.CreateFloat(GetCountStartValue(),this.value,this.settings.countTime);
        else
          currentValue = this.value;
        CreateContent();
        uiFlyingText.Open();
        Maki.UI.AddFlyingText(this);
      }
    }

    public virtual void ShowText(UIContent content, UnityEngine.GameObject parent, FlyingTextSettings settings)
    {
      this.content = content;
      parentObject = parent;
      this.settings = settings;
      if(InitSettings())
      {
        CreateContent();
        uiFlyingText.Open();
        Maki.UI.AddFlyingText(this);
      }
    }

    /// <summary>
    /// Falls back to the default flying text UI when the configured one yields null. A started
    /// schematic clears initialSetColor, so Tick will not push the stored color. It returns false,
    /// after calling Destroy, if settings are null or no UI element can be made.
    /// </summary>
    protected virtual bool InitSettings()
    {
      if(settings != null)
      {
        uiFlyingText = settings.settings.CreateUI(this);
        if(uiFlyingText == null)
          uiFlyingText = Maki.UISettings.defaultFlyingText.CreateUI(this);
        
        if(uiFlyingText != null)
        {
          if(settings.schematicAsset.StoredAsset is MakinomSchematicAsset schematicAsset && schematicAsset != null)
          {
            initialSetColor = false;
            schematic = new Schematic(schematicAsset);
            schematic.SelectedData = SelectedDataHelper.CreateSelectedData(SelectedDataHelper.UI,uiFlyingText);
            schematic.PlaySchematic(this,this,createdObject != null ? createdObject.gameObject : null,parentObject,false, MachineUpdateType.Update,Maki.Control.InputID);
          }
          return true;
        }
      }
      Destroy();
      return false;
    }

    /// <summary>
    /// Starts from a percentage of the target. Example: value 50 and startCountFrom 10 give 5. With
    /// countNoZero, value 5 and startCountFrom 10 give 0.5, raised to 1; value -5 gives -0.5,
    /// lowered to -1. Targets between -1 and 1 are not clamped.
    /// </summary>
    protected virtual float GetCountStartValue()
    {
      float result = value / 100f * settings.startCountFrom;
      if(settings.countNoZero)
      {
        if(value >= 1)
        {
          if(result < 1)
            result = 1;
        }
        else if(value <= -1)
        {
          if(result > -1)
            result = -1;
        }
      }
      return result;
    }

    public virtual void Tick()
    {
      if(content != null && uiFlyingText != null && settings != null)
      {
        UpdateFollowPosition();

        float deltaTime = Maki.Game.DeltaTime;

        time += deltaTime;
        // With a schematic running, destroyTime is ignored and the schematic's end decides the
        // lifetime.
        if(schematic == null && time >= settings.destroyTime)
          Destroy();
        else
        {
          if(interpolation != null)
          {
            currentValue = interpolation.Tick(deltaTime);
            // Snaps to the exact target so the last shown number is not an interpolation
            // remainder; content is rebuilt on every counting tick.
            if(interpolation.Finished)
            {
              currentValue = value;
              interpolation = null;
            }
            CreateContent();
          }

          if(Maki.UISettings.flyingTextCheckVisibility && Maki.Game.Camera != null)
          {
            UnityEngine.Vector3 pos = Maki.Game.Camera.WorldToViewportPoint(WorldPosition);
            // z > 0: in front of the cam
            if(pos.x >= 0 - Maki.UISettings.flyingTextViewportPadding.x && pos.x <= 1 + Maki.UISettings.flyingTextViewportPadding.x && pos.y >= 0 - Maki.UISettings.flyingTextViewportPadding.y  && pos.y <= 1 + Maki.UISettings.flyingTextViewportPadding.y && pos.z >= 0 - Maki.UISettings.flyingTextViewportPadding.z)
              uiFlyingText.IsHidden = false;
            else
              uiFlyingText.IsHidden = true;
          }
          
          if(initialSetColor)
          {
            initialSetColor = false;
            uiFlyingText.Color = color;
          }	
        }
      }
    }

    protected virtual void CreateContent()
    {
      if(content != null && uiFlyingText != null)
      {
        // Works on a copy so the original keeps its "<value>" placeholder for later rebuilds.
        // Example: "<value> dmg" with currentValue 12.4 and format "0" shows "12 dmg".
        UIContent textContent = content.GetCopy();
        textContent.Replace("<value>", numberFormatFunction != null ? numberFormatFunction(currentValue) : currentValue.ToString(numberFormat));
        uiFlyingText.SetContent(textContent);
      }
    }

	  public virtual void SchematicFinished(Schematic schematic)
	  {
      Destroy();
	  }

    protected virtual void Destroy()
    {
      if(createdObject != null)
      {
        // The back reference is cleared before the game object is destroyed.
        createdObject.FlyingText = null;
        UnityWrapper.Destroy(createdObject.gameObject);
        createdObject = null;
      }
      Remove();
    }

    /// <summary>
    /// Closes the UI and unregisters from Maki.UI without touching the created object.
    /// </summary>
    public virtual void Remove()
    {
      if(uiFlyingText != null)
        uiFlyingText.Close();
      Maki.UI.RemoveFlyingText(this);
    }

    public virtual void Close()
    {
      // With a schematic, this only stops it and does not call Destroy directly.
      if(schematic != null)
        schematic.Stop();
      else
        Destroy();
    }
  }
}    
