/*
 * Draws one summon button for a deck slot in a frame owned by PN_UI_UnitProducerFrame and keeps
 * its look in step with the player's state. Create builds the button with the monster icon,
 * cooldown arc, frame, type and rarity badges, summon cost and a hidden caution image, or only a
 * placeholder image when the slot is empty. Refresh takes the current line and shift flag and sets
 * interaction.abort and the colours from flare, cost and cooldown. OnClick, the Force methods and
 * the RecoverButton coroutine override that state. mCautionFlg keeps Refresh from changing the
 * enabled state until ForceCaution clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * @class PN_UI_UnitProducer
 * @brief 合成素材モンスター表示用-UIアトラス利用
 */
public class PN_UI_UnitProducer
{
	// owner object.
	public PN_UI_UnitProducerFrame mOwner;

	int mIndex;
	
	//ボタン情報
	public ZUIButton buttonView;

	//ユニーク情報
	public ZUIImage shapeView;				///< ユニークアイコン
	public ZUIImage highlightView;			///< 自分
	public ZUIImage costPointView;			///< コスト画像
	public ZUINumber costValueView;			///< コスト値
	
	//再使用待機情報
	public ZUIImage waitFrameView;			///< 再使用待機フレーム画像
	public ZUIMesh waitThumbView;			///< 再使用待機サムネイル
	public ZUIArc waitArcView;				///< 再使用待機メーター
	
	// ----追加要素----
	public ZUIImage reraIcon;
	public ZUIImage frameImage;
	public ZUIImage typeIcon;
	/// <summary>
	/// Stays null on the placeholder path, which lets ForceCaution return early for an empty slot.
	/// </summary>
	public ZUIImage mCautionImg;			// ユニットエラー表示用
	
	/// <summary>
	/// The line this slot belongs to. Refresh enables the button only when it equals the line
	/// passed in.
	/// </summary>
	int mLine;	
	
	/// <summary>
	/// Set by ForceCaution. While it is true, Refresh skips the enable and disable styling but
	/// still updates the cooldown arc.
	/// </summary>
	bool mCautionFlg;
	
	public PN_UI_UnitProducer( PN_UI_UnitProducerFrame tOwner )
	{
		this.mOwner = tOwner;
	}
	
	public void Hide()
	{
		buttonView.SetActive( false );
	}
	
	public void Show()
	{
		buttonView.SetActive( true );
	}
	
