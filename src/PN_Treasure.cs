/*
 * Shows one treasure icon dropping in during a battle and then sitting in a row of collected
 * treasures. Create builds the views through CreateNoAnimation, adds a glowing light sprite and
 * starts a one-second sway. When the sway ends, OnWaitFinishDelegate swaps the light for a
 * particle effect and calls PlayStartAnimation. That method plays an alpha motion on a throwaway
 * child view whose curve delegate moves rootView along an eased path with a random sideways bulge;
 * when that motion ends the particle is removed. PlayLeftAnimation and SetForcePosition place an
 * icon straight into its row slot, and Action reports whether the figure's own transition is still
 * playing.
 */
using UnityEngine;

/// <summary>
/// お宝オブジェクトクラス
/// 
/// </summary>
public class PN_Treasure
{
	private PN_Battle mOwner;

	public int kind;

	public ZUIView   rootView;
	public ZUIImage  figureView;
	private ZUIParticle mParticle;
	private ZUIView mSssp;

	// 並び順
	public float position;				// ターゲットの位置を原点からの距離で保持
	/// <summary>
	/// Row slot 0; each further slot sits mIconW further to the left, see SetForcePosition.
	/// </summary>
	private Vector2 mOriginPosition = new Vector2(220.0f,0);	//並んでる場所
	/// <summary>
	/// Width of one slot, used both as the square size of rootView and as the spacing between row
	/// slots.
	/// </summary>
	private float mIconW = 55.0f;						//アイコンの横幅

	public float line;					// 何列目
	public float height;			// ターゲットの位置をタッチエリアの左辺からの距離を保持
	/// <summary>
	/// Horizontal end offset of the drop; StartCurveDelegate blends X toward it.
	/// </summary>
	private Vector2 mDistPosOffset = Vector2.zero; // 中央からのOffset

	/// <summary>
	/// Kept by Create so OnWaitFinishDelegate can pass the same start point to PlayStartAnimation
	/// once the sway ends.
	/// </summary>
	private Vector2 startpos;

	SsAnimation mLight2;

	//アニメーション
	Vector2 MoveStart;
	Vector2 MovePoint1;
	Vector2 MovePoint2;
	Vector2 MoveEnd;
	/// <summary>
	/// Signed sideways bulge of the drop path, picked per drop in PlayStartAnimation in the range
	/// -80 to 80.
	/// </summary>
	float mBaseOffset = 0;

	/// <summary>
	/// ベジェ曲線で軌跡を記録
	/// </summary>
	/// <param name='x1'>
	/// X1.
	/// </param>
	/// <param name='x2'>
	/// X2.
	/// </param>
	/// <param name='x3'>
	/// X3.
	/// </param>
	/// <param name='x4'>
	/// X4.
	/// </param>
	/// <param name='t'>
	/// T.
	/// </param>
	public static float BezierCurveX(float x1, float x2, float x3, float x4, float t)	{
	    // Cubic Bezier in Bernstein form: t = 0 gives x1 and t = 1 gives x4. At t = 0.5 the
	    // weights are 0.125, 0.375, 0.375 and 0.125, so points 0, 0, 100, 100 give 50. t is not
	    // clamped.
	    return Mathf.Pow(1.0f - t, 3) * x1 + 3.0f * Mathf.Pow(1.0f - t, 2) * t * x2
	           + 3.0f * (1.0f - t) * Mathf.Pow(t, 2) * x3 + Mathf.Pow(t, 3) * x4;
	}

	public static float BezierCurveY(float y1, float y2, float y3, float y4, float t)	{
	    // Same cubic as BezierCurveX, applied to the Y coordinates.
	    return Mathf.Pow(1.0f - t, 3) * y1 + 3.0f * Mathf.Pow(1.0f - t, 2) * t * y2
	           + 3.0f * (1.0f - t) * Mathf.Pow(t, 2) * y3 + Mathf.Pow(t, 3) * y4;
	}
	
