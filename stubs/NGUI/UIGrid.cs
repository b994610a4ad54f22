// Stand-in for NGUI's UIGrid: lays its active children out in cells, cellWidth apart in a row and cellHeight apart between rows.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;    // children a row; 0 = all in one row

	void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++) {
			Transform child = transform.GetChild(c);
			if (!child.gameObject.activeSelf)
				continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			i++;
		}
	}
}
