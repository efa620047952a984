/*
 * Shows a full-screen name-entry dialog for a new player and creates the player on the server.
 * IE_Open adds the window to the play screen, builds it with Initialize and waits until IsFinished
 * turns true, which only the end of a successful IE_CreatePlayer sets. OnClicked checks the
 * entered name, blocks input through ZUIInputManager.abort and starts IE_CreatePlayer; on network
 * failure input is released so the player can try again. After success IE_Open fades the play
 * screen out, releases input and destroys the window.
 */
using UnityEngine;
using System.Collections;

public class PN_PlayerCreateWindow : ZUIScreen
{
    /// <summary>
    /// Set only by IE_CreatePlayer after all post-creation steps; IE_Open polls it each frame.
    /// </summary>
    private bool mFinished;

    private ZUIView mErrorWindowBase;
    private ZUIImage mFadePanel;

    private ZUITextField mInviteNameBox;
    /// <summary>
    /// Localized default name, shown as the placeholder and used when the field is left empty.
    /// </summary>
    private string mDefaultPlayerName;

    /// <summary>
    /// Guard so only one IE_CreatePlayer proceeds; it is cleared again only when the connection
    /// fails.
    /// </summary>
    private bool tFirst = false;


    public PN_PlayerCreateWindow()
    {
    }

    public static IEnumerator IE_Open()
    {
        // The window is itself a screen added to the play screen; Initialize builds its UI before
        // the polling starts.
        PN_PlayerCreateWindow tWindow = PN_SceneManager.GetPlayScreen().AddView<PN_PlayerCreateWindow>("PlayerCreateWindow");
        tWindow.Initialize();

        while (!tWindow.IsFinished)
        {
            yield return null;
        }

        //  フェード中は操作を受け付けない
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(PN_SceneManager.GetPlayScreen(), 2f));
        ZUIInputManager.abort = false;