	// xy点座標をベジェ曲線で記録
	public static Vector2 BezierCurve(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, float t){
	    // X and Y are evaluated separately with the same t, giving one point on the 2D curve.
	    return new Vector2(BezierCurveX(p1.x, p2.x, p3.x, p4.x, t),
	                            BezierCurveY(p1.y, p2.y, p3.y, p4.y, t));
	}
	
	//----------------------------------------------------------------------
	// 	左位置から徐々に所定の位置までアニメーションさせるためのCurveDelegate
	//----------------------------------------------------------------------
	float StartCurveDelegate(float tTime)
	{
		// Used as the alpha curve in PlayStartAnimation, so it runs on each tick with tTime as
		// progress. Its return value, tTime unchanged, keeps the alpha linear; the real work is
		// the side effect of moving rootView. Y eases from MoveStart.y to 0 with EaseInCirc, while
		// X moves linearly from MoveStart.x to mDistPosOffset.x.
		float tCurve = ZUIEasing.GetCurve(tTime, ZUICurve.EaseInCirc);
		float offsetX = (mDistPosOffset.x - MoveStart.x) * tTime + MoveStart.x;
		float offsetY = (-MoveStart.y) * tCurve + MoveStart.y;

		float x = Mathf.Sin(Mathf.PI * tTime);
		float offsetY2 = 0;

		// Sideways bulge factor: it rises from 0 to 1 over the first quarter with EaseOutCubic,
		// then falls linearly back to 0. At tTime 0.625 it is (1 - 0.625) / 0.75 = 0.5, so a
		// mBaseOffset of 80 adds 40 to X.
		if (tTime<0.25f) {
			x = tTime/0.25f;
			offsetY2 = ZUIEasing.GetCurve(x, ZUICurve.EaseOutCubic);
		}else{
			x = (1.0f-tTime)/0.75f;
			offsetY2 = x;
		};

		float offsetX2 = mBaseOffset *offsetY2;

		offsetX += offsetX2;

		Vector2 offset = new Vector2(offsetX,offsetY);

		// Offsets are added to MoveEnd, so at tTime 1, with EaseInCirc reaching 1, the icon rests
		// at MoveEnd plus (mDistPosOffset.x, 0).
		rootView.SetLocation(MoveEnd + offset);
		return tTime;
	}

	//----------------------------------------------------------------------
	// エフェクトを作成
	//----------------------------------------------------------------------
	public void Create(PN_Battle tOwner, int tKind, ZUIView tBG, int tIndex, Vector2 tPos) {
		// Views must exist first, because the light sprite is parented to rootView and
		// PlayWaitAnimation animates rootView.
		CreateNoAnimation(tOwner, tKind, tBG, tIndex);

		mLight2 = PN_Resources.Load("Sprites/light/", "Animations/Idle", typeof(SsAnimation)) as SsAnimation;
		mSssp = rootView.AddView<ZUIView> ("sssp");
		mSssp.AlignmentCenter ();
		mSssp.AnchorCenter ();
		SsSprite ss = mSssp.gameObject.AddComponent<SsSprite>();
		ss.Animation = mLight2;
		ss.Scale = new Vector3 (0.25f, 0.25f, 1.0f);
		mSssp.SetSize (80, 80);
		mSssp.SetDepth (0.5f);

		PlayWaitAnimation(mOwner.gameSpeed, tPos);
		startpos = tPos;

	}
	public void CreateNoAnimation(PN_Battle tOwner, int tKind, ZUIView tBG, int tIndex) {
		mOwner = tOwner;
		kind = tKind;
		// The reward kind selects the atlas sprite name, which together with tIndex also names the
		// view.
		string atlasName = tOwner.battleDrop.GetRewardAtlasName(tKind);


		rootView						= tBG.AddView<ZUIView>("Treasure Base_"+atlasName+"_"+ tIndex);
		rootView.AlignmentCenterTop();
		rootView.AnchorCenterTop();
		rootView.SetSize(mIconW, mIconW);
		rootView.SetDepth(-600.0f);
		// Placed at row slot 0 and scaled by the owner's uiScale; later motions overwrite the
		// location.
		rootView.SetLocation (mOriginPosition.x, mOriginPosition.y * mOwner.uiScale);
		rootView.SetDepth (-10);
		rootView.SetScale (mOwner.uiScale, mOwner.uiScale, 1);


		figureView					= rootView.AddView<ZUIImage>("Figure");
		figureView.AlignmentCenter();
		figureView.AnchorCenter();
		figureView.SetAtlas(mOwner.treasureAtlas, atlasName,true);
		figureView.SetSize(70, 70);
		figureView.depth = 0;
	}

