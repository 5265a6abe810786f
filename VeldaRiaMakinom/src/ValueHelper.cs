/*
 * Gathers stateless static helpers for clamping numbers, wrapping angles and mapping them to
 * direction sectors, computing percentages, guarding integer math against overflow, and folding a
 * list into one value by a chosen rule. Other helpers apply an operation chosen by an enum:
 * rounding modes, add/subtract/set, comparisons of numbers, strings and dates, and reading or
 * shifting DateTime and TimeSpan parts. Rect and vector helpers scale, pad or merge screen areas.
 * No method keeps state between calls; the only outside read is the game-wide default rounding
 * used for Rounding.Default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom {
	public static class ValueHelper {
		/// <summary>
		/// Clamps in place. The min test runs first, so if min is greater than max, any value below
		/// min ends up at min.
		/// </summary>
		public static void Limit(ref float value, float min, float max) {
			if (value < min) {
				value = min;
			} else if (value > max) {
				value = max;
			}
		}

		/// <summary>
		/// Returns a clamped copy and leaves the caller's variable untouched; the bounds are tested
		/// in the same order as the ref overload.
		/// </summary>
		public static float Limit(float value, float min, float max) {
			if (value < min) {
				value = min;
			} else if (value > max) {
				value = max;
			}

			return value;
		}

		/// <summary>
		/// Applies at most one 360 shift: -30 becomes 330 and 370 becomes 10, but 730 only becomes
		/// 370. Callers needing full wrapping loop on it, as Get4Directional does. Both 0 and 360
		/// are left as they are.
		/// </summary>
		public static void SecureRotation(ref float value) {
			if (value < 0) {
				value += 360;
			} else if (value > 360) {
				value -= 360;
			}
		}

		/// <summary>
		/// Same single-shift rule as SecureRotation but centred on zero, so 270 becomes -90 and
		/// -200 becomes 160.
		/// </summary>
		public static void SecureRotation2(ref float value) {
			if (value < -180) {
				value += 360;
			} else if (value > 180) {
				value -= 360;
			}
		}

		/// <summary>
		/// Reduces a value at or above 360 by whole turns, e.g. 725 minus 2*360 gives 5. A value
		/// between -360 and 0 gets one turn added, so -90 becomes 270.
		/// </summary>
		public static void ToAngle(ref float value) {
			if (value < 0) {
				value += (value > -360 ? 1 : (int)(-value / 360)) * 360;
			} else if (value >= 360) {
				value -= (int)(value / 360) * 360;
			}
		}

		// http://forum.unity3d.com/threads/how-do-i-clamp-a-360-fov.147404/#post-1002915
		public static float ClampAngle(float value, float min, float max) {
			// Raising max until it is at least min lets a range cross zero, e.g. min 350 and max
			// 10 becomes 350..370.
			while (max < min) {
				max += 360;
			}

			// The two loops move value into the window just above min, so afterwards it is at
			// least min and less than min + 360.
			while (value > max) {
				value -= 360;
			}

			while (value < min) {
				value += 360;
			}

			// Value still above max lies in the gap outside the range and snaps to the nearer
			// bound. With min 10, max 50: 200 gives 200 - 30 = 170, under 180, so 50 is returned;
			// 300 gives 270, so 10 is returned.
			if (value > max) {
				if ((value - ((max + min) * .5f)) < 180) {
					return max;
				} else {
					return min;
				}
			}

			return value;
		}

		public static int Get4Directional(float rotation) {
			// Repeats the single-step wrap until the angle is within 0..360.
			while (rotation < 0 || rotation > 360) {
				ValueHelper.SecureRotation(ref rotation);
			}

			// Adding 45 centres each 90-degree sector on 0, 90, 180 and 270. For example, 300
			// gives 345 / 90 = 3.83, truncated to 3. For 350, 395 / 90 gives 4, which is folded
			// back to sector 0, so sector 0 covers 315 to 45.
			int selection = (int)(((rotation + 45) / 90));
			return selection >= 4 ? 0 : selection;
		}

		public static int Get8Directional(float rotation) {
			while (rotation < 0 || rotation > 360) {
				ValueHelper.SecureRotation(ref rotation);
			}

			// Eight 45-degree sectors centred on multiples of 45. 340 gives 362.5 / 45 = 8.05, so
			// 8, folded to sector 0.
			int selection = (int)(((rotation + (22.5f)) / 45f));
			return selection >= 8 ? 0 : selection;
		}

		/// <summary>
		/// Maps value onto the range as a fraction without clamping: value 15 in 10..30 gives 5 /
		/// 20 = 0.25, and value 40 gives 1.5. An empty range (max equal to min) returns 0 instead
		/// of dividing by zero.
		/// </summary>
		public static float GetPercent(float value, float minValue, float maxValue) {
			if (minValue != 0) {
				value -= minValue;
				maxValue -= minValue;
				minValue = 0;
			}

			return maxValue == 0 ? 0 : (value / maxValue);
		}

		public static void Limit(ref int value, int min, int max) {
			if (value < min) {
				value = min;
			} else if (value > max) {
				value = max;
			}
		}

		// http://stackoverflow.com/questions/721970/addition-with-overflow-protection
		public static int AdditionOverflowSafe(int value, int value2) {
			// The checked block makes an overflowing sum throw OverflowException, which is caught
			// and replaced by Int32.MaxValue. For example, Int32.MaxValue + 1 returns
			// Int32.MaxValue.
			try {
				checked {
					return value + value2;
				}
			} catch (Exception) {
				return Int32.MaxValue;
			}
		}

		/// <summary>
		/// Same pattern for products: checked multiplication throws on overflow and the catch
		/// returns Int32.MaxValue.
		/// </summary>
		public static int MultiplicationOverflowSafe(int value, int value2) {
			try {
				checked {
					return value * value2;
				}
			} catch (Exception) {
				return Int32.MaxValue;
			}
		}

		/// <summary>
		/// Any selection other than Enable, Disable or Toggle leaves the flag unchanged.
		/// </summary>
		public static void Enable(ref bool value, EnableSelection enable) {
			if (enable == EnableSelection.Enable) {
				value = true;
			} else if (EnableSelection.Disable == enable) {
				value = false;
			} else if (EnableSelection.Toggle == enable) {
				value = !value;
			}
		}

		/// <summary>
		/// Uses the time of the last key as the curve's length; a null curve or a curve with no
		/// keys gives 0.
		/// </summary>
		public static float GetCurveDuration(AnimationCurve curve) {
			if (curve != null && curve.length > 0) {
				return curve[curve.length - 1].time;
			} 

			return 0;
		}

		/// <summary>
		/// Mathf.Round returns the even neighbour for halves, so 2.5 gives 2 and 3.5 gives 4. An
		/// unmatched mode returns the value unrounded.
		/// </summary>
		public static float GetRounded(float value, RoundingDefault rounding) {
			if (RoundingDefault.Ceil == rounding) {
				return Mathf.Ceil(value);
			} else if (RoundingDefault.Floor == rounding) {
				return Mathf.Floor(value);
			} else if (RoundingDefault.Round == rounding) {
				return Mathf.Round(value);
			}

			return value;
		}

		public static float GetRounded(float value, Rounding rounding) {
			if (rounding == Rounding.Default) {
				// Default defers to the game-wide rounding setting by way of the RoundingDefault
				// overload.
				return ValueHelper.GetRounded(value, Maki.GameSettings.defaultRounding);
			} else if (Rounding.Ceil == rounding) {
				return Mathf.Ceil(value);
			} else if (Rounding.Floor == rounding) {
				return Mathf.Floor(value);
			} else if (Rounding.Round == rounding) {
				return Mathf.Round(value);
			}

			return value;
		}

		/// <summary>
		/// Scales position and size independently per axis: (10, 20, 100, 50) with factors 2 and
		/// 0.5 becomes (20, 10, 200, 25).
		/// </summary>
		public static Rect RecalculateRect(Rect rect, float factorX, float factorY) {
			rect.x *= factorX;
			rect.y *= factorY;
			rect.width *= factorX;
			rect.height *= factorY;

			return rect;
		}

		// x = minX, y = minY, z = maxX, w = maxY
		public static Vector4 RecalculateVector4(Vector4 v4, float factorX, float factorY) {
			v4.x *= factorX;
			v4.y *= factorY;

			v4.z *= factorX;
			v4.w *= factorY;

			return v4;
		}

		public static Vector2 RecalculateVector2(Vector2 v2, float factorX, float factorY) {
			v2.x *= factorX;
			v2.y *= factorY;

			return v2;
		}

		// x = minX, y = minY, z = maxX, w = maxY
		public static void RectAddPadding(ref Rect rect, Vector4 padding) {
			// Setting xMin or yMin in Unity keeps the opposite edge fixed, so each edge moves on
			// its own. With (0, 0, 100, 50) and padding (5, 5, 10, 10) the rect spans -5..110 and
			// -5..60.
			rect.xMin -= padding.x;
			rect.xMax += padding.z;
			rect.yMin -= padding.y;
			rect.yMax += padding.w;
		}

		// x = minX, y = minY, z = maxX, w = maxY
		public static void RectRemovePadding(ref Rect rect, Vector4 padding) {
			// Exact inverse of RectAddPadding for the same padding vector; excess padding can give
			// a negative width or height.
			rect.xMin += padding.x;
			rect.xMax -= padding.z;
			rect.yMin += padding.y;
			rect.yMax -= padding.w;
		}

		/// <summary>
		/// Grows rect to the bounding box of both rects. Each edge moves independently and only
		/// outward, so rect never shrinks.
		/// </summary>
		public static void RectCombine(ref Rect rect, Rect other) {
			if (rect.xMin > other.xMin) {
				rect.xMin = other.xMin;
			} 

			if (rect.xMax < other.xMax) {
				rect.xMax = other.xMax;
			}

			if (rect.yMin > other.yMin) {
				rect.yMin = other.yMin;
			}

			if (rect.yMax < other.yMax) {
				rect.yMax = other.yMax;
			}
		}

		/// <summary>
		/// Folds the list by the chosen rule. values must not be null; an empty list yields 0 for
		/// every rule, and First on an empty list falls through to the final return 0.
		/// </summary>
		public static int GetMultiValue(List<int> values, MultiFloatValueUse type) {
			if (type == MultiFloatValueUse.First) {
				if (values.Count > 0) {
					return values[0];
				}
			} else if (MultiFloatValueUse.Lowest == type) {
				bool found = false;
				// Seeded with the largest int so any element replaces it; found separates an empty
				// list from a real result.
				int got = Int32.MaxValue;

				for (int i = 0; i < values.Count; i++) {
					if (values[i] < got) {
						found = true;
						got = values[i];
					}
				}

				return found ? got : 0;
			} else if (MultiFloatValueUse.Highest == type) {
				bool found = false;
				int got = Int32.MinValue;

				for (int i = 0; i < values.Count; i++) {
					if (values[i] > got) {
						found = true;
						got = values[i];
					}
				}

				return found ? got : 0;
			} else if (MultiFloatValueUse.Average == type) {
				int sum = 0;
				int count = 0;

				for (int i = 0; i < values.Count; i++) {
					sum += values[i];
					count++;
				}

				// Integer division truncates, so {1, 2} averages to 1.
				return count > 0 ? (sum / count) : 0;
			} else if (MultiFloatValueUse.Add == type) {
				int result = 0;

				for (int i = 0; i < values.Count; i++) {
					result += values[i];
				}

				return result;
			} else if (MultiFloatValueUse.Sub == type) {
				// Sub takes the first element and subtracts each later one: {10, 3, 2} gives 5.
				bool isFirst = true;
				int result = 0;

				for (int i = 0; i < values.Count; i++) {
					if (isFirst) {
						result = values[i];
						isFirst = false;
					} else {
						result -= values[i];
					}
				}

				return result;
			} else if (MultiFloatValueUse.Multiply == type) {
				bool isFirst = true;
				int result = 0;

				for (int i = 0; i < values.Count; i++) {
					if (isFirst) {
						result = values[i];
						isFirst = false;
					} else {
						result *= values[i];
					}
				}

				return result;
			} else if (MultiFloatValueUse.Divide == type) {
				bool isFirst = true;
				int result = 0;

				// Zero divisors are skipped instead of throwing: {20, 0, 3} gives 20 / 3 = 6.
				for (int i = 0; i < values.Count; i++) {
					if (isFirst) {
						result = values[i];
						isFirst = false;
					} else if (values[i] != 0) {
						result /= values[i];
					}
				}

				return result;
			}

			return 0;
		}

		/// <summary>
		/// Float version of the same rules. Average and Divide keep fractions here, e.g. {9, 0, 2}
		/// with Divide gives 4.5.
		/// </summary>
		public static float GetMultiValue(List<float> values, MultiFloatValueUse type) {
			if (type == MultiFloatValueUse.First) {
				if (values.Count > 0) {
					return values[0];
				}
			} else if (MultiFloatValueUse.Lowest == type) {
				bool found = false;
				// Starting at infinity lets any finite element replace the seed.
				float got = Single.PositiveInfinity;

				for (int i = 0; i < values.Count; i++) {
					if (values[i] < got) {
						found = true;
						got = values[i];
					}
				}

				return found ? got : 0;
			} else if (MultiFloatValueUse.Highest == type) {
				bool found = false;
				float got = Single.NegativeInfinity;

				for (int i = 0; i < values.Count; i++) {
					if (values[i] > got) {
						found = true;
						got = values[i];
					}
				}

				return found ? got : 0;
			} else if (MultiFloatValueUse.Average == type) {
				float sum = 0;
				int count = 0;

				for (int i = 0; i < values.Count; i++) {
					sum += values[i];
					count++;
				}

				return count > 0 ? (sum / count) : 0;
			} else if (MultiFloatValueUse.Add == type) {
				float result = 0;

				for (int i = 0; i < values.Count; i++) {
					result += values[i];
				}

				return result;
			} else if (MultiFloatValueUse.Sub == type) {
				bool isFirst = true;
				float result = 0;

				for (int i = 0; i < values.Count; i++) {
					if (isFirst) {
						result = values[i];
						isFirst = false;
					} else {
						result -= values[i];
					}
				}

				return result;
			} else if (MultiFloatValueUse.Multiply == type) {
				bool isFirst = true;
				float result = 0;

				for (int i = 0; i < values.Count; i++) {
					if (isFirst) {
						result = values[i];
						isFirst = false;
					} else {
						result *= values[i];
					}
				}

				return result;
			} else if (MultiFloatValueUse.Divide == type) {
				bool isFirst = true;
				float result = 0;

				for (int i = 0; i < values.Count; i++) {
					if (isFirst) {
						result = values[i];
						isFirst = false;
					} else if (values[i] != 0) {
						result /= values[i];
					}
				}

				return result;
			}

			return 0;
		}

		/// <summary>
		/// An op other than Add, Sub or Set leaves result unchanged.
		/// </summary>
		public static void UseSimpleOperator(ref int result, int value, SimpleOperator op) {
			if (op == SimpleOperator.Add) {
				result += value;
			} else if (SimpleOperator.Sub == op) {
				result -= value;
			} else if (SimpleOperator.Set == op) {
				result = value;
			}
		}

		public static void UseSimpleOperator(ref float result, float value, SimpleOperator op) {
			if (op == SimpleOperator.Add) {
				result += value;
			} else if (SimpleOperator.Sub == op) {
				result -= value;
			} else if (SimpleOperator.Set == op) {
				result = value;
			}
		}

		/// <summary>
		/// Exactly one clause can match, selected by check. checkFor is the only operand for single
		/// comparisons; the Range checks use it as the lower bound and checkFor2 as the upper, so
		/// with lower above upper a range never matches. The Approximately checks convert the ints
		/// to float first.
		/// </summary>
		public static bool CheckValue(int value, int checkFor, int checkFor2, ValueCheckType check) {
			return (ValueCheckType.IsEqual == check && value == checkFor)   ||
			   (ValueCheckType.IsLess == check && value < checkFor)		 ||
			   (ValueCheckType.IsLessEqual == check && value <= checkFor)  ||
			   (ValueCheckType.IsGreater == check && value > checkFor)	 ||
			   (ValueCheckType.IsGreaterEqual == check && value >= checkFor)	||
			   (ValueCheckType.NotEqual == check && value != checkFor)		 ||
			   (ValueCheckType.RangeInclusive == check && value >= checkFor && value <= checkFor2) ||
			   (ValueCheckType.RangeExclusive == check && value > checkFor && value < checkFor2) ||
			   (ValueCheckType.RangeInclusiveLower == check && value >= checkFor && value < checkFor2) ||
			   (ValueCheckType.RangeInclusiveUpper == check && value > checkFor && value <= checkFor2) ||
			   (ValueCheckType.Approximately == check && Mathf.Approximately(value, checkFor))				||
			   (ValueCheckType.NotApproximately == check && !Mathf.Approximately(value, checkFor));
		}

		/// <summary>
		/// Same table for floats. Approximately allows for rounding noise, while IsEqual requires
		/// exact equality.
		/// </summary>
		public static bool CheckValue(float value, float checkFor, float checkFor2, ValueCheckType check) {
			return (ValueCheckType.IsEqual == check && value == checkFor)   ||
				(ValueCheckType.IsLess == check && value < checkFor)		 ||
				(ValueCheckType.IsLessEqual == check && value <= checkFor)  ||
				(ValueCheckType.IsGreater == check && value > checkFor)	 ||
				(ValueCheckType.IsGreaterEqual == check && value >= checkFor)	||
				(ValueCheckType.NotEqual == check && value != checkFor)		 ||
				(ValueCheckType.RangeInclusive == check && value >= checkFor && value <= checkFor2) ||
				(ValueCheckType.RangeExclusive == check && value > checkFor && value < checkFor2) ||
				(ValueCheckType.RangeInclusiveLower == check && value >= checkFor && value < checkFor2) ||
				(ValueCheckType.RangeInclusiveUpper == check && value > checkFor && value <= checkFor2) ||
				(ValueCheckType.Approximately == check && Mathf.Approximately(value, checkFor))				||
				(ValueCheckType.NotApproximately == check && !Mathf.Approximately(value, checkFor));
		}

		/// <summary>
		/// Extension on string. IsEqual uses ordinal == and accepts nulls, but a null value or
		/// checkFor makes the StartsWith, EndsWith and Contains branches throw.
		/// </summary>
		public static bool CheckValue(this string value, string checkFor, StringValueCheck check) {
			return (StringValueCheck.IsEqual == check && value == checkFor)   ||
				(StringValueCheck.StartsWith == check && value.StartsWith(checkFor)) ||
				(StringValueCheck.EndsWith == check && value.EndsWith(checkFor)) ||
				(StringValueCheck.Contains == check && value.Contains(checkFor));
		}

		/// <summary>
		/// DateTime comparison uses tick counts only and ignores Kind, so a local and a UTC time
		/// with the same ticks compare equal.
		/// </summary>
		public static bool CheckDateTime(DateTime value, DateTime checkFor, DateTime checkFor2, DateTimeCheck check) {
			return (DateTimeCheck.IsEqual == check && value == checkFor)   ||
				(DateTimeCheck.IsLess == check && value < checkFor)		 ||
				(DateTimeCheck.IsLessEqual == check && value <= checkFor)  ||
				(DateTimeCheck.IsGreater == check && value > checkFor)	 ||
				(DateTimeCheck.IsGreaterEqual == check && value >= checkFor)	||
				(DateTimeCheck.NotEqual == check && value != checkFor)		 ||
				(DateTimeCheck.RangeInclusive == check && value >= checkFor && value <= checkFor2) ||
				(DateTimeCheck.RangeExclusive == check && value > checkFor && value < checkFor2);
		}

		public static DateTime ChangeDateTime(DateTime date, float offset, DateTimeOperator op, DateTimePartType type) {
			// Negating once here lets every Add branch below serve Sub as well. Set is left
			// unnegated, since each Set branch adds the target minus the current part.
			if (DateTimeOperator.Sub == op) {
				offset = -offset;
			}

			if (type == DateTimePartType.Tick) {
				if (DateTimeOperator.Set == op) {
					return date.AddTicks((long)offset - date.Ticks);
				} else {
					return date.AddTicks((long)offset);
				}
			} else if (DateTimePartType.Millisecond == type) {
				if (DateTimeOperator.Set == op) {
					return date.AddMilliseconds(offset - date.Millisecond);
				} else {
					return date.AddMilliseconds(offset);
				}
			} else if (DateTimePartType.Second == type) {
				if (DateTimeOperator.Set == op) {
					return date.AddSeconds(offset - date.Second);
				} else {
					return date.AddSeconds(offset);
				}
			} else if (DateTimePartType.Minute == type) {
				if (DateTimeOperator.Set == op) {
					return date.AddMinutes(offset - date.Minute);
				} else {
					return date.AddMinutes(offset);
				}
			} else if (DateTimePartType.Hour == type) {
				// For example, setting Hour to 5 on 14:30 adds 5 - 14 = -9 hours, giving 05:30
				// with the smaller parts unchanged.
				if (DateTimeOperator.Set == op) {
					return date.AddHours(offset - date.Hour);
				} else {
					return date.AddHours(offset);
				}
			} else if (DateTimePartType.Day == type) {
				if (DateTimeOperator.Set == op) {
					return date.AddDays(offset - date.Day);
				} else {
					return date.AddDays(offset);
				}
			} else if (DateTimePartType.Month == type) {
				// Month and Year offsets are truncated to int. AddMonths clamps the day, so
				// setting month 2 on 31 January lands on the last day of February.
				if (DateTimeOperator.Set == op) {
					return date.AddMonths((int)offset - date.Month);
				} else {
					return date.AddMonths((int)offset);
				}
			} else if (DateTimePartType.Year == type) {
				if (DateTimeOperator.Set == op) {
					return date.AddYears((int)offset - date.Year);
				} else {
					return date.AddYears((int)offset);
				}
			}

			// An unmatched part type returns the date unchanged.
			return date;
		}

		/// <summary>
		/// Returns the calendar component, not a total, and 0 for an unmatched type. Ticks are
		/// converted from long to float.
		/// </summary>
		public static float GetDateTimePart(DateTime date, DateTimePartType type) {
			if (type == DateTimePartType.Tick) {
				return date.Ticks;
			} else if (DateTimePartType.Millisecond == type) {
				return date.Millisecond;
			} else if (DateTimePartType.Second == type) {
				return date.Second;
			} else if (DateTimePartType.Minute == type) {
				return date.Minute;
			} else if (DateTimePartType.Hour == type) {
				return date.Hour;
			} else if (DateTimePartType.Day == type) {
				return date.Day;
			} else if (DateTimePartType.Month == type) {
				return date.Month;
			} else if (DateTimePartType.Year == type) {
				return date.Year;
			}

			return 0;
		}

		/// <summary>
		/// Component parts differ from totals: for 90 minutes, Minutes is 30 and Hours is 1, while
		/// TotalMinutes is 90.
		/// </summary>
		public static float GetTimeSpanPart(TimeSpan timeSpan, TimeSpanPartType type) {
			if (type == TimeSpanPartType.Tick) {
				return timeSpan.Ticks;
			} else if (TimeSpanPartType.Millisecond == type) {
				return timeSpan.Milliseconds;
			} else if (TimeSpanPartType.Second == type) {
				return timeSpan.Seconds;
			} else if (TimeSpanPartType.Minute == type) {
				return timeSpan.Minutes;
			} else if (TimeSpanPartType.Hour == type) {
				return timeSpan.Hours;
			} else if (TimeSpanPartType.Day == type) {
				return timeSpan.Days;
			} else if (TimeSpanPartType.TotalMilliseconds == type) {
				return (float)timeSpan.TotalMilliseconds;
			} else if (TimeSpanPartType.TotalSeconds == type) {
				return (float)timeSpan.TotalSeconds;
			} else if (TimeSpanPartType.TotalMinutes == type) {
				return (float)timeSpan.TotalMinutes;
			} else if (TimeSpanPartType.TotalHours == type) {
				return (float)timeSpan.TotalHours;
			} else if (TimeSpanPartType.TotalDays == type) {
				return (float)timeSpan.TotalDays;
			}
			
			return 0;
		}

		/// <summary>
		/// Compares all four channels, alpha included, for exact float equality, so 0.5 and
		/// 0.5000001 count as different.
		/// </summary>
		public static bool SameColor(Color color, Color color2) {
			return color.r == color2.r && color.g == color2.g && color.b == color2.b && color.a == color2.a;
		}
	}
}
