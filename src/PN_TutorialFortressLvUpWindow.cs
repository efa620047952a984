/*
 * Builds a modal window rooted on itself: a screen layer the size of the play area, a dialog whose
 * close button is wired to OnClicked, and a tutorial image centred in the dialog.
 */
using UnityEngine;

public class PN_TutorialFortressLvUpWindow : ZUIView
{
	public PN_TutorialFortressLvUpWindow()
	{
	}
	
	/// <summary>
	/// The view itself serves as root, so children are added directly to this window.
	/// </summary>
	private ZUIView mRoot
	{
		get { return this; }
	}
	
	public void Initialize()
	{
		mRoot.AnchorCenter();
		mRoot.AlignmentCenter();
		mRoot.SetDepth( 0 );
		
		ZUIScreen mScreen = mRoot.AddView<ZUIScreen>("TutorialScreen");
		mScreen.SetSize( PN_SceneManager.GetPlayScreenSize() );
		mScreen.cameraDepth = 50;
		mScreen.targetLayerEnabled = true;
		mScreen.SetBackgroundColor( 0x00000000 );
		mScreen.interaction.throwToParent = false;
		
		mScreen.AnchorCenter();
		mScreen.AlignmentCenter();
		
		ZUIImage mDialog = PN_CommonUI.CreateDialogView (mScreen,
		                                                 new Vector2 ( 776, 494 ),
		                                                 "拠点レベルアップ実装!!" ,
		                                                 "Close",
		                                                 new ZUIInteraction.OnClickDelegate (this.OnClicked),true);

		mDialog.AnchorCenter();
		mDialog.AlignmentCenter();
		mDialog.SetDepth( -600.0f );
		
		Texture2D mTexture = PN_Resources.Load ("Textures/@Tutorial", "fortress_levelup_tutorial_001", typeof(Texture2D)) as Texture2D;
		ZUIImage mLogo = mDialog.AddView<ZUIImage>("Texture");
		mLogo.SetTexture( mTexture );
		mLogo.AnchorCenter();
		mLogo.AlignmentCenter();

	}
	
	
	private void OnClicked( ZUIPointer p )
	{
		// The follow-up tutorial runs on the scene manager rather than on this view, so it keeps
		// going after DestroyImmediate removes the window.
		PN_SceneManager.GetInstance().StartCoroutine( PN_TutorialManager.Instance.IE_ShowOneOffTutorial( eTutorialMenuType.LevelUpFortress2 ) );
		DestroyImmediate();

	}
}
