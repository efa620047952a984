/*
 * Sends queued HTTP POST requests one at a time through UnityEngine.WWW, using one shared instance
 * from GetInstance. AddRequest enqueues a request and starts the head of the queue when idle.
 * ExecuteRequest posts the request's data plus a JSON block of session, player, platform and
 * version fields. Receive, run by each GetStatus call, dequeues the head only after a response
 * with status code 0, runs its callback and starts the next request. Failures leave the head
 * queued with status Exception. IE_ConnectNetwork then shows an error window and acts on
 * errorActionType: it retries, clears the queue or returns to the start scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 通信クラス
/// </summary>
public class PN_Network {

	/// <summary>
	/// UDID取得用ダミーID
	/// </summary>
	private int sollevikDummyId;


	/// <summary>
	/// Ready lasts only while ExecuteRequest builds the form, ExecutingQueue means a WWW is in
	/// flight, and Completed is set after the last queued request succeeds.
	/// </summary>
	public enum Status {
		Initializing,
		Waiting,
		Ready,
		ExecutingQueue,
		Exception,
		Canceled,
		Completed
	};
	
	public delegate void removeSceneDelegate ();

	/// <summary>
	/// クライアント側で出すエラーウィンドウの番号
	/// </summary>
	public static class eEntry {
		public const int r1012 = -1012;
		public const int r1015 = -1015;
		public const int r1135 = -1135;
	}

	/// <summary>
	/// The head is the request in flight; it leaves the queue only on success.
	/// </summary>
	private Queue<PN_NetRequest> mRequestQueue;

	private UnityEngine.WWW mWWW;
	/// <summary>
	/// Reset whenever progress changes, so mTimeOut limits time without progress, not total time.
	/// </summary>
	private float mTime;
	/// <summary>
	/// The constructor replaces this default with 20; SetTimeOut can change it later.
	/// </summary>
	private float mTimeOut = 60;
	private float mProgress;
	private int mSceneId;

	//レスポンスにCommonResponseパラメータを含むようになった為の応急対応
	public System.Action<JSONObject> commonResponseParameterDownloadedCallback = null;







	/// <summary>
	/// Private so that the only instance comes from GetInstance.
	/// </summary>
	private PN_Network () {
		status = Status.Initializing;
		mRequestQueue = new Queue <PN_NetRequest>();
		status = Status.Waiting;
        //api通信タイムアウトを20秒に設定 2015/01/16
        mTimeOut = 20; 
	}

	public Status status {	// ステータス
		get;
		private set;
	}

	public int statusCode {	// ステータスコード
		get;
		private set;
	}
	
	public PN_NetCommonResponseParameter commonResponse {	// comm_response_parameter
		get;
		private set;
	}

	public string errorMessage;

	static PN_Network mInstance = null;
	public static eErrorActionType errorActionType = eErrorActionType.None;

	public static bool reserveRebootForADay;
	
	public static PN_Network GetInstance () {
		if (mInstance == null) {
			mInstance = new PN_Network ();
		}
		return mInstance;
	}

	// ステータス取得
	public static Status GetStatus () {
		// Not a plain getter: each call runs Receive, which can finish a request, fire its
		// callback and start the next one. Requests only advance while something keeps calling
		// this.
		return GetInstance ().Receive ();
	}

	public static float progress {
		get {
			return GetInstance().mProgress;
		}
	}

	public static bool isSuccess {
		get {
			return errorActionType == eErrorActionType.None || errorActionType == eErrorActionType.NormalFlow;
		}
	}

	// ステータスコード取得
	public static int GetStatusCode () {
		return GetInstance ().statusCode;
	}

	public static string GetErrorMessage () {
		return GetInstance ().errorMessage;
	}

	// ステータスクリア
	public static void ClearStatus () {
		// Leaves the queue intact; ClearRequest also empties it.
		GetInstance ().status = Status.Waiting;
	}

	// リクエストのキャンセル
	public static void ClearRequest () {
		GetInstance().status = Status.Waiting;
		GetInstance().mRequestQueue.Clear ();
    }

	public static void RetryRequestQueue () {
		// Resends the head, which is still queued because failed requests are not dequeued.
		if (GetInstance().mRequestQueue.Count > 0) {
			GetInstance().ExecuteRequest();
		}
	}



	/// <summary>
	/// 現在のsceneを登録しておき通信処理でシーン移動するかチェック
	/// </summary>
	/// <param name="tSceneId">Current scene identifier.</param>
	public void SetSceneId( int tSceneId ) {
		mSceneId = tSceneId;
	}
	
	public static void SetTimeOut( float tTimeOut ) {
		GetInstance().mTimeOut = tTimeOut;
	}

	// リクエストキューに追加
	public void AddRequest (PN_NetRequest tRequest) {

        //リセット時間ならリクエスト追加しない
        if (PN_CommonUtility.IsRebootTimingForADay())
        {
            // The request is dropped, and the flag makes the next IE_ConnectNetwork reboot.
            reserveRebootForADay = true;
            return;
        }

		mRequestQueue.Enqueue (tRequest);
		// Only an idle instance starts at once. During ExecutingQueue or Exception the new request
		// waits behind the head.
		var isStartRequest = (
			   (status == Status.Waiting)
			|| (status == Status.Completed)
		);
		if (isStartRequest) {
			ExecuteRequest();
		}

	}

	// リクエスト実行
    private void ExecuteRequest () {

		// リクエストがなかったらステータスを待機にして終了
		if (mRequestQueue.Count == 0) {
			status = Status.Waiting;
			return;
		}

		status = Status.Ready;

		// 先頭のリクエストを取得
		var request = mRequestQueue.Peek ();

		// 共通リクエストパラメーター作成
		JSONObject commonRequestParameter = new JSONObject();
		commonRequestParameter.PutString("sollevik_session_id", PN_Player.sollevikSessionId);

		if(PN_Player.sollevikUserId.Length != 0){
			commonRequestParameter.PutString("sollevik_user_id", PN_Player.sollevikUserId);
		} else {
			// Range's int form excludes its upper bound, giving 1 to 999999999. The value is drawn
			// once per instance and reused while the user id stays empty.
			if(sollevikDummyId == 0){
				sollevikDummyId  = UnityEngine.Random.Range(1, 1000000000);
			}
			commonRequestParameter.PutString("sollevik_user_id", sollevikDummyId.ToString());
		}

		// Example: a uri ending in "/player/create" gives "create", so player_id is left out for
		// that call.
		string[] urlElement = request.uri.ToString().Split('/');
		if( urlElement[urlElement.Length-1] != "create"){
			commonRequestParameter.PutInt("player_id", PN_Player.playerId);
			
		}
		commonRequestParameter.PutString("platform", PN_Define.GetPlatformName());
		commonRequestParameter.PutString("platform_version", PN_Define.GetPlatformVersion());
		commonRequestParameter.PutString("platform_manufacturer", PN_Define.GetPlatformManufacturer());
		commonRequestParameter.PutString("platform_machine", PN_Define.GetPlatformMachine());
		commonRequestParameter.PutInt("client_time", PN_Define.GetClientTime());
		commonRequestParameter.PutInt("client_version", PN_Define.GetClientVersion());
		commonRequestParameter.PutString("bundle_version_code", BundleVersion.GetCode());
		commonRequestParameter.PutString("bundle_version_name", BundleVersion.GetName());
		commonRequestParameter.PutInt("master_version", PN_Player.masterDataVersion);
		commonRequestParameter.PutInt("resource_version", PN_Player.resourceDataVersion);
		commonRequestParameter.PutInt("scene_id", mSceneId);
		commonRequestParameter.PutString("device_identifier", PlayerPrefs.GetString("deciveId"));

        
		
		// ポストデータ作成
		var postData = request.GetPostData();
		postData.Add("common_request_parameter", commonRequestParameter.ToString());		// 共通リクエスト
		var wwwForm = new WWWForm ();
		var i = 0;
		var tPostDataCount = postData.Count;
		string[] tKeys = new string[ tPostDataCount ];
		// Keys are copied into an array first, and each key then gets one form field.
		postData.Keys.CopyTo ( tKeys, 0 );
		for (i = 0; i < tPostDataCount; i++) {
			wwwForm.AddField( tKeys[i], postData[ tKeys[i] ] );
		}

		// ステータスを実行中へ変更
        status = Status.ExecutingQueue;

		Debug.Log ("WWW通信APIアクセス先:" + request.uri);
		// Cleared so that IE_ConnectNetwork does not report a previous response when this request
		// fails at the transport level.
		commonResponse = null;
		
		// Started by name so that Receive can stop it with the same string.
		PN_SceneManager.GetInstance().StartCoroutine( "IE_CheckNetworkIcon" );
        //リクエストの発行
        mWWW = new WWW (request.uri, wwwForm);
		
		if (mWWW != null) {
			// エラーがあった場合は処理を行わない
			if (mWWW.error != null) {
				// mTime is not set on this path; the status already reports the failure.
				status = Status.Exception;
				statusCode = -2000;
			} else {
				mProgress = mWWW.progress;
				mTime = Time.realtimeSinceStartup;
			}
		} else {
			status = Status.Exception;
			statusCode = -2000;
		}
	}

	// リクエスト受け取り
	private Status Receive () {

		if (mWWW == null) {
			return status;
		}

		// Example: with mTimeOut at 20 and no progress since realtime 100, the check fails at 120
		// even with no WWW error.
		if (mWWW.error != null || (Time.realtimeSinceStartup-mTime) >= mTimeOut) {
			var tError = mWWW.error;
            if (tError == null) {
				tError = "Time Out";
			}
			// With mWWW null, later calls return the stored status until a request is executed
			// again.
			mWWW.Dispose ();
			mWWW = null;
            // !!エラー処理!! 【エラーコード】
			errorMessage = tError;
			
			status = Status.Exception;
			statusCode = -2000;

			PN_SceneManager.GetInstance().StopCoroutine( "IE_CheckNetworkIcon" );
			PN_UI_NetworkLoadingIcon.Hide();
			
            return status;
		}

		if (mWWW.progress != mProgress) {
			mProgress = mWWW.progress;
			mTime = Time.realtimeSinceStartup;
		}

		// まだ全部ダウンロードしていない場合は終了
		if (mWWW.isDone == false) {
			return status;
		}

		PN_SceneManager.GetInstance().StopCoroutine( "IE_CheckNetworkIcon" );
		PN_UI_NetworkLoadingIcon.Hide();
		
		// ByteデータをStringデータに変換
		var tResponseBytes = mWWW.bytes;
		mWWW.Dispose ();
        mWWW = null;
		// Forces a collection right after the response buffer is taken and the WWW is disposed.
		GC.Collect ();

		// データが正しくなかった場合は終了
		if (tResponseBytes == null || tResponseBytes.Length == 0) {
            // !!エラー処理!! 【エラーコード】
            errorMessage = "Response is null";
			
			status = Status.Exception;
			statusCode = -2000;
            return status;

		}
		
		// 次のリクエストが何か見る
		var tFirstRequest = mRequestQueue.Peek (); //デキューする前にピーク
		
		// レスポンスパラメータ取得
		var tResponseText = System.Text.Encoding.UTF8.GetString (tResponseBytes);
		
		JSONObject tResponseRoot = new JSONObject();
		// A negative result from Parse is treated as unreadable JSON.
		if (tResponseRoot.Parse(tResponseText, true) < 0 ) {
			// !!エラー処理!! 【エラーコード】
			errorMessage = "response parameter parse error : " + tResponseText;
			Debug.LogWarning(errorMessage);

			status = Status.Exception;
			statusCode = -2000;
			
			return status;
		}
		
		// 共通レスポンス取得
		JSONObject tCommonResponseJO = tResponseRoot.GetJSONObject("common_response_parameter");

		// レスポンス取得
		JSONObject tResponseJO = tResponseRoot.GetJSONObject("response_parameter");

		commonResponse = new PN_NetCommonResponseParameter ( tCommonResponseJO );
		// The server's code decides success; 0 means success.
		statusCode = commonResponse.statusCode;

		if (statusCode == 0) {
			errorMessage = string.Empty;

			//HK-003 PN_P_Data用
			PN_CommonUtility.UpdatePN_P_Datas( commonResponse.netCommonSaveModels );
			
			// Player values are updated before the request's own callback, so the callback sees
			// them.
			PN_Player.playerOrb = commonResponse.player.real_money;

			PN_Player.playerLifeGainTime = commonResponse.questEnergyRecoveryIntervalTime;

			// 独自処理
			if (tFirstRequest.responseCompletedCallback != null) {
				tFirstRequest.responseCompletedCallback (tResponseJO);
			}
			
		} else {
			errorMessage = commonResponse.errorMessage;
			// The request stays at the head, ready for RetryRequestQueue.
			status = Status.Exception;
			Debug.LogWarning("Error Satatus Code : " + commonResponse.statusCode);
			Debug.LogWarning("url:" + tFirstRequest.uri);
			Debug.LogWarning("Error Message : " + commonResponse.errorMessage);
			
            return status;
		}	
		
		// リクエストキューからデータを削除し次のリクエスト実行
		mRequestQueue.Dequeue ();
		if (mRequestQueue.Count > 0) {
			// The next request starts inside this same Receive call.
			ExecuteRequest ();
			
		} else {
			// 最後のリクエストの場合は、ステータスを完了にする
			if (commonResponse.statusCode == 0) {
                // Completed is set only when the queue has emptied after a success.
                status = Status.Completed;
			}
		}
		return status;
	}

	/// <summary>
	/// tView is not used; this only runs the parameterless version on the scene manager.
	/// </summary>
	public static IEnumerator IE_ConnectNetwork ( ZUIView tView ) {
		yield return PN_SceneManager.GetInstance().StartCoroutine( IE_ConnectNetwork () );
	}
    
	public static IEnumerator IE_ConnectNetwork () {
		
		// 　ここでリブート判定をガツンと通す
		if(reserveRebootForADay == true)
		{
			errorActionType = eErrorActionType.Reboot;
			reserveRebootForADay=false;
			PN_CommonUtility.RebootForADay();
            yield break;
		}
		// ここまで

		errorActionType = eErrorActionType.None;
		
		// 通信中は待つ
		while (PN_Network.GetStatus() == PN_Network.Status.ExecutingQueue) {
			// Each GetStatus call here also polls Receive, which moves the queue along.
			yield return null;
		}

		// ステータスを確認
		var tInstance = PN_Network.GetInstance ();
		if (PN_Network.GetStatus () == Status.Completed) {
			yield break;
		}
		var tErrorCode = tInstance.statusCode;
		var tErrorMessage = tInstance.errorMessage;
		// エラーの場合はダイアログを出す
		if (tInstance.commonResponse != null && PN_Network.GetStatus () != Status.Completed) {
			tErrorCode = tInstance.commonResponse.statusCode;
			tErrorMessage = tInstance.commonResponse.errorMessage;
		}
				
		// エラーウィンドウを出す
		var tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>( "ErrorWindow" );
		tErrorWindow.Initialize ( tErrorCode, tErrorMessage );
        
		// Loops each frame until the window compares equal to null, meaning it is gone.
		while (tErrorWindow != null) {
			yield return null;
		}

		// Moves the status from Exception back to Waiting, so later AddRequest calls start at
		// once.
		PN_Network.ClearStatus();
		switch (errorActionType)
		{
			// リブート
			case eErrorActionType.Reboot:
				Reboot();
				break;
			
			// 先へ進む(ゲーム上不整合になるかもしれないための緊急回避処置)
			case eErrorActionType.NormalFlow:
				ClearRequest();
				break;
			
			// 再送
			case eErrorActionType.Retry:
				RetryRequestQueue();
                // Runs this coroutine again to wait for the resent request and to handle another
                // failure the same way.
                yield return PN_SceneManager.GetInstance().StartCoroutine(IE_ConnectNetwork());
				break;
			
			// ゲームストアへの移動
			case eErrorActionType.MoveStore:
				Application.OpenURL( PN_Player.app_review_url );
				ClearRequest();
				
				PN_TutorialManager.Instance.Reset();
		        PN_SoundADX.StopAll();
				
				PN_SceneManager.ChangeScene( PN_SceneManager.SCENE.GameStart );
				break;
			
			// 無視して先へ
			case eErrorActionType.Cancel:
				ClearRequest();
				break;
			
			// レジューム
			case eErrorActionType.RebootAndDeleteResume:
				PlayerPrefs.DeleteKey("BATTLE_RESUME");
				Reboot();
				break;
			
			// 再ダウンロードを促します
			case eErrorActionType.DownloadData:			
				// Records the current scene before rebooting.
				PN_Work.downloadReturnScene = PN_SceneManager.GetInstance().currentScene;
				Reboot();
				break;
		}
	}
	
	public static void Reboot()
	{
		// The queue is emptied before the tutorial and sound reset and the change to the start
		// scene.
		ClearRequest();
				
		PN_TutorialManager.Instance.Reset();
        PN_SoundADX.StopAll();
				
		PN_SceneManager.ChangeScene( PN_SceneManager.SCENE.GameStart );
		
	}
}
