/*
 * Singleton hit indicator: ShowHit lights the directional mark for an angle, or every mark when
 * there is no angle, and Update fades them out.
 */
using UnityEngine;

public class HitMarks : MonoBehaviour
{
	public static HitMarks inst;

	public UIWidget centralMark;

	public UIWidget[] marks;

	private void Awake()
	{
		inst = this;
	}

	private void Update()
	{
		if (centralMark.alpha > 0f)
		{
			centralMark.alpha -= Time.deltaTime;
		}
		for (int i = 0; i < marks.Length; i++)
		{
			if (marks[i].alpha > 0f)
			{
				// Marks fade out in half a second, the central mark in one second.
				marks[i].alpha -= Time.deltaTime * 2f;
			}
		}
	}

	public void ShowHit(float? angle)
	{
		if (angle.HasValue)
		{
			for (; angle.HasValue && angle < 0f; angle += 360f)
			{
			}
			for (; angle.HasValue && angle >= 360f; angle -= 360f)
			{
			}
			// The circle is split into eight 45-degree sectors; for example, 350 rounds to 8,
			// which wraps to 0.
			int markIndex = Mathf.RoundToInt(angle.Value / 45f);
			if (markIndex == 8)
			{
				markIndex = 0;
			}
			centralMark.transform.eulerAngles = new Vector3(0f, 0f, 360f - angle.Value - 180f);
			centralMark.alpha = 1f;
			marks[markIndex].alpha = 1f;
		}
		else
		{
			for (int i = 0; i < marks.Length; i++)
			{
				marks[i].alpha = 1f;
			}
		}
	}
}
