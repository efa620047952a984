/*
 * Extends the flame radiation effect with an instant kill. When the head01 part of its sprite
 * reaches a user-data key numbered 1, every non-player monster whose collision box overlaps that
 * part takes 999999 damage. Fortresses and monsters past the action states are skipped. The effect
 * ends as soon as its animation stops.
 */
using UnityEngine;

public class PN_Effect_Engulfment : PN_Effect_FlameRadiation
{
	SsPart								mHeadPart;

	public PN_Effect_Engulfment(){
	}

	public void DelegateAttackKeyframeCallback(SsPart part, SsAttrValueInterface value)
	{
		SsUserDataKeyValue	kValue	= (SsUserDataKeyValue)value;
		if (kValue.Num == 1)
		{
			for (int i = 0; i < mOwner.mUnitList.Count; i++)
			{
				//来襲隊からのダメージはない
				if (mOwner.mUnitList[i].site == (int)GameSys.Game.site._PLAYER)
				{
					continue;
				}
				//砦
				if (mOwner.mUnitList[i] is PN_UnitFortress)
				{
					continue;
				}
				//兵士
				PN_UnitMonster	lMonster	= ((PN_UnitMonster)mOwner.mUnitList[i]);

				if (lMonster.mUnitState > (int)GameSys.Unit.unitState.__STATE_ACTION)
				{
					continue;
				}

				// ダメージを与える！
				float vVal			= 30f * mAttackEffectScale;
				// The part's x offset is folded to the left of rootView and then shifted right by
				// 30 × scale, for example 60 at scale 2.
				Vector2	lPos			= GetPartPosition(false, "head01", ssSprite, mAttackEffectScale);
				Vector2	lTmpCenter, lTmpCollV;
				SsSprite	monsterSprite	= lMonster.GetSsSpriteView();

				var	lTf					= mHeadPart.IntersectsByAABB(	new Vector2(lMonster.GetCollisionCenter().x,		lMonster.GetCollisionCenter().y),
					new Vector2(lMonster.monster.collision.x,	lMonster.monster.collision.y),
					new Vector2(rootView.location.x - Mathf.Abs(lPos.x) + vVal,	rootView.location.y),
					0, mAttackEffectScale, true, out lTmpCenter, out lTmpCollV);

				// ダメージ与えて消したらもうだめだ
				// マスターの大きさで判断する！Inheritedなんてもの信じちゃダメだ！
				if (lTf)
				{
					monsterSprite.DrawBoundingBox = true;
					lMonster.ReceiveDamageByKyoshin(999999, mHitEffect, 0, 0);
				}
			}
		}
	}

	protected override void Prepare()
	{
		base.Prepare();

		// Runs from the base CreateAttackEffect after the sprite exists. Without a head01 part,
		// the kill never happens.
		mHeadPart					= ssSprite.GetPart("head01");
		if (mHeadPart != null)
		{
			mHeadPart.OnUserDataKey += DelegateAttackKeyframeCallback;
		}
	}

	public override bool Action(){
		//アニメーションが終了したら削除
		if(IsPlayAnimation()){
			return	true;
		}
		return	false;
	}
}
