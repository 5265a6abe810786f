using System;
using UnityEngine;
using VeldaRia.Makinom.Components;
using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Notifies about a changed bool variable.
	/// </summary>
	public delegate void BoolVariableChanged(string key, bool value);


	/// <summary>
	/// Notifies about a changed bool variable list.
	/// </summary>
	public delegate void BoolVariableListChanged(string key, int index, bool value, bool insert);


	/// <summary>
	/// Notifies about a changed int variable.
	/// </summary>
	public delegate void IntVariableChanged(string key, int value);


	/// <summary>
	/// Notifies about a changed int variable list.
	/// </summary>
	public delegate void IntVariableListChanged(string key, int index, int value, bool insert);


	/// <summary>
	/// Notifies about a changed float variable.
	/// </summary>
	public delegate void FloatVariableChanged(string key, float value);


	/// <summary>
	/// Notifies about a changed float variable list.
	/// </summary>
	public delegate void FloatVariableListChanged(string key, int index, float value, bool insert);


	/// <summary>
	/// Notifies about a changed string variable.
	/// </summary>
	public delegate void StringVariableChanged(string key, string value);


	/// <summary>
	/// Notifies about a changed string variable list.
	/// </summary>
	public delegate void StringVariableListChanged(string key, int index, string value, bool insert);


	/// <summary>
	/// Notifies about a changed Vector3 variable.
	/// </summary>
	public delegate void Vector3VariableChanged(string key, Vector3 value);


	/// <summary>
	/// Notifies about a changed Vector3 variable list.
	/// </summary>
	public delegate void Vector3VariableListChanged(string key, int index, Vector3 value, bool insert);




	/// <summary>
	/// Content sorting.
	/// </summary>
	public enum ContentSorting
	{
		/// <summary>
		/// No sorting.
		/// </summary>
		None = 0,

		/// <summary>
		/// Sort by name.
		/// </summary>
		Name = 1,

		/// <summary>
		/// Sort by id.
		/// </summary>
		ID = 2,

		/// <summary>
		/// Sort by type.
		/// </summary>
		Type = 3,

		/// <summary>
		/// Sort by type then name.
		/// </summary>
		TypeName = 4,

		/// <summary>
		/// Sort by type then id.
		/// </summary>
		TypeID = 5
	}




	/// <summary>
	/// Types of float math.
	/// </summary>
	public enum FloatMathType
	{
		/// <summary>
		/// No float math.
		/// </summary>
		None = 0,


		// --------------------------------------------------
		// Original Makinom math functions
		// --------------------------------------------------
		/// <summary>
		/// Absolute value.
		/// </summary>
		Abs = 1,

		/// <summary>
		/// Arc-cosine.
		/// </summary>
		Acos = 2,

		/// <summary>
		/// Arc-sine.
		/// </summary>
		Asin = 3,

		/// <summary>
		/// Arc-tangent.
		/// </summary>
		Atan = 4,

		/// <summary>
		/// Round up.
		/// </summary>
		Ceil = 5,

		/// <summary>
		/// Clamp between 0.0f and 1.0f.
		/// </summary>
		Clamp01 = 6,

		/// <summary>
		/// Closes power of 2.
		/// </summary>
		ClosestPowerOf2 = 7,

		/// <summary>
		/// Cos.
		/// </summary>
		Cos = 8,

		/// <summary>
		/// Exponent.
		/// </summary>
		Exp = 9,

		/// <summary>
		/// Round down.
		/// </summary>
		Floor = 10,

		/// <summary>
		/// Gamma to linear space.
		/// </summary>
		GammaToLinearSpace = 11,

		/// <summary>
		/// Linear to gamma space.
		/// </summary>
		LinearToGammaSpace = 12,

		/// <summary>
		/// Logarithm 10.
		/// </summary>
		Log10 = 13,

		/// <summary>
		/// Negate.
		/// </summary>
		Negate = 14,

		/// <summary>
		/// Next power of 2.
		/// </summary>
		NextPowerOf2 = 15,

		/// <summary>
		/// Round.
		/// </summary>
		Round = 16,

		/// <summary>
		/// Sign.
		/// </summary>
		Sign = 17,

		/// <summary>
		/// Sin.
		/// </summary>
		Sin = 18,

		/// <summary>
		/// Sqrt.
		/// </summary>
		Sqrt = 19,

		/// <summary>
		/// Sum.
		/// </summary>
		Sum = 20,

		/// <summary>
		/// Tan.
		/// </summary>
		Tan = 21,

		/// <summary>
		/// Modifies the value by minus 1.
		/// </summary>
		MinusOne = 22,

		/// <summary>
		/// Modifies the value by plus 1.
		/// </summary>
		PlusOne = 23,

		/// <summary>
		/// Modifies the value by plus 1. If the value is 360, its set to 0.
		/// </summary>
		Direction360 = 24,

		/// <summary>
		/// Modifies the value by plus 1. If the value is 3, its set to 0.
		/// </summary>
		Direction4 = 25,

		/// <summary>
		/// Modifies the value by plus 1. If the value is 7, its set to 0.
		/// </summary>
		Direction8 = 26
	}




	/// <summary>
	/// Audio channel type used when playing a Makinom GUI sound.
	/// </summary>
	public enum GUIBoxAudioType
	{
		/// <summary>
		/// No audio.
		/// </summary>
		None = 0,

		/// <summary>
		/// Cursor sound.
		/// </summary>
		Cursor = 1,

		/// <summary>
		/// Accept sound.
		/// </summary>
		Accept = 2,

		/// <summary>
		/// Cancel sound.
		/// </summary>
		Cancel = 3,

		/// <summary>
		/// Fail sound.
		/// </summary>
		Fail = 4,

		/// <summary>
		/// Value input sound.
		/// </summary>
		ValueInput = 5
	}




	/// <summary>
	/// Control interface used for CustomInputOption for the value bar input control.
	/// </summary>
	public interface IHUDValueBar
	{
		/// <summary>
		/// Updates the content using data defined in the DataCall class.
		/// </summary>
		/// <param name="call">DataCall instance with all necessary information about this call.</param>
		/// <param name="value">The actual value.</param>
		/// <param name="displayValue">The customize value displayed by the UI box.</param>
		/// <param name="minValue">The minimum value.</param>
		/// <param name="maxValue">The maximum value.</param>
		void UpdateContent(DataCall call, float value, float displayValue, float minValue, float maxValue);
	}
}
