// Stand-in for Vectrosity's VectorLine: a line that keeps its points and the part of them to draw (drawStart to
// drawEnd), and draws nothing. MakeCurve fills the points with a cubic Bezier curve, as Vectrosity does.
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		public Vector3[] points3;
		public int drawStart;
		public int drawEnd;
		public bool continuousTexture;

		public VectorLine(string name, Vector3[] points, Material material, float width, LineType lineType, Joins joins)
		{
			points3 = points;
			drawEnd = points.Length - 1;
		}

		// Points 0..segments follow the curve from anchor1 (pulled toward control1) to anchor2 (pulled toward control2).
		public void MakeCurve(Vector3 anchor1, Vector3 control1, Vector3 anchor2, Vector3 control2, int segments)
		{
			for (int i = 0; i <= segments; i++)
			{
				float t = (float)i / segments, u = 1f - t;
				points3[i] = anchor1 * (u * u * u) + control1 * (3f * u * u * t) + control2 * (3f * u * t * t) + anchor2 * (t * t * t);
			}
		}

		public void AddNormals()
		{
		}

		public void Draw3D()
		{
		}

		public static void Destroy(ref VectorLine line)
		{
			line = null;
		}
	}
}
