/*
 * Builds a skill cut-in: a 600 by 574 image root on the given parent, with a full-size child that
 * plays a sprite animation. Create returns the root; in the battle skill code the caller sets its
 * depth and attaches its removal.
 */
using UnityEngine;

public class PN_UI_BattleSkillCutIn {
	public ZUIImage mRootView;
	ZUIImage mBaseView;
	ZUIImage mCharaView;
	ZUIImage mFukidasiView;

	ZUIAtlas mAtlas;    
	
	public ZUIImage Create(ZUIView tParent)
	{
		mRootView = tParent.AddView<ZUIImage>("CutInRoot");
		mRootView.AlignmentLeftTop();
		mRootView.AnchorCenter();
		mRootView.SetSize(600.0f, 574.0f);
		mRootView.SetColor(0x00000000); 
		
		ZUIView tView = mRootView.AddView<ZUIView>();
		tView.SetSize(mRootView.GetSize());
		tView.AlignmentLeftTop();
		tView.AnchorLeftTop();
		SsSprite ssSprite = tView.gameObject.AddComponent<SsSprite>();
		SsAnimation ssAnimation = PN_Resources.Load("Animation/UI/Cutin_baseskill", "cutin_baseskill_ssa", typeof(SsAnimation)) as SsAnimation;
		ssSprite.Animation = ssAnimation;
		ssSprite.Play();	

		return mRootView;
	}	
}