	public void Create( ZUIView tParent, float x, float y, int tIndex, int tLine, int tExtra, float tScale )
	{
		//■リソース生成
		CreateImageResources();
		
		mIndex = tIndex;
		mLine = tLine;
		
		//モンスターデータ
		PN_P_MonsterData data = mOwner.player.monsterData[tIndex];
		// An empty slot gets only a plain base image and returns, leaving buttonView and every
		// other view null. Refresh and ForceCaution return early for it, but Show, Hide and the
		// other Force methods expect a built button.
		if( data == null )
		{
			ZUIImage empty = tParent.AddView<ZUIImage>( "Empty Unit Button" );
			empty.SetAtlas( mOwner.atlas, "base1", true );
			empty.AlignmentLeftBottom();
			empty.AnchorLeftBottom();
			empty.SetScale( tScale );
			empty.SetLocation( x, y );
			return;
		}

		//■ボタン
		if (mOwner.owner.tutorialRentalMonsterDeckId == mIndex) {
			// The slot named by tutorialRentalMonsterDeckId gets the fixed name Button_Rental
			// instead of Button_<index>.
			buttonView = tParent.AddView<ZUIButton>( "Button_Rental" );
		} else {
			buttonView = tParent.AddView<ZUIButton>( "Button_" + mIndex );
		}
		buttonView.AlignmentLeftBottom();
		buttonView.AnchorLeftBottom();
		buttonView.SetCenter( 0.5f, 0.5f );
		buttonView.SetScale( tScale );
		int element = data.element;
		if( element > 4 ) element = 4;
		buttonView.SetAtlas( mOwner.atlas, "base1", true );
		buttonView.SetLocation( x, y );
		buttonView.state[0].SetColor( 0xffffffff ); //background( base_image )
		buttonView.state[1].SetColor( 0xffffffff ); //over
		buttonView.state[2].SetColor( 0xffffffff ); //active
		buttonView.state[2].SetColor( 0xffffffff ); //active
		buttonView.interaction.disableInTransition = true;
		buttonView.SetColor( 0xffffffff );
		buttonView.identity = "" + tIndex;
		buttonView.SetOnClickDelegate( OnClick );
		buttonView.SetColliderScale( 1f, 1.3f );

			//■image
			shapeView = buttonView.AddView<ZUIImage>( "Shape_" + data.id );
			shapeView.AlignmentCenter();
			shapeView.AnchorCenter();
			// The icon comes from the battle's sprite pool, indexed by the monster's sprite value.
			shapeView.SetTexture( mOwner.owner.mMonsterSpritePool[data.sprite].icon );
			shapeView.SetDepth( -10f );

			//■待機Arc
			waitArcView = buttonView.AddView<ZUIArc>( "ArcGage" );
			// The arc spans 0 to 1. Refresh, OnClick and IE_RecoverButton drive it later through
			// startPosition.
			waitArcView.SetTexture( PN_Resources.Load( "Textures/_Scene_30_Game/", "cooldown_mask_001", typeof(Texture2D) ) as Texture2D );
			waitArcView.direction = ZUIArc.ZUIDirection.Right;
			waitArcView.startPosition = 0f;
			waitArcView.endPosition = 1f;
			waitArcView.SetDepth( -15f );

			//■highlight
			highlightView = buttonView.AddView<ZUIImage>( "Highlight" );
			highlightView.AlignmentCenter();
			highlightView.AnchorCenter();
			highlightView.SetLocation( -5f, -5f );
			highlightView.SetAtlas( mOwner.atlas, "unit_highlight", true );
			highlightView.SetDepth( -3f );

		//■コスト
		int tElement = data.element;
		if( tElement > 3 )
		{
			tElement = 3;
		}
		
		// モンスターフレーム.
		ZUIImage image = buttonView.AddView<ZUIImage>( "IconFrame" );
		image.SetAtlas( mOwner.atlas, "frame", true );
		image.SetDepth( -15f );
		image.SetLocationY (-1);
		
		frameImage = image;
		
		// アイコン
		ZUIImage icon = image.AddView<ZUIImage>( "Icon" );
		icon.SetAtlas( mOwner.atlas, "type" + data.battleType, true );
		icon.AlignmentRightTop ();
		icon.AnchorRightTop ();
		icon.SetLocation( -4, 5 );
		
		typeIcon = icon;
		
		// レアリティ.
		reraIcon = image.AddView<ZUIImage>( "Rera" );
		reraIcon.SetAtlas( mOwner.rareAtlas, "rarity_small_" + string.Format( "{0:D2}", data.rarity ), true );
		reraIcon.AlignmentLeftTop ();
		reraIcon.AnchorLeftTop ();
		reraIcon.SetLocation( 6, 6 );
		// コスト値表示用ベースビュー
		ZUIView baseView = buttonView.AddView<ZUIView>( "CostBase" );
		baseView.AlignmentCenterBottom();
		baseView.AnchorCenterBottom();
		baseView.SetDepth( -10f );
		baseView.SetLocation( 0f, -8f );
		baseView.SetSize( 96f, 1f );
		
		// コストアイコン
		ZUIImage costImage = baseView.AddView<ZUIImage>( "CostIcon" );
		costImage.SetTexture( PN_Resources.Load( "Textures/_Scene_30_Game/", "frasco_001", typeof(Texture2D) ) as Texture2D );
		costImage.AlignmentLeftBottom();
		costImage.AnchorLeftBottom();
		costImage.SetLocation( 0f, -4f );
		
		costPointView = costImage;
		
		// コスト値
		costValueView = baseView.AddView<ZUINumber>( "CostLabel" );
		costValueView.AlignmentRightBottom();
		costValueView.AnchorRightBottom();
		costValueView.SetLocation( -3f, -5f );
		costValueView.SetAtlas( mOwner.numberAtlas );
		costValueView.SetFontSize( 28f );
		costValueView.SetColor( 0xffffffff );
		costValueView.SetDepth( -1f );
		// The shown cost is the base cost scaled by the player's percentage, so a cost of 10 with
		// 150 shows 15.
		costValueView.SetNumber( data.summonCost * mOwner.player.summonCostAvarage / 100 );
		costValueView.textSpace = -6f;

		// 警告
		mCautionImg = buttonView.AddView<ZUIImage>( "CautionImg" );
		mCautionImg.AlignmentCenter();
		mCautionImg.AnchorCenter();
		mCautionImg.SetTexture( PN_Resources.LoadTexture("TextureNew/06.monster/UI/", "caution") );
		// Hidden until ForceCaution(true). Its depth of -100 is the lowest among this button's
		// views.
		mCautionImg.SetActive( false );
		mCautionImg.depth = -100;
	}
	
	void CreateImageResources()
	{
	}
	
