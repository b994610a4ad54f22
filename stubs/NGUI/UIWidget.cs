// Stand-in for NGUI's UIWidget: the base of the drawn widgets; it holds its colour, alpha, size and depth.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}
