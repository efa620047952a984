/*
 * Builds and runs a monster detail popup. Create lays a dimmed full-screen layer over the play
 * area and puts a board on it. It fills the board with a name header, a parameter panel, a skill
 * list, the monster sprite with element, rarity and cost badges, and a description, then plays an
 * opening scale animation. The close and fusion buttons share OnButtonDelegate, which tells them
 * apart by their view names, and both paths end in Destroy, which removes the whole screen.
 * PN_CommonGauge draws the experience bar as a frame holding a fill whose width follows a 0–100
 * value.
 */
using UnityEngine;

public class PN_MonsterDetailWindow
{
	/// <summary>
	/// Called with no arguments after the window has already destroyed itself, so the receiver can
	/// move on to the fusion screen.
	/// </summary>
	public	delegate	void		OnToFusionDelegate		();

	const	int								mSkillMax					= 4;
			/// <summary>
			/// Created together with the window object; CreateMonsterSprite builds its views and
			/// Destroy releases them.
			/// </summary>
			PN_MonsterSpriteIcon			mSpriteIcon					= new PN_MonsterSpriteIcon();
			
			ZUIScreen						mWindowScreen;								// 親 Screen
			ZUIImage 						mBlackScreeen;								// 画面を覆う黒いウインドウ
			ZUIImage 						mDetailBoard;								// 詳細画面の板
			PN_Button						mButtonClose;								// 詳細画面を閉じる＜
	
			PN_Button						mButtonFusion;								// 合成画面へ行く＜
			ZUIImage 						mFusionText;								// 合成画面へ行く文字が乗った板

			PN_P_MonsterData				mMonsterData;								// モンスターのデータ
	/// <summary>
	/// Stays null unless Create builds the fusion button. OnButtonDelegate uses it only when
	/// PN_CommonUtility.mCallBack is null.
	/// </summary>
	protected	OnToFusionDelegate			mCallBack;									// 合成画面への移動を要求する
	
