/*
 * Spawns a batch of ink splash sprites over a background view, each with a random size, position
 * and mirroring, together with a one-shot shot animation. It then plays the whole batch a second
 * time before the effect ends. CreateAttackEffect reads the splash count, scale range and pause
 * length from the skill parameters and builds one CInkView per splash under figureView. Each
 * CInkView pauses its own sprite once, on a user-data keyframe, and resumes it after the
 * configured wait. Action polls every splash; when all have finished the first time it starts
 * StertUpAnimation, which tears down and rebuilds the same setup, and it returns false once the
 * rebuilt batch is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_Effect_Ink : PN_Effect
{
	/// <summary>
	/// Wraps one splash: its scaled view, its sprite, and a hidden child view whose transition
	/// serves only as a timer for the mid-animation pause.
	/// </summary>
	protected class CInkView
	{
		private ZUIView mDummyMotionView;
		private float mWaitSecond;
		private SsSprite mSsSprite;
		/// <summary>
		/// True while the sprite is paused waiting for the timer, so IsPlaying still reports the
		/// splash as active.
		/// </summary>
		private bool mPauseWait;
		/// <summary>
		/// Set after the first pause so that later keyframes with the same value do not pause the
		/// sprite again.
		/// </summary>
		private bool mStopFlag;
		private SsPart mPart;
		public SsSprite sprite
		{
			get
			{
				return mSsSprite;
			}
		}
		public void Create(ZUIView tParent, ZUIView tRoot, SsAnimation tAnim, float tScale, int tType, float tWait)
		{
			mWaitSecond = tWait;
			ZUIView tInkView = tParent.AddView<ZUIView>("Ink_" + tAnim.name);
			tInkView.AlignmentCenter();
			tInkView.AnchorCenter();
			tInkView.SetScale(tScale);
			Debug.Log("CInkView :Scale" + tScale);
			mSsSprite = tInkView.AddComponent<SsSprite>();
			mSsSprite.Animation = tAnim;
			mSsSprite.PlayCount = 1;
			// Random.Range(0, 100) yields 0..99, so half of the values mirror the splash.
			mSsSprite.hFlip = UnityEngine.Random.Range(0, 100) < 50 ? true: false;
			// Keeps the splash centre at least 80 units inside each edge of the root: a 640-wide
			// root gives tRandX = 240, so x falls in -240..240.
			float tRandX = tRoot.GetSize().x * 0.5f - 80;
			float tRandY = tRoot.GetSize().y * 0.5f - 80;
			float tPosX = UnityEngine.Random.Range(-tRandX, tRandX);
			float tPosY = UnityEngine.Random.Range(-tRandY, tRandY);
			tInkView.SetLocation(tPosX, tPosY);
			mDummyMotionView = tInkView.AddView<ZUIView>("dummyView");
			mPart = null;
			// Only a sprite whose animation has a part named sumi_a gets the pause callback and is
			// started here.
			mPart = mSsSprite.GetPart("sumi_a");
			if (mPart != null)
			{
				mPart.OnUserDataKey += this.DelegateInkAnimeKeyframeCallback;
				mSsSprite.Play();
			}
		}
		public void DelegateInkAnimeKeyframeCallback(SsPart part, SsAttrValueInterface value)
		{
			SsUserDataKeyValue userdata = (SsUserDataKeyValue)value;
			if (userdata.Num == 1)
			{
				if (mStopFlag == false)
				{
					mSsSprite.Pause();
					// The motion fades alpha from 1 to 1, so nothing visible changes; its delay of
					// mWaitSecond makes it act as a timer whose finish resumes the sprite.
					ZUIMotion self = ScriptableObject.CreateInstance<ZUIMotion>();
					self.alpha.enabled = true;
					self.alpha.delay = mWaitSecond;
					self.alpha.start = 1;
					self.alpha.end = 1;
					self.duration = 0.01f;
					mDummyMotionView.transition.SetOnFinishDelegate(this.DelayWaitMotionFinish);
					mDummyMotionView.transition.Play(self);
					mPauseWait = true;
					mStopFlag = true;
				}
			}
			return;
		}
		private void DelayWaitMotionFinish(ZUITransition t)
		{
			mPauseWait = false;
			// Clears the finish delegate so this transition does not call back again.
			t.SetOnFinishDelegate(null);
			mSsSprite.Play();
		}
		public bool IsPlaying()
		{
			// A paused sprite does not count as playing by itself, so the pause flag is checked
			// first to keep Action waiting through the delay.
			if (mPauseWait)
			{
				return true;
			}
			return mSsSprite.IsPlaying();
		}
	}
	private const int mMaxAnimationLoop = 2;
	private  const int _CHARGE = 0;
	private  const int SUMI_A = 1;
	private  const int SUMI_B = 2;
	private  const int SUMI_C = 3;
	private  const int SUMI_D = 4;
	private int mAnimationCounter;
	private List<PN_Effect_Ink.CInkView> mInkSsSpriteList = new List<PN_Effect_Ink.CInkView>();
	private GameObject mShotObject;
	private GameObject mShotEffectObject;
	private PN_P_MonsterData.BossSkill mSkillData;
	private SsAnimation[] mAnimation;
	private ZUIView mBackGround;
	public override void CreateAttackEffect(PN_Battle tOwner, SsAnimation[] tAnimation, ZUIView tBG, int tSite, float x, float y, float depth, int tLoop, PN_P_MonsterData.BossSkill tSkillData, float tScale, PN_Effect.__hitTarget tHitTarget, PN_UnitBoss tOwnerBoss)
	{
		base.CreateAttackEffect(tOwner, tAnimation, tBG, tSite, x, y, depth, tLoop, tSkillData, tScale, tHitTarget, tOwnerBoss);
		this.dbgout("PN_Effect_Ink create");
		mShotObject = GameObject.Find("shot");
		mShotEffectObject = new GameObject("inc effect object");
		mShotEffectObject.transform.parent = mShotObject.transform;
		if (null == tSkillData)
		{
			return;
		}
		if (null == tAnimation)
		{
			return;
		}
		if (null == tBG)
		{
			return;
		}
		mSkillData = tSkillData;
		mAnimation = tAnimation;
		mBackGround = tBG;
		mInkSsSpriteList.Clear();
		rootView = tBG.AddView<ZUIView>("SkillInkRook");
		rootView.SetSize(tBG.GetSize());
		rootView.AlignmentCenter();
		rootView.AnchorCenter();
		rootView.SetDepth(depth);
		mInkSsSpriteList.Clear();
		figureView = rootView.AddView<ZUIView>("SkillInkRook");
		figureView.SetSize(rootView.GetSize());
		figureView.AlignmentCenter();
		figureView.AnchorCenter();
		// Parameter [0] is the splash count (truncated to int), [1] and [2] the scale range in
		// percent, and [3] the pause in seconds; with 80 and 120, each splash gets a scale between
		// 0.8 and 1.2.
		int tInkMax = (int)mSkillData.parameter[0];
		float tScaleMin = mSkillData.parameter[1];
		float tScaleMax = mSkillData.parameter[2];
		float tWaitTime = mSkillData.parameter[3];
		for (int i = 0; i < tInkMax; i++)
		{
			float tAnimScale = UnityEngine.Random.Range(tScaleMin, tScaleMax) * 0.01f;
			// Integer Range excludes its upper bound, so splashes use only animations 1 to 3;
			// index 0 is the shot animation.
			int tAnimeType = UnityEngine.Random.Range(1, 4);
			PN_Effect_Ink.CInkView tInkView = new PN_Effect_Ink.CInkView();
			tInkView.Create(figureView, tBG, tAnimation[tAnimeType], tAnimScale, tAnimeType, tWaitTime);
			mInkSsSpriteList.Add(tInkView);
		}
		// The shot sprite lives on a separate object parented under the scene object named shot,
		// not in the view tree.
		ssSprite = mShotEffectObject.AddComponent<SsSprite>();
		ssSprite.Animation = tAnimation[0];
		ssSprite.PlayCount = 1;
		ssSprite.PlayAtStart = false;
		ssSprite.Speed = mOwner.gameSpeed;
		ssSprite.Play();
	}
	private IEnumerator StertUpAnimation()
	{
		if (null == mSkillData)
		{
			yield break;
		}
		if (null == mAnimation)
		{
			yield break;
		}
		if (null == mBackGround)
		{
			yield break;
		}
		// Rebuilds from the values saved by CreateAttackEffect, destroying the old splash views
		// and shot object first so the second batch replaces the first instead of stacking on it.
		mInkSsSpriteList.Clear();
		if (null != figureView)
		{
			figureView.DestroyImmediate();
		}
		if (null != mShotEffectObject)
		{
			GameObject.Destroy(mShotEffectObject);
		}
		mShotEffectObject = new GameObject("inc effect object");
		mShotEffectObject.transform.parent = mShotObject.transform;
		figureView = rootView.AddView<ZUIView>("SkillInkRook");
		figureView.SetSize(rootView.GetSize());
		figureView.AlignmentCenter();
		figureView.AnchorCenter();
		int tInkMax = (int)mSkillData.parameter[0];
		float tScaleMin = mSkillData.parameter[1];
		float tScaleMax = mSkillData.parameter[2];
		float tWaitTime = mSkillData.parameter[3];
		for (int i = 0; i < tInkMax; i++)
		{
			float tAnimScale = UnityEngine.Random.Range(tScaleMin, tScaleMax) * 0.01f;
			int tAnimeType = UnityEngine.Random.Range(1, 4);
			PN_Effect_Ink.CInkView tInkView = new PN_Effect_Ink.CInkView();
			tInkView.Create(figureView, mBackGround, mAnimation[tAnimeType], tAnimScale, tAnimeType, tWaitTime);
			mInkSsSpriteList.Add(tInkView);
		}
		ssSprite = mShotEffectObject.AddComponent<SsSprite>();
		ssSprite.Animation = mAnimation[0];
		ssSprite.PlayCount = 1;
		ssSprite.PlayAtStart = false;
		ssSprite.Speed = mOwner.gameSpeed;
		ssSprite.Play();
		yield break;
	}
	/// <summary>
	/// Does nothing; the pause handling lives in CInkView.
	/// </summary>
	public void DelegateInkAnimeKeyframeCallback(SsPart part, SsAttrValueInterface value)
	{
		return;
	}
	public override bool Action()
	{
		List<PN_Effect_Ink.CInkView> tInkList = mInkSsSpriteList;
		for (int i = 0; i < tInkList.Count; i++)
		{
			PN_Effect_Ink.CInkView logsprite = tInkList[i];
			if (logsprite.IsPlaying())
			{
				return true;
			}
		}
		// Reached only after every splash has stopped. The counter allows one rebuild, so the
		// effect plays twice and then ends by returning false.
		if (this.mAnimationCounter == 0)
		{
			rootView.StartCoroutine(StertUpAnimation());
			this.mAnimationCounter++;
			return true;
		}
		return false;
	}
}
