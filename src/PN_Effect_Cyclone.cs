/*
 * Runs a boss skill in which a vertical wind column plays three intro clips, then drifts left
 * while hitting non-player-site units it overlaps. Construction builds the view tree and starts
 * the first clip. Each GetCollision call first advances the clip phase, then tests units inside a
 * band mColWidth wide that ends at the figure's x. Monsters of battle_type 3 are not damaged but
 * captured into CycloneData, which swings them around the column, shifts them vertically and kills
 * them after a fixed number of updates. Action moves the column only in the main phase; once
 * mMoveX falls below zero, it kills every captured monster and ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_Effect_Cyclone : PN_Effect_SandStorm
{
	/* 竜巻の半径 */
	private const float mCYCLON_RADIUS = 80f;

	/* 竜巻表示アニメーション */
	private SsAnimation mSmoleCyclone;

	/* アニメ用の配列 */
	private SsAnimation [] mAnimationArray;

	/* 当たり判定幅 */
	protected float		mColWidth		= 150;

	/** 本当の竜巻に関する情報 */
	private List<CycloneData> mCycloneDataList = new List<CycloneData>();

	private enum EffectPhase {
		_NON	 		= 0,
		_INTRO_1		,
		_INTRO_2		,
		_MAIN			,
	}

	/// <summary>
	/// Phase of the clip sequence. IsCollision also uses it to decide whether units are tested at
	/// all.
	/// </summary>
	private EffectPhase		mNowPhase		= EffectPhase._INTRO_1;

	public override void CreateAttackEffect(PN_Battle tOwner, SsAnimation [] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, __hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		mHitTarget = tHitTarget;
		mOwnerBoss = tOwnerBoss;
		mOwner = tOwner;
		mBG = tBG;
		mAttackEffectScale = tScale;
		mAnimationArray = tAnimation;
		mSmoleCyclone = tAnimation[0];


		// SetParameta also sets yo, the per-frame drift used by Action. The damage and knockback
		// it writes are reassigned from the raw parameters just below.
		SetParameta(tSkillData);

		//エフェクト発生
		//スキルの生成
		dbgout("PN_Effect_SandStorm create");


		mDamage = tSkillData.parameter[0];
		mKnockBack = tSkillData.parameter[1];

		rootView													= tBG.AddView<ZUIView>("BOSS SKILL Effect");
		rootView.AlignmentCenterTop();
		rootView.AnchorCenterTop();
		rootView.SetSize(mColWidth ,tBG.GetSize().y);
		rootView.SetDepth(depth);
		// The column starts at the boss's x, not at the x argument; x is only stored in position.
		rootView.SetLocationX(mOwnerBoss.rootView.location.x);

		position												= x;
		line													= y;

		//wave
		figureView												= rootView.AddView<ZUIView> ("Figure");
		figureView.AlignmentCenterBottom();
		figureView.AnchorCenterBottom();
		figureView.SetSize (rootView.GetSize ());
		figureView.SetCenter (0.5f, 0.8f);
		figureView.SetScale (mAttackEffectScale);

		var	lObj							= figureView.AddView<ZUIView> ("ssa view");
		lObj.AlignmentCenterBottom ();
		lObj.AnchorCenterBottom ();
		lObj.SetLocationY (-240f);

		ssSprite												= lObj.AddComponent<SsSprite> ();
		// Resetting to _NON lets this call play clip 0 once and move to _INTRO_1. With fewer than
		// three clips, nothing plays here.
		mNowPhase												= EffectPhase._NON;
		UpdateAnimation();


		// Right Image
		mStormImage												= figureView.AddView <ZUIImage>("first strom");

		mStormImage.AlignmentCenterTop ();
		mStormImage.AnchorCenterTop ();
		mStormImage.SetColor (0x00ffaa00);
		mStormImage.SetSize (figureView.GetSize());
		mStormImage.SetDepth (-150f);

		// Action and GetCollision do nothing until this flag is set.
		isAttackStart											= true;
		mStromColliderImage										= null;
	}


	/// <summary>
	/// アニメーション更新.
	/// </summary>
	/// <returns></returns>
	private bool	UpdateAnimation()
	{
		if (mAnimationArray == null)
		{
			return	false;
		}

		//アニメーションがなくなるまで終了しない
		int lArrayNum = mAnimationArray.Length;
		if (IsPlayAnimation())
		{
			return	false;
		}

		// With fewer than three clips the phases never advance, so the column never moves and never
		// carries units. Indexes 1 and 2 are read later, so a phased skill needs at least three
		// clips.
		if (lArrayNum < 3)
		{
			//イントロ無し、単体パラメータの場合
			return	false;
		}

		// Each finished clip moves the sequence on. Clips 0 and 1 play once; clip 2 starts with
		// PlayCount 0, and from then on the phase stays _MAIN, where this method returns true
		// without changing anything.
		switch (mNowPhase)
		{
		case	EffectPhase._NON		:
			PlayAnimation( mAnimationArray[0], 0, mOwner.gameSpeed, ssSprite);
			ssSprite.PlayCount										= 1;
			mNowPhase												= EffectPhase._INTRO_1;
			break;

		case	EffectPhase._INTRO_1		:
			PlayAnimation( mAnimationArray[1], 0, mOwner.gameSpeed, ssSprite);
			mNowPhase												= EffectPhase._INTRO_2;
			ssSprite.PlayCount										= 1;
			break;

		case	EffectPhase._INTRO_2		:
			PlayAnimation( mAnimationArray[2], 0, mOwner.gameSpeed, ssSprite);
			ssSprite.PlayCount										= 0;
			mNowPhase												= EffectPhase._MAIN;
			break;

		case	EffectPhase._MAIN		:
			break;

		default:
			break;
		}

		return	true;
	}

	protected override void SetParameta(PN_P_MonsterData.BossSkill tSkillData)
	{
		dbgout (" set param PN_Effect_Cyclone ");

		// int 型にキャスト
		mDamage = (int)tSkillData.parameter[0];
		mKnockBack = (int)tSkillData.parameter[1];

		// Drift per frame is the knockback parameter divided by 30. For example, a parameter of 60
		// moves the column 2 units left each main-phase frame.
		yo = tSkillData.parameter [1] / 30f;
	}

	protected override void ActionEnd()
	{
		// Called when mMoveX goes negative. Every captured monster gets KillMonster, however far
		// its swing has run.
		foreach (CycloneData data in mCycloneDataList) {
			data.KillMonster ();
		}
	}

	private bool	IsCollision()
	{
		// Units are tested in every phase after clip 0 has started. _NON and any unknown value
		// mean no hits.
		switch (mNowPhase)
		{
		case	EffectPhase._NON		:
			return	false;

		case	EffectPhase._INTRO_1		:
			break;

		case	EffectPhase._INTRO_2		:
			break;

		case	EffectPhase._MAIN		:
			break;

		default:
			return	false;
		}
		return	true;
	}

	public override bool Action()
	{
		// mMoveX works as remaining travel. Each main-phase frame subtracts yo; once it is
		// negative, captured monsters are killed and returning false ends the effect.
		if (mMoveX < 0f) {
			//-1で消滅
			ActionEnd ();
			return false;
		}

		if (isAttackStart == false) {
			return true;
		}

		// Only the main phase moves the column. During the intros it stays at the boss's x.
		if (mNowPhase == EffectPhase._MAIN) {
			var p = figureView.GetLocation ();
			figureView.SetLocationX (p.x - yo);

			mMoveX -= yo;
		}

		// After construction, UpdateAnimation is only called from GetCollision, so the phase
		// sequence advances only while mCollisionFlg is set.
		if (mCollisionFlg) {
			GetCollision ();
		}

		return	true;
	}

	public override void GetCollision()
	{
		if (isAttackStart == false) {
			return;
		}

		// Advancing the phase first means the check below sees the phase of the clip now playing.
		UpdateAnimation();

		if (!IsCollision())
		{
			return;
		}

		Vector2 p = figureView.GetLocation ();

		// Integer division after truncating gameSpeed: 1 gives 75 frames, 2 gives 37, and 1.5 also
		// gives 75.
		int	lEffectTime	= 75 / (int)mOwner.gameSpeed;
		for (int i = 0; i < mOwner.mUnitList.Count; i++)
		{
			// Units on the player site are never touched by the column.
			if (mOwner.mUnitList [i].site == (int)GameSys.Game.site._PLAYER) {
				continue;
			}

			if (mOwner.mUnitList[i] is PN_UnitFortress)
			{
				PN_UnitFortress lFort	= (PN_UnitFortress)mOwner.mUnitList [i];
				//ダメージを与える
				var lowPos	= p.x - mColWidth;
				var highPos	= p.x;
				var unitPos	= lFort.GetCollisionCenterX();
				if( lowPos < unitPos && unitPos < highPos ){
					// Fortresses take mDamage on every call while inside the band, with no
					// capture.
					lFort.ReceiveDamageWaitRateSplit(null, mDamage, 0, false, 0);
				}

			}

			else
			{
				//ダメージを与える
				PN_UnitMonster lMonster	= (PN_UnitMonster)mOwner.mUnitList [i];
				// Monsters still appearing, in rolling attack, past the action states or already
				// in the cyclone state are left alone. The last check keeps a monster in that
				// state from being captured again.
				if (lMonster.mUnitState == (int)GameSys.Unit.unitState.__STATE_APPEAR)
				{
					continue;
				}
				if (lMonster.mUnitState == PN_Unit.STATE_ROLLING_ATTACK)
				{
					continue;
				}
				if (lMonster.mUnitState > (int)GameSys.Unit.unitState.__STATE_ACTION)
				{
					continue;
				}
				if (lMonster.mUnitState == PN_Unit.STATE_CYCLONE)
				{
					continue;
				}

				var lowPos	= p.x - mColWidth;
				var highPos	= p.x;
				var unitPos	= lMonster.GetCollisionCenterX();
				if( lowPos < unitPos && unitPos < highPos ){
					// battle_type 3 monsters are captured instead of damaged; each gets its own
					// CycloneData added to the list.
					if (lMonster.monster.master.battle_type == 3)
					{
						lMonster.ReceiveCyclone();

						var lombie	= new CycloneData(lMonster);
						lombie.SetSSA(mSmoleCyclone, mBG);

						mCycloneDataList.Add(lombie);
					}
					else
					{
						// Other monsters take mDamage with mKnockBack on every call in which they
						// stay inside the band.
						lMonster.ReceiveDamageByKyoshin(mDamage, mHitEffect - 1, mKnockBack, lEffectTime);
					}
				}
			}
		}

		// Captured monsters are positioned by this class only in the main phase.
		if (mNowPhase == EffectPhase._MAIN) {
			foreach (var data in mCycloneDataList) {
				data.Update (figureView.GetLocation (), mCYCLON_RADIUS);
			}
		}
	}

	/// <summary>
	/// Per-monster swing state. Each Update adds 12 to mRound, so after 68 positioning updates (816
	/// / 12) the 69th call kills the monster.
	/// </summary>
	private class CycloneData{
		private const int mRoundAdd		= 12;
		private const int mRoundMax		= 816;
		private const float mAddYMax	= 650;

		private PN_UnitMonster	mMonster;
		private float 			mAddY;
		private int				mRoundOffset;
		private int				mRound;
		private bool			mDead	= false;

		public CycloneData(PN_UnitMonster tmons){
			monster	= tmons;
		}

		public PN_UnitMonster monster {
			set { 
				mMonster		= value;
				// Random.Range with ints excludes the upper bound, giving a starting angle of 0 to
				// 119 degrees so captured monsters swing out of step.
				mRoundOffset	= Random.Range (0, 120);
				// Step per update is 650 / (816 / 12) = 650 / 68 ≈ 9.56, so a full swing lowers
				// the view's y by 650 in total.
				mAddY			= mAddYMax / (mRoundMax / (float)mRoundAdd);
			}
			get { 
				return	mMonster; 
			}
		}

		public void SetSSA( SsAnimation tSsa, ZUIView tParent ){
		}

		public void Update( Vector2 tCenter, float tCycronRadius ){
			if (mDead) {
				return;
			}

			mRound += mRoundAdd;
			if (mRound > mRoundMax) {
				KillMonster ();
				return;
			}

			// Example: mRound 12 with offset 78 gives 90°, sin 1, scale 1.3 and x = centre + 80.
			// Scale always stays within 0.7 to 1.3.
			float lR		= (float)mRound + (float)mRoundOffset;
			float lSinR		= Mathf.Sin(lR * Mathf.Deg2Rad);
			float lScale	= 1.0f + 0.3f * lSinR;
			mMonster.rootView.SetScale (lScale);

			float lRandD	= tCycronRadius * lSinR;
			mMonster.rootView.SetLocationX ( tCenter.x + lRandD );
			mMonster.rootView.SetLocationY ( mMonster.rootView.GetLocation().y - mAddY);
		}

		public void KillMonster(){
			//修正１-３	ダメージによるモンスターすり抜けを防ぐ
			if (mMonster != null)
			{
				// mDead only stops Update; KillMonster itself deals this damage each time it is
				// called with a monster set.
				mMonster.ReceiveNonEffectDamage(null, 99999);
				mDead	= true;
			}
		}
	}

}
