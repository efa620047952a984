/*
 * Stages the reveal of an obtained monster in its own screen layer. Create builds a background,
 * the monster icon and detail pane from PN_UI_MonsterDetailsPane, and a white fade image, with the
 * content transparent. WindowIn fades to white and starts Loop on mRoot. Loop reveals the content
 * under the white, fades the white out, plays voices and the optional new-monster text, slides the
 * icon left, runs a cut-out mask and then sets isFinish. Callers poll Update and IsWhiteOutEnd,
 * then call Destroy.
 */
using UnityEngine;
using System.Collections;

//========================================
//
//	新規モンスター表示用のウインドウ
//========================================
public class PN_UI_NewMonsterWindow {
	private ZUIScreen mRootScreen;
	private ZUIView mRoot;
	ZUIImage mBackImage;
	ZUIImage mWhiteFadeImage;
	ZUIImage mMonsterIcon;
	ZUIImage mNewTextImage;

	ZUIAtlas mAtlas;

	PN_UI_MonsterDetailsPane mDetailPane;

	public bool isFinish;//終了検知

	bool isWhiteOut;//白表示始まって

	//New.ssaの表示に使用
	bool isNewMonster;
	ZUIView mSSAView;
	SsSprite mSsSprite;
	SsAnimation mNewMonsterSsa;

	int monsterId;
	public enum __BG_TYPE{
		__ROOM = 0,
		__OUTSIDE,
	}

	public PN_UI_NewMonsterWindow(){
	}

	//テキストはデフォルトでNEW!を使用する
	public void Create (ZUIView tParent, float tDepth, int tMonsterMasterId, int tLevel, ZUIAtlas tAtlas, int tBgType) {
		Create(tParent,tDepth,tMonsterMasterId,tLevel,tAtlas,tBgType,true);
	}

	//NewMonsterFlagをfalseで作成すると　NEW!のテキストは行われない。
	public void Create (ZUIView tParent, float tDepth, int tMonsterMasterId,int tLevel, ZUIAtlas tAtlas,int tBgType , bool tNew) {
		// A null tAtlas falls back to the result atlas, and tBgType 0 picks the room background
		// while any other value picks the outside one. tNew decides whether the new-monster text
		// and the new icon motion play.
		isNewMonster = tNew;

		mAtlas = tAtlas;
		if (mAtlas == null) {
			mAtlas = PN_Resources.Load ("Textures/_Scene_30_Game/", "result_atlas", typeof(ZUIAtlas)) as ZUIAtlas;
		}

		mRootScreen = tParent.AddView<ZUIScreen> ("new mosnster root screen");
		mRootScreen.AlignmentCenter ();
		mRootScreen.AnchorCenter ();
		mRootScreen.SetSize (tParent.GetSize ());
		mRootScreen.SetDepth (tDepth);
		mRootScreen.SetCameraDepth(50f);

		//ルートビュー
		mRoot = mRootScreen.AddView<ZUIView> ("PN_UI_NewMonsterWindow");
		mRoot.AlignmentCenter ();
		mRoot.AnchorCenter ();
		mRoot.SetSize (tParent.GetSize ());
		mRoot.SetDepth (tDepth);



		//背景画像
		mBackImage = mRoot.AddView<ZUIImage> ("backimage");
		if (tBgType == (int)__BG_TYPE.__ROOM){ //ガチャ結果画面背景
			mBackImage.SetTexture (PN_Resources.Load ("Textures/_Scene_Common", "gacya_bg", typeof(Texture2D)) as Texture2D);

		}
		else{//外の背景
			mBackImage.SetTexture (PN_Resources.Load ("TextureNew/06.monster/UI/", "bg_monster_get", typeof(Texture2D)) as Texture2D);
		}
		mBackImage.AlignmentCenter ();
		mBackImage.AnchorCenter ();
		mBackImage.SetSize (1136f, 640f);
		// Background, pane and icon start fully transparent; Loop shows them only once the screen
		// is fully white, so the switch happens under the white cover.
		mBackImage.SetAlpha (0);


		//モンスター詳細情報ペイン
		mDetailPane = new PN_UI_MonsterDetailsPane ();
		mDetailPane.CreateGashaDetail (mRoot, tMonsterMasterId, tLevel, tLevel, true);

		mDetailPane.detailpane.root.SetAlpha (0); // 詳細ペインは半透明の白で　表示する予定だったがやめた。
		mDetailPane.stateiconRoot.SetAlpha (0); //詳細ペイン内の　属性画像、稀少度、も　表示しない

		//モンスターアイコン
		mMonsterIcon = mDetailPane.stateIcon;
		mMonsterIcon.AlignmentCenter ();
		mMonsterIcon.AnchorCenter ();
		mMonsterIcon.SetAlpha (0);
		// The icon belongs to the detail pane and is centred here; MoveMonsterIcon later shifts it
		// 212 units left.
		mMonsterIcon.SetLocationX (0f); // モンスターアイコンを中央に。

		// 白フェード用
		mWhiteFadeImage = mRoot.AddView<ZUIImage> ("white fade");
		mWhiteFadeImage.AlignmentCenter ();
		mWhiteFadeImage.AnchorCenter ();
		mWhiteFadeImage.SetSize (tParent.GetSize ());
		mWhiteFadeImage.SetColor (0xffffffff);
		mWhiteFadeImage.SetDepth (tDepth - 30f);


		isFinish = false;
		isWhiteOut = false;

		//Create Ssa Seting
		mNewMonsterSsa=PN_Resources.Load("Animation/Direction/Text", "text_txt_shin_monster_kakutoku_ssa",typeof(SsAnimation)) as SsAnimation;
		// Kept so that Loop can look up the monster's rarity.
		monsterId = tMonsterMasterId;

	}
	//白かけ始めた
	public void WindowIn (float tDelay) {

		// Loop starts in the same call, and its first wait depends on this fade's transition being
		// active.
		WindowMotionAlpha (mWhiteFadeImage, 0f, 1f, tDelay);
		mRoot.StartCoroutine (Loop ());
	}

