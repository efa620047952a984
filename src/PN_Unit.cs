/*
 * Base for a battle unit: it holds the unit's root, figure and shadow views, its SsSprite and its
 * side, and converts positions between battle and screen space. Subclasses fill in the hooks left
 * empty here: SetAnimation maps a motion number to a clip, and there are effect pause, start and
 * speed hooks, SetHeight, Action and the collision getters. Animation calls act on the figure's
 * sprite and on the shadow's sprite where a shadow exists. SetAnimationSpeed stores the speed that
 * later PlayAnimation calls reuse.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

public class PN_Unit
{
	protected PN_Battle mOwner;

	/// <summary>
	/// Site 0 faces forward (ahead sign +1, figure sign true) and 1 is the enemy; any other value
	/// gets ahead sign -1 in GetAheadSign but is not an enemy to isEnemy.
	/// </summary>
	public int site;

	public int mDeckIndex;

	public ZUIView rootView;

	protected ZUIView translateView;

	public ZUIView figureView;

	protected ZUIView shadowView;

	protected SsSprite mSsSprite;

	public ZUIView debugCollisionView;

	public bool mActionDisable;

	public float position;

	public float line;

	protected float height;

	/// <summary>
	/// Read by both PlayAnimation paths and kept current by SetAnimationSpeed.
	/// </summary>
	protected float mAnimationSpeed = 1f;

	// ユニット状態 (mUnitState の値、GameSys.Unit.unitState と同じ番号)
	public const int STATE_APPEAR = (int)GameSys.Unit.unitState.__STATE_APPEAR;			// 出現中
	public const int STATE_DISABLE = (int)GameSys.Unit.unitState.__STATE_APPEAR;		// 出現中(対象外)
	public const int STATE_IDLE = (int)GameSys.Unit.unitState.__STATE_WAIT;				// 待機中
	public const int STATE_MOVE = (int)GameSys.Unit.unitState.__STATE_WALK;				// 移動中
	public const int STATE_IDLE_ATTACK = (int)GameSys.Unit.unitState.__STATE_STANCE;	// 攻撃待機中
	public const int STATE_ATTACK = (int)GameSys.Unit.unitState.__STATE_ATTACK;			// 攻撃中
	public const int STATE_PARALYSIS = (int)GameSys.Unit.unitState.__STATE_PARALYZED;	// 麻痺
	public const int STATE_FREEZE_START = (int)GameSys.Unit.unitState.__STATE_FREEZE;	// 凍結
	public const int STATE_FREEZE_END = (int)GameSys.Unit.unitState.__STATE_FROZEN;		// 凍結緩和
	public const int STATE_QUAKE = (int)GameSys.Unit.unitState.__STATE_QUAKE;			// 地震
	public const int STATE_MOVE_STOP_STOP = (int)GameSys.Unit.unitState.__STATE_STOPTIME;	// 時間停止
	public const int STATE_CYCLONE = (int)GameSys.Unit.unitState.__STATE_CYCLONE;		// 竜巻
	public const int STATE_KNOCKBACK = (int)GameSys.Unit.unitState.__STATE_HIT;			// ノックバック中
	public const int STATE_DEAD = (int)GameSys.Unit.unitState.__STATE_DEATH;			// 死亡移動中
	public const int STATE_ROLLING_ATTACK = (int)GameSys.Unit.unitState.__STATE_ROLLING_ATTACK;

	public bool isEnemy
	{
		get
		{
			return this.site == 1;
		}
	}

	public void PlayAnimation(int tMotionNumber, int tLoop)
	{
		this.PlayAnimation(tMotionNumber, tLoop, false);
	}

	/// <summary>
	/// Returns before touching the sprite when the figure view or its game object is gone; the
	/// subclass's SetAnimation picks the clip, and playback restarts at the stored speed without
	/// the owner's game speed.
	/// </summary>
	public void PlayAnimation(int tMotionNumber, int tLoop, bool tReverse)
	{
		if (this.figureView == null)
		{
			Debug.LogWarning("figureView\u3000is null");
			return;
		}
		if (this.figureView.gameObject == null)
		{
			return;
		}
		if (this.mSsSprite != null)
		{
			this.SetAnimation(this.mSsSprite, tMotionNumber);
			this.mSsSprite.PlayAtStart = false;
			this.mSsSprite.PlayCount = tLoop;
			this.mSsSprite.Speed = this.mAnimationSpeed;
			this.mSsSprite.Play();
			if (!tReverse)
			{
				this.mSsSprite.SetPlayDirection(SsAnimePlayDirection.Forward, false);
			}
			else
			{
				this.mSsSprite.SetPlayDirection(SsAnimePlayDirection.Reverse, false);
			}
		}
	}

	protected virtual void SetAnimation(SsSprite tSsSprite, int tMotionNumber)
	{
	}

	/// <summary>
	/// Unlike the motion-number overload, speed here is the owner's gameSpeed times
	/// mAnimationSpeed, so 2 × 0.5 plays at 1, and the play direction is not set.
	/// </summary>
	public void PlayAnimation(SsAnimation tAnimation, int tLoop)
	{
		if (this.mSsSprite != null)
		{
			this.mSsSprite.Animation = null;
			this.mSsSprite.Animation = tAnimation;
			this.mSsSprite.Speed = this.mOwner.gameSpeed * this.mAnimationSpeed;
			this.mSsSprite.PlayAtStart = false;
			this.mSsSprite.PlayCount = tLoop;
			this.mSsSprite.Play();
		}
	}

	public bool IsPlayAnimation()
	{
		return !(this.mSsSprite == null) && this.mSsSprite.IsPlaying();
	}

	public void PauseAnimation()
	{
		if (this.figureView != null)
		{
			this.mSsSprite.Pause();
		}
		if (this.shadowView != null)
		{
			SsSprite component = this.shadowView.gameObject.GetComponent<SsSprite>();
			component.Pause();
		}
		this.PauseEffectAnimation();
	}

	protected virtual void PauseEffectAnimation()
	{
	}

	public void StartAnimation()
	{
		if (this.figureView != null)
		{
			SsSprite component = this.figureView.gameObject.GetComponent<SsSprite>();
			component.Play();
		}
		if (this.shadowView != null)
		{
			SsSprite component2 = this.shadowView.gameObject.GetComponent<SsSprite>();
			component2.Play();
		}
		this.StartEffectAnimation();
	}

	protected virtual void StartEffectAnimation()
	{
	}

	/// <summary>
	/// Stored first so later PlayAnimation calls keep this speed; the shadow's sprite gets the same
	/// speed to stay in step with the figure.
	/// </summary>
	public void SetAnimationSpeed(float tSpeed)
	{
		this.mAnimationSpeed = tSpeed;
		if (this.figureView != null)
		{
			SsSprite component = this.figureView.gameObject.GetComponent<SsSprite>();
			component.Speed = tSpeed;
		}
		if (this.shadowView != null)
		{
			SsSprite component2 = this.shadowView.gameObject.GetComponent<SsSprite>();
			component2.Speed = tSpeed;
		}
		this.SetEffectAnimationSpeed(tSpeed);
	}

	protected virtual void SetEffectAnimationSpeed(float tSpeed)
	{
	}

	public SsSprite GetSsSpriteView()
	{
		if (this.figureView != null)
		{
			return this.mSsSprite;
		}
		return null;
	}

	public virtual bool Action()
	{
		return false;
	}

	public Vector2 GetScreenLocation()
	{
		// Screen x is the offset from mLocationMoveX scaled by mScaleMove: x 500, move 100 and
		// scale 0.5 give 200. Y is measured from twice centerLocationY, scaled, then shifted back
		// by centerLocationY.
		float x = (this.rootView.location.x - this.mOwner.mLocationMoveX) * this.mOwner.mScaleMove;
		float y = (this.rootView.location.y - this.mOwner.centerLocationY * 2f) * this.mOwner.mScaleMove + this.mOwner.centerLocationY;
		return new Vector2(x, y);
	}

	public Vector2 GetScreenLocationForTreasure()
	{
		// 215 is divided by the scale before scaling, so the result lands 215 screen units left of
		// GetScreenLocation: at scale 0.5 it removes 430 world units.
		float x = (this.rootView.location.x - this.mOwner.mLocationMoveX - 215f * (1f / this.mOwner.mScaleMove)) * this.mOwner.mScaleMove;
		float y = (this.rootView.location.y - this.mOwner.centerLocationY * 2f) * this.mOwner.mScaleMove + this.mOwner.centerLocationY;
		return new Vector2(x, y);
	}

	public float GetScreenLocationX()
	{
		// Adds half the root-of-root width to the scaled x: width 1000 and scaled x 200 give 700.
		float x = this.mOwner.rootOfRoot.GetSize().x * 0.5f;
		float tLocationX = (this.rootView.location.x - this.mOwner.mLocationMoveX) * this.mOwner.mScaleMove;
		return tLocationX + x;
	}

	public virtual Vector2 GetCollisionCenter(bool localFlg)
	{
		return new Vector2(0f, 0f);
	}

	public virtual Vector2 GetCollisionCenter()
	{
		return new Vector2(0f, 0f);
	}

	public virtual Vector2 GetHitPosition()
	{
		return new Vector2(0f, 0f);
	}

	public void SetScale(float s)
	{
		if (this.figureView != null)
		{
			this.figureView.SetScale(s, s, 0.1f);
		}
		if (this.shadowView != null)
		{
			// The shadow takes the new scale in x only and keeps y at 1.
			this.shadowView.SetScale(s, 1f, 0.1f);
		}
	}

	public void SetPosition(float x)
	{
		this.rootView.SetLocation(x, this.rootView.location.y);
		this.position = x;
		if (this.shadowView != null)
		{
			this.shadowView.SetLocation(this.rootView.GetLocation());
		}
	}

	public void SetPosition(float x, float h)
	{
		this.rootView.SetLocation(x, this.rootView.location.y);
		this.position = x;
		if (this.shadowView != null)
		{
			this.shadowView.SetLocation(this.rootView.GetLocation());
		}
		this.SetHeight(h);
	}

	public void SetPotisionForceShadowPos(float x, float h)
	{
		this.rootView.SetLocation(x, this.rootView.location.y);
		this.position = x;
		if (this.shadowView != null)
		{
			// The shadow goes h below the root rather than at it: root y 300 and h 40 put it at y
			// 260.
			Vector2 location = new Vector2(x, this.rootView.location.y - h);
			this.shadowView.SetLocation(location);
		}
		this.SetHeight(h);
	}

	protected virtual void SetHeight(float h)
	{
	}

	public float GetPosition()
	{
		return this.rootView.location.x;
	}

	public void Destroy()
	{
		// The shadow has its own game object, so it is destroyed separately.
		UnityEngine.Object.Destroy(this.rootView.gameObject);
		if (this.shadowView != null)
		{
			UnityEngine.Object.Destroy(this.shadowView.gameObject);
		}
	}

	public float GetAheadSign()
	{
		if (this.site == 0)
		{
			return 1f;
		}
		return -1f;
	}

	public bool GetFigureSign()
	{
		return this.site == 0;
	}

	public void SetHidden(bool hidden)
	{
		this.rootView.SetActive(!hidden);
	}

	public SsSprite GetSprite()
	{
		return this.figureView.gameObject.GetComponent<SsSprite>();
	}

	public Vector2 GetPartPosition(bool rootFlg, string tPartName, float tScale)
	{
		SsPart ssPart = this.mSsSprite.GetPart(tPartName);
		if (ssPart == null)
		{
			return Vector2.zero;
		}
		Transform transform = ssPart.CreateTransform();
		float tPartX = transform.localPosition.x;
		float tPartY = transform.localPosition.y;
		// Adds each ancestor's local offset up to, but not including, the part named "root": a
		// part at (10, 5) under a parent at (20, -5) sums to (30, 0), or (60, 0) at tScale 2.
		while (ssPart._parent != null && !(ssPart._parent._res.Name == "root"))
		{
			Transform transform2 = ssPart._parent.CreateTransform();
			tPartX += transform2.localPosition.x;
			tPartY += transform2.localPosition.y;
			ssPart = ssPart._parent;
		}
		tPartX *= tScale;
		tPartY *= tScale;
		float tRootX = 0f;
		float tRootY = 0f;
		if (rootFlg)
		{
			tRootX = this.rootView.location.x;
			tRootY = this.rootView.location.y;
		}
		// Y is negated and x is multiplied by minus the ahead sign, so site 0 mirrors x: (60, 0)
		// becomes (-60, 0), and with rootFlg and the root at (400, 300) the result is (340, 300).
		return new Vector2(tRootX + tPartX * (this.GetAheadSign() * -1f), tRootY + tPartY * -1f);
	}
}
