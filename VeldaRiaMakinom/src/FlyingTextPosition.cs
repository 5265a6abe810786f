/*
 * Provides a randomized position offset per flying text, plus a small index and time holder.
 */
namespace VeldaRia.Makinom
{
  [System.Serializable]
  public class FlyingTextPosition : BaseData
  {
    [EditorHelp("Base Offset","The base offset used on the game object's position.","")]
    public UnityEngine.Vector3 baseOffset = UnityEngine.Vector3.zero;
    [EditorHelp("Random Offset From","The random offset added to the base offset.\nWill generate a random number for every axis based on the from-to values.","")]
    public UnityEngine.Vector3 randomOffsetFrom = UnityEngine.Vector3.zero;
    [EditorHelp("Random Offset To","The random offset added to the base offset.\nWill generate a random number for every axis based on the from-to values.","")]
    public UnityEngine.Vector3 randomOffsetTo = UnityEngine.Vector3.zero;
  
    public FlyingTextPosition(){}

    /// <summary>
    /// Each read rolls new random values. Example: base (0,2,0) with random x from -1 to 1 gives x
    /// between -1 and 1, y 2, z 0.
    /// </summary>
    public UnityEngine.Vector3 Position
    {
      get
      {
        return baseOffset + new UnityEngine.Vector3(UnityWrapper.Range(randomOffsetFrom.x,randomOffsetTo.x), UnityWrapper.Range(randomOffsetFrom.y,randomOffsetTo.y), UnityWrapper.Range(randomOffsetFrom.z,randomOffsetTo.z));
      }
    }
  }

  /// <summary>
  /// Holds an int index and a float lastTime; no behavior is defined here.
  /// </summary>
  public class FlyingTextPositionIndex
  {
    public int index = 0;
    public float lastTime = 0;
  }
}
