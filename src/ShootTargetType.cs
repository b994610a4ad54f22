/// <summary>
/// ForTarget weapons strike a unit (and show the strike effect on it); ForPoint ones hit a place.
/// </summary>
public enum ShootTargetType
{
	ForTarget = 0,
	ForPoint = 1
}
