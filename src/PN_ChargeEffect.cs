/*
 * Base class for boss charge effects. CreateAndStart builds a small scaled "charge view" under the
 * parent, attaches a sprite and loops the first animation. Each SyncPos call moves that view onto
 * a shot transform and hides it when none is found. The transform is looked up by path under the
 * owner, or by the global name "shot" when mAllFindObjectFlag is set. Subclasses override Play,
 * SyncPos and Destroy. They use SetLoop and FinishDestroy as animation-finished callbacks, to
 * repeat a frame range or to remove the root.
 */
using UnityEngine;

public class PN_ChargeEffect
{
	protected PN_UnitBoss mBoss;

	protected ZUIView mOwner;

	protected ZUIView mChargeRoot;

	protected SsSprite mChargeSspView;

	protected SsAnimation[] mAnimation;

	protected string mShotPath;

	protected ZUIParticle mParticleView;

	protected GameObject[] mParticleArray;

	/// <summary>
	/// loopStartFrame and loopEndFrame bound the frame range SetLoop repeats, so they must be set
	/// before that callback fires.
	/// </summary>
	public int loopStartFrame;

	public int loopEndFrame;

	protected int finishFrame;

	public Vector2 effectOffset = Vector2.zero;

	public bool useEffectOffset;

	protected float effectScale = 1f;

	public bool mAllFindObjectFlag;

	protected void CreateRootView(ZUIView tParent, float tScale, PN_UnitBoss tBoss)
	{
		mBoss = tBoss;
		mOwner = tParent;
		mChargeRoot = tParent.AddView<ZUIView>("charge view");
		mChargeRoot.SetDepth(-2f);
		mChargeRoot.AlignmentCenter();
		mChargeRoot.AnchorCenter();
		mChargeRoot.SetScale(tScale);
		mChargeRoot.SetSize(4f, 4f);
	}

	public virtual void CreateAndStart(ZUIView tParent, float tScale, SsAnimation[] tAnim, GameObject[] tPartcle, string tShotPath, PN_UnitBoss tBoss)
	{
		CreateRootView(tParent, tScale, tBoss);
		mChargeSspView = mChargeRoot.AddComponent<SsSprite>();
		mAnimation = tAnim;
		mShotPath = tShotPath;
		Play();
	}

	protected virtual void Play()
	{
		if (mChargeSspView != null)
		{
			mChargeSspView.Animation = mAnimation[0];
			mChargeSspView.PlayCount = 0;
			mChargeSspView.Play();
		}
	}

	public virtual void SyncPos()
	{
		if (mChargeRoot != null)
		{
			Transform transform;
			if (mAllFindObjectFlag)
			{
				GameObject shotObject = GameObject.Find("shot");
				transform = (shotObject != null) ? shotObject.transform : null;
			}
			else
			{
				// mShotPath is a hierarchy path relative to the owner's transform.
				transform = mOwner.gameObject.transform.FindChild(mShotPath);
			}
			if (transform != null)
			{
				mChargeRoot.SetActive(true);
				Vector3 position = transform.position;
				// Z is taken from the owner rather than the shot, keeping the effect one unit
				// below the owner's z whatever depth the shot has.
				position.z = mOwner.transform.position.z - 1f;
				if (useEffectOffset)
				{
					position.x += effectOffset.x;
					position.y += effectOffset.y;
				}
				mChargeRoot.gameObject.transform.position = position;
			}
			else
			{
				mChargeRoot.SetActive(false);
			}
		}
	}

	public virtual void Destroy()
	{
		if (mChargeRoot != null)
		{
			mChargeRoot.Destroy();
			mChargeRoot = null;
			// Reset so the next lookup goes back to the path search under the owner.
			mAllFindObjectFlag = false;
		}
	}

	protected void SetLoop(SsSprite ssp)
	{
		// Clearing the callback makes this hand-off run once; after it, the sprite repeats
		// loopStartFrame..loopEndFrame from the start of that range.
		ssp.AnimationFinished = null;
		ssp.SetStartEndFrame(loopStartFrame, loopEndFrame);
		ssp.AnimFrame = loopStartFrame;
		ssp.PlayCount = 0;
		ssp.Play();
	}

	protected void FinishDestroy(SsSprite ssp)
	{
		// Guards against a sprite already gone. Otherwise the whole root is removed, not only the
		// sprite.
		if (ssp != null && ssp.gameObject != null)
		{
			ssp.AnimationFinished = null;
			mChargeRoot.Destroy();
		}
	}
}
