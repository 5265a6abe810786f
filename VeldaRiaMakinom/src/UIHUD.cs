/*
 * Builds a HUD's displayed object under a given parent. A HUD asset is created from its settings
 * and opened with color changers blocked; any other source goes, with this wrapper, to the UI base
 * system.
 */
namespace VeldaRia.Makinom
{
  public class UIHUD
  {
    public object hud;
    public object user;

    public UIHUD(object hud)
    {
      this.hud = hud;
    }

    public UIHUD(object hud, object user)
    {
      this.hud = hud;
      this.user = user;
    }

    public virtual object Create(object parent)
    {
      object out_obj = null;

      if (hud is HUDAsset)
      {
        var hud_asset = (HUDAsset)hud;
        out_obj = hud_asset.Settings.settings.CreateHUD(parent);

        if (out_obj is UI.IHUD)
        {
          UI.IHUD obj = (UI.IHUD)out_obj;
          obj.BlockColorChangers = true;
          // A set user is passed as both arguments to the input ID lookup.
          obj.Init(user, user != null ? hud_asset.Settings.inputID.GetInputID(user, user) : hud_asset.Settings.inputID.GetInputID());
          obj.Open();
        }
        else if (out_obj is UI.IUIBox)
        {
          UI.IUIBox obj = (UI.IUIBox)out_obj;
          // Boxes get no Init call and are made unfocusable.
          obj.IsFocusable = false;
          obj.BlockColorChangers = true;
          obj.Open();
        }
      }
      else
      {
        out_obj = Maki.UI.BaseSystem.CreateUIHUDContent(this, parent);
      }

      return out_obj;
    }
  }
}
