/*
 * A scratch scene for trying out UI, sound and sprite calls. OnAwake builds a 960x640 root with a
 * click handler and one scaled PN_Button, and it sets ZUIInputManager.abort to true. Experiemnt
 * places two monster Idle animations side by side, each with a label showing how long its setup
 * took. It also adds a BGM toggle button, starts BGM 4, logs device information and adds a button
 * with a localized label. The remaining handlers mute or unmute BGM, play a voice clip, switch
 * tracks with a fade, or set abort on a pressed PN_Button.
 */
using UnityEngine;

public class PN_Scene_9400_Experiment : PN_SceneController {


	private PN_UI_WebViewOfFullScreen mWebView;
	private ZUIProgressBar mProgressBar;
	private ZUIImage mArrowView;
	private PN_Button mButton;
	private ZUIImage mImage;
	private PN_FileRequest mRequest;

	/// <summary>
	/// The current BGM track. OnClick switches it between 4 and 5.
	/// </summary>
	private int mBGMNumber = 4;

	protected override void OnAwake() {
		mPlayScreen = PN_SceneManager.GetPlayScreen();
		ZUIView tRoot; 
		tRoot = mPlayScreen.AddView<ZUIView>("Root");
		mRoot = tRoot;
		tRoot.AlignmentCenter();
		tRoot.AnchorCenter();
		tRoot.SetSize(960, 640);
		tRoot.SetOnClickDelegate(OnClickRoot);
		ZUIInputManager.abort = true;
		
		mButton = tRoot.AddView<PN_Button>("Button L1");
		mButton.AlignmentCenter();
		mButton.AnchorCenter();
		mButton.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_BackButton", typeof(Texture2D)) as Texture2D);
		mButton.SetOnClickDelegate(OnClickPnButton);
		mButton.SetLocation(-102,0);
		// The button is drawn at scale 2 with a collider scale of 1.0. The padding widens the
		// clickable area by 80 and 40 in its last two arguments.
		mButton.SetScale(2);
		mButton.depthBias = -0.1f;
		mButton.SetColliderScale(1.0f);
		mButton.SetColliderPadding(0,0, 80, 40);
	}
	
	private void OnWebViewAction(string tAction) {
		// Only the "close" action is handled. It destroys the web view if one exists and clears
		// the field.
		if(tAction == "close") {
			Debug.Log("WebView 閉じられた");
			if(mWebView != null) {
				mWebView.Destroy();
				mWebView = null;
			}
		}
	}
	
	private void OnClickPnButton(ZUIPointer p) {
		
	}

	private void OnClickRoot(ZUIPointer p) {
		if (p.state == 2 && mButton != null) {
		}
	}
	
