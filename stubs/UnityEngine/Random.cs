// Stand-in for UnityEngine's Random: seeded pseudo-random numbers (int Range excludes max, float Range includes it).
namespace UnityEngine {
	public sealed class Random {
		static int s_Seed;
		static System.Random s_Rng = new System.Random(0);

		public static int seed { get { return s_Seed; } set { s_Seed = value; s_Rng = new System.Random(value); } }
		public static float value { get { return (float)(s_Rng.Next(0, 16777217) / 16777216.0); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : s_Rng.Next(min, max); }
		public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
		public static Vector2 insideUnitCircle { get { Vector2 v; do v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
		public static Vector3 onUnitSphere { get { Vector3 v; do v = insideUnitSphere; while (v.sqrMagnitude < 1E-06f); return v.normalized; } }
		public static Quaternion rotation { get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); } }
		/// <summary>
		/// This is the same as rotation here: three independent random Euler angles, which are not
		/// evenly spread over all rotations as Unity's rotationUniform is.
		/// </summary>
		public static Quaternion rotationUniform { get { return rotation; } }
	}
}
