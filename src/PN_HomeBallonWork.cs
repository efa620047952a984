/// <summary>
/// One queued balloon request: type, unit and priority for sorting.
/// </summary>
public class PN_HomeBallonWork
{
	public int mType;

	public PN_UI_UnitMonster mUnit;

	public float mPriority;

	public void Make(int tType, PN_UI_UnitMonster tUnit, float priority)
	{
		mType = tType;
		mUnit = tUnit;
		mPriority = priority;
	}
}