		// Destroyed only once the fade has completed.
		tWindow.DestroyImmediate();
    }

    /// <summary>
    /// Alias for this window, used as the layout root and as host for the network coroutine.
    /// </summary>
    private ZUIScreen mRoot
    {
        get
        {
            return this;
        }
    }
    
    public bool IsFinished
    {
        get
        {
            return mFinished;
        }
    }
    public void Initialize()
    {
        mDefaultPlayerName = PN_M_Label.Label("player_defaultName");

        //  操作終了時にfalseに戻る...
        ZUIInputManager.abort = false;

        ZUIScreen tRootPlayScreen = PN_SceneManager.GetPlayScreen();

        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize (tRootPlayScreen.GetSize ());
        mRoot.colorFill = false;
        mRoot.cameraDepth = 11.0f;
        mRoot.interaction.enabled = true;
        mRoot.interaction.throwToParent = false;

        //============================================

        //	ダイアログ枠
        ZUIImage tDialogFrame = AddImageView(mRoot, "Sprites/99_Common/", "status_base_4_1", Vector2.zero, Vector2.zero, -1);
        tDialogFrame.AlignmentCenter();
        tDialogFrame.AnchorCenter();
        // Resized to 680x420 here because AddImageView was given a zero size and left the size
        // unchanged.
        tDialogFrame.SetSize(680, 420);

        //	ダイアログタイトル
        ZUILabel tDialogTitle = tDialogFrame.AddView<ZUILabel>("title");
        tDialogTitle.AlignmentCenterTop();
        tDialogTitle.AnchorCenterTop();
        tDialogTitle.SetLocationY(17);
        tDialogTitle.SetColor(0xFFFFF6DD);
        tDialogTitle.SetEffectColor(0xFF38220C);
        tDialogTitle.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tDialogTitle.SetFontSize(34);
        tDialogTitle.SetText(PN_M_Label.Label("title_nameInput"));

        ZUILabel tInfiLabel = tDialogFrame.AddView<ZUILabel>("InfoLabel");
        tInfiLabel.SetFontSize(26);
        tInfiLabel.SetColor(0xFF390B00);
        tInfiLabel.AnchorCenter();
        tInfiLabel.AlignmentCenter();
        tInfiLabel.SetText(PN_M_Label.Label("common_nameText"));
        tInfiLabel.SetLocation(-140, 30);

        ZUIView tInviteView = tDialogFrame.AddView<ZUILabel>("Invite Input View");
        tInviteView.AlignmentCenter();
        tInviteView.AnchorCenter();
        tInviteView.SetLocation(58, 30);
        tInviteView.SetSize(270, 150);

        ZUIImage tInviteCodeFrame = tInviteView.AddView<ZUIImage>("Invite Code Frame");
        tInviteCodeFrame.AlignmentLeftCenter();
        tInviteCodeFrame.AnchorLeftCenter();
        tInviteCodeFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D);
        tInviteCodeFrame.SetBorder(18, 18, 18, 18);
        tInviteCodeFrame.SetSize(260, 46);
        tInviteCodeFrame.SetLocation(0, 0);
        tInviteCodeFrame.SetDepth(-3f);

        // The only input field; OnClicked reads its text, and the Open button opens its keyboard.
        mInviteNameBox = tInviteCodeFrame.AddView<ZUITextField>("Invite Code Name");
        mInviteNameBox.AlignmentLeftCenter();
        mInviteNameBox.AnchorLeftCenter();
        mInviteNameBox.SetSize(240, 28);
        mInviteNameBox.label.SetColor(0xFFFFFEE7);
        mInviteNameBox.placeholder.SetColor(0xFFFFFEE7);
        mInviteNameBox.SetLocation(10, 0);
        mInviteNameBox.softwareKeyboardNoWait = true;
        mInviteNameBox.SetDepth(-4f);
        // The placeholder shows the default name, which is also what an empty entry falls back to.
        mInviteNameBox.placeholder.text = mDefaultPlayerName;

        //  決定ボタンの設定
        Texture2D tDecisionButton = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_decision_sss", typeof(Texture2D)) as Texture2D;
        PN_Button tOK = tDialogFrame.AddView<PN_Button>();
        tOK.SetTutorialThresold(eTutorialStatus.Start);
        tOK.depth = -12.0f;
        tOK.SetOnClickDelegate(OnClicked);
        // OnClicked tells the two buttons apart by the names "OK" and "Open".
        tOK.name = "OK";
        tOK.AlignmentCenterBottom();
        tOK.AnchorLeftBottom();
        tOK.SetLocation(64, -40);
        tOK.SetTexture(tDecisionButton);
        tOK.SetBorder(49, 40, 26, 26);
        tOK.SetSize(220, 98);
        tOK.SetDepth(-12f);

        //  テキストのラベル
        ZUILabel tDecisionLabel = tOK.AddView<ZUILabel>("OK Label");
        tDecisionLabel.AlignmentCenter();
        tDecisionLabel.AnchorCenter();
        tDecisionLabel.SetText(PN_M_Label.Label("common_decide"));
        tDecisionLabel.SetShadowOffset(1, 1);
        tDecisionLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tDecisionLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        tDecisionLabel.SetColor(0xFFFFFEE7);
        tDecisionLabel.SetEffectColor(0xFF390B00);
        tDecisionLabel.SetDepth(-20f);

        //  名前入力ボタンの設定
        tDecisionButton = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_default_sss", typeof(Texture2D)) as Texture2D;
        PN_Button tOpen = tDialogFrame.AddView<PN_Button>();
        tOpen.SetTutorialThresold(eTutorialStatus.Start);
        tOpen.depth = -12.0f;
        tOpen.SetOnClickDelegate(OnClicked);
        tOpen.name = "Open";
        tOpen.AlignmentCenterBottom();
        tOpen.AnchorRightBottom();
        tOpen.SetLocation(-64, -40);
        tOpen.SetTexture(tDecisionButton);
        tOpen.SetBorder(49, 40, 26, 26);
        tOpen.SetSize(220, 98);
        tOpen.SetDepth(-12f);

        //  テキストのラベル
        ZUILabel tOpenLabel = tOpen.AddView<ZUILabel>("Open Label");
        tOpenLabel.AlignmentCenter();
        tOpenLabel.AnchorCenter();
        tOpenLabel.SetText(PN_M_Label.Label("title_nameChange"));
        tOpenLabel.SetShadowOffset(1, 1);
        tOpenLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tOpenLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        tOpenLabel.SetColor(0xFFFFFEE7);
        tOpenLabel.SetEffectColor(0xFF390B00);
        tOpenLabel.SetDepth(-20f);

        ZUIImage boardBase = tDialogFrame.AddView<ZUIImage>("Board");
		boardBase.SetTexture (PN_Resources.Load ("TextureNew/00.common/UI/balloon/",
		                                         "balloon_04", typeof(Texture2D)) as Texture2D);
        boardBase.AlignmentLeftCenter();
        boardBase.AlignmentLeftCenter();
        boardBase.SetSize(500, 100);
        boardBase.SetLocation(96, -126);
        boardBase.SetBorder(80, 80, 0, 0);

        ZUILabel boardText = boardBase.AddView <ZUILabel>();
        boardText.SetSize(448, 56);
        boardText.AlignmentCenter();
        boardText.AnchorCenter();
        boardText.SetColor (0xFF390B00);
        boardText.SetDepth(-10);
        boardText.SetLineWidth(380);
        boardText.SetLocation(0, 0);
		boardText.SetText(PN_M_Label.Label("playerCreate_charText"));

        // Added to the screen itself rather than the frame, so it is laid out against the whole
        // screen.
        ZUIImage mPolicyCheckCharImage = PN_CommonFactory.CreateCharacterImage(115, mRoot);
        mPolicyCheckCharImage.AnchorLeftCenter();
        mPolicyCheckCharImage.AlignmentLeftCenter();
        mPolicyCheckCharImage.SetDepth(-10);

        //============================================
    }


	/// <summary>
	/// Creates the image view.
	/// </summary>
	/// <returns>The image view.</returns>
	/// <param name="_rootView">Root view.</param>
	/// <param name="_path">Path.</param>
	/// <param name="_name">Name.</param>
	/// <param name="_location">Location.</param>
	/// <param name="_size">Size.</param>
	/// <param name="_depth">Depth.</param>
	private ZUIImage AddImageView(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth)
	{
		// Adds an image named after the texture, loads that texture from _path, places it top-left
		// aligned at _location, and resizes only for a non-zero _size.
		ZUIImage tImage = _rootView.AddView<ZUIImage>(_name);
		Texture2D tTexture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		tImage.AlignmentLeftTop();
		tImage.AnchorLeftTop();
		tImage.SetTexture(tTexture);
		tImage.SetLocation(_location);
		if (_size != Vector2.zero) tImage.SetSize(_size);
		tImage.SetDepth(_depth);
		
		return tImage;
	}

    /// <summary>
    /// クリック処理.
    /// </summary>
    /// <param name="p">Pointer情報.</param>
    private void OnClicked(ZUIPointer p)
    {
		// Branches on the button name: "OK" submits the name, "Open" shows the keyboard.
		if (p.name == "OK") 
		{
			if (mInviteNameBox.text.Length > 0) 
			{
				// The name is stored in PN_Player.playerName before it is checked, so a rejected
				// name stays there until the next attempt.
				PN_Player.playerName = mInviteNameBox.text;
			} 
			else 
			{
				PN_Player.playerName = mDefaultPlayerName;
			}

			// When this returns true the name is not accepted and the click ends here.
			if (PN_CommonUtility.IsOpenInvalidNameWindow(PN_Player.playerName))
			{
				return;
			}

			// Limit of 8 characters: a 9-character name shows error 2501, an 8-character one goes
			// on.
			if (PN_Player.playerName.Length > 8) 
			{
				PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView <PN_UI_ErrorWindow>("AlertWindow");
				tErrorWindow.Initialize(2501, PN_M_Label.Label("error_nameLength"));
				return;
			}

			//  後処理は↓で呼ばれるIE_CreatePlayerで
			ZUIInputManager.abort = true;
			// Runs on the scene manager, not this window; the abort set above keeps further clicks
			// out until IE_CreatePlayer or IE_Open releases it.
			PN_SceneManager.GetInstance().StartCoroutine( IE_CreatePlayer() );
			
		} 
		else if (p.name == "Open") 
		{
            mInviteNameBox.OpenVirtualKeyboard(ZUITextField.ZUIKeyboardType.Default);
		}
    }

	private IEnumerator IE_CreatePlayer()
	{
		// Any call while one is in progress, or after a success, ends at once.
		if (tFirst) 
		{
			yield break;
		}

		tFirst = true;

		//  APIクラスを生成
		PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI();
		//  プレイヤー情報作成のAPIを叩く。
		//  このAPI叩くときはキーチェーンから引っ張ってきたdevice_idから
		//  端末を識別しているので、どんな場合でも（データーを削除して新規で始める場合やデーター引継ぎ時もCreate叩くと新規プレイヤーが作られるとの事・・・）
		//  データーが存在している状態で叩くと現在プレイしてきたデーターが全て消えちゃいます。（多分新規にプレイヤーデータが作られると思う……）
		tAPI.Create(PN_Player.playerName);
		
		//  サーバに接続
        yield return mRoot.StartCoroutine (PN_Network.IE_ConnectNetwork ());

        // On failure the guard and input block are cleared and mFinished stays false, so the
        // dialog stays up for another try.
        if (PN_Network.isSuccess == false)
        {
            tFirst = false;
            //  キー入力禁止解除
            ZUIInputManager.abort = false;

            yield break;
        }
		
		PN_CommonUtility.SaveTimeByRebootTimingForADay();

        // These PlayerPrefs keys, and BATTLE_RESUME below, are deleted only after a successful
        // connection.
        PlayerPrefs.DeleteKey("CLEAR_AREA_ANIM_ID_KEY");
        PlayerPrefs.DeleteKey("CLEAR_STAGE_ANIM_ID_KEY");
        PlayerPrefs.DeleteKey("CLEAR_QUEST_ANIM_ID_KEY");
        
        PlayerPrefs.DeleteKey("ED_PLAYED_AREA_ID_KEY");
        PlayerPrefs.DeleteKey("OP_PLAYED_AREA_ID_KEY");
        
        PlayerPrefs.DeleteKey("UNLOCK_AREA_ANIM_ID_KEY");
        PlayerPrefs.DeleteKey("UNLOCK_STAGE_ANIM_ID_KEY");
        PlayerPrefs.DeleteKey("UNLOCK_QUEST_ANIM_ID_KEY");

        if( tAPI.player != null )
        {
            // 24 * 60 = 1440, one day in minutes; the free energy period ends one day after the
            // player's created_at.
            int tDay = 24 * 60;
            PN_Player.Quest_Energy_Free_Period_Time = PN_CommonUtility.AddMitute(tAPI.player.created_at, tDay);
        }

		PlayerPrefs.DeleteKey ("BATTLE_RESUME");
		    
        // The last step; IE_Open sees it on its next poll and starts the fade.
        mFinished = true;
    }
}
