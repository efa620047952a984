/*
 * Builds a help screen with a masked background, a 776x494 main view holding a titled frame image
 * and a close button, and a row of three labelled buttons. OnAwake builds every view, and OnClick
 * routes taps by pointer name. Each labelled button opens a WebView overlay, while the close
 * button removes this scene through PN_Scene_14_Controller and switches to MyFarm.
 */
using UnityEngine;

/// <summary>
/// ヘルプ
/// </summary>
public class PN_Scene_1400_Help : PN_SceneController
{
	// 各ページの親
	ZUIView mMainView;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PN_Scene_1400_Help()
	{
	}

	protected override void OnAwake()
	{
		LoadResource();
		MakeView();
	}

	private void LoadResource()
	{

	}

	private void MakeView()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen();

		MakeCoreView();
		MakeBaseView();
		MakeButtonView();
	}

	private void MakeCoreView()
	{
		// ルート
		mRoot = mPlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.GetSize());

		ZUIImage bgImageTemp = mRoot.AddView<ZUIImage>("BGImage");
		bgImageTemp.AlignmentCenter();
		bgImageTemp.AnchorCenter();
		bgImageTemp.depth = 10;
		bgImageTemp.SetTexture((Texture)(PN_Resources.Load("TextureNew/00.common/UI/bg/", "bg", typeof(Texture2D)) as Texture2D));
		bgImageTemp.SetScale(1.11111116f, 1.0f);


		ZUIImage bgMaskImageTemp = mRoot.AddView<ZUIImage>("BGMaskImage");
		bgMaskImageTemp.AlignmentCenter();
		bgMaskImageTemp.AnchorCenter();
		bgMaskImageTemp.depth = 9;
		bgMaskImageTemp.SetSize(mRoot.size);
		bgMaskImageTemp.SetColor(0x99000000);
	}

	private void MakeBaseView()
	{
		mMainView = mRoot.AddView<ZUIView>("main");
		mMainView.depth = 8;
		mMainView.SetSize(776, 494);
		mMainView.AlignmentCenter();
		mMainView.AnchorCenter();

		// A zero size makes AddImageView skip SetSize, and the frame is then recentred, overriding
		// the left-top alignment AddImageView set.
		ZUIImage MainContainerImageTemp = AddImageView(mMainView, "Sprites/99_Common/", "status_base_4_1", Vector2.zero, Vector2.zero, -1);
		MainContainerImageTemp.AlignmentCenter();
		MainContainerImageTemp.AnchorCenter();

		ZUILabel MainContainerLabelTemp = PN_CommonUI.CreateTitleLabel(MainContainerImageTemp,"ヘルプ");
		MainContainerLabelTemp.SetLocationY(20 + 6);

		// x = 776 - 66 - 20 = 690 puts the 76x68 close button near the right edge of the main
		// view, 10 down from the top.
		PN_Button CloseButton = SetButton(mMainView, "TextureNew/00.common/UI/dialog/", "btn_close"
			, new Vector2(776 - 66 - 20, 10)
			,new Vector2(76, 68), -3, OnClick);
		// OnClick recognises the close button only by this name.
		CloseButton.name = "CloseButton";
	}

	private void MakeButtonView()
	{
		var _longHeight = 140;
		var _base = 230;
		var _baseHeight = _longHeight;
		// space divides the width left by three 230-wide buttons into four equal gaps: (776 - 690)
		// / 4 = 21.5, so the buttons start at x 21.5, 273 and 524.5. mainBaseHeight = (494 - 140)
		// / 2 = 177 centres the 140-high buttons vertically.
		var space = (mMainView.size.x - _base * 3) / 4;
		var mainBaseHeight = (mMainView.size.y - 140)/2;

		var locationX = space;
		PN_Button button01 = SetLabelButton(mMainView, "Sprites/99_Common/btn_brown", "btn_L_brown"
			, new Vector2(locationX, mainBaseHeight)
			, new Vector2(_base, _baseHeight), -3
			, OnClick, "ヘルプリスト");
		// Button01 to Button03 are the names OnClick dispatches on.
		button01.name = "Button01";
		locationX += _base + space;

		PN_Button button02 = SetLabelButton(mMainView, "Sprites/99_Common/btn_brown", "btn_L_brown"
			, new Vector2(locationX, mainBaseHeight)
			, new Vector2(_base, _baseHeight), -3
			, OnClick, "よくある質問");
		button02.name = "Button02";
		locationX += _base + space;

		PN_Button button03 = SetLabelButton(mMainView, "Sprites/99_Common/btn_brown", "btn_L_brown"
			, new Vector2(locationX, mainBaseHeight)
			, new Vector2(_base, _baseHeight), -3
			, OnClick, "お問い合わせ");
		button03.name = "Button03";
	}

	private ZUIImage AddImageView(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth)
	{
		ZUIImage imageView = _rootView.AddView<ZUIImage>(_name);
		Texture2D tmpTexture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		imageView.AlignmentLeftTop();
		imageView.AnchorLeftTop();
		imageView.SetTexture(tmpTexture);
		imageView.SetLocation(_location);
		if (_size != Vector2.zero)
			imageView.SetSize(_size);
		imageView.SetDepth(_depth);

		return imageView;
	}

	private PN_Button SetButton(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth, ZUIInteraction.OnClickDelegate clickEvent)
	{
		PN_Button button;
		Texture2D tmpTexture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		button = _rootView.AddView<PN_Button>();

		button.depth = _depth;
		button.SetTexture(tmpTexture);
		button.SetOnClickDelegate(clickEvent);
		button.SetSize(_size);
		button.SetLocation(_location);

		return button;
	}

	/// <summary>
	/// Unlike SetButton, this also adds a centred child label with the given text at font size 24
	/// and a fixed colour.
	/// </summary>
	private PN_Button SetLabelButton(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth, ZUIInteraction.OnClickDelegate clickEvent, string _text)
	{
		PN_Button button;
		Texture2D tmpTexture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		button = _rootView.AddView<PN_Button>();

		button.depth = _depth;
		button.SetTexture(tmpTexture);
		button.SetOnClickDelegate(clickEvent);
		button.SetSize(_size);
		button.SetLocation(_location);

		ZUILabel _labelTemp = button.AddView<ZUILabel>("Button Label");
		_labelTemp.AlignmentCenter();
		_labelTemp.AnchorCenter();
		_labelTemp.SetColor(0xFFFFFFE7);
		_labelTemp.SetText(_text);
		_labelTemp.SetFontSize(24);
		return button;
	}

	/// <summary>
	/// The close branch removes the scene through PN_Scene_14_Controller.RemoveScene before asking
	/// PN_SceneManager for MyFarm. Each labelled button opens the WebView overlay with argument 10,
	/// a finish callback and the unescaped help_ios_url for the current server, and any other name
	/// does nothing.
	/// </summary>
	private void OnClick(ZUIPointer p)
	{
		if (p.name == "CloseButton")
		{
			PN_Scene_14_Controller.RemoveScene();
			PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
		}
		else if (p.name == "Button01")
		{
			PN_SceneManager.AddOverlayScene(
				PN_SceneManager.SCENE.WebView, 10,
				new PN_SceneManager.OnSceneFinishDelegate(OnSceneFinishDelegate),
					WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].help_ios_url)
			);
		}
		else if (p.name == "Button02")
		{
			PN_SceneManager.AddOverlayScene(
				PN_SceneManager.SCENE.WebView, 10,
				new PN_SceneManager.OnSceneFinishDelegate(OnSceneFinishDelegate),
					WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].help_ios_url)
			);
		}
		else if (p.name == "Button03")
		{
			PN_SceneManager.AddOverlayScene(
				PN_SceneManager.SCENE.WebView, 10,
				new PN_SceneManager.OnSceneFinishDelegate(OnSceneFinishDelegate),
					WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].help_ios_url)
			);
		}
	}

	private void OnSceneFinishDelegate(UnityEngine.Object tObject)
	{

	}
}