	public void OnClickAudio(ZUIPointer p) {
		// Branches on the pressed view's identity: Suspend mutes the bgm category, Resume unmutes
		// it, and SE plays the Continue voice clip.
		if(p.identity == "Suspend") {
			Debug.Log("BGM をミュートオン");
			PN_SoundADX.Mute(true, "bgm");
		} else  if(p.identity == "Resume"){
			Debug.Log("BGM をミュートオフ");
			PN_SoundADX.Mute(false, "bgm");
		} else  if(p.identity == "SE"){
			PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Continue);
		}
	}
	
	
	protected override void OnStart() {
	}
	
	protected override void OnUpdate() {
	}
	
	protected override void OnLateUpdate() {
	}
	
	protected override void OnFixedUpdate() {
	}
	
	
	
	private void Experiemnt(int tType) {
		float tTime;
		// Real time is read before each sprite is set up, so each label shows the seconds that
		// sprite's load and play took.
		tTime = Time.realtimeSinceStartup;
		ZUIView tRoot;
		tRoot = mRoot.AddView<ZUIView>();
		tRoot.AlignmentCenter();
		tRoot.AnchorCenterBottom();
		tRoot.SetLocation(-160, 0);
		SsSprite	tSprite;
		tSprite = tRoot.gameObject.AddComponent <SsSprite>();
		SsAnimation tSpriteAnimation;
		tSpriteAnimation = (SsAnimation)PN_Resources.Load("Sprites/@Monster", "@0002/Animations/Idle", typeof(SsAnimation));							
		// The animation is cleared and then assigned, and with a play count of 0 it is started by
		// hand rather than at start.
		tSprite.Animation = null;
		tSprite.Animation = tSpriteAnimation;
		tSprite.PlayAtStart = false;
		tSprite.PlayCount = 0;
		tSprite.Play();
		
		{
			ZUILabel tDebugText = tRoot.AddView<ZUILabel>();
			tDebugText.AlignmentCenterBottom();
			tDebugText.AnchorCenterTop();
			// The label is added under the sprite's own view, so it moves with that sprite.
			tDebugText.SetText("[" + (Time.realtimeSinceStartup - tTime) + "]");
		}
		
		
		
		tTime = Time.realtimeSinceStartup;
		ZUIView tRoot2;
		tRoot2 = mRoot.AddView<ZUIView>();
		tRoot2.AlignmentCenter();
		tRoot2.AnchorCenterBottom();
		tRoot2.SetLocation(160, 0);
		SsSprite	tSprite2;
		tSprite2 = tRoot2.gameObject.AddComponent <SsSprite>();
		SsAnimation tSpriteAnimation2;
		tSpriteAnimation2 = (SsAnimation)PN_Resources.Load("Sprites/@Monster", "@0005/Animations/Idle", typeof(SsAnimation));							
		tSprite2.Animation = null;
		tSprite2.Animation = tSpriteAnimation2;
		tSprite2.PlayAtStart = false;
		tSprite2.PlayCount = 0;
		tSprite2.Play();
		
		{
			ZUILabel tDebugText2 = tRoot2.AddView<ZUILabel>();
			tDebugText2.AlignmentCenterBottom();
			tDebugText2.AnchorCenterTop();
			tDebugText2.SetText("[" + (Time.realtimeSinceStartup - tTime) + "]");
		}
		
		
		
		{
			ZUIButton tButton = mRoot.AddView<ZUIButton>();
			tButton.AlignmentCenterBottom();
			tButton.AnchorCenterBottom();
			tButton.SetSize(320, 60);
			tButton.AddLabel("BGM");
			tButton.SetOnClickDelegate(OnClick);
		}
		// Starts BGM 4 at once. Later switches go through OnClick, which fades over 3 seconds.
		PN_SoundADX.PlayBGM (mBGMNumber);
		
		
		Debug.Log("deviceModel:" + SystemInfo.deviceModel);
		Debug.Log("deviceName :" + SystemInfo.deviceName);
		Debug.Log("deviceType :" + SystemInfo.deviceType);
		Debug.Log("deviceUniqueIdentifier:" + SystemInfo.deviceUniqueIdentifier);
		
		{
			PN_Button tCustomButton = mRoot.AddView<PN_Button>("CustomButton");
			tCustomButton.SetTexture(PN_Resources.Load ("Textures/_Scene_Common/UI_BackButton", typeof(Texture2D)) as Texture2D);
			tCustomButton.SetOnClickDelegate(OnClickUser);
			// The label combines the localized text for key S001_0001_Yes with the current locale
			// code in brackets.
			tCustomButton.AddLabel(PN_Locale._w("S001_0001_Yes") + "(" + PN_Locale.code + ")");
		}
	}
	
	
	
	private void OnClick(ZUIPointer p) {
		// Acts on pointer state 1. Each press swaps between tracks 4 and 5 and fades to the new
		// one over 3.0 seconds.
		if (p.state == 1) {
			if ( mBGMNumber == 4 ){
				mBGMNumber = 5;
			}else {
				mBGMNumber = 4;
			}
			PN_SoundADX.PlayBGMFade (mBGMNumber, 3.0f);
		}
	}
	
	private void OnClickUser(ZUIPointer p) {
		Debug.Log("PN_UI_ButtonBase が押されたよ");
		
		// Only PN_Button views are changed: abort is set to true on the view that was pressed.
		if (p.view is PN_Button) {
			Debug.Log("一回押されたら無効化するよ:" + p.view.name);
			p.view.abort = true;
		}
	}
}
