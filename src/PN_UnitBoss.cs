/*
 * Drives a boss enemy in battle: Create builds its nested views, shadow, drop table and HP bar,
 * then InitBossParam loads skill thresholds from the monster's boss skill data. In its move and
 * attack states, Action walks the boss left until it reaches its stance position and runs BossAI,
 * which fills mActionPower and, together with the cooldown, moves mSkilBeforeFlg through its
 * stages. Reaching the standby threshold shows a charge effect, and reaching the execute threshold
 * plays the skill motion; a keyframe callback on the "shot" part then spawns the attack effect
 * chosen by the skill's name. ReceiveDamage sums the damage taken while charging and cancels the
 * charge once it passes the limit, and the dead state runs a death sequence with a ghost effect
 * coroutine.
 */
using System;

using System.Collections.Generic;

using System.Collections;

using System.IO;



using UnityEngine;

public class PN_UnitBoss : PN_UnitMonster
{
	/// <summary>
	/// Same string and number that DelegateBossKeyframeCallback compares the keyframe user data
	/// against.
	/// </summary>
	private const string SSA_USER_PARAM_SHOT_START_STRING = "shot_start";
	private const int SSA_USER_PARAM_SHOT_START_VALUE = 1;
	/// <summary>
	/// Skill charge meter: BossAI compares it against mSkillStandbyPower and mSkillMotionPower, and
	/// Action resets it to 0 when a skill motion ends.
	/// </summary>
	protected float mActionPower;
	protected float mCoolDownTime;
	/// <summary>
	/// Damage summed while mSkilBeforeFlg is nonzero; once it passes mCancelDamageNum,
	/// ReceiveDamage cancels the charge.
	/// </summary>
	protected float mSkilBeforeDamage;
	private PN_UnitHpBar mUnitBar;
	/// <summary>
	/// Charge stage, 0 to 3: 1 holds the meter while the cooldown runs, 2 asks Action to create the
	/// charge effect, and 3 means the effect is showing.
	/// </summary>
	private int mSkilBeforeFlg;
	private ZUIParticle mEffectParticle;
	private PN_ChargeEffect mChaegeEffect;
	/// <summary>
	/// The defaults below are overwritten by InitBossParam at the end of Create.
	/// </summary>
	protected float mGainActionPower = 1f;
	protected float mSkillStandbyPower = 600f;
	protected float mSkillMotionPower = 600f;
	protected float mSetCoolDownTime = 900f;
	private float mCancelDamageNum = 1000f;
	protected float mRootScale = 1f;
	public float actionPower
	{
		get
		{
			return this.mActionPower;
		}
	}
	public float skillMotionPower
	{
		get
		{
			return this.mSkillMotionPower;
		}
	}
	public float cooldownTime
	{
		get
		{
			return this.mCoolDownTime;
		}
	}
	/// <summary>
	/// Fills the meter to the execute threshold and clears the cooldown and stage, so the next
	/// BossAI call starts the skill motion.
	/// </summary>
	public void DbgSkillInit()
	{
		this.mActionPower = this.mSkillMotionPower;
		this.mCoolDownTime = 0f;
		this.mSkilBeforeFlg = 0;
	}
	public override void Create(PN_Battle tOwner, PN_P_MonsterData tMonster, ZUIView tBG, int tSite, float x, float y, SsAnimation tUnitShadow, SsAnimation tSkillEffect, float tEffectScale, int[] tDrop)
	{
		this.mOwner = tOwner;
		this.mBGView = tBG;
		this.awake = false;
		this.monster = tMonster;
		this.site = tSite;
		this.rootView = tBG.AddView<ZUIView>("Unit Boss");
		this.rootView.AlignmentCenterTop();
		this.rootView.AnchorCenter();
		this.rootView.SetSize(96f, 96f);
		this.rootView.SetCenter(0.5f, 1f);
		this.rootView.SetScale(tMonster.scale, tMonster.scale, 1f);
		this.mRootScale = tMonster.scale;
		this.position = x + 5f;
		this.line = y;
		this.height = tMonster.height;
		this.rootView.SetLocation(this.position, 708f + y);
		this.rootView.depth = -9f;
		this.translateView = this.rootView.AddView<ZUIView>("Translate");
		this.translateView.AlignmentCenter();
		this.translateView.AnchorCenter();
		this.translateView.SetSize(96f, 96f);
		this.translateView.SetCenter(0.5f, 0.5f);
		this.translateView.SetLocation(0f, 0f);
		this.translateView.depth = 0f;
		this.figureView = this.translateView.AddView<ZUIView>("Figure");
		this.figureView.AlignmentCenterBottom();
		this.figureView.AnchorCenter();
		this.figureView.SetSize(96f, 96f);
		this.figureView.SetCenter(0.5f, 1f);
		this.figureView.SetScale(1f, 1f, 0.01f);
		this.figureView.SetLocation(0f, 0f);
		this.figureView.depth = 0f;
		// The Y coordinate passed as 708 + y, with rootView centered at its top edge, places the
		// boss on its line; baseLine is the negative of the monster's height.
		this.baseLine = -this.height;
		this.mSsSprite = this.figureView.gameObject.AddComponent<SsSprite>();
		this.mSsSprite.hFlip = this.GetFigureSign();
		this.PlayAnimation(0, 0);
		if (tSkillEffect != null)
		{
			this.AddEffect(tSkillEffect, tEffectScale);
		}
		this.shadowView = tBG.AddView<ZUIView>("Shadow");
		this.shadowView.AlignmentCenterTop();
		this.shadowView.AnchorCenter();
		this.shadowView.SetSize(96f, 16f);
		// Widens the shadow with the collision width: a collision.x of 192 gives 1.2 × 192 / 96 =
		// 2.4 horizontally.
		this.shadowView.SetScale(1.2f * (tMonster.collision.x / 96f), 1.2f, 1f);
		this.shadowView.SetLocation(this.rootView.GetLocation());
		this.shadowView.depth = 0f;
		SsSprite ssSprite = this.shadowView.gameObject.AddComponent<SsSprite>();
		ssSprite.hFlip = this.GetFigureSign();
		ssSprite.Animation = null;
		ssSprite.Animation = tUnitShadow;
		ssSprite.PlayAtStart = false;
		ssSprite.PlayCount = 0;
		ssSprite.Play();
		this.target = null;
		this.power = tMonster.attack / 1f;
		this.lifeMax = tMonster.hp / 1f;
		this.lifeNow = this.lifeMax;
		this.SetUnitState(0);
		// At a frameRate of 30 this gives (int)(30 × 0.4) = 12.
		this.wait = (int)(this.mOwner.frameRate * 0.4f);
		Debug.Log("~~~~~~~~~~~BOSS DEBUG~~~~~~~~~~~");
		this.debugCollisionRect();
		this.debugUnitPoint(this.mSsSprite);
		this.drop[0] = 0;
		this.drop[1] = 0;
		this.drop[2] = 0;
		this.drop[3] = 0;
		// All four slots are cleared first, then each tDrop entry is copied to the same index, so
		// tDrop may be shorter than drop but must not hold more entries.
		if (tDrop != null)
		{
			for (int i = 0; i < tDrop.Length; i++)
			{
				this.drop[i] = tDrop[i];
			}
		}
		this.mUnitBar = new PN_UnitHpBar();
		// The 160-wide bar starts at (collision.x − 80) times the facing sign, so a collision
		// width of 80 puts it at x 0, and it sits collision.y above the root.
		this.mUnitBar.Create(this.mOwner, this.rootView, (monster.collision.x - 80f) * this.GetAheadSign(), -monster.collision.y, 160f, 20f);
		// Must come after monster and mOwner are set, since it reads the monster's level and the
		// owner's frameRate.
		this.InitBossParam();
	}
	private void InitBossParam()
	{
		PN_P_MonsterData.BossSkill bossSkill = this.monster.GetBossSkill(this.monster.level);
		this.mCancelDamageNum = bossSkill.cancelTotalDamage;
		this.mActionPower = bossSkill.initializePoint;
		// Rates given per second become per-call amounts: a chargePoint of 60 at frameRate 30 adds
		// 2 per BossAI call, and a cooldownTime of 30 becomes 900 single-step decrements.
		this.mGainActionPower = bossSkill.chargePoint / this.mOwner.frameRate;
		this.mSkillStandbyPower = bossSkill.standbyPoint;
		this.mSkillMotionPower = bossSkill.executePoint;
		this.mSetCoolDownTime = bossSkill.cooldownTime * this.mOwner.frameRate;
	}
	public override bool ReceiveDamage(PN_UnitMovable tVictimizer, float tDamage, int tDamegeKind, bool knockbackFlg, int tUnitKind)
	{
		// Until tutorial unlock flag 1 is set, every hit deals exactly 1 damage.
		if (!PN_TutorialManager.Instance.tutorialUnlockStatus[1])
		{
			tDamage = 1f;
		}
		base.CalculateMurderInfo(tVictimizer);
		bool result = base.ReceiveDamage(tVictimizer, tDamage, tDamegeKind, knockbackFlg, tUnitKind);
		// Damage counts toward cancelling only during charge stages 1 to 3. With a limit of 1000
		// and hits of 300, the fourth hit (1200) cancels. A total of exactly 1000 does not cancel,
		// and the skill states themselves cannot be interrupted.
		if (this.mSkilBeforeFlg != 0)
		{
			this.mSkilBeforeDamage += tDamage;
			if (this.mSkilBeforeDamage > this.mCancelDamageNum && this.mUnitState != (int)GameSys.Unit.unitState.__STATE_SKILL && this.mUnitState != (int)GameSys.Unit.unitState.__STATE_SKILL_ATTACK)
			{
				this.PlayAnimation(3, 1);
				this.SetUnitState(14);
				this.knockback = this.GetKnockbackDist();
				// Only the effects and the stage are reset; mActionPower keeps its value.
				this.CancelSkillEffect();
			}
		}
		return result;
	}
	protected override void SetAnimation(SsSprite tSsSprite, int tMotionNumber)
	{
		// Motion numbers map to pool clips: 0 idle, 1 walk, 2 attack, 3 damage, 4 stance, 5
		// victory, 6 skill, 7 death. Any other number leaves Animation null.
		tSsSprite.Animation = null;
		PN_BossSprite mBossSpritePool = this.mOwner.mBossSpritePool;
		if (tMotionNumber == 0)
		{
			tSsSprite.Animation = mBossSpritePool.idle;
		}
		else if (tMotionNumber == 1)
		{
			tSsSprite.Animation = mBossSpritePool.walk;
		}
		else if (tMotionNumber == 2)
		{
			tSsSprite.Animation = mBossSpritePool.attack;
		}
		else if (tMotionNumber == 3)
		{
			tSsSprite.Animation = mBossSpritePool.damage;
		}
		else if (tMotionNumber == 4)
		{
			tSsSprite.Animation = mBossSpritePool.stance;
		}
		else if (tMotionNumber == 5)
		{
			tSsSprite.Animation = mBossSpritePool.victory;
		}
		else if (tMotionNumber == 6)
		{
			tSsSprite.Animation = mBossSpritePool.skill;
		}
		else if (tMotionNumber == 7)
		{
			tSsSprite.Animation = mBossSpritePool.death;
		}
		tSsSprite.Speed = this.mOwner.gameSpeed;
	}
	public override void UpdateLifeNow()
	{
		if (this.mUnitBar != null)
		{
			this.mUnitBar.UpdateLife(this.lifeNow, this.lifeMax);
		}
	}
	public void DelegateBossKeyframeCallback(SsPart part, SsAttrValueInterface value)
	{
		Debug.Log("MakeSkillView");
		SsUserDataKeyValue ssUserDataKeyValue = (SsUserDataKeyValue)value;
		// Acts only during the skill state, so keyframes fired outside a skill motion do nothing.
		if (this.mUnitState == (int)GameSys.Unit.unitState.__STATE_SKILL)
		{
			if (ssUserDataKeyValue.String == "shot_start" || ssUserDataKeyValue.Num == 1)
			{
				this.MakeSkillView();
				this.SetUnitState(13);
			}
		}
	}
	public override bool Action()
	{
		// If the base unit logic returns false, none of the boss logic runs this call.
		if (!base.Action())
		{
			return false;
		}
		this.UpdateLifeNow();
		if (this.mUnitState == STATE_MOVE || this.mUnitState == STATE_ATTACK || this.mUnitState == STATE_IDLE_ATTACK)
		{
			if (this.rootView.location.x > this.bossStancePosition)
			{
				this.Move(-8f);
			}
			this.BossAI();
		}
		if (this.mSkilBeforeFlg == 2)
		{
			this.MakeSkillEffect();
			this.mSkilBeforeDamage = 0f;
			this.mSkilBeforeFlg = 3;
		}
		if (this.mUnitState == (int)GameSys.Unit.unitState.__STATE_SKILL || this.mUnitState == (int)GameSys.Unit.unitState.__STATE_SKILL_ATTACK)
		{
			// The skill ends when its animation stops playing: the meter and stage return to 0, so
			// charging starts over from empty.
			if (!this.IsPlayAnimation())
			{
				this.PlayAnimation(4, 0);
				this.mActionPower = 0f;
				this.mSkilBeforeFlg = 0;
				this.SetUnitState(2);
				this.mOwner.OnBossSkillPlayedByMission();
			}
		}
		else if (this.mUnitState == STATE_DEAD)
		{
			this.DelSkillEffect();
			this.PlayAnimation(7, 1);
			this.SetUnitState(16);
			this.mOwner.DestroyEnemyFortress();
			// The coroutine runs on the owner's root object.
			this.mOwner.mRoot.StartCoroutine(this.IE_BossGoast());
		}
		else if (this.mUnitState != (int)GameSys.Unit.unitState.__STATE_DEATH_AFTER)
		{
			if (this.mUnitState == (int)GameSys.Unit.unitState.__STATE_BOSS_APPEAR)
			{
				this.Move(-8f);
				if (this.rootView.location.x < this.bossStancePosition)
				{
					this.SetUnitState(2);
				}
			}
		}
		this.MoveSkillEffect();
		return true;
	}
	public float bossStancePosition
	{
		get
		{
			// The boss stops 50 units short of its side's arm site position.
			return this.mOwner.GetArmSitePosition(this.site) - 50f;
		}
	}
	private void BossAI()
	{
		// While held at stage 1 the meter stops growing, but the cooldown keeps counting down.
		if (this.mSkilBeforeFlg != 1)
		{
			this.mActionPower += this.mGainActionPower;
		}
		this.mCoolDownTime -= 1f;
		// The execute check comes first, so when both thresholds are equal (600 by default) the
		// standby branch is never reached. Example with standby 400, execute 600, gain 2 and 100
		// calls of cooldown left at 400: the meter holds at about 400 for 100 calls, then stage 2
		// shows the charge effect, and after 100 more calls the skill fires.
		if (this.mActionPower >= this.mSkillMotionPower)
		{
			this.PlayAnimation(6, 1);
			Debug.Log("mSkillMotionPower");
			this.mCoolDownTime = this.mSetCoolDownTime;
			// The skill attack itself is spawned by DelegateBossKeyframeCallback when the "shot"
			// part reaches its marked keyframe.
			SsPart part = this.mSsSprite.GetPart("shot");
			if (part != null)
			{
				Debug.Log("tPart = " + part);
				part.OnUserDataKey += new SsPart.KeyframeCallback(this.DelegateBossKeyframeCallback);
			}
			this.SetUnitState(12);
		}
		else if (this.mActionPower >= this.mSkillStandbyPower)
		{
			if (this.mCoolDownTime > 0f)
			{
				this.mSkilBeforeFlg = 1;
			}
			else if (this.mSkilBeforeFlg == 0 || this.mSkilBeforeFlg == 1)
			{
				this.mSkilBeforeFlg = 2;
			}
		}
	}
	private void MakeSkillView()
	{
		// Removes the charge effect before the attack effect replaces it.
		this.DelSkillEffect();
		Vector2 shotPosition = this.GetShotPosition(true);
		PN_P_MonsterData.BossSkill boosSkill = this.monster.boosSkill;
		SsAnimation[] hitEffect = null;
		// With an empty skill list, hitEffect stays null.
		if (this.mOwner.mBossSkillList.Count > 0)
		{
			hitEffect = this.mOwner.mBossSkillList.ToArray();
		}
		float scale = this.monster.scale;
		PN_Effect tAttackEffect = null;
		PN_Effect.__hitTarget hitTarget = PN_Effect.__hitTarget.__MONSTER_AND_FORTRESS;
		float zOffset = -120f;
		ZUIView callEffectLayer = this.mOwner.GetCharacterLayer();
		string name = boosSkill.name;
		// Defaults are a z offset of −120 on the character layer. Some skills move further forward
		// to −600 or use another layer. An unmatched name creates no effect.
		switch (name)
		{
		case "岩投げ":
			tAttackEffect = new PN_Effect_MassiveRock();
			tAttackEffect.SetCollision(6);
			break;
		case "対地レーザー":
			tAttackEffect = new PN_Effect_GroundLaser();
			tAttackEffect.SetCollision(6);
			break;
		case "砂嵐":
			tAttackEffect = new PN_Effect_SandStorm();
			zOffset = -600f;
			tAttackEffect.SetCollision(6);
			break;
		case "墨":
			tAttackEffect = new PN_Effect_Ink();
			zOffset = -600f;
			callEffectLayer = this.mOwner.mRoot;
			break;
		case "腹太鼓":
			tAttackEffect = new PN_Effect_BellyDrum();
			tAttackEffect.SetCollision(6);
			break;
		case "火炎放射":
			tAttackEffect = new PN_Effect_FlameRadiation();
			tAttackEffect.SetCollision(6);
			break;
		case "吹雪":
			tAttackEffect = new PN_Effect_SnowStorm();
			zOffset = -600f;
			tAttackEffect.SetCollision(6);
			break;
		case "飲み込み":
			tAttackEffect = new PN_Effect_Engulfment();
			callEffectLayer = this.mOwner.GetEffectLayer();
			tAttackEffect.SetCollision(6);
			break;
		case "地震":
			tAttackEffect = new PN_Effect_EarthQuake();
			zOffset = -600f;
			tAttackEffect.SetCollision(6);
			break;
		case "早送り":
			tAttackEffect = new PN_Effect_FastForward();
			zOffset = -600f;
			break;
		case "感電":
			tAttackEffect = new PN_Effect_Shock();
			zOffset = -600f;
			tAttackEffect.SetCollision(6);
			break;
		case "サイクロン":
			tAttackEffect = new PN_Effect_Cyclone();
			zOffset = -120f;
			tAttackEffect.SetCollision(6);
			break;
		}
		if (tAttackEffect != null)
		{
			tAttackEffect.CreateAttackEffect(this.mOwner, hitEffect, callEffectLayer, this.site, shotPosition.x, shotPosition.y, zOffset, 1, boosSkill, scale, hitTarget, this);
			this.mOwner.mEffectList.Add(tAttackEffect);
		}
	}
	private void MakeSkillEffect()
	{
		this.DelSkillEffect();
		string partName = string.Empty;
		PN_P_MonsterData.BossSkill boosSkill = this.monster.boosSkill;
		ZUIView uIView = this.rootView;
		float n = this.monster.scale;
		string name = boosSkill.name;
		// Picks the charge effect class and the figure-hierarchy path of the part it follows. A
		// null or empty path leaves the choice of anchor to the effect.
		switch (name)
		{
		case "岩投げ":
			this.mChaegeEffect = new PN_ChargeEffect1();
			break;
		case "対地レーザー":
			this.mChaegeEffect = new PN_ChargeEffect();
			partName = "Translate/Figure/root/sp_center/body1/head/mouth4/shot";
			break;
		case "砂嵐":
			this.mChaegeEffect = new PN_ChargeEffect3();
			break;
		case "墨":
			this.mChaegeEffect = new PN_ChargeEffect();
			partName = "Translate/Figure/root/sp_center/head/mouth1/mouth2/mouth3/shot";
			n *= 0.7f;
			break;
		case "火炎放射":
			this.mChaegeEffect = new PN_ChargeEffect();
			partName = "Translate/Figure/root/sp_center/body/head/shot";
			this.mChaegeEffect.effectOffset = new Vector2(200f, 0f);
			this.mChaegeEffect.useEffectOffset = true;
			break;
		case "腹太鼓":
			this.mChaegeEffect = new PN_ChargeEffect();
			partName = "Translate/Figure/root/sp_center/null/body/shot";
			break;
		case "吹雪":
			this.mChaegeEffect = new PN_ChargeEffect7();
			break;
		case "飲み込み":
			this.mChaegeEffect = new PN_ChargeEffect();
			partName = "Translate/Figure/root/shot";
			break;
		case "地震":
			this.mChaegeEffect = new PN_ChargeEffect();
			partName = "Translate/Figure/root/shot";
			break;
		case "早送り":
			break;
		case "感電":
			this.mChaegeEffect = new PN_ChargeEffect11();
			uIView = this.mOwner.GetScaleingLayer();
			partName = null;
			break;
		case "サイクロン":
		{
			this.mChaegeEffect = new PN_CHargeEffect12();
			PN_CHargeEffect12 tCycloneCharge = (PN_CHargeEffect12)this.mChaegeEffect;
			// Frames 65 to 100 of this charge effect are set as its loop range.
			tCycloneCharge.loopStartFrame = 65;
			tCycloneCharge.loopEndFrame = 100;
			partName = "Translate/Figure/root/shot";
			break;
		}
		}
		if (this.mChaegeEffect != null)
		{
			this.mChaegeEffect.CreateAndStart(uIView, n, this.mOwner.mBossChargeList.ToArray(), this.mOwner.mBossSkillParticleList.ToArray(), partName, this);
		}
	}
	private void MoveSkillEffect()
	{
		if (this.mChaegeEffect != null)
		{
			this.mChaegeEffect.SyncPos();
		}
		// Runs on every Action call, so the charge effect and the particle track the moving shot
		// point.
		Vector2 shotPosition = this.GetShotPosition(true);
		if (this.mEffectParticle != null)
		{
			this.mEffectParticle.SetLocation(shotPosition.x, shotPosition.y);
		}
	}
	private void DelSkillEffect()
	{
		if (this.mChaegeEffect != null)
		{
			this.mChaegeEffect.Destroy();
		}
		if (this.mEffectParticle != null)
		{
			UnityEngine.Object.Destroy(this.mEffectParticle.gameObject);
			this.mEffectParticle = null;
		}
	}
	private void CancelSkillEffect()
	{
		this.DelSkillEffect();
		this.mSkilBeforeFlg = 0;
	}
	private IEnumerator IE_BossGoast()
	{
		// The ghost appears at the figure's "sp_center" part, 0.1 in front of the boss's depth.
		Vector2 _pos = base.GetPartPosition(true, "sp_center");
		PN_Effect tGoast = new PN_Effect();
		tGoast.Create(this.mOwner, this.mOwner.death_boss, this.mOwner.GetEffectLayer(), this.site, _pos.x, _pos.y, this.rootView.depth - 0.1f, 0f, 1f, 1f, 1, null);
		tGoast.rootView.AlignmentCenterTop();
		tGoast.rootView.AnchorCenterBottom();
		this.mOwner.mEffectList.Add(tGoast);
		// After 3.4 seconds the HP bar fades out over 0.3 and the ascension sound plays.
		yield return new WaitForSeconds(3.4f);
		PN_Motion.FadeOut(this.mUnitBar.mHpBar, 0f, 0.3f);
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Ascension_giant);
		yield return null;
		yield break;
	}
	public override bool IsDead()
	{
		// When life is above 0 this only answers false. Every call with life at or below 0 repeats
		// all the death steps that follow.
		if (this.lifeNow > 0f)
		{
			return false;
		}
		this.UpdateLifeNow();
		if (this.effectView != null)
		{
			UnityEngine.Object.Destroy(this.effectView.gameObject);
			this.effectView = null;
		}
		Vector2 screenLocation = this.GetScreenLocation();
		// The third argument is the screen x divided by 480, so x 240 gives 0.5.
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Giant_death, 1f, screenLocation.x / 480f);
		if (this.mDeckIndex != -1)
		{
			this.mOwner.player[this.site].mKillUnit[this.mDeckIndex] += 1;
		}
		// Only in game state 2, and only for a boss on site 1: it adds a kill and gives its soul
		// bonus to player[1 − 1], which is player 0.
		if (this.mOwner.mGameState == 2 && this.site == 1)
		{
			this.mOwner.kill++;
			this.mOwner.player[1 - this.site].GainFlareSoul(this.monster.soulBonus);
		}
		this.mOwner.OnUnitDied(this.mMurdererInfo, this);
		return true;
	}
	/// <summary>
	/// Names for the four values that mSkilBeforeFlg takes, in the same order.
	/// </summary>
	private enum __SKIL_FLG
	{
		__SKIL_NON = 0,
		__SKIL_COOLDOWN = 1,
		__SKIL_BEFORE = 2,
		__SKIL_WAIT = 3,
	}
}
