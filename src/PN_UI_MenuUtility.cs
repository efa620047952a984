/*
 * Static helpers for full-view fades. Each IE_ coroutine creates a PN_FadeFill or PN_FadeCurtain
 * over tView, yields once a frame while it plays, then destroys it, so a caller can yield on the
 * coroutine to wait for the whole fade. FadeOutNonDestroy instead keeps one fade-out in the static
 * mFade until DestroyMemberFadeObject or the next FadeOutNonDestroy removes it.
 */
using System.Collections;

using UnityEngine;

public class PN_UI_MenuUtility
{
	public PN_UI_MenuUtility()
	{
	}
	
	private static PN_FadeFill mFade = null;
	
	public static IEnumerator IE_FadeIn(ZUIView tView, float tFadeTime = 0.2f)
	{
		// フェードの枠生成
		PN_FadeFill fade = PN_FadeFill.CreateInstance(tView, PN_FadeFill.Type.In, tFadeTime);
		// 再生中は待機
		while (fade.IsPlaying())
		{
			yield return null;
		}
		// フェードの破壊
		fade.Destroy();
		fade = null;
	}
	
	public static IEnumerator IE_WhiteFadeIn(ZUIView tView, float tFadeTime)
	{
		// フェードの枠生成
		PN_FadeFill fade = PN_FadeFill.CreateInstance(tView, PN_FadeFill.Type.In, tFadeTime, 0xFFFFFFFF);
		// 再生中は待機
		while (fade.IsPlaying())
		{
			yield return null;
		}
		// フェードの破壊
		fade.Destroy();
		fade = null;
	}
	
	public static IEnumerator IE_WhiteFadeOut(ZUIView tView, float tFadeTime)
	{
		// フェードの枠生成
		PN_FadeFill tFade = PN_FadeFill.CreateInstance(tView, PN_FadeFill.Type.Out, tFadeTime, 0xFFFFFFFF);
		// 再生中は待機
		while (tFade.IsPlaying())
		{
			yield return null;
		}
		// フェードの破壊
		tFade.Destroy();
		tFade = null;
	}
	
	public static IEnumerator IE_FadeOut(ZUIView tView, float tFadeTime = 0.2f)
	{
		// フェードの枠生成
		PN_FadeFill tFade = PN_FadeFill.CreateInstance(tView, PN_FadeFill.Type.Out, tFadeTime);
		// 再生中は待機
		while (tFade.IsPlaying())
		{
			yield return null;
		}
		// フェードの破壊
		tFade.Destroy();
		tFade = null;
	}
	
	public static void FadeOutNonDestroy(ZUIView tView, float tFadeTime)
	{
		// Any fade still held from an earlier call is destroyed before the new one replaces it, so
		// at most one is kept.
		DestroyMemberFadeObject();
		mFade = PN_FadeFill.CreateInstance(tView, PN_FadeFill.Type.Out, tFadeTime);
	}
	
	public static void DestroyMemberFadeObject()
	{
		if (mFade == null)
		{
			return;
		}
		mFade.Destroy();
		mFade = null;
	}
	
	public static IEnumerator IE_SpecialFadeOut(ZUIView tView, float tFadeTime)
	{
		// フェードの枠生成
		PN_FadeCurtain tFade = PN_FadeCurtain.CreateInstance(tView, PN_FadeCurtain.Type.Out, tFadeTime);
		// 再生中は待機
		while (tFade.IsPlaying())
		{
			yield return null;
		}
		// フェードの破壊
		tFade.Destroy();
		tFade = null;
	}
	
	public static IEnumerator IE_SpecialFadeIn(ZUIView tView, float tFadeTime)
	{
		// フェードの枠生成
		PN_FadeCurtain tFade = PN_FadeCurtain.CreateInstance(tView, PN_FadeCurtain.Type.In, tFadeTime);
		// 再生中は待機
		while (tFade.IsPlaying())
		{
			yield return null;
		}
		// フェードの破壊
		tFade.Destroy();
		tFade = null;
	}
}
