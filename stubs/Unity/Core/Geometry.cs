// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 2D rectangle given by its position (minimum corner) and size.</summary>
	[Serializable]
	public partial struct Rect : IEquatable<Rect>
	{
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			this.m_XMin = x;
			this.m_YMin = y;
			this.m_Width = width;
			this.m_Height = height;
		}

		public Rect(Vector2 position, Vector2 size)
		{
			this.m_XMin = position.x;
			this.m_YMin = position.y;
			this.m_Width = size.x;
			this.m_Height = size.y;
		}

		public Rect(Rect source)
		{
			this = source;
		}

		public static Rect zero { get { return new Rect(0, 0, 0, 0); } }

		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax)
		{
			return new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		}

		public float x { get { return this.m_XMin; } set { this.m_XMin = value; } }
		public float y { get { return this.m_YMin; } set { this.m_YMin = value; } }
		public float width { get { return this.m_Width; } set { this.m_Width = value; } }
		public float height { get { return this.m_Height; } set { this.m_Height = value; } }

		public Vector2 position
		{
			get { return new Vector2(this.m_XMin, this.m_YMin); }
			set { this.m_XMin = value.x; this.m_YMin = value.y; }
		}

		public Vector2 size
		{
			get { return new Vector2(this.m_Width, this.m_Height); }
			set { this.m_Width = value.x; this.m_Height = value.y; }
		}

		public Vector2 center
		{
			get { return new Vector2(this.m_XMin + this.m_Width / 2f, this.m_YMin + this.m_Height / 2f); }
			set { this.m_XMin = value.x - this.m_Width / 2f; this.m_YMin = value.y - this.m_Height / 2f; }
		}

		public Vector2 min
		{
			get { return new Vector2(this.xMin, this.yMin); }
			set { this.xMin = value.x; this.yMin = value.y; }
		}

		public Vector2 max
		{
			get { return new Vector2(this.xMax, this.yMax); }
			set { this.xMax = value.x; this.yMax = value.y; }
		}

		public float xMin
		{
			get { return this.m_XMin; }
			set { float oldMax = this.xMax; this.m_XMin = value; this.m_Width = oldMax - this.m_XMin; }
		}

		public float yMin
		{
			get { return this.m_YMin; }
			set { float oldMax = this.yMax; this.m_YMin = value; this.m_Height = oldMax - this.m_YMin; }
		}

		public float xMax
		{
			get { return this.m_Width + this.m_XMin; }
			set { this.m_Width = value - this.m_XMin; }
		}

		public float yMax
		{
			get { return this.m_Height + this.m_YMin; }
			set { this.m_Height = value - this.m_YMin; }
		}

		public void Set(float x, float y, float width, float height)
		{
			this.m_XMin = x;
			this.m_YMin = y;
			this.m_Width = width;
			this.m_Height = height;
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= this.xMin && point.x < this.xMax && point.y >= this.yMin && point.y < this.yMax;
		}

		public bool Contains(Vector3 point)
		{
			return this.Contains(new Vector2(point.x, point.y));
		}

		public bool Overlaps(Rect other)
		{
			return other.xMax > this.xMin && other.xMin < this.xMax && other.yMax > this.yMin && other.yMin < this.yMax;
		}

		public static bool operator ==(Rect lhs, Rect rhs)
		{
			return lhs.x == rhs.x && lhs.y == rhs.y && lhs.width == rhs.width && lhs.height == rhs.height;
		}

		public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }

		public bool Equals(Rect other) { return this == other; }
		public override bool Equals(object other) { return other is Rect && this.Equals((Rect)other); }
		public override int GetHashCode() { return this.x.GetHashCode() ^ (this.width.GetHashCode() << 2) ^ (this.y.GetHashCode() >> 2) ^ (this.height.GetHashCode() >> 1); }

		public override string ToString()
		{
			return "(x:" + this.x.ToString("F2", CultureInfo.InvariantCulture) + ", y:" + this.y.ToString("F2", CultureInfo.InvariantCulture) +
				", width:" + this.width.ToString("F2", CultureInfo.InvariantCulture) + ", height:" + this.height.ToString("F2", CultureInfo.InvariantCulture) + ")";
		}
	}

	/// <summary>An axis-aligned box given by its centre and half size.</summary>
	[Serializable]
	public partial struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.m_Center = center;
			this.m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return this.m_Center; } set { this.m_Center = value; } }
		public Vector3 size { get { return this.m_Extents * 2f; } set { this.m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return this.m_Extents; } set { this.m_Extents = value; } }
		public Vector3 min { get { return this.m_Center - this.m_Extents; } set { this.SetMinMax(value, this.max); } }
		public Vector3 max { get { return this.m_Center + this.m_Extents; } set { this.SetMinMax(this.min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			this.m_Extents = (max - min) * 0.5f;
			this.m_Center = min + this.m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			this.SetMinMax(Vector3.Min(this.min, point), Vector3.Max(this.max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			this.Encapsulate(bounds.center - bounds.extents);
			this.Encapsulate(bounds.center + bounds.extents);
		}

		public void Expand(float amount)
		{
			amount *= 0.5f;
			this.m_Extents += new Vector3(amount, amount, amount);
		}

		public void Expand(Vector3 amount)
		{
			this.m_Extents += amount * 0.5f;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 mn = this.min;
			Vector3 mx = this.max;
			return point.x >= mn.x && point.x <= mx.x && point.y >= mn.y && point.y <= mx.y && point.z >= mn.z && point.z <= mx.z;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = this.min, aMax = this.max, bMin = bounds.min, bMax = bounds.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 mn = this.min;
			Vector3 mx = this.max;
			return new Vector3(Mathf.Clamp(point.x, mn.x, mx.x), Mathf.Clamp(point.y, mn.y, mx.y), Mathf.Clamp(point.z, mn.z, mx.z));
		}

		/// <summary>The squared distance between the point and the box (0 inside).</summary>
		public float SqrDistance(Vector3 point)
		{
			return (this.ClosestPoint(point) - point).sqrMagnitude;
		}

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return this.IntersectRay(ray, out distance);
		}

		/// <summary>Slab test of the ray against the box; distance is where the ray enters (negative when it starts inside).</summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			Vector3 mn = this.min;
			Vector3 mx = this.max;
			double tMin = double.NegativeInfinity;
			double tMax = double.PositiveInfinity;
			for(int i = 0; i < 3; i++)
			{
				double o = ray.origin[i];
				double d = ray.direction[i];
				if(Math.Abs(d) < 1E-12)
				{
					if(o < mn[i] || o > mx[i])
					{
						distance = 0;
						return false;
					}
				}
				else
				{
					double t1 = (mn[i] - o) / d;
					double t2 = (mx[i] - o) / d;
					if(t1 > t2)
					{
						double tmp = t1;
						t1 = t2;
						t2 = tmp;
					}
					tMin = Math.Max(tMin, t1);
					tMax = Math.Min(tMax, t2);
					if(tMin > tMax)
					{
						distance = 0;
						return false;
					}
				}
			}
			if(tMax < 0)
			{
				distance = 0;
				return false;
			}
			distance = tMin >= 0 ? (float)tMin : -(float)tMax;
			return true;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs) { return lhs.center == rhs.center && lhs.extents == rhs.extents; }
		public static bool operator !=(Bounds lhs, Bounds rhs) { return !(lhs == rhs); }

		public bool Equals(Bounds other) { return this.center.Equals(other.center) && this.extents.Equals(other.extents); }
		public override bool Equals(object other) { return other is Bounds && this.Equals((Bounds)other); }
		public override int GetHashCode() { return this.center.GetHashCode() ^ (this.extents.GetHashCode() << 2); }
		public override string ToString() { return "Center: " + this.m_Center + ", Extents: " + this.m_Extents; }
	}

	/// <summary>A ray: origin and normalised direction.</summary>
	public partial struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.m_Origin = origin;
			this.m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return this.m_Origin; } set { this.m_Origin = value; } }
		public Vector3 direction { get { return this.m_Direction; } set { this.m_Direction = value.normalized; } }

		public Vector3 GetPoint(float distance)
		{
			return this.m_Origin + this.m_Direction * distance;
		}

		public override string ToString() { return "Origin: " + this.m_Origin + ", Dir: " + this.m_Direction; }
	}

	/// <summary>A plane: normal and distance from the origin (points p with Dot(normal, p) + distance = 0).</summary>
	public partial struct Plane
	{
		private Vector3 m_Normal;
		private float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			this.m_Normal = inNormal.normalized;
			this.m_Distance = -Vector3.Dot(this.m_Normal, inPoint);
		}

		public Plane(Vector3 inNormal, float d)
		{
			this.m_Normal = inNormal.normalized;
			this.m_Distance = d;
		}

		public Plane(Vector3 a, Vector3 b, Vector3 c)
		{
			this.m_Normal = Vector3.Normalize(Vector3.Cross(b - a, c - a));
			this.m_Distance = -Vector3.Dot(this.m_Normal, a);
		}

		public Vector3 normal { get { return this.m_Normal; } set { this.m_Normal = value; } }
		public float distance { get { return this.m_Distance; } set { this.m_Distance = value; } }

		public float GetDistanceToPoint(Vector3 point)
		{
			return Vector3.Dot(this.m_Normal, point) + this.m_Distance;
		}

		public bool GetSide(Vector3 point)
		{
			return this.GetDistanceToPoint(point) > 0;
		}

		public Vector3 ClosestPointOnPlane(Vector3 point)
		{
			return point - this.m_Normal * this.GetDistanceToPoint(point);
		}

		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, this.m_Normal);
			float ndot = -Vector3.Dot(ray.origin, this.m_Normal) - this.m_Distance;
			if(Mathf.Approximately(vdot, 0))
			{
				enter = 0;
				return false;
			}
			enter = ndot / vdot;
			return enter > 0;
		}
	}

	/// <summary>A 4x4 matrix (column-major fields like Unity's).</summary>
	[Serializable]
	public partial struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
		{
			this.m00 = column0.x; this.m01 = column1.x; this.m02 = column2.x; this.m03 = column3.x;
			this.m10 = column0.y; this.m11 = column1.y; this.m12 = column2.y; this.m13 = column3.y;
			this.m20 = column0.z; this.m21 = column1.z; this.m22 = column2.z; this.m23 = column3.z;
			this.m30 = column0.w; this.m31 = column1.w; this.m32 = column2.w; this.m33 = column3.w;
		}

		public static Matrix4x4 identity
		{
			get { return new Matrix4x4(new Vector4(1, 0, 0, 0), new Vector4(0, 1, 0, 0), new Vector4(0, 0, 1, 0), new Vector4(0, 0, 0, 1)); }
		}

		public static Matrix4x4 zero { get { return new Matrix4x4(); } }

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		public float this[int index]
		{
			get
			{
				switch(index)
				{
					case 0: return this.m00; case 1: return this.m10; case 2: return this.m20; case 3: return this.m30;
					case 4: return this.m01; case 5: return this.m11; case 6: return this.m21; case 7: return this.m31;
					case 8: return this.m02; case 9: return this.m12; case 10: return this.m22; case 11: return this.m32;
					case 12: return this.m03; case 13: return this.m13; case 14: return this.m23; case 15: return this.m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch(index)
				{
					case 0: this.m00 = value; break; case 1: this.m10 = value; break; case 2: this.m20 = value; break; case 3: this.m30 = value; break;
					case 4: this.m01 = value; break; case 5: this.m11 = value; break; case 6: this.m21 = value; break; case 7: this.m31 = value; break;
					case 8: this.m02 = value; break; case 9: this.m12 = value; break; case 10: this.m22 = value; break; case 11: this.m32 = value; break;
					case 12: this.m03 = value; break; case 13: this.m13 = value; break; case 14: this.m23 = value; break; case 15: this.m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public Vector4 GetColumn(int index)
		{
			return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
		}

		public Vector4 GetRow(int index)
		{
			return new Vector4(this[index, 0], this[index, 1], this[index, 2], this[index, 3]);
		}

		/// <summary>Translation, rotation and scale in one matrix (scale first, then rotation, then translation).</summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 r = q * new Vector3(s.x, 0, 0);
			Vector3 u = q * new Vector3(0, s.y, 0);
			Vector3 f = q * new Vector3(0, 0, s.z);
			return new Matrix4x4(new Vector4(r.x, r.y, r.z, 0), new Vector4(u.x, u.y, u.z, 0), new Vector4(f.x, f.y, f.z, 0), new Vector4(pos.x, pos.y, pos.z, 1));
		}

		public static Matrix4x4 Translate(Vector3 vector)
		{
			Matrix4x4 m = identity;
			m.m03 = vector.x;
			m.m13 = vector.y;
			m.m23 = vector.z;
			return m;
		}

		public static Matrix4x4 Rotate(Quaternion q)
		{
			return TRS(Vector3.zero, q, Vector3.one);
		}

		public static Matrix4x4 Scale(Vector3 vector)
		{
			return TRS(Vector3.zero, Quaternion.identity, vector);
		}

		public Matrix4x4 inverse { get { return Inverse(this); } }

		/// <summary>The general inverse (zero matrix when singular, like Unity).</summary>
		public static Matrix4x4 Inverse(Matrix4x4 m)
		{
			double[] a = new double[16];
			for(int i = 0; i < 16; i++)
			{
				a[i] = m[i / 4, i % 4];
			}
			double[] inv = new double[16];
			inv[0] = a[5] * a[10] * a[15] - a[5] * a[11] * a[14] - a[9] * a[6] * a[15] + a[9] * a[7] * a[14] + a[13] * a[6] * a[11] - a[13] * a[7] * a[10];
			inv[4] = -a[4] * a[10] * a[15] + a[4] * a[11] * a[14] + a[8] * a[6] * a[15] - a[8] * a[7] * a[14] - a[12] * a[6] * a[11] + a[12] * a[7] * a[10];
			inv[8] = a[4] * a[9] * a[15] - a[4] * a[11] * a[13] - a[8] * a[5] * a[15] + a[8] * a[7] * a[13] + a[12] * a[5] * a[11] - a[12] * a[7] * a[9];
			inv[12] = -a[4] * a[9] * a[14] + a[4] * a[10] * a[13] + a[8] * a[5] * a[14] - a[8] * a[6] * a[13] - a[12] * a[5] * a[10] + a[12] * a[6] * a[9];
			inv[1] = -a[1] * a[10] * a[15] + a[1] * a[11] * a[14] + a[9] * a[2] * a[15] - a[9] * a[3] * a[14] - a[13] * a[2] * a[11] + a[13] * a[3] * a[10];
			inv[5] = a[0] * a[10] * a[15] - a[0] * a[11] * a[14] - a[8] * a[2] * a[15] + a[8] * a[3] * a[14] + a[12] * a[2] * a[11] - a[12] * a[3] * a[10];
			inv[9] = -a[0] * a[9] * a[15] + a[0] * a[11] * a[13] + a[8] * a[1] * a[15] - a[8] * a[3] * a[13] - a[12] * a[1] * a[11] + a[12] * a[3] * a[9];
			inv[13] = a[0] * a[9] * a[14] - a[0] * a[10] * a[13] - a[8] * a[1] * a[14] + a[8] * a[2] * a[13] + a[12] * a[1] * a[10] - a[12] * a[2] * a[9];
			inv[2] = a[1] * a[6] * a[15] - a[1] * a[7] * a[14] - a[5] * a[2] * a[15] + a[5] * a[3] * a[14] + a[13] * a[2] * a[7] - a[13] * a[3] * a[6];
			inv[6] = -a[0] * a[6] * a[15] + a[0] * a[7] * a[14] + a[4] * a[2] * a[15] - a[4] * a[3] * a[14] - a[12] * a[2] * a[7] + a[12] * a[3] * a[6];
			inv[10] = a[0] * a[5] * a[15] - a[0] * a[7] * a[13] - a[4] * a[1] * a[15] + a[4] * a[3] * a[13] + a[12] * a[1] * a[7] - a[12] * a[3] * a[5];
			inv[14] = -a[0] * a[5] * a[14] + a[0] * a[6] * a[13] + a[4] * a[1] * a[14] - a[4] * a[2] * a[13] - a[12] * a[1] * a[6] + a[12] * a[2] * a[5];
			inv[3] = -a[1] * a[6] * a[11] + a[1] * a[7] * a[10] + a[5] * a[2] * a[11] - a[5] * a[3] * a[10] - a[9] * a[2] * a[7] + a[9] * a[3] * a[6];
			inv[7] = a[0] * a[6] * a[11] - a[0] * a[7] * a[10] - a[4] * a[2] * a[11] + a[4] * a[3] * a[10] + a[8] * a[2] * a[7] - a[8] * a[3] * a[6];
			inv[11] = -a[0] * a[5] * a[11] + a[0] * a[7] * a[9] + a[4] * a[1] * a[11] - a[4] * a[3] * a[9] - a[8] * a[1] * a[7] + a[8] * a[3] * a[5];
			inv[15] = a[0] * a[5] * a[10] - a[0] * a[6] * a[9] - a[4] * a[1] * a[10] + a[4] * a[2] * a[9] + a[8] * a[1] * a[6] - a[8] * a[2] * a[5];
			double det = a[0] * inv[0] + a[1] * inv[4] + a[2] * inv[8] + a[3] * inv[12];
			Matrix4x4 result = new Matrix4x4();
			if(Math.Abs(det) < 1E-30)
			{
				return result;
			}
			for(int i = 0; i < 16; i++)
			{
				result[i / 4, i % 4] = (float)(inv[i] / det);
			}
			return result;
		}

		public Vector3 MultiplyPoint(Vector3 point)
		{
			float x = this.m00 * point.x + this.m01 * point.y + this.m02 * point.z + this.m03;
			float y = this.m10 * point.x + this.m11 * point.y + this.m12 * point.z + this.m13;
			float z = this.m20 * point.x + this.m21 * point.y + this.m22 * point.z + this.m23;
			float w = this.m30 * point.x + this.m31 * point.y + this.m32 * point.z + this.m33;
			w = 1f / w;
			return new Vector3(x * w, y * w, z * w);
		}

		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			return new Vector3(
				this.m00 * point.x + this.m01 * point.y + this.m02 * point.z + this.m03,
				this.m10 * point.x + this.m11 * point.y + this.m12 * point.z + this.m13,
				this.m20 * point.x + this.m21 * point.y + this.m22 * point.z + this.m23);
		}

		public Vector3 MultiplyVector(Vector3 vector)
		{
			return new Vector3(
				this.m00 * vector.x + this.m01 * vector.y + this.m02 * vector.z,
				this.m10 * vector.x + this.m11 * vector.y + this.m12 * vector.z,
				this.m20 * vector.x + this.m21 * vector.y + this.m22 * vector.z);
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 res = new Matrix4x4();
			for(int r = 0; r < 4; r++)
			{
				for(int c = 0; c < 4; c++)
				{
					res[r, c] = lhs[r, 0] * rhs[0, c] + lhs[r, 1] * rhs[1, c] + lhs[r, 2] * rhs[2, c] + lhs[r, 3] * rhs[3, c];
				}
			}
			return res;
		}

		public static Vector4 operator *(Matrix4x4 lhs, Vector4 v)
		{
			return new Vector4(
				lhs.m00 * v.x + lhs.m01 * v.y + lhs.m02 * v.z + lhs.m03 * v.w,
				lhs.m10 * v.x + lhs.m11 * v.y + lhs.m12 * v.z + lhs.m13 * v.w,
				lhs.m20 * v.x + lhs.m21 * v.y + lhs.m22 * v.z + lhs.m23 * v.w,
				lhs.m30 * v.x + lhs.m31 * v.y + lhs.m32 * v.z + lhs.m33 * v.w);
		}
	}

	/// <summary>A bit mask of layers; layer names come from a small in-memory table.</summary>
	[Serializable]
	public partial struct LayerMask
	{
		private int m_Mask;

		/// <summary>
		/// Layer names come only from this in-memory table, which starts with Unity's built-in
		/// names for layers 0, 1, 2, 4 and 5. Unity takes them from the project's layer settings
		/// instead.
		/// </summary>
		private static string[] layerNames = CreateDefaultLayerNames();

		private static string[] CreateDefaultLayerNames()
		{
			string[] names = new string[32];
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		public int value { get { return this.m_Mask; } set { this.m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}

		/// <summary>Stand-in only: lets the host name a layer (0..31); null or "" clears it.</summary>
		public static void SetLayerName(int layer, string name)
		{
			if(layer >= 0 && layer < 32)
			{
				layerNames[layer] = string.IsNullOrEmpty(name) ? null : name;
			}
		}

		/// <summary>Stand-in only: restores Unity's built-in layer names.</summary>
		public static void ResetLayerNames()
		{
			layerNames = CreateDefaultLayerNames();
		}

		public static string LayerToName(int layer)
		{
			if(layer < 0 || layer >= 32)
			{
				return "";
			}
			return layerNames[layer] ?? "";
		}

		public static int NameToLayer(string layerName)
		{
			for(int i = 0; i < 32; i++)
			{
				if(layerNames[i] != null && layerNames[i] == layerName)
				{
					return i;
				}
			}
			return -1;
		}

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			// A null array gives a mask of 0 here. Unity throws an ArgumentNullException for it.
			if(layerNames != null)
			{
				for(int i = 0; i < layerNames.Length; i++)
				{
					int layer = NameToLayer(layerNames[i]);
					if(layer != -1)
					{
						mask |= 1 << layer;
					}
				}
			}
			return mask;
		}
	}
}
