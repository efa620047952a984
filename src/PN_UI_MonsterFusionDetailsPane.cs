/*
 * Shows a fused monster's details by building on the base details pane. CreateFusionDetal stores
 * the icon and the before and after network records, then Create converts both records to the
 * display monster-data type and gives them to a cDetailPane as old and new. A tap on the root sets
 * a finish flag. isFinish is polled by the caller: it counts its own calls and starts WindowOut
 * once the flag is set or more than 45 calls have passed.
 */
using UnityEngine;

public class PN_UI_MonsterFusionDetailsPane : PN_UI_MonsterDetailsPane
{
	/// <summary>
	/// Scale that the fusion window applies to its monster icon.
	/// </summary>
	public const float ICON_SCALE = 1.2f;
	public const float ICON_POS_X = -220f;

	private ZUIImage mMonsterIcon;
	private PN_NetPlayerMonsterData mPlayerMonster;
	private PN_NetPlayerMonsterData mPlayerMonsterOld;
	private PN_P_MonsterData mPNPPlayerMonster;
	private PN_P_MonsterData mPNPPlayerMonsterOld;

	private bool mFinishFlag;
	/// <summary>
	/// Counts calls to isFinish. It is a call count, not a time.
	/// </summary>
	private int wait;


	public PN_UI_MonsterFusionDetailsPane()
	{
	}

	/// <summary>
	/// モンスターフュージョン画面の詳細用
	/// </summary>
	/// <param name="tParent">T parent.</param>
	/// <param name="tPlayerMonster">T player monster.</param>
	public void CreateFusionDetal( ZUIView tParent, ZUIImage tMonster, PN_NetPlayerMonsterData tPlayerMonster, PN_NetPlayerMonsterData tPlayerMonsterOld, int tLevel )
	{
		// These fields must be set before Create runs, because Create reads all three.
		mPlayerMonster = tPlayerMonster;
		mPlayerMonsterOld = tPlayerMonsterOld;
		mMonsterIcon = tMonster;

		// The monster id comes from the after-fusion record, and the call passes tNew false and
		// tLeftName true.
		Create( tParent, tPlayerMonster.monster_id, tLevel, false, true );
	}

	private void Create( ZUIView tParent, int tMonsterMasterId, int tLevel, bool tNew, bool tLeftName )
	{
		LoadAtlasImage();

		mRoot = tParent.AddView<ZUIView>( "FusionDetailsPaneRoot" );
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize( tParent.GetSize() );
		// The root keeps taps and does not pass them to its parent, so they reach OnClickDelegate.
		mRoot.interaction.enabled = true;
		mRoot.interaction.throwToParent = false;
		mRoot.SetOnClickDelegate( OnClickDelegate );

		mStateIcon = CreateMonsterIcon( mRoot, mMonsterIcon, tMonsterMasterId, true );

		mRoot.interaction.enabled = true;
		mRoot.interaction.throwToParent = false;

		mPNPPlayerMonster = ConvertPN_NetPlayerMonsterDataToPN_P_MonsterData( mPlayerMonster );
		mPNPPlayerMonsterOld = ConvertPN_NetPlayerMonsterDataToPN_P_MonsterData( mPlayerMonsterOld );

		mDetailPane = new cDetailPane( mMonsterDetailAtlas,
		                              mMonsterBattleTypeAtlas,
		                              mMonsterRarety68Atlas );
		mDetailPane.Create( mRoot, mPNPPlayerMonsterOld, mPNPPlayerMonster, tLeftName, tNew );
	}

	void OnFinishMotionOut( ZUITransition t )
	{
		// 汎用ビューを削除
		mRoot.Destroy();
	}

	//--------------------------------------------------
	//クリックされた時の処理を行う
	//--------------------------------------------------
	void OnClickDelegate( ZUIPointer p )
	{
		// タップが離されたら終わる
		if( p.state == (int)ZUIClickType.Always )
		{
			mFinishFlag = true;
		}
	}

	//----------------------------------------------------------
	//モンスターフュージョン時に必要
	//----------------------------------------------------------
	public bool isFinish()
	{
		wait++;
		// With no tap, calls 1 to 45 return false and the 46th returns true. Every call that
		// returns true also calls WindowOut.
		if(wait > 45 || mFinishFlag) {

			WindowOut();
			return true;
		}
		return false;
	}

}
