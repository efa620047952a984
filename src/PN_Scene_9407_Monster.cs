using UnityEngine;
using System.Collections;

/// <summary>
/// Monster
///  ・モンスターの画像鑑賞
/// </summary>
public class PN_Scene_9407_Monster : PN_SceneController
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
		PN_Resources r = new PN_Resources();
		yield return StartCoroutine( r.LoadAsync( "Sprites/Monster/@0206" , "Animations/Walk" , typeof( SsAnimation ) ));
		// The first result is used before r is reused for the second load; Walk goes at x -100 and
		// Idle at 0.
		ShowMonster(r.result as SsAnimation , -100f);

		yield return StartCoroutine( r.LoadAsync( "Sprites/Monster/@0206" , "Animations/Idle" , typeof( SsAnimation ) ));
		ShowMonster(r.result as SsAnimation , 0f);

	}
   
	// Starts the asynchronous loading (Co-Routine) / 非同期ローディング(コルーチン)を開始します
	IEnumerator Start_Old()
	{
		//-------------------------------------------------------------
		//キャッシュのストック先をこちらにあわせるために、わざとロードする
		//-------------------------------------------------------------
		string tFullPath = PN_Storage.GetFullPath( "Sprites-Monster-@0001" );
		// Stays null when no TextAsset of that name is found, and then nothing is saved.
		byte[] tData = null;
		TextAsset tTextAsset = (TextAsset)Resources.Load( "Sprites-Monster-@0001" , typeof(TextAsset));
		if(tTextAsset != null){
			// The bytes are written under the same name that tFullPath was built from, which gives
			// the cache step below a local file to read.
			tData = tTextAsset.bytes;
			// とりあえず保存
			PN_Storage.SaveAllBytes( "Sprites-Monster-@0001" ,  tData );
		}
		
		float tTime = Time.realtimeSinceStartup;

		// キャッシュに保存させる
		WWW tCacheWWW = WWW.LoadFromCacheOrDownload("file://" + tFullPath, 1);
        // Wait for download to complete
        yield return tCacheWWW;
		
		if(tCacheWWW.isDone){
			DebugScreen.Out("キャッシュに展開されるました" );
		}
		
		// Memory free by release www class
        tCacheWWW.Dispose();
        tCacheWWW = null;
		
		DebugScreen.Out( "キャッシュに展開されるのにかかった時間:" + ( Time.realtimeSinceStartup - tTime ));
		
		//-------------------------------------------------------------
		// キャッシュが出来たのでロード
		//-------------------------------------------------------------
		tTime = Time.realtimeSinceStartup;
		
		AssetBundle tAB = null;
		// The version 1 here matches the one used in the cache load above.
		if( Caching.IsVersionCached( "file://" + tFullPath, 1)){
			DebugScreen.Out( "キャッシュされてます" );
			
			float tABTime = Time.realtimeSinceStartup;
			// Start a download of the given URL
			var tABI = WWW.LoadFromCacheOrDownload("file://" + tFullPath, 1);
			tAB = tABI.assetBundle;
			tABI.Dispose();
			tABI = null;
			
			DebugScreen.Out("ＡＢロードにかかった時間:" + ( Time.realtimeSinceStartup - tABTime ) + " / " + ( Time.realtimeSinceStartup - tTime ));
			
		}
		else{
			DebugScreen.Out( "キャッシュされていません" );
		}
		
		// Three animations are placed at x -100, 0 and 100. Each block logs its own time and the
		// total time since tTime.
		if( tAB != null){
			{
				float t1 = Time.realtimeSinceStartup;
				ShowMonster(tAB , -100f  , "Animations/Idle");
				DebugScreen.Out("Ａ１展開にかかった時間:" + ( Time.realtimeSinceStartup - t1 ) + " / " + ( Time.realtimeSinceStartup - tTime ));
			}
			{
				float t2 = Time.realtimeSinceStartup;
				ShowMonster(tAB ,    0f  , "Animations/Walk");
				DebugScreen.Out("Ａ２展開にかかった時間:" + ( Time.realtimeSinceStartup - t2 ) + " / " + ( Time.realtimeSinceStartup - tTime ));
			}
			{
				float t3 = Time.realtimeSinceStartup;
				ShowMonster(tAB ,  100f  , "Animations/Attack" );
				DebugScreen.Out("Ａ３展開にかかった時間:" + ( Time.realtimeSinceStartup - t3 ) + " / " + ( Time.realtimeSinceStartup - tTime ));
			}
			
			// バンドル消す
			tAB.Unload(false);
		}

		yield return null;
	}
	/// <summary>
	/// Loads the animation at tPath from the bundle, then builds a centred view at (x, 0) that
	/// plays it. The bundle must still be loaded, so every call comes before Unload.
	/// </summary>
	private void ShowMonster(AssetBundle tAB ,float x , string tPath)
	{
		ZUIView o = mRoot.AddView<ZUIView>();
        o.AlignmentCenter();
        o.AnchorCenter();
        o.SetLocation(x, 0f);
		
		SsAnimation tA = tAB.Load( tPath , typeof(SsAnimation) ) as SsAnimation;
			
        SsSprite o4 = o.gameObject.AddComponent<SsSprite>();
        o4.Animation = null;
        o4.Animation = tA;
        o4.PlayAtStart = false;
        o4.PlayCount = 0;
        o4.hFlip = false;
        o4.vFlip = false;
        o4.Play();
	}
	/// <summary>
	/// Same as the bundle overload, but it takes an animation that is already loaded.
	/// </summary>
	private void ShowMonster(SsAnimation tAnimation ,float x)
	{
		ZUIView o = mRoot.AddView<ZUIView>();
        o.AlignmentCenter();
        o.AnchorCenter();
        o.SetLocation(x, 0f);
		
        SsSprite o4 = o.gameObject.AddComponent<SsSprite>();
        o4.Animation = null;
        o4.Animation = tAnimation;
        o4.PlayAtStart = false;
        o4.PlayCount = 0;
        o4.hFlip = false;
        o4.vFlip = false;
        o4.Play();
	}
}
