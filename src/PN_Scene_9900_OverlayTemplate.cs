/*
 * Shows a demo screen that either runs as an overlay on its own UI screen or, when no overlay is
 * active, sits on the play screen. It fades in at step 0, takes taps at step 1, and a tap opens a
 * yes/no dialog whose "yes" (result 0) sets mClose. Step 1 then starts a fade-out, and step 2
 * tears the scene down once the fade ends: as an overlay it removes itself and tells
 * PN_SceneManager the overlay is gone, otherwise it moves to the MyFarm scene.
 */
using UnityEngine;

public class PN_Scene_9900_OverlayTemplate : PN_SceneController
{
	/// <summary>
	/// Created only in overlay mode; step 2 relies on overlayScene reading the same as in OnAwake.
	/// </summary>
	ZUIScreen mOverlayScreen;
	PN_FadeFill mFade;

	int mStep;

	/// <summary>
	/// Set by the dialog's "yes"; step 1 starts the fade-out once it is true.
	/// </summary>
	bool mClose;
	
	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen();
		PN_SceneManager tSceneManager = PN_SceneManager.GetInstance();

		if( tSceneManager.overlayScene )
		{
			// The overlay screen takes the manager's overlay camera depth and a filled background,
			// and the root is placed on it rather than on the play screen.
			mOverlayScreen = mPlayScreen.AddView<ZUIScreen>("Overlay Screen","UI");
			mOverlayScreen.AlignmentCenter();
			mOverlayScreen.AnchorCenter();
			mOverlayScreen.SetSize(mPlayScreen.size);
			mOverlayScreen.SetCameraDepth(tSceneManager.overlayCameraDepth);
			mOverlayScreen.colorFill = true;
			mOverlayScreen.SetBackgroundColor(0xFF00FFFF);
			
			mRoot = mOverlayScreen.AddView<ZUIView>("Root");
		}
		else
		{
			mRoot = mPlayScreen.AddView<ZUIView>("Root");
		}
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.GetSize());
		mRoot.interaction.enabled = true;
		mRoot.SetOnClickDelegate(this.OnClick);

		ZUILabel tLabel;

		tLabel = mRoot.AddView<ZUILabel>();
		tLabel.AlignmentCenter();
		tLabel.AnchorCenterBottom();
		tLabel.SetLocation(0,-12);
		tLabel.SetFontSize(48);
		tLabel.SetText("オーバーレイテンプレートスクリーン");
		tLabel.SetColor(0xFFFFFFFF);
		tLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		tLabel.SetEffectColor(0xFF0000FF);

		tLabel = mRoot.AddView<ZUILabel>();
		tLabel.AlignmentCenter();
		tLabel.AnchorCenterTop();
		tLabel.SetLocation(0,12);
		tLabel.SetFontSize(32);
		tLabel.SetText("タップするとダイアログを表示します");
		tLabel.SetColor(0xFFFFFFFF);
		tLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		tLabel.SetEffectColor(0xFFFF0000);

		mFade = PN_FadeFill.CreateInstance(mRoot,PN_FadeFill.Type.In,1);
		
		mStep = 0;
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
			// Taps still open the dialog at any step, but only step 1 acts on mClose.
			if( mClose )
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
			PN_SceneManager tSceneManager = PN_SceneManager.GetInstance();
			if( tSceneManager.overlayScene )
			{
				// Destroying the overlay screen also removes the root view built on it.
				mOverlayScreen.DestroyImmediate();
				PN_Scene_99_Controller.RemoveScene();
				PN_SceneManager.RemoveOverlayScene(null);
			}
			else
			{
				// Not an overlay: remove the views and this controller, then switch to the MyFarm
				// scene.
				mRoot.DestroyImmediate();
				PN_Scene_99_Controller.RemoveScene();
				PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
			}
			break;
		}
	}

	private void OnClick( ZUIPointer p )
	{
		if( p.state == (int)ZUIClickType.Always )
		{
			PN_AlertDialog.Open(mRoot,"シーン終了","オーバーレイシーンを終了しますか？",new string[]{"はい","いいえ"},this.OnAlertDialogDelegate);
		}
	}

	public void OnAlertDialogDelegate( string tIdentity, int tResult )
	{
		if( tResult == 0 )
		{
			mClose = true;
		}
	}
}
