using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// List, Array Helper Functions
    /// </summary>
    public static class ArrayHelper
    {
        /// <summary>
        /// List 'null' error 방지용.  Null이면 생성, 아니면 비우기.
        /// </summary>
        public static void GetBlank<T>(ref List<T> list)
        {
            // A null list is replaced with a new one through the ref, so callers must pass a field
            // or local they want reassigned; a non-null list keeps its identity and capacity.
            if (list == null)
            {
                list = new List<T>();
            }
            else if (list.Count > 0)
            {
                // Clearing instead of reallocating keeps other holders of this same list instance
                // seeing the emptied contents.
                list.Clear();
            }
        }

        /// <summary>
        /// Dictionary 'null' error 방지용.  Null이면 생성, 아니면 비우기.
        /// </summary>
        public static void GetBlank<T, V>(ref Dictionary<T, V> list)
        {
            if (list == null)
            {
                // Same rule as the list overload: null gets a fresh dictionary, an existing one is
                // emptied in place.
                list = new Dictionary<T, V>();
            }
            else if (list.Count > 0)
            {
                list.Clear();
            }
        }

        /// <summary>
        /// Removes all instances of null.
        /// Note: returns the same list used for input.
        /// </summary>
        /// <param name="list">A list of type T.</param>
        /// <returns>The list with all null removed.</returns>
        public static List<T> RemoveAllNull<T>(this List<T> list)
        {
            // A null list is returned as null, not as a new empty list.
            if (list != null && list.Count > 0)
            {
                // Walking backwards keeps the indices of unvisited items stable while RemoveAt
                // shifts later items down.
                for (int i = list.Count - 1; i >= 0; --i)
                {
                    // For value types this test is never true, so the list comes back unchanged.
                    if (list[i] == null)
                    {
                        list.RemoveAt(i);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Copies source to a new array of length size.
        /// </summary>
        public static T[] Copy<T>(int size, T[] source)
        {
            // Elements past the copied range keep the default of T (null for reference types, zero
            // for numbers).
            T[] array = Array.CreateInstance(typeof(T), size) as T[];
            // Taking the smaller length allows both growing and shrinking; size 5 from a 3-item
            // source copies 3, size 2 copies 2.
            Array.Copy(source, array, Mathf.Min(size, source.Length));
            return array;
        }

        /// <summary>
        /// Copies source to a new array of length size.
        /// If size is larger than source, len(source) to (size-1) will be set to value.
        /// </summary>
        public static T[] Copy<T>(int size, T[] source, T value)
        {
            // Filling first with value means only slots beyond the copied range keep it; size 5
            // from a 3-item source leaves slots 3 and 4 as value.
            T[] array = CreateArray<T>(size, value);
            Array.Copy(source, array, Mathf.Min(size, source.Length));
            return array;
        }

        /// <summary>
        /// Checks to see if an array contains certain value.
        /// </summary>
        public static bool Contains<T>(T[] array, T value)
        {
            // Builds a full list copy on every call, so the cost is proportional to the array
            // length each time.
            return new List<T>(array).Contains(value);
        }

        /// <summary>
        /// Suffles the items of a list so that they are in a random order.
        /// </summary>
        public static void Shuffle<T>(ref List<T> list)
        {
            // Fisher-Yates: each step swaps position i with a random slot in 0..i, so every
            // ordering is equally likely given a uniform generator.
            for (int i = list.Count - 1; i > 0; --i)
            {
                // Random.Range with int arguments excludes the upper bound, hence i + 1 so that
                // index can equal i and an item may stay put.
                int index = UnityEngine.Random.Range(0, i + 1);
                var value = list[index];
                list[index] = list[i];
                list[i] = value;
            }
        }

        /// <summary>
        /// Creates an array with the specified type.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="size">Number of elements.</param>
        /// <returns>An array filled with value.</returns>
        public static T[] CreateArray<T>(int size, T value)
        {
            // A size of zero returns an empty array; a negative size throws from
            // Array.CreateInstance.
            T[] array = Array.CreateInstance(typeof(T), size) as T[];
            for (int i = 0; i < array.Length; ++i)
            {
                // Every slot holds the same value; for a reference type all slots share one
                // instance.
                array[i] = value;
            }
            return array;
        }
        /// <summary>
        /// Creates an array with the specified type.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="size">Number of elements.</param>
        /// <returns>An array filled with new of type T.</returns>
        public static T[] CreateArray<T>(int size)
        {
            T[] array = Array.CreateInstance(typeof(T), size) as T[];
            for (int i = 0; i < array.Length; ++i)
            {
                // Each slot gets its own separately created instance, unlike the overload that
                // takes a value.
                array[i] = (T)ReflectionTypeHandler.Instance.CreateInstance(typeof(T));
            }
            return array;
        }

        /// <summary>
        /// Creates an array with the specified type.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="size">Number of elements.</param>
        /// <returns>An array filled with new of type T.</returns>
        public static T[] CreateArray<T>(int size, System.Type[] constTypes, object[] constValues)
        {
            T[] array = Array.CreateInstance(typeof(T), size) as T[];
            for (int i = 0; i < array.Length; ++i)
            {
                array[i] = (T)ReflectionTypeHandler.Instance.CreateInstance(typeof(T), constTypes, constValues);
            }
            return array;
        }

        /// <summary>
        /// Creates an array from elementType, but casts it to arrayType.
        /// </summary>
        public static object[] CreateArray(int size, Type elementType, Type arrayType)
        {
            // Convert.ChangeType requires the array to already be assignable to arrayType, and the
            // as-cast yields null for arrays of value types, which then fails on array.Length.
            object[] array = Convert.ChangeType(Array.CreateInstance(elementType, size), arrayType) as object[];
            for (int i = 0; i < array.Length; ++i)
            {
                array[i] = ReflectionTypeHandler.Instance.CreateInstance(elementType);
            }
            return array;
        }

        /// <summary>
        /// Creates an array from elementType, but casts it to arrayType.
        /// </summary>
        public static object[] CreateArray(int size, Type elementType, Type arrayType, System.Type[] constTypes, object[] constValues)
        {
            // Same conversion rule as the overload above; constTypes and constValues are handed
            // through unchanged for each element.
            object[] array = Convert.ChangeType(Array.CreateInstance(elementType, size), arrayType) as object[];
            for (int i = 0; i < array.Length; ++i)
            {
                array[i] = ReflectionTypeHandler.Instance.CreateInstance(elementType, constTypes, constValues);
            }
            return array;
        }

        /// <summary>
        /// Adds the value to the array.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="array">The array to add to.</param>
        /// <param name="value">The value to add to the array.</param>
        public static void Add<T>(ref T[] array, T value)
        {
            // Every array edit below copies into a list and back, so the ref parameter always ends
            // up pointing at a new array.
            var list = new List<T>(array);
            list.Add(value);
            array = list.ToArray();
        }

        /// <summary>
        /// Removes the value from the array.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="array">The array to remove from.</param>
        /// <param name="value">The value to remove from the array.</param>
        public static void Remove<T>(ref T[] array, T value)
        {
            var list = new List<T>(array);
            // Only the first matching element is removed; if value is absent the array is rebuilt
            // with the same contents.
            list.Remove(value);
            array = list.ToArray();
        }

        /// <summary>
        /// Removes the value at the specified index.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="array">The array to remove from.</param>
        /// <param name="index">The index of the element to remove.</param>
        public static void RemoveAt<T>(ref T[] array, int index)
        {
            var list = new List<T>(array);
            // index must be in 0..Length-1, otherwise List.RemoveAt throws.
            list.RemoveAt(index);
            array = list.ToArray();
        }

        /// <summary>
        /// Inserts a value at the specified array index.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="array">The array to add to.</param>
        /// <param name="index">The index to insert (must be in bounds).</param>
        /// <param name="value">The value to add to the array.</param>
        public static void Insert<T>(ref T[] array, int index, T value)
        {
            var list = new List<T>(array);
            // index may equal Length, which appends at the end.
            list.Insert(index, value);
            array = list.ToArray();
        }

        /// <summary>
        /// Move a value into a new array index. 
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="array">The array.</param>
        /// <param name="value">The value to change.</param>
        /// <param name="index">The new index of the value in the array.</param>
        public static void Change<T>(ref T[] array, T value, int index)
        {
            var list = new List<T>(array);
            // Removing first shifts later items down, so index refers to positions after removal;
            // a value not in the array is simply inserted, growing the array by one.
            list.Remove(value);
            list.Insert(index, value);
            array = list.ToArray();
        }

        /// <summary>
        /// Removes all items after the index position.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="array">The array.</param>
        /// <param name="index">The index of the last element to remain.</param>
        public static void RemoveAfter<T>(ref T[] array, int index)
        {
            var list = new List<T>(array);
            // Keeps elements 0..index; index 2 on a 5-item array keeps 3 items. index of Length-1
            // removes nothing, and index -1 empties the array.
            list.RemoveRange(index + 1, list.Count - (index + 1));
            array = list.ToArray();
        }

        /// <summary>
        /// Moves item in array at index up one position.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="array">The array.</param>
        /// <param name="index">The index of element to swap.</param>
        public static void MoveUp<T>(ref T[] array, int index)
        {
            // Index 0 has no slot above it and throws; callers must check bounds.
            Swap(ref array, index, index - 1);
        }

        /// <summary>
        /// Moves item in array at index down one position.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="array">The array.</param>
        /// <param name="index">The index of element to swap.</param>
        public static void MoveDown<T>(ref T[] array, int index)
        {
            // The last index has no slot below it and throws.
            Swap(ref array, index, index + 1);
        }

        /// <summary>
        /// Swaps to elements of an array.
        /// </summary>
        /// <typeparam name="T">Array type.</typeparam>
        /// <param name="array">The array.</param>
        /// <param name="index">The index of element to swap.</param>
        /// <param name="index2">The index of element to swap with.</param>
        public static void Swap<T>(ref T[] array, int index, int index2)
        {
            // Swaps in place; the ref is never reassigned here, so other references to the array
            // see the change.
            T temp = array[index];
            array[index] = array[index2];
            array[index2] = temp;
        }

        /// <summary>
        /// Converts a Vector2 to an array of floats.
        /// </summary>
        /// <param name="vector">The vector to convert.</param>
        /// <returns>A float[] of 2 floats.</returns>
        public static float[] ToArray(Vector2 vector)
        {
            return new float[] { vector.x, vector.y };
        }

        /// <summary>
        /// Converts an array of Vector2 to an array of floats.
        /// </summary>
        /// <param name="vector">The vectors to convert.</param>
        /// <returns>A float[] of multiples of 2.</returns>
        public static float[] ToArray(Vector2[] vector)
        {
            // Layout is interleaved x,y pairs: two vectors give {x0, y0, x1, y1}.
            float[] array = new float[(vector.Length * 2)];
            for (int i = 0; i < vector.Length; ++i)
            {
                array[i * 2] = vector[i].x;
                array[i * 2 + 1] = vector[i].y;
            }
            return array;
        }

        /// <summary>
        /// Converts an array of floats to a Vector2.
        /// Returns Vector2.zero if the array has less than 2 elements.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>A Vector2.</returns>
        public static Vector2 GetVector2(float[] array)
        {
            // A short array yields a zero vector rather than an exception; extra elements are
            // ignored.
            if (array.Length >= 2)
            {
                return new Vector2(array[0], array[1]);
            }
            else
            {
                return Vector2.zero;
            }
        }

        /// <summary>
        /// Converts a multiple of 2 array of floats to an array of Vector2s.
        /// Does not check bounds so make sure that the array passed in has length is multiple of 2.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>An array of Vector2.</returns>
        public static Vector2[] GetVector2Array(float[] array)
        {
            // Integer division drops a trailing odd element, so a 5-float array yields 2 vectors
            // and the fifth float is ignored.
            Vector2[] vector = new Vector2[array.Length / 2];
            for (int i = 0; i < vector.Length; ++i)
            {
                // Vector2 is a struct, so assigning fields through the array element writes into
                // the array itself.
                vector[i].x = array[i * 2];
                vector[i].y = array[i * 2 + 1];
            }
            return vector;
        }

        /// <summary>
        /// Converts a Vector3 to an array of floats.
        /// </summary>
        /// <param name="vector">The vector to convert.</param>
        /// <returns>A float[] of 3 floats.</returns>
        public static float[] ToArray(Vector3 vector)
        {
            return new float[] { vector.x, vector.y, vector.z };
        }

        /// <summary>
        /// Converts an array of Vector3 to an array of floats.
        /// </summary>
        /// <param name="vector">The vectors to convert.</param>
        /// <returns>A float[] of multiples of 3.</returns>
        public static float[] ToArray(Vector3[] vector)
        {
            // Layout is interleaved x,y,z triples, 3 floats per vector.
            float[] array = new float[(vector.Length * 3)];
            for (int i = 0; i < vector.Length; ++i)
            {
                array[i * 3] = vector[i].x;
                array[i * 3 + 1] = vector[i].y;
                array[i * 3 + 2] = vector[i].z;
            }
            return array;
        }

        /// <summary>
        /// Converts a float[] to a Vector3.
        /// Returns Vector3.zero if the array has less than 3 elements.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>A Vector3.</returns>
        public static Vector3 GetVector3(float[] array)
        {
            if (array.Length >= 3)
            {
                return new Vector3(array[0], array[1], array[2]);
            }
            else
            {
                return Vector3.zero;
            }
        }


        /// <summary>
        /// Converts a float[] to an array of Vector3.
        /// Does not check bounds so make sure that the array passed in has length is multiple of 3.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>An array of Vector3.</returns>
        public static Vector3[] GetVector3Array(float[] array)
        {
            // Leftover floats beyond a multiple of 3 are dropped; 7 floats yield 2 vectors.
            Vector3[] vector = new Vector3[array.Length / 3];
            for (int i = 0; i < vector.Length; ++i)
            {
                vector[i].x = array[i * 3];
                vector[i].y = array[i * 3 + 1];
                vector[i].z = array[i * 3 + 2];
            }
            return vector;
        }

        /// <summary>
        /// Converts a Vector4 to an array of floats.
        /// </summary>
        /// <param name="vector">The vector to convert.</param>
        /// <returns>A float[] of 4 floats.</returns>
        public static float[] ToArray(Vector4 vector)
        {
            return new float[] { vector.x, vector.y, vector.z, vector.w };
        }

        /// <summary>
        /// Converts an array of Vector4s to an array of floats.
        /// </summary>
        /// <param name="vector">The vectors to convert.</param>
        /// <returns>A float[] of multiples of 4.</returns>
        public static float[] ToArray(Vector4[] vector)
        {
            // Layout is x,y,z,w per vector, 4 floats each.
            float[] array = new float[(vector.Length * 4)];
            for (int i = 0; i < vector.Length; ++i)
            {
                array[i * 4] = vector[i].x;
                array[i * 4 + 1] = vector[i].y;
                array[i * 4 + 2] = vector[i].z;
                array[i * 4 + 3] = vector[i].w;
            }
            return array;
        }

        /// <summary>
        /// Converts a float[] to a Vector4.
        /// Returns Vector4.zero if the array has less than 4 elements.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>A Vector4.</returns>
        public static Vector4 GetVector4(float[] array)
        {
            if (array.Length >= 4)
            {
                return new Vector4(array[0], array[1], array[2], array[3]);
            }
            else
            {
                return Vector4.zero;
            }
        }

        /// <summary>
        /// Converts a float[] to an array of Vector4s.
        /// Does not check bounds so make sure that the array passed in has length is multiple of 4.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>An array of Vector4s.</returns>
        public static Vector4[] GetVector4Array(float[] array)
        {
            // Leftover floats beyond a multiple of 4 are dropped.
            Vector4[] vector = new Vector4[array.Length / 4];
            for (int i = 0; i < vector.Length; ++i)
            {
                vector[i].x = array[i * 4];
                vector[i].y = array[i * 4 + 1];
                vector[i].z = array[i * 4 + 2];
                vector[i].w = array[i * 4 + 3];
            }
            return vector;
        }

        /// <summary>
        /// Converts a Rect to an array of floats.
        /// </summary>
        /// <param name="rect">The rect to convert.</param>
        /// <returns>A float[] of 4 floats.</returns>
        public static float[] ToArray(Rect rect)
        {
            // Order is x, y, width, height, which matches the Rect constructor used by GetRect.
            return new float[] { rect.x, rect.y, rect.width, rect.height };
        }

        /// <summary>
        /// Converts an array of Rect to an array of floats.
        /// </summary>
        /// <param name="rect">The rects to convert.</param>
        /// <returns>A float[] of multiples of 4.</returns>
        public static float[] ToArray(Rect[] rect)
        {
            float[] array = new float[(rect.Length * 4)];
            for (int i = 0; i < rect.Length; ++i)
            {
                array[i * 4] = rect[i].x;
                array[i * 4 + 1] = rect[i].y;
                array[i * 4 + 2] = rect[i].width;
                array[i * 4 + 3] = rect[i].height;
            }
            return array;
        }

        /// <summary>
        /// Converts a float[] to a Rect.
        /// Returns an empty Rect if the array has less than 4 elements.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>A Rect.</returns>
        public static Rect GetRect(float[] array)
        {
            // A short array yields a zero-sized rect at the origin.
            if (array.Length >= 4)
            {
                return new Rect(array[0], array[1], array[2], array[3]);
            }
            else
            {
                return new Rect(0f, 0f, 0f, 0f);
            }
        }

        /// <summary>
        /// Converts a float[] to an array of Rects.
        /// Does not check bounds so make sure that the array passed in has length is multiple of 4.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>An array of Rects.</returns>
        public static Rect[] GetRectArray(float[] array)
        {
            // Leftover floats beyond a multiple of 4 are dropped.
            Rect[] rect = new Rect[array.Length / 4];
            for (int i = 0; i < rect.Length; ++i)
            {
                rect[i] = new Rect(array[i * 4], array[i * 4 + 1], array[i * 4 + 2], array[i * 4 + 3]);
            }
            return rect;
        }

        /// <summary>
        /// Converts a Color to an array of floats.
        /// </summary>
        /// <param name="color">The color to convert.</param>
        /// <returns>A float[] of 4 floats.</returns>
        public static float[] ToArray(Color color)
        {
            // Order is r, g, b, a, matching the Color constructor used by GetColor.
            return new float[] { color.r, color.g, color.b, color.a };
        }

        /// <summary>
        /// Converts an array of Color to an array of floats.
        /// </summary>
        /// <param name="color">The colors to convert.</param>
        /// <returns>A float[] of multiples of 4.</returns>
        public static float[] ToArray(Color[] color)
        {
            float[] array = new float[(color.Length * 4)];
            for (int i = 0; i < color.Length; ++i)
            {
                array[i * 4] = color[i].r;
                array[i * 4 + 1] = color[i].g;
                array[i * 4 + 2] = color[i].b;
                array[i * 4 + 3] = color[i].a;
            }
            return array;
        }

        /// <summary>
        /// Converts a float[] to a Color.
        /// Returns a transparent black Color if the array has less than 4 elements.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>A Color.</returns>
        public static Color GetColor(float[] array)
        {
            // A short array yields fully transparent black, not the opaque default.
            if (array.Length >= 4)
            {
                return new Color(array[0], array[1], array[2], array[3]);
            }
            else
            {
                return new Color(0f, 0f, 0f, 0f);
            }
        }

        /// <summary>
        /// Converts a float[] to an array of Colors.
        /// Does not check bounds so make sure that the array passed in has length is multiple of 4.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>An array of Colors.</returns>
        public static Color[] GetColorArray(float[] array)
        {
            // Leftover floats beyond a multiple of 4 are dropped.
            Color[] color = new Color[array.Length / 4];
            for (int i = 0; i < color.Length; ++i)
            {
                color[i] = new Color(array[i * 4], array[i * 4 + 1], array[i * 4 + 2], array[i * 4 + 3]);
            }
            return color;
        }

        /// <summary>
        /// Converts an AnimationCurve to an array of floats.
        /// </summary>
        /// <param name="curve">The curve to convert.</param>
        /// <returns>A float[] of multiples of 4.</returns>
        public static float[] ToArray(AnimationCurve curve)
        {
            // Only time, value, and the in and out tangents are stored; any other keyframe data is
            // not kept.
            float[] array = new float[curve.length * 4];
            for (int i = 0; i < curve.length; ++i)
            {
                array[i * 4] = curve[i].time;
                array[i * 4 + 1] = curve[i].value;
                array[i * 4 + 2] = curve[i].inTangent;
                array[i * 4 + 3] = curve[i].outTangent;
            }
            return array;
        }

        /// <summary>
        /// Converts a float[] to an array of Keyframes.
        /// Does not check bounds so make sure that the array passed in has length is multiple of 4.
        /// </summary>
        /// <param name="array">The array to convert.</param>
        /// <returns>An AnimationCurve from the keyframes.</returns>
        public static AnimationCurve GetAnimationCurve(float[] array)
        {
            Keyframe[] keyframe = new Keyframe[array.Length / 4];
            for (int i = 0; i < keyframe.Length; ++i)
            {
                // The argument order time, value, inTangent, outTangent mirrors the layout written
                // by ToArray(AnimationCurve).
                keyframe[i] = new Keyframe(array[i * 4], array[i * 4 + 1], array[i * 4 + 2], array[i * 4 + 3]);
            }
            return new AnimationCurve(keyframe);
        }
    }
}
