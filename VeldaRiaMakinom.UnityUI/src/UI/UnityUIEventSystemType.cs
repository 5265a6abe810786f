/*
 * Names three choices for a UI event system: None, Default or Prefab.
 */
namespace VeldaRia.Makinom.UI
{
  public enum UnityUIEventSystemType
  {
    None,
    Default,
    Prefab
  }
}
