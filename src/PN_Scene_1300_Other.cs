/*
 * Builds a menu screen with a faded-in background and mask, a 776x494 dialog with a title and
 * close button, and eight labelled buttons in two columns of four. OnAwake builds every view, and
 * OnClick then routes taps by the pointer's name. A tap opens a WebView overlay with a URL looked
 * up by server name, shows the terms, or opens a community screen that blocks input until it
 * reports a result. Closing fades the root out, removes this scene through PN_Scene_13_Controller
 * and switches to MyFarm.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// その他
/// </summary>
public class PN_Scene_1300_Other : PN_SceneController
{
	// 各ページの親
	private ZUIView mMainView;
	// 各ページの親
	private ZUIImage mDialogFrame;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PN_Scene_1300_Other()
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
		// mPlayScreen must be set here because MakeCoreView adds the root to it.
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
		mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot, 0.2f));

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

		// OnClick treats a pointer named btn_close, the string passed here, as the close request.
		mDialogFrame = PN_CommonUI.CreateDialogView(mMainView, new Vector2(776, 494), PN_M_Label.Label("other_title"), "btn_close", OnClick);
		mDialogFrame.AlignmentCenter();
		mDialogFrame.AnchorCenter();
	}

	private void MakeButtonView()
	{
		// 以下はデザインにより変更してください
		float _baseWidth		= 754;
		float _baseosHeight = 398;
		float _buttonWidth 	= 320;
		float _buttonHeitht = 82;
		int _columnMax	= 2;
		int _rowMax			= 4;

		string[] _pathList = {
			PN_M_Label.Label("other_communitySite"),
			PN_M_Label.Label("other_question"),
			PN_M_Label.Label("other_law"),
			PN_M_Label.Label("other_realMoney"),
			PN_M_Label.Label("other_helpList"),
			PN_M_Label.Label("other_inquiry"),
			PN_M_Label.Label("common_agreement"),
			PN_M_Label.Label("other_credit"),
		};

		// Gaps split the leftover space evenly, edges included: (754 - 2*320) / 3 = 38
		// horizontally and (398 - 4*82) / 5 = 14 vertically.
		float _intervalWidth  = (_baseWidth   - (_buttonWidth  * _columnMax)) / (_columnMax + 1);
		float _intervalHeight = (_baseosHeight - (_buttonHeitht * _rowMax))    / (_rowMax + 1);

		for (int i = 0; i < _pathList.Length; ++i)
		{
			// Despite the names, row picks the horizontal slot and column the vertical one: with
			// _rowMax 4, indices 0-3 fill the left column top to bottom and 4-7 the right. For i =
			// 5, row 1 and column 1 give x = 38 + 358 = 396 and y = 75 + 14 + 96 = 185; the
			// constant 75 shifts the whole grid down.
			int row = i / _rowMax;
			int column = i % _rowMax;
			PN_Button _buttonTemp = SetLabelButton(mDialogFrame, "Sprites/99_Common/btn_brown", "btn_L_brown"
				, new Vector2(_intervalWidth + (_buttonWidth + _intervalWidth) * row
				, 75 + _intervalHeight + (_buttonHeitht + _intervalHeight) * column)
				, new Vector2(_buttonWidth, _buttonHeitht), -3
				, OnClick, _pathList[i], i);
			// OnClick dispatches on this name, so each Button_i must stay in step with the order
			// of _pathList.
			_buttonTemp.name = "Button_" + i;
		}
	}

	private ZUIImage AddImageView(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth)
	{
		ZUIImage imageView = _rootView.AddView<ZUIImage>(_name);
		Texture2D tmpTexture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
		imageView.AlignmentLeftTop();
		imageView.AnchorLeftTop();
		imageView.SetTexture(tmpTexture);
		imageView.SetLocation(_location);
		// A zero size skips SetSize and leaves whatever size the view already had.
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

	private PN_Button SetLabelButton(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth, ZUIInteraction.OnClickDelegate clickEvent, string _text, int tIndex)
	{
		PN_Button button;
		// Only the first button uses the orange style; the rest use the default style, with the
		// same depth, size and position setup.
		if(tIndex == 0)
		{
			button = PN_CommonUI.CreateOrangeButton(_rootView, "Button Base", clickEvent);

			button.depth = _depth;
			button.SetOnClickDelegate(clickEvent);
			button.SetSize(_size);
			button.SetLocation(_location);

		}
		else
		{
			button = PN_CommonUI.CreateDefaultButton(_rootView, "Button Base", clickEvent);

			button.depth = _depth;
			button.SetOnClickDelegate(clickEvent);
			button.SetSize(_size);
			button.SetLocation(_location);
		}
		ZUILabel _labelTemp = PN_CommonUI.CreateNormalLabel(button, 24, _text, "Button Label");
		_labelTemp.AlignmentCenter();
		_labelTemp.AnchorCenter();
		_labelTemp.SetText(_text);

		return button;
	}

	/// <summary>
	/// Every branch compares p.name to a fixed string, and a name matching none does nothing.
	/// Buttons 1 to 5 and 7 each open the WebView overlay with argument 10, a finish callback, and
	/// the unescaped URL field for the current server from PN_M_WebViewUrlTable.hash.
	/// </summary>
	private void OnClick(ZUIPointer p)
	{
		if (p.name == "btn_close")
		{
			mRoot.StartCoroutine(IE_FadeOut());
		}
		else if (p.name == "Button_0")
		{
			mRoot.StartCoroutine(IE_SollevikComunity());
		}
		else if (p.name == "Button_1")
		{
			PN_SceneManager.AddOverlayScene(
				PN_SceneManager.SCENE.WebView, 10,
				new PN_SceneManager.OnSceneFinishDelegate(OnSceneFinishDelegate),
					WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].question_android_url)
			);
		}
		else if (p.name == "Button_2")
		{
			PN_SceneManager.AddOverlayScene(
				PN_SceneManager.SCENE.WebView, 10,
				new PN_SceneManager.OnSceneFinishDelegate(OnSceneFinishDelegate),
					WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].act_on_specified_commercial_transactions_android_url)
			);
		}
		else if (p.name == "Button_3")
		{
			PN_SceneManager.AddOverlayScene(
				PN_SceneManager.SCENE.WebView, 10,
				new PN_SceneManager.OnSceneFinishDelegate(OnSceneFinishDelegate),
					WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].lapis_android_url)
			);
		}
		else if (p.name == "Button_4")
		{
			PN_SceneManager.AddOverlayScene(
				PN_SceneManager.SCENE.WebView, 10,
				new PN_SceneManager.OnSceneFinishDelegate(OnSceneFinishDelegate),
					WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].help_android_url)
			);
		}
		else if (p.name == "Button_5")
		{
			PN_SceneManager.AddOverlayScene(
				PN_SceneManager.SCENE.WebView, 10,
				new PN_SceneManager.OnSceneFinishDelegate(OnSceneFinishDelegate),
					WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].inquiry_android_url)
			);
		}
		else if (p.name == "Button_6")
		{
			// Button_6 shows the terms through PN_SollevikTermsAPI rather than through a WebView
			// overlay.
			PN_SollevikTermsAPI.ShowTerms();
		}
		else if (p.name == "Button_7")
		{
			PN_SceneManager.AddOverlayScene(
				PN_SceneManager.SCENE.WebView, 10,
				new PN_SceneManager.OnSceneFinishDelegate(OnSceneFinishDelegate),
					WWW.UnEscapeURL(PN_M_WebViewUrlTable.hash[PN_Define.GetServerName()].copyright_url)
			);
		}
	}

	/// <summary>
	/// Waits for the 0.2 second fade-out to finish before removing the scene, so the views are
	/// still present while they fade.
	/// </summary>
	private IEnumerator IE_FadeOut()
	{
		// 削除
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot, 0.2f));

		// RemoveScene destroys the sub-scene object held by PN_Scene_13_Controller, which carries
		// this component, before the manager changes scene.
		PN_Scene_13_Controller.RemoveScene();
		// HOMEへ
		PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
	}
	/// <summary>
	/// Opens the community screen and sets ZUIInputManager.abort to block input. It then polls once
	/// per frame until result leaves Unknown and Doing, and only then allows input again.
	/// </summary>
	private IEnumerator IE_SollevikComunity()
	{
		PN_SollevikCommunityAPI tAPI = new PN_SollevikCommunityAPI();
		tAPI.Open();

		// -----------------------------------
		// ユーザー操作禁止
		// -----------------------------------
		ZUIInputManager.abort = true;

		// ---------
		// 待機状態
		// ---------
		while (tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing)
			yield return null;

		// -----------------------------------
		// ユーザー操作許可
		// -----------------------------------
		ZUIInputManager.abort = false;
	}

	private void OnSceneFinishDelegate(UnityEngine.Object tObject)
	{

	}
}
