/*
 * Builds and runs the castle (my home) screen. Create lays out a description frame, a back button
 * and a PN_Castle_TabView that holds a status tab and a home-bonus skill tab, and OnClicked routes
 * every tap by the pointer's identity. A level-up request goes through the confirmation window,
 * then either to the gold-shortage window or to IE_NetLevelUpAPI, which calls the server and, on
 * success, runs IE_LevelUp to play effects and refresh both tabs. The gold-shortage window can pay
 * in lapis instead, or chain into a lapis-shortage window that leads to the shop. Every coroutine
 * runs on mRoot, and ZUIInputManager.abort and the tab root's abortWithChildren block input during
 * transitions.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>マイホーム（城）シーン.</summary>
public class PN_Scene_3500_Castle
{
    /// <summary>
    /// Folder prefix for the shortage dialogs' title, balloon, coin and lapis textures; the frame
    /// and close-button textures are loaded from other folders.
    /// </summary>
    private const string mPath = "Textures/_Scene_01_MyPage/FortressDetail/";
    /// <summary>
    /// Balloon text of the lapis-shortage window; the gold-shortage window looks its balloon text
    /// up through PN_M_Label instead.
    /// </summary>
    private const string mLvupRapisShortageTextString    = "ラピスが不足しているわ\nショップでも購入出来るわよ";

    /// <summary>
    /// Set by MakeGoldShortageWindow, then destroyed and set to null by the two gold-shortage close
    /// coroutines. Both coroutines dereference it, so they must only start while the window is
    /// open.
    /// </summary>
    private ZUIView mGoldShortageWindow;
    /// <summary>
    /// Lapis price of the next level, copied from the second unlock entry when the gold-shortage
    /// window is built. IE_NetRapisLevelUpAPI shows it in its confirmation window, so it is only
    /// current after MakeGoldShortageWindow has run.
    /// </summary>
    private int mLapisCostByCastleLevelUp;
    /// <summary>
    /// Set by MakeRapisShortageWindow and cleared by IE_CloseRapisShortageindow once its fade-out
    /// has finished.
    /// </summary>
    private ZUIView mRapisShortageWindow;

    /// <summary>
    /// Handed to the level-up confirmation window as its Screen in BeginLvUpWindow.
    /// </summary>
    private ZUIScreen mPlayScreen;
    /// <summary>表示する親</summary>
    private ZUIView mOwner;
    /// <summary>親</summary>
    private ZUIView mRoot;
    /// <summary>城ボタン</summary>
    private ZUIButton mCastleButton;
    /// <summary>コールバック</summary>
    private System.Action mCallBack;
    /// <summary>タブビュー</summary>
    private PN_Castle_TabView mTabView;
    /// <summary>
    /// True when the screen shows a friend's castle. Create passes it to the tab view, where the
    /// status tab sets its level-up button to abort and grays it out.
    /// </summary>
    public bool mFriendFlag = false;
    /// <summary>モンスターレベルアップアニメーション</summary>
    private SsAnimation mLevelupAnim;
    /// <summary>城の説明</summary>
    private ZUILabel mCastleExplanationLabel;

    /// <summary>
    /// Pointer of the Level Up Button tap. LvUpFlowCtrl keeps it while the confirmation window is
    /// open, and it is passed on to IE_NetLevelUpAPI once the player confirms.
    /// </summary>
    private ZUIPointer mCallBackData;
    /// <summary>キャラ画像</summary>
    private ZUIImage mCharImage;
    /// <summary>キャラ説明文枠</summary>
    private ZUIImage mExplanationFrame;
    /// <summary>戻るボタン</summary>
    private PN_Button mBackButton;

    /// <summary>スキップボタン</summary>
    private PN_Battle_ResultSkipButton mSkipButton;

    /// <summary>
    /// Created on the first level-up request and reused afterwards; each request calls Create on it
    /// again with a fresh descriptor.
    /// </summary>
    private PN_Castle_LvUpWindow mLvUpWindowInst;

    /// <summary>
    /// Builds the modal shown when the player confirms a level-up without enough gold. It reads the
    /// next level's unlock list, expecting entry 0 to be the gold price and entry 1 the lapis
    /// price. It then shows the missing gold and a lapis button, and fades in. Missing gold is the
    /// price minus held gold, so a price of 5000 with 3200 held shows 1800. The lapis button's
    /// identity decides in OnClicked whether a paid level-up starts or the lapis-shortage window
    /// opens.
    /// </summary>
    private void MakeGoldShortageWindow()
    {
    	 PN_P_CastleData tCastleData = PN_P_CastleData.GetByLevel();
    	 // Unlock requirements for reaching the level after the current one. Entries 0 and 1 are
    	 // both indexed below, so the list needs at least two entries.
    	 PN_P_CastleData.Unlock[] tUnlock = tCastleData.GetUnlockListOfLevel(PN_Player.playerLevel + 1);
    	 int stock = 0;
    	 // If the first requirement is not gold, stock stays 0 and the label below shows 0.
    	 if(tUnlock[0].type == (int)PN_P_CastleData.eUnlockType.GameMoney){
	         stock = tUnlock[0].parameter - PN_Player.playerMoney;
	     }

        // Full-size layer over mRoot with interaction enabled, so the dialog spans the whole
        // castle view while it is open.
        mGoldShortageWindow = mRoot.AddView<ZUIView>("GoldShortageWindow");
        mGoldShortageWindow.AlignmentCenter();
        mGoldShortageWindow.AnchorCenter();
        mGoldShortageWindow.SetSize(mRoot.size);
        mGoldShortageWindow.interaction.SetEnabled(true);
        mGoldShortageWindow.SetDepth(-70f);
        
        ZUIImage tImageBack = mGoldShortageWindow.AddView<ZUIImage>("BGMask");
        tImageBack.AlignmentCenter();
        tImageBack.AnchorCenter();
        // The close coroutines look this mask up by the name BGMask and wait on its fade
        // transition, so the name must stay in step with them.
        tImageBack.identity = "BGMask" ;
        tImageBack.SetSize(mRoot.size);
        tImageBack.SetColor(0x99000000);
        tImageBack.SetDepth(-70f);

        UnityEngine.Texture2D tExplanationFrame_2_2 = PN_Resources.Load( "Sprites/99_Common/" , "status_base_4_2", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D tExplanationFrame_2_1 = PN_Resources.Load( mPath , "text_myhomebase_02", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D tExplanationBallon = PN_Resources.Load( mPath , "hukidashi_2", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D gold_icon = PN_Resources.Load( mPath , "icon_coin02", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D lapisIconTexture = PN_Resources.Load( mPath , "orb", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D CloseIconTexture = PN_Resources.Load( "TextureNew/00.common/UI/dialog/" , "btn_close", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;

        // Named FrameImage because the close coroutines find it by that name to scale it out.
        ZUIImage mCharExplanationFrame = mGoldShortageWindow.AddView<ZUIImage>("FrameImage");
        mCharExplanationFrame.AlignmentCenter();
        mCharExplanationFrame.AnchorCenter();
        mCharExplanationFrame.identity = "FrameImage" ;
        mCharExplanationFrame.SetSize(tExplanationFrame_2_2.width, tExplanationFrame_2_2.height);
        mCharExplanationFrame.SetTexture(tExplanationFrame_2_2);
        mCharExplanationFrame.SetDepth(-75f);

        // Close button; its identity GoldShortageClose makes OnClicked start
        // IE_CloseGoldShortageindow.
        PN_Button tCloseButton = mCharExplanationFrame.AddView<PN_Button>();
        tCloseButton.depth = -12 ;
        tCloseButton.SetOnClickDelegate(OnClicked);
        tCloseButton.se = PN_SoundADX.Cancel;
        tCloseButton.name = "CloseButton";
        tCloseButton.AlignmentRightTop();
        tCloseButton.AnchorRightTop();
        tCloseButton.SetLocation(-8, 8);
        tCloseButton.SetTexture(CloseIconTexture);
        tCloseButton.SetSize(CloseIconTexture.width , CloseIconTexture.height);
        tCloseButton.identity = "GoldShortageClose";

        ZUIImage TitleImage = mCharExplanationFrame.AddView<ZUIImage>("TitleImage");
        TitleImage.AlignmentCenterTop();
        TitleImage.AnchorCenterTop();
        TitleImage.SetLocation(0, 13);
        TitleImage.SetSize(tExplanationFrame_2_1.width, tExplanationFrame_2_1.height);
        TitleImage.SetTexture(tExplanationFrame_2_1);

        // キャラ画像
        ZUIImage tCharImage = PN_CommonFactory.CreateCharacterImage(14, mCharExplanationFrame);
        tCharImage.AlignmentLeftTop();
        tCharImage.AnchorLeftTop();
        tCharImage.SetLocation(-36, 100);

        ZUIImage mBallonImage = mCharExplanationFrame.AddView<ZUIImage>("BallonImage");
        mBallonImage.AlignmentLeftTop();
        mBallonImage.AnchorLeftTop();
        mBallonImage.SetLocation(236,110);
        mBallonImage.SetSize(tExplanationBallon.width, tExplanationBallon.height);
        mBallonImage.SetTexture(tExplanationBallon);
        mBallonImage.SetDepth(-12f);

        //テキスト
        ZUILabel mBallonTextLabel = mBallonImage.AddView<ZUILabel>("BallonLabel");
        mBallonTextLabel.AlignmentCenter();
        mBallonTextLabel.AnchorCenter();
        mBallonTextLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        mBallonTextLabel.SetLocation(0, 0);
        mBallonTextLabel.SetFontSize(24);
        mBallonTextLabel.SetColor(0xff390b00);
        mBallonTextLabel.SetDepth(-13);
        mBallonTextLabel.SetLineSpace(12);
        // Balloon text comes from the label table under the key fortress_gold_shortage.
        mBallonTextLabel.SetText(PN_M_Label.Label("fortress_gold_shortage"));

        ZUILabel tGoldLabel = mCharExplanationFrame.AddView<ZUILabel>("GoldLabel");
        tGoldLabel.AlignmentRightTop();
        tGoldLabel.AnchorRightTop();
        tGoldLabel.SetLocation(-274, 326);
        tGoldLabel.SetFontSize(35);
        tGoldLabel.SetColor(0xffe30000);
        tGoldLabel.SetDepth(-13);
        // Shows the missing gold worked out at the top of the method.
        tGoldLabel.SetText("" + stock);
        
        ZUIImage tGoldIconImage = mCharExplanationFrame.AddView<ZUIImage>("GoldIconImage");
        tGoldIconImage.AlignmentRightTop();
        tGoldIconImage.AnchorRightTop();
        // Places the coin icon to the left of the number. The label's right edge sits 274 in from
        // the frame's right, and the icon goes a further label width plus 16 in, so a label 60
        // wide puts the icon at -350.
        tGoldIconImage.SetLocation(-274 - tGoldLabel.size.x - 16, 319);
        tGoldIconImage.SetSize(gold_icon.width, gold_icon.height);
        tGoldIconImage.SetTexture(gold_icon);
        tGoldIconImage.SetDepth(-12);
        
        // Lapis payment button. It shares OnClicked with the close button, and the two are told
        // apart by identity.
        PN_Button tRapisButton = PN_CommonUI.CreateDefaultButton(mCharExplanationFrame, "RapisButton", OnClicked);
        tRapisButton.depth = -12;
        tRapisButton.AlignmentLeftTop();
        tRapisButton.AnchorLeftTop();
        tRapisButton.SetSize(200, 108);
        tRapisButton.SetLocation(437, 301);
        tRapisButton.se = PN_SoundADX.OK;
        // There is enough lapis when the held amount is at least the price. With a price of 30 and
        // 30 held, the identity is GoldShortage, which pays by lapis; with 29 held it is
        // GoldShortageErr, which switches to the lapis-shortage window.
        if(tUnlock[1].parameter <= PN_Player.playerOrb) {
			tRapisButton.identity = "GoldShortage";
		}else{
			tRapisButton.identity = "GoldShortageErr";
		}

        ZUIView tCostBaseView = tRapisButton.AddView<ZUILabel>("CostBaseView");
        tCostBaseView.AlignmentCenter();
        tCostBaseView.AnchorCenter();
        tCostBaseView.SetLocation(0.0f, 0f);
        
        ZUIImage tCostImage = tCostBaseView.AddView<ZUIImage>("CostIconImage");
        tCostImage.AlignmentLeftCenter();
        tCostImage.AnchorLeftCenter();
        tCostImage.SetLocation(0.0f, 0f);
        tCostImage.SetTexture(lapisIconTexture);
        tCostImage.SetSize(lapisIconTexture.width, lapisIconTexture.height);

        ZUILabel tCostLabel = tCostBaseView.AddView<ZUILabel>("CostLabel");
        tCostLabel.AlignmentRightCenter();
        tCostLabel.AnchorRightCenter();
        tCostLabel.SetLocation(0.0f, 0f);
        tCostLabel.SetFontSize(24);
        tCostLabel.SetColor(0xfffffee7);
        tCostLabel.SetDepth(-13);
        tCostLabel.SetText("" + tUnlock[1].parameter);
        // Kept so IE_NetRapisLevelUpAPI can show the price in its confirmation window after this
        // dialog is gone.
        mLapisCostByCastleLevelUp = tUnlock[1].parameter;
        // Sizes the centred cost group to icon width plus number width plus a gap of 6, so the
        // left-anchored icon and right-anchored label sit together in the button's middle. An icon
        // 40 wide and a label 30 wide give 76.
        tCostBaseView.SetSize(lapisIconTexture.width + tCostLabel.size.x + 6, lapisIconTexture.height);

        // The mask appears at once and the frame scales in over 0.1. The close coroutines do the
        // reverse: the mask fades over 0.1 and the frame goes at once.
        PN_Motion.FadeIn(tImageBack , 0);
        PN_Motion.FadeScaleIn(mCharExplanationFrame, 0.1f);
    }

    /// <summary>
    /// Closes the gold-shortage window. Input is blocked through ZUIInputManager.abort, the mask
    /// fades and the frame scales out, and the loop yields a frame at a time until the mask's
    /// transition stops. Only then is the window destroyed and the field cleared, so a later
    /// MakeGoldShortageWindow builds a new one, and input is released. IE_NetRapisLevelUpAPI waits
    /// on this coroutine before opening its own dialog.
    /// </summary>
    private IEnumerator IE_CloseGoldShortageindow()
    {
        ZUIInputManager.abort = true ;
        PN_Motion.FadeOut( mGoldShortageWindow.FindView("BGMask") , 0.1f );
        PN_Motion.FadeScaleOut(  mGoldShortageWindow.FindView("FrameImage") , 0);
        // The frame's scale-out is given 0, so the mask's fade is the transition being waited on.
        while(true)
        {
            if(!mGoldShortageWindow.FindView("BGMask").transition.isPlaying)
            {
                break;
            }
            yield return null ;
        }

        mGoldShortageWindow.Destroy() ;
        mGoldShortageWindow = null ;
        // Input is released only after Destroy, so no tap reaches the window while it is being
        // removed.
        ZUIInputManager.abort = false ;
    }

    /// <summary>
    /// Runs the same close sequence as IE_CloseGoldShortageindow, then calls
    /// MakeRapisShortageWindow; input stays blocked until the new window is built.
    /// </summary>
    private IEnumerator IE_CloseGoldShortageindowToRapis()
    {
        ZUIInputManager.abort = true ;
        PN_Motion.FadeOut( mGoldShortageWindow.FindView("BGMask") , 0.1f );
        PN_Motion.FadeScaleOut(  mGoldShortageWindow.FindView("FrameImage") , 0);
        while(true){
            if(!mGoldShortageWindow.FindView("BGMask").transition.isPlaying){
                break;
            }
            yield return null ;
        }
        
        mGoldShortageWindow.Destroy() ;
        mGoldShortageWindow = null ;

        // The gold window is already destroyed here, so on this path the two shortage windows are
        // not on screen together.
        MakeRapisShortageWindow();

        ZUIInputManager.abort = false ;
    }

    /// <summary>
    /// Builds the lapis-shortage modal with the same mask, frame and close-button layout as the
    /// gold one. It shows the lapis price minus held lapis, so a price of 30 with 12 held shows 18.
    /// Its main button, identity RapisShortage, leaves for the shop through OnClicked, and its
    /// close button, RapisShortageClose, starts IE_CloseRapisShortageindow. Unlike the gold window,
    /// the large number uses the lapis icon and the button uses the coin icon with a shop caption.
    /// </summary>
    private void MakeRapisShortageWindow()
    {

    	 PN_P_CastleData tCastleData = PN_P_CastleData.GetByLevel();
    	 PN_P_CastleData.Unlock[] tUnlock = tCastleData.GetUnlockListOfLevel(PN_Player.playerLevel + 1);

	     // Reads entry 1 of the unlock list as the lapis price, the same entry
	     // MakeGoldShortageWindow uses.
	     int stock = tUnlock[1].parameter - PN_Player.playerOrb;

        mRapisShortageWindow = mRoot.AddView<ZUIView>("RapisShortageWindow");
        mRapisShortageWindow.AlignmentCenter();
        mRapisShortageWindow.AnchorCenter();
        mRapisShortageWindow.SetSize(mRoot.size);
        mRapisShortageWindow.interaction.SetEnabled(true);
        mRapisShortageWindow.SetDepth(-70f);
        
        ZUIImage tImageBack = mRapisShortageWindow.AddView<ZUIImage>("BGMask");
        tImageBack.AlignmentCenter();
        tImageBack.AnchorCenter();
        tImageBack.identity = "BGMask" ;
        tImageBack.SetSize(mRoot.size);
        tImageBack.SetColor(0x99000000);
        tImageBack.SetDepth(-70f);

        UnityEngine.Texture2D tExplanationFrame_2_2 = PN_Resources.Load( "Sprites/99_Common/" , "status_base_4_2", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D tExplanationFrame_2_1 = PN_Resources.Load( mPath , "text_myhomebase_01", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        // This window loads its character picture straight from mPath, whereas the gold window
        // uses PN_CommonFactory.CreateCharacterImage.
        UnityEngine.Texture2D mCharTexture = PN_Resources.Load( mPath , "nav_3", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D tExplanationBallon = PN_Resources.Load( mPath , "hukidashi_2", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D lapisIconTexture = PN_Resources.Load( mPath , "orb", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D gold_icon = PN_Resources.Load( mPath , "icon_coin02", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        UnityEngine.Texture2D CloseIconTexture = PN_Resources.Load( "TextureNew/00.common/UI/dialog/" , "btn_close", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;

        ZUIImage mCharExplanationFrame = mRapisShortageWindow.AddView<ZUIImage>("FrameImage");
        mCharExplanationFrame.AlignmentCenter();
        mCharExplanationFrame.AnchorCenter();
        mCharExplanationFrame.identity = "FrameImage" ;
        mCharExplanationFrame.SetSize(tExplanationFrame_2_2.width, tExplanationFrame_2_2.height);
        mCharExplanationFrame.SetTexture(tExplanationFrame_2_2);
        mCharExplanationFrame.SetDepth(-75f);

        PN_Button tCloseButton = mCharExplanationFrame.AddView<PN_Button>();
        tCloseButton.depth = -12 ;
        tCloseButton.SetOnClickDelegate(OnClicked);
        tCloseButton.se = PN_SoundADX.Cancel;
        tCloseButton.name = "CloseButton";
        tCloseButton.AlignmentRightTop();
        tCloseButton.AnchorRightTop();
        tCloseButton.SetLocation(-8, 8);
        tCloseButton.SetTexture(CloseIconTexture);
        tCloseButton.SetSize(CloseIconTexture.width , CloseIconTexture.height);
        tCloseButton.identity = "RapisShortageClose";

        ZUIImage TitleImage = mCharExplanationFrame.AddView<ZUIImage>("TitleImage");
        TitleImage.AlignmentCenterTop();
        TitleImage.AnchorCenterTop();
        TitleImage.SetLocation(0, 13);
        TitleImage.SetSize(tExplanationFrame_2_1.width, tExplanationFrame_2_1.height);
        TitleImage.SetTexture(tExplanationFrame_2_1);

        ZUIImage mCharImage = mCharExplanationFrame.AddView<ZUIImage>("CharImage");
        mCharImage.AlignmentLeftTop();
        mCharImage.AnchorLeftTop();
        mCharImage.SetLocation(5,100);
        mCharImage.SetSize(mCharTexture.width, mCharTexture.height);
        mCharImage.SetTexture(mCharTexture);

        ZUIImage mBallonImage = mCharExplanationFrame.AddView<ZUIImage>("BallonImage");
        mBallonImage.AlignmentLeftTop();
        mBallonImage.AnchorLeftTop();
        mBallonImage.SetLocation(236,110);
        mBallonImage.SetSize(tExplanationBallon.width, tExplanationBallon.height);
        mBallonImage.SetTexture(tExplanationBallon);
        mBallonImage.SetDepth(-12f);


        //テキスト
        ZUILabel mBallonTextLabel = mBallonImage.AddView<ZUILabel>("BallonLabel");
        mBallonTextLabel.AlignmentCenter();
        mBallonTextLabel.AnchorCenter();
        mBallonTextLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        mBallonTextLabel.SetLocation(0, 0);
        mBallonTextLabel.SetFontSize(24);
        mBallonTextLabel.SetColor(0xff390b00);
        mBallonTextLabel.SetDepth(-13);
        mBallonTextLabel.SetLineSpace(12);
        mBallonTextLabel.SetText(mLvupRapisShortageTextString);

        // Named RapisLabel although it is held in tGoldLabel; it shows the missing lapis.
        ZUILabel tGoldLabel = mCharExplanationFrame.AddView<ZUILabel>("RapisLabel");
        tGoldLabel.AlignmentRightTop();
        tGoldLabel.AnchorRightTop();
        tGoldLabel.SetLocation(-274, 326);
        tGoldLabel.SetFontSize(35);
        tGoldLabel.SetColor(0xffe30000);
        tGoldLabel.SetDepth(-13);
        tGoldLabel.SetText("" + stock);
        
        ZUIImage tGoldIconImage = mCharExplanationFrame.AddView<ZUIImage>("RapisIconImage");
        tGoldIconImage.AlignmentRightTop();
        tGoldIconImage.AnchorRightTop();
        // Uses the same placement rule as the gold window: the icon sits the label's width plus 16
        // to the left of the number's right-anchored position.
        tGoldIconImage.SetLocation(-274 - tGoldLabel.size.x - 16, 319);
        tGoldIconImage.SetSize(lapisIconTexture.width, lapisIconTexture.height);
        tGoldIconImage.SetTexture(lapisIconTexture);
        tGoldIconImage.SetDepth(-12);
        
        PN_Button tRapisButton = PN_CommonUI.CreateDefaultButton(mCharExplanationFrame, "RapisButton", OnClicked);
        tRapisButton.depth = -12;
        tRapisButton.AlignmentLeftTop();
        tRapisButton.AnchorLeftTop();
        tRapisButton.SetSize(200, 108);
        tRapisButton.SetLocation(437, 301);
        tRapisButton.se = PN_SoundADX.OK;
        // Routes to the shop branch of OnClicked, which leaves this scene.
        tRapisButton.identity = "RapisShortage";
        
        ZUIView tCostBaseView = tRapisButton.AddView<ZUILabel>("CostBaseView");
        tCostBaseView.AlignmentCenter();
        tCostBaseView.AnchorCenter();
        tCostBaseView.SetLocation(0.0f, 0f);
        
        ZUIImage tCostImage = tCostBaseView.AddView<ZUIImage>("CostIconImage");
        tCostImage.AlignmentLeftCenter();
        tCostImage.AnchorLeftCenter();
        tCostImage.SetLocation(0.0f, 0f);
        tCostImage.SetTexture(gold_icon);
        tCostImage.SetSize(gold_icon.width, gold_icon.height);

        ZUILabel tCostLabel = tCostBaseView.AddView<ZUILabel>("CostLabel");
        tCostLabel.AlignmentRightCenter();
        tCostLabel.AnchorRightCenter();
        tCostLabel.SetLocation(0.0f, 0f);
        tCostLabel.SetFontSize(21);
        tCostLabel.SetColor(0xfffffee7);
        tCostLabel.SetDepth(-13);
        // The button caption comes from the label table key fortress_gotoshop instead of a price.
        tCostLabel.SetText(PN_M_Label.Label("fortress_gotoshop"));
        tCostBaseView.SetSize(gold_icon.width + tCostLabel.size.x + 6, gold_icon.height);

        PN_Motion.FadeIn(tImageBack , 0);
        PN_Motion.FadeScaleIn(mCharExplanationFrame, 0.1f);
    }

    /// <summary>
    /// Fades out and removes the lapis-shortage window the same way as the gold one, polling the
    /// mask's transition each frame. It neither sets nor clears ZUIInputManager.abort.
    /// </summary>
    private IEnumerator IE_CloseRapisShortageindow()
    {
        PN_Motion.FadeOut( mRapisShortageWindow.FindView("BGMask") , 0.1f );
        PN_Motion.FadeScaleOut(  mRapisShortageWindow.FindView("FrameImage") , 0);
        while(true)
        {
            if(!mRapisShortageWindow.FindView("BGMask").transition.isPlaying)
            {
                break;
            }
            yield return null ;
        }

        mRapisShortageWindow.Destroy() ;
        mRapisShortageWindow = null ;
    }

    #region CreateDestroy
    // マイホーム画面作成.
    public void Create(ZUIView tRoot , ZUIButton tCastleButton , System.Action tCallBack)
    {
        // Only this overload loads mLevelupAnim, the animation IE_LevelUp plays first; it then
        // builds the screen with the friend flag off.
        mLevelupAnim = PN_Resources.Load( "Animation/Direction/Char" , "chara_base_ssa" , typeof(SsAnimation)) as SsAnimation;
        this.Create(tRoot , tCastleButton , tCallBack, false);
    }

    /// <summary>
    /// Builds the screen under tRoot. The castle button is kept so IE_LevelUp can swap its picture,
    /// and tCallBack is called when the back button closes the screen. All views go under a new
    /// child, mRoot, which also hosts every coroutine this class starts.
    /// </summary>
    public void Create(ZUIView tRoot , ZUIButton tCastleButton , System.Action tCallBack , bool tFriendFlg)
    {
        mFriendFlag = tFriendFlg;
        // 城ボタン保存
        mCastleButton = tCastleButton;

        //城のデータ
        PN_P_CastleData tCastleData = PN_P_CastleData.GetByLevel();


        // 親保存
        mOwner = tRoot;
        // コールバック保存
        mCallBack = tCallBack;

        // 親作成
        mRoot = mOwner.AddView<ZUIView>("Castle View");
        // Centred and sized to the owner, so the shortage windows and animation views, which are
        // sized to mRoot, cover the whole owner area.
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(mOwner.size);

        // 説明枠

        mExplanationFrame = mRoot.AddView<ZUIImage>(" Explanation Frame");
        // Frame for the castle description. LevelupBeforeProc fades it out and LevelupAfterProc
        // fades it back in around the level-up effects.
        mExplanationFrame.AlignmentCenter();
        mExplanationFrame.AnchorLeftTop();
        mExplanationFrame.SetTexture(PN_Resources.LoadTexture("TextureNew/09.base/UI/","detail_frame"));
        mExplanationFrame.SetLocation(10, 116);
        mExplanationFrame.depth = -10;
        mExplanationFrame.SetBorder(60, 60, 60, 60);
        mExplanationFrame.SetSize(400, 110);
        ZUIFont tFont = PN_Resources.Load("Fonts/" ,
            "PNFont_Seura" , typeof(ZUIFont)) as ZUIFont;

        // 説明テキスト
        mCastleExplanationLabel = mExplanationFrame.AddView<ZUILabel>("Castle Explanation");
        mCastleExplanationLabel.AlignmentCenter();
        mCastleExplanationLabel.AnchorCenter();
        mCastleExplanationLabel.SetLocation(0, 0);
        // Description of the current level; ChangeStatus replaces it after a level-up.
        mCastleExplanationLabel.SetText(tCastleData.description);
        mCastleExplanationLabel.SetFontSize(20);
        mCastleExplanationLabel.SetFont(tFont);
        mCastleExplanationLabel.SetColor(0xffffffff);
        mCastleExplanationLabel.SetDepth(-20);
        mCastleExplanationLabel.SetLineWidth(340);

        // Stores the current ability count under the PlayerPrefs key CastleSkillSize; if there is
        // no ability list, the stored value is left as it was.
        PN_P_CastleData.Ability[] tAbilitySize = tCastleData.GetAbilityList();
        if (tAbilitySize != null)
            UnityEngine.PlayerPrefs.SetInt("CastleSkillSize", tAbilitySize.Length);

        UnityEngine.Texture2D back_button = PN_Resources.Load("TextureNew/00.common/UI/btn/",
            "back_btn", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        // 戻るボタン
        mBackButton = mRoot.AddView<PN_Button>("Back_Button_Castle");
        mBackButton.depth = -30;
        // The identity Back Button makes OnClicked destroy mRoot and then call mCallBack.
        mBackButton.SetOnClickDelegate(OnClicked);
        mBackButton.se = PN_SoundADX.Cancel;
        mBackButton.AlignmentLeftBottom();
        mBackButton.AnchorLeftBottom();
        mBackButton.SetTexture(back_button);
        mBackButton.SetIdentity("Back Button");
        mBackButton.SetLocation(6, -2);
        // The collider is scaled to 1.2 times, so taps slightly outside the texture still hit.
        mBackButton.SetColliderScale(1.2f);
        // タブ
        mTabView = new PN_Castle_TabView(mRoot ,
            this.OnClicked , mFriendFlag );

        // Starts the castle-menu tutorial check on mRoot, with 0.1 as its second argument, once
        // the whole screen including the tab view exists.
        mRoot.StartCoroutine( PN_TutorialManager.Instance.IE_CheckMenuTutorial( eTutorialMenuType.Castle , 0.1f ) );
    }



    /// <summary>
    /// クリック時処理.
    /// </summary>
    /// <param name="p">Pointer</param>
    private void OnClicked(ZUIPointer p)
    {
        // Acts only on pointers whose state is ZUIClickType.Always; any other state returns at
        // once.
        if (p.state != (int)ZUIClickType.Always)
        {
            return;
        }
        // Logs the identity of every tap that passed the state check, before dispatch.
        UnityEngine.Debug.Log(p.identity);
        // The identities come from the buttons built in this file; an identity with no case is
        // ignored.
        switch (p.identity)
        {
            case "Back Button":
                // mRoot is destroyed immediately, before the callback runs, so the caller's
                // handler finds the castle views already gone.
                mRoot.DestroyImmediate() ;
                mCallBack();
                break;

            case "Level Up Button":
                // Opens the confirmation window; its bool result is not used here.
                this.LvUpFlowCtrl(p);
                break;

            case PN_Castle_TabView.__TAB_STATUS:
                mTabView.ChangeTab(p.identity);
                break;

            case PN_Castle_TabView.__TAB_SKILL:
                // Opening the skill tab also hides its badge, whose count comes from the
                // PlayerPrefs new-ability flags.
                mTabView.BadgeViewEnable(false);
                mTabView.ChangeTab(p.identity);
                break;

            case "tab_raid_skill":
                mTabView.ChangeTab(p.identity);
                break;
          case "GoldShortage":
                // Enough lapis: close this window, ask for confirmation, then level up paying with
                // lapis.
                mRoot.StartCoroutine(IE_NetRapisLevelUpAPI(p));
                break;

          case "GoldShortageErr":
               // Not enough lapis: replace the gold window with the lapis-shortage window.
               mRoot.StartCoroutine(IE_CloseGoldShortageindowToRapis());
                break;

            case "GoldShortageClose":
                mRoot.StartCoroutine(IE_CloseGoldShortageindow());
                break;
            
          case "RapisShortage":
                // Leaves for the shop. It removes the current scene, destroys this screen, and
                // records MyFarm with the castle child scene as the return target. Only then does
                // it change scene, so the history entry exists before the shop starts.
                PN_Scene_01_Controller.RemoveScene();
                mRoot.DestroyImmediate();
                PN_SceneHistoryRecordData tSceneHistory = new PN_SceneHistoryRecordData();
                tSceneHistory.nextScene = PN_SceneManager.SCENE.MyFarm;
                tSceneHistory.nextChildScene = eSceneHistoryChildScene.MyFarm_Castle;
                PN_SceneHistory.Instance.Record( tSceneHistory );
                PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.Shop);
                break;

            case "RapisShortageClose":
               // Closes the lapis-shortage window without leaving the scene.
               mRoot.StartCoroutine(IE_CloseRapisShortageindow());
                break;

        }
    }

    #endregion

    /// <summary>
    /// レベルアップ確認ウィンドウの追加。
    /// </summary>
    /// <param name="p">Pointer</param>
    /// <returns></returns>
    private bool LvUpFlowCtrl(ZUIPointer p)
    {
	    // Checks that the next level can be bought with gold before opening the confirmation
	    // window. It returns false without opening anything if there is no current castle data or
	    // the first unlock entry is not gold.
	    PN_P_CastleData tCastleData = PN_P_CastleData.GetByLevel();
	    if(tCastleData == null){
	        return false;
	    }
        PN_P_CastleData.Unlock[] tUnlock = tCastleData.GetUnlockListOfLevel(PN_Player.playerLevel + 1);
        if(tUnlock[0].type != (int)PN_P_CastleData.eUnlockType.GameMoney){
            return false;
        }

        // The tap is stored before the window opens, because OnLvUpWindowFinished needs it and
        // returns false if it is null.
        this.mCallBackData = p;
        BeginLvUpWindow();
        return true;
    }

    /// <summary>
    /// レベルアップウィンドウの起動。
    /// </summary>
    /// <returns>Permission</returns>
    private bool BeginLvUpWindow()
    {
        // Fills a descriptor with the current and next level's data plus mPlayScreen and mRoot,
        // then opens the confirmation window with OnLvUpWindowFinished as its callback. It always
        // returns true.
        PN_Castle_LvUpWindow.Castle_LvUpWindowInitDisc tDisc = new PN_Castle_LvUpWindow.Castle_LvUpWindowInitDisc();
        tDisc.Screen = this.mPlayScreen;
        tDisc.Root = this.mRoot;
        tDisc.CastleDataSrc = PN_P_CastleData.GetByLevel();
        // The next level's data is looked up by player level plus 1, the same level whose unlock
        // list the shortage windows read.
        tDisc.CastleDataDst = PN_P_CastleData.GetByLevel(PN_Player.playerLevel + 1);

        if(null == this.mLvUpWindowInst){
            this.mLvUpWindowInst = new PN_Castle_LvUpWindow();
        }
        this.mLvUpWindowInst.Create(ref tDisc, this.OnLvUpWindowFinished);
        return true;
    }

    private bool OnLvUpWindowFinished(bool bPermission)
    {
        // Called when the confirmation window closes. Each guard returns false: no window
        // instance, the player declined, no stored tap, or no castle data. Otherwise it compares
        // the gold price with the gold held.
        if(null == this.mLvUpWindowInst){
            return false;
        }
        if(false == bPermission){
            return false;
        }

        if(this.mCallBackData == null){
            return false;
        }

	    PN_P_CastleData tCastleData = PN_P_CastleData.GetByLevel();
	    if(tCastleData == null){
	        return false;
	    }

	       PN_P_CastleData.Unlock[] tUnlock = tCastleData.GetUnlockListOfLevel(PN_Player.playerLevel + 1);

	    // A price above held gold opens the gold-shortage window: a price of 5000 with 4999 held
	    // opens it, while 5000 held goes on to the request.
	    if(tUnlock[0].parameter > PN_Player.playerMoney){
		      MakeGoldShortageWindow();
		      return true;
		}

        // Gold covers the price, so the request is sent paying with game money, using the tap
        // stored by LvUpFlowCtrl.
        mRoot.StartCoroutine(this.IE_NetLevelUpAPI(PN_NetCastleAPI.ePaymentType.GameMoney, this.mCallBackData));

        return true;
    }

    /// <summary>
    /// レベルアップ前処理.
    /// </summary>
    private void LevelupBeforeProc()
    {
        // 説明フレームのフェードアウト
        PN_Motion.FadeOut(this.mExplanationFrame, 0, 0.3f);
        // 戻るボタンのスライドアウト
        PN_Motion.SlideLocation(this.mBackButton, -200, 0, 0.3f);
        // モンスター画像をスライドアウト
        PN_Motion.SlideLocation(this.mCharImage, 300, 0, 0.3f);
    }

    /// <summary>
    /// Reverses LevelupBeforeProc. The frame fades back in, and the back button and picture slide
    /// by +200 and -300, the opposite of the earlier -200 and +300. Calls must therefore come in
    /// before/after pairs, or these views drift.
    /// </summary>
    private void LevelupAfterProc()
    {
        // 説明フレームのフェードイン
        PN_Motion.FadeIn(this.mExplanationFrame, 0, 0.3f);
        // 戻るボタンのスライドイン
        PN_Motion.SlideLocation(this.mBackButton, 200, 0, 0.3f);
        // モンスター画像をスライドイン
        PN_Motion.SlideLocation(this.mCharImage, -300, 0, 0.3f);
    }

    /// <summary>
    /// レベルアップ処理.
    /// </summary>
    private void LevelupProc()
    {
        // レベルアップ
        string type = PN_Castle_TabView.__TAB_STATUS;
        // Only the status tab reacts here; its Levelup shows the processing plate until
        // ChangeStatus fades it out.
        var tabView = mTabView.GetTabView(type);
        tabView.Levelup();
    }

    /// <summary>
    /// 変更項目の反映
    /// </summary>
    private void ChangeStatus()
    {
        // Refreshes the screen for the new level: the status tab's values, a rebuilt skill tab and
        // the castle description, then sets PN_Work.levelupEnable.
        string type = PN_Castle_TabView.__TAB_STATUS;

        var castleData = PN_P_CastleData.GetByLevel();

        var tabView = mTabView.GetTabView(type);
        tabView.ChangeStatus();
        // パッシブスキル更新
        mTabView.UpdatePassiveSkillTab();
        // 説明文変更
        mCastleExplanationLabel.SetText( castleData.description );
        PN_Work.levelupEnable = true;
    }

    /// <summary>
    /// Lapis payment path. It waits for the gold-shortage window to close, then shows a
    /// PN_UI_ErrorWindow initialised with code -1125 and the lapis price, and polls each frame
    /// until that window is gone. If the recorded action is eErrorActionType.Other2 it stops;
    /// otherwise it runs IE_NetLevelUpAPI paying with real money.
    /// </summary>
    private IEnumerator IE_NetRapisLevelUpAPI(ZUIPointer p)
    {
	      yield return mRoot.StartCoroutine( IE_CloseGoldShortageindow() );
	      
        PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
        tErrorWindow.Initialize( -1125, "", "", mLapisCostByCastleLevelUp.ToString() );
        // The local reference is never reassigned, so the loop ends only when the destroyed window
        // compares equal to null through the engine's overloaded equality.
        while( tErrorWindow != null )
        {
            yield return null ;
        }

        // The action recorded in PN_Network.errorActionType decides the outcome: Other2 ends the
        // coroutine without sending any request.
        if( PN_Network.errorActionType == eErrorActionType.Other2 )
        {
            yield break ; 
        }
        
        // Runs the same request and effects as the gold path, but pays with real money.
        yield return mRoot.StartCoroutine(this.IE_NetLevelUpAPI(PN_NetCastleAPI.ePaymentType.RealMoney, p));
    }

    /// <summary>
    /// お城レベルアップ処理.
    /// </summary>
    private IEnumerator IE_NetLevelUpAPI(PN_NetCastleAPI.ePaymentType tType, ZUIPointer p)
    {
        // Blocks taps on the tab view and its children for the whole request and effect sequence;
        // both exits below set it back to false. The yield that follows lets one frame pass first.
        this.mTabView.mRoot.abortWithChildren = true;
        yield return null;

        // チュートリアル中のタップ無効
        if( PN_TutorialManager.Instance.isTutorialFinished == false )
        {
            // During the tutorial, tutorial progress is saved first, and global input is then
            // aborted for the effects.
            yield return mRoot.StartCoroutine( PN_TutorialManager.Instance.IE_SaveTutorialData(mRoot) );
            // チュートリアル中の場合、アニメーション終了までは押せないようにする。
            // Abort をかける。
            ZUIInputManager.abort = true ;
        }

        // レベルアップ演出処理
        this.LevelupBeforeProc();

        // The new-skill list is built from the current and next level's data before the request is
        // sent. A non-empty list makes IE_LevelUp play the new-skill text.
        List<PN_M_CastleSpecificAbilityTable> tNewAbility = PN_P_CastleData.GetSubSkillData( 
                                                                    PN_P_CastleData.GetByLevel() , 
                                                                    PN_P_CastleData.GetByLevel( PN_Player.playerLevel+1 ) );

        // 通信開始.
        PN_NetCastleAPI tCastleAPI = new PN_NetCastleAPI();
        tCastleAPI.LevelUp(tType);
        
        // LevelUp queues the request and IE_ConnectNetwork sends it, given the owner's parent
        // view; PN_Network.isSuccess then holds the result.
        yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork( mOwner.GetParent() ) );

        // レベルアップ失敗時は強制的に終了.
        if(PN_Network.isSuccess == false)
        {
            // On failure, the views slid out by LevelupBeforeProc are brought back and the tab
            // view is unblocked before stopping.
            this.LevelupAfterProc();
            this.mTabView.mRoot.abortWithChildren = false;
            yield break;
        }
        
        // レベルアップ処理
        yield return mRoot.StartCoroutine( IE_LevelUp( (tNewAbility.Count>0)?true:false ) );

        // After the effects, the castle-menu tutorial is checked again and the tab view is
        // unblocked.
        PN_TutorialManager.Instance.CheckMenuTutorial( eTutorialMenuType.Castle );
        this.mTabView.mRoot.abortWithChildren = false;

        yield break;
    }

    /// <summary>
    /// レベルアップ処理
    /// </summary>
    private IEnumerator IE_LevelUp( bool tNewAbility )
    {
        // Skip ボタンを表示
        this.ShowSkipButton();

        // Levelup 処理開始
        this.LevelupProc();
        // レベルアップ演出
        ZUIView tAnimationView = mRoot.AddView<ZUIView>("AnimationView");
        // The effect runs in this order: show the skip button, put the status tab into its
        // processing state, and play the level-up animation. After that it swaps the castle
        // picture and updates the status values, plays the level-up text and, when there are new
        // skills, the new-skill text. Finally it hides the skip button and brings the slid-out
        // views back. This first view is full size at depth -300 with interaction enabled.
        tAnimationView.AlignmentCenter();
        tAnimationView.AnchorCenter();
        tAnimationView.SetSize(mRoot.size);
        tAnimationView.depth = -300;
        tAnimationView.interaction.SetEnabled(true);
        // The sprite is set to play once and destroy itself at the end; tAnimationView is
        // destroyed separately when playback stops.
        SsSprite tSprite = tAnimationView.gameObject.AddComponent<SsSprite>();
        tSprite.PlayAtStart = true ;
        tSprite.DestroyAtEnd = true;
        tSprite.Animation = mLevelupAnim;
        tSprite.RevertAllChangedMaterial();
        tSprite.PlayCount = 1;
        tSprite.Play();

        // The level-up sound starts 2 seconds into the animation; the skip button does not shorten
        // this wait.
        yield return new UnityEngine.WaitForSeconds(2);

        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Fortress_Levelup);
        while (true) 
        {
            // アニメーション再生中
            if( tSprite.IsPlaying() == false )
            {
                tAnimationView.Destroy();
                break; 
            }
            // Skipping stops all sound effects and sets the playback speed to 1000, so the
            // animation ends within a few frames. IsSkip is also true when no skip button exists.
            if(IsSkip)
            {
                PN_SoundADX.StopSEAll();
                tSprite.Speed = 1000;
            }
            yield return null;
        }

        // The voice and level-up sound play only after the main animation has ended or been
        // skipped.
        PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Level_up2);
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Level_up);
        
        // 城画像を変更
        string tFileName = PN_CommonUtility.GetCastleTextureFileName( PN_Player.playerLevel );
        // Castle picture for the new PN_Player.playerLevel, loaded from Sprites/@Castle with @ put
        // before the name from GetCastleTextureFileName. It is set on the castle button passed to
        // Create.
        UnityEngine.Texture2D tCastleTexture = PN_Resources.Load( "Sprites/@Castle" , "@"+tFileName , typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
        mCastleButton.SetTexture(tCastleTexture);

        // ステータス更新
        this.ChangeStatus();

        // レベルアップ文字演出
        SsAnimation tLvUpAnimation = PN_Resources.Load( "Animation/Direction/Text3/" , "txt3_txt_levelup_ssa" , typeof(SsAnimation)) as SsAnimation;
        // Level-up text effect, offset by 224, -150 from the centre. Its wait loop below does not
        // check the skip button.
        ZUIView tLvUpAnimationView = mRoot.AddView<ZUIView>("AnimationView");
        tLvUpAnimationView.AlignmentCenter();
        tLvUpAnimationView.AnchorCenter();
        tLvUpAnimationView.SetSize( mRoot.size );
        tLvUpAnimationView.depth = -300;
        tLvUpAnimationView.interaction.SetEnabled( true );
        tLvUpAnimationView.SetLocation( 224 , -150 );
        SsSprite tLvUpSprite = tLvUpAnimationView.gameObject.AddComponent<SsSprite>();
        tLvUpSprite.PlayAtStart = true ;
        tLvUpSprite.DestroyAtEnd = true;
        tLvUpSprite.Animation = tLvUpAnimation;
        tLvUpSprite.RevertAllChangedMaterial();
        tLvUpSprite.PlayCount = 1;
        tLvUpSprite.Play();
        while( true )
        {
            // アニメーション再生中
            if( tLvUpSprite.IsPlaying() == false ) { break; }
            yield return null;
        }
        
        // Runs only when the level brought new skills, as counted in IE_NetLevelUpAPI.
        if( tNewAbility == true )
        {
            // 新規習得文字演出 
            SsAnimation tSkillAnimation = PN_Resources.Load( "Animation/Direction/Text/" , "text_txt_home_bonus_kakutoku_ssa" , typeof(SsAnimation)) as SsAnimation;
            ZUIView tSkillAnimationView = mRoot.AddView<ZUIView>("SkillAnimationView");
            tSkillAnimationView.AlignmentCenter();
            tSkillAnimationView.AnchorCenter();
            tSkillAnimationView.SetSize( mRoot.size );
            tSkillAnimationView.depth = -300;
            tSkillAnimationView.interaction.SetEnabled( true );
            tSkillAnimationView.SetLocation( 224 , -150 );
            SsSprite tSkillSprite = tSkillAnimationView.gameObject.AddComponent<SsSprite>();
            tSkillSprite.PlayAtStart = true ;
            tSkillSprite.DestroyAtEnd = true;
            tSkillSprite.Animation = tSkillAnimation;
            tSkillSprite.RevertAllChangedMaterial();
            tSkillSprite.PlayCount = 1;
            tSkillSprite.Play();
            while( true )
            {
                // アニメーション再生中
                if( tSkillSprite.IsPlaying() == false ) { break; }
                yield return null;
            }
        }

        // The skip button is hidden only after every effect has finished, including the optional
        // new-skill text.
        this.HideSkipButton();
        this.LevelupAfterProc();
    }

    private void ShowSkipButton()
    {
        // A fresh button is added on every level-up. IsSkip reads its isClicked and treats a null
        // button as already skipped.
        this.mSkipButton = mRoot.AddView<PN_Battle_ResultSkipButton>();
        this.mSkipButton.Initialize();
    }

    /// <summary>
    /// スキップ処理が有効かどうか
    /// </summary>
    private bool IsSkip
    {
        // 既に画面遷移していた場合はスキップ状態にしておく
        get{ return ((this.mSkipButton==null)||(this.mSkipButton!=null && this.mSkipButton.isClicked) ); }
    }

    private void HideSkipButton()
    {
        // Hides the button with an animation but keeps the reference, so mSkipButton still points
        // at the old button until the next ShowSkipButton replaces it.
        if( this.mSkipButton == null ){ return;}
        this.mSkipButton.HideAnimation();
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    public void Destroy()
    {
    }

    /// <summary>
    /// パッシブスキル表示用データ.
    /// </summary>
    public class PassiveSkillData
    {
        /// <summary>
        /// Pairs a skill title and message for OpenPassiveSkillData.
        /// </summary>
        public PassiveSkillData(string tTitle, string tMessage)
        {
            title = tTitle;
            message = tMessage;
        }
        public string title;
        public string message;
    }

    /// <summary>
    /// パッシブスキル表示
    /// </summary>
    public class PN_Castle_TabPassiveSkill : PN_Castle_TabChildBase
    {
        /// <summary>
        /// Folder for the line texture drawn between skill rows and for the icons used by
        /// OpenPassiveSkillData.
        /// </summary>
        private const string CASTLE_PATH = "Textures/_Scene_35_Castle/";

        /// <summary>スキルアイコンのアトラス.</summary>
        private ZUIAtlas mSkillIconAtlas;
        /// <summary>フォント.</summary>
        private ZUIFont mSeura;

        #region CreateDestroy
        /// <summary>コンストラクタ.</summary>
        public PN_Castle_TabPassiveSkill(ZUIView tParent, ZUIInteraction.OnClickDelegate tOnClickDelegate)
            : base(tParent, tOnClickDelegate)
        {
            // Home-bonus tab. The constructor loads the font and icon atlas that CreateSkillView
            // uses and adds the background and heading. It builds the scroll list through
            // CallScrollView only when the current level has an ability list; with none, the tab
            // shows just the background and heading.
            mSeura = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
            ZUIImage tBackground = mRoot.AddView<ZUIImage>("Background Image");
            tBackground.AlignmentCenter();
            tBackground.AlignmentCenter();
            tBackground.SetSize(370, 380);
            tBackground.SetColor(0xfffffee7);
            tBackground.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/tab_castle_02", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

            ZUILabel tLabel = mRoot.AddView<ZUILabel>("Tab Passive Skill Label");
            tLabel.AlignmentLeftTop();
            tLabel.AnchorLeftTop();
            tLabel.SetText(PN_M_Label.Label("castle_homeBonusTab"));
            tLabel.SetDepth(-5);
            tLabel.SetFontSize(22);
            tLabel.SetLocation(217, 30);
            tLabel.SetColor(0xff390b00);

            //Castle　Skillの各種アイコン
            mSkillIconAtlas = PN_Resources.Load("TextureNew/10.castle/UI/skill_icon_m", "skill_icon", typeof(ZUIAtlas)) as ZUIAtlas;

            var data = PN_P_CastleData.GetByLevel();
            PN_P_CastleData.Ability[] tPassiveSkillDataContainer = data.GetAbilityList();

            if (tPassiveSkillDataContainer != null)
            {
                PassiveSkillData[] tPassiveSkillData = new PassiveSkillData[tPassiveSkillDataContainer.Length];
                for (int i = 0; i < tPassiveSkillData.Length; i++)
                    tPassiveSkillData[i] = new PassiveSkillData(tPassiveSkillDataContainer[i].name, tPassiveSkillDataContainer[i].description);
                CallScrollView(tBackground);
            }
        }

        /// <summary>
        /// 城固有スキル一覧の作成
        /// </summary>
        /// <param name="tBackground">背景画像</param>
        private void CallScrollView(ZUIImage tBackground)
        {
            //城固有スキル表示エリアのスクロールビュー
            ZUIScrollView tScrollView = tBackground.AddView<ZUIScrollView>("PassiveSkillList");
            // Builds one framed block per ability category inside a vertical scroll view. Each
            // block has one row per ability kind, showing the best rank owned or, if none is
            // owned, the kind's first entry as locked. y adds up the blocks' heights so the
            // content view can be sized to the total at the end.
            tScrollView.AlignmentCenterBottom();
            tScrollView.AnchorCenterBottom();
            tScrollView.SetSize(370, 330);
            tScrollView.SetGridSnapEnabled(true);
            tScrollView.SetScalingEnabled(false);
            tScrollView.SetBounces(true);
            tScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
            tScrollView.SetClipSoftness(0, 16);
            tScrollView.SetLocation(0f, -20f);
            tScrollView.SetMargin(0, 0, 16, 16);
            tScrollView.scrollBarIV.visible = true;

            // abilityCompList maps a category to a map from an int key to a list of entries;
            // categoryList gives the categories to show; abilityList holds what the current level
            // owns.
            var abilityCompList = PN_P_CastleData.GetAbilityCompList();
            var categoryList = PN_P_CastleData.GetCategoryList();
            var dataBase = PN_P_CastleData.GetByLevel();
            var abilityList = dataBase.GetAbilityList();

            UnityEngine.Texture2D tExplanationFrame = PN_Resources.Load("TextureNew/10.castle/UI/", "window", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
            UnityEngine.Texture2D tExplanationLabel = PN_Resources.Load("TextureNew/10.castle/UI/", "window_title", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;

            float y = 0f;
            // Category titles are indexed by category number minus 1, so category 1 gets
            // castle_TDBoost and category 5 gets castle_lvCap; category numbers must lie from 1 to
            // 5.
            var tTitleWord = new string[] {
                PN_M_Label.Label("castle_TDBoost") ,
                PN_M_Label.Label("castle_resourceBoost") ,
                PN_M_Label.Label("castle_probabilityUp") ,
                PN_M_Label.Label("castle_resourceRecover") ,
                PN_M_Label.Label("castle_lvCap")
            };
            for (int i = 0; i < categoryList.Count; i++)
            {

                ZUIImage tFrame = tScrollView.contentView.AddView<ZUIImage>("Frame Image");
                tFrame.SetTexture(tExplanationFrame);
                tFrame.AlignmentCenterTop();
                tFrame.AnchorCenterTop();
                // Blocks stack downward with a gap of 10 between them, starting 10 from the top.
                tFrame.SetLocation(0, 10 + y);
                tFrame.SetBorder(0, 0, 60, 60);
                // Height is a 38 header plus 80 per row: 3 kinds give 278, after which y grows by
                // 288.
                tFrame.SetSizeY(38 + 80 * abilityCompList[categoryList[i]].Count);
                y += tFrame.size.y+10;

                ZUILabel tTitleLabel = tFrame.AddView<ZUILabel>("FrameTitleLabel");
                tTitleLabel.AlignmentLeftTop();
                tTitleLabel.AnchorLeftTop();
                tTitleLabel.SetFontSize(23);
                tTitleLabel.SetColor(0xfffffee7);
                tTitleLabel.SetLocation(10, 12);
                tTitleLabel.depth = -11;
                tTitleLabel.SetText(tTitleWord[categoryList[i] - 1]);

                ZUIImage tTitleFrame = tFrame.AddView<ZUIImage>("Frame Image");
                tTitleFrame.SetTexture(tExplanationLabel);
                tTitleFrame.AlignmentLeftTop();
                tTitleFrame.AnchorLeftTop();
                tTitleFrame.SetBorder(20, 20, 0, 0);
                // The title plate is 22 wider than the title text.
                tTitleFrame.SetSizeX(tTitleLabel.size.x + 22);
                tTitleFrame.depth = -10;
                
                int j = 0;
                foreach (int _category in abilityCompList[categoryList[i]].Keys)
                {
                    // Entry 0 of the kind's list is the baseline, shown when nothing of this type
                    // is owned.
                    var ability = abilityCompList[categoryList[i]][_category][0];
                    bool tLock = true;

                    // Any owned ability of the same type unlocks the row, and the owned one with
                    // the highest rank above the baseline is shown. A baseline of rank 1 with
                    // owned ranks 2 and 3 shows rank 3; an owned rank not above the baseline
                    // unlocks the row but still shows the baseline.
                    foreach (var data in abilityList)
                        if (data.type == ability.type)
                        {
                            tLock = false;
                            if (data.rank > ability.rank)
                                ability = data;
                        }

                    // Row y follows the frame's height formula: 38 plus 80 for each earlier row.
                    var titleView = CreateSkillView(tFrame, 38 + j * 80, ability, j, tLock);
                    ++j;
                    // A flag value of 1 under CastleAbility_ plus the ability id marks the ability
                    // as new. The marker is shown once, and the flag is reset to 0 and saved
                    // straight away, so the next build of this tab shows no marker. MakeBadge
                    // counts the same flags.
                    if (UnityEngine.PlayerPrefs.HasKey("CastleAbility_" + ability.id)
                        && UnityEngine.PlayerPrefs.GetInt("CastleAbility_" + ability.id) == 1)
                    {
                        SsAnimation tNewAnimation = PN_Resources.Load("Animation/UI/Txt_new",
                            "txt_txt_new_ssa",
                            typeof(SsAnimation)) as SsAnimation;

                        ZUIView tNewAniView = titleView.AddView<ZUIView>("new Icon");
                        tNewAniView.AlignmentCenter();
                        tNewAniView.AnchorCenter();
                        tNewAniView.SetLocation(-140, -22);
                        tNewAniView.SetRotation(30.0f);
                        tNewAniView.SetScale(0.7f);
                        tNewAniView.SetDepth(-15);
                        PN_CommonUI.AddSprite(tNewAniView, tNewAnimation, 0);
                        UnityEngine.PlayerPrefs.SetInt("CastleAbility_" + ability.id, 0);
                        UnityEngine.PlayerPrefs.Save();
                    }
                    // j was already incremented, so this is true for every row except the last in
                    // its block: with 3 rows, lines go under rows 0 and 1.
                    if (j < abilityCompList[categoryList[i]].Count)
                    {
                        ZUIImage tLineImage = titleView.AddView<ZUIImage>("Line Image");
                        tLineImage.AlignmentCenterBottom();
                        tLineImage.AnchorCenter();
                        tLineImage.SetTexture(PN_Resources.Load(CASTLE_PATH, "line", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                        // The line is cropped to 290 wide and then sized to 290, keeping its own
                        // height.
                        tLineImage.SetRegion(0, 0, 290f, (int)tLineImage.size.y);
                        tLineImage.SetLocation(5, 0);
                        tLineImage.SetSize(290, tLineImage.size.y);
                    };
                }
            }
            // Content height is the sum of block heights and gaps, so scrolling reaches the last
            // block.
            tScrollView.contentView.SetSize(370, y);
        }
        #region 新スクロールバーのシステム

        /// <summary>
        /// Adds one 320 by 80 skill row at the given y. It holds an atlas icon with a help button,
        /// whose text has [PCastle_Skill] and [Pcastle_Skill_Detail] replaced by the ability's name
        /// and description. It also adds a lock overlay when tLock is set, plus the name and the
        /// wrapped description. The row is returned so the caller can add the new marker and the
        /// divider.
        /// </summary>
        private ZUIView CreateSkillView(ZUIView tParent, float y, PN_P_CastleData.Ability tAbility, int tCount, bool tLock)
        {
            ZUIView tBase = tParent.AddView<ZUIView>("BaseView_" + tCount.ToString());
            tBase.SetSize(320, 80);
            tBase.SetLocation(0f, y);

            ZUIImage tIconImage = tBase.AddView<ZUIImage>("IconImage_" + tCount.ToString());
            tIconImage.AlignmentLeftCenter();
            tIconImage.AnchorLeftCenter();
            tIconImage.SetLocation(9f, 0f);
            tIconImage.SetAtlas(mSkillIconAtlas, PN_CommonUtility.GetBoostIconFileName(tAbility.icon_graphic));
            tIconImage.SetSize(68, 68);
            PN_UI_HelpButton tIconButton = PN_UI_HelpButton.CreateHelpButton(tIconImage, "Passive_Castle_Skill_Icon");
            tIconButton.AddChangeWord("[PCastle_Skill]", tAbility.name);
            tIconButton.AddChangeWord("[Pcastle_Skill_Detail]", tAbility.description);
            if (tLock)
            {
                ZUIImage tLockImage = tIconImage.AddView<ZUIImage>("LockImage_" + tCount.ToString());
                tLockImage.AlignmentCenter();
                tLockImage.AnchorCenter();
                tLockImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/icon/", "lock", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                tLockImage.SetScale(0.3f);
            }

            ZUILabel tTitleLabel = tBase.AddView<ZUILabel>("TitleLabel_" + tCount.ToString());
            tTitleLabel.AlignmentLeftTop();
            tTitleLabel.AnchorLeftTop();
            tTitleLabel.SetColor(0xfffffee7);
            tTitleLabel.SetFontSize(20);
            tTitleLabel.SetLocation(80, 10);
            tTitleLabel.SetFont(mSeura);
            tTitleLabel.SetText(tAbility.name);

            ZUILabel tMessageLabel = tBase.AddView<ZUILabel>("DescriptionLabel_" + tCount.ToString());
            tMessageLabel.AlignmentLeftTop();
            tMessageLabel.AnchorLeftTop();
            tMessageLabel.SetColor(0xfffffee7);
            tMessageLabel.SetFont(mSeura);
            tMessageLabel.SetFontSize(16);
            tMessageLabel.SetLocation(80, 38);
            tMessageLabel.SetText(tAbility.description);
            tMessageLabel.SetLineWidth(220);

            return tBase;
        }
        #endregion

        /// <summary>
        /// 城スキル情報のウィンドウ
        /// </summary>
        /// <param name="tParent">親のView</param>
        /// <param name="y">配置y軸</param>
        /// <param name="tPassiveSkillData">パッシブスキルのデータ</param>
        /// <param name="tCount">配置順番</param>
        private void OpenPassiveSkillData(ZUIView tParent, float y, PassiveSkillData tPassiveSkillData, int tCount)
        {
            // Builds a 330 by 100 row from a PassiveSkillData: a fixed castle-skill icon that
            // always carries a lock overlay, the title, the message and a bottom line. Unlike
            // CreateSkillView, it has no help button and takes no lock argument.
            ZUIView tBase = tParent.AddView<ZUIView>("BaseView_" + tCount.ToString());
            tBase.SetSize(330, 100);
            tBase.SetLocation(0f, y);

            ZUIImage tIconImage = tBase.AddView<ZUIImage>("Icon Image");
            tIconImage.AlignmentLeftTop();
            tIconImage.AnchorLeftTop();
            tIconImage.SetLocation(0, -10);
            tIconImage.SetTexture(PN_Resources.Load(CASTLE_PATH, "icon_castle_skill", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

            ZUIImage tLockImage = tIconImage.AddView<ZUIImage>("Lock Image");
            tLockImage.AlignmentCenter();
            tLockImage.AnchorCenter();
            tLockImage.SetLocation(0, 0);
            tLockImage.SetTexture(PN_Resources.Load(CASTLE_PATH, "icon_lock", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

            ZUILabel tTitleLabel = tBase.AddView<ZUILabel>("Title Label");
            tTitleLabel.AlignmentLeftTop();
            tTitleLabel.AnchorLeftTop();
            tTitleLabel.SetText(tPassiveSkillData.title);
            tTitleLabel.SetFontSize(20);
            tTitleLabel.SetLocation(70, 0);
            tTitleLabel.SetColor(0xff390b00);

            ZUILabel tMessageLabel = tBase.AddView<ZUILabel>("Message Label");
            tMessageLabel.AlignmentLeftTop();
            tMessageLabel.AnchorLeftTop();
            tMessageLabel.SetText(tPassiveSkillData.message);
            tMessageLabel.SetFontSize(20);
            tMessageLabel.SetLocation(70, 30);
            tMessageLabel.SetColor(0xff390b00);
            tMessageLabel.lineWidth = 280;

            ZUIImage tLineImage = tBase.AddView<ZUIImage>("Line Image");
            tLineImage.AlignmentLeftBottom();
            tLineImage.AnchorLeftBottom();
            tLineImage.SetLocation(0, -10);
            tLineImage.SetTexture(PN_Resources.Load(CASTLE_PATH, "line", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
        }

        #endregion

        /// <summary>
        /// ステータスを変更
        /// </summary>
        public override void ChangeStatus()
        {
        }


        /// <summary>
        /// The skill tab has no level-up state of its own; after a level-up, UpdatePassiveSkillTab
        /// replaces it instead.
        /// </summary>
        public override void Levelup()
        {

        }
    } // PN_Castle_TabPassiveSkill

    /// <summary>
    /// ステータス表示
    /// </summary>
    public class PN_Castle_TabStatus : PN_Castle_TabChildBase
    {
        /// <summary>
        /// Subfolder of TextureNew/10.castle/UI/ that holds the status textures.
        /// </summary>
        private const string STATUS_PATH = "status/";
        private const string BONUS_PATH = "home_bonus/";
        /// <summary>
        /// Number of summon-power cells; it is also the divisor that turns the master-row count
        /// into rows per lit cell.
        /// </summary>
        private const int SUMMON_POWER_COLUMN = 10;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PN_Castle_TabStatus(ZUIView tParent, ZUIInteraction.OnClickDelegate tOnClickDelegate, bool tFriendFlg)
            : base(tParent, tOnClickDelegate)
        {
            //城のデータ
            var castleData = PN_P_CastleData.GetByLevel();
            // ソウルの位置データ
            var soulTable = castleData.GetSoulTable();
            UnityEngine.Debug.Log("SoulTable" + soulTable);

            // The status tab's background has the identity Background. MakeWaitButton and
            // MakeLevelMaxButton find it through mRoot.FindView, so it has to exist before either
            // runs.
            ZUIImage tBackground = mRoot.AddView<ZUIImage>("Background Image");
            tBackground.AlignmentCenter();
            tBackground.AnchorLeftTop();
            tBackground.SetSize(360, 380);
            tBackground.SetColor(0xfffffee7);
            tBackground.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/", "tab_castle_01", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tBackground.identity = "Background" ;

            ZUILabel tLabel = mRoot.AddView<ZUILabel>("Tab Status Label");
            tLabel.AlignmentLeftTop();
            tLabel.AnchorLeftTop();
            tLabel.SetText(PN_M_Label.Label("common_status"));
            tLabel.SetDepth(-5);
            tLabel.SetFontSize(24);
            tLabel.SetLocation(40, 30);
            tLabel.SetColor(0xff390b00);
            tLabel.SetDepth(-10);

            // サモンパワー(Flare Soul)
            ZUIView mFlareSoulPowerView = tBackground.AddView<ZUIView>("SummonPW View");
            mFlareSoulPowerView.AlignmentCenterTop();
            mFlareSoulPowerView.AnchorCenterTop();
            mFlareSoulPowerView.SetSize(tBackground.size.x, 100);
            mFlareSoulPowerView.SetLocation(0, 95);

            // サモンパワーラベル
            ZUILabel tSummonPWLabel = mFlareSoulPowerView.AddView<ZUILabel>("SummonPW Label");
            tSummonPWLabel.AlignmentLeftTop();
            tSummonPWLabel.AnchorLeftTop();
            tSummonPWLabel.SetText(PN_M_Label.Label("castle_summonPwLabel"));
            tSummonPWLabel.SetFontSize(25);
            tSummonPWLabel.SetLocation(25, 0);
            tSummonPWLabel.SetColor(0xff390b00);
            // サモンパワーラベルのヘルプボタン
            PN_UI_HelpButton tSPHelpButton = tSummonPWLabel.AddView<PN_UI_HelpButton>("pn_button");
            // Help button sized to the label, so the label's own area is the tap target; its name
            // is set below.
            tSPHelpButton.AlignmentCenter();
            tSPHelpButton.AnchorCenter();
            tSPHelpButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tSPHelpButton.depth = -100;
            tSPHelpButton.SetLocation(0, 0);
            tSPHelpButton.SetSize(tSummonPWLabel.size);
            tSPHelpButton.name = "Flare_Soul_Max";

            // サモンパワーラベル（数値）
            mFSValueLabel = mFlareSoulPowerView.AddView<ZUILabel>("SummonPW Value Label");
            mFSValueLabel.AlignmentRightTop();
            mFSValueLabel.AnchorRightTop();
            mFSValueLabel.SetFontSize(25);
            mFSValueLabel.SetLocation(-40, 0);
            mFSValueLabel.SetColor(0xff390b00);
            // The numeric summon power is the current soul rank; ChangeStatus rewrites it after a
            // level-up.
            mFSValueLabel.SetText("" + castleData.soulRank);

            // Adds the ten-cell gauge under the value, lit from the current soul rank.
            MakeSummonPower(mFlareSoulPowerView);

            // 仮のデータの作成はここから
            PN_P_CastleData summonPowerData = new PN_P_CastleData();
            summonPowerData.masterLevel = PN_M_CastleData.hash.Count;
            // 仮のデータの作成はここまで


            // 画像用線
            ZUIImage tLineImage = mFlareSoulPowerView.AddView<ZUIImage>("Line Image");
            tLineImage.AlignmentCenter();
            tLineImage.AnchorCenter();
            tLineImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "line", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tLineImage.SetLocation(0, 20);
            tLineImage.SetDepth(-15);
            
            #region 〜サモンチーム〜

            ZUIView mTeamView = tBackground.AddView<ZUIView>("Team View");
            mTeamView.AlignmentCenterTop();
            mTeamView.AnchorCenterTop();
            mTeamView.SetSize(tBackground.size.x, 100);
            mTeamView.SetLocation(0, 175);

            ZUILabel tTeamLabel = mTeamView.AddView<ZUILabel>("Team Label");
            tTeamLabel.AlignmentLeftTop();
            tTeamLabel.AnchorLeftTop();
            tTeamLabel.SetText(PN_M_Label.Label("castle_teamLabel"));
            tTeamLabel.SetFontSize(25);
            tTeamLabel.SetLocation(25, 0);
            tTeamLabel.SetColor(0xff390b00);
            // ラベルのヘルプボタン
            PN_UI_HelpButton tTHelpButton = tTeamLabel.AddView<PN_UI_HelpButton>("pn_button");
            tTHelpButton.AlignmentCenter();
            tTHelpButton.AnchorCenter();
            tTHelpButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tTHelpButton.depth = -100;
            tTHelpButton.SetLocation(0, 0);
            tTHelpButton.SetSize(tTeamLabel.size);
            tTHelpButton.name = "Ownership_team_Count";

            // Each team slot is an off frame with an on image as its child. Slot 1's on image
            // always shows, while those of slots 2 and 3 are hidden when deckCount is below 2 or
            // 3, so deckCount 2 lights slots 1 and 2. ChangeStatus applies the same rules again.
            ZUIImage tTeamImage = mTeamView.AddView<ZUIImage>("Team Image 1_off");
            tTeamImage.AlignmentCenterTop();
            tTeamImage.AnchorCenterTop();
            tTeamImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "team_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tTeamImage.SetBorder(30, 30, 0, 0);
            tTeamImage.SetLocation(-38, 0);
            tTeamImage.SetDepth(-15);
            mTeamImage_1 = tTeamImage.AddView<ZUIImage>("Team Image 1");
            mTeamImage_1.AlignmentCenter();
            mTeamImage_1.AnchorCenter();
            mTeamImage_1.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "team_on", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            mTeamImage_1.SetBorder(30, 30, 0, 0);
            mTeamImage_1.SetDepth(-16);

            ZUIImage tTeamImage2 = mTeamView.AddView<ZUIImage>("Team Image 2_pff");
            tTeamImage2.AlignmentCenterTop();
            tTeamImage2.AnchorCenterTop();
            tTeamImage2.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "team_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tTeamImage2.SetBorder(30, 30, 0, 0);
            tTeamImage2.SetLocation(48, 0);
            tTeamImage2.SetDepth(-15);
            mTeamImage_2 = tTeamImage2.AddView<ZUIImage>("Team Image 2");
            mTeamImage_2.AlignmentCenter();
            mTeamImage_2.AnchorCenter();
            mTeamImage_2.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "team_on", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            mTeamImage_2.SetBorder(30, 30, 0, 0);
            mTeamImage_2.SetDepth(-16);
            if (castleData.deckCount < 2)
            {
                // 2つ目のロックを非表示
    			mTeamImage_2.SetActive(false);
            }
            
            ZUIImage tTeamImage3 = mTeamView.AddView<ZUIImage>("Team Image 3_off");
            tTeamImage3.AlignmentCenterTop();
            tTeamImage3.AnchorCenterTop();
            tTeamImage3.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "team_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tTeamImage3.SetBorder(30, 30, 0, 0);
            tTeamImage3.SetLocation(133, 0);
            tTeamImage3.SetDepth(-15);
            mTeamImage_3 = tTeamImage3.AddView<ZUIImage>("Team Image 3");
            mTeamImage_3.AlignmentCenter();
            mTeamImage_3.AnchorCenter();
            mTeamImage_3.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "team_on", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            mTeamImage_3.SetBorder(30, 30, 0, 0);
            mTeamImage_3.SetDepth(-16);
            if (castleData.deckCount < 3)
            {
                // 3つ目のロックを非表示
    			mTeamImage_3.SetActive(false);
            }

            #endregion

            #region 〜モンスター育成スロット〜

            // Slot row; MakeSlotMesh adds eight slot pairs, which RefleshSlot later finds by
            // identity.
            ZUIView mSlotView = tBackground.AddView<ZUIView>("Slot View");
            mSlotView.AlignmentCenterTop();
            mSlotView.AnchorCenterTop();
            mSlotView.SetSize(tBackground.size.x, 40);
            mSlotView.SetLocation(0, 210);
            tLabel.SetDepth(-10);
            
            ZUILabel tSlotLabel = mSlotView.AddView<ZUILabel>("Slot Label");
            tSlotLabel.AlignmentLeftTop();
            tSlotLabel.AnchorLeftTop();
            tSlotLabel.SetText(PN_M_Label.Label("castle_slotLabel"));
            tSlotLabel.SetTextSpace(-7);
            tSlotLabel.SetFontSize(25);
            tSlotLabel.SetLocation(25, 0);
            tSlotLabel.SetColor(0xff390b00);
            // ラベルのヘルプボタン
            PN_UI_HelpButton tSHelpButton = tSlotLabel.AddView<PN_UI_HelpButton>("pn_button");
            tSHelpButton.AlignmentCenter();
            tSHelpButton.AnchorCenter();
            tSHelpButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tSHelpButton.depth = -100;
            tSHelpButton.SetLocation(0, 0);
            tSHelpButton.SetSize(tSlotLabel.size);
            tSHelpButton.name = "Monster_Slot";

            // モンスタースロットの画像用.
            MakeSlotMesh(mSlotView);

            // 画像用線
            tLineImage = mSlotView.AddView<ZUIImage>("Line Image");
            tLineImage.AlignmentCenterBottom();
            tLineImage.AnchorCenterBottom();
            tLineImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "line", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tLineImage.SetLocation(0, 0);
            tLineImage.SetDepth(-15);

            #endregion

            #region 〜サミンサポート〜

            // Support row: three empty icons with one filled icon per supporter from MakeRescue,
            // plus the current and maximum friend counts.
            ZUIView mRescueView = tBackground.AddView<ZUIView>("Rescue View");
            mRescueView.AlignmentCenterTop();
            mRescueView.AnchorCenterTop();
            mRescueView.SetSize(tBackground.size.x, 40);
            mRescueView.SetLocation(0, 260);
            
            ZUILabel tRescueLabel = mRescueView.AddView<ZUILabel>("Rescue Label");
            tRescueLabel.AlignmentLeftTop();
            tRescueLabel.AnchorLeftTop();
            tRescueLabel.SetText(PN_M_Label.Label("castle_rescueLabel"));
            tRescueLabel.SetFontSize(25);
            tRescueLabel.SetLocation(25, 0);
            tRescueLabel.SetColor(0xff390b00);

            //サミンサポート画像
            MakeRescue(mRescueView);

            // ラベルのヘルプボタン
            PN_UI_HelpButton tRHelpButton = tRescueLabel.AddView<PN_UI_HelpButton>("pn_button");
            tRHelpButton.AlignmentCenter();
            tRHelpButton.AnchorCenter();
            tRHelpButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tRHelpButton.depth = -100;
            tRHelpButton.SetLocation(0, 0);
            tRHelpButton.SetSize(tRescueLabel.size);
            tRHelpButton.name = "Rescue_Length";

            ZUILabel tFriendLabel = mRescueView.AddView<ZUILabel>("Friend Label");
            tFriendLabel.AlignmentLeftTop();
            tFriendLabel.AnchorLeftTop();
            tFriendLabel.SetText(PN_M_Label.Label("castle_friendLabel"));
            tFriendLabel.SetTextSpace(-3);
            tFriendLabel.SetFontSize(25);
            tFriendLabel.SetLocation(193, 0);
            tFriendLabel.SetColor(0xff390b00);
            // ラベルのヘルプボタン
            PN_UI_HelpButton tFHelpButton = tFriendLabel.AddView<PN_UI_HelpButton>("pn_button");
            tFHelpButton.AlignmentCenter();
            tFHelpButton.AnchorCenter();
            tFHelpButton.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tFHelpButton.depth = -100;
            tFHelpButton.SetLocation(0, 0);
            tFHelpButton.SetSize(tFriendLabel.size);
            tFHelpButton.name = "Friend_Length";

            // Stays empty until GetFriendCount fills it from PN_Player.friend_count.
            mNowFriendLabel = mRescueView.AddView<ZUILabel>("Now Friend Label");
            mNowFriendLabel.AlignmentLeftTop();
            mNowFriendLabel.AnchorLeftTop();
            mNowFriendLabel.SetText("");
            mNowFriendLabel.SetFontSize(25);
            mNowFriendLabel.SetLocation(305, 0);
            mNowFriendLabel.SetColor(0xff390b00);


            ZUILabel tSlashLabel = mRescueView.AddView<ZUILabel>("Slash");
            tSlashLabel.AlignmentLeftTop();
            tSlashLabel.AnchorLeftTop();
            tSlashLabel.SetText("/");
            tSlashLabel.SetFontSize(25);
            tSlashLabel.SetLocation(324, 0);
            tSlashLabel.SetColor(0xff390b00);

            mMaxFriendLabel = mRescueView.AddView<ZUILabel>("Max Friend Label");
            mMaxFriendLabel.AlignmentLeftTop();
            mMaxFriendLabel.AnchorLeftTop();
            // Maximum friends for the current level; ChangeStatus updates it.
            mMaxFriendLabel.SetText(castleData.friendCount.ToString());
            mMaxFriendLabel.SetFontSize(25);
            mMaxFriendLabel.SetLocation(340, 0);
            mMaxFriendLabel.SetColor(0xff390b00);

            mRoot.StartCoroutine( GetFriendCount() );

            #endregion

            // 上限いっぱいならレベルアップボタンを変える
            if (PN_Player.playerLevel >= PN_Player.playerLevelMax)
            {
                // At the level cap, the level-up button is never built and the constructor ends
                // here, leaving mLevelUpButton, mPriceLabel, mCostBaseView and mCostTexture null.
                MakeLevelMaxButton( new UnityEngine.Vector2( 0 , -25 ) ) ;
                return;
            }
            
            // The identity Level Up Button routes the tap to the scene's OnClicked through
            // tOnClickDelegate.
            mLevelUpButton = PN_CommonUI.CreateDecisionButton(tBackground, "Level Up Button", tOnClickDelegate);
            mLevelUpButton.depth = -30;
            mLevelUpButton.AlignmentCenterBottom();
            mLevelUpButton.AnchorCenterBottom();
            mLevelUpButton.SetLocation(0, -15);
            mLevelUpButton.SetIdentity("Level Up Button");
            mLevelUpButton.SetSize(204, 112);
            mLevelUpButton.SetLocation(0, -15);
            // The collider is widened 1.1 times and made 1.3 times taller.
            mLevelUpButton.SetColliderScale( 1.1f , 1.3f );
            if (tFriendFlg == true)
            {
                // On a friend's castle the button is set to abort and shown in grayscale, and its
                // texts get a gray colour below.
                mLevelUpButton.SetAbort(true);
                mLevelUpButton.SetGrayscale(true);
            }
            // レベルアップテキスト
            ZUILabel tLevelUpLabel = PN_CommonUI.CreateNormalLabel(mLevelUpButton, 26, "", "Button Label");
            tLevelUpLabel.AlignmentCenter();
            tLevelUpLabel.AnchorCenter();
            tLevelUpLabel.SetText(PN_M_Label.Label("common_lvUp"));
            tLevelUpLabel.SetLocation(0, -18);
            if (tFriendFlg == true)
                tLevelUpLabel.SetColor(0xff696969);
            else
                tLevelUpLabel.SetEffectColor(0xff334e03);

            mCostBaseView = mLevelUpButton.AddView<ZUILabel>("CostBaseView");
            mCostBaseView.AlignmentCenter();
            mCostBaseView.AnchorCenter();
            mCostBaseView.SetLocation(0.0f, 40);
            mCostBaseView.identity = "CostBaseView";

            // コスト表示
            mCostTexture = PN_Resources.Load("Textures/_Scene_35_Castle", "gold_icon", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
            
            ZUIImage tCostImage = mCostBaseView.AddView<ZUIImage>("Chara Image");
            tCostImage.AlignmentLeftCenter();
            tCostImage.AnchorLeftCenter();
            tCostImage.SetTexture(mCostTexture);
            tCostImage.SetLocation(0, -22);
            // Unlock list for the next level; only entry 0 sets the price shown on the button.
            PN_P_CastleData.Unlock[] tUnlock = castleData.GetUnlockListOfLevel(PN_Player.playerLevel + 1);

            mPriceLabel = PN_CommonUI.CreateNumLabel(mCostBaseView, 26, "", "Price Label");
            mPriceLabel.AlignmentRightCenter();
            mPriceLabel.AnchorRightCenter();
            // A gold price shows as a number. Any other type shows the text from GetUnlockType
            // with each id replaced by the parameter, so a parameter of 20 puts 20 where id was.
            if (tUnlock[0].type == (int)PN_P_CastleData.eUnlockType.GameMoney)
            {
                mPriceLabel.SetNumText("" + tUnlock[0].parameter);
            }
            else
            {
                string str = PN_P_CastleData.GetUnlockType(tUnlock[0].contentId);
                str = str.Replace("id", "" + tUnlock[0].parameter);
                mPriceLabel.SetText(str);
            }
            mPriceLabel.SetLocation(0, -20);
            mPriceLabel.SetColor(0xfffffee7);

            if (tFriendFlg == true)
                mPriceLabel.SetColor(0xff696969);
            else
                mPriceLabel.SetEffectColor(0xff334e03);

            // The cost group's width is the coin icon plus the price plus 6, which keeps both
            // centred on the button as the price length changes.
            mCostBaseView.SetSize(mCostTexture.width + mPriceLabel.size.x + 6, mCostTexture.height);
        }

        /// <summary>
        /// フレンド数表示
        /// </summary>
        private IEnumerator GetFriendCount()
        {
            // Fills in the current friend count and yields once; it is started as a coroutine but
            // does all its work before the yield.
            mNowFriendLabel.SetText(PN_Player.friend_count.ToString());
            yield return null;
        }

        #region Summon Power methodで作りたい

        /// <summary>
        /// Draws the summon-power gauge in two passes. First come ten off cells as the track, then
        /// ten on cells with the identities Summon Power 0 to 9. SetSummonPowerVisibility sets
        /// which on cells show, and RefleshSummonPower updates them later. Cell 0 uses the 01
        /// texture, cells 1 to 8 the 02 texture and cell 9 the 03 texture.
        /// </summary>
        private void MakeSummonPower(ZUIView tFSView)
        {
            for (int i = 0; i < SUMMON_POWER_COLUMN; i++)
            {
                mSummonPowerImage = tFSView.AddView<ZUIImage>("Summon Power BG" + i);
                mSummonPowerImage.AlignmentLeftTop();
                mSummonPowerImage.AnchorLeftTop();
                mSummonPowerImage.SetLocation(28 + mSummonPowerImage.texture.width * i, 30);
                if (i == 0)
                {	
                    mSummonPowerImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "summon_power01_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                }
                if (i > 0 && i < SUMMON_POWER_COLUMN)
                {
                    mSummonPowerImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "summon_power02_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                    mSummonPowerImage.SetLocation(28 + mSummonPowerImage.texture.width * i , 30);
                }
                if (i > 1 && i < SUMMON_POWER_COLUMN)
                {
                    mSummonPowerImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "summon_power02_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                    // From cell 2 on, each cell is pulled 2 further left so neighbours overlap:
                    // with 30-wide cells, cell 3 sits at 28 + 90 - 4 = 114 instead of 118.
                    mSummonPowerImage.SetLocation(28 + mSummonPowerImage.texture.width * i - 2 * (i-1), 30);
                }
                if (i == 9)
                {
                    mSummonPowerImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "summon_power03_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                }
                mSummonPowerImage.SetDepth(-10);
            }

            for (int i = 0; i < SUMMON_POWER_COLUMN; i++)
            {
                mSummonPowerImage = tFSView.AddView<ZUIImage>("Summon Power" + i);
                mSummonPowerImage.AlignmentLeftTop();
                mSummonPowerImage.AnchorLeftTop();
                // RefleshSummonPower uses this identity to find the cell again.
                mSummonPowerImage.SetIdentity("Summon Power" + i);
                mSummonPowerImage.SetLocation(28 + mSummonPowerImage.texture.width * i, 30);
                if (i == 0)
                {
                    mSummonPowerImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "summon_power01_on", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                    mSummonPowerImage.SetLocation(28 + mSummonPowerImage.texture.width * i, 30);
                }
                if (i > 0 && i < SUMMON_POWER_COLUMN)
                {
                    mSummonPowerImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "summon_power02_on", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                    mSummonPowerImage.SetLocation(28 + mSummonPowerImage.texture.width * i , 30);
                }
                if (i > 1 && i < SUMMON_POWER_COLUMN)
                {
                    mSummonPowerImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "summon_power02_on", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                    mSummonPowerImage.SetLocation(28 + mSummonPowerImage.texture.width * i - 2 * (i-1), 30);
                }
                if (i == 9)
                {
                    mSummonPowerImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "summon_power03_on", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                }
                mSummonPowerImage.SetDepth(-15);
                SetSummonPowerVisibility(mSummonPowerImage, i);
            }
        }

        // sammonPowerの表示非表示
        private void SetSummonPowerVisibility(ZUIImage tSummonPowerImage, int i)
        {
            // The number of lit cells is the soul rank divided by master rows per cell. With 50
            // master rows each cell stands for 5, so soul rank 23 lights cells 0 to 3. Cell 0 is
            // always lit, even at rank 0. The master table must hold at least ten rows, or rows
            // per cell becomes 0 and the integer division throws.
            var castleData = PN_P_CastleData.GetByLevel(PN_Player.playerLevel);
            int tValue = castleData.soulRank;
            
            //仮のお城.
            var tTempCastleData = new PN_P_CastleData();
            // Only masterLevel of this object is used, set to the number of master castle rows.
            tTempCastleData.masterLevel = PN_M_CastleData.hash.Count;

            int tLength = tTempCastleData.masterLevel / SUMMON_POWER_COLUMN;
            int tReddyFlame = tValue / tLength;

            if (i < tReddyFlame)
            {
                tSummonPowerImage.SetActive(true);
            }
            else
            {
                tSummonPowerImage.SetActive(false);
            }
            
            if (i == 0)
            {
                tSummonPowerImage.SetActive(true);
            }
        }


        #endregion

        #region 未対応

        /// <summary>
        /// Adds three empty supporter icons, then draws one filled icon per supporterCount on top
        /// at the same x positions, so 2 supporters fill the first two. ChangeStatus does not
        /// rebuild these icons.
        /// </summary>
        private void MakeRescue(ZUIView tRescueView)
        {
            var castleData = PN_P_CastleData.GetByLevel(PN_Player.playerLevel);

            int tFriendCount = castleData.supporterCount;
            // 配置
            int tMaxFriendCount = 3;

            for (int i = 0; i < tMaxFriendCount; i++)
            {
                mRescueImage = tRescueView.AddView<ZUIImage>("Rescue BG" + i);
                mRescueImage.AlignmentLeftCenter();
                mRescueImage.AnchorLeftCenter();
                mRescueImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "help_icon_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                mRescueImage.SetLocation(90 + mRescueImage.texture.width * i, -10);
                mRescueImage.SetDepth(-10);
            }

            for (int i = 0; i < tFriendCount; i++)
            {
                mRescueImage = tRescueView.AddView<ZUIImage>("Rescue Image" + i);
                mRescueImage.AlignmentLeftCenter();
                mRescueImage.AnchorLeftCenter();
                mRescueImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "help_icon_on", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                mRescueImage.SetLocation(90 + mRescueImage.texture.width * i, -10);
                mRescueImage.SetDepth(-15);
            }
        }
        #endregion

        #region Slot

        // モンスター育成スロット画像の作成
        private void MakeSlotMesh(ZUIView tSlotView)
        {
            var castleData = PN_P_CastleData.GetByLevel(PN_Player.playerLevel);
            int tSlot = castleData.deckSlotCount;

            // Eight slots, each spaced 3 less than the texture width so they overlap slightly.
            // With 30-wide slots they sit at 120 + 27 times the index, putting slot 2 at 174.
            int tSlotCount = 8;
            // 配置間隔
            int tInterval = -3;
            for (int i = 0; i < tSlotCount; i++)
            {
                mSlotImage = tSlotView.AddView<ZUIImage>("Slot BG" + i);
                mSlotImage.AlignmentLeftCenter();
                mSlotImage.AnchorLeftCenter();
                mSlotImage.SetIdentity("Slot BG" + i);
                mSlotImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "slot_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                mSlotImage.SetLocation(120 + (mSlotImage.texture.width + tInterval) * i, -10);
                mSlotImage.SetDepth(-10);
                // Unlocked slots hide their off image and show their on image, so each slot shows
                // exactly one of the two; RefleshSlot applies the same rule by identity.
                mSlotImage.SetActive(true);
                if (i < tSlot)
                {
                    mSlotImage.SetActive(false);
                }
            }

            for (int i = 0; i < tSlotCount; i++)
            {
                mSlotImage = tSlotView.AddView<ZUIImage>("Slot Image" + i);
                mSlotImage.AlignmentLeftCenter();
                mSlotImage.AnchorLeftCenter();
                mSlotImage.SetIdentity("Slot Image" + i);
                mSlotImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/" + STATUS_PATH, "slot_on", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                mSlotImage.SetLocation(120 + (mSlotImage.texture.width + tInterval) * i, -10);
                mSlotImage.SetDepth(-15);
                mSlotImage.SetActive(false);
                if (i < tSlot)
                {
                    mSlotImage.SetActive(true);
                }
            }
        }
        #endregion

        #region 処理中
        /// <summary>
        /// 処理中ボタン作成
        /// </summary>
        /// <returns>ボタン</returns>
        private ZUIImage MakeWaitButton(UnityEngine.Vector2 tPos)
        {
            // 背景を親にする
            ZUIView tParent = mRoot.FindView("Background");

            // ボタン作成
            ZUIImage tWaitButton = tParent.AddView<ZUIImage>("WaitButton");
            // Processing plate in the level-up button's place: an image the same 204 by 112 size
            // with interaction enabled and the castle_working text, parented to the Background
            // view.
            tWaitButton.AlignmentCenterBottom();
            tWaitButton.AnchorCenterBottom();
            tWaitButton.SetLocation(tPos);
            tWaitButton.SetTexture(PN_Resources.Load("Textures/_Scene_35_Castle", "base", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tWaitButton.SetDepth(-50);
            tWaitButton.interaction.SetEnabled(true);
            tWaitButton.SetSize( 204 , 112 ) ;

            ZUILabel tLabel = tWaitButton.AddView<ZUILabel>("WaitLabel");
            tLabel.AlignmentCenterTop();
            tLabel.AnchorCenterTop();
            tLabel.SetLocation(0, 46);
            tLabel.SetColor(0xfffffee7);
            tLabel.SetFontSize(31);
            tLabel.SetDepth(-51);
            tLabel.text = PN_M_Label.Label("castle_working");

            return tWaitButton;
        }
        #endregion

        private ZUIImage MakeLevelMaxButton( UnityEngine.Vector2 tPos)
        {
            // Hides the level-up button when this runs from ChangeStatus after the last level-up;
            // when called from the constructor, the button is still null.
            if (mLevelUpButton != null)
                mLevelUpButton.SetActive(false);

            ZUIView tParent = mRoot.FindView("Background");

            ZUIImage tLevelMaxButton = tParent.AddView<ZUIImage>("LvMaxFrame");
            tLevelMaxButton.AlignmentCenterBottom();
            tLevelMaxButton.AnchorCenterBottom();
            tLevelMaxButton.SetLocation(tPos);
            tLevelMaxButton.SetTexture( PN_Resources.Load("TextureNew/00.common/UI/dialog/" , "txt_frame", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
            tLevelMaxButton.SetDepth(-50);
            tLevelMaxButton.SetBorder( 20 , 20 , 20 , 20 );
            tLevelMaxButton.SetSize( 300 , 110 ) ;
            tLevelMaxButton.interaction.SetEnabled(true);
    
        	//城のデータ
           PN_P_CastleData castleData = PN_P_CastleData.GetByLevel();

            ZUIFont mSeura = PN_Resources.Load("Fonts/" ,
                    "PNFont_Seura" , typeof(ZUIFont)) as ZUIFont;
            

            //Castle　Levelmax中に出るよ画像
            ZUILabel tLabel = tLevelMaxButton.AddView<ZUILabel>("LvMaxLabel");
            tLabel.AlignmentCenter();
            tLabel.AnchorCenter();
            tLabel.SetLocation(0, 0);
            tLabel.SetColor(0xfffffee7);
            tLabel.SetFontSize(22);
            tLabel.lineSpace = 4;
            tLabel.SetFont(mSeura);
            tLabel.SetLineWidth( 270 );
            tLabel.SetDepth(-51);
            // The text is the current level's unlockDescription.
            tLabel.text = castleData.unlockDescription ;

            return tLevelMaxButton;
        }
        #region Levelup

        /// <summary>
        /// レベルアップ処理.
        /// </summary>
        public override void Levelup()
        {
            // 処理中ボタンを作成
            if (mWaitButton != null)
            {
                // Any earlier processing plate is destroyed first, so only one exists; the new one
                // fades in straight away.
                mWaitButton.DestroyImmediate();
                mWaitButton = null;
            }
            mWaitButton = MakeWaitButton(new UnityEngine.Vector2(0, -15));
            PN_Motion.FadeIn(mWaitButton, 0);
        }

        #endregion

        #region サモンパワー、モンスター育成スロットの更新

        private void RefleshSummonPower()
        {
            // Same formula as SetSummonPowerVisibility, applied to cells found by identity: 50
            // master rows and soul rank 23 light cells 0 to 3, with cell 0 always lit.
            var tCastleData = PN_P_CastleData.GetByLevel(PN_Player.playerLevel);
            int tValue = tCastleData.soulRank;
            
            //仮のお城.
            var tTempCastleData = new PN_P_CastleData();
            tTempCastleData.masterLevel = PN_M_CastleData.hash.Count;
            
            int tLength = tTempCastleData.masterLevel / SUMMON_POWER_COLUMN;

            int tReadyFlame = tValue / tLength;

            // サモンパワー
            for (int i = 0; i < SUMMON_POWER_COLUMN; i++)
            {
                ZUIImage tFlame = mRoot.FindView("Summon Power" + i) as ZUIImage;
                // 点灯
                if (i < tReadyFlame)
                {
                    tFlame.SetActive(true);
                }
                else
                {
                    tFlame.SetActive(false);
                }

                if(i == 0)
                {
                    tFlame.SetActive(true);
                }
            }
        }

        // モンスター育成スロット更新
        private void RefleshSlot(int tSlot)
        {
            // Each slot shows its on image when its index is below tSlot and its off image
            // otherwise, so with tSlot 3, slots 0 to 2 are on.
            int tSlotCount = 8;
            for (int i = 0; i < tSlotCount; i++)
            {
                ZUIImage tSlotView = mRoot.FindView("Slot Image" + i) as ZUIImage;
                if (i < tSlot)
                {
                    tSlotView.SetActive(true);
                }
                else
                {
                    tSlotView.SetActive(false);
                }

                ZUIImage tSlotBG = mRoot.FindView("Slot BG" + i) as ZUIImage;
                if (i < tSlot)
                {
                    tSlotBG.SetActive(false);
                }
                else
                {
                    tSlotBG.SetActive(true);
                }
            }
        }
#endregion

        /// <summary>
        /// ステータスを変更
        /// </summary>
        public override void ChangeStatus()
        {
            // Updates the tab after a level-up. It refreshes the summon-power value and cells, the
            // friend counts, the slots, team slots 2 and 3 and the next price. It then removes the
            // processing plate or, at the cap, shows the level-max plate.
            var castleData = PN_P_CastleData.GetByLevel();

            #region サモンパワー変更
            // 現在のサモンパワー
            mFSValueLabel.SetText("" + castleData.soulRank);

            //仮のお城.
            var tTempCastleData = new PN_P_CastleData();
            tTempCastleData.masterLevel = PN_M_CastleData.hash.Count;
            #endregion

            // フレンド数表示を更新
            mRoot.StartCoroutine( GetFriendCount() );
            #region 〜サミンサポート〜
            // 最大フレンド数
            mMaxFriendLabel.SetText(castleData.friendCount.ToString());
            #endregion

            // サモンパワー更新
            RefleshSummonPower();

            // モンスター育成スロットキャラの更新
            int tSlot = castleData.deckSlotCount;
            
            RefleshSlot(tSlot);

            // サモンチーム更新
            if (castleData.deckCount < 2)
            {
                // 2つ目のロックを非表示
    			mTeamImage_2.SetActive(false);
            }
            else
            {
                mTeamImage_2.SetActive(true);
            }

            if (castleData.deckCount < 3)
            {
                //3つ目のロックを非表示
    			mTeamImage_3.SetActive(false);
            }
            else
            {
                mTeamImage_3.SetActive(true);
            }


            #region コストオブジェクト更新
            // 要求資金更新
            PN_P_CastleData.Unlock[] tUnlock = castleData.GetUnlockListOfLevel(PN_Player.playerLevel + 1);
            // The price is updated only when the next level has an unlock list.
            if(tUnlock != null)
            {
                if(tUnlock[0].type == (int)PN_P_CastleData.eUnlockType.GameMoney)
                {
                    mPriceLabel.SetNumText("" + tUnlock[0].parameter);
                }
                else
                {
                    string str = PN_P_CastleData.GetUnlockType(tUnlock[0].contentId);
                    str = str.Replace("id", "" + tUnlock[0].parameter);
                    mPriceLabel.SetText(str);
                }
                mCostBaseView.SetSize(mCostTexture.width + mPriceLabel.size.x + 6, mCostTexture.height);
            }
            #endregion
            
            #region モンスタレベルアップボタン上限確認

            // The processing plate fades out in both branches.
            PN_Motion.FadeOut( mWaitButton , 0 );

            if (PN_Player.playerLevel >= PN_Player.playerLevelMax)
            {
                ZUIImage tMaxButton = MakeLevelMaxButton(new UnityEngine.Vector2(0, -25));
                PN_Motion.FadeIn(tMaxButton, 0);
                return;
            }
            PN_Motion.FadeOut( mWaitButton , 0 );
            // The faded plate stays in the view, so its interaction is turned off and it no longer
            // takes taps.
            mWaitButton.interaction.SetEnabled( false );
            #endregion

        }

        #region MemberVariable
        /// <summary>処理中ボタン.</summary>
        private ZUIImage mWaitButton;

        /// <summary>サモンチーム.</summary>
        private ZUIImage mTeamImage_1;
        private ZUIImage mTeamImage_2;
        private ZUIImage mTeamImage_3;
        /// <summary>
        /// Holds each summon-power cell in turn while the gauge is built, and only the last one
        /// afterwards; mSlotImage and mRescueImage are used the same way.
        /// </summary>
        private ZUIImage mSummonPowerImage;
        private ZUIImage mSlotImage;
        private ZUIImage mRescueImage;
        private ZUILabel mNowFriendLabel;
        private ZUILabel mMaxFriendLabel;
        
        /// <summary>レベルアップボタン.</summary>
        private PN_Button mLevelUpButton;
        #endregion

        #region ラベル
        /// <summary>サモンパワーテキスト.</summary>
        private ZUILabel mFSValueLabel;
        /// <summary>コストゲージ.</summary>
        private ZUIProgressBar mFSGauge;
        /// <summary>必要資金値テキスト.</summary>
        private ZUILabel mFSCreateValueLabel;
        /// <summary>必要資金ゲージ.</summary>
        private ZUIProgressBar mFSCreateGauge;
        /// <summary>価格.</summary>
        private PN_NumLabel mPriceLabel;
        /// <summary>価格ベースView.</summary>
        private ZUIView mCostBaseView;
        /// <summary>コスト画像.</summary>
        private UnityEngine.Texture2D mCostTexture;
        #endregion
    }

    /// <summary>
    /// 城画面で表示できるViewの親クラス.
    /// </summary>
    public class PN_Castle_TabChildBase
    {
        /// <summary>
        /// このViewのベースとなる親子付けをしたView.
        /// </summary>
        protected ZUIView mParent;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="tParent">親View</param>
        public PN_Castle_TabChildBase(ZUIView tParent, ZUIInteraction.OnClickDelegate tOnClickDelegate)
        {
            // Creates the TabChild view that every tab builds into; subclasses use mRoot right
            // after this base constructor, and Hide and Show toggle it as a whole.
            mParent = tParent;
            mRoot = mParent.AddView<ZUIView>("TabChild");
            mRoot.AlignmentCenter();
            mRoot.AnchorCenter();
        }

        /// <summary>非表示にする</summary>
        public void Hide()
        {
            mRoot.SetActive(false);
        }

        /// <summary>表示する</summary>
        public void Show()
        {
            mRoot.SetActive(true);
        }

        /// <summary>ステータスを変更.</summary>
        public virtual void ChangeStatus()
        {
        }

        /// <summary>
        /// LevelupProc calls this on the status tab when a level-up starts; the base version does
        /// nothing.
        /// </summary>
        public virtual void Levelup()
        {

        }
        /// <summary>View.</summary>
        protected ZUIView mRoot;

    } // PN_Castle_TabChildBase

    /// <summary>
    /// Tab切り替え処理
    /// </summary>
    public class PN_Castle_TabView
    {
        /// <summary>
        /// Tab identities double as dictionary keys and as OnClicked case labels.
        /// </summary>
        public const string __TAB_STATUS    = "tab_status";
        public const string __TAB_SKILL     = "tab_passive_skill";
        
        /// <summary>
        /// Holds one tab per key. ChangeTab, GetTabView and UpdatePassiveSkillTab index it, and an
        /// unknown key makes the indexer throw KeyNotFoundException.
        /// </summary>
        public Dictionary<string , PN_Castle_TabChildBase>  mTabChildDict = new Dictionary<string , PN_Castle_TabChildBase>() ;

        /// <summary>
        /// Builds the two tab buttons, the background strip with its labels and badge, and both tab
        /// contents, then opens on the status tab.
        /// </summary>
        public PN_Castle_TabView(ZUIView tParent, ZUIInteraction.OnClickDelegate tOnClickDelegate, bool tFriendFlg)
        {
            mParent = tParent;
            mOnClickDelegate = tOnClickDelegate;
            mRoot = mParent.AddView<ZUIView>("TabView");
            mRoot.AlignmentCenter();
            mRoot.AnchorRightCenter();
            mRoot.SetLocation( -432, -215);
            mRoot.SetDepth(-10);

                PN_Button tStatusTabButton = mRoot.AddView<PN_Button>("Tab Status");
                tStatusTabButton.depth = mRoot.GetDepth();
                tStatusTabButton.SetOnClickDelegate(tOnClickDelegate);
                tStatusTabButton.se = PN_SoundADX.Click;
                tStatusTabButton.SetSize(190, 70);
                tStatusTabButton.SetLocation(0, 0);
                tStatusTabButton.SetIdentity(__TAB_STATUS);
                tStatusTabButton.SetTexture(PN_Resources.Load(string.Empty, string.Empty, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                tStatusTabButton.SetColliderPadding(0, 0, 20, 0);

                PN_Button tSkillTabButton = mRoot.AddView<PN_Button>(__TAB_SKILL);
                tSkillTabButton.depth = mRoot.GetDepth();
                tSkillTabButton.SetOnClickDelegate(tOnClickDelegate);
                tSkillTabButton.SetSize(180, 70);
                tSkillTabButton.SetLocation(205, 0);
                tSkillTabButton.SetIdentity(__TAB_SKILL);
                tSkillTabButton.SetTexture(PN_Resources.Load(string.Empty, string.Empty, typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
                tSkillTabButton.SetColliderPadding(0, 0, 20, 0);
                // The skill tab's help button starts disabled; ChangeTab enables it only while the
                // skill tab is shown.
                mSkillTabHelp = PN_UI_HelpButton.CreateHelpButton(tSkillTabButton , "Passive_Castle_Skill_Tab");
                mSkillTabHelp.interaction.enabled = false;
                mSkillTabHelp.SetColliderPadding(0, 0, 20, 0);

            ZUIView tTabView = mRoot.AddView<ZUIView>("Background Tab View");
            // Kept as the badge's parent for MakeBadge, which runs again after each level-up.
            mBackgroundTabView = tTabView;
            tTabView.SetSize(398, 0);
            tTabView.SetLocation(0, 0);
            tTabView.SetDepth(0);

            MakeBadge();

            ZUIImage tTabStatusImage = tTabView.AddView<ZUIImage>("img_status");
            tTabStatusImage.AlignmentLeftTop();
            tTabStatusImage.AnchorLeftTop();
            tTabStatusImage.SetSize(104, 70);
            tTabStatusImage.SetLocation(1, 6);
            tTabStatusImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/tab_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

                ZUILabel tStatusLabel = tTabStatusImage.AddView<ZUILabel>("Status Label");
                tStatusLabel.AlignmentCenter();
                tStatusLabel.AnchorCenter();
                tStatusLabel.SetText(PN_M_Label.Label("common_status"));
                tStatusLabel.SetDepth(-5);
                tStatusLabel.SetFontSize(24);
                tStatusLabel.SetLocation(0, 5);
                tStatusLabel.SetColor(0xfffffee7);

            ZUIImage tTabPassiveSkillImage = tTabView.AddView<ZUIImage>("img_passive_skill");
            tTabPassiveSkillImage.AlignmentCenterTop();
            tTabPassiveSkillImage.AnchorCenterTop();
            tTabPassiveSkillImage.SetSize(104, 70);
            tTabPassiveSkillImage.SetLocation(97, 6);
            tTabPassiveSkillImage.SetTexture(PN_Resources.Load("TextureNew/10.castle/UI/tab_off", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);

                ZUILabel tPassiveSkillLabel = tTabPassiveSkillImage.AddView<ZUILabel>("Passive Skill Label");
                tPassiveSkillLabel.AlignmentCenter();
                tPassiveSkillLabel.AnchorCenter();
                tPassiveSkillLabel.SetText(PN_M_Label.Label("castle_homeBonusTab"));
                tPassiveSkillLabel.SetDepth(-5);
                tPassiveSkillLabel.SetFontSize(22);
                tPassiveSkillLabel.SetLocation(0, 5);
                tPassiveSkillLabel.SetColor(0xfffffee7);

            // スキル類作成
            mTabChildDict.Add(__TAB_STATUS, new PN_Castle_TabStatus(mRoot, tOnClickDelegate, tFriendFlg));
            mTabChildDict.Add(__TAB_SKILL , new PN_Castle_TabPassiveSkill(mRoot, tOnClickDelegate));

            // Both tabs are built visible, so this hides the skill tab and shows the status tab.
            ChangeTab(__TAB_STATUS);
        }

        /// <summary>
        /// Does nothing when no badge was made.
        /// </summary>
        public void BadgeViewEnable(bool tFlg)
        {
            if (mBadgeView == null)
                return;
            mBadgeView.SetActive(tFlg);
        }

        /// <summary>
        /// Hides every tab except the requested one, enables the skill tab's help only for that
        /// tab, then shows the requested tab.
        /// </summary>
        public void ChangeTab(string tTab)
        {
            foreach (KeyValuePair<string, PN_Castle_TabChildBase> tData in mTabChildDict)
            {
                if (tData.Key == tTab) continue;
                PN_Castle_TabChildBase tChild = tData.Value;
                tChild.Hide();
            }
            if (tTab == __TAB_SKILL)
            {
                mSkillTabHelp.interaction.SetEnabled( true );
            }
            else
            {
                mSkillTabHelp.interaction.SetEnabled(false);
            }
            mTabChildDict[tTab].Show();
        }

        /// <summary>
        /// Replaces the skill tab with a new one built from the current level, hides it because the
        /// status tab stays shown after a level-up, and rebuilds the badge.
        /// </summary>
        public void UpdatePassiveSkillTab()
        {
           mTabChildDict.Remove(__TAB_SKILL);
           mTabChildDict.Add(__TAB_SKILL, new PN_Castle_TabPassiveSkill(mRoot, mOnClickDelegate));
           mTabChildDict[__TAB_SKILL].Hide();
           MakeBadge();
        }

        /// <summary>
        /// Destroys any existing badge, then creates a new one only when at least one ability of
        /// the current level has its new flag set to 1; with none, no badge is made.
        /// </summary>
        public void MakeBadge()
        {
            if (mBadgeView)
                mBadgeView.DestroyImmediate();

            int tCount = 0;

            if (PN_P_CastleData.GetByLevel().GetAbilityList() != null)
            {
                foreach (var ability in PN_P_CastleData.GetByLevel().GetAbilityList())
                {
                    if (UnityEngine.PlayerPrefs.HasKey("CastleAbility_" + ability.id)
                        && UnityEngine.PlayerPrefs.GetInt("CastleAbility_" + ability.id) == 1)
                        ++tCount;
                }
            }
            if (tCount != 0)
                mBadgeView = PN_CommonUI.CreateBadge(mBackgroundTabView, tCount);
        }

        /// <summary>
        /// Lets the scene reach a tab by key, as LevelupProc and ChangeStatus do with the status
        /// tab.
        /// </summary>
        public PN_Castle_TabChildBase GetTabView(string tTab)
        {
            return mTabChildDict[tTab];
        }

         private ZUIView mParent;
         /// <summary>
         /// Public so the scene can set abortWithChildren on it during a level-up.
         /// </summary>
         public ZUIView mRoot;
         private ZUIImage mBadgeView;
         private ZUIInteraction.OnClickDelegate mOnClickDelegate;
         private ZUIView mBackgroundTabView;
         private PN_UI_HelpButton mSkillTabHelp;
    } // PN_Castle_TabView
} // PN_Scene_3500_Castle
