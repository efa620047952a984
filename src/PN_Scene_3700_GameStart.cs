/*
 * Runs the startup sequence as a chain of coroutines hosted on the PN_SceneManager instance rather
 * than on this component. The device is authorized through the Sollevik service, retrying after an
 * error window on failure. The player id is then resolved, and the start-game API fills in server
 * addresses, data versions and customize-dialog entries for the title scene. The sequence ends by
 * going to the Download scene directly or after a CustomizeNotify overlay.
 */
using UnityEngine;
using System.Collections;

public class PN_Scene_3700_GameStart : PN_SceneController
{
	/**
	 * Awake.
	 * PN_SceneController から呼び出される MonoBehaviour/Awake 的な要素。
	 */
	override protected void OnAwake()
	{
		PN_SceneManager.FreeBackground();
		PN_UI_NetworkLoadingIcon.Hide();
		
		PN_SceneManager.GetInstance().StartCoroutine (IE_InitSollevik());
	}

	/**
	 */
	private bool IsShowCustomDlg()
	{
		// Returns true only when a notification exists for the Title scene, its dialog is enabled
		// and its display_timming is 1.
		PN_CustomzeNotifyExistDisc tDisc = new PN_CustomzeNotifyExistDisc();
		tDisc.mScene = PN_SceneManager.SCENE.Title;
		if (PN_CommonUtility.mCustomzeNotifyData.IsNotify(ref tDisc) == false)
		{
			return false;
		}
		
		PN_CustomizeDlgData tDlgData = PN_CommonUtility.mCustomzeNotifyData.GetData(ref tDisc);
		if (tDlgData.mEnableDlg == false)
		{
			return false;
		}
		if (tDlgData.mData.display_timming != 1)
		{	// アプリ起動時表示データ(1)と違うか.
			return false;
		}
		
		return true;
	}
	
	private IEnumerator IE_GameStart()
	{
		// ゲーム開始APIを呼び出します.
		PN_NetPlayerAPI tPlayerAPI = new PN_NetPlayerAPI ();
		tPlayerAPI.StartGame ();
		
		// API完了待ちs
		yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork(PN_SceneManager.GetPlayScreen()));
		// On failure, the chain ends here without changing scene.
		if (PN_Network.isSuccess == false)
		{
			yield break;
		}
		
		// URL取り出し.
		if (tPlayerAPI.startUp.access_url != null)
		{
			PN_Player.playerServerUrl = "http://203.0.113.10/dev-user/";	// 暫定ブース.
			PN_Player.playerServerUrl = tPlayerAPI.startUp.access_url.api_server_address;
			PN_Player.masterDataUrl = tPlayerAPI.startUp.access_url.master_db_address;
			PN_Player.resourceDataUrl = tPlayerAPI.startUp.access_url.resource_address;
			PN_Player.app_review_url = tPlayerAPI.startUp.access_url.store_address;
			
			Debug.Log ("player:ServerUrl:" + PN_Player.playerServerUrl);
			Debug.Log ("masterDataUrl:" + PN_Player.masterDataUrl);
			Debug.Log ("resourceDataUrl:" + PN_Player.resourceDataUrl);
			
		}
		
		// カスタマイズダイアログ受け渡し(起動時・タイトル表示分).
		PN_CommonUtility.mCustomzeNotifyData.RemoveAllData();
		if (tPlayerAPI.startUp.dialog != null && tPlayerAPI.startUp.dialog.Title != null)
		{
			foreach (PN_NetCustomizeDlgParts tParts in tPlayerAPI.startUp.dialog.Title)
			{
				PN_CommonUtility.mCustomzeNotifyData.AddData(tParts, PN_SceneManager.SCENE.Title);
			}
		}
		
		// マスタデータのバージョンチェック.
		PN_Player.masterDataVersion = PN_Network.GetInstance().commonResponse.masterVersion;
		PN_Player.resourceDataVersion = PN_Network.GetInstance().commonResponse.resourceVersion;
		
		if (IsShowCustomDlg() == false)
		{	// 通知すべきカスタマイズデータがない.
			// ファイルダウンロードシーンへ遷移
			PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.Download);
		}
		else
		{	// カスタマイズ通知ダイアログへ遷移
			// Both branches end in the Download scene; the overlay path gets there through
			// OnSceneFinishDelegate.
			PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, OnSceneFinishDelegate);
		}
	}
	
	// 時間経過後の処理.
	private void OnSceneFinishDelegate (UnityEngine.Object tObject)
	{
		// ファイルダウンロードシーンへ遷移
		PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.Download);
	}
	
	private IEnumerator IE_InitSollevik()
	{
		// The platform is initialized before device authorization starts.
		Sollevik.IPlatform platform = Sollevik.Service.GetService<Sollevik.IPlatform>();
		platform.Init();

		PN_SollevikAuthorizationAPI tAPI = new PN_SollevikAuthorizationAPI();
		tAPI.AuthorizeWithDevice();
		
		PN_UI_NetworkLoadingIcon.Show();
		
		// The loop polls every frame until authorization leaves the Unknown and Doing states.
		while (tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing)
			yield return null;
		
		PN_UI_NetworkLoadingIcon.Hide();
		// Any result other than Succeed, after polling ends, takes the error path.
		if (tAPI.result == PN_SollevikResult.Succeed)
		{
			PN_Player.sollevikUserId = tAPI.data.guid;
			PN_Player.sollevikSessionId = tAPI.data.sessionId;
			PN_SollevikActionLogAPI.SetUserId (PN_Player.sollevikUserId);
			PN_SollevikActionLogAPI.LogBoot ();
			
			Debug.Log ("##########################################");
			Debug.Log ("SollevikId:" + tAPI.data.guid);
			Debug.Log ("##########################################");
			PN_SceneManager.GetInstance().StartCoroutine (IE_GetPlayerId ());
		}
		else
		{
			PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
			tErrorWindow.Initialize (-1142, string.Empty, string.Empty, tAPI.errorCode.ToString ());
			
			
			// A destroyed window compares equal to null, so this waits until the window is closed.
			// The whole sequence then restarts, including platform.Init, until authorization
			// succeeds.
			while (tErrorWindow != null)
			{
				yield return null;
			}

			PN_SceneManager.GetInstance().StartCoroutine (IE_InitSollevik());
		}
	}
	private IEnumerator IE_GetPlayerId()
	{
		//SollevikUserとひもづいているプレイヤーを取りに行く
		//ないときは、playerであるプレイヤーIDをそのまま設定
		if (PN_Player.sollevikUserId.Length > 0)
		{
			// Reset first, so a failed or empty lookup leaves 0. On network failure the chain
			// stops; if playerStatus is null, the game still starts with 0.
			PN_Player.playerId = 0;
			
			PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI ();
			tAPI.GetPlayerInfoBySollevikUserId (PN_Player.sollevikUserId);
			yield return PN_SceneManager.GetInstance().StartCoroutine (PN_Network.IE_ConnectNetwork ());
			if (PN_Network.isSuccess == false)
				yield break;
			
			//Statusからプレイヤー取り出したらゲームスタート
			if (tAPI.playerStatus != null)
			{
				PN_Player.playerId = tAPI.playerStatus.player_id;
			}
		}
		else
		{
			//IDの変数は、PN_SceneMaanager	に管理されているので、取り出してセットします.
			PN_Player.playerId = PN_SceneManager.GetInstance().playerId;
		}
		
		//プレイヤーページに行く
		PN_SceneManager.GetInstance().StartCoroutine (IE_GameStart ());
	}
}
