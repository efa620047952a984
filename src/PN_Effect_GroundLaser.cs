/*
 * Fires a laser tied to the boss's shot part. The base class plays the first clip; the laser clip
 * then starts once, either on the boss sprite's shot_start user key or when the boss animation
 * reaches frame 30. While a clip plays, the effect follows the scene object named shot. After the
 * laser starts, it runs collision each frame and ends when the clip stops.
 */
using UnityEngine;

public class PN_Effect_GroundLaser : PN_Effect_FlameRadiation
{
	protected SsSprite mBossSsSPrite;
	protected SsAnimation mChargeAnimation;
	protected SsAnimation mLeasrAnimation;

	bool					mStartCollision;

	ZUIView					mShotView;

	private GameObject		mShotNameObject;

	public PN_Effect_GroundLaser(){
	}

	public override void CreateAttackEffect(PN_Battle tOwner, SsAnimation[] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, __hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		base.CreateAttackEffect(tOwner, tAnimation, tBG, tSite, x, y, depth, tLoop, tSkillData, tScale, tHitTarget, tOwnerBoss);

		// GameObject.Find returns null when no active object has this name, and Action then ends
		// the effect at once.
		mShotNameObject	= GameObject.Find("shot");

		mChargeAnimation	= tAnimation[0];
		mLeasrAnimation		= tAnimation[1];

		mBossSsSPrite = mOwnerBoss.GetSprite();
		SsPart	mPart			= mBossSsSPrite.GetPart("shot");
		if(mPart != null){
			mPart.OnUserDataKey += DelegateAttackKeyframeCallback;
		}
	}

	public void DelegateAttackKeyframeCallback(SsPart part, SsAttrValueInterface value){
		SsUserDataKeyValue	kValue	= (SsUserDataKeyValue)value;
		if(kValue.String == "shot_start" && !mStartCollision){
			PlayAnimation (mLeasrAnimation, 1, mOwner.gameSpeed, ssSprite);
			SetCollision (5);

			mStartCollision = true;
		}
	}

	private void RemoveKeyframeCallback(){
		if(mBossSsSPrite != null){
			SsPart	lPart	= mBossSsSPrite.GetPart("shot");
			if(lPart != null){
				lPart.OnUserDataKey -= DelegateAttackKeyframeCallback;
			}
		}
	}

	protected override void DestroyEx(){
		// Unsubscribes from the boss sprite's part so that the boss animation no longer calls into
		// this effect after it is gone.
		RemoveKeyframeCallback();
	}

    public override bool Action(){
		if(mShotNameObject == null){
			return false;
		}

		//***** 修正１－１		エフェクトを２回表示するのを防ぐ
		if(mBossSsSPrite._animeFrame >= 30 && !mStartCollision){
			PlayAnimation (mLeasrAnimation, 1, mOwner.gameSpeed, ssSprite);
			SetCollision (5);

			mStartCollision = true;
		}

		//ボスの位置に合わせて移動させる
		if(IsPlayAnimation() )
		{		
			Vector3 lBasePos	= mShotNameObject.gameObject.transform.position;
			if (ssSprite != null) {
				// Keeps the sprite's own z, so only x and y follow the shot object.
				lBasePos.z			= ssSprite.gameObject.transform.position.z;
				ssSprite.gameObject.transform.position		= lBasePos;
			}
		}

		//***** 修正１－１		エフェクトを２回表示するのを防ぐ
		if(mStartCollision){
			//アニメーションが終了してたら、終了
			if(IsPlayAnimation())
			{
				GetCollision();
				return	true;
			}
			return	false;
		}

		return	true;
    }
}
