/*
 * Plays the boss-warning UI sequence over a background view. LoadAnimation must run first: it sets
 * the owner and loads a one-shot base animation and a repeating loop animation. StartAnimation
 * plays the boss voice cue, adds the base view and starts Coroutine1 on the background view. The
 * coroutine asks the owner to prepare the boss and waits while a tutorial panel is shown. It then
 * adds the loop view, plays the base animation once, and two seconds later starts the loop and
 * hands the base sprite to the caller's callback. When the base animation stops, Destroy removes
 * both views.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_BossWarning
{
	private SsAnimation mBaseAnim;

	private SsAnimation mLoopAnim;

	private ZUIView mBGView;

	private ZUIView mBaseView;

	private ZUIView mLoopView;

	private PN_Battle mOwner;

	public void LoadAnimation(PN_Battle tOwner)
	{
		mOwner = tOwner;
		mBaseAnim = (PN_Resources.Load("Animation/UI/BossWarning", "boss_warning_base_ssa", typeof(SsAnimation)) as SsAnimation);
		mLoopAnim = (PN_Resources.Load("Animation/UI/BossWarning", "boss_warning_roop_ssa", typeof(SsAnimation)) as SsAnimation);
	}

	public void StartAnimation(ZUIView tBG, SsSprite.AnimationCallback endAnimation)
	{
		mBGView = tBG;
		PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Boss);
		mBaseView = tBG.AddView<ZUIView>("BossWarning");
		mBaseView.AlignmentCenter();
		mBaseView.AnchorCenter();
		mBaseView.SetSize(96f, 96f);
		mBaseView.SetCenter(0.5f, 0.5f);
		mBaseView.SetScale(1f, 1f, 1f);
		mBaseView.depth = -220f;
		mBGView.StartCoroutine(Coroutine1(tBG, endAnimation));
	}

	public IEnumerator Coroutine1(ZUIView tBG, SsSprite.AnimationCallback endAnimation)
	{
		mOwner.PrevSummonBoss();
		while (mOwner.isTutorialPanelShowed)
		{
			yield return null;
		}
		mLoopView = tBG.AddView<ZUIView>("BossWarning");
		mLoopView.AlignmentCenter();
		mLoopView.AnchorCenter();
		mLoopView.SetSize(96f, 96f);
		mLoopView.SetCenter(0.5f, 0.5f);
		mLoopView.SetScale(1f, 1f, 1f);
		mLoopView.depth = -130f;
		SsSprite mBaseSsAnim = mBaseView.gameObject.AddComponent<SsSprite>();
		mBaseSsAnim.Animation = mBaseAnim;
		mBaseSsAnim.Speed = 1f;
		mBaseSsAnim.PlayAtStart = false;
		// PlayCount 1 plays the base once, while the loop sprite below gets 0, the count SetLoop
		// in PN_ChargeEffect uses for repeating.
		mBaseSsAnim.PlayCount = 1;
		mBaseSsAnim.Play();
		SsSprite mLoopSsAnim = mLoopView.gameObject.AddComponent<SsSprite>();
		mLoopSsAnim.Animation = mLoopAnim;
		mLoopSsAnim.Speed = 1f;
		mLoopSsAnim.PlayAtStart = false;
		mLoopSsAnim.PlayCount = 0;
		yield return new WaitForSeconds(2f);
		mLoopSsAnim.Play();
		// The callback receives the base sprite, not the loop one, and is called while the base
		// animation may still be playing.
		endAnimation(mBaseSsAnim);
		while (true)
		{
			// Polled once per frame: as soon as the base sprite stops, both views are torn down,
			// so the loop only runs until then.
			if (!mBaseSsAnim.IsPlaying())
			{
				break;
			}
			yield return null;
		}
		Destroy();
	}

	/// <summary>
	/// Expects both views to exist, which holds only once Coroutine1 has created mLoopView.
	/// </summary>
	public void Destroy()
	{
		UnityEngine.Object.Destroy(mBaseView.gameObject);
		UnityEngine.Object.Destroy(mLoopView.gameObject);
		mBaseView.Destroy();
		mLoopView.Destroy();
		mBaseAnim = null;
		mLoopAnim = null;
	}
}