	//----------------------------------------------------------------------
	// 画面の位置を特定の位置に強制移動
	//----------------------------------------------------------------------
	public void SetForcePosition(int tIndex) {
		// Row slot by index, leftward from the origin: index 0 is x 220, and index 2 is 220 - 2 *
		// 55 = 110.
		rootView.SetLocation(mOriginPosition.x - tIndex * mIconW, mOriginPosition.y);
	}

	//----------------------------------------------------------------------
	// 画面の位置を取得する
	//----------------------------------------------------------------------
	public Vector2 GetScreenLocation(){
		// Maps the local position through the owner's scroll offset and zoom. Example: x 220 with
		// mLocationMoveX 20 and mScaleMove 0.5 gives 100; y 0 with centerLocationY 100 gives (0 -
		// 200) * 0.5 + 100 = 0.
		float dx = (rootView.location.x - mOwner.mLocationMoveX) * mOwner.mScaleMove;
		float dy = (rootView.location.y - (mOwner.centerLocationY*2))* mOwner.mScaleMove + mOwner.centerLocationY;
		return new Vector2(dx,dy);
	}
	
	//----------------------------------------------------------------------
	// エフェクトの再生デリゲート
	//----------------------------------------------------------------------
	public void PlayWaitAnimation(float tSpeed, Vector2 tStartPos) {

		// One-second hold at tStartPos while the icon rocks between -30 and 30 degrees twice; the
		// finish delegate continues the sequence.
		ZUIMotion tMotion							= ScriptableObject.CreateInstance<ZUIMotion>();
		//位置エフェクト
		tMotion.location.enabled					= true;
		tMotion.location.duration					= 1.0F;
		tMotion.location.start                      = tStartPos;
		tMotion.location.end                        = tStartPos;

		//回転エフェクト
		tMotion.rotation.enabled					= true;
		tMotion.rotation.start                      = -30;
		tMotion.rotation.end                        = 30;
		tMotion.rotation.repeat                     = 2;
		tMotion.rotation.duration					= 0.5F;
		tMotion.rotation.curve								= ZUICurve.EaseInOutCirc;

		// Pivot is moved below centre for the rocking; OnWaitFinishDelegate puts it back to 0.5,
		// 0.5 before the drop.
		rootView.SetCenter (0.5f, 0.7f);

		rootView.transition.SetOnFinishDelegate (OnWaitFinishDelegate);
		rootView.transition.Play(tMotion);
	}

	private void OnWaitFinishDelegate(ZUITransition t){
		PN_SoundADX.PlaySE (570);					//キラキラ音 
		// Clears the last rocking angle so the drop starts upright, then removes the light sprite
		// made in Create.
		rootView.SetRotation (0);
		mSssp.Destroy ();


		// The particle lives only during the drop; OnStartFinishDelegate destroys it.
		GameObject roundParticle = Resources.Load("Textures/_Scene_30_Game/treasure_particle", typeof(GameObject)) as GameObject;
		mParticle = rootView.AddView<ZUIParticle>("particle");
		mParticle.AlignmentCenter();
		mParticle.AnchorCenter();
		mParticle.SetParticleObject(roundParticle);

		rootView.SetCenter (0.5f, 0.5f);
		PlayStartAnimation (mOwner.gameSpeed, startpos);
	}

