/*
 * Builds a debug viewer that plays monster sprite animations chosen by a numeric id and a motion
 * button. OnAwake puts every view under one root and starts a fade-in, and OnFixedUpdate waits for
 * that fade before moving its step counter on. The arrow and number buttons share mImageId and
 * mAddImageId: the number buttons set the step size, and the arrows add or subtract it.
 * OnClickPlayButton reads the id to load an animation and replaces the current monster view with a
 * new one. The skill and colour buttons act on that existing monster view, so a motion has to be
 * loaded first.
 */
using System;
using UnityEngine;


public class PN_Scene_9201_MonsterView : PN_SceneController {


	private PN_FadeFill mFade;
	/// <summary>
	/// Fade state: 0 waits for the fade-in, 1 waits for mNextScene to be set, and 2 waits for the
	/// fade-out before leaving.
	/// </summary>
	private int			mStep;
	private PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;
	
	private ZUINumber mImageNumber;
	private ZUILabel  mLavel;
	/// <summary>
	/// Starts at 1001. The Prev arrow clamps it at 0, and nothing limits how high it can go.
	/// </summary>
	public  int		  mImageId = 1001;
	/// <summary>
	/// The amount each arrow click adds or subtracts, set to 1000, 100, 10 or 1 by the number
	/// buttons.
	/// </summary>
	public  int		  mAddImageId = 1;
	private ZUIView   mMonsterView;
	/// <summary>
	/// Created as a child of mMonsterView, and replaced on each skill button press.
	/// </summary>
	private ZUIView   mSkillView;


	/// <summary>
	/// These names are also the view names that OnClickPlayButton compares against p.name. Entry i
	/// here pairs with entry i of aDispBtnLabel.
	/// </summary>
	string[] aDispBtnName = {
		 "idlebtn"
		,"walkbtn"
		,"attackbtn"
		,"damagebtn"
		,"skillbtn"
		,"stancebtn"
		,"skill1"
		,"skill2"
		,"filipcolor"
	};
	
	string[] aDispBtnLabel = {
		 "IDLE"
		,"WALK"
		,"ATTACK"
		,"DAMAGE"
		,"SKILL"
		,"STANCE"
		,"Skill"
		,"Skill2"
		,"CFilip"
	};

	/// <summary>
	/// The sizes match the button counts: 9 play buttons from aDispBtnName, and 4 number buttons.
	/// </summary>
	private ZUIButton[]   maPlayButton = new ZUIButton[9];
	private ZUIButton[]   maNumButton  = new ZUIButton[4];


	public  float imagedp = 100.0f;

	
	protected override void OnAwake() {
		mPlayScreen = PN_SceneManager.GetPlayScreen();
		ZUIView tRoot = mPlayScreen.AddView<ZUIView>("Root");
		tRoot.AlignmentCenter();
		tRoot.AnchorCenter();
		tRoot.SetSize(mPlayScreen.GetSize());
		// Turns off input on the root so that clicks reach only the buttons added below.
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
		
		ZUIView tView = tRoot;
		// Each button after the first is added as a child of the previous one, aligned
		// right-centre to its parent's left-centre. This forms a row that follows the first
		// button, which is pinned top-left.
		for (var i= 0 ; i < aDispBtnName.Length ; i ++ ) {
			tAddButton = tView.AddView<ZUIButton>(aDispBtnName[i]);
			tAddButton.SetOnClickDelegate(OnClickPlayButton);
			tAddButton.SetSize(120,40);
			tAddButton.AddLabel( aDispBtnLabel[i]);
			if ( i == 0 ) {
				// 120 * 0.5 = 60, which is half the button width, so the first button's left edge
				// lines up with the screen edge.
				tAddButton.SetLocation( 120.0f * 0.5f , 45);
				tAddButton.AlignmentLeftTop();
				tAddButton.AnchorLeftTop();
			} else {
				tAddButton.AlignmentRightCenter();
				tAddButton.AnchorLeftCenter();
			}
			tView = tAddButton;
			maPlayButton [i] = tAddButton ;
		}
		
		string[] aNumButtonName = {
			   "num1000btn"
			  ,"num100btn"
			  ,"num10btn"
			  ,"num1btn"
		};
		string[] aNumButtonLabel = {
			   "1000"
			  ,"100"
			  ,"10"
			  ,"1"
		};
		for ( var i= 0 ; i < 4 ; i ++ ){
			
			tAddButton = tRoot.AddView<ZUIButton>(aNumButtonName[i]);
			tAddButton.SetOnClickDelegate(OnClickNumButton);
			tAddButton.SetSize(60,20);
			// Stacks the buttons at y = 5, 25, 45 and 65, each 20 high, so they touch.
			tAddButton.SetLocationY( i * 20.0f + 5.0f );
			tAddButton.AddLabel( aNumButtonLabel[i]);

			maNumButton[i] = tAddButton;
		}

		ZUIButton bButton   = tRoot.AddView<ZUIButton>("backSceneBtn");
		bButton.AlignmentLeftTop();
		bButton.AnchorLeftTop();
		bButton.SetLocationX(120.0f * 0.5f + 5.0f);
		bButton.SetSize(120, 40);
		bButton.AddLabel("戻る");
		bButton.SetOnClickDelegate(OnClickBackButton);
		// The SS button is chained onto the back button in the same way as the play row, and it
		// reuses the same view name. Its handler is a separate delegate, so the clash does not
		// matter.
		bButton = bButton.AddView<ZUIButton>("backSceneBtn");
		bButton.AlignmentRightCenter();
		bButton.AnchorLeftCenter();
		bButton.SetSize(120, 40);
		bButton.AddLabel("SS");
		bButton.SetOnClickDelegate(OnClickSSButton);

		mRoot = tRoot;

		// OnFixedUpdate step 0 polls this 1.0 second fade-in and destroys it once it stops
		// playing.
		mFade = PN_FadeFill.CreateInstance(mRoot, PN_FadeFill.Type.In, 1.0f);
		mStep  = 0;
}
	
