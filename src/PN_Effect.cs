/*
 * Battle effect object. Create builds a root view at (x, y) with a scaled figure child lifted by h
 * that runs a sprite, plus an optional shadow view on the background that follows the root.
 * Subclasses hook in through Prepare and DestroyEx, and attack effects are configured through
 * CreateAttackEffect. Each frame, Action counts down mTimer; when collisions are enabled,
 * GetCollision looks for a "hit" part in the current sprite and damages the fortress, or the
 * monsters whose box it overlaps. Move and SetLocation keep position and shadow in step with the
 * root. Destroy flags the effect and removes both views.
 */
using System;
using UnityEngine;

public class PN_Effect
{
	public enum __hitState
	{
		/// <summary>
		/// Values 1–3 match the hit types GetCollision derives from the "hit", "hit_high" and
		/// "hit_low" parts.
		/// </summary>
		__HIT_NORMAL = 1,
		__HIT_HIGH,
		__HIT_LOW
	}

	public enum __hitTarget
	{
		/// <summary>
		/// Used as bits: __MONSTER_AND_FORTRESS equals __MONSTER | __FORTRESS, and GetCollision
		/// tests the __FORTRESS bit with a mask.
		/// </summary>
		__NO_TARGET,
		__MONSTER,
		__FORTRESS,
		__MONSTER_AND_FORTRESS
	}

	protected PN_Battle mOwner;

	/// <summary>
	/// -1 means no limit. A positive value is decremented on each Action, and Action ends the
	/// effect once it reaches 0.
	/// </summary>
	public int mTimer = -1;

	public ZUIView mBG;

	public ZUIView rootView;

	public ZUIView figureView;

	public ZUIView shadowView;

	public ZUIView debugCollisionView;

	public ZUIImage debugCollisionImage;

	/// <summary>
	/// position follows the root's x through Move and SetLocation. height is how far the figure is
	/// lifted above the root.
	/// </summary>
	public float position;

	public float line;

	public float height;

	private bool mDestoryFlag;

	public bool mCollisionFlg;

	protected int mHitEffect;

	protected float mDamage;

	protected float mKnockBack;

	protected SsSprite ssSprite;

	protected float mAttackEffectScale;

	protected __hitTarget mHitTarget;

	protected PN_UnitBoss mOwnerBoss;

	private SsPart mDefaultHitPart;

	public bool haveBeenDestroyed
	{
		get
		{
			return mDestoryFlag;
		}
	}

	public PN_UnitBoss ownerboss
	{
		set
		{
			mOwnerBoss = value;
		}
	}

	public void Create(PN_Battle tOwner, SsAnimation tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, float h, float sx, float sy, int tLoop, SsAnimation tUnitShadow)
	{
		mOwner = tOwner;
		rootView = tBG.AddView<ZUIView>("Effect");
		rootView.AlignmentCenterTop();
		rootView.AnchorCenter();
		rootView.SetSize(96f, 96f);
		rootView.SetCenter(0.5f, 0.5f);
		rootView.SetScale(1f, 1f, 1f);
		position = x;
		line = y;
		rootView.SetLocation(x, y);
		rootView.depth = depth;
		figureView = rootView.AddView<ZUIView>("Figure");
		figureView.AlignmentCenter();
		figureView.AnchorCenter();
		figureView.SetSize(96f, 96f);
		figureView.SetCenter(0.5f, 0.5f);
		figureView.SetScale(sx, sy, 0.1f);
		figureView.SetLocation(0f, 0f - h);
		figureView.depth = 0f;
		height = h;
		SsSprite ssSprite = figureView.gameObject.AddComponent<SsSprite>();
		this.ssSprite = ssSprite;
		// Site 0 mirrors the sprite horizontally; every other site draws it unflipped.
		if (tSite == 0)
		{
			ssSprite.hFlip = true;
		}
		else
		{
			ssSprite.hFlip = false;
		}
		if (tAnimation != null)
		{
			PlayAnimation(tAnimation, tLoop, mOwner.gameSpeed);
		}
		if (tUnitShadow != null)
		{
			shadowView = tBG.AddView<ZUIView>("Shadow");
			shadowView.AlignmentCenterTop();
			shadowView.AnchorCenter();
			shadowView.SetSize(96f, 16f);
			shadowView.SetScale(sx, 1f, 1f);
			// The shadow sits at the root's location without the height offset, so the figure
			// appears h above its shadow.
			shadowView.SetLocation(rootView.GetLocation());
			shadowView.depth = 0f;
			// this.ssSprite was set just above, so in Create this branch always adds a separate
			// sprite to the shadow view.
			if (this.ssSprite != null)
			{
				ssSprite = shadowView.gameObject.AddComponent<SsSprite>();
			}
			else
			{
				ssSprite = this.ssSprite;
			}
			ssSprite.Animation = null;
			ssSprite.Animation = tUnitShadow;
			ssSprite.PlayAtStart = false;
			ssSprite.PlayCount = 0;
			ssSprite.Play();
		}
		Prepare();
	}

