/*
 * Decides whether two game objects, an object and a point, or two points are within or beyond a
 * distance. It uses two separate boundaries so that a status can hold steady near the edge. Range
 * keeps fixed numbers, while RangeValue evaluates its range and threshold through FloatValue
 * settings on each query, building a DataCall from the involved objects only when either value
 * needs one. In both classes the Check overloads route a RangeCheckType to InRange or OutOfRange,
 * which measure with VectorHelper.Distance and compare against the in-range or out-of-range
 * boundary. CheckInRangeStatus combines the two checks into a persistent flag, and GetRange,
 * GetInRange and GetOutOfRange hand out plain Range snapshots of the current values.
 */
using System;
using VeldaRia.Makinom.Components;
using UnityEngine;

namespace VeldaRia.Makinom
{
  /// <summary>
  /// Fixed-value range: in range means distance &lt;= range - threshold, and out of range means
  /// distance &gt;= range + threshold. With range 5 and threshold 1, a distance of 4 is in, 6 is
  /// out, and 5 is neither.
  /// </summary>
  public class Range : IRange
  {
    [EditorHelp("Range", "The range in world units.")]
    [EditorLimit(0f, false)]
    public float range = 5f;

    /// <summary>
    /// Passed to every VectorHelper.Distance call in this class, so the enabled axes are left out
    /// of the measured distance before it is compared.
    /// </summary>
    [EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.")]
    public AxisBool ignoreDistance = new AxisBool();

    /// <summary>
    /// A negative threshold puts the in boundary above the out boundary. Range 5 with threshold -1
    /// gives in at &lt;= 6 and out at &gt;= 4, so a distance of 5 satisfies both and whichever
    /// check runs first decides.
    /// </summary>
    [EditorHelp("Threshold", "The threshold is used for a smoother range check.\nIn range is 'range - threshold', out of range is 'range + threshold'.\nUse a negative value to invert the threshold.")]
    public float threshold = 0f;

    /// <summary>
    /// Forwarded to VectorHelper.Distance by the object-based checks, and read by
    /// GetInRangeDistance and GetOutOfRangeDistance to decide whether RadiusComponent radii are
    /// added. The point-to-point checks do not use it.
    /// </summary>
    [EditorHelp("Ignore Radius", "The radius of the game object will be ignored (via 'Radius' component).")]
    public bool ignoreRadius = false;

    /// <summary>
    /// All users share this one instance; IsInfinity is true for it because its range equals
    /// Mathf.Infinity.
    /// </summary>
    public static Range Infinity = new Range(Mathf.Infinity);

    public Range()
    {
    }

    public Range(float range)
    {
      this.range = range;
    }

    public Range(float range, float threshold)
    {
      this.range = range;
      this.threshold = threshold;
    }

    /// <summary>
    /// The axis flags are written into the AxisBool created by the field initializer instead of
    /// replacing it.
    /// </summary>
    public Range(float range, float threshold, bool ignoreXDistance, bool ignoreYDistance, bool ignoreZDistance, bool ignoreRadius)
    {
      this.range = range;
      this.threshold = threshold;
      this.ignoreDistance.x = ignoreXDistance;
      this.ignoreDistance.y = ignoreYDistance;
      this.ignoreDistance.z = ignoreZDistance;
      this.ignoreRadius = ignoreRadius;
    }

    public Range(float range, AxisBool ignoreDistance,  float threshold, bool ignoreRadius)
    {
      this.range = range;
      this.ignoreDistance = ignoreDistance;
      this.threshold = threshold;
      this.ignoreRadius = ignoreRadius;
    }

    /// <summary>
    /// True only for an exact Mathf.Infinity range, such as Range.Infinity; a finite range that is
    /// merely large does not count.
    /// </summary>
    public bool IsInfinity { get { return range == Mathf.Infinity; } }

    /// <summary>
    /// Returns a new Range carrying the same four settings. User and target are not used here;
    /// RangeValue's version uses them to evaluate its values.
    /// </summary>
    public virtual IRange GetRange(GameObject user, GameObject target)
    {
      return new Range(range, ignoreDistance, threshold, ignoreRadius);
    }

    /// <summary>
    /// Folds the threshold into the returned range and zeroes it, so both checks on the result use
    /// one boundary. Range 5 with threshold 1 yields Range(4, 0), which is in range at &lt;= 4 and
    /// out of range at &gt;= 4.
    /// </summary>
    public virtual IRange GetInRange(GameObject user, GameObject target)
    {
      return new Range(range - threshold, ignoreDistance, 0f, ignoreRadius);
    }

    /// <summary>
    /// Same folding toward the outer boundary: range 5 with threshold 1 yields Range(6, 0).
    /// </summary>
    public virtual IRange GetOutOfRange(GameObject user, GameObject target)
    {
      return new Range(range + threshold, ignoreDistance, 0f, ignoreRadius);
    }

    /// <summary>
    /// Places a point at the in-range distance (range - threshold, with no radii added) from the
    /// user, turned by angle on the chosen plane. A null user returns Vector3.zero, and a plane
    /// other than XZ or XY returns the user's position unchanged.
    /// </summary>
    public virtual Vector3 GetAngledPosition(GameObject user, float angle, bool localSpace, HorizontalPlaneType horizontalPlane)
    {
      if (user != null)
      {
        Vector3 result = user.transform.position;

        float distance = this.GetInRangeDistanceValue(user, user);
        if (horizontalPlane == HorizontalPlaneType.XZ)
        {
          // The offset starts along +Z and is turned by angle about Y, after the user's yaw is
          // applied first when localSpace is true. Example: distance 4, angle 90 in world space
          // gives Euler(0, 90, 0) * (0, 0, 4) = (4, 0, 0), added to the user's position.
          result += Quaternion.Euler(0, angle, 0) * (localSpace == true ? Quaternion.Euler(0, user.transform.eulerAngles.y, 0) * new Vector3(0, 0, distance) : new Vector3(0, 0, distance));
        }
        else if (HorizontalPlaneType.XY == horizontalPlane)
        {
          // The offset starts along +Y and is turned by -angle about Z, plus the user's Z rotation
          // when localSpace is true, so a positive angle turns clockwise. Distance 4 with angle 90
          // gives (4, 0, 0).
          result += Quaternion.Euler(0, 0, -angle) * (localSpace == true ? Quaternion.Euler(0, 0, user.transform.eulerAngles.z) * new Vector3(0, distance, 0) : new Vector3(0, distance, 0));
        }

        return result;
      }

      return Vector3.zero;
    }

    /// <summary>
    /// RangeCheckType.None always passes and any unlisted type always fails; the other two route to
    /// InRange or OutOfRange. Because the two boundaries differ, OutOfRange returning false does
    /// not mean in range.
    /// </summary>
    public bool Check(RangeCheckType type, GameObject user, GameObject target)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(user, target);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(user, target);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    /// <summary>
    /// Same dispatch. Distance is written only when InRange or OutOfRange receive two non-null
    /// objects, and it stays unchanged for None or any other type.
    /// </summary>
    public bool Check(RangeCheckType type, GameObject user, GameObject target, ref float distance)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(user, target, ref distance);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(user, target, ref distance);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Point-to-object form of the dispatch; a null target fails both checks.
    /// </summary>
    public bool Check(RangeCheckType type, Vector3 position, GameObject target)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(position, target);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(position, target);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }
    /// <summary>
    /// As above, distance is updated only for a non-null target under InRange or OutOfRange.
    /// </summary>
    public bool Check(RangeCheckType type, Vector3 position, GameObject target, ref float distance)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(position, target, ref distance);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(position, target, ref distance);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Returns range - threshold plus the object's radius unless ignoreRadius is set. Unlike
    /// GetInRangeDistanceValue, the radius is added here: range 5, threshold 1 and radius 0.5 give
    /// 4.5.
    /// </summary>
    public virtual float GetInRangeDistance(GameObject gameObject)
    {
      return this.range - this.threshold + (this.ignoreRadius == true ? 0 : RadiusComponent.GetRadius(gameObject));
    }

