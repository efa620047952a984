/// <summary>
/// Reuses the sand storm's sweep and hit test, but reads freeze time, damage interval and per-tick
/// damage from the skill parameters, and freezes each monster the strip's edge passes instead of
/// damaging it.
/// </summary>
public class PN_Effect_SnowStorm : PN_Effect_SandStorm
{
	private float tDotDamege;
	private int tDotWait;
	private int tFrozenTime;
	protected override void SetParameta(PN_P_MonsterData.BossSkill tSkillData)
	{
		this.dbgout(" set param PN_Effect_SnowStorm ");
		this.tFrozenTime = (int)tSkillData.parameter[0];
		this.tDotWait = (int)tSkillData.parameter[1];
		this.tDotDamege = tSkillData.parameter[2];
	}
	protected override void SendDamegeMonster(PN_UnitMonster tMonster)
	{
		tMonster.ReceiveFreeze(this.tDotDamege, this.tDotWait, this.tFrozenTime);
	}
}
