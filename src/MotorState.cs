/// <summary>
/// Movement state of a mob motor.
/// </summary>
public enum MotorState
{
	Idle = 0,
	Run,
	Jump
}
