/*
 * Builds the bulletin board screen. OnAwake prepares the root, inside its own overlay screen when
 * the scene manager reports an overlay scene, loads the atlas and lays out the frame, close
 * button, title and message input. A coroutine on mRoot then fetches messages and builds the
 * scroll view before fading the contents in. The send button posts the text field and, on success,
 * refetches and rebuilds the list. Network coroutines raise ZUIInputManager.abort while they run
 * and lower it on every exit. Closing plays the reverse motion and tears the screen down when it
 * ends.
 */
using UnityEngine;
using System.Collections;

public class PN_Scene_3600_BulletinBoard : PN_SceneController
{
	/// <summary>
	/// Static and write-only, so it must be set before the board loads. Both fetch coroutines read
	/// messages for this id, while posting uses PN_Player.playerId.
	/// </summary>
	private static int mCurrentPlayerId = 0;
	public static int CurrentPlayerId {
		set { mCurrentPlayerId = value;}
	}

	protected const float   INPUT_AREA_HEIGHT = 120f;
	protected const float   INPUT_TEXT_WIDTH = 542f;
	protected const float   INPUT_TEXT_HEIGHT = 50f;
	protected const float   FRAME_HEADER_MARGIN = 90f;
	/// <summary>
	/// Set while IE_WriteBBSList runs, so a second tap on the send button is ignored until the
	/// first post finishes or fails.
	/// </summary>
	protected bool 			mConnectingAPI = false;
	protected int 			mNowPageNum = 0;
	
	protected ZUIScreen     mOverlayScreen;
	protected ZUIView       mContents = null;
	protected ZUIScrollView mScrollView = null;
	protected ZUIImage      mFrameImage = null;
	protected ZUITextField  mTextField = null;
	protected PN_NetCommunicationBoardAllData mMessageData = null;
	/// <summary>
	/// Loaded in OnAwake, before CreateBaseUI builds any UI that uses it.
	/// </summary>
	protected ZUIAtlas      mAtlas = null;
	
	/// <summary>
	/// When not Non, OnFinishEndMotion changes to this scene after an overlay teardown.
	/// </summary>
	protected PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;
	
	/**
	 * Awake.
	 */
	override protected void OnAwake()
	{
		// Requires a "PlayScreen2D" object with a ZUIScreen in the scene; otherwise the next line
		// throws.
		GameObject playScreenObject = GameObject.Find("PlayScreen2D");
		mNowPageNum = 0;
		mPlayScreen = playScreenObject.GetComponent<ZUIScreen>();
		PN_SceneManager controller = PN_SceneManager.GetInstance();
		
		// In the overlay case, mRoot is replaced by a view on a new screen sized to the play
		// screen at the manager's camera depth; otherwise mRoot keeps the value it already holds.
		if (controller.overlayScene)
		{
			mOverlayScreen = mPlayScreen.AddView<ZUIScreen>("Overlay BBS Screen", "UI");
			mOverlayScreen.AlignmentCenter();
			mOverlayScreen.AnchorCenter();
			mOverlayScreen.SetSize(mPlayScreen.size);
			mOverlayScreen.SetCameraDepth(controller.overlayCameraDepth);
			mOverlayScreen.colorFill = false;
			mOverlayScreen.interaction.throwToParent = false;
			mOverlayScreen.interaction.enabled = true;
			
			mRoot = mOverlayScreen.AddView<ZUIView>("Root");
		}
		
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.size);

		mContents = mRoot.AddView<ZUIView>("Contents");
		mContents.AlignmentCenter();
		mContents.AnchorCenter();
		mContents.SetSize(mPlayScreen.size);
		mContents.SetLocation(0, 0);
		// Contents stay invisible until IE_CreateContetns has built the list and sets alpha to 1.
		mContents.SetAlpha(0);
		
		mAtlas = PN_Resources.Load 
			("Textures/_Scene_36_BulletinBoard/", "BulletinBoardAtlas", typeof(ZUIAtlas)) as ZUIAtlas;
		CreateBaseUI();
		