	/**
	 * @brief 再使用待機状態の描画更新
	 */
	public void Refresh( bool tShift, int tLine )
	{
		// Placeholder slots have no button, and nothing changes before the tutorial reaches
		// StartBattle.
		if( buttonView == null ) {return;}
		if( PN_TutorialManager.Instance.currentStatus < eTutorialStatus.StartBattle ) {return;}
		
		// flareSoul is divided by 100 and truncated, so 1250 gives 12: enough for a cost of 12 but
		// not 13.
		int flare = (int)(mOwner.player.flareSoul/100f);
		bool enoughFlare = flare >= mOwner.player.GetSummonCost( mIndex );
		// Any non-zero remaining cooldown counts as paused.
		bool pause = mOwner.player.GetCoolDownTimeNow( mIndex ) != 0;
		
		if( !mCautionFlg )
		{
			//探査中でないならば
			if( !tShift )
			{
				//同一ラインのほうが召喚可能。cost不足ではない。cooldownを消化している
				if( mLine == tLine )
				{
					// The button is enabled only when the slot is on the given line, flare covers
					// the cost and no cooldown remains. Otherwise abort is set and the views are
					// greyed just below.
					if( enoughFlare && !pause )					
					{
						buttonView.interaction.abort = false;
						
						// ステートを有効化に変更.
						shapeView.SetColor( 0xFFFFFFFF );
						highlightView.SetColor( 0xFFFFFFFF );
						costPointView.SetColor( 0xFFFFFFFF );
						costValueView.SetColor( 0xFFFFFFFF );
						reraIcon.SetColor( 0xFFFFFFFF );
						frameImage.SetColor( 0xFFFFFFFF );
						typeIcon.SetColor( 0xFFFFFFFF );
					}
					else
					{
						buttonView.interaction.abort = true;
					}
					
					if( buttonView.interaction.abort )
					{
						// 強制的にステートを無効化
						buttonView.state[3].SetColor( 0xFF7F7F7F );
						
						// ステートを無効化.
						shapeView.SetColor( 0xFF7F7F7F );
						highlightView.SetColor( 0xFF7F7F7F );
						costPointView.SetColor( 0xFF7F7F7F );
						costValueView.SetColor( 0xFF7F7F7F );
						reraIcon.SetColor( 0xFF7F7F7F );
						frameImage.SetColor( 0xFF7F7F7F );
						typeIcon.SetColor( 0xFF7F7F7F );
					}
				}
				//同一ラインではない（召喚不可）
				else
				{
					// The off-line and shift cases also grey the button, but they give the cost
					// icon and value 0x007F7F7F instead of 0xFF7F7F7F and leave the rarity icon
					// untouched.
					buttonView.interaction.abort = true;
					
					// 強制的にステートを無効化
					buttonView.state[3].SetColor( 0xFF7F7F7F );
					
					// ステートを無効化.
					shapeView.SetColor( 0xFF7F7F7F );
					highlightView.SetColor( 0xFF7F7F7F );
					costPointView.SetColor( 0x007F7F7F );
					costValueView.SetColor( 0x007F7F7F );
					frameImage.SetColor( 0xFF7F7F7F );
					typeIcon.SetColor( 0xFF7F7F7F );
				}
			}
			else
			{
				//マスコットが探査中ならば、召喚不可
				buttonView.interaction.abort = true;
				
				// 強制的にステートを無効化
				buttonView.state[3].SetColor( 0xFF7F7F7F );
				
				// ステートを無効化.
				shapeView.SetColor( 0xFF7F7F7F );
				highlightView.SetColor( 0xFF7F7F7F );
				costPointView.SetColor( 0x007F7F7F );
				costValueView.SetColor( 0x007F7F7F );
				frameImage.SetColor( 0xFF7F7F7F );
				typeIcon.SetColor( 0xFF7F7F7F );
			}
			
		}
		
		// クールダウン中ならば待機HUDを表示
		if( pause == false )
		{
			// The arc updates even in caution state. With 30 remaining of a 120 maximum the ratio
			// is 0.25, so startPosition becomes 0.75.
			waitArcView.gameObject.SetActive( false );
		}
		else
		{
			waitArcView.gameObject.SetActive( true );
			float time = (float)mOwner.player.GetCoolDownTimeNow( mIndex ) / (float)mOwner.player.GetCoolDownTimeMax( mIndex );
			waitArcView.startPosition = 1 - time;
		}
	}
	