	//----------------------------------------------------------------------
	// エフェクトの再生デリゲート
	//----------------------------------------------------------------------
	public void PlayStartAnimation(float tSpeed, Vector2 tStartPos) {
		// Only the figure's transition gets the speed; the drop speed comes from the alpha
		// duration below.
		figureView.transition.timeScale = tSpeed;


		ZUIMotion tMotion							= ScriptableObject.CreateInstance<ZUIMotion>();

		tMotion.repeat = 0;

		// MoveEnd is where the wait motion left rootView; the view is then moved to -tStartPos
		// until the curve delegate takes over.
		MoveStart = tStartPos;
		MoveEnd = rootView.GetLocation();
		rootView.SetLocation(-tStartPos);

		mBaseOffset = 80.0f * Random.Range (-1.0f, 1.0f);

		//アルファエフェクト
		//大きくなり終わったら消えてほしい（位置移動エフェクトが悪さをするので・・・）
		ZUIView tDummyView							= rootView.AddView<ZUIView>("dummyTmpView");
		tMotion.alpha.enabled						= true;
		// Shorter at higher game speed: tSpeed 2 gives 0.35 seconds.
		tMotion.alpha.duration						= 0.7F/tSpeed;
		tMotion.alpha.SetOnCurveDelegate(StartCurveDelegate);
		tMotion.alpha.start                          = 0.0F;
		tMotion.alpha.end                            = 1.0F;

		// The dummy view's transition, not rootView's, fires OnStartFinishDelegate, so that
		// delegate receives the dummy transition.
		tDummyView.transition.SetOnFinishDelegate(OnStartFinishDelegate);
		tDummyView.transition.Play(tMotion);
	}

	private void OnStartFinishDelegate(ZUITransition t) {
		// Unhooks the delegate from the dummy transition so it cannot fire again, then removes the
		// drop particle.
		t.SetOnFinishDelegate (null);
		mParticle.Destroy ();
	}



	//----------------------------------------------------------------------
	// お宝画面左に置いておくエフェクト
	//----------------------------------------------------------------------
	public void PlayLeftAnimation(float tSpeed, int tIndex) {
		figureView.transition.timeScale = tSpeed;
		// Uses the same slot formula as SetForcePosition and stores the slot as MoveEnd, the base
		// point that StartCurveDelegate adds its offsets to.
		rootView.SetLocation(mOriginPosition.x - tIndex * mIconW, mOriginPosition.y);

		MoveEnd = rootView.GetLocation();
	}

	//----------------------------------------------------------------------
	// エフェクトの再生判断
	//----------------------------------------------------------------------
	public bool IsPlayAnimation() {
		// Only figureView's transition counts; the rootView and dummy-view motions used for the
		// drop are not checked.
		return figureView.transition.IsPlaying();
	}

	//----------------------------------------------------------------------
	// 行動ブロック
	// ※ 終わったらfalseを返してください
	//----------------------------------------------------------------------
	public virtual bool Action() {
   		// Callers keep calling while this returns true and stop at false.
   		if (IsPlayAnimation())
			return true;
		return false;
	}

	//----------------------------------------------------------------------
	// 止める
	//----------------------------------------------------------------------
	public void PauseAnimation() {
		// figureView exists only after CreateNoAnimation, hence the null checks in these three
		// methods.
		if (figureView != null) {
			figureView.transition.Pause();
		}
	}

	//----------------------------------------------------------------------
	// 動かす
	//----------------------------------------------------------------------
	public void StartAnimation() {
		if (figureView != null ){
			figureView.transition.Replay();
		}
	}

	//----------------------------------------------------------------------
	// 速度変更
	//----------------------------------------------------------------------
	public void SetAnimationSpeed(float tSpeed) {
		if ( figureView != null ){
			figureView.transition.timeScale = tSpeed;
		}
	}

	//----------------------------------------------------------------------
	// エフェクトの破棄
	//----------------------------------------------------------------------
	public void Destroy() {
	}
}