	void WindowMotionAlpha (ZUIView tDest, float tA0, float tA1, float tDelay) {
		ZUIMotion motion;
		motion = ScriptableObject.CreateInstance<ZUIMotion> ();
		motion.alpha.enabled = true;
		motion.alpha.delay = tDelay;
		motion.alpha.duration = 0.3f;
		motion.alpha.start = tA0;
		motion.alpha.end = tA1;
		motion.alpha.place = ZUIPlace.AbsoluteAndReplace;
		tDest.transition.Play (motion);
	}
	// モンスターのアイコンを左に移動するよ
	void MoveMonsterIcon (ZUIImage tDest) {
		// Plays a 0.2-second move that goes from the current place to 212 units left, relative to
		// where the icon stands.
		ZUIMotion motion;
		motion = ScriptableObject.CreateInstance<ZUIMotion> ();
		motion.location.enabled = true;
		motion.location.start = Vector2.zero;
		motion.location.end = new Vector2 (-212f, 0f);
		motion.location.duration = 0.2f;
		motion.location.place = ZUIPlace.RelativeAndReplace;
		tDest.transition.Play (motion);
	}

	//New.ssaの再生
	void CreateNewTextSsaAndPlay (ZUIView tParent){
		//Create viewとSsSprite
		if (mSSAView != null) {
			mSsSprite.animation.Stop();
			mSSAView.Destroy();
			mSSAView = null;
		}
		mSSAView = tParent.AddView<ZUIView> ("new ssa view");
		mSSAView.AlignmentCenter ();
		mSSAView.AnchorCenter ();
		mSSAView.SetLocation (0,120f);
		mSsSprite = mSSAView.AddComponent<SsSprite>();
		mSsSprite.Animation = mNewMonsterSsa;
		// A single play lets IsPlaying turn false, and Loop waits for that before it continues.
		mSsSprite.PlayCount = 1;  //Aniamtionの繰り返し初数
		mSsSprite.Play();
	}

