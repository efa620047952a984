/*
 * Keeps the effect alive until its animation and its mTimer countdown have both ended, running
 * collisions meanwhile.
 */
using UnityEngine;
using System;

public class PN_Effect_FreezeAction : PN_Effect
{

	public PN_Effect_FreezeAction(){
	}
    public override bool Action(){
		//アニメーションが終了し、なおかつ、一定時間終了したら削除
		if(!IsPlayAnimation()	&& mTimer == 0)
		{
			return	false;
		}
		if (mTimer > 0) {
			--mTimer;
		}

		if(mCollisionFlg)
		{
			GetCollision();
		}

		return	true;
    }
}
