/*
 * An in-game browser panel: a white page area with an 80-unit toolbar of four buttons below it. A
 * WebBrowser loads the URL and passes load-begin, load-end and page messages straight to the
 * caller's callbacks. All buttons go through one click handler, which picks the action by button
 * identity and ignores clicks while a page is loading. Close destroys the panel first and then
 * calls onClosed. The public navigation methods call the browser directly, so Create must have run
 * before they are used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ゲーム内ブラウザ. ページ表示の枠と下部のツールバー(戻る/進む/再読み込み/閉じる)を作り、
/// ページそのものは端末のブラウザ(WebBrowser)に任せる.
/// 閉じるボタンで閉じた時は自分を破棄してから onClosed を呼ぶ.
/// </summary>
public class PN_UI_WebView
{
	private const float TOOLBAR_HEIGHT = 80.0f;

	/// <summary>
	/// The ID and label arrays are paired by index. The loop counts only BUTTON_ID, so both arrays
	/// must keep the same length.
	/// </summary>
	private static readonly string[] BUTTON_ID		= { "BACK", "FORWARD", "RELOAD", "CLOSE" };
	private static readonly string[] BUTTON_LABEL	= { "戻る", "進む", "更新", "閉じる" };

	private ZUIView mRoot;
	private WebBrowser mBrowser;
	private Action mOnClosed;

	/// <summary>
	/// ページ読み込み中か
	/// </summary>
	public bool isDownloading
	{
		get { return mBrowser != null && mBrowser.isLoading; }
	}

	public void Create(ZUIView tParent, string tUrl, Action<string> tOnLoadBegin, Action<string> tOnLoadEnd, Action tOnClosed, Action<string, Dictionary<string, string>> tOnAction)
	{
		mOnClosed = tOnClosed;

		mRoot = tParent.AddView<ZUIView>("WebView");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(tParent.GetSize());
		float w = mRoot.GetSize().x;
		float h = mRoot.GetSize().y;

		// ページ表示領域
		ZUIImage tPage = mRoot.AddView<ZUIImage>("WebView Page");
		tPage.AlignmentCenterTop();
		tPage.AnchorCenterTop();
		// The page takes the height left above the toolbar; with h = 720 it is 640.
		tPage.SetSize(w, h - TOOLBAR_HEIGHT);
		tPage.SetColor(0xFFFFFFFF);
		tPage.depth = -1.0f;

		// ツールバー
		ZUIImage tToolBar = mRoot.AddView<ZUIImage>("WebView ToolBar");
		tToolBar.AlignmentCenterBottom();
		tToolBar.AnchorCenterBottom();
		tToolBar.SetSize(w, TOOLBAR_HEIGHT);
		tToolBar.SetColor(0xFF390B00);
		tToolBar.depth = -1.0f;

		for (int i = 0; i < BUTTON_ID.Length; i++) {
			PN_Button tButton = PN_CommonUI.CreateDefaultButton(tToolBar, BUTTON_ID[i], BUTTON_LABEL[i], OnClick);
			tButton.AlignmentCenter();
			tButton.AnchorCenter();
			tButton.SetSize(150.0f, 64.0f);
			// 4つを等間隔に並べる
			tButton.SetLocation(w * (i - 1.5f) / 4.0f, 0.0f);
			tButton.depth = -1.0f;
			tButton.identity = BUTTON_ID[i];
		}

		mBrowser = new WebBrowser();
		mBrowser.onLoadBegin = tOnLoadBegin;
		mBrowser.onLoadEnd = tOnLoadEnd;
		mBrowser.onMessage = tOnAction;
		mBrowser.Load(tUrl);
	}

	private void OnClick(ZUIPointer p)
	{
		// 読み込み中は受け付けない
		if (mBrowser == null || isDownloading) {
			return;
		}
		switch (p.identity) {
		case "BACK":
			GoBack();
			break;
		case "FORWARD":
			GoForward();
			break;
		case "RELOAD":
			Reload();
			break;
		case "CLOSE":
			// The view is destroyed before the callback runs. mOnClosed is not cleared by Destroy,
			// so it can still be called here.
			Destroy();
			if (mOnClosed != null) {
				mOnClosed();
			}
			break;
		}
	}

	public void GoBack()
	{
		mBrowser.GoBack();
	}

	public void GoForward()
	{
		mBrowser.GoForward();
	}

	public void Reload()
	{
		mBrowser.Reload();
	}

	public void Destroy()
	{
		// After Destroy, isDownloading returns false and OnClick returns early because the browser
		// is null.
		mBrowser = null;
		if (mRoot != null) {
			mRoot.Destroy();
			mRoot = null;
		}
	}
}
