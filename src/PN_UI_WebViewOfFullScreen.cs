/*
 * A browser that covers the whole play screen on its own layer at a depth the caller chooses. A
 * white page area takes every touch and holds a close button in the top-right corner. Page
 * messages and close clicks both go through OnAction, which hands the caller only an action
 * string; the close button sends "close". Closing does not remove anything by itself, so the
 * caller has to call Destroy.
 */
using System;
using UnityEngine;

/// <summary>
/// 画面全体を覆うゲーム内ブラウザ. ページからの通知と右上の閉じるボタンは
/// アクション名(閉じるボタンは "close")で呼び出し元に渡す.
/// </summary>
public class PN_UI_WebViewOfFullScreen
{
	private ZUIScreen mScreen;
	private WebBrowser mBrowser;
	private Action<string> mOnAction;

	public void Create(ZUIView tParent, float tCameraDepth, string tUrl, Action<string> tOnAction)
	{
		mOnAction = tOnAction;

		mScreen = tParent.AddView<ZUIScreen>("WebView Screen");
		mScreen.AlignmentCenter();
		mScreen.AnchorCenter();
		mScreen.SetSize(PN_SceneManager.GetPlayScreenSize());
		mScreen.SetCameraDepth(tCameraDepth);

		// ページ表示領域(下の画面には触らせない)
		ZUIImage tPage = mScreen.AddView<ZUIImage>("WebView Page");
		tPage.AlignmentCenter();
		tPage.AnchorCenter();
		tPage.SetSize(mScreen.GetSize());
		tPage.SetColor(0xFFFFFFFF);
		tPage.interaction.enabled = true;
		tPage.interaction.throwToParent = false;

		PN_Button tCloseButton = tPage.AddView<PN_Button>("close");
		tCloseButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "btn_close", typeof(Texture2D)) as Texture2D);
		tCloseButton.AlignmentRightTop();
		tCloseButton.AnchorRightTop();
		tCloseButton.SetLocation(-10.0f, 10.0f);
		tCloseButton.depth = -1.0f;
		// OnClickClose forwards this identity, so the caller receives "close".
		tCloseButton.identity = "close";
		tCloseButton.se = PN_SoundADX.Cancel;
		tCloseButton.SetOnClickDelegate(OnClickClose);

		mBrowser = new WebBrowser();
		mBrowser.onMessage = OnMessage;
		mBrowser.Load(tUrl);
	}

	private void OnClickClose(ZUIPointer p)
	{
		OnAction(p.identity);
	}

	private void OnMessage(string tPath, System.Collections.Generic.Dictionary<string, string> tArgs)
	{
		// Only the message path is passed on; the argument dictionary is dropped.
		OnAction(tPath);
	}

	private void OnAction(string tAction)
	{
		// With a null callback, page messages and close clicks are ignored.
		if (mOnAction != null) {
			mOnAction(tAction);
		}
	}

	public void Destroy()
	{
		mBrowser = null;
		if (mScreen != null) {
			mScreen.Destroy();
			mScreen = null;
		}
	}
}
