/*
 * Builds the "my data" dialog on its own screen: a dimming mask, a framed dialog with an avatar
 * icon button and a change button, a name field with a change button, the player id, and a
 * character with a speech balloon, all faded in together. Changing the icon and renaming each run
 * a network coroutine on the root. mOpenAvaterSelectWindow and mIsRename act as locks, so neither
 * action can start, and the dialog cannot close, while either is set. A successful icon fetch
 * opens the avatar selection window on the same screen and passes it this instance.
 * ModifyPlayerIcon rebuilds the icon button from PN_Player. A successful rename updates
 * PN_Player.playerName and the farm label passed to the constructor.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// 自分のデータを見る、名前とアバターを変更する画面
/// </summary>
public class PN_UI_MyDataWindow {

	// アイコン枠、ボタンなどのサイズ
	private const float ICON_SIZE = 115f;

	private const int NAME_CHANGE_CODE = -1137;	// UI上で指定した場合、変更が完了したらUpdateMypage用の変数にかえられる特殊なコード

	private ZUITextField mPlayerNameText;
	private ZUIView mRoot;
	private ZUIImage mFrame;
	private ZUIImage mBGMaskImage;
	/// <summary>
	/// Set when a rename passes validation and cleared when the server reply arrives. While true,
	/// the other actions and closing are refused.
	/// </summary>
	private bool mIsRename;
	/// <summary>
	/// The farm screen's name label, overwritten here after a successful rename.
	/// </summary>
	private ZUILabel mMyFarmPlayerNameTextLabel;
	private ZUIScreen mNameChangeScreen;

	/// <summary>
	/// This class sets this flag back to false only when the icon request fails. While it is true,
	/// changing the icon, renaming and closing are all refused.
	/// </summary>
	public bool mOpenAvaterSelectWindow;

	private ZUIView mParentView;
	private PN_Button mIconButton;

	// コンストラクタ
	public PN_UI_MyDataWindow (ZUILabel myFarmPlayerNameTextLabel, ZUIView tParentView)
	{
		mMyFarmPlayerNameTextLabel = myFarmPlayerNameTextLabel;
		mParentView = tParentView;
		mOpenAvaterSelectWindow = false;
	}

	//--------------------------------------------------
	//自分のデータ変更画面
	//--------------------------------------------------
	public void CreateChangeNameWindow(){

		// スクリーンの追加
		mNameChangeScreen = mParentView.AddView<ZUIScreen>("NameChangeScreen");
		mNameChangeScreen.AlignmentCenter();
		mNameChangeScreen.AnchorCenter();
		
		mNameChangeScreen.SetSize(PN_SceneManager.GetPlayScreen().GetSize());
		
		mNameChangeScreen.interaction.enabled = true;
		// The screen keeps taps instead of passing them to its parent, so views under the dialog
		// get no input.
		mNameChangeScreen.interaction.throwToParent = false;
		mNameChangeScreen.cameraDepth = 60;
		
		// 画面で表示するビューの追加
		mRoot = mNameChangeScreen.AddView<ZUIView>("NameChangeView");
		mRoot.SetSize(mNameChangeScreen.GetSize());
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetDepth(-100);
		
		// マスク画像の追加（ほかの画面部分を見えなくする）
		mBGMaskImage = mRoot.AddView<ZUIImage>("BGMaskImage");
		mBGMaskImage.AlignmentCenter();
		mBGMaskImage.AnchorCenter();
		mBGMaskImage.SetSize(mRoot.size);
		mBGMaskImage.SetColor(0x99000000);
		
		// フォント
		var tFont = PN_Resources.Load( "Fonts/", "PNFont_Seura", typeof( ZUIFont ) ) as ZUIFont;
		
		// フレーム画像の追加（背景画像＋グレーと赤のボタン）
		mFrame =  PN_CommonUI.CreateDialogView(mRoot, new Vector2(763, 405), PN_M_Label.Label( "myData_title" ) , "Close",this.CloseChangeNameWindow);


		#region mDateView 上記のViewの左×右にのviewを作り左装飾を作る

		// 左の装飾
		ZUIView tAvatarView = mFrame.AddView<ZUIView>("AvaterView");
		tAvatarView.AlignmentCenter();
		tAvatarView.AnchorLeftCenter();
		tAvatarView.SetSize(300, mFrame.size.y);
		tAvatarView.SetDepth(mFrame.GetDepth() - 10);
		tAvatarView.SetLocationX(-341);
		
		// アバターの表示
		CreateAvaterButton(tAvatarView);
		tAvatarView.SetSizeX(mIconButton.size.x);
		

		// アバター説明ラベル
		var tAvatarLabel		= PN_CommonUI.CreateNormalLabel(tAvatarView, 24, PN_M_Label.Label("myData_AvaterLabel"), "AvaterText");
		tAvatarLabel.AlignmentCenter();
		tAvatarLabel.AnchorCenterTop();
		tAvatarLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
		tAvatarLabel.SetLocationY(-92);

		// 変更ボタン
		var tAvatarButtonTexture	= PN_Resources.Load("Sprites/99_Common/", "btn_brown/btn_M_brown", typeof(Texture2D)) as Texture2D;
		var tAvatarButton			= tAvatarView.AddView<PN_Button>();
		tAvatarButton.depth			= -20;
		tAvatarButton.SetTexture(tAvatarButtonTexture);
		// The change button and the icon itself both go to ChangePlayerIcon.
		tAvatarButton.SetOnClickDelegate(this.ChangePlayerIcon);
		tAvatarButton.AlignmentLeftCenter();
		tAvatarButton.AnchorLeftTop();

		ZUILabel tAvatarButtonLabel	= tAvatarButton.AddLabel( PN_M_Label.Label("myData_changeLabel") );
		tAvatarButtonLabel.SetFontSize( 27f );
		tAvatarButtonLabel.SetColor( 0xFFFFFEE7 );
		tAvatarButtonLabel.SetEffectColor(0xFF390B00);
		tAvatarButtonLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Shadow);
		tAvatarButtonLabel.SetShadowScale(2, 2);
		tAvatarButtonLabel.SetShadowOffset(2, 2);

		// ボタン位置を調整
		float tAvatarButtonY = mIconButton.size.y / 2 + 20;
		tAvatarButton.SetLocationY(tAvatarButtonY);
		tAvatarButton.SetSize(ICON_SIZE, 52);
		tAvatarButton.SetColliderScale(1.3f);
 
		#endregion
 
		#region mRightView アバターの横(上記のmDataView)に

		// 右側に表示するView
		ZUIView mRightView = mFrame.AddView<ZUIView>("PlayerData");
		mRightView.SetSize(500, mFrame.size.y);
		mRightView.AlignmentCenterTop();
		mRightView.AnchorLeftTop();
		mRightView.SetLocationX(-188);

		// プレイヤー画面を変更
		var tPlayerNameText = PN_CommonUI.CreateNormalLabel( mRightView,24, PN_M_Label.Label("myData_playerName"), "PlayerNameText");
		tPlayerNameText.AlignmentLeftCenter();
		tPlayerNameText.AnchorLeftTop();
		tPlayerNameText.SetFontSize(24);
		// Uses the avatar label's y so both column headings line up.
		tPlayerNameText.SetLocation(4f, tAvatarLabel.location.y);

		var nameChangeTexture = PN_Resources.Load( "Textures/_Scene_Common/MyData/name_base", typeof( Texture2D ) ) as Texture2D;
		var nameChangeTextureImage = mRightView.AddView<ZUIImage>("PlayerNameBaseImage");
		nameChangeTextureImage.AlignmentLeftCenter();
		nameChangeTextureImage.AnchorLeftTop();
		nameChangeTextureImage.SetTexture(nameChangeTexture);
		nameChangeTextureImage.SetBorder( 18, 18, 18, 18 );
		nameChangeTextureImage.SetSize( 403, 49 );
		// The name base sits 12 below the bottom of the heading label.
		nameChangeTextureImage.SetLocationY( tPlayerNameText.location.y+tPlayerNameText.size.y+12);
		
		mPlayerNameText = nameChangeTextureImage.AddView<ZUITextField>("PlayerNameText");
		mPlayerNameText.SetSize( 257 , nameChangeTextureImage.size.y - 10 );
		mPlayerNameText.AlignmentLeftCenter();
		mPlayerNameText.AnchorLeftCenter();
		mPlayerNameText.SetLocationX( 15f );
		mPlayerNameText.label.SetTextAlignment( ZUILabel.ZUITextAlignment.Normal );
		mPlayerNameText.label.SetColor( 0xFFFFFEE7 );
		mPlayerNameText.placeholder.SetTextAlignment( ZUILabel.ZUITextAlignment.Normal );
		mPlayerNameText.placeholder.SetColor(0xFFFFFFFF);
		// The current name is only a placeholder. Rename reads mPlayerNameText.text, never this
		// placeholder.
		mPlayerNameText.placeholder.text = PN_Player.playerName;
		mPlayerNameText.SetColliderPadding(20, 10, 50, 10);

		// 名前変更ボタン
		PN_Button tNameChangeButton = mRightView.AddView<PN_Button>("NameChangeButton");
		tNameChangeButton.depth = mRightView.GetDepth();
		tNameChangeButton.SetTexture(tAvatarButtonTexture);
		tNameChangeButton.SetOnClickDelegate(this.Rename);
		tNameChangeButton.AlignmentLeftCenter();
		tNameChangeButton.AnchorLeftTop();

		ZUILabel tNameChangeButtonLabel	= tNameChangeButton.AddLabel( PN_M_Label.Label( "myData_changeLabel" ) );
		tNameChangeButtonLabel.SetFontSize( 27f );
		tNameChangeButtonLabel.SetColor( 0xFFFFFEE7 );
		tNameChangeButtonLabel.SetEffectColor(0xFF390B00);
		tNameChangeButtonLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Shadow);
		tNameChangeButtonLabel.SetShadowScale(2, 2);
		tNameChangeButtonLabel.SetShadowOffset(2, 2);

		tNameChangeButton.SetSizeY(nameChangeTextureImage.size.y);

		tNameChangeButton.SetSizeX(ICON_SIZE);
		
		// x is the base width minus the button width, 403 - 115 = 288. y is copied from the base,
		// so the button ends flush with the right end of the name base.
		var tMyDataButtonViewLocation = nameChangeTextureImage.GetSize();
		tMyDataButtonViewLocation.x -= tNameChangeButton.size.x ;
		tMyDataButtonViewLocation.y = nameChangeTextureImage.location.y ;
		tNameChangeButton.SetLocation(tMyDataButtonViewLocation);
		
		tNameChangeButton.SetDepth(-10);
		tNameChangeButton.SetColliderPadding(10, 10, 50, 10);


		// プレイヤーID表示（名前変更の下に）
		var tPlayerIdText	= PN_CommonUI.CreateNormalLabel( mRightView, 24, PN_M_Label.Label( "myData_playerId" ), "PlayerIdTitleLabel");
		tPlayerIdText.AlignmentLeftCenter();
		tPlayerIdText.AnchorLeftTop();
		tPlayerIdText.SetLocation(4f, 16);
		
		// プレイヤーID
		var tPlayerId					= tPlayerIdText.AddView<ZUILabel>("PlayerIdTitleLabel");
		tPlayerId.AlignmentLeftTop();
		tPlayerId.AnchorLeftTop();
		tPlayerId.text					= PN_Player.playerId.ToString();
		tPlayerId.SetTextAlignment( ZUILabel.ZUITextAlignment.Center );
		tPlayerId.SetFontSize( 24f );
		tPlayerId.SetFont( tFont );
		tPlayerId.SetColor( 0xFF390B00 );
		tPlayerId.SetLocation(4, 41);


		#endregion


		#region mCharView

		// キャラクター表示用にView作成（今回はスペースの都合で右側にのみ表示させる）
		var tCharaView = mFrame.AddView<ZUIView>("Char View");
		tCharaView.AlignmentCenter();
		tCharaView.AnchorLeftTop();
		tCharaView.SetSize(300, 200);
		tCharaView.SetLocation(234, -54);

		// テスト仕様		飼育監１
		var tCaprerImage = tCharaView.AddView<ZUIImage>("CharaImage");
		var tCaprerTexture = PN_Resources.Load("TextureNew/00.common/UI/", "chara/chara_020404", typeof(Texture2D)) as Texture2D;
		tCaprerImage.SetTexture(tCaprerTexture);
		tCaprerImage.AlignmentRightCenter();
		tCaprerImage.AnchorRightCenter();
		tCaprerImage.SetLocation(-22, -2);
		tCaprerImage.SetScale(0.8f, 0.8f);


		// 吹き出し追加
		var tBillImage = tCharaView.AddView<ZUIImage>("balloon");
		var tBillTexture = PN_Resources.Load("Textures/_Scene_Common/MyData/hukidashi_7", typeof(Texture2D)) as Texture2D;
		tBillImage.SetTexture(tBillTexture);
		tBillImage.AlignmentCenter();
		tBillImage.AnchorRightTop();
		tBillImage.SetLocation(-78, 5);
		tBillImage.SetSize(261, 111);

		// 吹き出し内ラベル
		var tBillLabel = tBillImage.AddLabel(PN_M_Label.Label("myData_charText"));
		tBillLabel.SetFontSize(21);
		tBillLabel.SetLineWidth(190);
		tBillLabel.SetSize(190, 67);
		tBillLabel.SetLocation(-4, 4);
		tBillLabel.AlignmentCenter();
		tBillLabel.AnchorCenter();
		tBillLabel.SetFont( tFont );
		tBillLabel.effectType = ZUIRenderer.ZUIEffectType.None;
		tBillLabel.SetColor(0xFF390B00);
		tBillLabel.SetLineSpace(0.5f);
		tBillLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Normal);
		#endregion



		// The mask fade and the frame's window-in start together.
		PN_Motion.FadeIn(mBGMaskImage,0.0f, 0.3f);
		PN_Motion.WindowIn(mFrame);
		

	}

	/// <summary>
	/// Rebuilds the icon button under its current parent, using the icon type and id now stored in
	/// PN_Player.
	/// </summary>
	public void ModifyPlayerIcon()
	{
		ZUIView tParentView = mIconButton.GetParent();
		// 今のボタンを破棄
		mIconButton.DestroyImmediate();

		CreateAvaterButton(tParentView);
	}

	/// <summary>
	/// アバターアイコンを生成する。
	/// ・ボタンだったり、画像だったり・・・
	/// </summary>
	/// <param name="tParentView">T parent view.</param>
	private void CreateAvaterButton(ZUIView tParentView)
	{
		if( this.mIconButton != null )
		{
			this.mIconButton.DestroyImmediate();
		}

		// PN_Player.icon_graphic_type is cast to eAvaterIconType. The new button replaces the
		// field and gets the same click handler.
		this.mIconButton = PN_CommonFactory.CreateAvaterIconButton((eAvaterIconType)PN_Player.icon_graphic_type, PN_Player.icon_graphic_id, tParentView);
		mIconButton.SetOnClickDelegate(this.ChangePlayerIcon);
		mIconButton.AlignmentLeftCenter();
		mIconButton.AnchorLeftTop();
		mIconButton.SetSize(ICON_SIZE, ICON_SIZE);
		mIconButton.SetLocationY(-55);
		mIconButton.SetDepth(-20);
		mIconButton.SetColliderScale(1.4f, 1.0f);
		mIconButton.SetColliderPadding(0, 0, 45, 10);

		try
		{
			// 大きさ調整
			if( this.mIconButton.transform.childCount > 0 )
			{
				for( int i = 0; i < this.mIconButton.transform.childCount; i++ )
				{
					var tchild = this.mIconButton.transform.GetChild( i );
					var tView = tchild.GetComponent<ZUIView>();
					tView.SetSize(this.mIconButton.size);
				}
			}
		}
		catch(Exception e)
		{
			PN_Debug.Log(e);
		}
	}

	public void ChangePlayerIcon(ZUIPointer p)
	{
		//すでに画面が開いている、操作可能でないなら通さない
		if(mIsRename || mOpenAvaterSelectWindow)
		{
			return;
		}
		
		
		// The lock is set before the request starts, so taps while it is pending are refused. Only
		// the failure path below clears it.
		mOpenAvaterSelectWindow = true;
		
		//ここからバトンタッチするぞおおお
		mRoot.StartCoroutine(this.IE_NetGetAvaterIcon());
	}

	private IEnumerator IE_NetGetAvaterIcon()
	{
		//アイコン取得ＡＰＩ
		PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI();
		// The API is set up before the connect coroutine runs, and the outcome is read afterwards
		// from PN_Network.isSuccess.
		tAPI.GetIconData();
		
		//ネットワークコネクト
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork(this.mRoot));
		
		if(!PN_Network.isSuccess)
		{
			mOpenAvaterSelectWindow = false;
			yield break;
		}
		
		// The selection window opens on the same screen and receives this instance along with the
		// fetched icon list.
		PN_UI_AvaterSelectWindow tAvaterWindow = new PN_UI_AvaterSelectWindow(this.mNameChangeScreen, this);
		tAvaterWindow.CreateAvaterSelectWindow(tAPI.getIconData.player_icons);

	}

	public void CloseChangeNameWindow(ZUIPointer p)
	{
		if (mOpenAvaterSelectWindow)
		{
			return;
		}
		
		// 名前変更画面;
		if (mIsRename)
		{
			return;
		}

		// Also refuses to close if CreateChangeNameWindow never created the screen.
		if(this.mNameChangeScreen == null)
		{
			return;
		}

		mRoot.StartCoroutine(IE_End());

	}

	private IEnumerator IE_End()
	{
		PN_Motion.WindowOut(mFrame);
		PN_Motion.FadeOut(mBGMaskImage,0.0f, 0.3f);

		// Only the frame's transition is awaited, since the mask fade runs for the same 0.3 s.
		while (true)
		{
			if (!mFrame.transition.IsPlaying())
			{
				break;
			}
			yield return null;
		}

		// Destroying the screen removes the mask, the frame and every view built under them.
		mNameChangeScreen.Destroy();
	}

	public void Rename(ZUIPointer p)
	{
		//すでに画面が開いている、操作可能でないなら通さない
		if(mIsRename || mOpenAvaterSelectWindow)
		{
			return;
		}

		// When this check returns true, the rename stops without setting mIsRename.
		if (PN_CommonUtility.IsOpenInvalidNameWindow( mPlayerNameText.text ))
		{
			return ;
		}
		
		//八文字を超えるなら
		if(mPlayerNameText.text.Length > 8)
		{
			PN_UI_ErrorWindow tError = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("AlertWindow");
			tError.Initialize(2501, PN_M_Label.Label("error_nameLength"));
			return;
		}
		
		// The lock is set before the coroutine starts, so a second tap cannot send another rename.
		mIsRename = true;
		mRoot.StartCoroutine(IE_Rename());
	}

	private IEnumerator IE_Rename()
	{
		//テキスト変更
		PN_NetCastleAPI tNetCastle = new PN_NetCastleAPI();
		tNetCastle.Rename(mPlayerNameText.text);

		//ネットワーク接続
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));

		// The lock clears whether the request succeeded or failed.
		mIsRename = false;

		//成功ならすぐ結果を反映する
		if(PN_Network.isSuccess)
		{
			// Local state changes only on success. On failure the stored name and the farm label
			// stay as they were.
			PN_Player.playerName = mPlayerNameText.text;
			//牧場の名前変更
			mMyFarmPlayerNameTextLabel.text = PN_Player.playerName;

			//名前を変更しました的な
			PN_UI_ErrorWindow tWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("AlertWindow");
			// Uses NAME_CHANGE_CODE with an empty message.
			tWindow.Initialize(NAME_CHANGE_CODE, string.Empty);
		}
	}
}
