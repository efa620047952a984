/*
 * Shows the player's flare soul as now / max digits with an icon, anchored to the top right of the
 * parent. Create loads the digit atlases and sizes the root from the digit count of the maximum.
 * It places the root at its resting spot, or at x 260 when the tutorial status is earlier.
 * IE_ShowByTutorial then fills the value and slides the root in. Refresh copies the player's
 * displayed now and max values into the two number views and must follow Create.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_UI_FlareSoulGauge
{
	private const float mcIconRightPadding = 10.0f;
	private const float mcNowNumberRPadding = 0.0f;
	/// <summary>
	/// Resting location of the root; Create and IE_ShowByTutorial both end there.
	/// </summary>
	private readonly Vector2 FLARE_SOUL_POSITION = new Vector2(-10f, 10f);

	private PN_Battle mOwner;
	private PN_BattlePlayer mPlayer;
	private ZUIAtlas mNumberAtlasPink;
	private ZUIAtlas mNumberAtlasDefault;
	
	private ZUINumber mNowView;
	private ZUINumber mMaxView;
	
	private ZUIView root;	
	
	public PN_UI_FlareSoulGauge(PN_Battle tOwner)
	{
		mOwner = tOwner;
	}

	public IEnumerator IE_ShowByTutorial()
	{
		mOwner.ownPlayer.flareSoul = mOwner.ownPlayer.maxFlareSoul;
		this.Refresh();
	
		const float tTime = 0.5f;
		float tElapsedTime = 0f;
		// Lerps the root from wherever it is to the resting spot over 0.5 s; for example, at 0.25
		// s it is halfway, and the last pass sets the end exactly.
		Vector2 tStartPos = this.root.GetLocation();
		Vector2 tEndPos = FLARE_SOUL_POSITION;
		while (true)
		{
			if (tElapsedTime >= tTime)
			{
				this.root.SetLocation(tEndPos);
				break;
			}
			this.root.SetLocation(Vector2.Lerp(tStartPos, tEndPos, tElapsedTime / tTime));
		
			yield return null;
			
			// Time advances after the yield, so the first frame draws at the start position.
			tElapsedTime += Time.deltaTime;
		}
	}

	public void Create(ZUIView tParent, PN_BattlePlayer tPlayer)
	{
		mPlayer = tPlayer;
		float tScale = mOwner.uiScale;
		
		CreateImageResources();
		
		Texture2D tIconTex = PN_Resources.Load("Textures/_Scene_30_Game/", "soul", typeof(Texture2D)) as Texture2D;
		// Digit count of the max value: for 250, Log10 is about 2.4, which truncates to 2, plus 1
		// gives 3.
		int tMaxPlace = (int)Mathf.Log10(mPlayer.GetFlareSoulShowMaxValue()) + 1;
		float tNumberPinkWidth = mNumberAtlasPink.GetSource("0").width;
		float tNumberDefaultWidth = mNumberAtlasDefault.GetSource("0").width;
		float tIconWidth = tIconTex.width;
		// Pink digits are for now and default digits for max, plus one more default-width slot
		// matching the "/" glyph from the same atlas, then the icon and padding.
		float tWidth = mcIconRightPadding + tNumberPinkWidth * tMaxPlace + tNumberDefaultWidth * (tMaxPlace + 1) + tIconWidth;
		float tHeight = mNumberAtlasPink.GetSource("0").height > tIconTex.height ? mNumberAtlasPink.GetSource("0").height : tIconTex.height;
		
		ZUIImage tRoot = tParent.AddView<ZUIImage>("FlareSoulBase");
		tRoot.SetSize(tWidth, tHeight);
		tRoot.AlignmentRightTop();
		tRoot.AnchorRightTop();
		tRoot.SetColor(0x0000FFFF);
		tRoot.SetLocation(-10f, mcIconRightPadding);
		tRoot.SetDepth(-1.0f);
		tRoot.SetScale(tScale);
		tRoot.SetCenter(1.0f,0.0f);

		this.root = tRoot;
		
		// Before the gauge is unlocked the counter starts off to the right; IE_ShowByTutorial later
		// slides it into place.
		if ((int)PN_TutorialManager.Instance.currentStatus < (int)eTutorialStatus.UnlockCoolDownTimeAndFlareSoulGauge)
		{
			tRoot.SetLocation(260.0f, mcIconRightPadding);
		}
		else
		{
			tRoot.SetLocation(this.FLARE_SOUL_POSITION);
		}
		
		mMaxView = tRoot.AddView<ZUINumber>();
		mMaxView.AlignmentRightBottom();
		mMaxView.AnchorRightBottom();
		mMaxView.SetAtlas(mNumberAtlasDefault);
		mMaxView.SetFontSize("0");
		mMaxView.SetNumber(0);
		mMaxView.SetDepth(0);
		
		// Each piece is a child of the previous one (max, slash, now, icon), so they chain off one
		// another's edges.
		ZUIImage tSlacView = mMaxView.AddView<ZUIImage>();
		tSlacView.AlignmentLeftBottom();
		tSlacView.AnchorRightBottom();
		tSlacView.SetAtlas(mNumberAtlasDefault, "/");
		tSlacView.SetDepth(0);

		mNowView = tSlacView.AddView<ZUINumber>();
		mNowView.AlignmentLeftBottom();
		mNowView.AnchorRightBottom();
		mNowView.SetAtlas(mNumberAtlasPink);
		mNowView.SetFontSize("0");
		mNowView.SetNumber(0);
		mNowView.SetDepth(0);
		
		ZUIImage tFlareSoulIcon = mNowView.AddView<ZUIImage>("FlareSoulIcon");
		tFlareSoulIcon.AlignmentLeftBottom();
		tFlareSoulIcon.AnchorRightBottom();
		tFlareSoulIcon.SetLocation(-(tNumberPinkWidth * 0.5f), 0.0f);
		tFlareSoulIcon.SetTexture(tIconTex);
	}
	
	void CreateImageResources()
	{
		mNumberAtlasPink = PN_Resources.Load("Textures/_Scene_30_Game/number_pink", typeof(ZUIAtlas)) as ZUIAtlas;
		mNumberAtlasDefault = PN_Resources.Load("Textures/_Scene_30_Game/number_default", typeof(ZUIAtlas)) as ZUIAtlas;
	}
	
	public void Refresh()
	{
		int tNowValue = mPlayer.GetFlareSoulShowNowValue();
		int tMaxValue = mPlayer.GetFlareSoulShowMaxValue();
		mNowView.number = tNowValue;
		mMaxView.number = tMaxValue;
	}
}
