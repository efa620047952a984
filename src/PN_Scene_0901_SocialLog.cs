/*
 * Lists the player's social-log entries in a scrolling view and handles the buttons on each row,
 * as a variant of the present screen it inherits from. On start a coroutine fetches one page of
 * logs from the network and stores it in mDispSocialLogData; ShowView then rebuilds the scroll
 * view, with one PN_SocialLogInfo row per log kept in socialLogList. Every row button carries its
 * row index, which OnClickDelegate uses to find the row and start a coroutine for a like, friend
 * accept, gift claim, friend request or scene change. mIsConnection is set while a request runs,
 * and clicks are ignored until it is cleared.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// ソーシャルログ一覧
/// </summary>
[System.Serializable]
public class PN_Scene_0901_SocialLog : PN_Scene_0900_Present
{
	/// <summary>
	/// Passed to IE_GetSocialLogPage so that call sites read as a fetch from the server or a redraw
	/// from the data already held.
	/// </summary>
	const bool GET_NETWORK = true;
	const bool GET_LOCAL = false;

	const int LOGSET_NICE = 0;
	const int LOGSET_REQUEST = 1;
	const int LOGSET_ACCEPT = 2;

	/// <summary>
	/// Passed to IE_LikeApi as the kind of like, marking it as sent from a social-log row.
	/// </summary>
	const int LIKE_WITH_SOCIALLOG = 5; // 5) いいね(ユーザーに対して)

	//---------------

	[System.Serializable]
	public class SocialLogOneDayData
	{
		/// <summary>
		/// MAX is not a category but the count of the others, so it sizes socialLogDataListArray.
		/// </summary>
		public enum ARRAY_INDEX:int {
			NICE,
			FRIEND_REQUEST,
			FRIEND_ACCEPT,
			FRIEND_INVITATION,
			PRE_RIGISTRATION,
			BOARD,
			GIFT,
			ADMIN,
			MAX,
		}
		
		//-------------

		public int create_at;
		public List<PN_NetPlayerSocialLogModel> niceList;
		public List<PN_NetPlayerSocialLogModel> friendRequestList;
		public List<PN_NetPlayerSocialLogModel> friendAcceptList;
		public List<PN_NetPlayerSocialLogModel> friendInvitationList;
		public List<PN_NetPlayerSocialLogModel> preRigistrationList;
		/// <summary>
		/// Board, gift and admin entries are reached only through this array, via the properties
		/// below, while the other kinds use their own list fields.
		/// </summary>
		public List<PN_NetPlayerSocialLogModel>[] socialLogDataListArray;

		public List<PN_NetPlayerSocialLogModel> boardList{
			get{
				return socialLogDataListArray[(int)ARRAY_INDEX.BOARD];
			}
		}

		public List<PN_NetPlayerSocialLogModel> giftList{
			get{
				return socialLogDataListArray[(int)ARRAY_INDEX.GIFT];
			}
		}
		
		public List<PN_NetPlayerSocialLogModel> adminList{
			get{
				return socialLogDataListArray[(int)ARRAY_INDEX.ADMIN];
			}
		}

		public SocialLogOneDayData()
		{
			// -1 marks a day bucket whose date has not been set.
			create_at = -1;
			niceList = new List<PN_NetPlayerSocialLogModel>();
			friendRequestList = new List<PN_NetPlayerSocialLogModel>();
			friendAcceptList = new List<PN_NetPlayerSocialLogModel>();
			friendInvitationList = new List<PN_NetPlayerSocialLogModel>();
			preRigistrationList = new List<PN_NetPlayerSocialLogModel>();

			socialLogDataListArray = new List<PN_NetPlayerSocialLogModel>[(int)ARRAY_INDEX.MAX];

			// Every slot gets an empty list so the properties below never return null.
			for(int i = 0 ; i < (int)ARRAY_INDEX.MAX ; i++)	{
				socialLogDataListArray[i] = new List<PN_NetPlayerSocialLogModel>();
			}
		}
	}

	//--------

	 [SerializeField]
	private PN_SocialLogInfo mSocialLogInfo;
	public PN_NetPayerSocialLogData mDispSocialLogData;
	
	[SerializeField]
	List<PN_SocialLogInfo> socialLogList = new List<PN_SocialLogInfo>();  //履歴の情報を全て保持
	public Dictionary<DateTime, SocialLogOneDayData> SocialLogDic = new Dictionary<DateTime, SocialLogOneDayData>();

	/// <summary>
	/// socialLogInfoからmodelを抜き出して返す
	/// </summary>
	/// <value>The log model.</value>
	private PN_NetPlayerSocialLogModel socialLogModel
	{
		get
		{
			if (mSocialLogInfo != null)
			{
				return mSocialLogInfo.socialLogModel;
			}else{
				return null;
			}
		}
	}

	//--------

	void SetSocialLogOneDauData(SocialLogOneDayData tDest, PN_NetPlayerSocialLogModel tSrc)
	{
		// Sorts one log into a day bucket by category; categories other than 1 to 4 are dropped.
		if (tDest == null || tSrc == null) {
			return;
		}

		// 1: いいね(ユーザーからもらう)
		// 2: フレンド (status=0: 登録申請受け取り / status=1: 登録完了)
		// 3: プレゼント受け取り
		// 4: フレンド招待

		switch (tSrc.category) {
		case 1:
			tDest.niceList.Add( tSrc );
			break;
		case 2:
			// A category 2 entry with status 1 is an accepted friend and status 0 is a pending
			// request; an entry without friend options counts as accepted.
			if( tSrc.options != null && tSrc.options.player_friend != null ){
				if ( tSrc.options.player_friend.status == 1 ){
					tDest.friendAcceptList.Add( tSrc );
				}else{
					tDest.friendRequestList.Add( tSrc );
				}
			} else {
				tDest.friendAcceptList.Add( tSrc );
			}
			break;
		case 3:
			tDest.giftList.Add( tSrc );
			break;
		case 4:
			tDest.friendInvitationList.Add( tSrc );
			break;
		}
	}
	/// <summary>
	/// シーン名の取得
	/// </summary>
	protected override string GetSceneTitleLabelName()
	{
		return PN_M_Label.Label("sociallog_log");
	}

//--------------------

	/// <summary>
	/// ソーシャルデータをリクエスト時間に応じてソートする
	/// </summary>
	/// <param name="tSocialData">T social data.</param>
	private void SortSocialLog( PN_NetPayerSocialLogData tSocialData )
	{
		List<PN_NetPlayerSocialLogModel> work;
		List<PN_NetPlayerSocialLogModel> modelList = new List<PN_NetPlayerSocialLogModel>(); // ソート用のリスト
		// A new container is made on each network fetch, and its player_sociallogs ends up as the
		// same array the API returned.
		mDispSocialLogData = new PN_NetPayerSocialLogData();
		work = modelList;
		
		if (work.Count > 0) 
		{
			mDispSocialLogData.player_sociallogs = work.ToArray ();
		}
		mDispSocialLogData.player_sociallogs = tSocialData.player_sociallogs;
	}
	/// <summary>
	/// 開始直後の初期化
	/// </summary>
	protected override void OnAwakeInStart()
	{
		// The first load runs as a coroutine on mRoot, so this method returns before any data
		// arrives.
		mRoot.StartCoroutine( IE_GetFirstSocialLogLIst() );

		setPageButtonState(0, false);
	}

	/// <summary>
	/// 画面クリック
	/// </summary>
	/// <param name="p">ボタン情報</param>
	public override void OnClick(ZUIPointer p)
	{
		// The target scene is recorded for every pointer event, but the screen only closes on
		// HighLight_Out, the release over the button.
		if (p.name.Equals("close btn"))
		{
			PN_Scene_0900_Present.mNextScene = PN_SceneManager.SCENE.Non;
		} else {
			mLocalScene = PN_Scene_09_Controller.SCENE.Present;
		}

		if (p.state != ZUIState.HighLight_Out) {
			return;
		}
		mRoot.StartCoroutine(IE_End() );
	}


	//-------------

	/// <summary>
	/// ソーシャルリストのスクロールビュー作成
	/// </summary>
	/// <param name="tApiData">T api data.</param>
	void CallScrollView(PN_NetPayerSocialLogData tApiData)
	{
		// ScrollView作成
		CreateScrollView();
		
		// Old rows are forgotten before the null checks, so a null response leaves an empty list
		// and no row index stays valid.
		socialLogList.Clear();
		
		if (tApiData == null) {
			return;
		}
		if (tApiData.player_sociallogs == null) {
			return;
		}
		
		//背景作成
		int count = tApiData.player_sociallogs.Length + 1;
		// Each row takes 98 units, and one extra row is reserved; with 3 logs the content is 4 ×
		// 98 = 392 high.
		mPresentListView.contentView.SetSize( mFrameView.size.x,  98.0f * count);//+1は常に表示するお知らせ用

		// Rows are 60 narrower than the list and 88 high, leaving a 10 gap inside each 98 step.
		Vector2 infoSize = new Vector2(mPresentListView.GetSize().x - 60, 88);
		
		CreateLitInView(tApiData, infoSize);
		// Scroolバー作成
		PN_UI_ScrollBarV scrIndicator = new PN_UI_ScrollBarV(mRoot, -5, 353, -13, 310);
		scrIndicator.scrollBar.AlignmentCenter();
		scrIndicator.scrollBar.AnchorLeftCenter();
		mPresentListView.SetScrollBarOV( scrIndicator.scrollBar );
	}
		
	/// <summary>
	/// 表示処理
	/// </summary>
	/// <param name="tApiData">T api data.</param>
	void ShowView(PN_NetPayerSocialLogData tApiData)
	{
		CallScrollView(tApiData);

		if (tApiData == null) 
		{
			// The empty-list view appears only when the whole response is null, not when it has no
			// log array.
			MakeNoItemView();
		}
	}

	/// <summary>
	/// ソーシャルログ情報リストを作成
	/// </summary>
	/// <param name="tApiData">T api data.</param>
	void CreateLitInView(PN_NetPayerSocialLogData tApiData, Vector2 tInfoSize)
	{
		float py = 0f;
		
		for(int i = 0 ; i < tApiData.player_sociallogs.Length ; i++){
			
			PN_SocialLogInfo info = new PN_SocialLogInfo();
			
			// The list position i of each row matches its index in player_sociallogs.
			info.Create( mPresentListView.contentView, tInfoSize, tApiData.player_sociallogs[i]);
			info.rootView.SetLocation(20,py);
			
			//共渡しに設定している場合
			if (info.mainButton != null)
			{
				info.mainButton.SetOnClickDelegate(OnClickDelegate);
				// The row index is stored as text on the button; OnClickDelegate parses it back to
				// find this row in socialLogList.
				info.mainButton.identity = i.ToString();
			}
			//右側を使う場合
			if (info.subButton != null)
			{
				info.subButton.SetOnClickDelegate(OnClickDelegate);
				info.subButton.identity = i.ToString();
			}
			
			socialLogList.Add(info);
			
			py += 98f;
		}
	}

//------------------------------------------------
	
	/// <summary>
	/// クリックされたボタンごとの処理
	/// </summary>
	/// <param name="p">ボタンに付与されたdelegate情報</param>
	protected override void OnClickDelegate(ZUIPointer p)
	{
		//通信中は何もしない
		if (mIsConnection ){
			// Clicks during a request are dropped, which stops a second request from being sent
			// for the same row.
			return;
		}
		
		ZUIButton button = p.gameObject.GetComponent<ZUIButton>();
		if( button != null )
		{
			if (string.IsNullOrEmpty(button.identity)) 
			{
				return;
			}	
			if (string.IsNullOrEmpty(button.name)) 
			{
				return;
			}				
			// The identity is always written from an int in CreateLitInView, and the range check
			// below covers a list rebuilt since the button was made.
			int index = int.Parse(button.identity);
			if (index < 0 || index >= socialLogList.Count)
			{
				return;
			}
			
			//押されたボタンに応じて変動
			mSocialLogInfo = socialLogList[index];

			switch( button.name )
			{
			case "Nice":
				mRoot.StartCoroutine( IE_Like(mSocialLogInfo.nicePlayerID , button) );
				break;
			case "FriendApply":
				if ( socialLogModel.options != null ){
					// Sent with isCancel false, so the pending request is accepted.
					mRoot.StartCoroutine( IE_FriendAccept(socialLogModel.options.player_friend.friend_player_id, false) );
				}
				break;
			case "Precent":
				mRoot.StartCoroutine( IE_GetGift( mSocialLogInfo.giftID, mSocialLogInfo.giftBody ) );
				break;
			case "FriendFarm":
				// The friend id and status are passed in static fields that the next scene reads
				// once this screen has closed.
				PN_Scene_0900_Present.friend_farm_id = socialLogModel.options.player_friend.friend_player_id;
				PN_Scene_0900_Present.friend_status = socialLogModel.options.player_friend.status;
				PN_Scene_0900_Present.NextSceneCopy = PN_SceneManager.SCENE.Friend;
				mRoot.StartCoroutine(IE_End () );

				break;
			case "FriendRequest":
				mRoot.StartCoroutine( IE_SendRequest( mSocialLogInfo.nicePlayerID ) );
				break;
			case "News":
				// PN_Scene_0900_Presentと同じように、クリック時の遷移先をプレゼントに
				mLocalScene = PN_Scene_09_Controller.SCENE.Present;
				mRoot.StartCoroutine(IE_End () );
				break;
			case "PreRegistration":
				PN_Scene_0900_Present.NextSceneCopy = PN_SceneManager.SCENE.Invite;
				mRoot.StartCoroutine(IE_End () );
				break;
			}
		}
	}

	/// <summary>
	/// 戻るボタンクリック時
	/// </summary>
	/// <param name="p">ボタンに付与されたdelegate情報</param>
	private void OnClickBackButton(ZUIPointer p)
	{
		//通信中は何もしない
		if (mIsConnection ){
			return;
		}
		if (p.state != ZUIState.HighLight_Out) {
			return;
		}

		// Redraws from mDispSocialLogData without a new request.
		mRoot.StartCoroutine(IE_GetSocialLogPage(GET_LOCAL));
	}

//------------------------------------------------
	/// <summary>
	/// 通信管理(フレンド承認)
	/// </summary>
	/// <param name="table_id">承認する相手のプレイヤーid</param>
	/// <param name="isCancel">キャンセルならtrue</param>
	private IEnumerator IE_FriendAccept(int table_id, bool isCancel)
	{
		//通信中にまたクリックされないように
		mIsConnection = true;

		// The flag is cleared only after the API coroutine and one more frame have passed.
		yield return mRoot.StartCoroutine( IE_AcceptFriendApi(table_id, isCancel));

		yield return null;

		//通信終了
		mIsConnection = false;
	}
	/// <summary>
	/// いいね
	/// </summary>
	/// <param name="player_id">いいねする相手のプレイヤーid.</param>
	/// <param name="tBtn">ZUIButton</param>
	/// <returns></returns>
	private IEnumerator IE_Like(int player_id, ZUIButton tBtn)
	{
		//通信中にまたクリックされないように
		mIsConnection = true;

		yield return mRoot.StartCoroutine( IE_LikeApi(player_id, LIKE_WITH_SOCIALLOG, tBtn));

		if (tBtn != null) {
			// The button is disabled and relabelled after the call so the same player cannot be
			// liked twice from this row.
			tBtn.abort = true;
			tBtn.enabled = false;
			tBtn.GetLabel().text = PN_M_Label.Label("sociallog_niced");
		}

		 mIsConnection = false;
	}


	/// <summary>
	/// プレゼント
	/// </summary>
	/// <param name="tPresentId">プレゼントのプレイヤーID</param>
	/// <param name="tPresetnBody">プレゼントのボディデータ</param>
	/// <returns></returns>
	private IEnumerator IE_GetGift( int tPresentId, string tPresetnBody)
	{
		//通信中にまたクリックされないように
		mIsConnection = true;

		// With no valid id or body nothing is sent, though the connection flag is still set and
		// cleared.
		if (tPresentId > 0 && tPresetnBody != null) {
			yield return mRoot.StartCoroutine( IE_GetPresent(tPresentId, tPresetnBody));
		}
		yield return null;

		//通信終了
		mIsConnection = false;
	}


	/// <summary>
	/// フレンド申請
	/// </summary>
	/// <param name="send_user_id">フレンド申請する相手のユーザーid 登録情報から取る</param>
	/// <returns></returns>
	private IEnumerator IE_SendRequest( int send_user_id )
	{
		//通信中にまたクリックされないように
		mIsConnection = true;

		yield return mRoot.StartCoroutine( IE_FrendRequestApi( send_user_id ) );

		yield return null;

		//通信終了
		mIsConnection = false;
	}

	/// <summary>
	/// 初回のソーシャルログ一覧取得
	/// </summary>
	/// <returns></returns>
	private IEnumerator IE_GetFirstSocialLogLIst()
	{
		// The screen's opening motion starts before the request, so loading overlaps the
		// transition.
		mRoot.transition.Play(GetStartAndEndMotion(true));
		
		mIsConnection = true;

		yield return mRoot.StartCoroutine(IE_GetSocialLogPage(GET_NETWORK));
		
		// 画面の表示が終わるまで待つ
		yield return mRoot.StartCoroutine(IE_WaitBgFadeIn());

		yield return null;
		
		//通信終了
		mIsConnection = false;
	}

	/// <summary>
	/// ログのページフリップ取得
	/// </summary>
	/// <param name="isNetworkGet">ネットワークから拾ってくるならtrue、ローカルから拾ってくるならfalseでOK.</param>
	/// <returns></returns>
	private IEnumerator IE_GetSocialLogPage( bool isNetworkGet)
	{
		if (isNetworkGet)
		{
			//ソーシャルログ情報の取得
			PN_NetSocialLogAPI sociallog = new PN_NetSocialLogAPI();
			// Get only prepares the request for the current page; IE_ConnectNetwork sends it, and
			// logData is read once that finishes.
			sociallog.Get(mPageIndex);
			yield return mRoot.StartCoroutine( PN_Network.IE_ConnectNetwork(mRoot) );
			
			SortSocialLog( sociallog.logData );
		}
		//ソーシャルログ情報の表示
		ShowView( mDispSocialLogData );

		yield return null;
	}

}
