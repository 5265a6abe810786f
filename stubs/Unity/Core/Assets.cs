// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	/// <summary>A text file asset.</summary>
	public partial class TextAsset : Object
	{
		private readonly string m_Text;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			this.m_Text = text ?? "";
		}

		public string text { get { return this.m_Text; } }

		public byte[] bytes { get { return Encoding.UTF8.GetBytes(this.m_Text); } }

		public override string ToString()
		{
			return this.m_Text;
		}
	}

	/// <summary>A 2D image asset (plain object in the stand-in).</summary>
	public partial class Sprite : Object
	{
	}

	/// <summary>A font asset (plain object in the stand-in).</summary>
	public partial class Font : Object
	{
		public Font()
		{
		}

		public Font(string name)
		{
			this.name = name;
		}
	}

	/// <summary>A key of an AnimationCurve.</summary>
	[Serializable]
	public partial struct Keyframe
	{
		private float m_Time;
		private float m_Value;
		private float m_InTangent;
		private float m_OutTangent;

		public Keyframe(float time, float value)
		{
			this.m_Time = time;
			this.m_Value = value;
			this.m_InTangent = 0;
			this.m_OutTangent = 0;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.m_Time = time;
			this.m_Value = value;
			this.m_InTangent = inTangent;
			this.m_OutTangent = outTangent;
		}

		public float time { get { return this.m_Time; } set { this.m_Time = value; } }
		public float value { get { return this.m_Value; } set { this.m_Value = value; } }
		public float inTangent { get { return this.m_InTangent; } set { this.m_InTangent = value; } }
		public float outTangent { get { return this.m_OutTangent; } set { this.m_OutTangent = value; } }
	}

	/// <summary>A curve of keys evaluated with cubic Hermite segments (clamped outside the keys).</summary>
	[Serializable]
	public partial class AnimationCurve
	{
		[SerializeField]
		private List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			if(keys != null)
			{
				this.m_Keys.AddRange(keys);
				this.Sort();
			}
		}

		public Keyframe[] keys
		{
			get { return this.m_Keys.ToArray(); }
			set
			{
				this.m_Keys.Clear();
				if(value != null)
				{
					this.m_Keys.AddRange(value);
					this.Sort();
				}
			}
		}

		public int length { get { return this.m_Keys.Count; } }

		public Keyframe this[int index] { get { return this.m_Keys[index]; } }

		private void Sort()
		{
			this.m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public int AddKey(float time, float value)
		{
			return this.AddKey(new Keyframe(time, value));
		}

		/// <summary>Adds the key in time order; -1 if a key already has that time.</summary>
		public int AddKey(Keyframe key)
		{
			for(int i = 0; i < this.m_Keys.Count; i++)
			{
				if(this.m_Keys[i].time == key.time)
				{
					return -1;
				}
			}
			this.m_Keys.Add(key);
			this.Sort();
			return this.m_Keys.IndexOf(key);
		}

		public float Evaluate(float time)
		{
			int count = this.m_Keys.Count;
			if(count == 0)
			{
				return 0;
			}
			if(count == 1 || time <= this.m_Keys[0].time)
			{
				return this.m_Keys[0].value;
			}
			if(time >= this.m_Keys[count - 1].time)
			{
				return this.m_Keys[count - 1].value;
			}
			int i = 0;
			while(i < count - 2 && time >= this.m_Keys[i + 1].time)
			{
				i++;
			}
			Keyframe a = this.m_Keys[i];
			Keyframe b = this.m_Keys[i + 1];
			float dt = b.time - a.time;
			if(dt <= 0)
			{
				return b.value;
			}
			if(float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
			{
				return a.value;
			}
			float t = (time - a.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float h00 = 2 * t3 - 3 * t2 + 1;
			float h10 = t3 - 2 * t2 + t;
			float h01 = -2 * t3 + 3 * t2;
			float h11 = t3 - t2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	/// <summary>Lets a class prepare its data before the engine copies it and rebuild it after (Instantiate does both).</summary>
	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();

		void OnAfterDeserialize();
	}
}
