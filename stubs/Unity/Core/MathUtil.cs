// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;

namespace UnityEngine
{
	/// <summary>Unity's float maths helpers.</summary>
	public static partial class Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public const float NegativeInfinity = float.NegativeInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 57.29578f;
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Asin(float f) { return (float)Math.Asin(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan(float f) { return (float)Math.Atan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Exp(float power) { return (float)Math.Exp(power); }
		public static float Log(float f, float p) { return (float)Math.Log(f, p); }
		public static float Log(float f) { return (float)Math.Log(f); }
		public static float Log10(float f) { return (float)Math.Log10(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
		public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

		public static float Min(float a, float b) { return a < b ? a : b; }
		public static int Min(int a, int b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static int Max(int a, int b) { return a > b ? a : b; }

		public static float Min(params float[] values)
		{
			if(values.Length == 0)
			{
				return 0;
			}
			float m = values[0];
			for(int i = 1; i < values.Length; i++)
			{
				if(values[i] < m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static float Max(params float[] values)
		{
			if(values.Length == 0)
			{
				return 0;
			}
			float m = values[0];
			for(int i = 1; i < values.Length; i++)
			{
				if(values[i] > m)
				{
					m = values[i];
				}
			}
			return m;
		}

		public static float Clamp(float value, float min, float max)
		{
			if(value < min)
			{
				value = min;
			}
			else if(value > max)
			{
				value = max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if(value < min)
			{
				value = min;
			}
			else if(value > max)
			{
				value = max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			return value < 0f ? 0f : (value > 1f ? 1f : value);
		}

		public static bool Approximately(float a, float b)
		{
			return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		}

		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
		public static float LerpUnclamped(float a, float b, float t) { return a + (b - a) * t; }

		public static float InverseLerp(float a, float b, float value)
		{
			return a != b ? Clamp01((value - a) / (b - a)) : 0f;
		}

		public static float Repeat(float t, float length)
		{
			return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
		}

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Math.Abs(t - length);
		}

		public static float DeltaAngle(float current, float target)
		{
			float delta = Repeat(target - current, 360f);
			if(delta > 180f)
			{
				delta -= 360f;
			}
			return delta;
		}

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360f);
			if(delta > 180f)
			{
				delta -= 360f;
			}
			return a + delta * Clamp01(t);
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if(Math.Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Math.Sign(target - current) * maxDelta;
		}

		public static float MoveTowardsAngle(float current, float target, float maxDelta)
		{
			float deltaAngle = DeltaAngle(current, target);
			if(-maxDelta < deltaAngle && deltaAngle < maxDelta)
			{
				return target;
			}
			target = current + deltaAngle;
			return MoveTowards(current, target, maxDelta);
		}

		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp01(t);
			t = -2f * t * t * t + 3f * t * t;
			return to * t + from * (1f - t);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
		{
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		/// <summary>Critically damped spring towards the target (Game Programming Gems 4, ch. 1.10).</summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float originalTo = target;
			float maxChange = maxSpeed * smoothTime;
			change = Clamp(change, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if(originalTo - current > 0f == output > originalTo)
			{
				output = originalTo;
				// Unity divides here without this check, so a zero deltaTime gives a NaN velocity
				// there; this stub gives 0 instead.
				currentVelocity = deltaTime > 0 ? (output - originalTo) / deltaTime : 0;
			}
			return output;
		}

		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDampAngle(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
		}

		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed)
		{
			return SmoothDampAngle(current, target, ref currentVelocity, smoothTime, maxSpeed, Time.deltaTime);
		}

		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			target = current + DeltaAngle(current, target);
			return SmoothDamp(current, target, ref currentVelocity, smoothTime, maxSpeed, deltaTime);
		}

		public static bool IsPowerOfTwo(int value)
		{
			return value > 0 && (value & (value - 1)) == 0;
		}

		public static int NextPowerOfTwo(int value)
		{
			if(value <= 1)
			{
				return 1;
			}
			value--;
			value |= value >> 1;
			value |= value >> 2;
			value |= value >> 4;
			value |= value >> 8;
			value |= value >> 16;
			return value + 1;
		}

		public static int ClosestPowerOfTwo(int value)
		{
			if(value <= 1)
			{
				return 1;
			}
			int next = NextPowerOfTwo(value);
			int prev = next >> 1;
			return next - value <= value - prev ? next : prev;
		}

		public static float GammaToLinearSpace(float value)
		{
			if(value <= 0.04045f)
			{
				return value / 12.92f;
			}
			return (float)Math.Pow((value + 0.055) / 1.055, 2.4);
		}

		public static float LinearToGammaSpace(float value)
		{
			if(value <= 0f)
			{
				return 0f;
			}
			if(value <= 0.0031308f)
			{
				return 12.92f * value;
			}
			return (float)(1.055 * Math.Pow(value, 1 / 2.4) - 0.055);
		}

		#region Perlin noise
		private static readonly int[] perm = BuildPermutation();

		private static int[] BuildPermutation()
		{
			int[] p = new int[256];
			for(int i = 0; i < 256; i++)
			{
				p[i] = i;
			}
			// fixed seed: the noise field is the same every run, as in Unity
			System.Random random = new System.Random(1337);
			for(int i = 255; i > 0; i--)
			{
				int j = random.Next(i + 1);
				int t = p[i];
				p[i] = p[j];
				p[j] = t;
			}
			int[] result = new int[512];
			for(int i = 0; i < 512; i++)
			{
				result[i] = p[i & 255];
			}
			return result;
		}

		private static double Fade(double t) { return t * t * t * (t * (t * 6 - 15) + 10); }

		private static double Grad(int hash, double x, double y)
		{
			switch(hash & 7)
			{
				case 0: return x + y;
				case 1: return -x + y;
				case 2: return x - y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}

		/// <summary>2D gradient noise, roughly in 0..1.</summary>
		public static float PerlinNoise(float x, float y)
		{
			double fx = Math.Floor(x);
			double fy = Math.Floor(y);
			int xi = (int)((long)fx & 255);
			int yi = (int)((long)fy & 255);
			double xf = x - fx;
			double yf = y - fy;
			double u = Fade(xf);
			double v = Fade(yf);
			int aa = perm[perm[xi] + yi];
			int ab = perm[perm[xi] + yi + 1];
			int ba = perm[perm[xi + 1] + yi];
			int bb = perm[perm[xi + 1] + yi + 1];
			double x1 = Grad(aa, xf, yf) + u * (Grad(ba, xf - 1, yf) - Grad(aa, xf, yf));
			double x2 = Grad(ab, xf, yf - 1) + u * (Grad(bb, xf - 1, yf - 1) - Grad(ab, xf, yf - 1));
			double value = x1 + v * (x2 - x1);
			// Unity's noise can come out slightly below 0 or above 1, but this stub clamps it to
			// 0..1. Its seeded table also gives values of its own, which need not match Unity's.
			return Clamp01((float)(value * 0.5 + 0.5));
		}
		#endregion
	}

	/// <summary>Unity's random numbers (Range with int max exclusive, float max inclusive).</summary>
	public static partial class Random
	{
		private static System.Random random = new System.Random();

		public static void InitState(int seed)
		{
			// Unity seeds its own generator here, so a seed repeats this stub's sequence of
			// numbers but not the numbers Unity would give for the same seed.
			random = new System.Random(seed);
		}

		public static float value { get { return (float)random.Next(0, 16777217) / 16777216f; } }

		public static float Range(float minInclusive, float maxInclusive)
		{
			return minInclusive + (maxInclusive - minInclusive) * value;
		}

		public static int Range(int minInclusive, int maxExclusive)
		{
			if(minInclusive == maxExclusive)
			{
				return minInclusive;
			}
			if(maxExclusive < minInclusive)
			{
				// Unity returns a value in (max, min] when the bounds are swapped
				return minInclusive - random.Next(0, minInclusive - maxExclusive);
			}
			return random.Next(minInclusive, maxExclusive);
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				// uniform: z in [-1, 1], angle in [0, 2pi)
				double z = random.NextDouble() * 2 - 1;
				double a = random.NextDouble() * Math.PI * 2;
				double r = Math.Sqrt(1 - z * z);
				return new Vector3((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)), (float)z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * (float)Math.Pow(random.NextDouble(), 1.0 / 3.0); }
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = random.NextDouble() * Math.PI * 2;
				double r = Math.Sqrt(random.NextDouble());
				return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
			}
		}

		/// <summary>A uniformly distributed rotation (Shoemake's method).</summary>
		public static Quaternion rotationUniform
		{
			get
			{
				double u1 = random.NextDouble();
				double u2 = random.NextDouble() * Math.PI * 2;
				double u3 = random.NextDouble() * Math.PI * 2;
				double a = Math.Sqrt(1 - u1);
				double b = Math.Sqrt(u1);
				return new Quaternion((float)(a * Math.Sin(u2)), (float)(a * Math.Cos(u2)), (float)(b * Math.Sin(u3)), (float)(b * Math.Cos(u3)));
			}
		}

		public static Quaternion rotation
		{
			// Unity keeps rotation apart from rotationUniform, and documents only the latter as
			// uniform; here both return the same uniform pick.
			get { return rotationUniform; }
		}

		public static Color ColorHSV()
		{
			// Unity's ColorHSV() draws hue, saturation and value in 0..1 and converts them to RGB.
			// This stub instead draws red, green and blue each straight from value, so the colours
			// are spread differently; alpha is fixed at 1 in both.
			return new Color(value, value, value, 1);
		}
	}
}
