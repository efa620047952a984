/*
 * Loads a battle background into the root view as a test and adds a DebugScreen for on-screen
 * output. Start clears Unity's cache with Caching.CleanCache and then waits for
 * PN_BattleBackground.CreateAsync to finish.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// BattleBackground
///  ・バトルの背景のロードシーン
/// </summary>
public class PN_Scene_9405_BattleBackground : PN_SceneController
{
	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen ();
		mRoot = mPlayScreen.AddView<ZUIView> ("Root");
		mRoot.AlignmentCenter ();
		mRoot.AnchorCenter ();
		mRoot.SetSize (960, 640);

		PN_SceneManager.GetInstance().gameObject.AddComponent<DebugScreen>();
		DebugScreen.SetTextColor(0xffff0000);
    }
   
	// Starts the asynchronous loading (Co-Routine) / 非同期ローディング(コルーチン)を開始します
	IEnumerator Start()
	{
		Caching.CleanCache();

		PN_BattleBackground tBG = new PN_BattleBackground();
		yield return StartCoroutine( tBG.CreateAsync( mRoot, -1f, 11, 960, 640 , 600 , 1f , true ));
	}
}
