/*
 * Decides when to ask the player for an app review, and runs that prompt. The prompt is due once
 * the tutorial is finished and the newest quest id has reached a configured unlock id. This client
 * version must also not have been reviewed yet, and either no prompt was recorded or seven days
 * have passed since the last one. Two PlayerPrefs keys carry this state between runs: the last
 * prompt time and the reviewed client version. When allowed, the customize notice overlay follows,
 * and its finish callback keeps re-queuing itself while IsShowCustomDlg stays true.
 */
using UnityEngine;
using System.Collections;
using System;


public class PN_UI_APIReview : MonoBehaviour
{
	const int API_REVIEW_DIALOG_CODE = -1007;

	public static bool IsAPIReviewShown
	{
		get
		{
			if(PN_TutorialManager.Instance.isTutorialFinished)
			{
				// アクションクエストに触れたか
				if(PN_P_QuestData.GetNewQuestId() >= (int)PN_M_GameConfigData.GetParameter(eGameConfigType.AppReviewUnlockQuestId))
				{
					if(PlayerPrefs.HasKey("API_REVIEW_ID_KEY"))
					{
						int reviewedAppVer = PlayerPrefs.GetInt("API_REVIEW_ID_KEY");
						if(reviewedAppVer == PN_Define.GetClientVersion())
						{
							return false;
						}
					}
					
					if(!PlayerPrefs.HasKey("API_REVIEW_WRITE_TIME_KEY"))
					{
						return true;
					}
					else 
					{
						int nowTime = PlayerPrefs.GetInt("API_REVIEW_WRITE_TIME_KEY");
						System.DateTime beginTime = PN_CommonUtility.GetStandardDateTimeInstance(nowTime);
						System.TimeSpan apiReviewSpan = System.DateTime.Now.Subtract(beginTime);
						// Days are whole and truncated: 6.9 days becomes 6 and keeps the prompt
						// off, while 7.2 becomes 7 and turns it on.
						int passedDay = (int)apiReviewSpan.TotalDays;
						if(passedDay >= 7)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
	
	public static IEnumerator IE_CheckAPIReviewWindow(bool _tEnableCustomDlg = false)
	{
		if(!IsAPIReviewShown)
		{
			if(IsShowCustomDlg() && _tEnableCustomDlg)
			{
				PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, new PN_SceneManager.OnSceneFinishDelegate(OnCustamizeDlgNormalFinishDelegate));
			}
			yield break;
		}
		
		// Runs the dialog on the scene manager and returns after one frame, so the caller does not
		// wait for the dialog to close.
		PN_SceneManager.GetInstance().StartCoroutine(IE_ShowAPIReviewWindow(_tEnableCustomDlg));
		yield return null;
	}
	
	private static IEnumerator IE_ShowAPIReviewWindow(bool _tEnableCustomDlg)
	{
		DateTime tTime = DateTime.Now;
		int tNowTime = PN_CommonUtility.GetUnixTime(tTime);
		// The time is stored before the dialog is shown, so the seven-day wait restarts whatever
		// the player picks.
		PlayerPrefs.SetInt("API_REVIEW_WRITE_TIME_KEY", tNowTime);
		
		PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
		// The constant -1007 is passed as the window's code and an empty string as its message.
		tErrorWindow.Initialize(API_REVIEW_DIALOG_CODE, string.Empty);
		// Polls once per frame until the window reference compares equal to null.
		while(tErrorWindow != null)
		{
			yield return null;
		}
		eErrorActionType tErrorActionType = PN_Network.errorActionType;
		// Only Other1 leads on to the review. Any other action ends the coroutine with nothing
		// more done, and no customize notice is shown.
		switch(tErrorActionType)
		{
		case eErrorActionType.Other1:			// other1で反応
			{
				// POST送る前に、レビュー書き込まれていた場合は、改めてPOST。
				PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI();
				tAPI.ApiReview();
				yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork());
				
				// レビュー画面を表示する
				Application.OpenURL(PN_Player.app_review_url);
				// Storing the client version makes IsAPIReviewShown return false until the version
				// changes.
				PlayerPrefs.SetInt("API_REVIEW_ID_KEY", PN_Define.GetClientVersion());

				if(IsShowCustomDlg() && _tEnableCustomDlg)
				{
					PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, new PN_SceneManager.OnSceneFinishDelegate(OnCustamizeDlgNormalFinishDelegate));
				}
				break;
			}
		}
	}
	
	
	public static void OnCustamizeDlgNormalFinishDelegate(UnityEngine.Object tObject)
	{
		// Read before IsShowCustomDlg. It is used only when no further notice is pending, and only
		// if it is not Non.
		PN_SceneManager.SCENE nextScene = PN_CommonUtility.mCustomzeNotifyData.NextScene;
		if(IsShowCustomDlg())
		{
			PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.CustomizeNotify, 10.0f, new PN_SceneManager.OnSceneFinishDelegate(OnCustamizeDlgNormalFinishDelegate));
		}
		else 
		{
			// 通常通りではあるのだが
			if(nextScene != PN_SceneManager.SCENE.Non)
			{
				PN_Scene_0200_Campaign.NextScene = nextScene;
				PN_Scene_0200_Campaign.CustomDlgClose = true;;
			}
		}
	}
	
	public static bool IsShowCustomDlg()
	{
		PN_CustomzeNotifyExistDisc tDisc = new PN_CustomzeNotifyExistDisc();
		tDisc.mScene = PN_SceneManager.SCENE.Campaign;
		// Looks at notices for the Campaign scene only. A true result needs both an existing
		// notice and its mEnableDlg flag.
		if(!PN_CommonUtility.mCustomzeNotifyData.IsNotify(ref tDisc))
		{
			return false;
		}
		
		PN_CustomizeDlgData tData = PN_CommonUtility.mCustomzeNotifyData.GetData(ref tDisc);
		if(!tData.mEnableDlg)
		{
			return false;
		}
		return true;
	}
}
