/*
 * Three motion states, IDLE, WAKE and DOWN, numbered 0, 1, 2.
 */
#region public enum
public enum PN_FORTRESS_MOTION
{
	IDLE = 0,
	WAKE,
	DOWN,
}
#endregion public enum
