/*
 * Builds a title-scene dialog with a character, a welcome balloon and two buttons, one starting
 * the game and one starting data takeover. Create lays the views out under a full-size dimmed
 * root; a click on either button goes to OnClicked, which forwards to the matching owner method
 * and then destroys the whole dialog.
 */
using UnityEngine;

public class PN_GameStart
{

    private const string commonPath = "Textures/_Scene_Common/";

    /// <summary>
    /// Root of the dialog; Destroy removes it and resets it to null.
    /// </summary>
    public ZUIView takingLoadView;
    
    private PN_Scene_0000_Title mOwner;
        
    /// <summary>
    /// ルートページビューの設定.
    /// </summary>
    /// <param name="tParent">親ビュー</param>
    public ZUIView Create(ZUIView tParent, PN_Scene_0000_Title tOwner)
    {
        // Passes a depth of -10 when none is given.
        return Create(tParent, -10.0f, tOwner);
    }

    /// <summary>
    /// ゲーム開始ビューの生成.
    /// </summary>
    /// <param name="tParent">親ビュー</param>
    public ZUIView Create(ZUIView tParent, float tDepth, PN_Scene_0000_Title tOwner)
    {
        //============================================

        mOwner = tOwner;
        takingLoadView = tParent.AddView<ZUIView>("TakingView");
        takingLoadView.SetSize(tParent.GetSize());
        takingLoadView.AlignmentLeftTop();
        takingLoadView.AnchorLeftTop();

        //	黒幕
        ZUIImage BGImage = takingLoadView.AddView<ZUIImage>("BGMaskImage");
        BGImage.AlignmentCenter();
        BGImage.AnchorCenter();
        BGImage.depth = -11.0f;
        BGImage.SetSize(takingLoadView.size);
        BGImage.SetColor(0x99000000);

        // Centered 600x494 container; the frame, character and, through the frame, both buttons
        // hang below it.
        ZUIView main = takingLoadView.AddView <ZUIView> ("main");
        main.depth = -12.0f;
        main.SetSize (600, 494);
        main.AlignmentCenter ();
        main.AnchorCenter ();

        ZUIImage mDialogFrame = AddImageView (main, "Sprites/99_Common/", "status_base_4_1", Vector2.zero, Vector2.zero, -1);
        mDialogFrame.AlignmentCenter ();
        mDialogFrame.AnchorCenter ();

        // Loaded through Resources.Load rather than PN_Resources; the path becomes
        // "Textures/_Scene_30_Game/nav_2".
        ZUIImage mChara = addImage (main, "Textures/_Scene_30_Game/", "nav_2", "CharaImage");
        mChara.SetDepth (-5);
        mChara.AlignmentLeftCenter ();
        mChara.AnchorLeftCenter ();

        // The balloon is a child of the character image, so it moves with it; its path resolves to
        // "Textures/_Scene_Common/loading/balloon_04".
        ZUIImage mBaloon = addImage(mChara, commonPath + "loading/", "balloon_04", "hint");
        mBaloon.AlignmentRightCenter ();
        mBaloon.AnchorLeftBottom ();
        mBaloon.SetSize ( 297, 133 );

        // string.Format with no arguments returns the literal as it is, as long as the text holds
        // no braces.
        ZUILabel mText = mBaloon.AddLabel(string.Format("『千年の巨神』の世界へようこそ！新米の\nモンスター使いさん♪"));
        mText.SetFontSize(21);
        mText.SetLineWidth(250);

        // Both buttons are children of the frame, aligned to its bottom centre and offset by (10,
        // -30) and (-10, -30) respectively.
        PN_Button mStart = SetButton(mDialogFrame, "Sprites/99_Common/", "btn_brown/btn_M_brown", new Vector2(0, 0), new Vector2(200, 100), -4, OnClicked);
        mStart.SetTutorialThresold(eTutorialStatus.Start);
        mStart.AlignmentCenterBottom ();
        mStart.AnchorLeftBottom ();
        Vector2 offset = new Vector2 (10, -30);
        mStart.SetLocation (offset);
        mStart.AddLabel (string.Format ("ゲーム\nスタート!"));
        mStart.GetLabel ().fontSize = 21;
        mStart.name = "GameStartButton";
        // OnClicked matches on identity, not name.
        mStart.identity = "GameStartButton";

        PN_Button mMove = SetButton(mDialogFrame, "Sprites/99_Common/", "btn_brown/btn_M_brown", new Vector2(0, 0), new Vector2(200, 70), -4, OnClicked);
        mMove.SetTutorialThresold(eTutorialStatus.Start);
        mMove.AlignmentCenterBottom ();
        mMove.AnchorRightBottom ();
        offset = new Vector2 (-10, -30);
        mMove.SetLocation (offset);
        mMove.AddLabel (string.Format ("データ\n引き継ぎ"));
        mMove.GetLabel ().fontSize = 21;
        mMove.name = "TakingOverButton";
        // The identity starts in lowercase while the name starts in uppercase; the case in
        // OnClicked uses this lowercase identity.
        mMove.identity = "takingOverButton";

        //============================================

        return takingLoadView;
    }
	
	
	
