/*
 * Plays a one-shot sprite animation in a centered child view of the parent and lets callers poll
 * its progress. The sprite destroys itself when done; IsAnimationFinished returns true if there is
 * no sprite.
 */
using UnityEngine;
using System.Collections;

public class PN_UI_SocialPoint
{
	private ZUILabel mNumberLabel;

	public SsSprite mSsSprite;

	public void Create(ZUIView tParent, float tDepth, int tPoint){

		ZUIView tView = tParent.AddView<ZUIView>("SpAnimView");
		tView.AlignmentCenter();
		tView.AnchorCenter();
		tView.SetSize(tParent.size);

		SsAnimation tSsAnimation = PN_Resources.Load("Animation/Direction/Flash/", "button_effect_anime_1_ssa", typeof(SsAnimation)) as SsAnimation;
		mSsSprite = PN_CommonUI.AddSprite (tView, tSsAnimation, 1);

		mSsSprite.DestroyAtEnd = true;

		tParent.StartCoroutine(IE_ShowPoint());
	}
	
	private IEnumerator IE_ShowPoint(){
		while(true){
			if(mSsSprite.IsAnimationFinished()) { break; }
			yield return null;
		}
		yield return null;
	}
	
	public bool IsAnimationFinished(){
		if(mSsSprite == null){ return true; }
		
		return mSsSprite.IsAnimationFinished();
	}
	
	public bool IsReachingFrameEx(int tEndSub){
		if(mSsSprite == null){ return false; }

		// True once the frame is within tEndSub of the end: with end frame 30 and tEndSub 5, from
		// frame 25 on.
		if(mSsSprite._animeFrame < (mSsSprite._endAnimeFrame - tEndSub)){ return false; }
		
		return true;
	}

}