	/// <summary>
	/// Example for a monster that isn't new and has rarity below 5, after the fade-in: the white
	/// fades out over 0.3 s after a 0.3 s delay, then a 0.2 s pause, voice, pane reveal, 0.2 s icon
	/// slide, 1.0 s pause, mask animation and a 2.5 s pause, then isFinish.
	/// </summary>
	private IEnumerator Loop () {
		//wait finished fadein Animation
		while (mWhiteFadeImage.transition.isPlaying) {
			yield return null;
		}
		yield return null;
		mBackImage.SetAlpha (1f);

		mMonsterIcon.SetAlpha (1f);
		WindowMotionAlpha (mWhiteFadeImage, 1f, 0f, 0.3f);

		//wait finished fadeout Animation
		while (mWhiteFadeImage.transition.isPlaying) {
			yield return null;
		}
		// From here on, IsWhiteOutEnd reports true.
		isWhiteOut = true;
		
		yield return new WaitForSeconds(0.2f);

		//Voice play
		PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Monster_get);
		if (isNewMonster){
			CreateNewTextSsaAndPlay(mMonsterIcon);
			//wait finish new ssa
			while (mSsSprite.IsPlaying()){
				yield return null;
			}
			yield return new WaitForSeconds(0.8f);

			//終わってからssaView 破棄
			if (mSSAView != null){
				mSSAView.Destroy();
			}
		}
		// A temporary monster record built from the id supplies the rarity; a value of 5 or more
		// adds the rare voice.
		if (new PN_P_MonsterData{masterId = monsterId}.rarity >= 5) PN_SoundADX.PlayCV((int)PN_SoundADX.CV.RareGet);


		mDetailPane.root.SetAlpha (1f);
		mDetailPane.stateiconRoot.SetAlpha (1f);

		if (isNewMonster){
			mDetailPane.NewIconMotion (true, 0.3f);
		}

		mDetailPane.WindowInDetailAndElementIcon ();
		//モンスター画像　左にずれる
		MoveMonsterIcon (mMonsterIcon);
		while (mMonsterIcon.transition.isPlaying) {
			yield return null;
		}

		yield return new WaitForSeconds (1.0f);
		Texture2D tMaskTex = PN_Resources.Load ("Textures/_Scene_Common", "symbol", typeof(Texture2D)) as Texture2D;
		// The mask component is attached to the root screen and fully animated before the final
		// 2.5 s hold.
		PN_UI_CutOutMask tCutOutMask = mRootScreen.AddComponent<PN_UI_CutOutMask>();
		tCutOutMask.Create (mRootScreen, tMaskTex, -50f);
		tCutOutMask.Start ();
		while (tCutOutMask.IsAnimation ()) {
			yield return null;
		}
		yield return new WaitForSeconds (2.5f);
		isFinish = true;
	}


	/// <summary>
	///　白フェードアウト終了したら取る
	/// </summary>
	public bool IsWhiteOutEnd(){

		return isWhiteOut;
	}

	/// <summary>
	/// Drives nothing; it only reports whether Loop has reached its end.
	/// </summary>
	public bool Update () {
		return isFinish;
	}

	public void Destroy () {
		// mRoot is cleared together with the screen, so a second call finds mRootScreen null and
		// does nothing.
		if (mRootScreen != null) {
			mRootScreen.Destroy ();
			mRoot = null;
			mRootScreen = null;
		}
	}


	public ZUIView GetRootView () {
		return mRoot;
	}

	/// <summary>
	///　画面を白にする
	/// </summary>
	public void WhiteIn (float tDelay) {
		// Unlike WindowIn, this only fades to white and doesn't start Loop.
		WindowMotionAlpha (mWhiteFadeImage, 0f, 1f, tDelay);
	}
	
	/// <summary>
	///　画面を透明にする
	/// </summary>
	public void WhiteOut (float tDelay = 0.0f) {
	
		WindowMotionAlpha (mWhiteFadeImage, 1f, 0f, tDelay);
	}


	//白画面遷移アニメーション再生中かどうか
	public bool IsWhiteAnimation(){
		
		return mWhiteFadeImage.transition.isPlaying;
	}
}
