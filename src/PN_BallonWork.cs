/// <summary>
/// One queued battle balloon request: its type, the unit it belongs to, and its priority for
/// ordering.
/// </summary>
public class PN_BallonWork
{
	public int mType;

	public PN_UnitMovable mUnit;

	public float mPriority;

	public void Make(int tType, PN_UnitMovable tUnit, float priority)
	{
		mType = tType;
		mUnit = tUnit;
		mPriority = priority;
	}
}
