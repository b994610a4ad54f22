/// <summary>
/// Body actions of a character; the value is written to the Animator parameter "ActionId".
/// </summary>
public enum CharacterAnimationEnum
{
	Stand = 0,
	Walk = 1
}