	// 作成
	public ZUIView Create( ZUIView tParent, PN_P_MonsterData tData, OnToFusionDelegate tCallBack, bool bFusionBtnEnable)
	{
		// Kept in a field because every Create helper below reads it instead of taking it as an
		// argument, so it must be set before any of them runs.
		mMonsterData = tData;																					// モンスターデータ取得
		
		// 詳細画面の親ビューの用意
		if(tParent == null)																						// 親がいない
		{
																												// 新しい画面を作る
			mWindowScreen				= ZUIScreen.Create2D( PN_SceneManager.GetPlayScreenWidth(), PN_SceneManager.GetPlayScreenHeight() );
			// With no parent, a standalone 2D screen sized to the play area is created. With a
			// parent, the screen becomes a child view and its size is set separately.
			mWindowScreen.name			= "DetailWindowScreen";
		}
		else																								// 指定画面があった
		{
																												// 詳細画面の親画面を決定
			mWindowScreen				= tParent.AddView<ZUIScreen>("DetailWindowScreen");
			mWindowScreen.SetSize( PN_SceneManager.GetPlayScreenSize() );
		}
		
		// 詳細画面の親画面がどこにでもあるようにする
		mWindowScreen.SetCameraDepth( 51.0f );
		// Fully transparent background, so only the black overlay below darkens what lies behind.
		mWindowScreen.SetBackgroundColor( 0x00000000 );
		
		// 操作できないように、黒板にしておく
		mBlackScreeen				= mWindowScreen.AddView<ZUIImage>("BlackScreen");
		// The overlay covers the whole screen and is the parent of the board, so every view of the
		// window hangs beneath it.
		mBlackScreeen.SetSize( mWindowScreen.GetSize() );
		mBlackScreeen.AlignmentCenter();
		mBlackScreeen.AnchorCenter();
		mBlackScreeen.SetColor( 0xAA000000 );
		mBlackScreeen.interaction.SetEnabled(true);
		
		// 詳細画面の板を置く
		mDetailBoard				= mBlackScreeen.AddView<ZUIImage>("DetailBoard");
		mDetailBoard.SetTexture( PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_window_base", typeof(Texture2D)) as Texture2D );
		mDetailBoard.AlignmentCenter();
		mDetailBoard.AnchorCenter();
		mDetailBoard.SetDepth( -1.0f );
		
		// 詳細画面を閉じるボタンを付ける
		mButtonClose				= mDetailBoard.AddView<PN_Button>();										// 右上にボタンを作る
		// Both buttons share OnButtonDelegate, and the name set below is what routes the click.
		mButtonClose.SetOnClickDelegate( new ZUIInteraction.OnClickDelegate(OnButtonDelegate));					// 押した時のデリゲートを設定
		mButtonClose.AlignmentRightTop();
		mButtonClose.AnchorCenter();
		mButtonClose.SetLocation( 0, 0 );
		mButtonClose.SetTexture( PN_Resources.Load("TextureNew/00.common/UI/dialog/", "btn_close", typeof(Texture2D)) as Texture2D );	// 画像を設定
		mButtonClose.name			= "Close";				// ボタンを押したら、デリゲートで処理を分岐するための名前を付ける
		mButtonClose.se				= PN_SoundADX.Cancel;
		mButtonClose.SetColliderScale( 1.5f );															// タッチ範囲をボタンより広くする
		
		// Even when the caller asks for the fusion button, it is dropped until ManualFusion is
		// unlocked. In that case mCallBack is never assigned and stays null.
		if(!PN_P_UnlockFactor.IsUnlocked(eUnlockFactorCategory.ManualFusion)){	bFusionBtnEnable = false;	}
		
		if(bFusionBtnEnable)																				// 合成が可能
		{
			// 詳細画面を表示して合成画面へ行くボタンを付ける
			mButtonFusion			= mDetailBoard.AddView<PN_Button>();										// ボタンを作る
			mButtonFusion.SetOnClickDelegate( new ZUIInteraction.OnClickDelegate(OnButtonDelegate));					// 押した時のデリゲートを設定
			mButtonFusion.AlignmentLeftTop();
			mButtonFusion.AnchorLeftTop();
			// Fixed pixel position on the board, measured from its left-top corner.
			mButtonFusion.SetLocation( 589, 386 );
			mButtonFusion.SetTexture( PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/btn_green", typeof(Texture2D)) as Texture2D );	// 画像を設定
			mButtonFusion.name		= "Fusion";				// ボタンを押したら、デリゲートで処理を分岐するための名前を付ける
			mButtonFusion.se		= PN_SoundADX.OK;
			// Only the vertical touch area is enlarged here, by 1.3, while the close button is
			// enlarged by 1.5 in both directions.
			mButtonFusion.SetColliderScale( 1.0f, 1.3f );			// タッチ範囲をボタンより広くする
			
			// The caption image is a child of the button, so it moves and scales with it.
			mFusionText				= mButtonFusion.AddView<ZUIImage>("FusionButtonText");
			mFusionText.SetTexture( PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/txt_power_up", typeof(Texture2D)) as Texture2D );
			mFusionText.AlignmentCenter();
			mFusionText.AnchorCenter();
			mFusionText.SetDepth(-0.1f);
			
			// 合成ボタンを押されたら、ポインターしか持っていないから
			// 合成画面へ行く処理にくれる 
			mCallBack		= tCallBack;
		}
		
		// 左上にモンスター名＜
		CreateMonsterName( mDetailBoard, -5, 40, 19 );
		
		// 右上にパラメータ（Lv, 強さ... ）＜
		CreateMonsterParameter( mDetailBoard, -1, 403, 19 );
		
		// 右下にスキル情報を表示する＜
		CreateMonsterSkill( mDetailBoard,     -1, 403, 189 );
		
		// 左下モンスターの絵＜
		CreateMonsterSprite( mDetailBoard,    -2, 36, 76, 332, 280 );
		
		// モンスターの解説
		ZUILabel NameLabel 				= mDetailBoard.AddView<ZUILabel>("Description");
		// The description is placed from the board's left-top corner below the sprite area, with
		// its line width limited to 380.
		NameLabel.AlignmentLeftTop();
		NameLabel.AnchorLeftTop();
		NameLabel.SetLocation(19, 391);
		NameLabel.SetDepth(-1);
		NameLabel.SetLineWidth(380);
		NameLabel.SetFont( PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont );
		NameLabel.SetFontSize(24);
		NameLabel.SetColor(0xFF390B00);
		// The text is taken straight from the monster data, with no label lookup.
		NameLabel.SetText( mMonsterData.description );
		
		
		// 移動してアニメーションさせながら開く
		OpenAnimation();
		
		// Always returns null; the created views are reached only through this object's fields.
		return null;
	}
	
	// 右上に表示するモンスターのパラメータ
	// Lv, Exp, 攻撃力, 体力, ランク
	private ZUIView CreateMonsterParameter( ZUIView tParent, float tDepth, float x, float y )
	{
		// パラメータボード---------------------------------------------------
		ZUIImage			NewParamBoard	= mDetailBoard.AddView<ZUIImage>("ParamBoard");
		NewParamBoard.SetTexture( PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_param_base", typeof(Texture2D)) as Texture2D );
		NewParamBoard.SetLocation( x, y );
		NewParamBoard.AlignmentLeftTop();
		NewParamBoard.AnchorLeftTop();
		NewParamBoard.SetDepth( tDepth );
		
		// パラメータボードの項目名表示
		ZUILabel	NewLabel		= PN_CommonUI.CreateNormalLabel( NewParamBoard, 24, PN_M_Label.Label("longload_lv"), "Lv Label" 			);
		NewLabel.AlignmentLeftTop();
		NewLabel.AnchorLeftTop();
		NewLabel.SetDepth( -1 );
		NewLabel.SetLocation( 20, 16 );
		
						NewLabel		= PN_CommonUI.CreateNormalLabel( NewParamBoard, 24, PN_M_Label.Label("longload_strength"), "power Label" 	);
		NewLabel.AlignmentLeftTop();
		NewLabel.AnchorLeftTop();
		NewLabel.SetDepth( -1 );
		NewLabel.SetLocation( 20, 51 );
		
						NewLabel		= PN_CommonUI.CreateNormalLabel( NewParamBoard, 24, "体　力"	, "Hp Label" 			);						// HP
		NewLabel.AlignmentLeftTop();
		NewLabel.AnchorLeftTop();
		NewLabel.SetDepth( -1 );
		NewLabel.SetLocation( 20, 77 );
		
						NewLabel		= PN_CommonUI.CreateNormalLabel( NewParamBoard, 24, "ランク名"		, "Rank Label" 			);
		NewLabel.AlignmentLeftTop();
		NewLabel.AnchorLeftTop();
		NewLabel.SetDepth( -1 );
		NewLabel.SetLocation( 20, 107 );
		
						// レベル　Lv 30 / 99＜
		{
			ZUILabel	NewLabel2					= NewParamBoard.AddView<ZUILabel>("Level/Max");
			NewLabel2.AlignmentRightTop();
			NewLabel2.AnchorRightTop();
			NewLabel2.SetLocation( -202, 15 );
			NewLabel2.SetDepth( -1 );
			NewLabel2.SetFontSize( 24 );
			NewLabel2.SetColor( 0xFFFFFEE7 );
			// Shows the current level over the cap; for example, level 30 with limitMaxLevel 99
			// gives "30/99".
			NewLabel2.SetText( mMonsterData.level +"/"+ mMonsterData.limitMaxLevel );
		}
		{
			// 経験値ゲージ <
			PN_CommonGauge	NewGauge					= new PN_CommonGauge();
			// The percentage is scaled to 0–100 and truncated before the gauge sees it. For
			// example, 0.456 becomes 45, giving a fill 120 × 0.45 = 54 pixels wide.
			NewGauge.Create( NewParamBoard,
				-1, 156, 14, 120, 20, (int)(mMonsterData.GetNowExperiencePercentage()*100) );
		}
		{
			ZUILabel	NewLabel2					= NewParamBoard.AddView<ZUILabel>("Exp%");
			NewLabel2.AlignmentRightTop();
			NewLabel2.AnchorRightTop();
			NewLabel2.SetLocation( -16, 15 );
			NewLabel2.SetDepth( -1 );
			NewLabel2.SetFontSize( 24 );
			NewLabel2.SetColor( 0xFFFFFEE7 );
			// Uses the same truncated value as the gauge, so bar and text agree, e.g. "45%".
			NewLabel2.SetText( ( (int)(mMonsterData.GetNowExperiencePercentage()*100) )+"%" );
		}

		// 攻撃力＜
		if(mMonsterData.BoostDPS > 0)
		{
			ZUILabel NewLabelAll = NewParamBoard.AddView<ZUILabel>("Dps Boost");
			NewLabelAll.AlignmentRightTop();
			NewLabelAll.AnchorRightTop();
			NewLabelAll.SetLocation(-20, 60);
			NewLabelAll.SetDepth(-1);
			NewLabelAll.SetFontSize(22);
			NewLabelAll.SetColor(0xFF43F11B);
			NewLabelAll.SetText("+" + mMonsterData.addBoostDps);
				{
					ZUILabel	NewLabel2					= NewLabelAll.AddView<ZUILabel>("Dps");
					NewLabel2.AlignmentLeftCenter();
					NewLabel2.AnchorRightCenter();
					NewLabel2.SetDepth( -1 );
					NewLabel2.SetFontSize( 22 );
					NewLabel2.SetColor( 0xFFFFFEE7 );
					// Casting to int drops the fraction, so dps 123.9 shows "123".
					NewLabel2.SetText( ((int)mMonsterData.dps).ToString() );
				}
		}
		else
		{
			ZUILabel NewLabel2 = NewParamBoard.AddView<ZUILabel>("Dps");
			NewLabel2.AlignmentRightTop();
			NewLabel2.AnchorRightTop();
			NewLabel2.SetLocation(-20, 60);
			NewLabel2.SetDepth(-1);
			NewLabel2.SetFontSize(22);
			NewLabel2.SetColor(0xFFFFFEE7);
			NewLabel2.SetText( ((int)mMonsterData.dps).ToString() );
		}
		
		// ＨＰ
		if(mMonsterData.BoostHP > 0)
		{
			ZUILabel NewLabelAll = NewParamBoard.AddView<ZUILabel>("Hp Boost");
			NewLabelAll.AlignmentRightTop();
			NewLabelAll.AnchorRightTop();
			NewLabelAll.SetLocation(-20, 91);
			NewLabelAll.SetDepth(-1);
			NewLabelAll.SetFontSize(22);
			NewLabelAll.SetColor(0xFF43F11B);
			NewLabelAll.SetText("+" + mMonsterData.addBoostHP);
				{
					ZUILabel	NewLabel2					= NewLabelAll.AddView<ZUILabel>("Hp");
					NewLabel2.AlignmentLeftCenter();
					NewLabel2.AnchorRightCenter();
					NewLabel2.SetDepth( -1 );
					NewLabel2.SetFontSize( 22 );
					NewLabel2.SetColor( 0xFFFFFEE7 );
					NewLabel2.SetText( mMonsterData.hp.ToString() );
				}
		}
		else
		{
			ZUILabel NewLabel2 = NewParamBoard.AddView<ZUILabel>("Hp");
			NewLabel2.AlignmentRightTop();
			NewLabel2.AnchorRightTop();
			NewLabel2.SetLocation(-20, 91);
			NewLabel2.SetDepth(-1);
			NewLabel2.SetFontSize(22);
			NewLabel2.SetColor(0xFFFFFEE7);
			NewLabel2.SetText( mMonsterData.hp.ToString() );
		}
		
		// ランク
		if(mMonsterData.boost < 7)
		{
			ZUILabel NewLabel2 = NewParamBoard.AddView<ZUILabel>("Rank");
			NewLabel2.AlignmentRightTop();
			NewLabel2.AnchorRightTop();
			NewLabel2.SetLocation(-20, 124);
			NewLabel2.SetDepth(-1);
			NewLabel2.SetFontSize(22);
			NewLabel2.SetColor(0xFF43F11B);
			NewLabel2.SetText( mMonsterData.GetRankStr() );
		
			// Help buttons in this file share one pattern: a button with the dummy texture,
			// centred on the view it covers, sized to it, given depth -100, and named after the
			// item it covers.
			PN_UI_HelpButton helpBtn = NewLabel2.AddView<PN_UI_HelpButton>("pn_button");
				helpBtn.AlignmentCenter();
				helpBtn.AnchorCenter();
				helpBtn.SetTexture( PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D );
				helpBtn.depth	= -100;
				helpBtn.SetLocation( 0, 0 );
				helpBtn.SetSize(NewLabel2.size);
				helpBtn.name	= "Monster_Rank_Label";
				helpBtn.SetColliderScale( 1.0f, 1.3f );
				// Collider padding extends the tap area beyond the rank label's own size.
				helpBtn.SetColliderPadding(235, 0, 0, 10);
		}
		return NewParamBoard;
	}

	// 右下に表示するモンスターのスキル
	// スキル名、スキルの効果
	private ZUIView CreateMonsterSkill( ZUIView tParent,  float tDepth, float x, float y )
	{
		ZUIImage	NewBoard					= mDetailBoard.AddView<ZUIImage>("SkillBoard");
		NewBoard.SetTexture( PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_skill_base", typeof(Texture2D)) as Texture2D );
		NewBoard.SetLocation( x, y );
		NewBoard.AlignmentLeftTop();
		NewBoard.AnchorLeftTop();
		NewBoard.SetDepth( tDepth );
		
		
		// The first skill name sits at y 46 and each next one 37 lower, giving 46, 83, 120 and 157
		// for four skills.
		float currentY									= 46;
		
		PN_M_MonsterPassiveSkillData[] mSkillList		= mMonsterData.GetDispSkillTable();				// スキルのデータを取得
		foreach(PN_M_MonsterPassiveSkillData skillData in mSkillList)
		{
			// The list ends at its first null entry, so any entries after a null are not shown.
			if(skillData == null)																			// スキルがない
			{
				break;																						// スキルの表示は終わり
			}
			
			ZUILabel SkillName 		= NewBoard.AddView<ZUILabel>("Skill Name ");
			SkillName.AlignmentLeftTop();
			SkillName.AnchorLeftTop();
			SkillName.SetLocation(17, currentY);
			SkillName.SetDepth(-1);
			SkillName.SetFont( PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont );
			SkillName.SetColor(0xFFFFFEE7);
			SkillName.SetFontSize(20);
			SkillName.SetText( skillData.name );
			
			currentY += 37;
			
			// スキル名にヘルプボタン
			PN_UI_HelpButton NewButton = PN_UI_HelpButton.CreateHelpButton(SkillName, "Monster_Skill_Label");		// ヘルプの窓とやりとりして、スキル名と、スキル詳細をヘルプメッセージ定義名で入れ替えるようにデリゲータを取っておく
			// The placeholders in the help text are replaced per skill, so one help entry serves
			// every skill name and description.
			NewButton.AddChangeWord("[Monster_Skill]", skillData.name);
			NewButton.AddChangeWord("[Monster_Skill_Detail]", skillData.description);
		}
		return NewBoard;
	}

	// 左上にモンスターのアイコンと名前
	// 「モンスター名」
	private ZUIView CreateMonsterName( ZUIView tParent, 
		float tDepth, float x, float y)
	{
		ZUIImage NewBoard 				= tParent.AddView<ZUIImage>("NameBoard");
		NewBoard.SetTexture( PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_name_base", typeof(Texture2D)) as Texture2D );
		NewBoard.SetLocation(x, y);
		NewBoard.AlignmentLeftTop();
		NewBoard.AnchorLeftTop();
		NewBoard.SetDepth(tDepth);
		
		// The battle-type icon is picked from this atlas by a sprite name that PN_CommonUtility
		// derives from battleType.
		ZUIAtlas	mElementIconAtlas		= PN_Resources.Load("Textures/_Scene_Common/", "MonsterBattleTypeIconAtlas", typeof(ZUIAtlas)) as ZUIAtlas;
		
		// モンスターの戦闘タイプアイコンの表示
		ZUIImage NewIcon 				= NewBoard.AddView<ZUIImage>("BattleType Icon");
		string iconName					= PN_CommonUtility.GetBattleTypeIconTextureName(mMonsterData.battleType);
		NewIcon.SetAtlas( mElementIconAtlas, iconName, true );
		NewIcon.AlignmentLeftCenter();
		NewIcon.AnchorCenter();
		NewIcon.SetLocationX(20);
		NewIcon.SetDepth(-1);
		{
			PN_UI_HelpButton helpBtn = NewIcon.AddView<PN_UI_HelpButton>("pn_button");
			helpBtn.AlignmentCenter();
			helpBtn.AnchorCenter();
			helpBtn.SetTexture( PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D );
			helpBtn.depth	= -100;
			helpBtn.SetLocation( 0, 0 );
			helpBtn.SetSize(NewIcon.size);
			helpBtn.name	= "Monster_Type_Icon";
			// Collider padding widens the help button's touch area past the icon's own size.
			helpBtn.SetColliderPadding(0, 290, 0, 0);
		}
		
		// モンスター名
		ZUILabel NewLabel 				= NewBoard.AddView<ZUILabel>("Monster Name");
		NewLabel.AlignmentLeftCenter();
		NewLabel.AnchorLeftCenter();
		// The name starts 54 pixels from the board's left edge, to the right of the icon placed at
		// x 20.
		NewLabel.SetLocation(54,0);
		NewLabel.SetDepth(-1);
		NewLabel.SetFont( PN_Resources.Load("Fonts/", "PNFont_Kurokane", typeof(ZUIFont)) as ZUIFont );
		NewLabel.SetFontSize(30);
		NewLabel.SetColor(0xFFFFFEE7);
		NewLabel.SetText( mMonsterData.name );
		
		return NewBoard;
	}
	
	
	//	モンスターの図鑑の絵
	//	足元に影
	//	右上に属性
	//	左下にレアリティ。
	//	右下に仲間にするコスト
	private ZUIView CreateMonsterSprite( ZUIView tParent, 
		float tDepth, float x, float y, float w, float h)
	{
		// Both atlases are loaded on every call and used only for the badges around the sprite.
		ZUIAtlas mElementIconAtlas		= PN_Resources.Load("Textures/_Scene_Common/", "MonsterElementIconAtlas", typeof(ZUIAtlas)) as ZUIAtlas;
		ZUIAtlas mRarityIconAtlas		= PN_Resources.Load("TextureNew/00.common/UI/rarity/rarity_large", "rarity_large", typeof(ZUIAtlas)) as ZUIAtlas;
		
		ZUIView NewView					= tParent.AddView<ZUIView>("Monster View");
		NewView.AlignmentLeftTop();
		NewView.AnchorLeftTop();
		NewView.SetLocation(x, y);
		NewView.SetSize(w,h);
		NewView.SetDepth(tDepth);
		
		// The sprite icon is built inside the w × h view. Dragging and tap-to-detail are switched
		// off, and taps go to OnSpriteTapDelegate instead.
		ZUIView NewImage = mSpriteIcon.Create( NewView, -1, 1, mMonsterData, "Victory", true, PN_MonsterSpriteIcon.ProcessType._Non);
		mSpriteIcon.SetDragInputEnable(false);
		mSpriteIcon.SetTapToDetailEnable(false);
		mSpriteIcon.SetTapOtherDelegate(new ZUIInteraction.OnClickDelegate(OnSpriteTapDelegate));
		NewImage.SetLocationY(-20);
		
		
		ZUIImage NewShadow = NewImage.AddView<ZUIImage>("Monster Shadow");		// 図鑑の足元に影
		NewShadow.SetTexture( PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_shadow", typeof(Texture2D)) as Texture2D );
		// The shadow's width follows the monster's collision width, and its bottom edge sits on
		// the sprite's bottom edge.
		NewShadow.SetSizeX(mMonsterData.collision.x);
		NewShadow.AlignmentCenterBottom();
		NewShadow.AnchorCenterBottom();
		NewShadow.SetDepth(-0.01f);
		
		// 属性アイコン
		string[] iconNameList			= new string[]{ "icon_elem_zero", "icon_elem_zero", "icon_elem_fire", "icon_elem_water", "icon_elem_tree"}; // UVに合わせて<
		// element is used directly as the index, and values above 4 are clamped to 4. For example,
		// element 7 shows "icon_elem_tree", while 0 and 1 both map to "icon_elem_zero".
		int iconNoIdx					= mMonsterData.element;
		if(iconNoIdx > 4)
		{					iconNoIdx = 4;	}
		ZUIImage elementIcon 			= NewView.AddView<ZUIImage>("Element Icon");
		elementIcon.SetAtlas( mElementIconAtlas, iconNameList[iconNoIdx], true );
		elementIcon.AlignmentRightTop();
		elementIcon.AnchorRightTop();
		elementIcon.SetDepth(-3);
		{
			PN_UI_HelpButton helpBtn = elementIcon.AddView<PN_UI_HelpButton>("pn_button");
			helpBtn.AlignmentCenter();
			helpBtn.AnchorCenter();
			helpBtn.SetTexture( PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D );
			helpBtn.depth	= -100;
			helpBtn.SetLocation( 0, 0 );
			helpBtn.SetSize(elementIcon.size);
			helpBtn.name	= "Monster_Element_Icon";
			helpBtn.SetColliderScale( 1.2f, 1.4f );
		}

		
		// レアリティアイコン
		ZUIImage rarityIcon 			= NewView.AddView<ZUIImage>("Rarity Icon");
		rarityIcon.AlignmentLeftBottom();
		rarityIcon.AnchorLeftBottom();
		// The sprite name is built by appending rarity to a fixed prefix; for example, rarity 3
		// selects "rarity_large_03".
		rarityIcon.SetAtlas( mRarityIconAtlas, "rarity_large_0"+ mMonsterData.rarity, true );
		rarityIcon.SetLocation(-8,8);
		rarityIcon.SetDepth(-3);
		{
			PN_UI_HelpButton helpBtn = rarityIcon.AddView<PN_UI_HelpButton>("pn_button");
			helpBtn.AlignmentCenter();
			helpBtn.AnchorCenter();
			helpBtn.SetTexture( PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D );
			helpBtn.depth	= -100;
			helpBtn.SetLocation( 0, 0 );
			helpBtn.SetSize(rarityIcon.size);
			helpBtn.name	= "Monster_Rarity_Icon";
			helpBtn.SetColliderPadding(0, 80, 0, 0);
		}
		
		// 仲間にするコスト
		CreateCost( NewView, mMonsterData.summonCost, -3 );
		
		return NewView;
	}
	
	// 魂の数字を作る
	ZUIView CreateCost( ZUIView tParent, int cost, float tDepth )
	{
		// The cost number is anchored at the parent's right-bottom with a strong outline. The soul
		// icon is its child, so it follows the number's position.
		ZUILabel cost_num = tParent.AddView<ZUILabel>("SouCost Label");
		cost_num.AlignmentRightBottom();
		cost_num.AnchorRightBottom();
		cost_num.SetDepth(tDepth);
		cost_num.SetFontSize(30);
		cost_num.SetColor(0xFFFFFEE7);
		cost_num.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		cost_num.SetEffectColor(0xFF390B00);
		cost_num.SetText(cost.ToString());
		
		ZUIImage cost_icon				= cost_num.AddView<ZUIImage>("Soul Icon");
		cost_icon.SetTexture( PN_Resources.Load("Textures/_Scene_Common/MonsterDetail/img_soul", typeof(Texture2D)) as Texture2D );
		cost_icon.AlignmentLeftCenter();
		cost_icon.AnchorRightCenter();
		cost_icon.SetDepth( tDepth );
		// The icon is offset 8 pixels from the label's right-centre anchor.
		cost_icon.SetLocation( -8, 0);
		
		return cost_num;
	}
	
	// 破棄
	public void Destroy()
	{
		// Tears down the close button and the sprite icon first, then immediately destroys the
		// screen's game object, which removes every child view with it.
		if(mButtonClose != null)
		{	mButtonClose.Destroy();	}
		if(mSpriteIcon != null)
		{	mSpriteIcon.Destroy();	}
		if(mWindowScreen != null)
		{	MonoBehaviour.DestroyImmediate(mWindowScreen.gameObject);	}
	}

	// ボタン押した時のデリゲート
	private void OnButtonDelegate( ZUIPointer p )
	{
        // Only pointer events whose state equals ZUIClickType.Always are handled; any other state
        // returns at once.
        if (p.state != (int)ZUIClickType.Always)
        {	return;	}
		
		// Routes by the names given in Create: "Close" and "Fusion".
		if(p.name == "Close")
		{
			Destroy();
		}
		else if(p.name == "Fusion")	// 「合成画面へ行く」を押したら---------
		{
			// With no callback set anywhere, pressing fusion does nothing: the window stays open
			// and no monster is stored.
			if( mCallBack == null && PN_CommonUtility.mCallBack == null )
			{	return;	}
			
			// The monster is stored globally before Destroy, so the callback can still read it
			// after the window is gone.
			PN_CommonUtility.mFusionBaseMonster			= mMonsterData;

			Destroy();
			
			// The global callback wins when both are set; mCallBack runs only when
			// PN_CommonUtility.mCallBack is null.
			if(PN_CommonUtility.mCallBack != null)
			{
				PN_CommonUtility.mCallBack();		// コールバック関数呼出
			}
			else if(mCallBack != null)
			{
				// 閉じる、どの画面でもここで親窓に移動を要求する
				mCallBack();
			}
		}
	}

	// モンスターを押した時のデリゲート
	private void OnSpriteTapDelegate( ZUIPointer p )
	{
        // Same state filter as OnButtonDelegate.
        if (p.state != (int)ZUIClickType.Always)
        {	return;	}
				
		// The tap only logs a message; no animation is changed here.
		Debug.Log("モンスターアニメ：喜び ⇒ アイドルループ");
	}
	
	// 出るアニメーション
	private void OpenAnimation()
	{
		// motion
		ZUIMotion mm = ScriptableObject.CreateInstance<ZUIMotion>();
		// Only the board is animated. The black overlay appears at full size immediately while the
		// board grows over 0.2 seconds.
		mm.duration			= 0.2f;
		mm.scale.enabled 	= true;				// Enable scaling
		mm.scale.SetStart( 0.8f );				// Start at 0.8
		mm.scale.SetEnd( 1.0f );				// End at 1.0
		mm.scale.delay		= 0.0f;				// Motion starts immediately
		mm.scale.curve		= ZUICurve.EaseInOut; // Normal easing	
		mm.scale.place 		= ZUIPlace.Relative;	// Use relative scale
		
		// Play the motion on the view's transition component
		mDetailBoard.transition.Play( mm );
		
		// 効果音鳴らす
		PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Window_deployment );
	}
	
	// 閉じるアニメーション
	private void CloseAnimation()
	{
		// Create a new motion instance
		ZUIMotion mm = ScriptableObject.CreateInstance<ZUIMotion>();
	
		// Setup the motion parameters
		mm.duration			= 0.2f;
		// Shrinks the board from full size to nothing over 0.2 seconds.
		mm.scale.enabled   	= true;					// Enable scaling
		mm.scale.SetStart( 1.0f );					// Start at 1.0
		mm.scale.SetEnd( 0.0f );					// End at 0.0
		mm.scale.delay		= 0.0f;					// Motion starts immediately
		mm.scale.curve		= ZUICurve.EaseInOut; 	// Normal easing	
		mm.scale.place 		= ZUIPlace.Relative;		// Use relative scale
		
		// Set a delegate to be called when the transition finishes
		mDetailBoard.transition.SetOnFinishDelegate( new ZUITransition.OnFinishDelegate(OnCloseDelegate));
	
		// Play the motion on the view's transition component
		mDetailBoard.transition.Play( mm );
	}
	
	// アニメーションで閉じるの終わり
	private void OnCloseDelegate( ZUITransition tTransition )
	{
		// Closing through the animation ends in the same Destroy as the close button.
		Destroy();
	}
}

/// 外部の経験値クラス
public class PN_CommonGauge
{
		/// <summary>
		/// The fill image, a child of mGaugeFrame.
		/// </summary>
		ZUIImage			mGauge;
		ZUIImage			mGaugeFrame;
	
	public PN_CommonGauge()
	{
		
	}

	// 構築
	public ZUIView Create( ZUIView tParent, float tDepth, float x, float y, float w, float h, float tValue )
	{
		// tValue is read as a percentage, and values above 100 are clamped so the fill never
		// exceeds the frame's width.
		if( tValue > 100.0f )
		{	tValue = 100.0f;	}
		
		// ゲージの枠
		mGaugeFrame							= tParent.AddView<ZUIImage>("GaugeFrame");
		mGaugeFrame.SetTexture( PN_Resources.Load("Textures/_Scene_Common/patch_gauge_frame_8x18", typeof(Texture2D)) as Texture2D );
		mGaugeFrame.SetBorder(8,8,0,0);
		mGaugeFrame.AlignmentLeftTop();
		mGaugeFrame.AnchorLeftTop();
		mGaugeFrame.SetLocation(x, y);
		mGaugeFrame.SetSize(w,h);
		mGaugeFrame.SetDepth(tDepth);
		
		
		// 経験値ゲージ
		mGauge 								= mGaugeFrame.AddView<ZUIImage>("Gauge");						// 土台に経験値ゲージ
		mGauge.SetTexture( PN_Resources.Load("Textures/_Scene_Common/patch_gauge_8x14", typeof(Texture2D)) as Texture2D );
		mGauge.SetBorder(8,8,0,0);
		mGauge.AlignmentLeftCenter();
		mGauge.AnchorLeftCenter();
		// The fill is inset 1 pixel from the left and is 4 pixels shorter than the frame. Its
		// width is w scaled by the value: w 120, h 20 and value 45 give 54 × 16.
		mGauge.SetLocation(1, 0);
		mGauge.SetSizeY(h-4);
		mGauge.SetSizeX(w * (tValue/100.0f) );
		mGauge.SetDepth(-0.1f);
		
		
		// Returns the frame, the root of both images.
		return mGaugeFrame;
	}
	
	// 破棄する
	public void Destroy()
	{

		// Destroying the frame's game object also removes the fill, which is its child.
		if( mGaugeFrame != null)
		{	MonoBehaviour.DestroyImmediate(mGaugeFrame.gameObject);	}
	}
	
}
