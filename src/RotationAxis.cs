/// <summary>
/// The local axis a RotateObjectP target swings around.
/// </summary>
public enum RotationAxis
{
	X,
	Y,
	Z
}
