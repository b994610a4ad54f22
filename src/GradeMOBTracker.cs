using UnityEngine;

/// <summary>
/// Child of a mob that shows only at some grades: its renderers are on while the motor's grade
/// (BaseMOBMotor.gradeLevel) is in the list of grades, or always when the list is empty.
/// </summary>
public class GradeMOBTracker : MonoBehaviour
{
	public int[] showOnGrades;

	private BaseMOBMotor motor;

	public void GradeLevelChange()
	{
		if (motor == null)
		{
			motor = NGUITools.FindInParents<BaseMOBMotor>(transform);
		}
		if (motor == null || showOnGrades == null || showOnGrades.Length == 0)
		{
			return;
		}
		bool show = System.Array.IndexOf(showOnGrades, motor.gradeLevel) >= 0;
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].enabled = show;
		}
	}
}