		// The coroutine belongs to mRoot, so it stops if mRoot is destroyed first.
		mRoot.StartCoroutine(IE_CreateContetns());
	}
	
	/**
	 */
	private void CreateBaseUI()
	{
		ZUIImage backImage = mContents.AddView<ZUIImage>("CommonBG");
		backImage.SetTexture(null);
		backImage.SetSize(mContents.size);
		backImage.SetDepth(-0.1f);
		
		mFrameImage = mContents.AddView<ZUIImage>("FrameView");
		{
			mFrameImage.AlignmentCenter();
			mFrameImage.AnchorCenter();
			mFrameImage.SetAtlas(mAtlas, "base", true);
		}
		{
			// OnClick checks the pointer name against "close btn", so the name set below must stay
			// in sync with it.
			PN_Button closeButton = mFrameImage.AddView<PN_Button>();
			closeButton.depth = -5;
			closeButton.SetOnClickDelegate(OnClick);
			closeButton.SetAtlas(mAtlas, "btn_close", true);
			closeButton.AlignmentRightTop();
			closeButton.AnchorRightTop();
			closeButton.SetLocation(10, -20);
			closeButton.name = "close btn";
			closeButton.se = PN_SoundADX.OK;
		}
		
		// フレーム　タイトル.
		{
			ZUIImage headerTitleImage = mFrameImage.AddView<ZUIImage>("BBS Title Image");
			headerTitleImage.SetAtlas(mAtlas, "title_board", true);
			headerTitleImage.AlignmentCenterTop();
			headerTitleImage.AnchorCenterTop();
			headerTitleImage.SetLocation(0, 20);
			headerTitleImage.SetDepth(-1);
		}
		
		// 入力エリアバック.
		ZUIView InputAreaBack = mFrameImage.AddView<ZUIView>("Input Area");
		{
			InputAreaBack.AlignmentCenterBottom();
			InputAreaBack.AnchorCenterBottom();
			// Full frame width and INPUT_AREA_HEIGHT tall, pinned to the frame's bottom.
			// SetScroller subtracts the same height from the list area.
			InputAreaBack.SetSize(mFrameImage.GetSize().x, INPUT_AREA_HEIGHT);
		}
		
		// 入力エリアセパレータOF.
		{
			ZUIImage separateLine = InputAreaBack.AddView<ZUIImage>("Divider Line");
			separateLine.SetAtlas(mAtlas, "line_solid", true);
			separateLine.AlignmentCenterTop();
			separateLine.AnchorCenterTop();
			separateLine.SetDepth(-1);
		}
		
		// 入力エリアText背景.
		{
			ZUIImage editTextFrameImage = InputAreaBack.AddView<ZUIImage>("EditTextFrame");
			editTextFrameImage.AlignmentLeftCenter();
			editTextFrameImage.AnchorLeftCenter();
			editTextFrameImage.SetSize(INPUT_TEXT_WIDTH, INPUT_TEXT_HEIGHT);
			editTextFrameImage.SetLocation(75, 0);
			editTextFrameImage.SetDepth(-1);
			editTextFrameImage.SetAtlas(mAtlas, "txtbox", true);
			
			// TextField.
			if (mTextField != null)
			{
				mTextField.DestroyImmediate();
				mTextField = null;
			}
			
			mTextField = editTextFrameImage.AddView<ZUITextField>("Send Text Field");
			mTextField.AlignmentLeftCenter();
			mTextField.AnchorLeftCenter();
			mTextField.SetSize(529, 37);
			mTextField.SetDepth(-1);
			// The hint is stored as the real text, so pressing send without editing posts this
			// string.
			mTextField.text = "メッセージを入力してね";
			mTextField.SetLocation(10, 2);
			
			// 送信ボタン.
			{
				PN_Button sendButton = editTextFrameImage.AddView<PN_Button>("Send Button");
				sendButton.SetAtlas(mAtlas, "btn_s", true);
				sendButton.AlignmentRightCenter();
				sendButton.AnchorLeftCenter();
				sendButton.SetLocation(5,0);
				sendButton.SetDepth(-1);
				sendButton.SetOnClickDelegate(OnWriteMassagehDelegate);
				
				ZUIImage sendImage = sendButton.AddView<ZUIButton>("Send Image");
				sendImage.SetAtlas(mAtlas, "txt_soushin", true);
				sendImage.AlignmentCenter();
				sendImage.AnchorCenter();
				sendImage.SetDepth(-1);
				sendImage.SetLocation(0, -5);
			}
		}
	}
	
	private IEnumerator IE_CreateContetns()
	{
		mRoot.StartCoroutine(IE_GetFriendBBSList(mNowPageNum));
		// The fetch sets abort to true before its first yield, so this loop already sees true. It
		// waits until the fetch clears the flag, which happens on success and on failure.
		while (ZUIInputManager.abort == true)
		{
			yield return null;
		}

		// On a failed fetch mMessageData can still be null here; SetScroller then reserves a
		// single empty cell.
		SetScroller();
		
		// Shown only after SetScroller, so the start motion plays with the list already in place.
		mContents.SetAlpha(1);
		mRoot.transition.Play(GetStartAndEndMotion(true));
	}
	
	/**
	 */
	private void SetScroller()
	{
		// Scrollerが既に存在していたら削除.
		if (mScrollView != null)
		{
			// The overlay bar is parented to mFrameImage, not to the scroll view, so it must be
			// destroyed on its own or old bars would pile up on each rebuild.
			if (mScrollView.scrollBarOV != null)
			{
				mScrollView.scrollBarOV.DestroyImmediate();
			}
			mScrollView.DestroyImmediate ();
			mScrollView = null;
		}
		
		mScrollView = mFrameImage.AddView<ZUIScrollView>("BBS List");
		{
			mScrollView.AlignmentCenterTop();
			mScrollView.AnchorCenterTop();
			// Defaults to one cell when there is no data. An empty message array gives 0 cells,
			// and a list of 4 messages gives a content height of 4 × 225 = 900.
			int cellNum = 1;
			if (mMessageData != null && mMessageData.communication_messages != null)
			{
				cellNum = mMessageData.communication_messages.Length;
			}
			
			// The visible height is the frame height minus the header and input margins; a
			// 700-high frame gives 700 − 90 − 120 = 490.
			float maxViewSizeY = mFrameImage.size.y - FRAME_HEADER_MARGIN - INPUT_AREA_HEIGHT;
			mScrollView.SetSize(mFrameImage.size.x, maxViewSizeY);

			mScrollView.contentView.SetSize(mFrameImage.size.x, 225 * cellNum);
			mScrollView.SetLocation(0, FRAME_HEADER_MARGIN);
			mScrollView.SetScalingEnabled(false);
			mScrollView.SetBounces(true);
			mScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
			mScrollView.SetClipSoftness(0, 16);
			mScrollView.SetMargin(0, 0, 16, 16);
			// The built-in inner bar is hidden and replaced by the atlas-skinned bar attached
			// below.
			mScrollView.scrollBarIV.visible = false;
			
			PN_UI_ScrollBarV scroll = new PN_UI_ScrollBarV(mFrameImage, -5, -25, -20, 290);
			scroll.scrollBar.AlignmentRightCenter();
			scroll.scrollBar.AnchorRightCenter();
			scroll.scrollBar.frame.SetAtlas(mAtlas, "bar_base", true);
			scroll.scrollBar.thumb.SetAtlas(mAtlas, "bar_Y", true);
			mScrollView.SetScrollBarOV(scroll.scrollBar);

			CreateScrollContents(mMessageData);
		}
	}

	/**
	 */
	protected string CovertUnixTimeToString(int tUnixTime)
	{
		// The hour and minute are not zero-padded: 9:05 yields "9:5".
		System.DateTime dt = PN_CommonUtility.GetStandardDateTimeInstance(tUnixTime);
		string formatDate = dt.Hour.ToString ()+":"+dt.Minute.ToString();
		return formatDate;
	}

	/**
	 */
	protected void MakeNoItemView()
	{
		// Centered on mRoot at depth −600, using the localized "present_no_news" text.
		ZUILabel label = PN_CommonUI.CreateNormalLabel(mRoot, 34, PN_M_Label.Label ("present_no_news"), "Label");
		label.AlignmentCenter();
		label.AnchorCenter();
		label.SetLocation(20, 0);
		label.SetDepth(-600);
	}

	private bool CreateScrollContents(PN_NetCommunicationBoardAllData tData)
	{
		return true;
	}
	//-------------------------------------------------------------
	// 通信
	//-------------------------------------------------------------
	
	private void OnWriteMassagehDelegate(ZUIPointer p)
	{
		if (mRoot == null)
		{
			return;
		}
		// Posts under the signed-in player's id, not under mCurrentPlayerId, whose board is
		// displayed.
		mRoot.StartCoroutine(IE_WriteBBSList (PN_Player.playerId));
	}
	
	private IEnumerator IE_WriteBBSList (int tPlayerId)
	{
		//API多重起動チェック
		if (mConnectingAPI == true)
		{
			yield break;
		}
		mConnectingAPI = true;
		
		// Every exit below sets abort and mConnectingAPI back to false and hides the loading icon.
		ZUIInputManager.abort = true;

		// 通信中インジケータの表示.
		PN_UI_NetworkLoadingIcon.Show ();
		
		PN_NetCommunicationBoardAPI tBoadAPI = new PN_NetCommunicationBoardAPI();
		
		if (tBoadAPI == null)
		{
			ZUIInputManager.abort = false;
			mConnectingAPI = false;
			PN_UI_NetworkLoadingIcon.Hide();
			yield break;
		}
		
		tBoadAPI.Write (tPlayerId, mTextField.text);
		
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		// On a failed post, the list is left untouched.
		if (PN_Network.isSuccess == false)
		{
			PN_UI_NetworkLoadingIcon.Hide();
			ZUIInputManager.abort = false;
			mConnectingAPI = false;
			yield break;
		}
		
		// The refetch is started without being awaited, so the guard and the loading icon are
		// released while it still runs. On success, the refetch rebuilds the list itself.
		mMessageData = null;
		mRoot.StartCoroutine(IE_GetFriendBBSListAndCreate(0));

		// 通信インジケータの非表示
		PN_UI_NetworkLoadingIcon.Hide ();
		ZUIInputManager.abort = false;
		
		//API多重起動解除
		mConnectingAPI = false;
	}
	
	/// <summary>
	/// Same as IE_GetFriendBBSList, except that it rebuilds the scroll view on success. On failure,
	/// mMessageData keeps whatever it held before.
	/// </summary>
	private IEnumerator IE_GetFriendBBSListAndCreate (int tPage)
	{
		ZUIInputManager.abort = true;
		
		PN_NetCommunicationBoardAPI tBoadAPI = new PN_NetCommunicationBoardAPI ();
		
		if (tBoadAPI == null)
		{
			ZUIInputManager.abort = false;
			yield break;
		}
		
		tBoadAPI.Get(mCurrentPlayerId);
		
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		if (PN_Network.isSuccess == false)
		{
			PN_UI_NetworkLoadingIcon.Hide();
			ZUIInputManager.abort = false;
			yield break;
		}
		
		ZUIInputManager.abort = false;
		
		// 取得したデータのインスタンスを取得
		mMessageData = tBoadAPI.netCommunicationBoardAllData;
		SetScroller ();
	}

	private IEnumerator IE_GetFriendBBSList (int tPage)
	{
		ZUIInputManager.abort = true;
		
		PN_NetCommunicationBoardAPI tBoadAPI = new PN_NetCommunicationBoardAPI ();
		
		if (tBoadAPI == null)
		{
			ZUIInputManager.abort = false;
			yield break;
		}
		
		tBoadAPI.Get(mCurrentPlayerId);

		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		if (PN_Network.isSuccess == false)
		{
			PN_UI_NetworkLoadingIcon.Hide();
			ZUIInputManager.abort = false;
			yield break;
		}
		
		ZUIInputManager.abort = false;
		
		// 取得したデータのインスタンスを取得
		mMessageData = tBoadAPI.netCommunicationBoardAllData;
	}

	/**
	 */
	private ZUIMotion GetStartAndEndMotion(bool isStart)
	{
		// The offset from center to near the bottom-left corner: on a 960×640 screen it is (−480 +
		// 40, −320 + 120) = (−440, −200).
		Vector2 move = new Vector2(-mPlayScreen.size.x * 0.5f + 40, -mPlayScreen.size.y * 0.5f + INPUT_AREA_HEIGHT);
		ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>();
		motion.location.enabled = true;
		motion.location.duration = 0.3f;
		if (isStart == true)
		{
			motion.location.start = move;
			motion.location.end = Vector2.zero;
		}
		else
		{
			motion.location.start = Vector2.zero;
			motion.location.end = move;
		}
		
		motion.alpha.enabled = true;
		motion.alpha.duration = 0.3f;
		// The start motion fades and scales 0→1 while moving from that offset to the center; the
		// end motion runs the same 0.3 s tracks in reverse.
		motion.alpha.start = (isStart == true) ? 0 : 1;
		motion.alpha.end = (isStart == true) ? 1 : 0;
		motion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		
		// X, Y
		motion.scale.enabled = true;
		motion.scale.duration = 0.3f;
		motion.scale.start = (isStart == true) ? Vector2.zero : Vector2.one;
		motion.scale.end = (isStart == true) ? Vector2.one : Vector2.zero;
		motion.scale.place = ZUIPlace.AbsoluteAndReplace;
		
		return (motion);
	}
	
	private void OnClick (ZUIPointer p)
	{
		if (p.name.Equals ("close btn") == false)
			return;
		// Only the Always click state closes the board; other pointer states are ignored.
		if (p.state != (int)ZUIClickType.Always)
			return;

		mRoot.transition.Play(GetStartAndEndMotion(false));
		// Teardown waits for the end motion; OnFinishEndMotion does it.
		mRoot.transition.SetOnFinishDelegate(OnFinishEndMotion);
	}
	
	private void OnFinishEndMotion(ZUITransition t)
	{
		if (t != null)
		{
			// Removes the handler so later transitions on this root do not run the teardown again.
			t.SetOnFinishDelegate(null);
		}
		
		PN_SceneManager controller = PN_SceneManager.GetInstance();
		// The overlay path removes the overlay screen, the sub-scene and the overlay entry, then
		// changes scene only if mNextScene is set. The other path destroys mRoot and always goes
		// to MyFarm.
		if (controller.overlayScene)
		{	
			mOverlayScreen.Destroy();
			PN_Scene_36_Controller.RemoveScene ();
			PN_SceneManager.RemoveOverlayScene(null);
			
			if (mNextScene != PN_SceneManager.SCENE.Non)
			{
				PN_SceneManager.ChangeScene (mNextScene);
			}
		}
		else
		{
			mRoot.DestroyImmediate();
			
			// サブシーンを破棄.
			PN_Scene_36_Controller.RemoveScene ();
			
			PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
		}
	}
}
