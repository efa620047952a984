/*
 * A dialog that pages through tutorial images named in the one-off tutorial data. The images are
 * loaded one at a time from a fixed resources folder. The Next button moves forward and is hidden
 * on the last page. Close destroys the screen at once, clears the static OpenWindow flag and then
 * runs the callback. The full-screen transparent layer takes every touch, so the scene underneath
 * cannot be used while the dialog is open.
 */
using System;
using UnityEngine;

/// <summary>
/// 機能説明のウィンドウ. マスターの表示グラフィックを「次へ」で順に見せ、閉じると
/// コールバックを呼ぶ. 開いている間は OpenWindow が true.
/// </summary>
public class PN_FunctionalOrderTutorial
{
	private const string GRAPHIC_PATH = "Textures/@Tutorial";

	/// <summary>
	/// 説明ウィンドウを開いているか
	/// </summary>
	public static bool OpenWindow { get; private set; }

	private ZUIScreen mScreen;
	private ZUIImage mGraphic;
	private PN_Button mNextButton;
	private string[] mGraphicName;
	private int mPage;
	private Action mCallBack;

	public bool CreateFunctionalOrderTutorial(PN_OneOffTutorialManager.OneOffTutorialData tData, Action tCallBack, ZUIView tParent)
	{
		// When there is no data or the name list is empty, the method returns false and creates
		// nothing, so the callback is never run.
		if (tData == null || tData.mDisplayGraphicName.Length == 0) {
			return false;
		}
		if (tParent == null) {
			tParent = PN_SceneManager.GetPlayScreen();
		}
		mGraphicName = tData.mDisplayGraphicName;
		mCallBack = tCallBack;

		// 下の画面に触らせない透明なスクリーン
		mScreen = tParent.AddView<ZUIScreen>("FunctionalOrderTutorial");
		mScreen.AlignmentCenter();
		mScreen.AnchorCenter();
		mScreen.SetSize(PN_SceneManager.GetPlayScreenSize());
		mScreen.cameraDepth = 50;
		mScreen.SetBackgroundColor(0x00000000);
		mScreen.interaction.throwToParent = false;

		ZUIImage tDialog = PN_CommonUI.CreateDialogView(mScreen, new Vector2(776, 494), tData.mTitle, "Close", OnClickClose, true);
		tDialog.AlignmentCenter();
		tDialog.AnchorCenter();

		mGraphic = tDialog.AddView<ZUIImage>("Graphic");
		mGraphic.AlignmentCenter();
		mGraphic.AnchorCenter();

		mNextButton = PN_CommonUI.CreateDefaultButton(tDialog, "Next", "次へ", OnClickNext);
		mNextButton.AlignmentCenterBottom();
		mNextButton.AnchorCenterBottom();
		mNextButton.SetLocation(0, -20);
		mNextButton.depth = -2.0f;

		ShowPage(0);
		OpenWindow = true;
		return true;
	}

	private void ShowPage(int tPage)
	{
		mPage = tPage;
		// The texture is loaded by name for the current page; with names {"a","b"}, page 1 loads
		// "b" from GRAPHIC_PATH.
		mGraphic.SetTexture(PN_Resources.Load(GRAPHIC_PATH, mGraphicName[mPage], typeof(Texture2D)) as Texture2D);
		// 最後のページでは「次へ」を出さない
		mNextButton.SetActive(mPage < mGraphicName.Length - 1);
	}

	private void OnClickNext(ZUIPointer p)
	{
		// This guard keeps mPage inside the name array if Next is clicked on the last page.
		if (mPage < mGraphicName.Length - 1) {
			ShowPage(mPage + 1);
		}
	}

	private void OnClickClose(ZUIPointer p)
	{
		mScreen.DestroyImmediate();
		mScreen = null;
		// OpenWindow is cleared before the callback runs, so code inside the callback already sees
		// the window as closed.
		OpenWindow = false;
		mCallBack();
	}
}