	private void OnClickSSButton( ZUIPointer p) {
		// Acts on pointer state 1, unlike the other handlers, which act on state 0. Each capture
		// overwrites the same file under Application.dataPath.
		if (p.state == 1) {
			Application.CaptureScreenshot( Application.dataPath+"/screenshot.png");
		}
	}

	protected override void OnStart() {
	}
	
	protected override void OnUpdate() {
	}
	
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
			// Destroys the controller's current scene object, which holds this component, before
			// asking the scene manager for the next scene.
			PN_Scene_92_Controller.RemoveScene();
			
			PN_SceneManager.ChangeScene(mNextScene);
		}
	}
	/// <summary>
	/// Both arrows share this handler and are told apart by view name. Example: id 5 with step 10
	/// on Prev gives -5, which is clamped to 0.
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
			// The implicit Unity bool check skips null or destroyed entries.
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
			// Resets every number button to white and then tints the pressed one red, so only the
			// current step size is marked.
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
			// Any name not matched below, including idlebtn and stancebtn, keeps the Idle motion.
			string	tMotionName = "Idle";
			if ( p.name.Equals("walkbtn") ) { tMotionName = "Walk"; }
			if ( p.name.Equals("attackbtn") ) { tMotionName = "Attack"; }
			if ( p.name.Equals("damagebtn") ) { tMotionName = "Damage"; }
			if ( p.name.Equals("skillbtn") ) { tMotionName = "Skill"; }

			SsAnimation tSkillSsAnimation = null;
			if ( p.name.Equals("skill1") ) {
				tMotionName = "Skill"; 
				// Skill effects are looked up at mImageId + 1000. For example, id 5001 gives 6001,
				// which loads from "Sprites/BossEffect/@6001".
				tSkillSsAnimation = LoadSkillAnimation(mImageId+1000,tMotionName);
			}
			if ( p.name.Equals("skill2") ) {
				tMotionName = "Skill2"; 				
				tSkillSsAnimation = LoadSkillAnimation(mImageId+1000,tMotionName);
			}
			// The skill branch returns early without changing the button highlight. It needs a
			// monster view to attach to, and it destroys any earlier skill view first.
			if ( tSkillSsAnimation != null ){
				if ( mMonsterView == null ) {
					return;
				}
				if ( mSkillView != null ) {
					mSkillView.Destroy();
					mSkillView = null;
				}
				mSkillView = mMonsterView.AddView<ZUIView>("skill view");
				SsSprite mSs = mSkillView.gameObject.AddComponent<SsSprite>();
				mSs.Animation = tSkillSsAnimation ;
				return;
			}
			// Flips the FilipColor float between 0 and 1 on every material that uses the
			// Ss/MulColorMixAlpha shader and has that property, then returns without loading
			// anything.
			if ( p.name.Equals("filipcolor") ) {
				if ( mMonsterView == null ) {
					return;
				}
				Renderer tRend = mMonsterView.gameObject.renderer;
				foreach (Material tMaterial in tRend.materials ) {
					if (tMaterial.shader.name.Equals("Ss/MulColorMixAlpha")){
						if ( tMaterial.HasProperty("FilipColor")) {
							if ( tMaterial.GetFloat("FilipColor") == 0.0f ) {
								tMaterial.SetFloat("FilipColor", 1.0f);
							}else {
								tMaterial.SetFloat("FilipColor", 0.0f);
							}
						}
					}
				}
				return;
			}
			// Only plain motion buttons reach this point, so the red highlight marks the last
			// motion loaded.
			ZUIButton tCheckButton = p.gameObject.GetComponent<ZUIButton>();
			if ( tCheckButton ) {
				ReSetPlayButtonColor();
				tCheckButton.SetColor(1.0f,0.2f,0.2f, 1.0f);
			}
			SsAnimation tSsAnimation = null;
			if ( tSsAnimation == null ) {
				// Ids strictly between 5000 and 9000 (5001 to 8999) load from the Boss sprite
				// folder. Example: id 5012 with Walk gives "Sprites/Boss/@5012" and
				// "Animations/Walk". All other ids go through PN_MonsterSprite.LoadAnimation.
				if ( ( 5000 < mImageId )&&(mImageId < 9000) ) {
					string tLoadCharacter="Sprites/Boss/";
					string tTempLoadCharacte = "@" + string.Format ("{0:D4}",mImageId);
					string tLoadtype = "Animations/" + tMotionName ;
					Debug.Log("load boll ::"+tLoadCharacter+tTempLoadCharacte+" "+tLoadtype );
				    tSsAnimation = (SsAnimation)PN_Resources.Load(tLoadCharacter+tTempLoadCharacte, tLoadtype, typeof(SsAnimation));
				}else {
					tSsAnimation = PN_MonsterSprite.LoadAnimation(mImageId, tMotionName);
				}
			}
			// On success, the not-found label is hidden and the old view is destroyed immediately,
			// so only one monster view exists at a time.
			if ( tSsAnimation ) {
				mLavel.visible = false;
				if ( mMonsterView != null ) {
					mMonsterView.DestroyImmediate();
					mMonsterView = null;
				}
				mMonsterView = PN_MonsterSprite.CreateSpriteView(mRoot, imagedp, tSsAnimation, 0 , false , false);
				mMonsterView.AlignmentCenter();
				mMonsterView.AnchorCenter();
				mMonsterView.SetLocationY( 210.0f );
				mMonsterView.name = "monster sprite view";
			} else {
				// On failure, the current monster view is left in place and the label names the id
				// and motion that could not be found.
				mLavel.visible = true;
				mLavel.SetText( "番号 " + mImageId.ToString() + ";" + tMotionName + " はみつかりませんでした");
			}
		}
	}
	
	/// <summary>
	/// Builds the BossEffect path the same way as the boss branch: the number is padded to four
	/// digits and the motion is placed under Skill/Animations.
	/// </summary>
	private SsAnimation LoadSkillAnimation(int number , string tloadtype ){
		string tLoadCharacter="Sprites/BossEffect/";
		string tTempLoadCharacte = "@" + string.Format ("{0:D4}",number);
		string tLoadtype = "Skill/Animations/" + tloadtype ;
		Debug.Log("load boll ::"+tLoadCharacter+tTempLoadCharacte+" "+tLoadtype );
							
		SsAnimation tSsAnimation = (SsAnimation)PN_Resources.Load(tLoadCharacter+tTempLoadCharacte, tLoadtype, typeof(SsAnimation));
		
		return tSsAnimation;	
	}
	

	private void OnClickBackButton(ZUIPointer p) {
		// Destroys the root at once and switches to the select view through the controller,
		// without a fade-out.
		if (p.state == 0) {
			UnityEngine.Object.DestroyImmediate(( mRoot.gameObject ));
			PN_Scene_92_Controller.ChangeScene(PN_Scene_92_Controller.SCENE.SelectView);
		}
	}
}
