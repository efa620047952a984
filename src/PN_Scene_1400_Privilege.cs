/*
 * Builds a screen that lists privileges as horizontally paged banners and lets the player act on
 * them. On awake it lays out a background, a title bar, a snapping scroll view and a footer with a
 * back button, then starts a coroutine that fetches the privilege list and builds one banner page
 * per entry, with optional action buttons and an optional serial-code field. OnMove keeps mPageNum
 * in step with the scroll position. OnClick routes each press by the pointer's name: the back
 * button fades out and leaves for MyFarm, "OK_nn" sends the serial code typed on page nn, and
 * "PushButton_nn" runs button nn of the current page. mPrivilegeActiveData, mPageNum and
 * mPlayerNameBoxList are the state these handlers share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_Scene_1400_Privilege : PN_SceneController
{
	private ZUIScreen mFooterScreen;
	private ZUIScrollView mScrollView;
	/// <summary>
	/// Index of the page currently snapped into view. OnMove writes it, and the PushButton branch
	/// of OnClick and IE_End read it.
	/// </summary>
	private int mPageNum = 0;
	private ZUIImage mNaviChara;

	/// <summary>
	/// Assigned by MakeContents once the fetch completes. The click handlers index its privileges
	/// array, and every button they handle is created from it.
	/// </summary>
	private PN_NetPrivilegeActiveData mPrivilegeActiveData;

	private ZUIView mScrollViewBase;
	/// <summary>
	/// Height of the scrolling strip. The base view adds 130 to it for the header, giving 580 with
	/// this default.
	/// </summary>
	private int mContentsViewHeight = 450;
	/// <summary>
	/// Horizontal distance between banner pages. It is also the grid-snap step and the divisor
	/// OnMove uses to find the page.
	/// </summary>
	private int mFrameSize = 840;

	/// <summary>
	/// Holds one field per privilege whose input_serialcode_flag is set, in page order. IE_Invite
	/// finds a page's field by counting flagged pages, so the order must match.
	/// </summary>
	List<ZUITextField> mPlayerNameBoxList = new List<ZUITextField>();

	private enum eBtnAction
	{
		__MOVE_SCENE = 1,
		__LOAD_API = 2,
		__CLOSE_DIALOG = 3,
		__OPNE_WEB = 4,
	}

	#region EXTENDS

	/// <summary>
	/// Builds the whole view synchronously. Content arrives later, from the coroutine started at
	/// the end of MakeView.
	/// </summary>
	protected override void OnAwake()
	{
		LoadResource();
		MakeView();
	}

	#endregion

	#region PRIVATE MEMBER FUNC


	private void LoadResource()
	{
	}

	/// <summary>
	/// The order matters here. The scroll view is built before the footer so the footer sits above
	/// it. AddScrollContents runs last because MakeContents needs mScrollView and mScrollViewBase
	/// to exist.
	/// </summary>
	private void MakeView()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen();

		mRoot = mPlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.GetSize());
		mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot));

		{
			ZUIImage bgImage = mRoot.AddView<ZUIImage>("BG");
			bgImage.AlignmentCenter();
			bgImage.AnchorCenter();
			bgImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/bg/", "bg", typeof(Texture2D)) as Texture2D);
			bgImage.SetSize(1136, 640);
		}

		// タイトルバー
		{
			ZUIImage tTitleImage = mRoot.AddView<ZUIImage>("Title Name Back");
			tTitleImage.AlignmentLeftTop();
			tTitleImage.AnchorLeftTop();
			tTitleImage.SetLocation(10f, 10f);
			tTitleImage.SetDepth(-5);
			tTitleImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/user_name_back", typeof(Texture2D)) as Texture2D);
			tTitleImage.SetBorder(16, 16, 15, 15);
			tTitleImage.SetSize(300, 44);
			tTitleImage.SetIdentity("Title Name");

			ZUILabel tTitlelabel = PN_CommonUI.CreateNormalLabel(tTitleImage, 26, PN_M_Label.Label("privilege_title"), "Title Name");
			tTitlelabel.AlignmentLeftCenter();
			tTitlelabel.AnchorLeftCenter();
			tTitlelabel.SetLocation(30f, 3f);
			tTitlelabel.SetDepth(-5);
		}

		MakeScrollView();
		MakeFootter(); // scrollViewより上

		AddScrollContents();
	}

	/// <summary>
	/// Puts the empty-list text in a centred label on the root and returns true unconditionally.
	/// </summary>
	private bool MakeNaviChara()
	{
		ZUILabel label = PN_CommonUI.CreateNormalLabel(mRoot, 32, PN_M_Label.Label("privilege_nothing"), "Label");
		label.AlignmentCenter();
		label.AnchorCenter();
		label.SetDepth(-500);
		return true;
	}
	/// <summary>
	/// A bottom-anchored base view holds a header image with the scroll area just below it. The
	/// scroll area overlaps the header by 5 units.
	/// </summary>
	private void MakeScrollView()
	{
		ZUIView tBaseView = mRoot.AddView<ZUIView>("Base View");
		tBaseView.AlignmentCenterBottom();
		tBaseView.AnchorCenterBottom();
		tBaseView.SetLocation(0, 0);
		tBaseView.SetSize(mRoot.size.x, mContentsViewHeight + 130);

		ZUIImage tHeaderView = tBaseView.AddView<ZUIImage>("Header View");
		tHeaderView.AlignmentCenterTop();
		tHeaderView.AnchorCenterTop();
		tHeaderView.SetTexture(PN_Resources.Load("TextureNew/15.campaign/UI/", "header", typeof(Texture2D)) as Texture2D);
		tHeaderView.depth = -50f;

		tHeaderView.SetSize(1136, tHeaderView.size.y);

		mScrollViewBase = tBaseView.AddView<ZUIView>("Scroll Base View");
		mScrollViewBase.AlignmentCenterTop();
		mScrollViewBase.AnchorCenterTop();
		mScrollViewBase.SetLocation(0, tHeaderView.size.y - 5f);
		mScrollViewBase.SetSize(mRoot.size.x, mContentsViewHeight);
		mScrollViewBase.depth = -1f;

		Texture2D tTexture2D = PN_Resources.Load("TextureNew/00.common/UI/bg/", "scroll_bg", typeof(Texture2D)) as Texture2D;
		{
			ZUIImage tBG = mScrollViewBase.AddView<ZUIImage>("ScrolBG");
			tBG.AlignmentCenterTop();
			tBG.AnchorCenterTop();
			tBG.SetTexture(tTexture2D);
			tBG.depth = -5f;
			tBG.SetLocation(0f, 0);
			tBG.SetSizeX(mRoot.size.x);
		}

		mScrollView = mScrollViewBase.AddView<ZUIScrollView>("Privilege ScrollView");
		mScrollView.AlignmentCenter();
		mScrollView.AnchorCenter();
		mScrollView.SetSize(mScrollViewBase.size);

		mScrollView.SetLocation(0f, 0);
		mScrollView.SetScalingEnabled(false);
		mScrollView.SetBounces(true);
		mScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
		// Snapping by mFrameSize horizontally makes each swipe settle on a page boundary, which
		// OnMove's page formula assumes.
		mScrollView.SetGridSnapEnabled(true);
		mScrollView.SetGridSnapDistance(mFrameSize, mScrollViewBase.size.y);
		mScrollView.SetClipSoftness(0f, 16f);
		mScrollView.SetMargin(0, 0, 0, 0);
		mScrollView.scrollBarIV.visible = false;
		// OnMove runs on scroll events, so mPageNum follows the visible page.
		mScrollView.SetOnActionDelegate(OnMove);

		mScrollView.scrollBarIV.SetLocationY(-30f);

	}
	/// <summary>
	/// The footer lives on its own ZUIScreen with camera depth 10 so it draws over the scroll view.
	/// Its back button is named "BackButton", the exact name OnClick checks.
	/// </summary>
	private void MakeFootter()
	{
		mFooterScreen = mRoot.AddView<ZUIScreen>("FooterScreen");
		mFooterScreen.AlignmentCenter();
		mFooterScreen.AnchorCenter();
		mFooterScreen.SetSize(mPlayScreen.GetSize());
		mFooterScreen.colorFill = false;
		mFooterScreen.interaction.enabled = false;
		mFooterScreen.SetDepth(-20);
		mFooterScreen.cameraDepth = 10;

		ZUIImage tFooter = mFooterScreen.AddView<ZUIImage>("FooterImage");
		tFooter.AlignmentCenterBottom();
		tFooter.AnchorCenterBottom();
		tFooter.SetTexture(PN_Resources.Load("TextureNew/07.friend/UI/list", "bg_footer", typeof(Texture2D)) as Texture2D);
		tFooter.SetSizeX(mRoot.size.x);
		tFooter.SetRegion(0f, 0f, mRoot.size.x, tFooter.size.y);
		tFooter.depth = -50;

		Texture2D tTexture2D = PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)) as Texture2D;

		PN_Button tButton = tFooter.AddView<PN_Button>();
		tButton.depth = -100f;
		tButton.SetOnClickDelegate(OnClick);
		tButton.name = "BackButton";
		tButton.AlignmentLeftCenter();
		tButton.AnchorLeftCenter();
		tButton.SetTexture(tTexture2D);
		tButton.SetLocation(10f, 0f);
		tButton.se = PN_SoundADX.Cancel;
	}
	/// <summary>
	/// A null or empty privileges array hides the scroll view and shows a centred "nothing" label.
	/// Otherwise one banner is added per privilege, and the content width is set so every page can
	/// be scrolled to.
	/// </summary>
	private void MakeContents(PN_NetPrivilegeActiveData tPrivilegeActiveData)
	{
		mPrivilegeActiveData = tPrivilegeActiveData;
		if (mPrivilegeActiveData.privileges != null && mPrivilegeActiveData.privileges.Length > 0)
		{
			Debug.Log("Button = " + mPrivilegeActiveData.privileges[0].privilege_customize_button_group_number);
		}
		int tNum = 0;
		if (tPrivilegeActiveData.privileges != null)
		{
			tNum = tPrivilegeActiveData.privileges.Length;
		}
		if (tNum == 0)
		{
			mScrollView.SetActive(false);
			ZUILabel tLabel = mScrollViewBase.AddView<ZUILabel>();
			tLabel.AlignmentCenter();
			tLabel.AnchorCenter();
			tLabel.SetText(PN_M_Label.Label("privilege_nothing"));
			tLabel.SetDepth(-10);
			tLabel.SetFontSize(40f);
		}
		else
		{
			Texture2D tBtnTexture = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_default_sss", typeof(Texture2D)) as Texture2D;
			Texture2D tOKTexture = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_decision_sss", typeof(Texture2D)) as Texture2D;
			string tFilePath = "Sprites/@PrivilegeBanner";
			for (int i = 0; i < tNum; i++)
			{
				PN_NetPrivilegeData tPrivilegeData = tPrivilegeActiveData.privileges[i];
				// The banner texture name is "Privilege_" plus banner_graphic padded to four
				// digits, so 7 loads "Privilege_0007".
				Texture2D tConteTexture2D = PN_Resources.Load(tFilePath, "Privilege_" + string.Format("{0:D4}", tPrivilegeData.banner_graphic), typeof(Texture2D)) as Texture2D;
				ZUIImage tContents = mScrollView.contentView.AddView<ZUIImage>("ContentsImage_" + i);
				tContents.AlignmentLeftCenter();
				tContents.AnchorCenter();
				tContents.SetTexture(tConteTexture2D);
				tContents.SetSize(tConteTexture2D.width, tConteTexture2D.height);
				// Page i is placed mFrameSize further right than page i-1. With a root width of
				// 1136, page 0 sits at x 568 and page 1 at 1408.
				tContents.SetLocation((mRoot.size.x / 2f) + (mFrameSize * i), 0f);

				// IE_End later finds the page by this "ContentsImage_" + index name.
				tContents.name = "ContentsImage_" + i;
				tContents.identity = "ContentsImage_" + i;

				if (tPrivilegeData.privilege_customize_button_group_number != null)
				{
					for (int j = 0; j < tPrivilegeData.privilege_customize_button_group_number.Length; j++)
					{
						PN_NetPrivilegeCustomizeButton tJsonData = tPrivilegeData.privilege_customize_button_group_number[j];
						// The two-digit suffix is the button's index within its own page only.
						// OnClick therefore takes the page from mPageNum, not from the name.
						PN_Button tButton = tContents.AddView<PN_Button>("PushButton_" + string.Format("{0:D2}", j));
						tButton.SetOnClickDelegate(OnClick);
						tButton.AlignmentRightBottom();
						tButton.AnchorRightBottom();
						// button_type 1 gets the default texture and any other value gets the
						// decision texture. Likewise display_position 1 sits at -209, left of the
						// -33 slot every other value uses.
						if (tJsonData.button_type == 1)
						{
							tButton.SetTexture(tBtnTexture);
						}
						else
						{
							tButton.SetTexture(tOKTexture);
						}
						tButton.AddLabel(tJsonData.name);
						if (tJsonData.display_position == 1)
						{
							tButton.SetLocation(-209f, -33f);
						}
						else
						{
							tButton.SetLocation(-33f, -33f);
						}
						tButton.SetSize(162f, 86f);
						tButton.SetBorder(20, 20, 20, 20);

						tButton.name = "PushButton_" + string.Format("{0:D2}", j);
						tButton.identity = "PushButton_" + string.Format("{0:D2}", j);
					}

				}
				// Each flagged page gets a text field, registered in mPlayerNameBoxList in page
				// order. It also gets an OK button named "OK_" plus the two-digit page index,
				// which OnClick parses back.
				if (tPrivilegeData.input_serialcode_flag)
				{
					ZUIImage tPresentNameBox = tContents.AddView<ZUIImage>("Present Name Frame");
					tPresentNameBox.AlignmentLeftBottom();
					tPresentNameBox.AnchorLeftBottom();
					tPresentNameBox.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D);
					tPresentNameBox.SetBorder(18, 18, 18, 18);
					tPresentNameBox.SetSize(360, 42);
					tPresentNameBox.SetLocation(40, -38f);
					tPresentNameBox.SetDepth(-3f);

					ZUITextField tPresentName = tPresentNameBox.AddView<ZUITextField>("present Name");
					tPresentName.AlignmentLeftCenter();
					tPresentName.AnchorLeftCenter();
					tPresentName.SetSize(230f, 28);
					tPresentName.label.SetColor(0xfffffee7); // 文字色
					tPresentName.placeholder.SetColor(0xfffffee7); // サジェスト文字色
					tPresentName.SetLocation(10, 0f);
					tPresentName.softwareKeyboardNoWait = true;
					tPresentName.SetDepth(-4);
					tPresentName.placeholder.text = PN_M_Label.Label("privilege_defaultCodeText");

					mPlayerNameBoxList.Add(tPresentName);

					PN_Button tButton = tPresentNameBox.AddView<PN_Button>();
					tButton.depth = -100f;
					tButton.SetOnClickDelegate(OnClick);
					tButton.name = "OK_" + string.Format("{0:D2}", i);
					tButton.AlignmentRightCenter();
					tButton.AnchorRightCenter();
					tButton.SetTexture(tBtnTexture);
					tButton.SetSize(120, 58);
					tButton.SetBorder(20, 20, 20, 20);
					tButton.AddLabel("OK");
					tButton.SetLocationX(16f);
				}
			}
			// The width covers every page plus half a page. For 3 pages it is 840*3 + 420 = 2940.
			mScrollView.contentView.SetSize(mFrameSize * tNum + (mFrameSize / 2), mContentsViewHeight);
		}
	}

	#endregion
	#region AddScrollContents
	private void AddScrollContents()
	{
		mRoot.StartCoroutine(GetPrivilegeData());
	}
	/// <summary>
	/// Get() is called before the network coroutine runs, and myData is read only after that
	/// coroutine finishes.
	/// </summary>
	private IEnumerator GetPrivilegeData()
	{
		PN_NetPrivilegeAPI tAPI = new PN_NetPrivilegeAPI();
		tAPI.Get();
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
		MakeContents(tAPI.myData);
	}
	#endregion AddScrollContents

	#region DelegateMethod

	/// <summary>
	/// Names are tested in this order: exact "BackButton", then any name containing "OK_", then any
	/// containing "PushButton_".
	/// </summary>
	private void OnClick(ZUIPointer p)
	{
		Debug.Log("name" + p.name);
		if (p.name == "BackButton")
		{
			mRoot.StartCoroutine(IE_FadeOut());
		}
		else if (p.name.Contains("OK_"))
		{
			Debug.Log("name2" + p.name.Substring(3));
			// Skips the three-character "OK_" prefix, so "OK_02" gives page 2.
			int tIndex = int.Parse(p.name.Substring(3));
			mRoot.StartCoroutine(IE_Invite(tIndex));
		}
		else if (p.name.Contains("PushButton_"))
		{
			// Skips the eleven-character "PushButton_" prefix, so "PushButton_01" gives button 1
			// of the page in mPageNum.
			int tButtonIndex = int.Parse(p.name.Substring(11));
			PN_NetPrivilegeData tCouponData = mPrivilegeActiveData.privileges[mPageNum];
			PN_NetPrivilegeCustomizeButton tPushData = tCouponData.privilege_customize_button_group_number[tButtonIndex];
			Debug.Log("buttonIndex = " + tButtonIndex);
			int tAction = tPushData.action_status;
			// action_status 1 hands action_detail to SetUpNextSceneFromString. Status 2 calls a
			// server API, 3 does nothing, and 4 opens a WebView overlay on the unescaped
			// action_detail. Any other value is ignored.
			switch (tAction)
			{
				case 1:
					PN_CommonUtility.mCustomzeNotifyData.SetUpNextSceneFromString(tPushData.action_detail);
					break;
				case 2:
					mRoot.StartCoroutine(IE_CallAPI(tPushData, p.identity));
					break;
				case 3:
					break;
				case 4:
					{
						PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.WebView, 10f, OnSceneFinishDelegate, WWW.UnEscapeURL(tPushData.action_detail));
					}
					break;
			}
		}
	}

	/// <summary>
	/// Finish callback for the WebView overlay. Nothing happens when it closes.
	/// </summary>
	private void OnSceneFinishDelegate(Object tObject)
	{
	}
	/// <summary>
	/// Sends action_detail and campaign_id. On success it starts IE_End, which disables the current
	/// page's buttons.
	/// </summary>
	private IEnumerator IE_CallAPI(PN_NetPrivilegeCustomizeButton tData, string tIdentity)
	{
		// Input is blocked while the request runs. It is turned back on after success and also
		// before this coroutine exits early on failure.
		ZUIInputManager.abort = true; // ロード中は入力を受け付けない
		var tAPI = new PN_NetCustomDialogAPI();
		tAPI.CallAPI(tData.action_detail, tData.campaign_id);
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		if (!PN_Network.isSuccess)
		{
			ZUIInputManager.abort = false;
			yield break;
		}
		mRoot.StartCoroutine(IE_End());
		ZUIInputManager.abort = false;
	}
	/// <summary>
	/// Greys out and blocks every push button on the current page. It looks them up by the same
	/// names MakeContents gave them.
	/// </summary>
	private IEnumerator IE_End()
	{
		ZUIImage tContentsImage = mScrollView.FindView("ContentsImage_" + mPageNum) as ZUIImage;
		PN_NetPrivilegeData tPrivilgeData = mPrivilegeActiveData.privileges[mPageNum];
		for (int i = 0; i < tPrivilgeData.privilege_customize_button_group_number.Length; i++)
		{
			PN_Button tButton = tContentsImage.FindView("PushButton_" + string.Format("{0:D2}", i)) as PN_Button;
			tButton.grayscale = true;
			tButton.abort = true;
		}
		yield return null;
	}

	// ----------------------------------------
	// フェードアウト
	private IEnumerator IE_FadeOut()
	{
		yield return mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeOut(mRoot));
		PN_Scene_14_Controller.RemoveScene();
		PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
	}

	private void OnMove(ZUIScrollView.ZUIEvent e)
	{
		// Page index is the scroll offset plus half the page spacing, divided by the page spacing,
		// and truncated. With mFrameSize at 840 and an offset of -1680, this gives (1680+420)/840,
		// which truncates to page 2.
		mPageNum = (int)((-mScrollView.contentView.location.x + mFrameSize / 2f) / mFrameSize);
	}
	/// <summary>
	/// Finds the page's text field by counting flagged pages up to and including tIndex. If pages 0
	/// and 2 are flagged and tIndex is 2, tCode comes from field 1. The code is then checked, sent
	/// with the privilege id, and the reply is reported in an error window.
	/// </summary>
	private IEnumerator IE_Invite(int tIndex)
	{
		PN_NetSerialAPI tSerial = new PN_NetSerialAPI();
		int tButtonIndex = 0;
		string tCode = null;
		for (int i = 0; i < tIndex + 1; i++)
		{
			PN_NetPrivilegeData tPrivilegeData = mPrivilegeActiveData.privileges[i];
			if (tPrivilegeData.input_serialcode_flag)
			{
				tCode = mPlayerNameBoxList[tButtonIndex].text;
				tButtonIndex++;
			}
		}
		// If the name check opens its window, the code is not sent.
		if (PN_CommonUtility.IsOpenInvalidNameWindow(tCode)) yield break;
		tSerial.SendSerial(tCode, 1, mPrivilegeActiveData.privileges[tIndex].id);
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
		if (PN_Network.isSuccess == false) yield break;
		// A missing reply or an unconfirmed code shows error -1002, and the coroutine waits until
		// Unity destroys the window, which makes the reference compare equal to null. A confirmed
		// code shows the server's message on the play screen without waiting.
		if (tSerial.netSerialData == null)
		{
			PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
			tErrorWindow.Initialize(-1002, string.Empty);
			while (tErrorWindow != null) yield return null;
		}
		else if (tSerial.netSerialData.is_confirmed == true)
		{
			PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
			tErrorWindow.Initialize(-9998, tSerial.netSerialData.message);
		}
		else
		{
			PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
			tErrorWindow.Initialize(-1002, string.Empty);
			while (tErrorWindow != null) yield return null;
		}
	}
	private void tOnAlertDelegate(string tIdentity, int tResult)
	{

	}

	#endregion DelegateMethod

}