	/**
	 * @brief 強制的に使用可とする
	 */
	public void ForceButtonEnable()
	{
		// Unlike Refresh, this ignores line, flare and cooldown, and it also hides the arc.
		buttonView.interaction.abort = false;
		
		// ステートを有効化に変更.
		shapeView.SetColor( 0xFFFFFFFF );
		highlightView.SetColor( 0xFFFFFFFF );
		costPointView.SetColor( 0xFFFFFFFF );
		costValueView.SetColor( 0xFFFFFFFF );
		reraIcon.SetColor( 0xFFFFFFFF );
		frameImage.SetColor( 0xFFFFFFFF );
		typeIcon.SetColor( 0xFFFFFFFF );
		
		// クールダウンビューを非表示
		waitArcView.gameObject.SetActive( false );
	}
	
	/**
	 * @brief 強制的に使用不可とする
	 */
	public void ForceButtonDisable()
	{
		// Leaves the cooldown arc as it is, so callers show or hide it themselves.
		buttonView.interaction.abort = true;
		
		// 強制的にステートを無効化
		buttonView.state[3].SetColor( 0xFF7F7F7F );
		
		// ステートを無効化.
		shapeView.SetColor( 0xFF7F7F7F );
		highlightView.SetColor( 0xFF7F7F7F );
		costPointView.SetColor( 0x007F7F7F );
		costValueView.SetColor( 0x007F7F7F );
		frameImage.SetColor( 0xFF7F7F7F );
		typeIcon.SetColor( 0xFF7F7F7F );
	}
	
	/**
	 * @brief 警告状態設定
	 * @param tCautionFlg	true:警告状態にする false:通常状態に戻す
	 */
	public void ForceCaution( bool tCautionFlg )
	{
		// 適応外ならはじく.
		if( mCautionImg == null ) return;
		
		if( tCautionFlg )
		{
			// Greys and blocks the button, then shows the caution image and hides the arc. The
			// flag keeps Refresh from re-enabling the button.
			ForceButtonDisable();
			
			// 警告表示をオンにする
			mCautionImg.SetActive( true );
			
			// クールダウンビューを非表示
			waitArcView.gameObject.SetActive( false );
			
			mCautionFlg = true;
		}
		else
		{
			// Clearing only hides the image, and the next Refresh restores the normal styling.
			mCautionFlg = false;
			
			// 警告表示をオフにする
			mCautionImg.SetActive( false );
		}
	}
	
	
	public void RecoverButton()
	{
		// The coroutine is hosted on the scene manager.
		PN_SceneManager.GetInstance().StartCoroutine( IE_RecoverButton() );
	}
	
	IEnumerator IE_RecoverButton()
	{
		// Counts frames, not seconds. The arc fills from 0 to 1 over 90 yielded frames, so the
		// duration depends on frame rate. Only after that is the button re-enabled and the arc
		// hidden.
		float tFrame = 90f;
		float tElapsedFrame = 0f;
		while( true )
		{
			if( tElapsedFrame >= tFrame )
			{
				waitArcView.startPosition = 1f;
				break;
			}
			waitArcView.startPosition = Mathf.Lerp( 0f, 1f, tElapsedFrame / tFrame );
			yield return null;
			++tElapsedFrame;
		}

		buttonView.interaction.abort = false;
		
		// ステートを有効化に変更.
		shapeView.SetColor( 0xFFFFFFFF );
		highlightView.SetColor( 0xFFFFFFFF );
		costPointView.SetColor( 0xFFFFFFFF );
		costValueView.SetColor( 0xFFFFFFFF );
		reraIcon.SetColor( 0xFFFFFFFF );
		frameImage.SetColor( 0xFFFFFFFF );
		typeIcon.SetColor( 0xFFFFFFFF );
		
		// クールダウンビューを非表示
		waitArcView.gameObject.SetActive( false );
	}
	
	/**
	 * @brief 召喚
	 */
	public void OnClick( ZUIPointer p )
	{
		// 操作中のインターフェイス
		if( mOwner.owner.isTDBlockedByTutorial ) {return;}
	
		// Only pointer state 0 summons, and abort is set before the delegate is called.
		if( p.state == 0 )
		{
			// 合成時の抑止
			buttonView.interaction.abort = true;
			
			if( mOwner.onClickDelegate != null )
			{
				// The frame's delegate receives this slot's index. The button is then greyed and
				// the arc shown empty at startPosition 0 for Refresh to advance.
				mOwner.onClickDelegate( mIndex );
				
				// 強制的に使用不可
				ForceButtonDisable();
				
				// クールダウンビューを表示
				waitArcView.gameObject.SetActive( true );
				
				// クールダウンの開始位置を0に設定
				float rate = 0;
				waitArcView.startPosition = rate;
			}	
		}
	}
}
