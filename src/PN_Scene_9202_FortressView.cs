/*
 * Builds a debug viewer for fortress sprite animations, chosen by id, level and motion. It follows
 * the same layout and fade steps as the monster viewer, with two additions: a level clamped to 1
 * through 10, shown in a label on the right, and a motion name that is simply the pressed button's
 * name. OnClickPlayButton passes the id, level and motion to PN_FortressSprite.LoadAnimation and
 * replaces the current fortress view. The back button starts a fade-out from step 1, and
 * OnFixedUpdate changes to the select view once that fade has finished.
 */
using System;
using UnityEngine;


public class PN_Scene_9202_FortressView : PN_SceneController {


	private PN_FadeFill mFade;
	private int			mStep;
	private PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;
	

	private ZUINumber mImageNumber;
	/// <summary>
	/// Defaults to 0. The Prev arrow clamps it at 0, and it has no upper limit.
	/// </summary>
	public  int		  mImageId;
	public  int		  mAddImageId = 1;
	private ZUILabel  mLavel;
	private ZUIView   mFortressView;
	private ZUILabel  mLebelLabel;

	/// <summary>
	/// Only 5 play slots and 6 number slots are filled. The rest stay null, and the reset loops
	/// skip them.
	/// </summary>
	private ZUIButton[]   maPlayButton = new ZUIButton[8];
	private ZUIButton[]   maNumButton  = new ZUIButton[8];