	public virtual void CreateAttackEffect(PN_Battle tOwner, SsAnimation[] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, __hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		mHitTarget = tHitTarget;
		mOwnerBoss = tOwnerBoss;
		mOwner = tOwner;
		mBG = tBG;
		mAttackEffectScale = tScale;
	}

	public void SetCollision(int effectAnim)
	{
		mCollisionFlg = true;
		mHitEffect = effectAnim;
	}

	protected virtual void Prepare()
	{
	}

	public Vector2 GetScreenLocation(ZUIView tView)
	{
		// Maps a view location to screen space using the owner's horizontal scroll and scale.
		// Example: location (500, 300), mLocationMoveX 100, mScaleMove 0.5, centerLocationY 200
		// gives x = 400 × 0.5 = 200 and y = (300 − 400) × 0.5 + 200 = 150.
		float x = (tView.location.x - mOwner.mLocationMoveX) * mOwner.mScaleMove;
		float y = (tView.location.y - mOwner.centerLocationY * 2f) * mOwner.mScaleMove + mOwner.centerLocationY;
		return new Vector2(x, y);
	}

	public Vector2 GetScreenLocation()
	{
		return GetScreenLocation(rootView);
	}

	public void PlayAnimation(SsAnimation tAnimation, int tLoop, float tSpeed)
	{
		SsSprite component = figureView.gameObject.GetComponent<SsSprite>();
		PlayAnimation(tAnimation, tLoop, tSpeed, component);
	}

	public void PlayAnimation(SsAnimation tAnimation, int tLoop, float tSpeed, SsSprite tDestObj)
	{
		// A null target sprite is ignored silently.
		if (!(tDestObj == null))
		{
			tDestObj.Animation = null;
			tDestObj.Animation = tAnimation;
			tDestObj.Speed = tSpeed;
			tDestObj.PlayAtStart = false;
			tDestObj.PlayCount = tLoop;
			tDestObj.Play();
		}
	}

	public virtual void GetCollision()
	{
		int tHitType = 0;
		SsSprite ssSprite;
		// Falls back to the figure's component when the field has been cleared.
		if (this.ssSprite == null)
		{
			ssSprite = figureView.gameObject.GetComponent<SsSprite>();
		}
		else
		{
			ssSprite = this.ssSprite;
		}
		SsPart part = null;
		// Tries "hit", then "hit_high", then "hit_low"; the first part found sets the hit type to
		// 1, 2 or 3. If none exists in the current frame, nothing is checked.
		part = ssSprite.GetPart("hit");
		if (part != null)
		{
			tHitType = 1;
		}
		else
		{
			part = ssSprite.GetPart("hit_high");
			if (part != null)
			{
				tHitType = 2;
			}
			else
			{
				part = ssSprite.GetPart("hit_low");
				if (part != null)
				{
					tHitType = 3;
				}
			}
		}
		mDefaultHitPart = part;
		if (mDefaultHitPart == null)
		{
			return;
		}
		for (int i = 0; i < mOwner.mUnitList.Count; i++)
		{
			// Units on site 1 are skipped; every other site is a candidate.
			if (mOwner.mUnitList[i].site == 1)
			{
				continue;
			}
			if (mOwner.mUnitList[i] is PN_UnitFortress)
			{
				// The fortress is hit only when the target includes the fortress bit. No box test
				// is made for it, so it takes damage on every call where a hit part exists.
				if ((mHitTarget & __hitTarget.__FORTRESS) == 0)
				{
					continue;
				}
				PN_UnitFortress tFortress = (PN_UnitFortress)mOwner.mUnitList[i];
				Debug.Log("damege boss skill for fortress");
				// The hit effect passed on is the SetCollision value minus one. The last argument
				// scales with game speed, e.g. 150 / 2 = 75 at speed 2.
				tFortress.ReceiveDamageByCannon(null, mDamage, mHitEffect - 1, true, (int)(150f / mOwner.gameSpeed));
				continue;
			}
			PN_UnitMonster tMonster = (PN_UnitMonster)mOwner.mUnitList[i];
			// Monsters in a state above 13, or in state -1, are ignored.
			if (tMonster.mUnitState > 13)
			{
				continue;
			}
			if (tMonster.mUnitState == -1)
			{
				continue;
			}
			int tOffset = 0;
			bool isRoot = true;
			switch (tHitType)
			{
			// High hits test with a 600 offset against the part itself instead of the root. Low
			// hits never touch monsters of battle type 3.
			case 2:
				tOffset = 600;
				isRoot = false;
				break;
			case 3:
				if (tMonster.monster.battleType == 3)
				{
					continue;
				}
				break;
			}
			Debug.Log("Hit Monster :" + tMonster.monster.name + " hit type:" + tHitType);
			Vector2 cornerPos1;
			Vector2 cornerPos2;
			bool tHit = mDefaultHitPart.IntersectsByAABB(new Vector2(tMonster.GetCollisionCenter().x, tMonster.GetCollisionCenter().y), new Vector2(tMonster.monster.collision.x, tMonster.monster.collision.y), new Vector2(rootView.location.x, rootView.location.y), tOffset, mAttackEffectScale, isRoot, out cornerPos1, out cornerPos2);
			// Sizes the debug box from the returned corners, so debugCollisionImage must be
			// assigned before collisions are enabled.
			float tHalfW = (cornerPos1.x - cornerPos2.x) / 2f;
			float tHalfH = (cornerPos1.y - cornerPos2.y) / 2f;
			debugCollisionImage.SetLocation(cornerPos1.x - tHalfW, cornerPos1.y - tHalfH);
			debugCollisionImage.SetSize(tHalfW * 2f, tHalfH * 2f);
			if (tHit)
			{
				tMonster.ReceiveDamageByCannon(null, mDamage, mHitEffect - 1, true, (int)(150f / mOwner.gameSpeed));
			}
		}
	}

