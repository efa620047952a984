/*
 * Loads an area background into the root view, passing 1 as its number, through
 * PN_AreaBackground.CreateAsync. It then shows on the DebugScreen how many real seconds the whole
 * load took.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// AreaBackground
///  ・エリアの背景
/// </summary>
public class PN_Scene_9406_AreaBackground : PN_SceneController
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
  
	IEnumerator Start()
	{
		// Real time is used, so Time.timeScale does not affect the measured load time.
		float tTime = Time.realtimeSinceStartup;

		PN_AreaBackground tAB = new PN_AreaBackground();
		yield return StartCoroutine( tAB.CreateAsync( mRoot, -1f, 1 ));

		DebugScreen.Out( "トータルでかかった時間:" + ( Time.realtimeSinceStartup - tTime ));
		
		
	}
   
}
