/*
 * Shows a test scene with two back-button images, where tapping the background asks for
 * confirmation before moving to the MyFarm scene. mStep drives OnFixedUpdate: at 1 it waits for
 * OnAlertDialogDelegate to set mNextScene, then starts a fade-out and moves to 2; at 2, once the
 * fade stops playing, it destroys its views, removes itself through PN_Scene_98_Controller and
 * asks PN_SceneManager for the next scene. A separate branch hides this scene while a
 * DownloadWithTag overlay runs, and OnSceneFinishDelegate shows it again.
 */
using UnityEngine;

public class PN_Scene_9800_Template : PN_SceneController
{
	PN_FadeFill mFade;

	int mStep;

	/// <summary>
	/// Non means no transition pending; only a "yes" (result 0) in the dialog sets another value.
	/// </summary>
	PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;

	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen();
		
		mRoot = mPlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.GetSize());
		mRoot.interaction.enabled = true;
		mRoot.SetOnClickDelegate(this.OnClick);
		mRoot.identity = "Root";
		
		PN_Button tButton;

		tButton = mRoot.AddView<PN_Button>("Button L");
		tButton.AlignmentCenter();
		tButton.AnchorCenter();
		tButton.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_BackButton",typeof(Texture2D)) as Texture2D);
		tButton.SetLocation(-102,0);
		tButton.SetScale(2);
		tButton.depthBias = -0.1f;
		
		tButton = mRoot.AddView<PN_Button>("Button R");
		tButton.AlignmentCenter();
		tButton.AnchorCenter();
		tButton.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_BackButton",typeof(Texture2D)) as Texture2D);
		tButton.SetLocation( 102,0);
		tButton.SetScale(2);
		tButton.depthBias = -0.1f;
		
		// No fade in: taps are taken at once (step 1).
		mStep = 1;
	}
	
	protected override void OnStart()
	{
	}
	
	protected override void OnUpdate()
	{
	}
	
	protected override void OnFixedUpdate()
	{
		switch( mStep )
		{
		// Waits for the current fade to finish, then releases it before taking taps at step 1.
		case 0:
			if( mFade.IsPlaying() )
			{
				break;
			}
			mFade.Destroy();
			mFade = null;
			mStep = 1;
			break;
		case 1:
			if( mNextScene != PN_SceneManager.SCENE.Non )
			{
				mFade = PN_FadeFill.CreateInstance(mRoot,PN_FadeFill.Type.Out,1);
				mStep = 2;
			}
			break;
		case 2:
			if( mFade.IsPlaying() )
			{
				break;
			}
			// The view tree is destroyed first, then RemoveScene destroys the GameObject carrying
			// this component, then the scene change is requested.
			mRoot.DestroyImmediate();
			PN_Scene_98_Controller.RemoveScene();
			PN_SceneManager.ChangeScene(mNextScene);
			break;
		}
	}

	private void OnClick( ZUIPointer p )
	{
		if( p.state == (int)ZUIClickType.Always )
		{
			if( p.identity == "Root" )
			{
				// With cancelOnTouchOutside off, the dialog closes only through one of its two
				// buttons.
				PN_AlertDialog.Open(mRoot,"シーン遷移","シーンを遷移しますか？",new string[]{"はい","いいえ"},this.OnAlertDialogDelegate).cancelOnTouchOutside = false;
			}
			else if( p.identity == "Button" )
			{
				// Both the root view and this GameObject are deactivated, so FixedUpdate and taps
				// stop until OnSceneFinishDelegate reactivates them.
				mRoot.SetActive(false);
				gameObject.SetActive(false);
				PN_SceneManager.AddOverlayScene(PN_SceneManager.SCENE.DownloadWithTag,10,OnSceneFinishDelegate);
			}
		}
	}

	public void OnAlertDialogDelegate( string tIdentity, int tResult )
	{
		Debug.Log( "アラートダイアログの結果:" + tResult );
		if( tResult == 0 )
		{
			mNextScene = PN_SceneManager.SCENE.MyFarm;
		}
	}

	private void OnSceneFinishDelegate( Object tObject )
	{
		gameObject.SetActive(true);
		mRoot.SetActive(true);
	}
}