	public bool IsPlayAnimation()
	{
		SsSprite ssSprite;
		if (this.ssSprite == null)
		{
			ssSprite = figureView.gameObject.GetComponent<SsSprite>();
		}
		else
		{
			ssSprite = this.ssSprite;
		}
		if (ssSprite == null)
		{
			return false;
		}
		return ssSprite.IsPlaying();
	}

	public void PauseAnimation()
	{
		if (figureView != null)
		{
			SsSprite component = figureView.gameObject.GetComponent<SsSprite>();
			component.Pause();
		}
		if (shadowView != null)
		{
			SsSprite component2 = shadowView.gameObject.GetComponent<SsSprite>();
			component2.Pause();
		}
	}

	public void StartAnimation()
	{
		if (figureView != null)
		{
			SsSprite component = figureView.gameObject.GetComponent<SsSprite>();
			component.Play();
		}
		if (shadowView != null)
		{
			SsSprite component2 = shadowView.gameObject.GetComponent<SsSprite>();
			component2.Play();
		}
	}

	public void SetAnimationSpeed(float tSpeed)
	{
		if (figureView != null)
		{
			SsSprite component = figureView.gameObject.GetComponent<SsSprite>();
			component.Speed = tSpeed;
		}
		if (shadowView != null)
		{
			SsSprite component2 = shadowView.gameObject.GetComponent<SsSprite>();
			component2.Speed = tSpeed;
		}
	}

	public virtual bool Action()
	{
		// Example: mTimer 3 gives three calls that return true, counting down to 0, and the fourth
		// returns false. With -1 the timer never limits the effect; only the animation stopping
		// does.
		if (!IsPlayAnimation() || mTimer == 0)
		{
			return false;
		}
		if (mTimer > 0)
		{
			mTimer--;
		}
		if (mCollisionFlg)
		{
			GetCollision();
		}
		return true;
	}

	public void Move(float ax)
	{
		Move(ax, 0f);
	}

	public void Move(float ax, float ay)
	{
		// Moves relative to the current location, then re-reads x so position and shadow match the
		// root.
		rootView.Move(ax, ay);
		position = rootView.location.x;
		if (shadowView != null)
		{
			shadowView.SetLocation(rootView.GetLocation());
		}
	}

	public void SetLocation(Vector2 tPos)
	{
		rootView.SetLocation(tPos);
		position = tPos.x;
		if (shadowView != null)
		{
			shadowView.SetLocation(rootView.GetLocation());
		}
	}

	public void Destroy()
	{
		mDestoryFlag = true;
		// The flag is set first, so haveBeenDestroyed already reads true while DestroyEx runs.
		UnityEngine.Object.Destroy(rootView.gameObject);
		if (shadowView != null)
		{
			UnityEngine.Object.Destroy(shadowView.gameObject);
		}
		DestroyEx();
		ssSprite = null;
	}

	protected virtual void DestroyEx()
	{
	}

	protected float GetDirectionSign()
	{
		// Constant -1; PN_Effect_Bullet multiplies its horizontal speed by it.
		return -1f;
	}

	protected void dbgout(string ts)
	{
	}

	public Vector2 GetPartPosition(bool rootFlg, string tPartName, SsSprite tSsSprite, float tScale)
	{
		SsPart part = tSsSprite.GetPart(tPartName);
		if (part == null)
		{
			// A missing part yields (0, 0), which cannot be told apart from a part at the origin.
			return new Vector2(0f, 0f);
		}
		Transform transform = part.CreateTransform();
		float tPartX = transform.localPosition.x;
		float tPartY = transform.localPosition.y;
		// Sums local positions from the part up to, but not including, the ancestor named "root",
		// then scales, adds the root location if asked, and negates Y. Example: part (10, 5),
		// parent (20, -3) under root, scale 2, root at (100, 200) gives (160, 196).
		while (part._parent != null)
		{
			if (part._parent._res.Name == "root")
			{
				break;
			}
			Transform transform2 = part._parent.CreateTransform();
			tPartX += transform2.localPosition.x;
			tPartY += transform2.localPosition.y;
			part = part._parent;
		}
		tPartX *= tScale;
		tPartY *= tScale;
		float tRootX = 0f;
		float tRootY = 0f;
		if (rootFlg)
		{
			tRootX = rootView.location.x;
			tRootY = rootView.location.y;
		}
		return new Vector2(tRootX + tPartX, tRootY + tPartY * -1f);
	}
}
