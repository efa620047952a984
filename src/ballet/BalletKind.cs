/*
 * Eight kinds numbered 1 to 8, with __NONE at 0.
 */
namespace ballet
{
	public enum balletKind
	{
		__NONE = 0,
		__ElectricFan,
		__Bomb,
		__Magnifier,
		__HomingMissile,
		__LASER,
		__Hypnogenesis,
		__BigLight,
		__TransferMachine,
	}
}
