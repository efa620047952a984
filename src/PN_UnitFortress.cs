/*
 * Runs a fortress unit in battle. Create builds its views, sprite, destroy-smoke particles,
 * shadow, HP and HP bar, and Action is then called each frame to sync the position, run the hit
 * shake and the explosions after destruction, count down the damage wait and start the destruction
 * sequence when mDeathFlag is set. The damage entry points lower lifeNow, refresh the HP bar, set
 * quake, raise balloons and voice lines by HP ratio, and switch on smoke particles at 75, 50 and
 * 25 percent. Collision and targeting helpers derive the hit box from mFortressData's offset and
 * collision size, mirrored by GetAheadSign, and pick monsters of the other site. Skill shots are
 * fired from user-data keys on the sprite's shot part once ExecSkill has subscribed to them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_UnitFortress : PN_UnitMovable
{
	/// <summary>
	/// Sentinel fortress_id: when it matches, Create skips the shadow and HP bar, sets
	/// mInvisibleFlg and gives the unit a fixed 65535 HP.
	/// </summary>
	private const int			__NON_FORTRESS = 9999;
	
	/// <summary>
	/// Supplies the sprite pool index, collision offset and size, safetyRange, height, scale and
	/// master skill_id used throughout this class.
	/// </summary>
	public PN_P_FortressData	mFortressData;
	// Smoke配列
	protected ZUIParticle[]						mSmokeArray;
	private ZUIView mExitsmokeView;
	// 揺れ
	private int					quake;
	// Terminate flag
	public bool					terminate;
	/// <summary>
	/// Within this class it is set only by Create's sentinel branch.
	/// </summary>
	public bool					mInvisibleFlg;
	// HP バー
	private PN_UnitHpBar	mUnitBar;
	
	/// <summary>
	/// Set by SetAnimation: true for motions 4 (attack) and 5 (break), false for every other
	/// motion; read through skillInUse.
	/// </summary>
	private bool				mSkillInUse;
	/// <summary>
	/// Once set by MakeExplosion, Action spawns repeated smoke effects while the fortress is
	/// destroyed.
	/// </summary>
	private bool				mExplosion;
	
	/// <summary>
	/// Consumed once by Action, which clears it before starting the destruction sequence.
	/// </summary>
	public bool					mDeathFlag;
	
	/// <summary>
	/// Counts explosion sounds in Action; the check allows counts 0 to 6, so at most seven plays.
	/// </summary>
	private int mSoundCount;
	
	/// <summary>
	/// Holds the sources returned for the smoke danger sound so StopFortressSe can stop them.
	/// </summary>
	private List<ADXAudioSource> mAudioSource = new List<ADXAudioSource>();
		
	protected UnityEngine.Vector2 GetCenterPosition()
	{
		// Returns (0, 0) when the sprite has no "center" part.
		UnityEngine.Vector2 ret = new UnityEngine.Vector2();
		
		SsSprite tSsObject = mSsSprite;
		SsPart part = tSsObject.GetPart("center");
		if(part == null){
			return ret;
		}

		Transform trans = part.CreateTransform();
		
		ret.x = trans.localPosition.x;
		// Y is negated, matching the sign flip done for the smoke and shot parts below.
		ret.y = trans.localPosition.y * -1.0f;
		
		return ret;
	}
	
	/**
	 * SSをロードする
	 * @param	tSsSprite	適用させるスプライト
	 * @param	tMotionNumber	モーション（数字）
							0:Idle 
							1:Start 
							2:Move 
							3:Stop 
							4:Attack 
							5:Break 
	 */
	protected override void SetAnimation(SsSprite tSsSprite, int tMotionNumber)
	{
		// Cleared first so a motion number outside 0 to 5 leaves the sprite with no animation.
		tSsSprite.Animation = null;
		// Animations come from the battle's sprite pool, indexed by this fortress's sprite field.
		PN_FortressSprite tSprite = mOwner.mFortressSpritePool[mFortressData.sprite];
		// Reset here so only the attack and break branches below leave the skill marked as in use.
		mSkillInUse = false;
		if (tMotionNumber == 0) {
			tSsSprite.Animation = tSprite.idle;
		} else if (tMotionNumber == 1) {
			tSsSprite.Animation = tSprite.start;
		} else if (tMotionNumber == 2) {
			// Fortresses without a move animation fall back to walk for motion 2.
			if(tSprite.move != null) {
				tSsSprite.Animation = tSprite.move;
			} else {
				tSsSprite.Animation = tSprite.walk;
			}
		} else if (tMotionNumber == 3) {
			tSsSprite.Animation = tSprite.stop;
		} else if (tMotionNumber == 4) {
			tSsSprite.Animation = tSprite.attack;
			mSkillInUse = true;
		} else if (tMotionNumber == 5) {
			tSsSprite.Animation = tSprite.Break;
			mSkillInUse = true;
		}
		
		// Keeps playback in step with the battle's speed setting.
		tSsSprite.Speed = mOwner.gameSpeed;
	}
	
	//! 要塞の前方に煙突を吹かす。
	public void AnimExitSmoke() 
	{
		// Effect is placed 6 right and 96 up from the root, 0.1 in front by depth, with one random
		// scale from 0.9 to 1.1 used for both axes so it stays uniform.
		PN_Effect tEffect = new PN_Effect();
		// エフェクトを生成するスケジュール
		float rand = Random.Range(0.9F, 1.1F);
		tEffect.Create(	mOwner, mOwner.mExitsmoke, mOwner.GetCharacterLayer(),
										this.site, rootView.location.x + 6.0F, rootView.location.y - 96.0F, rootView.depth - 0.1F,
										0,
										rand, rand, //拡大率X,Y
										1, null );
		// The owner's effect list takes the effect over from here.
		mOwner.mEffectList.Add( tEffect );
	}

	
	/**
	 * 要塞の基底位置のパーツの座標をroot位置を起点にしてセットする
	 */
	private void makeDestroySmoke()
	{
		// Smokeパーツの取得
		mSmokeArray = new ZUIParticle[3];
		// キャラクターを動かすデータを入れるやつ
		SsSprite tSsObject = mSsSprite;
		// All three parts must exist; if any is missing, mSmokeArray becomes null and damage
		// handling and MoveSmokePos then skip smoke entirely.
		SsPart[] cSmokePart = new SsPart[3] { tSsObject.GetPart("smoke1"), tSsObject.GetPart("smoke2"), tSsObject.GetPart("smoke3") };
		
		// Smoke3つ分
		for(int i = 0; i < cSmokePart.Length; i++)
		{
			// SmokePart
			SsPart tSmokePart = cSmokePart[i];
			if(tSmokePart == null){
				mSmokeArray = null;
				break;
			}
			// 自分のTransformを取ってくる
			Transform trans = tSmokePart.CreateTransform();

			// Position is summed over each ancestor up to but not including "root"; e.g. smoke1
			// local (10, 20) under a parent at (5, -4) gives (15, 16), placed at (15, -16).
			float posx = trans.localPosition.x;
			float posy = trans.localPosition.y;
			// 親をたどって座標を足していく
			while (tSmokePart._parent != null)
			{
				//! ルートの時、処理を抜ける。
				if(tSmokePart._parent._res.Name == "root")break;
				Transform trans2 = tSmokePart._parent.CreateTransform();
				posx += trans2.localPosition.x;
				posy += trans2.localPosition.y;
				// 親の親に行く
				tSmokePart = tSmokePart._parent;
			}
			
		    // Added under rootView so the particle moves and shakes with the fortress.
		    ZUIParticle smoke = rootView.AddView<ZUIParticle>();
		    smoke.AlignmentCenterBottom();
			smoke.AnchorCenter();
			//POS
			smoke.SetLocation(posx, posy * -1.0F);
			//Set Prefab
			smoke.SetParticleObject(mOwner.mSmokePrefab);
			
			// Stays hidden until SmokeSoundProcessing activates it by HP threshold.
			smoke.SetActive( false );
			
			mSmokeArray[i] = smoke;
		}	
	}
	
	public override void Kill()
	{
		// Only zeroes HP; no shake, effect or sound is triggered here.
		lifeNow = 0.0f;
	}
	
	//！ ダメージ処理する
	public override bool ReceiveDamage(PN_UnitMovable tVictimizer,
																			float tDamage,	//!< 攻撃力
																			int tDamegeKind,//!< 属性(火、水・・)
																			bool knockbackFlg, int tUnitKind)
	{
		// Site 0 is the player's side, the one Create names "PlayerTower".
		if (site == 0) {
			mOwner.OnFortressDamagedForTutorial();
		}
		CalculateMurderInfo(tVictimizer);
		
		float fxVolume = 1.0F;
		// Damage sound is quieter (0.4) in any game state other than 2; pan is screen x divided by
		// 480.
		if( mOwner.mGameState != 2 )
		{
			fxVolume = 0.4F;
		}
		Vector2 location = GetScreenLocation();
		PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Damage_to_azcans_base, fxVolume, location.x / 480.0f );
		
		// HPを減らす
		lifeNow -= tDamage;
		if (lifeNow < 0) {
			lifeNow = 0;
		}
		UpdateLifeNow();
		
		// HPがなくならない場合は塔が揺れる
		if (lifeNow > 0) {
			// Positive quake shakes for 10 frames in Action; -1 marks the destroyed state that
			// drives the explosion loop, and wait 0 lets it fire at once.
			quake = 10;
			wait = 0;
		} else {
			quake = -1;
			wait = 0;
		}
		if (site == 0) {
			// Balloons are requested on every hit inside a band: site 0 shows 4 at 30 percent or
			// less and 3 at 50 percent or less, the other site shows 11 at 30 percent or less.
			if ((lifeNow / lifeMax) <= 0.3f) {
				mOwner.mBallonMan.MakeBallon(4, this);
			} else if ((lifeNow / lifeMax) <= 0.5f) {
				mOwner.mBallonMan.MakeBallon(3, this);
			}
			//! セリフ 50％
			//! ダメージによって要塞のセリフ変更
			//! 大きい方から確かめていく
			if ((lifeNow / lifeMax) <= 0.5f
				 && ((lifeNow + tDamage) / lifeMax) > 0.5f)
			{
				// 50％の分岐なのでダメージ受けて50％を超えたらセリフを出す
				PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.HP50p );
			}
		} else {
			if ((lifeNow / lifeMax) <= 0.3f) 
			{
				mOwner.mBallonMan.MakeBallon( 11, this );
			}
		}
		
		if(mDamegeWait <= 0){
			// Hit effect is shown at most once per window of frameRate times 0.2 frames, e.g. 12
			// frames at 60 fps; Action decrements the counter each frame.
			mDamegeWait = (int)(mOwner.frameRate * 0.2f);		// 請求されていた 0.2秒停止案件
			PN_Effect tEffect = new PN_Effect();
			// Effect x is jittered by up to 64 either side of the root.
			float x = rootView.location.x + UnityEngine.Random.Range(-64.0f, 64.0f);
			float rand = UnityEngine.Random.Range(0.0f, 200.0f);
			tEffect.Create(	mOwner,
							mOwner.mHitEffect[tDamegeKind],
							mOwner.GetEffectLayer(),
							site,
							x, rootView.location.y,
							-170.0f,
							rand,
							1.0f, 1.0f, //拡大率X,Y
							1, null );
			mOwner.mEffectList.Add( tEffect );
		}
		// Both branches return false only when HP has reached zero; smoke is processed only when
		// the smoke particles exist.
		if (mSmokeArray == null) {
			UnityEngine.Debug.LogWarning("Smoke is not found");
			if (lifeNow == 0) {
				return false;
			} else {
				return true;
			}
		} else {
			// ダメージに応じてSmoke出す処理
			SmokeSoundProcessing();
			if (lifeNow == 0) {
				return false;
			} else {
				return true;
			}
		}
	}
	
	/**
	 * DefaultのWaitを返す
	 */
	public int GetDefaultWaitFrame()
	{
		// Same 0.2 second window as the damage methods, e.g. 6 frames at 30 fps.
		return (int)(mOwner.frameRate * 0.2f);
	}
	
	/**
	 * 任意に、タイミングをずらしてダメージを与える
	 */
	public bool ReceiveDamageWaitRateSplit( PN_UnitMovable tVictimizer,
											float tDamage,				// 攻撃力
											int tDamegeKind,			// 属性(火、水・・)
											bool knockbackFlg, int tUnitKind)
	{
		//return false でも良いけど、requireされた時それをResuiriveDamage()に投げて確かめているので
		// return true
		if (mDamegeWait > 0) {
			return true;
		}
		
		int waitFrame = (int)(mOwner.frameRate * 0.2f);		// 請求されていた 0.2秒停止案件
		mDamegeWait = waitFrame;
		if (waitFrame != 0) {
			// Damage is scaled by the window length so a per-frame value lands once per window: at
			// 60 fps the window is 12, so damage 5 becomes 60; with a window of 0 the damage is
			// left as is.
			tDamage *= waitFrame;
		}
		// Unlike ReceiveDamage, the effect is always shown here because the wait check above has
		// already passed.
		PN_Effect tEffect = new PN_Effect();
		float x = rootView.location.x + UnityEngine.Random.Range(-64.0f, 64.0f);
		float rand = UnityEngine.Random.Range(0.0f, 200.0f);
		tEffect.Create(	mOwner,
						mOwner.mHitEffect[tDamegeKind],
						mOwner.GetEffectLayer(),
						site,
						x, rootView.location.y,
						-170.0f,
						rand,
						1.0f, 1.0f, //拡大率X,Y
						1, null );
		mOwner.mEffectList.Add( tEffect );
		
		if(site == 0){
			mOwner.OnFortressDamagedForTutorial();
		}
		CalculateMurderInfo(tVictimizer);
		
		float fxVolume = 1.0F;
		if( mOwner.mGameState != 2 )
		{
			fxVolume = 0.4F;
		}
		Vector2 location = GetScreenLocation();
		PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Damage_to_azcans_base, fxVolume, location.x / 480.0f );
		
		// HPを減らす
		lifeNow -= tDamage;
		if (lifeNow < 0) {
			lifeNow = 0;
		}
		UpdateLifeNow();
		
		// HPがなくならない場合は塔が揺れる
		if (lifeNow > 0) {
			quake = 10;
			wait = 0;
		} else {
			quake = -1;
			wait = 0;
		}
		if (site == 0) {
			if ((lifeNow / lifeMax) <= 0.3f) {
				mOwner.mBallonMan.MakeBallon(4, this);
			} else
			if ((lifeNow / lifeMax) <= 0.5f) {
				mOwner.mBallonMan.MakeBallon(3, this);
			}
			//! セリフ 50％
			//! ダメージによって要塞のセリフ変更
			//! 大きい方から確かめていく
			if ((lifeNow / lifeMax) <= 0.5f
				 && ((lifeNow + tDamage) / lifeMax) > 0.5f)
			{
				// 50％の分岐なのでダメージ受けて50％を超えたらセリフを出す
				PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.HP50p );
			}
		} else {
			if ((lifeNow / lifeMax) <= 0.3f) {
				mOwner.mBallonMan.MakeBallon(11, this);
			}
		}
		
		if (mSmokeArray == null) {
			UnityEngine.Debug.LogWarning("Smoke is not found");
			if (lifeNow == 0) {
				return false;
			} else {
				return true;
			}
		} else {
			SmokeSoundProcessing();
			if (lifeNow == 0) {
				return false;
			} else {
				return true;
			}
		}
	}
	
	/**
	 *  ダメージに応じてSmokeを出し、危険になった時に音を鳴らす処理
	 */
	private bool SmokeSoundProcessing()
	{
		// ダメージに応じてSmokeが出る処理
		for (int i = 1; i <= 3; ++i) {
			// Smoke i switches on when HP is at or below (4 - i) quarters: 75, 50 and 25 percent.
			// With lifeMax 1000 and lifeNow 400, smokes 1 and 2 are active.
			if (!(lifeNow > lifeMax * (0.25f * (4 - i)))) {
				// smokeが配列にない場合はぬける
				if (mSmokeArray[i - 1] == null) {
					continue;
				}
				// ダメージ値に応じて出すかどうか決定
				if (!mSmokeArray[i - 1].GetActive()) {
					// 配置もとくにしない( 生成時のところでひと手間かけて配置しているので )
					mSmokeArray[i - 1].SetActive(true);
					// 危険になったらこっち
					// 塔用の音を出す
					if ( i == 1 )
					{
						Vector2 location = GetScreenLocation();
						ZUIScreen screen = PN_SceneManager.GetPlayScreen();
						// Pan is screen x over half the screen width; the returned source is kept
						// for StopFortressSe.
						mAudioSource.Add( PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Fortress_Smoke, 1.0f, location.x / (screen.size.x / 2) ) );
					}
				}
			}
		}
		// Always true; the damage methods ignore the result.
		return true;
	}
	
	/**
	 * 大砲に当たった時、ウェイトをして連続ヒットを修正する
	 */
	public override bool ReceiveDamageByCannon( PN_UnitMovable tVictimizer,
																				float tDamage,				// 攻撃力
																				int tDamegeKind,		// 属性(火、水・・)
																				bool knockbackFlg, int wait)
	{
		//!要塞の場合、Waitは基本システムと同一。よって、DamageWaitは 次回の大砲が飛んでくるまでのマージンにして、
		//!今回の大砲の命中を見る為に使用する
		Debug.Log("Fortress Damage");
		// Runs normal damage with unit kind 0, which may set the 0.2 second wait; the line below
		// then overwrites it with the cannon's wait.
		bool ret = ReceiveDamage(tVictimizer, tDamage, tDamegeKind, knockbackFlg, 0);
		mDamegeWait = wait;
		return ret;
	}
	
	/**
	 * Smokeの位置をパーツの座標に合わせて更新する
	 */
	private void MoveSmokePos()
	{
		// Called every frame from Action, since the smoke parts move with the animation; the
		// position sum matches makeDestroySmoke.
		if (mSmokeArray == null) {
			return ;
		}
		
		SsSprite tSsObject = mSsSprite;
		SsPart[] cSmokePart = new SsPart[3] { tSsObject.GetPart("smoke1"), tSsObject.GetPart("smoke2"), tSsObject.GetPart("smoke3") };
		
		for ( int i = 0; i < cSmokePart.Length; ++i ) {
			
			SsPart tSmokePart = cSmokePart[i];
			// A part missing here also turns off all smoke handling from then on.
			if(tSmokePart == null){
				mSmokeArray = null;
				break;
			}
			
			Transform trans = tSmokePart.CreateTransform();
			
			float posx = trans.localPosition.x;
			float posy = trans.localPosition.y;
			
			while (tSmokePart._parent != null)
			{
				//! ルートの時、処理を抜ける。
				if(tSmokePart._parent._res.Name == "root")break;
				Transform trans2 = tSmokePart._parent.CreateTransform();
				posx += trans2.localPosition.x;
				posy += trans2.localPosition.y;
				
				tSmokePart = tSmokePart._parent;
			}
			
		    ZUIParticle smoke = mSmokeArray[i];
		    smoke.SetLocation(posx, posy * -1.0F);
		}
	}
	
	//! 大砲の位置を返す
	public float GetCannonX()
	{
		// Sums the "shot" part's position up to "root" as the smoke code does; there is no null
		// check, so the sprite must have a shot part.
		SsSprite tSsObject = GetSprite();
		SsPart part = tSsObject.GetPart("shot");
		
		Transform trans = part.CreateTransform();
		
		float posx = trans.localPosition.x;
		float posy = trans.localPosition.y;
		
		while (part._parent != null)
		{
			//! ルートの時、処理を抜ける。
			if(part._parent._res.Name == "root")break;
			Transform trans2 = part._parent.CreateTransform();
			posx += trans2.localPosition.x;
			posy += trans2.localPosition.y;
			
			part = part._parent;
		}
		// Part x is negated before being added to the root x.
		return rootView.location.x + posx * -1.0F;
	}
	
	public float GetCannonY()
	{
		// Same walk as GetCannonX, but only the y sum is used, negated and added to the root y.
		SsSprite tSsObject = GetSprite();
		SsPart part = tSsObject.GetPart("shot");
		
		Transform trans = part.CreateTransform();
		
		float posx = trans.localPosition.x;
		float posy = trans.localPosition.y;
		
		while (part._parent != null)
		{
			//! ルートの時、処理を抜ける。
			if(part._parent._res.Name == "root")break;
			Transform trans2 = part._parent.CreateTransform();
			posx += trans2.localPosition.x;
			posy += trans2.localPosition.y;
			
			part = part._parent;
		}
		
		return rootView.location.y + posy * -1.0F;
	}
	
	/// <summary>
	/// Constant 0; there is no angle for the fortress cannon.
	/// </summary>
	public float GetCannonA()
	{
		// 0は角度
		return 0;
	}
	
	/// <summary>
	/// Constant 0; there is no speed for the fortress cannon.
	/// </summary>
	public float GetCannonV()
	{
		// 0速度
		return 0;
	}
	
	//! 要塞開始のポータルエフェクト
	public void MakePotalEffect()
	{
		// Placed at the root, 0.01 in front by depth.
		PN_Effect tEffect = new PN_Effect();
		
		tEffect.Create(	mOwner,
						mOwner.mPotalEffect,
						mOwner.GetCharacterLayer(),
						site,
						rootView.location.x, rootView.location.y, rootView.depth - 0.01f,
						0,
						1.0f, 1.0f, //拡大率X,Y
						1, null );
		mOwner.mEffectList.Add( tEffect );
	}

	// HP バーの更新
	public override void UpdateLifeNow()
	{
		// No-op for sentinel fortresses, which have no HP bar.
		if( mUnitBar != null ){
			mUnitBar.UpdateLife( lifeNow, lifeMax );
		}
	}
	
	// HP バーを非表示にします
	public void setHiddenHpBar(bool flg){
		if( mUnitBar != null ){
			mUnitBar.setHiddenHpBar( flg );
		}	
	}
	
	//! 塔の破壊音を管理しているSE Playerを止める
	public void StopFortressSe()
	{
		// Fade time 0; the list is cleared so sources are not stopped twice.
		foreach(ADXAudioSource source in mAudioSource){
			PN_SoundADX.StopSEFade(source, 0.0f);
		}
		mAudioSource.Clear();
	}

	/**
	 * 要塞の当たり判定の中心位置を返す
	 */
	public override Vector2 GetCollisionCenter()
	{
		// World coordinates: includes the root location.
		return GetCollisionCenter(false);
	}
	
	public override Vector2 GetCollisionCenter(bool localFlg)
	{
		// Example: root (800, 728), height 50, offset (20, -100), center part (10, 30), sign -1
		// gives x = 800 - 30 = 770 and y = 678 - 100 + 30 = 608.
		UnityEngine.Vector2 tmpCenter = GetCenterPosition();
		float tx = 0.0F;
		float ty = 0.0F;
		// In the local case the root location and height are left out.
		if(localFlg == false){
			tx = rootView.location.x;
			ty = rootView.location.y - height;
		}
		float x = tx + (mFortressData.offset.x + tmpCenter.x) * GetAheadSign();
		float y = ty + mFortressData.offset.y + tmpCenter.y;
		
		return new Vector2(x, y);
	}
	
	/**
	 * ヒット時のエフェクト表示座標を返す
	 */
	public override Vector2 GetHitPosition()
	{
		UnityEngine.Vector2 tmpCenter = GetCenterPosition();
		// Starts from position rather than the root location, moves half the collision width
		// forward, and leaves out the root y.
		float x = position + (mFortressData.offset.x + tmpCenter.x) * GetAheadSign()
			+ mFortressData.collision.x / 2.0F * GetAheadSign();
		float y = mFortressData.offset.y + tmpCenter.y + mFortressData.collision.y / 2.0f;
		return new Vector2(x, y);
	}
	
	/**
	 * 会話フキダシを立たせるためのポジション
	 */
	public override Vector2 GetBallonPosition(bool rootFlg)
	{
		UnityEngine.Vector2 pos = GetCollisionCenter();
		// Placed 100 ahead of the collision center in the facing direction and 200 above it.
		return new Vector2(pos.x + 100.0F * GetAheadSign(),pos.y - 200.0F);
	}
	
	// ========================================
	//  キャラクター毎のメソッド
	// ========================================

	/**
	 * 当たり判定の描記中心X座標を返す
	 */
	public override float GetCollisionCenterX()
	{
		// Unlike GetCollisionCenter, the center part's x is not included.
		return position + mFortressData.offset.x * GetAheadSign();
		
	}
	
	/**
	 * 当たり判定前方座標xを取得
	 */
	public override float GetCollisionFrontX()
	{
		// Front is the facing side: position 100, offset 20, sign -1 and width 200 give cx 80, so
		// front is -20 and back is 180.
		float cx = position + mFortressData.offset.x * GetAheadSign();
		float cw = mFortressData.collision.x * 0.5f;
		if (GetAheadSign() > 0) {
			return cx + cw;
		} else {
			return cx - cw;
		}
	}
	
	/**
	 * 当たり判定後方座標xを取得
	 */
	public override float GetCollisionBackX()
	{
		float cx = position + mFortressData.offset.x * GetAheadSign();
		float cw = mFortressData.collision.x * 0.5f;
		if (GetAheadSign() > 0) {
			return cx - cw;
		} else {
			return cx + cw;
		}
	}

	/**
	 * 安全保持距離を含んだ前方座標xを取得
	 */
	public override float GetSafetyFrontX()
	{
		// Pushes the front forward by safetyRange in the facing direction.
		return GetCollisionFrontX() + mFortressData.safetyRange * GetAheadSign();
	}
	
	/**
	 * 当たり判定
	 */
	public override bool IsCollisionHit(float x0, float x1, bool flag)
	{		
		float cx = position + mFortressData.offset.x * GetAheadSign();
		float cx0 = cx - mFortressData.collision.x * 0.5f;
		float cx1 = cx + mFortressData.collision.x * 0.5f;
		
		// Inclusive overlap on x only, so ranges that only touch at an edge still count as a hit.
		if (x1 < cx0 || x0 > cx1) {
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// Box of collision size centered on the world collision center.
	/// </summary>
	public virtual Rect GetCollisionRect()
	{
		Rect	tRect;
		tRect = new Rect();
		
		float	tUnitWidthHarf	= mFortressData.collision.x * 0.5f;
		float	tUnitHeigthHarf	= mFortressData.collision.y * 0.5f;
		
		Vector2	tPos = GetCollisionCenter();
		
		tRect.xMin = tPos.x - tUnitWidthHarf;
		tRect.xMax = tPos.x + tUnitWidthHarf;
		tRect.yMin = tPos.y - tUnitHeigthHarf;
		tRect.yMax = tPos.y + tUnitHeigthHarf;
		
		return tRect;
	}
		
	//! 線分Lineと矩形Unit1が交差しているかを判定する
	public override bool IsIntersectionLineToRect(UnityEngine.Vector2 tLocatorNow, UnityEngine.Vector2 tLocatorPrev)
	{
		Rect	tUnitRect;
		Vector2	tCrossPos;
		int		tResult;
		tCrossPos = new Vector2();
		
		tUnitRect = GetCollisionRect();
		
		// A result of 0 means no intersection; the crossing point is not used.
		tResult = PN_CommonUtility.CollisionLineToRect(tLocatorNow, tLocatorPrev, tUnitRect, ref tCrossPos);
		
		if( tResult == 0 )
		{
			return  false;
		}
		
		return true;
	}
	
	// -------------------------
	// ダメージ用
	// -------------------------
	
	/**
	 * boxHitの形で判定を取得
	 */
	public override bool IsCollisionHit(float centerX,float centerY, float width, float height, bool flag)
	{
		// When flag is false the box is widened by safetyRange on both sides.
		float safetyRange = 0.0f;
		// 目前のターゲットを攻撃時は後方も攻撃するので
		if (!flag) {
			safetyRange = mFortressData.safetyRange;
		}
		// unit
		float uCenter = GetCollisionCenter().x;
		float ux0 = uCenter - (mFortressData.collision.x * 0.5f + safetyRange);
		float ux1 = uCenter + (mFortressData.collision.x * 0.5f + safetyRange);
		// unit2
		float x0 = centerX - width * 0.5f;
		float x1 = centerX + width * 0.5f;
		
		//上下判定
		float y = GetCollisionCenter().y;
		float uy0 = y - mFortressData.collision.y * 0.5f;
		float uy1 = y + mFortressData.collision.y * 0.5f;
		float y0 = centerY - height * 0.5f;
		float y1 = centerY + height * 0.5f;
		
		//XとYが重なっていれば当たっている
		if (ux0 < x1 && x0 < ux1 && uy0 < y1 && y0 < uy1) {
			return true;
		} else {
			return false;
		}
	}

	/**
	 * 代理の敵を返す
	 */
	private PN_UnitMonster[]	GetBehalfTargets( List<PN_Unit> tUnits,
													float tRange )
	{
		// Collects same-site monsters whose x range overlaps this fortress's collision center plus
		// or minus tRange; the monster offset is mirrored with this fortress's sign. Returns null
		// when none match.
		float cx = position + mFortressData.offset.x * GetAheadSign();
		float cx0 = cx - tRange;
		float cx1 = cx + tRange;
		List<PN_UnitMonster> units = new List<PN_UnitMonster>();
		PN_UnitMonster tMonster;
		int count = tUnits.Count;
		if (count > 0) {
			for (int i = 0; i < count; i++) {
				if (tUnits[i] is PN_UnitMonster) {
					tMonster = (PN_UnitMonster)tUnits[i];
					if (tMonster.site != site) {
						continue;
					}
					float cx2 = tMonster.position + tMonster.monster.offset.x * GetAheadSign();
					float monster_cx0 = cx2 - tMonster.monster.collision.x * 0.5f;
					float monster_cx1 = cx2 + tMonster.monster.collision.x * 0.5f;
					// 当たり判定チェック( X軸だけ )
					if (cx1 < monster_cx0 || cx0 > monster_cx1) {
						continue;
					}
					units.Add(tMonster);
				}
			}
		}
		
		if (units.Count == 0) {
			return null;
		} else {
			return units.ToArray();
		}
	}
	

	/**
	 * 当たり判定になってる敵を返す
	 */
	public PN_UnitMonster[] GetAnyTargets(List<PN_Unit> tUnitList, float range)
	{
		return GetAnyTargets(tUnitList, 1.0f, range);
	}
	
	public PN_UnitMonster[] GetAnyTargets(List<PN_Unit> tUnitList, float tRangeScale, float range)
	{
		// The window starts at the collision center (plus the center part's x) and extends forward
		// only: cx 500, width 200, range 100, scale 1 gives cw 200, so [500, 700] facing right and
		// [300, 500] facing left.
		float cx = position + mFortressData.offset.x * GetAheadSign() + GetCenterPosition().x;
		float cw = mFortressData.collision.x * 0.5f + range * tRangeScale;
		float cx0, cx1;
		if (GetAheadSign() > 0) {
			cx0 = cx;
			cx1 = cx + cw;
		} else {
			cx0 = cx - cw;
			cx1 = cx;
		}
		
		List<PN_UnitMonster> units = new List<PN_UnitMonster>();
		PN_UnitMonster tMonster;
		int count = tUnitList.Count;
		if (count > 0) {
			for (int i = 0; i < count; i++) {
				if (tUnitList[i] is PN_UnitMonster) {
					tMonster = (PN_UnitMonster)tUnitList[i];
					// Only monsters of the other site are kept; null is returned when none are
					// found.
					if ((tMonster.site != site) &&
						tMonster.IsCollisionHit(cx0, cx1, false))
					{
						units.Add(tMonster);
					}
				}
			}
		}
		if (units.Count == 0) {
			return null;
		} else {
			return units.ToArray();
		}
	}

	/**
	 * 一番前の敵を返す 同じ位置だったら遠距離を返す
	 */
	public PN_UnitMovable		GetLongestTarget( List<PN_Unit> tUnitList, float tRangeScale ) 
	{
		PN_UnitMovable[] targets;
		
		// IsTarget's range of 100, scaled by tRangeScale. GetAnyTargets returns null when nothing
		// is in range, which Length below does not guard against.
		targets = GetAnyTargets(tUnitList, tRangeScale, 100);

		// The farthest target from this fortress's center wins; strict > keeps the first of equal
		// distances.
		float cx1 = position + mFortressData.offset.x * GetAheadSign();
		float cx;
		int loop, count = targets.Length;
		int			index     = -1;
		float		diff;
		float		maxLongDiff    = 0;
		for (loop = 0; loop < count; loop++) {
			cx   = targets[loop].GetCollisionCenterX();
			diff = cx - cx1;
			if (diff < 0) {
				diff = -diff;
			}
			if (diff > maxLongDiff) {
				index = loop;
				maxLongDiff = diff;
			}
		}
		return targets[index];
	}

	/**
	 * 味方以外の敵をすべて返す
	 */
	public PN_UnitMovable[] GetAllTargets(List<PN_Unit> tUnitList)
	{
		// Unlike GetAnyTargets, any movable unit of the other site is included, not just monsters,
		// and there is no range limit; null when empty.
		List<PN_UnitMovable> tList = new List<PN_UnitMovable>();

		int count=tUnitList.Count;
		if( count>0 )
		{
			for( int i=0; i<count; i++ )
			{
				if( tUnitList[i] is PN_UnitMovable )
				{
					PN_UnitMovable unit=(PN_UnitMovable)tUnitList[i];
					if( unit != this && unit.site!=site )
					{
						tList.Add(unit);
					}
				}
			}
		}

		if( tList.Count==0 )
			return null;

		return tList.ToArray();
	}

	/// <summary>
	/// rMove is true only when no monster is in the forward window, so the caller knows to keep
	/// moving.
	/// </summary>
	public PN_UnitMovable IsTarget(List<PN_Unit> tUnitList, out bool rMove)
	{
		PN_UnitMovable[]	tCopyTarget;
		List<PN_UnitMovable>  units = new List<PN_UnitMovable>();

		// ターゲットたちを取ってくる
		tCopyTarget = GetAnyTargets( tUnitList, 100 );
		// 取れなかったらば
		if( tCopyTarget == null ){
			// 移動
			rMove = true;
			return null;
		}else{
			// そもそも移動しないよ
			rMove = false;
		}
		// 絞り込むべきターゲットの数
		int count = tCopyTarget.Length;
		float tx;
		float cx1;
		
		// =================
		//　オフスポットチェック
		// =================
		if(count == 1){
			// そのまま返す
			return tCopyTarget[0];
		}else{
			// The remaining steps narrow several candidates: nearest safety front, then support
			// monsters, then the smallest safetyRange, then the first left.
			cx1 = GetCollisionCenter(true).x;
			float diff, diffMin;
			diffMin = 1000000.0f;
			// 一番前を調べる
			for( int i = 0; i < count; i++) {
				// 先頭座標取得
				// 自分と敵の差分を出す
				tx = tCopyTarget[i].GetSafetyFrontX();
				diff = tx - cx1;
				if( diff < 0 )
				{
					diff = -diff;
				}
				
				if (diff < diffMin)	{
					diffMin = diff;
				}
			}
			for(int i = 0; i < count; i++)
			{
				tx = tCopyTarget[i].GetSafetyFrontX();
				diff = tx - cx1;
				if( diff < 0 )
				{
					diff = -diff;
				}
				
				// Keeps every target within 2 units of the nearest: distances 10, 11 and 15 give
				// diffMin 10, so the first two are kept.
				if(diff <= diffMin + 2 && diff >= diffMin - 2) {
					// リストにつっこむ
					units.Add(tCopyTarget[i]);
				}	
			}
			// 配列を取り直す
			tCopyTarget = units.ToArray();
			// 数を取り直す
			count = tCopyTarget.Length;
			// 終了
			if(count == 1){
				return tCopyTarget[0];
			}else{
				// Listクリア
				units.Clear();
				for(int i = 0; i < count; i++)
				{
					if (tCopyTarget[i] is PN_UnitMonster) {
						PN_UnitMonster tMonster = (PN_UnitMonster)(tCopyTarget[i]);				
						// Prefers monsters with battleType 2; exactly one is returned directly.
						if (tMonster.monster.battleType == 2) {
							units.Add(tCopyTarget[i]);
						}
					}
				}
				if (units.Count == 1) {
					return units[0];
				}else{
					// もし支援ユニットがたくさん居ても、ガードするべき相手が同じ場合は一番小さい番号のやつにする
					if(units.Count > 0) {
						tCopyTarget = units.ToArray();
						count = tCopyTarget.Length;
						// Listクリア
						units.Clear();
					}
					diffMin = 1000000.0f;
					// 一番前を調べる
					for(int i = 0; i < count; i++)	{
						if (tCopyTarget[i] is PN_UnitMonster) {
							PN_UnitMonster tMonster = (PN_UnitMonster)tCopyTarget[i];
							// 一番小さい守っている相手の範囲を調べる
							diff = tMonster.monster.safetyRange;
							if (diff < diffMin) {
								diffMin = diff;
							}
						}
					}
					for(int i = 0; i < count; i++)	{
						if (tCopyTarget[i] is PN_UnitMonster) {
							PN_UnitMonster tMonster = (PN_UnitMonster)(tCopyTarget[i]);
							// 範囲チェック
							diff = tMonster.monster.safetyRange;
							// Several with the same smallest safetyRange end in the first one in
							// list order.
							if (diff == diffMin) { 
								// リストにつっこむ
								units.Add(tCopyTarget[i]);
							}	
						}
					}
					// 配列を取り直す
					tCopyTarget = units.ToArray();
					// 数を取り直す
					count = tCopyTarget.Length;	
					// 終了
					if(count == 1){
						return tCopyTarget[0];
					}else{
						return tCopyTarget[0];	
					}
				}
			}
		}
	}

	// ターゲットがレンジ中に存在するかどうか
	public bool IsTargetInRange(PN_UnitMovable tTarget, float range)
	{
		float cx = position + mFortressData.offset.x * GetAheadSign();
		// Here the center part's x widens the window instead of shifting its start, so the window
		// differs from GetAnyTargets'.
		float cw = mFortressData.collision.x * 0.5f + range + GetCenterPosition().x;
		float cx0, cx1;
		if (GetAheadSign() > 0) {
			cx0 = cx;
			cx1 = cx + cw;
		} else {
			cx0 = cx - cw;
			cx1 = cx;
		}
		return tTarget.IsCollisionHit(cx0, cx1, false);
	}

	// ========================================
	//  main
	// ========================================

	/**
	 * いろんな処理が入ってるでかいやつ
	 */
	public override bool Action()
	{
		// 先に当たり判定は最新のものにする( camp countを最新に保ちたいため )
		position = rootView.location.x;
		// 最新のHPをUIにセットする
		UpdateLifeNow();

		// クエーク系
		if (quake < 0 || quake > 0) {
			// While quake is nonzero the fortress jitters up to 10 units either side of its site's
			// position every frame.
			ZUIView tmpView = rootView;
			float pos = mOwner.GetArmSitePosition(site);
			rootView.SetLocation(pos + UnityEngine.Random.Range(-10f, 10f), rootView.location.y);
			if (quake < 0 && lifeNow == 0) {
				// After destruction, with mExplosion set, a smoke effect spawns when wait reaches
				// 0 and wait is reset to 10, so one spawns every 11 frames.
				if (wait == 0) {
					// 低HP時の破壊しているみたいな表現するエフェクト
					if(mExplosion) {
						float siteWidth = rootView.size.x;
						float siteHeight = rootView.size.y;
						PN_Effect tEffect = new PN_Effect();
						float x = rootView.location.x + UnityEngine.Random.Range(-siteWidth / 2.0f, siteWidth / 2.0f);
						float y = UnityEngine.Random.Range(0.0f, siteHeight);
						tEffect.Create(	mOwner,
										mOwner.mSmoke,
										mOwner.GetEffectLayer(),
										site,
										x,
										this.line + rootView.location.y,
										-190.0f,
										y,
										1.0f, 1.0f, //拡大率X,Y
										1, null );
						mOwner.mEffectList.Add( tEffect );
						wait = 10;
						//! ExplosionSound
						//!SEでどかーんの音を出す
						if( mSoundCount <= 6 )
						{
							PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Explosion );
							mSoundCount++;
						}
					}
				} else {
					wait--;
				}
			}

			if (quake > 0) {
				quake--;
				// When the hit shake ends the fortress snaps back to its site position.
				if (quake == 0) {
					tmpView.SetLocation(pos, rootView.location.y);
				}
			}
		}
		// Decremented every frame and may go negative; the damage code only checks for <= 0.
		mDamegeWait--;
		
		//状態が終了しているとき
		if(terminate){
			// A terminated fortress returns false and skips smoke repositioning and death
			// handling.
			return false;
		}else{
			if ( mDeathFlag ) 
			{
				mDeathFlag = false;
				// mMurdererInfo comes from CalculateMurderInfo in the damage methods.
				mOwner.OnFortressDeadByMission(mMurdererInfo, this);
				//!要塞破壊エフェクト
				//!煙を出す
				rootView.StartCoroutine(IE_Explosion());
				PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Enemy_Fortress_Destory );
			}
			MoveSmokePos();
		}
		return true;
	}

	/// <summary>
	/// Plays a one-shot smoke animation over the fortress, switches to the break motion after 0.2
	/// seconds, and once the smoke stops sets quake to 0 and wait to -1, which ends both the shake
	/// and the explosion loop in Action.
	/// </summary>
	private IEnumerator IE_Explosion()
	{
		//煙
		SsAnimation tSmoke = PN_Resources.Load("Sprites/smoke/Animations/", "smoke2_ssa", typeof(SsAnimation)) as SsAnimation;
		//煙用のViewを作る
		ZUIView tExplosionView = rootView.AddView<ZUIView>( "ExplosionView" );
		tExplosionView.AlignmentCenter();
		tExplosionView.AnchorCenter();
		tExplosionView.SetSize( 96.0f, 96.0f );
		tExplosionView.SetScale( 2.0f, 2.0f );
		//煙用のViewをSSを再生する
		SsSprite tExpSprite = tExplosionView.gameObject.AddComponent<SsSprite>();
		tExpSprite.Animation = tSmoke;
		tExpSprite.PlayAtStart = true;
		tExpSprite.PlayCount = 1;
		tExpSprite.Play();
		
		yield return new WaitForSeconds(0.2f);
		
		PN_FortressSprite tSprite = mOwner.mFortressSpritePool[mFortressData.sprite];
		// Fortresses with no break animation just have their figure animation cleared.
		if (tSprite.Break == null) {
			SsSprite tSsSprite = figureView.gameObject.GetComponent<SsSprite>();
			tSsSprite.Animation = null;
		} else {
			PlayAnimation(5, 0, false);
		}
		PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Enemy_Fortress_Destory );
		PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Limit_Count );
		while (true) {
			if (!tExpSprite.IsPlaying()) {
				break;
			}
			yield return null;
		}
		quake = 0;
		wait = -1;
		
		yield return null;
	}
	
	/**
	 * 死に関わる以外のUI上以外にかかるステートをいれる
	 * 0	モーション再生時のタイミング
	 * 1	load完了したらSE流す処理やるよ
	 */
	public void SetUnitState(int tState)
	{
		// Stores into mUnitState.
		mUnitState = tState;
	}


	/**
	 * 破壊演出
	 */
	public void MakeExplosion()
	{
		// Only sets the flag; the effects are spawned by Action while the fortress is destroyed.
		mExplosion = true;
	}
	
	public void ExecSkill( PN_Battle tBattele)
	{
		// Plays the attack motion, which also marks the skill as in use, then listens for
		// user-data keys on the shot part.
		mOwner = tBattele;
		PlayAnimation(4, 1);
		SsSprite tSsSprite = figureView.gameObject.GetComponent<SsSprite>();
		SsPart tPart = tSsSprite.GetPart("shot");
		if(tPart != null){
			Debug.Log("tPart = " + tPart);
			tPart.OnUserDataKey+=DelegateSkillKeyFrameCallback;
		}
	}

	private void DelegateSkillKeyFrameCallback(SsPart part, SsAttrValueInterface value)
	{
		// Shots fire only in game states 2 and 5; in any other state the key is logged and
		// ignored.
		if (mOwner.mGameState == 2
			||mOwner.mGameState == 5 ) {
			SsUserDataKeyValue v = (SsUserDataKeyValue)value;
			// A key named "shot_start" or carrying number 1 updates the skill gauge and fires a
			// bullet from mOwner.mUnitFortress[0]; "shot_end" does nothing.
			if (v.String == "shot_start" || v.Num == 1) {
				mOwner.battleSkill.Update((int)mOwner.skillPowerNow, (int)mOwner.skillPowerMax);
				mOwner.balletMan.CreateFortressBallet(mOwner, mOwner.GetCharacterLayer(), mOwner.mUnitFortress[0], GetFortressSkillId(mFortressData));
			} else if (v.String == "shot_end") {
			}
		} else {
			Debug.Log("Exec Cannon Skill. Not GameState !=__GAME_STATE_WAVEDOING && __GAME_STATE_CONTINUE");
			return ;
		}

	}
	
	public ballet.balletKind GetFortressSkillId(PN_P_FortressData tData)
	{
		// Maps skill_id 1 to 8 to bullet kinds; any other id gives __NONE.
		switch(tData.master.skill_id)
		{
			case 1:
				return ballet.balletKind.__ElectricFan;
			case 2:
				return ballet.balletKind.__Bomb;
			case 3:
				return ballet.balletKind.__Magnifier;
			case 4:
				return ballet.balletKind.__HomingMissile;
			case 5:
				return ballet.balletKind.__LASER;
			case 6:
				return ballet.balletKind.__Hypnogenesis;
			case 7:
				return ballet.balletKind.__BigLight;
			case 8:
				return ballet.balletKind.__TransferMachine;
			default:
				return ballet.balletKind.__NONE;
		}
	}
	
	/*	毎回使うのでここにおいとくことにしました	*/
	public bool skillInUse {
		get {
			return 	mSkillInUse;
		}
	}
	
	/**
	 * 塔を作る
	 */
	public void Create(	PN_Battle tOwner,
						PN_P_FortressData tFortress,
						ZUIView tBG,
						int tSite,
						float x, float y,
						SsAnimation tUnitShadow,
						int hp )
	{
		// Owner, site and data must be set first: the view names, the sprite pool lookup and the
		// smoke setup all read them.
		mOwner = tOwner;
		site = tSite;
		mFortressData = tFortress;
		
		//! 塔を生成
		if (site == 0) {
			rootView = tBG.AddView<ZUIView>("PlayerTower");
		} else {
			rootView = tBG.AddView<ZUIView>("EnemyTower");
		}
		float tx = tFortress.collision.x;
		float ty = tFortress.collision.y;
		rootView.AlignmentCenterTop();
		rootView.AnchorCenter();
		
		// 塔位置をセット
		rootView.SetSize(tx, ty);
		// 塔のセンターを床の下中央にもっていく
		rootView.SetCenter(0.5f, 1.0f);	// この会の基本位置は「床の上」中央
		rootView.SetScale( 1.0f, 1.0f, 1.0f);		
		position = x;
		line = y;
		// Root y is the line offset by 728; depth -10 is nudged by the negated facing sign.
		rootView.SetLocation( x, 728.0f + y );
		rootView.depth = -10.0f + GetAheadSign() * (-1);
		
		// キャラクターを生成
		figureView = rootView.AddView<ZUIView>("Figure");
		figureView.AlignmentCenterBottom();
		figureView.AnchorCenterBottom();
		figureView.SetSize(96.0f, 96.0f);//ここで画像位置は最終決定いる
		figureView.SetCenter(0.5f, 1);
		figureView.SetScale(tFortress.scale, tFortress.scale, 0.01f);
		//! 高さを計算する
		figureView.SetLocation(0, -tFortress.height);
		figureView.depth = 0;
		height = tFortress.height;

		// backupデータを渡す
		mSsSprite = figureView.gameObject.AddComponent<SsSprite>();
		mSsSprite.hFlip = GetFigureSign();
		PlayAnimation(0, 0, false);
		// 破壊スモーク情報を作りだす
		makeDestroySmoke();
		// fortress_idに__NON_FORTRESSの値が入っていたら、シャドウとHPバーをセットしない
		if ( tFortress.fortress_id != __NON_FORTRESS ) {
			//! シャドウ作成
			shadowView = tBG.AddView<ZUIView>("Shadow");
			shadowView.AlignmentCenterTop();
			shadowView.AnchorCenter();
			shadowView.SetSize(96.0F, 16.0F);//位置はここで決まる
			// The shadow widens with the collision width: 192 gives 1.5 × 2 = 3.0 on x.
			shadowView.SetScale(1.5f * (tFortress.collision.x/96.0F), 2.0F, 1.0f);
			shadowView.SetLocation(rootView.GetLocation());
			shadowView.depth = 0;
			SsSprite cShadowSsObject = shadowView.gameObject.AddComponent<SsSprite>();
			cShadowSsObject.hFlip = GetFigureSign();
			cShadowSsObject.Animation = null;
			cShadowSsObject.Animation = tUnitShadow;
			cShadowSsObject.PlayAtStart = false;
			cShadowSsObject.PlayCount = 0;
			cShadowSsObject.Play();
			//! HP作成
			lifeMax = hp;
			if (site == 0 && mOwner.isResumeUsed) {
				// The player's fortress resumes with its saved HP when resume data is in use.
				lifeNow = mOwner.resumeData.fortressHp;
			} else {
				// 一先ずHP満タンで
				lifeNow = lifeMax;
			}
			SetUnitState(0);
			
			// HPバー
			float yOffset = 20.0f;		// HPバーをどれだけ下げるか
			mUnitBar = new PN_UnitHpBar();
			// The bar sits 20 below the top of the collision box and starts fully transparent.
			mUnitBar.Create(mOwner, rootView, 0.0f, -mFortressData.collision.y + yOffset, 160, 20);
			mUnitBar.mHpBar.alpha = 0.0f;	// まず非表示にしておく
			mUnitBar.mHpBar.name = ( site == 0 ) ? "PlayerTowerHpBar" : "EnemyTowerHpBar";
		} else {
			mInvisibleFlg = true;
			lifeMax = 65535.0f;
			lifeNow = lifeMax;
		}
	}
	
	/**
	 * 高さをセットする
	 */
	protected override void SetHeight(float h)
	{
		if (figureView != null) {
			// The extra height h is added on top of the fortress's own height.
			figureView.SetLocation(0, -mFortressData.height - h);
		}
	}
	
	/**
	 * HPを全回復する
	 */
	public override void RecoverFull()
	{
		lifeNow = lifeMax;
		quake = 0;
		if (mSmokeArray != null) {
			for (int i = 0; i < mSmokeArray.Length; i++) {
				// Smokes are hidden so they can switch on again as HP falls.
				mSmokeArray[i].SetActive(false);
			}
		}
		StopFortressSe();
		PN_FortressSprite tSprite = mOwner.mFortressSpritePool[mOwner.ownFortress.mFortressData.sprite];
		// Returns to idle unless the current animation is the attack animation of
		// mOwner.ownFortress's sprite entry.
		if (GetSprite().Animation != tSprite.attack) {
			PlayAnimation(0, 0);
		}
	}
}