    /// <summary>
    /// Adds both radii: range 5, threshold 1 and radii 0.5 and 1.5 give 6, or 4 with ignoreRadius.
    /// </summary>
    public virtual float GetInRangeDistance(GameObject user, GameObject target)
    {
      return this.range - this.threshold + (this.ignoreRadius == true ? 0 : RadiusComponent.GetRadius(user) + RadiusComponent.GetRadius(target));
    }
    /// <summary>
    /// Bare in-range boundary used by the InRange overloads and GetAngledPosition. No radii are
    /// added; the ignoreRadius flag goes to VectorHelper.Distance instead.
    /// </summary>
    protected virtual float GetInRangeDistanceValue(GameObject user, GameObject target)
    {
      return this.range - this.threshold;
    }

    /// <summary>
    /// False when either object is null. Otherwise the measured distance must be at most the
    /// in-range boundary, so the comparison is inclusive.
    /// </summary>
    public bool InRange(GameObject user, GameObject target)
    {
      if (user != null && target != null)
      {
        float distance = VectorHelper.Distance(user, target, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(user, target);
      }

      return false;
    }
    /// <summary>
    /// Also hands back the measured distance; if either object is null, distance keeps its previous
    /// value.
    /// </summary>
    public bool InRange(GameObject user, GameObject target, ref float distance)
    {
      if (user != null && target != null)
      {
        distance = VectorHelper.Distance(user, target, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(user, target);
      }

      return false;
    }

    /// <summary>
    /// The target is passed as both arguments of GetInRangeDistanceValue. Range ignores them, while
    /// RangeValue builds its DataCall from the target alone.
    /// </summary>
    public bool InRange(Vector3 position, GameObject target)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(target, target);
      }

      return false;
    }
    /// <summary>
    /// Uses this instance's ignoreRadius and axis flags but compares against the supplied range
    /// instead of range - threshold.
    /// </summary>
    public bool InRange(Vector3 position, GameObject target, float range)
    {
      return InRange(position, target, this.ignoreRadius, range);
    }
    /// <summary>
    /// Inclusive comparison against the caller's range with no threshold applied; only the axis
    /// flags come from this Range.
    /// </summary>
    public bool InRange(Vector3 position, GameObject target, bool ignoreRadius, float range)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, ignoreRadius);
        return distance <= range;
      }

      return false;
    }

    /// <summary>
    /// Distance is filled in only for a non-null target.
    /// </summary>
    public bool InRange(Vector3 position, GameObject target, ref float distance)
    {
      if (target != null)
      {
        distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(target, target);
      }

      return false;
    }

    /// <summary>
    /// Point-to-point check: with no objects involved, ignoreRadius plays no part and only the axis
    /// flags affect the distance.
    /// </summary>
    public bool InRange(Vector3 position, Vector3 position2)
    {
      float distance = VectorHelper.Distance(position, position2, this.ignoreDistance);
      return distance <= this.range - this.threshold;
    }

    /// <summary>
    /// Outer counterpart: range + threshold plus the object's radius unless ignoreRadius is set.
    /// Range 5, threshold 1 and radius 0.5 give 6.5.
    /// </summary>
    public virtual float GetOutOfRangeDistance(GameObject gameObject)
    {
      return this.range + this.threshold + (this.ignoreRadius == true ? 0 : RadiusComponent.GetRadius(gameObject));
    }

    /// <summary>
    /// Range 5, threshold 1 and radii 0.5 and 1.5 give 8.
    /// </summary>
    public virtual float GetOutOfRangeDistance(GameObject user, GameObject target)
    {
      return this.range + this.threshold + (this.ignoreRadius == true ? 0 : RadiusComponent.GetRadius(user) + RadiusComponent.GetRadius(target));
    }
    /// <summary>
    /// Bare out-of-range boundary used by the OutOfRange overloads, without radii.
    /// </summary>
    protected virtual float GetOutOfRangeDistanceValue(GameObject user, GameObject target)
    {
      return range + this.threshold;
    }

    /// <summary>
    /// Inclusive: a distance exactly at range + threshold counts as out of range. Null objects give
    /// false, so a missing object is neither in nor out.
    /// </summary>
    public bool OutOfRange(GameObject user, GameObject target)
    {
      if (user != null && target != null)
      {
        float distance = VectorHelper.Distance(user, target, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(user, target);
      }

      return false;
    }
    public bool OutOfRange(GameObject user, GameObject target, ref float distance)
    {
      if (user != null && target != null)
      {
        distance = VectorHelper.Distance(user, target, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(user, target);
      }

      return false;
    }

    public bool OutOfRange(Vector3 position, GameObject target)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(target, target);
      }

      return false;
    }
    /// <summary>
    /// The comparison uses this instance's own range + threshold.
    /// </summary>
    public bool OutOfRange(Vector3 position, GameObject target, float range)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.range + this.threshold;
      }

      return false;
    }

    public bool OutOfRange(Vector3 position, GameObject target, ref float distance)
    {
      if (target != null)
      {
        distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(target, target);
      }

      return false;
    }

    /// <summary>
    /// Point-to-point outer check; together with InRange(position, position2) it forms the same
    /// band between boundaries, without radii.
    /// </summary>
    public bool OutOfRange(Vector3 position, Vector3 position2)
    {
      float distance = VectorHelper.Distance(position, position2, this.ignoreDistance);
      return distance >= this.range + this.threshold;
    }

    /// <summary>
    /// Sets the flag (inverted when invert is true) only when the pair is clearly in or clearly
    /// out; between the boundaries it is left as it was. With range 5, threshold 1 and invert
    /// false, distance 3 sets true, 7 sets false, and 5 keeps the previous value. Null objects also
    /// leave it unchanged.
    /// </summary>
    public void CheckInRangeStatus(GameObject user, GameObject target, bool invert, ref bool inRangeStatus)
    {
      if (InRange(user, target) == true)
      {
        inRangeStatus = invert == false ? true : false;
      }
      else if (OutOfRange(user, target) == true)
      {
        inRangeStatus = invert == false ? false : true;
      }
    }

    /// <summary>
    /// Same update for a point and an object. InRange is checked first, so with a negative
    /// threshold an overlap resolves to in range.
    /// </summary>
    public void CheckInRangeStatus(Vector3 position, GameObject target, bool invert, ref bool inRangeStatus)
    {
      if (InRange(position, target) == true)
      {
        inRangeStatus = invert == false ? true : false;
      }
      else if (OutOfRange(position, target) == true)
      {
        inRangeStatus = invert == false ? false : true;
      }
    }

    /// <summary>
    /// Same update for two points, without radii.
    /// </summary>
    public void CheckInRangeStatus(Vector3 position, Vector3 position2, bool invert, ref bool inRangeStatus)
    {
      if (InRange(position, position2) == true)
      {
        inRangeStatus = invert == false ? true : false;
      }
      else if (OutOfRange(position, position2) == true)
      {
        inRangeStatus = invert == false ? false : true;
      }
    }
  }

  /// <summary>
  /// Configurable form of Range in which range and threshold are FloatValue settings evaluated on
  /// every query, so they can differ per user or target. Each boundary is rebuilt from these values
  /// at call time, and GetRange, GetInRange and GetOutOfRange freeze the current result into a
  /// fixed Range.
  /// </summary>
  public class RangeValue : BaseData, IRange
  {
    protected Range simpleRange;

    /// <summary>
    /// Evaluated through GetValue with the DataCall built for each query.
    /// </summary>
    [EditorHelp("Range", "The range in world units.")]
    public FloatValue<GameObjectSelection> rangeValue = new FloatValue<GameObjectSelection>(5f);

    [EditorHelp("Ignore Distance", "The distance along the enabled axes will be ignored, e.g. enabling Y will ignore the height difference.")]
    public AxisBool ignoreDistance = new AxisBool();

    /// <summary>
    /// Evaluated together with rangeValue each time; the in boundary is rangeValue - thresholdValue
    /// and the out boundary is rangeValue + thresholdValue.
    /// </summary>
    [EditorHelp("Threshold", "The threshold is used for a smoother range check.\nIn range is 'range - threshold', out of range is 'range + threshold'.\nUse a negative value to invert the threshold.")]
    public FloatValue<GameObjectSelection> thresholdValue = new FloatValue<GameObjectSelection>();

    [EditorHelp("Ignore Radius", "The radius of the game object will be ignored (via 'Radius' component).")]
    public bool ignoreRadius = false;

    public RangeValue()
    {
    }

    public RangeValue(float range)
    {
      this.rangeValue = new FloatValue<GameObjectSelection>(range);
    }

    public RangeValue(float range, float threshold)
    {
      this.rangeValue = new FloatValue<GameObjectSelection>(range);
      this.thresholdValue = new FloatValue<GameObjectSelection>(threshold);
    }

    public RangeValue(float range, float threshold, bool ignoreXDistance, bool ignoreYDistance, bool ignoreZDistance, bool ignoreRadius)
    {
      this.rangeValue = new FloatValue<GameObjectSelection>(range);
      this.thresholdValue = new FloatValue<GameObjectSelection>(threshold);
      this.ignoreDistance.x = ignoreXDistance;
      this.ignoreDistance.y = ignoreYDistance;
      this.ignoreDistance.z = ignoreZDistance;
      this.ignoreRadius = ignoreRadius;
    }

    /// <summary>
    /// Decides whether queries build a DataCall. When neither value needs one, GetValue receives
    /// null and no DataCall is created.
    /// </summary>
    public virtual bool NeedsCall { get { return rangeValue.NeedsCall || thresholdValue.NeedsCall; } }

    /// <summary>
    /// Shows only the range setting; threshold and flags are not included.
    /// </summary>
    public override string ToString()
    {
      return rangeValue.ToString();
    }

    /// <summary>
    /// Detected from the type of the range setting rather than by evaluating it, so no DataCall is
    /// needed.
    /// </summary>
    public bool IsInfinity { get { return this.rangeValue.settings is FloatValue_InfinityType<GameObjectSelection>; } }

    /// <summary>
    /// Evaluates both values once with a DataCall built from user and target and freezes them into
    /// a Range, so later checks on the result do not evaluate them again.
    /// </summary>
    public virtual IRange GetRange(GameObject user, GameObject target)
    {
      DataCall call = NeedsCall ? new DataCall(user, target) : null;

      return new Range(rangeValue.GetValue(call), ignoreDistance, thresholdValue.GetValue(call), ignoreRadius);
    }

    /// <summary>
    /// Evaluated range minus threshold, with threshold 0 on the result, as in Range.GetInRange.
    /// </summary>
    public virtual IRange GetInRange(GameObject user, GameObject target)
    {
      DataCall call = NeedsCall ? new DataCall(user, target) : null;

      return new Range(rangeValue.GetValue(call) - thresholdValue.GetValue(call), ignoreDistance, 0f, ignoreRadius);
    }

    public virtual IRange GetOutOfRange(GameObject user, GameObject target)
    {
      DataCall call = NeedsCall ? new DataCall(user, target) : null;

      return new Range(rangeValue.GetValue(call) + thresholdValue.GetValue(call), ignoreDistance, 0f, ignoreRadius);
    }

    /// <summary>
    /// Same placement as Range.GetAngledPosition; the distance comes from values evaluated with the
    /// user as both user and target.
    /// </summary>
    public virtual Vector3 GetAngledPosition(GameObject user, float angle, bool localSpace, HorizontalPlaneType horizontalPlane)
    {
      if (user != null)
      {
        Vector3 result = user.transform.position;

        float distance = this.GetInRangeDistanceValue(user, user);
        if (horizontalPlane == HorizontalPlaneType.XZ)
        {
          result += Quaternion.Euler(0, angle, 0) * (localSpace == true ? Quaternion.Euler(0, user.transform.eulerAngles.y, 0) * new Vector3(0, 0, distance) : new Vector3(0, 0, distance));
        }
        else if (HorizontalPlaneType.XY == horizontalPlane)
        {
          result += Quaternion.Euler(0, 0, -angle) * (localSpace == true ? Quaternion.Euler(0, 0, user.transform.eulerAngles.z) * new Vector3(0, distance, 0) : new Vector3(0, distance, 0));
        }

        return result;
      }

      return Vector3.zero;
    }

    /// <summary>
    /// Same dispatch rules as Range.Check: None passes and unknown types fail.
    /// </summary>
    public virtual bool Check(RangeCheckType type, GameObject user, GameObject target)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(user, target);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(user, target);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    public virtual bool Check(RangeCheckType type, GameObject user, GameObject target, ref float distance)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(user, target, ref distance);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(user, target, ref distance);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    public virtual bool Check(RangeCheckType type, Vector3 position, GameObject target)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(position, target);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(position, target);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Passes the caller's IDataCall along so its Variables and SelectedData are used when the
    /// values are evaluated.
    /// </summary>
    public virtual bool Check(RangeCheckType type, Vector3 position, GameObject target, IDataCall call)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(position, target, call);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(position, target, call);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    public virtual bool Check(RangeCheckType type, Vector3 position, GameObject target, ref float distance)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(position, target, ref distance);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(position, target, ref distance);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    public virtual bool Check(RangeCheckType type, Vector3 position, GameObject target, IDataCall call, ref float distance)
    {
      if (RangeCheckType.InRange == type)
      {
        return this.InRange(position, target, call, ref distance);
      }
      else if (RangeCheckType.OutOfRange == type)
      {
        return this.OutOfRange(position, target, call, ref distance);
      }
      else if (RangeCheckType.None == type)
      {
        return true;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// Evaluates the values with a DataCall holding only this object, then adds its radius unless
    /// ignoreRadius is set.
    /// </summary>
    public virtual float GetInRangeDistance(GameObject gameObject)
    {
      DataCall call = NeedsCall ? new DataCall(gameObject) : null;
      return this.rangeValue.GetValue(call) - this.thresholdValue.GetValue(call) + (this.ignoreRadius == true ? 0 : RadiusComponent.GetRadius(gameObject));
    }

    public virtual float GetInRangeDistance(GameObject user, GameObject target)
    {
      DataCall call = NeedsCall ? new DataCall(user, target) : null;
      return this.rangeValue.GetValue(call) - this.thresholdValue.GetValue(call) + (this.ignoreRadius == true ? 0 : RadiusComponent.GetRadius(user) + RadiusComponent.GetRadius(target));
    }

    /// <summary>
    /// Boundary for the object-based InRange checks. A fresh DataCall is built on each call, so a
    /// single CheckInRangeStatus can evaluate the values once per boundary.
    /// </summary>
    protected virtual float GetInRangeDistanceValue(GameObject user, GameObject target)
    {
      DataCall call = NeedsCall ? new DataCall(user, target) : null;
      return this.rangeValue.GetValue(call) - this.thresholdValue.GetValue(call);
    }
    /// <summary>
    /// Combines user and target with the incoming call's Variables and SelectedData. Call is
    /// dereferenced only when NeedsCall is true, so it must be non-null in that case.
    /// </summary>
    protected virtual float GetInRangeDistanceValue(GameObject user, GameObject target, IDataCall call)
    {
      DataCall callNew = NeedsCall ? new DataCall(user, target, call.Variables, call.SelectedData) : null;
      return this.rangeValue.GetValue(callNew) - this.thresholdValue.GetValue(callNew);
    }

    public virtual bool InRange(GameObject user, GameObject target)
    {
      if (user != null && target != null)
      {
        float distance = VectorHelper.Distance(user, target, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(user, target);
      }

      return false;
    }
    public virtual bool InRange(GameObject user, GameObject target, ref float distance)
    {
      if (user != null && target != null)
      {
        distance = VectorHelper.Distance(user, target, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(user, target);
      }

      return false;
    }

    public virtual bool InRange(Vector3 position, GameObject target)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(target, target);
      }

      return false;
    }

    public virtual bool InRange(Vector3 position, GameObject target, IDataCall call)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(target, target, call);
      }

      return false;
    }
    public virtual bool InRange(Vector3 position, GameObject target, float range)
    {
      return InRange(position, target, this.ignoreRadius, range);
    }
    public virtual bool InRange(Vector3 position, GameObject target, bool ignoreRadius, float range)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, ignoreRadius);
        return distance <= range;
      }

      return false;
    }
    public virtual bool InRange(Vector3 position, GameObject target, ref float distance)
    {
      if (target != null)
      {
        distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(target, target);
      }

      return false;
    }

    public virtual bool InRange(Vector3 position, GameObject target, IDataCall call, ref float distance)
    {
      if (target != null)
      {
        distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance <= this.GetInRangeDistanceValue(target, target, call);
      }

      return false;
    }

    /// <summary>
    /// No objects are involved, so an empty DataCall is used when one is needed.
    /// </summary>
    public virtual bool InRange(Vector3 position, Vector3 position2)
    {
      DataCall call = NeedsCall ? new DataCall() : null;
      float distance = VectorHelper.Distance(position, position2, this.ignoreDistance);
      return distance <= this.rangeValue.GetValue(call) - this.thresholdValue.GetValue(call);
    }

    public virtual float GetOutOfRangeDistance(GameObject gameObject)
    {
      DataCall call = NeedsCall ? new DataCall(gameObject) : null;
      return this.rangeValue.GetValue(call) + this.thresholdValue.GetValue(call) + (this.ignoreRadius == true ? 0 : RadiusComponent.GetRadius(gameObject));
    }

    public virtual float GetOutOfRangeDistance(GameObject user, GameObject target)
    {
      DataCall call = NeedsCall ? new DataCall(user, target) : null;
      return this.rangeValue.GetValue(call) + this.thresholdValue.GetValue(call) + (this.ignoreRadius == true ? 0 : RadiusComponent.GetRadius(user) + RadiusComponent.GetRadius(target));
    }

    /// <summary>
    /// Outer boundary, rangeValue + thresholdValue, without radii.
    /// </summary>
    protected virtual float GetOutOfRangeDistanceValue(GameObject user, GameObject target)
    {
      DataCall call = NeedsCall ? new DataCall(user, target) : null;
      return this.rangeValue.GetValue(call) + this.thresholdValue.GetValue(call);
    }
    /// <summary>
    /// Like the in-range version that takes a call: it needs a non-null call whenever NeedsCall is
    /// true.
    /// </summary>
    protected virtual float GetOutOfRangeDistanceValue(GameObject user, GameObject target, IDataCall call)
    {
      DataCall callNew = NeedsCall ? new DataCall(user, target, call.Variables, call.SelectedData) : null;
      return this.rangeValue.GetValue(callNew) + this.thresholdValue.GetValue(callNew);
    }

    public virtual bool OutOfRange(GameObject user, GameObject target)
    {
      if (user != null && target != null)
      {
        float distance = VectorHelper.Distance(user, target, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(user, target);
      }

      return false;
    }
    public virtual bool OutOfRange(GameObject user, GameObject target, ref float distance)
    {
      if (user != null && target != null)
      {
        distance = VectorHelper.Distance(user, target, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(user, target);
      }

      return false;
    }

    public virtual bool OutOfRange(Vector3 position, GameObject target)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(target, target);
      }

      return false;
    }
    public virtual bool OutOfRange(Vector3 position, GameObject target, IDataCall call)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(target, target, call);
      }

      return false;
    }

    public virtual bool OutOfRange(Vector3 position, GameObject target, float range)
    {
      if (target != null)
      {
        float distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(target, target);
      }

      return false;
    }

    public virtual bool OutOfRange(Vector3 position, GameObject target, ref float distance)
    {
      if (target != null)
      {
        distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(target, target);
      }

      return false;
    }

    public virtual bool OutOfRange(Vector3 position, GameObject target, IDataCall call, ref float distance)
    {
      if (target != null)
      {
        distance = VectorHelper.Distance(target, position, this.ignoreDistance, this.ignoreRadius);
        return distance >= this.GetOutOfRangeDistanceValue(target, target, call);
      }

      return false;
    }

    public virtual bool OutOfRange(Vector3 position, Vector3 position2)
    {
      DataCall call = NeedsCall ? new DataCall() : null;
      float distance = VectorHelper.Distance(position, position2, this.ignoreDistance);
      return distance >= this.rangeValue.GetValue(call) + this.thresholdValue.GetValue(call);
    }

    /// <summary>
    /// Same update as Range.CheckInRangeStatus; the flag changes only outside the band between the
    /// two evaluated boundaries.
    /// </summary>
    public virtual void CheckInRangeStatus(GameObject user, GameObject target, bool invert, ref bool inRangeStatus)
    {
      if (InRange(user, target) == true)
      {
        inRangeStatus = invert == false ? true : false;
      }
      else if (OutOfRange(user, target) == true)
      {
        inRangeStatus = invert == false ? false : true;
      }
    }

    public virtual void CheckInRangeStatus(Vector3 position, GameObject target, bool invert, ref bool inRangeStatus)
    {
      if (InRange(position, target) == true)
      {
        inRangeStatus = invert == false ? true : false;
      }
      else if (OutOfRange(position, target) == true)
      {
        inRangeStatus = invert == false ? false : true;
      }
    }

    public virtual void CheckInRangeStatus(Vector3 position, Vector3 position2, bool invert, ref bool inRangeStatus)
    {
      if (InRange(position, position2) == true)
      {
        inRangeStatus = invert == false ? true : false;
      }
      else if (OutOfRange(position, position2) == true)
      {
        inRangeStatus = invert == false ? false : true;
      }
    }
  }
}
