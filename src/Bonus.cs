using UnityEngine;

/// <summary>
/// A quick item's model, as shown in the shop: one child model a grade.
/// </summary>
public class Bonus : MonoBehaviour
{
	public QuickItemTypes quickItemType;

	// The model of each grade, grade 0 first.
	public GameObject[] gradeModels;

	/// <summary>
	/// Shows the model of the grade (the last one for a higher grade).
	/// </summary>
	public void Init(int grade)
	{
		if (gradeModels == null || gradeModels.Length == 0)
		{
			return;
		}
		int shown = Mathf.Clamp(grade, 0, gradeModels.Length - 1);
		for (int i = 0; i < gradeModels.Length; i++)
		{
			if (gradeModels[i] != null)
			{
				gradeModels[i].SetActive(i == shown);
			}
		}
	}
}
