/*
 * Keeps at most one fortress-skill effect: CreateFortressBallet tears down the previous one,
 * notifies the battle, builds the subclass for the requested kind and calls its Create;
 * ProcessBallet runs Action and removes the effect once it returns false.
 */
using UnityEngine;
using System;

public class PN_BalletMan
{
	public PN_Ballet mBallet;
	private PN_Battle	mOwner;

	public void LoadBalletData()
	{
	}

	public void CreateFortressBallet( PN_Battle tOwner, ZUIView tBG, PN_UnitFortress tFortress, ballet.balletKind tKind )
	{
		mOwner = tOwner;
		// Runs before the notification and before mBallet is replaced, so the old effect's
		// coroutines stop and its views go first.
		BalletDestroy();

		mBallet = null;

		mOwner.OnFortressSkillPlayedByMission();

		switch( tKind )
		{
		case ballet.balletKind.__ElectricFan:
			mBallet = new PN_Ballet_ElectricFan();
			break;
		case ballet.balletKind.__Bomb:
			mBallet = new PN_Ballet_Bomb();
			break;
		case ballet.balletKind.__Magnifier:
			mBallet = new PN_Ballet_Magnifier();
			break;
		case ballet.balletKind.__HomingMissile:
			mBallet = new PN_Ballet_HomingMissile();
			break;
		case ballet.balletKind.__LASER:
			mBallet = new PN_Ballet_Laser();
			break;
		case ballet.balletKind.__Hypnogenesis:
			mBallet = new PN_Ballet_Hypnogenesis();
			break;
		case ballet.balletKind.__BigLight:
			mBallet = new PN_Ballet_BigLight();
			break;
		case ballet.balletKind.__TransferMachine:
			mBallet = new PN_Ballet_TransferMachine();
			break;
		}

		mBallet.Create( tOwner, tBG, tFortress );
	}

	public void ProcessBallet()
	{
		if ( ( mBallet != null ) && ( mBallet.Action() == false ) )
		{
			// Unity's overloaded null check treats a destroyed GameObject as null, and in that
			// case mBallet is kept.
			if ( mBallet.rootView.gameObject != null )
			{
				GameObject.Destroy( mBallet.rootView.gameObject );
				mBallet = null;
			}
		}
	}

	public void BalletDestroy()
	{
		if ( mBallet != null && mBallet.rootView != null )
		{
			if ( mBallet.rootView != null )
			{
				// Runs before the root is destroyed, so coroutines stop and subclasses can release
				// views kept outside rootView, such as the bomb view.
				mBallet.Destroy();
			}

			if ( mBallet.rootView.gameObject != null )
			{
				GameObject.Destroy( mBallet.rootView.gameObject );
				mBallet = null;
			}
		}
	}
}
