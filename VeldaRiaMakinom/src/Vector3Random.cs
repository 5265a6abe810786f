/*
 * Supplies random Vector3 values from Unity's Random class: points inside or on a unit sphere and
 * random rotations as Euler angles, each scaled by a multiply value. A further type draws each
 * axis between a minimum and a maximum vector. A new value is drawn on every GetValue call, so
 * repeated reads differ.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	[EditorSettingInfo("Random Inside Sphere", "A random point within a sphere with radius 1.", listName = "Random/Random Inside Sphere")]
	public class Vector3Value_RandomInsideSphereType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Multiply By", "Define the value the random value will be multiplied by.")]
		public	FloatValue<T>	multiply = new FloatValue<T>(1f);


		public		override	bool	NeedsCall { get { return false; } }
		/// <summary>
		/// insideUnitSphere has a length of at most 1, so the result reaches at most the magnitude
		/// of multiply, e.g. a length of 3 for a multiply of 3.
		/// </summary>
		public		override 	Vector3 GetValue(IDataCall call)
		{	
			return Random.insideUnitSphere * multiply.GetValue(call);
		}

		public override string ToString()
		{
			return "Random inside sphere";
		}
	}

	[EditorSettingInfo("Random On Sphere", "A random point on the surface of a sphere with radius 1.", listName = "Random/Random On Sphere")]
	public class Vector3Value_RandomOnSphereType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Multiply By", "Define the value the random value will be multiplied by.")]
		public	FloatValue<T>	multiply = new FloatValue<T>(1f);


		public		override	bool	NeedsCall { get { return false; } }
		/// <summary>
		/// onUnitSphere has a length of exactly 1, so the result's length equals the magnitude of
		/// multiply.
		/// </summary>
		public		override 	Vector3 GetValue(IDataCall call)
		{	
			return Random.onUnitSphere * multiply.GetValue(call);
		}

		public override string ToString()
		{
			return "Random on sphere";
		}
	}

	[EditorSettingInfo("Random Rotation", "A random rotation.", listName = "Random/Random Rotation")]
	public class Vector3Value_RandomRotationType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Multiply By", "Define the value the random value will be multiplied by.")]
		public	FloatValue<T>	multiply = new FloatValue<T>(1f);


		public		override	bool	NeedsCall { get { return false; } }
		/// <summary>
		/// The Euler angles of a random rotation each lie between 0 and 360 degrees before scaling,
		/// so a multiply of 0.5 gives angles from 0 to 180.
		/// </summary>
		public		override 	Vector3 GetValue(IDataCall call)
		{	
			return Random.rotation.eulerAngles * multiply.GetValue(call);
		}

		public override string ToString()
		{
			return "Random rotation";
		}
	}

	[EditorSettingInfo("Random Rotation Uniform", "A random rotation with uniform distribution.", listName = "Random/Random Rotation Uniform")]
	public class Vector3Value_RandomRotationUniformType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Multiply By", "Define the value the random value will be multiplied by.")]
		public	FloatValue<T>	multiply = new FloatValue<T>(1f);


		public		override	bool	NeedsCall { get { return false; } }
		/// <summary>
		/// Scaled the same way as the plain random rotation, but the rotation is drawn from Unity's
		/// uniformly distributed rotationUniform before it is converted to Euler angles.
		/// </summary>
		public		override 	Vector3 GetValue(IDataCall call)
		{	
			return Random.rotationUniform.eulerAngles * multiply.GetValue(call);
		}

		public override string ToString()
		{
			return "Random rotation uniform";
		}
	}

	[EditorSettingInfo("Random Value", "A random value between a defined minimum and maximum value.", listName = "Random/Random Value")]
	public class Vector3Value_RandomValueType<T> : Vector3Value_BaseType<T> where T : IObjectSelection, new()
	{
		[EditorHelp("Minimum Value", "The Vector3 value that will be used as minimum.", "")]
		public Vector3				minimumValue = Vector3.zero;
		[EditorHelp("Maximum Value", "The Vector3 value that will be used as maximum.", "")]
		public Vector3				maximumValue = Vector3.zero;


		public		override	bool	NeedsCall { get { return false; } }
		/// <summary>
		/// Each axis is drawn separately between its own minimum and maximum through
		/// UnityWrapper.Range. With both vectors left at zero, the result is always zero.
		/// </summary>
		public		override 	Vector3 GetValue(IDataCall call)
		{	
			return new Vector3(UnityWrapper.Range(minimumValue.x, maximumValue.x), UnityWrapper.Range(minimumValue.y, maximumValue.y), UnityWrapper.Range(minimumValue.z, maximumValue.z));
		}

		public override string ToString()
		{
			return "Random(" + minimumValue + ", " + maximumValue + ")";
		}
	}
}
