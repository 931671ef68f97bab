// Stand-in for Unity's Vector3, Quaternion (kept as Euler angles), Color, Mathf and Random.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public void Set(float newX, float newY, float newZ)
		{
			x = newX;
			y = newY;
			z = newZ;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion Euler(Vector3 euler)
		{
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color green { get { return new Color(0, 1, 0); } }

		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public static float Repeat(float t, float length)
		{
			return System.Math.Clamp(t - (float)System.Math.Floor(t / length) * length, 0f, length);
		}

		public static int Min(int a, int b)
		{
			return System.Math.Min(a, b);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>Makes the numbers that follow repeatable.</summary>
		public static void InitState(int seed)
		{
			// A seed gives System.Random's sequence, so the numbers differ from those Unity's
			// Random gives for the same seed.
			random = new System.Random(seed);
		}

		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max)
		{
			return min < max ? random.Next(min, max) : min;
		}

		/// <summary>Both ends are included.</summary>
		public static float Range(float min, float max)
		{
			// Only a million and one evenly spaced values can come out, where Unity draws from the
			// whole float range between the ends.
			return min + (max - min) * random.Next(0, 1000001) / 1000000f;
		}
	}
}