	/// <summary>
	/// The fortress level, kept between 1 and 10 by the + and - buttons and passed to the loader.
	/// </summary>
	private int fortresslevel = 1;
	public  float imagedp = 100.0f;

	
	protected override void OnAwake() {
		mPlayScreen = PN_SceneManager.GetPlayScreen();
		ZUIView tRoot = mPlayScreen.AddView<ZUIView>("Root");
		tRoot.AlignmentCenter();
		tRoot.AnchorCenter();
		tRoot.SetSize(PN_SceneManager.GetPlayScreen().GetSize());
		tRoot.interaction.enabled = false;
		// ラベル作る
		ZUILabel tLabel = tRoot.AddView<ZUILabel>();
		tLabel.AlignmentCenter();
		tLabel.AnchorCenterBottom();
		tLabel.SetLocation(0, -12);
		tLabel.SetFontSize(48);
		tLabel.SetText(string.Empty);
		tLabel.SetColor(uint.MaxValue);
		tLabel.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		tLabel.SetEffectColor(0xFF0000FF);
		mLavel = tLabel;
		
		
		// 数表示
		ZUIAtlas tAtlas = (ZUIAtlas)PN_Resources.Load("Textures/_Scene_Dummy/Number_Red", typeof(ZUIAtlas));
		mImageNumber = tRoot.AddView<ZUINumber>();
		mImageNumber.SetAtlas(tAtlas);
		mImageNumber.AlignmentCenterBottom();
		mImageNumber.AnchorCenterBottom();
		mImageNumber.number = mImageId;
		
		ZUIAtlas tDebugViewerAtlas = (ZUIAtlas)PN_Resources.Load("Textures/_Scene_Dummy/UI_DebugViewerTexture", typeof(ZUIAtlas));

		// 右に動かすボタン
		ZUIButton tAddButton = tRoot.AddView<ZUIButton>("AddButton");
		tAddButton.SetAtlas(tDebugViewerAtlas, "UI_FFButton", false);
		tAddButton.SetSize(40, 40);
		tAddButton.SetOnClickDelegate(OnClicArrowButton);
		tAddButton.AlignmentRightBottom();
		tAddButton.AnchorRightBottom();
		// 左に戻るボタン
		ZUIButton tPrevButton = tRoot.AddView<ZUIButton>("PrevButton");
		tPrevButton.SetAtlas(tDebugViewerAtlas, "UI_RewButton", false);
		tPrevButton.SetSize(40, 40);
		tPrevButton.SetOnClickDelegate(OnClicArrowButton);
		tPrevButton.AlignmentLeftBottom();
		tPrevButton.AnchorLeftBottom();
		

		// Each entry is used as the view name, the label and the motion name that
		// OnClickPlayButton passes to the loader.
		string[] aDispBtnName = new string[] {
			 "Idle"
			,"Walk"
			,"Stop"
			,"Attack"
			,"Start"
		};

		
		for ( var i= 0 ; i < aDispBtnName.Length ; i ++ ){
			tAddButton = tRoot.AddView<ZUIButton>(aDispBtnName[i]);
			tAddButton.SetOnClickDelegate(OnClickPlayButton);
			tAddButton.SetSize(80,40);
			// x = -350 + i * 80 gives -350, -270, -190, -110 and -30. Each button is 80 wide, so
			// they sit edge to edge.
			tAddButton.SetLocation( -350 + (i * 80),45);
			tAddButton.AddLabel(aDispBtnName[i]);
			tAddButton.AlignmentCenterTop();
			tAddButton.AnchorCenterTop();
			maPlayButton[i] = tAddButton;
		}
		
		
		string[] aNumButtonName = new string[]{
			 "num1000btn"
			,"num100btn"
			,"num10btn"
			,"num1btn"
			,"levelUpbtn"
			,"levelDnbtn"
		};
		string[] aNumButtonLabel = new string[]{
			 "1000"
			,"100"
			,"10"
			,"1"
			,"+"
			,"-"
		};
		for ( var i= 0 ; i < aNumButtonName.Length ; i ++ ){
			
			tAddButton = tRoot.AddView<ZUIButton>(aNumButtonName[i]);
			tAddButton.SetOnClickDelegate(OnClickNumButton);
			tAddButton.SetSize(60,20);
			// Six buttons stacked at y = 5, 25 and so on up to 105, each 20 high.
			tAddButton.SetLocationY( i * 20.0f + 5.0f );
			tAddButton.AddLabel( aNumButtonLabel[i]);
			maNumButton[i] = tAddButton;
		}

		ZUIButton bButton   = tRoot.AddView<ZUIButton>("backSceneBtn");
		bButton.AlignmentLeftTop();
		bButton.AnchorLeftTop();
		bButton.SetSize(120, 40);
		bButton.SetLocationX(120 * 0.5f + 5);
		bButton.AddLabel("戻る");
		bButton.SetOnClickDelegate(OnClickBackButton);
		
		
		mLebelLabel = tRoot.AddView<ZUILabel>();
		mLebelLabel.AlignmentRightCenter();
		mLebelLabel.AnchorRightCenter();
		// Set here to the starting level, and rewritten by each + or - press.
		mLebelLabel.text = fortresslevel.ToString();
		
		
		mRoot = tRoot;

		// Fade-in polled by step 0 of OnFixedUpdate.
		mFade = PN_FadeFill.CreateInstance(mRoot, PN_FadeFill.Type.In, 1.0f);
		mStep  = 0;
}
	
	protected override void OnStart() {
	}
	
	protected override void OnUpdate() {
	}
	
	/// <summary>
	/// Step 1 waits for either mNextScene or the back button to create a fade-out. Step 2 changes
	/// scene after the fade ends, and step 3 only logs on each fixed update.
	/// </summary>
	protected override void OnFixedUpdate() {
		if (mStep == 0) {
			if (mFade.IsPlaying() != false) 
				return;
			mFade.Destroy();
			mFade = null;
			mStep ++;
		} else if (mStep == 1) {
			if (mNextScene != PN_SceneManager.SCENE.Non) {
				mFade = PN_FadeFill.CreateInstance(mRoot, PN_FadeFill.Type.Out, 1.0f);
				mStep ++;
			}
		} else if (mStep == 2) {
			if (mFade.IsPlaying() != false) 
				return;
			mRoot.Destroy();
			// Moving to step 3 stops the scene change from being requested again on later ticks.
			PN_Scene_92_Controller.ChangeScene(PN_Scene_92_Controller.SCENE.SelectView);
			mStep++;
		}	else if ( mStep == 3 ){
			Debug.Log("fade end loop");
		}
	}
	
