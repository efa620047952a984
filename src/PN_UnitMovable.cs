using System;
using UnityEngine;

/// <summary>
/// Movableなユニット基底クラス
/// </summary>
public class PN_UnitMovable : PN_Unit
{
	/// <summary>
	/// スキル発動タイミング
	/// </summary>
	public enum eSkillInvocationType
	{
		__ATTACK_INVOCATION = 0,	// 攻撃時
		__POISON_INVOCATION,		// 毒攻撃時
		__DESTRUCT_INVOCATION,		// 撃破時
	}

	//
	//	体力周り
	//

	/// <summary>
	/// 現在体力
	/// </summary>
	protected float lifeNow;
	
	/// <summary>
	/// 最大体力
	/// </summary>
	public float lifeMax;
	
	/// <summary>
	/// ユニット状態
	/// </summary>
	public int mUnitState;
        	
	// 待ち状態
	protected int wait;

	// ダメージを与えた時間
	protected int mDamegeWait;
	
	// ルナフレーム用フラグ
	protected bool mZombiFlg;
	
	//ミッション用倒した時の敵情報
	public PN_Battle.PN_Battle_Mission_MurdererInfo mMurdererInfo = new PN_Battle.PN_Battle_Mission_MurdererInfo();
	
	/// <summary>
	/// This gives outside code read-only access; subclasses change lifeNow directly.
	/// </summary>
	public float GetLifeNow
	{
		get { return this.lifeNow; }
	}

    /// <summary>
    /// ダメージを受ける処理
    /// </summary>
    /// <param name="tVictimizer">攻撃した相手</param>
    /// <param name="tDamage">ダメージ値</param>
    /// <param name="tDamegeKind">毒状態（0:通常 1:毒）</param>
    /// <param name="knockbackFlg">ノックバックフラグ</param>
    /// <param name="tUnitKind">ユニットKind</param>
    /// <returns>処理結果</returns>
    public virtual bool ReceiveDamage(PN_UnitMovable tVictimizer, float tDamage, int tDamegeKind, bool knockbackFlg, int tUnitKind)
    {
        // The base damage hooks do nothing and report true; only subclasses apply damage or
        // knockback.
        return true;
    }

    /// <summary>
    /// ノンエフェクトのダメージ
    /// </summary>
    /// <param name="tVictimizer"></param>
    /// <param name="tDamage"></param>
    /// <returns>処理結果</returns>
    public virtual bool ReceiveNonEffectDamage(PN_UnitMovable tVictimizer, float tDamage)
    {
        return true;
    }

    /// <summary>
    /// ダメージを受ける処理　大砲用
    /// </summary>
    /// <param name="tVictimizer">攻撃した相手</param>
    /// <param name="tDamage">ダメージ値</param>
    /// <param name="tDamegeKind">毒状態（0:通常 1:毒）</param>
    /// <param name="knockbackFlg">ノックバックフラグ</param>
    /// <param name="wait">大砲のノックバックフレーム数</param>
    /// <returns>処理結果</returns>
    public virtual bool ReceiveDamageByCannon(PN_UnitMovable tVictimizer, float tDamage, int tDamegeKind, bool knockbackFlg, int wait )
    {
        return true;
    }
    
    /// <summary>
    /// ノックバックとダメージを受ける処理
    /// </summary>
    /// <param name="tVictimizer">攻撃した相手</param>
    /// <param name="tDamage">受けるダメージ値</param>
    /// <param name="tDamegeKind">ダメージの種類</param>
    /// <param name="knockbackFlg">ノックバックを行うフラグ</param>
    /// <param name="wait">ノックバックを行う時間</param>
    /// <returns>あたり判定用</returns>
    public virtual bool ReceiveDamageAndForceKnockback( PN_UnitMovable tVictimizer, float tDamage, int tDamegeKind, bool knockbackFlg, int wait )
    {
        return true;
    }

	/// <summary>
	/// 生存チェック
	/// </summary>
	/// <returns>生存していたらtrue</returns>
	public bool IsAlive()
	{
        //ゾンビ状態なら生存中
        if (this.mZombiFlg == true)
        {
            return true;
        }

        // The zombie flag is checked first, so a zombie unit counts as alive even when lifeNow is
        // zero or below.
        if (this.lifeNow <= 0)
	    {
			// Zero life counts as dead, not only negative life.
			return false;	
	    }
	    
	    return true;
	}
	
