/*
 * Test screen for downloading, deleting and switching to the tagged asset bundle of one area. All
 * three buttons go through OnClick, which first looks up the area's download tag and then acts on
 * the button identity. Download hides this scene and opens an overlay download scene, and
 * OnSceneFinishDelegate shows the scene again when that overlay finishes. Change destroys the root
 * view and the 94 controller's scene object before asking the scene manager to switch scenes.
 */
using UnityEngine;

/// <summary>
/// Tagアセットバンドルのダウンロード
/// </summary>
public class PN_Scene_9403_Download : PN_SceneController
{
	// Use this for initialization
	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen ();
		mRoot = mPlayScreen.AddView<ZUIView> ("Root");
		mRoot.AlignmentCenter ();
		mRoot.AnchorCenter ();
		mRoot.SetSize (960, 640);
		
		ZUIButton o;
		
		// The three buttons are stacked at y -200 (Download), 0 (Change) and 200 (Delete).
		o = mRoot.AddView<ZUIButton>();
		o.AlignmentCenter();
		o.AnchorCenter();
		o.SetSize(720, 96);
		o.AddLabel("ダウンロード" );
		o.SetOnClickDelegate(OnClick);
		o.identity = "DOWNLOAD";
		o.SetLocation(0F, -200F);
		
		o = mRoot.AddView<ZUIButton>();
		o.AlignmentCenter();
		o.AnchorCenter();
		o.SetSize(720, 96);
		o.AddLabel("タグ削除" );
		o.SetOnClickDelegate(OnClick);
		o.identity = "DELETE";
		o.SetLocation(0F, 200F);
		
		o = mRoot.AddView<ZUIButton>();
		o.AlignmentCenter();
		o.AnchorCenter();
		o.SetSize(720, 96);
		o.AddLabel("移動" );
		o.SetOnClickDelegate(OnClick);
		o.identity = "CHANGE";
		o.SetLocation(0F, 000F);
		
		
	}
	
	// Use this for initialization
	protected override void OnStart ()
	{
		
		
	}
	
	// Update is called once per frame
	protected override void OnUpdate ()
	{
		
	}
	
	// LateUpdate is called last once per frame
	protected override void OnLateUpdate ()
	{
		
	}

	// AI FixedUpdate is called by some time
	protected override void OnFixedUpdate ()
	{
		
	}

	private void OnClick(ZUIPointer p)
	{
		if(p.state == (int)ZUIClickType.Always){
			string tTag;
			//============================
			// プレイヤーのいるエリアを
			//============================
			int tAreaNo = PN_Player.currentAreaNo;
			
			//============================
			// エリア「６」で試験してみましょう
			//============================
			tAreaNo = 6;
			// tAreaNo is set to 6 just above, so the player's current area is read but every
			// button works on area 6.
			Debug.Log("エリア番号:" + tAreaNo);
			
			//============================
			// このエリアのデータを読み込む
			//============================
			PN_P_AreaData tData = PN_P_AreaData.GetByIndex ( tAreaNo );
			Debug.Log("そのエリアのクリア状況:" + tData.clearFlag );
			Debug.Log("そのエリアのタグ名:" + tData.downloadTag );
			
			// ダウンロードタグにしましょう
			tTag = tData.downloadTag;
			
			if(p.identity == "DOWNLOAD"){
				// A null or empty tag means the area has no bundle to fetch, so Download then does
				// nothing.
				if( string.IsNullOrEmpty(tTag) == false){
					// A count above zero means a bundle with this tag is already stored.
					if( PN_Resources.IsAssetBundleExistOfTag( tTag ) > 0){
						Debug.Log("既にダウンロード済みだよ");
					}
					else{
						// Both the root view and this GameObject stay hidden while the overlay
						// runs; OnSceneFinishDelegate turns them back on.
						mRoot.SetActive(false);
						gameObject.SetActive(false);

						// The tag is passed to the overlay scene as its only argument.
						PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.DownloadWithTag, 10f, OnSceneFinishDelegate, new object[]{
							tTag
						});
					}
				}
			}
			else if(p.identity == "DELETE"){
				if( PN_Resources.IsAssetBundleExistOfTag( tTag ) > 0){
					Debug.Log("既にダウンロード済なので削除するよ");
					// tAreaNo now holds DeleteRecordByTag's return value, which is only logged.
					tAreaNo = PN_Resources.DeleteRecordByTag( tTag );
					Debug.Log("指定のタグのアセットバンドルを削除したよ:" + tAreaNo );
				}
				else{
					Debug.Log("指定のタグのアセットハンドルは存在しないよ");
				}
			}
			else if(p.identity == "CHANGE"){
				// The root view is destroyed first, then RemoveScene destroys this scene's
				// controller object, then the manager changes scene using the area number.
				mRoot.DestroyImmediate();
				PN_Scene_94_Controller.RemoveScene();
				
// もう一回 Template を呼ぶときはこれじゃないと駄目っしょ
				PN_SceneManager.ChangeSceneAfterTagDownload( tAreaNo, PN_SceneManager.SCENE.Template );
			}
			
		}
	}

	/// <summary>
	/// Restores visibility in the reverse order of hiding: the GameObject first, then the root
	/// view.
	/// </summary>
	private void OnSceneFinishDelegate( Object tObject )
	{
		gameObject.SetActive(true);
		mRoot.SetActive(true);
    }

}
