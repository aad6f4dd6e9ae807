/// <summary>
/// How a RotateObjectP target moves.
/// </summary>
public enum Typee
{
	Rotation,
	Pendulum
}