	/// <summary>
	/// Adds an image named after the texture, loads that texture from _path, places it top-left
	/// aligned at _location, and resizes it only when _size is non-zero.
	/// </summary>
	private ZUIImage AddImageView(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth)
	{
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
	/// Creates a button with texture, click handler, size and location; alignment, label and
	/// identity are set by the caller.
	/// </summary>
	private PN_Button SetButton(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth, ZUIInteraction.OnClickDelegate clickEvent)
	{
		Texture2D tTexture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		PN_Button tButton = _rootView.AddView<PN_Button>();
		tButton.depth = _depth;
		tButton.SetTexture(tTexture);
		tButton.SetOnClickDelegate(clickEvent);
		tButton.SetSize(_size);
		tButton.SetLocation(_location);

        return tButton;
	}




    /// <summary>
    /// イメージを追加.
    /// </summary>
    /// <param name="rootView">親Image.</param>
    /// <param name="_TexturePath">テクスチャのパス.</param>
    /// <param name="_TextureName">テクスチャ名.</param>
    /// <param name="imageName">追加するImageの名前.</param>
    /// <returns>追加したImage.</returns>
    private ZUIImage addImage(ZUIView rootView, string _TexturePath, string _TextureName, string imageName)
    {
        // Path and name are concatenated directly, so the path must end with a slash.
        Texture2D texture = Resources.Load(_TexturePath + _TextureName) as Texture2D;
        return addImage(rootView, texture, imageName);
    }

    /// <summary>
    /// イメージの追加.
    /// </summary>
    /// <param name="rootView">親Image.</param>
    /// <param name="texture">テクスチャ.</param>
    /// <param name="imageName">追加するImageの名前.</param>
    /// <returns>追加したImage.</returns>
    private ZUIImage addImage(ZUIView rootView, Texture2D texture, string imageName)
    {
        ZUIImage returnImage = rootView.AddView <ZUIImage>(imageName);
        returnImage.SetTexture(texture);

        return returnImage;
    }

    /// <summary>
    /// クリック処理.
    /// </summary>
    /// <param name="p">Pointer情報.</param>
    private void OnClicked(ZUIPointer p)
    {
        // Events in any state other than ZUIClickType.Always are ignored and leave the dialog
        // open.
        if (p.state != (int)ZUIClickType.Always)
        {
            return;
        }
        switch ( p.identity )
        {
                //	ゲーム開始
                case "GameStartButton":
                    // The owner is called before Destroy, while the dialog still exists.
                    mOwner.OnGameStartButtonClicked();
                    break;

                //	引き継ぎボタン
                case "takingOverButton":
                    mOwner.OnTakingOverButtonClicked();
                    break;
        }

        //============================================

        Destroy();
    }

    /// <summary>
    /// OnClicked calls this after every Always-state click, even one whose identity matches no
    /// case; the null check and reset make repeat calls do nothing.
    /// </summary>
    public void Destroy()
    {
        if(takingLoadView != null)
        {
            takingLoadView.DestroyImmediate();
            takingLoadView = null;
        }
    }

}
