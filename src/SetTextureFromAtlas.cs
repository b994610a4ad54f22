using UnityEngine;

/// <summary>
/// Shows one cell of an atlas texture on its renderer: the texture is cut in countX by countY cells
/// and the cell at (positionX, positionY) is shown.
/// </summary>
public class SetTextureFromAtlas : MonoBehaviour
{
	public int countX = 1;
	public int countY = 1;
	public int positionX;
	public int positionY;

	public void Init()
	{
		Renderer cellRenderer = GetComponent<Renderer>();
		if (cellRenderer == null || countX <= 0 || countY <= 0)
		{
			return;
		}
		cellRenderer.material.mainTextureScale = new Vector2(1f / countX, 1f / countY);
		cellRenderer.material.mainTextureOffset = new Vector2((float)positionX / countX, (float)positionY / countY);
	}
}