	/// <summary>
	/// 体力が削られているかのチェック
	/// </summary>
	/// <returns>削られていたらTrue</returns>
	public bool checkDamege()
	{
		// This is an exact float comparison, so any gap from lifeMax counts as damaged, including
		// life above the maximum.
		if (this.lifeNow != this.lifeMax) {
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// 与えられたhp以下かを判定
	/// </summary>
	/// <param name="hp">比較判定のhp</param>
	/// <returns>与えられたhp以下だったら</returns>
	public bool checkLife(int hp)
	{
		// The limit is inclusive and the int is widened to float: with hp 100, a life of exactly
		// 100.0 returns true.
		if (this.lifeNow <= hp) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// コリジョン用座標Xを取得する
	/// </summary>
	/// <returns>コリジョン用座標X</returns>
	public virtual float GetCollisionCenterX()
	{
		// The base collision queries return zero, an empty rect or no hit, so a unit without
		// overrides is never hit.
		return 0f;
	}
	
	/// <summary>
	/// コリジョン用座標Yを取得する
	/// </summary>
	/// <returns>コリジョン用座標Y</returns>
	public virtual float GetCollisionCenterY()
	{
		return 0f;
	}
    
	/// <summary>
	/// ユニット前方座標を取得する
	/// </summary>
	/// <returns>ユニット前方座標</returns>
	public virtual float GetCollisionFrontX()
	{
		return 0f;
	}
	
	/// <summary>
	/// 後方のあたり判定を取得する
	/// </summary>
	/// <returns>後方の座標</returns>
	public virtual float GetCollisionBackX()
	{
		return 0f;
	}
	
	/// <summary>
	/// 当たっているかどうかを判定する
	/// </summary>
	/// <param name="x0">オーラ座標0</param>
	/// <param name="x1">オーラ座標1</param>
	/// <param name="flag">idの左右</param>
	/// <returns>当たっていたらtrue</returns>
	public virtual bool IsCollisionHit( float x0, float x1, bool flag)
	{
		return false;	
	}
	
	/// <summary>
	/// ユニットが当たっているかどうかを判定する
	/// </summary>
	/// <param name="centerX">判定する相手の中心X座標</param>
	/// <param name="centerY">判定する相手の中心Y座標</param>
	/// <param name="width">判定する相手の半径(幅)</param>
	/// <param name="height">判定する相手の半径(高さ)</param>
	/// <param name="flag">ユニットの左右</param>
	/// <returns>当たっていたらtrue</returns>
	public virtual bool IsCollisionHit(float centerX, float centerY, float width, float height, bool flag)
	{
		return false;
	}
	
	/// <summary>
	/// ユニット自信のあたり判定を取得する
	/// </summary>
	/// <returns>ユニット自信のあたり判定</returns>
	public virtual Rect GetCollisionRect()
	{
		return default(Rect);
	}
	
	/// <summary>
	/// 矩形と線分が交差しているかどうかを判定する。
	/// </summary>
	/// <param name="tLocatorNow">
	/// A <see cref="Vector2"/>
	/// </param>
	/// <param name="tLocatorPrev">
	/// A <see cref="Vector2"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public virtual bool IsIntersectionLineToRect(Vector2 tLocatorNow, Vector2 tLocatorPrev)
	{
		return false;
	}
	
	/// <summary>
        /// 前方座標を取得する
        /// </summary>
        /// <returns>前方座標</returns>
	public virtual float GetSafetyFrontX()
	{
		return 0f;
	}
	
	/// <summary>
	/// 吹き出し座標を取得する
        /// </summary>
        /// <param name="rootFlg">ルートフラグ</param>
        /// <returns>吹き出し座標</returns>
	public virtual Vector2 GetBallonPosition(bool rootFlg)
	{
		return new Vector2(0f,0f);
	}

	/// <summary>
	/// スキルのラベルを表示
	/// </summary>
	/// <param name="tLabel">
	/// A <see cref="System.String"/>
	/// </param>
	/// <param name="tColor">
	/// A <see cref="System.UInt32"/>
	/// </param>
	public void SetSkillLabelEffect(String tLabel, uint tColor, float tScale) {

		// 表示位置を取得する。
		Vector2 tPos = GetScreenLocation();
		
		// サウンド
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Level_up, 1.0f, tPos.x/480.0f);
		
		string petName = "SkillEffect";
        
		// The label is added under rootView with the fixed name "SkillEffect". The sound above
		// pans by screen x divided by 480, so x = 240 gives 0.5.
		ZUILabel tLabelView = rootView.AddView<ZUILabel>(petName);
		// 表示位置を設定する。
		tLabelView.AlignmentCenterBottom();
		// アンカー位置を設定する。
		tLabelView.AnchorCenterBottom();
		// テキストを設定する。
		tLabelView.SetText(tLabel);
		// エフェクト効果を設定する
		tLabelView.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		// エフェクトの色を設定する
		tLabelView.SetEffectColor(tColor);
		// フォントサイズを設定する。
		tLabelView.SetFontSize(24f*tScale);
		// フォントアスペクト比、フォントズレを設定する。
		tLabelView.SetFontAspect(0.8f, 1f);
		// 描画順を設定する。
		tLabelView.depth = -20.0f;

		// This runs after styling, so a subclass override can place the label. The base version
		// leaves it where AddView put it.
		this.SetSetSkillLabelEffectLocation(tLabelView);

		// MWトランジションを取得する。
		ZUITransition tTransition = tLabelView.transition;

		// MWモーションを作成する。
		ZUIMotion tMotion = ZUIMotion.CreateInstance<ZUIMotion>();

		// モーション時間を設定する。
		tMotion.duration = 1.0f;

		// 移動モーションを設定する。
		tMotion.location.enabled = true;
		// The motion is relative to the placed position. It moves the label 64 units along y over
		// one second at a linear rate, then autoDestroy removes it.
		tMotion.location.start	= new Vector2(0f, 0f);	// 開始値
		tMotion.location.end	= new Vector2(0f, -64f);	// 終了値
		tMotion.location.curve	= ZUICurve.Linear;
		tMotion.location.place	= ZUIPlace.Relative;

		// 自動で消滅するように設定する。
		tTransition.autoDestroy = true;

		// トランジション情報を再生する。
		tTransition.Play("pop", tMotion);
	}
	
	/// <summary>
	/// ユニットを倒した相手の情報を記録する
	/// </summary>
	/// <param name="tVictimizer">ダメージを与えたエネミー</param>
	protected void CalculateMurderInfo(PN_UnitMovable tVictimizer)
	{
		//誰にやられたか？
		if (tVictimizer == null)
		{
			return;
		}

		// Both casts are tested on their own; if the attacker is neither type, the record keeps
		// its earlier values. A null attacker returns early and also leaves the record unchanged.
		PN_UnitMonster monsterVictimizer = tVictimizer as PN_UnitMonster;
		if (monsterVictimizer != null)
		{
			//ヘルプか
			this.mMurdererInfo.isHelp = monsterVictimizer.helper;

			//ランク
			this.mMurdererInfo.rank = monsterVictimizer.monster.boost;

			//属性
			this.mMurdererInfo.element = monsterVictimizer.monster.element;
			
			//進化
			this.mMurdererInfo.evolution = monsterVictimizer.monster.master.evolution_rank;
			
			//レア
			this.mMurdererInfo.rarity = monsterVictimizer.monster.rarity;

			//キャラの種類
			this.mMurdererInfo.unitType = monsterVictimizer.monster.battleType;

			//特殊なので大きいか
			this.mMurdererInfo.isBig = monsterVictimizer.isBig;

			//特殊なので砦スキルでやられてないかを取る
			this.mMurdererInfo.fortressSkillType = ballet.balletKind.__NONE;
		}

		// For a fortress attacker only the skill type and element are overwritten; the other
		// fields keep whatever they held before.
		PN_UnitFortress fortressVictimizer = tVictimizer as PN_UnitFortress;
		if (fortressVictimizer != null)
		{
			//特殊なので砦スキルでやられたか
			this.mMurdererInfo.fortressSkillType = fortressVictimizer.GetFortressSkillId(fortressVictimizer.mFortressData);

			//特殊な見方なので属性0にしておく
			this.mMurdererInfo.element = 0;
		}
	}

	/// <summary>
	/// ラベルエフェクトの表示位置を設定
	/// </summary>
	/// <param name="tLabelView"></param>
	protected virtual void SetSetSkillLabelEffectLocation(ZUILabel tLabelView)
	{

	}
	
	/// <summary>
	/// HPの全快
	/// </summary>
	public virtual void RecoverFull()
	{
		
	}
	
	/// <summary>
	/// ユニットのKill
	/// </summary>
	public virtual void Kill()
	{
		
	}

	/// <summary>
	/// ユニットのフレームごとに使う数値だったりを更新する
	/// </summary>
	public virtual void UpdateLifeNow()
	{
		
	}
}