	/// <summary>
	/// Same rule as the monster viewer: Prev subtracts the step and clamps at 0, and Add has no
	/// limit.
	/// </summary>
	private void OnClicArrowButton( ZUIPointer p ) {
		Debug.Log( "btn click :::" + p.state );
		if ( p.state == 0) { 
			if ( p.name.Equals("AddButton") ) {
				mImageId += mAddImageId;
			}
			if ( p.name.Equals("PrevButton") ) {
				mImageId -= mAddImageId;
				if ( mImageId < 0 ) {
					mImageId = 0;	
				}
			}
			mImageNumber.number = mImageId ;
		}
	}
	
	private void ReSetNumButtonColor(){
		foreach( ZUIButton tButton1 in maNumButton ){
			if ( tButton1 ) {
				tButton1.SetColor( 1.0f , 1.0f, 1.0f, 1.0f);
			}
		}
	}
	private void OnClickNumButton( ZUIPointer p ){
		if ( p.state == 0){
			if ( p.name.Equals("num1000btn") ){
				mAddImageId = 1000;
			}
			if ( p.name.Equals("num100btn") ){
				mAddImageId = 100;
			}
			if ( p.name.Equals("num10btn") ){
				mAddImageId = 10;
			}
			if ( p.name.Equals("num1btn") ){
				mAddImageId = 1;
			}
			if ( p.name.Equals("levelUpbtn") ){
				// Clamped at 10. Pressing + at level 10 leaves it at 10 and rewrites the label.
				fortresslevel ++;
				if ( fortresslevel > 10 ){
					fortresslevel = 10;
				}
				mLebelLabel.text = fortresslevel.ToString();
			}
			if ( p.name.Equals("levelDnbtn") ){
				// Clamped at 1. Pressing - at level 1 leaves it at 1.
				fortresslevel --;
				if ( fortresslevel < 1 ){
					fortresslevel = 1;
				}
				mLebelLabel.text = fortresslevel.ToString();
			}
			// The level buttons share this highlight group, so the red button marks the last
			// button pressed among all six.
			ZUIButton tCheckButton = p.gameObject.GetComponent<ZUIButton>();
			if ( tCheckButton ) {
				ReSetNumButtonColor();
				tCheckButton.SetColor(1.0f,0.2f,0.2f, 1.0f);
			}
		}
	}
	
	
	private void ReSetPlayButtonColor(){
		foreach ( ZUIButton tButton in maPlayButton ){
			if ( tButton ){
				tButton.SetColor( 1.0f , 1.0f , 1.0f , 1.0f );
			}
		}
	}

	private void OnClickPlayButton( ZUIPointer p ) {
		if ( p.state == 0) { 
			// The button name is used directly as the motion name, for example "Attack".
			string	tMotionName = p.name;

		
			ZUIButton tCheckButton = p.gameObject.GetComponent<ZUIButton>();
			if ( tCheckButton ) {
				ReSetPlayButtonColor();
				tCheckButton.SetColor(1.0f,0.2f,0.2f, 1.0f);
			}
			SsAnimation tSsAnimation = null;

			tSsAnimation = PN_FortressSprite.LoadAnimation(mImageId, fortresslevel, tMotionName);

			// On success, the old fortress view is destroyed immediately before a new one is
			// created at y = 200, so only one view exists at a time.
			if ( tSsAnimation ) {
				mLavel.visible = false;
				if ( mFortressView != null ) {
					mFortressView.DestroyImmediate();
					mFortressView = null;
				}
				mFortressView = PN_FortressSprite.CreateSpriteView(mRoot, imagedp, tSsAnimation, 0 , false , false);
				mFortressView.AlignmentCenter();
				mFortressView.AnchorCenter();
				mFortressView.SetLocationY( 200.0f );
			} else {
				mLavel.visible = true;
				// Unlike the monster viewer, the message names only the id, not the motion or
				// level.
				mLavel.SetText( "番号 " + mImageId.ToString() + " はみつかりませんでした");
			}
		}
	}
	
	private void OnClickBackButton(ZUIPointer p) {
		// Accepted only in step 1, after the fade-in has ended. The step then moves to 2, so
		// further presses are ignored.
		if (p.state == 0  && mStep == 1) {
			mFade = PN_FadeFill.CreateInstance(mRoot, PN_FadeFill.Type.Out, 1.0f);
			mStep ++;
		}
	}
}
