// Stand-in for the game engine's math types: Vector3, Quaternion, Mathf, Random, Color.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Unlike the engine's identity, which is (0, 0, 0, 1), this Quaternion holds no values at
		/// all.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public static Color black { get { return new Color(); } }
	}

	public static class Mathf
	{
		public const float PI = (float) System.Math.PI;
		public static float Sqrt(float f) { return (float) System.Math.Sqrt(f); }
		public static float Atan2(float y, float x) { return (float) System.Math.Atan2(y, x); }
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static int FloorToInt(float f) { return (int) System.Math.Floor(f); }
		public static int CeilToInt(float f) { return (int) System.Math.Ceiling(f); }
	}

	public static class Random
	{
		static readonly System.Random rand = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rand.Next(min, max); }
	}
}
