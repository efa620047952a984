/*
 * Places a laser sprite in a two-level view: rootView sits on the battle line, and figureView is
 * lifted above it by a height that SetHeight can change later. Action always returns true, so the
 * effect does not end on its own.
 */
using System;
using UnityEngine;

public class PN_Effect_Laser : PN_Effect
{
	public float time;
	public void Create2(PN_Battle tOwner, SsAnimation tAnimation, ZUIView tBG, int tSite, float x, float y, float h, float sx, float sy, int tLoop, SsAnimation tUnitShadow)
	{
		this.mOwner = tOwner;
		this.rootView = tBG.AddView<ZUIView>("Effect");
		this.rootView.AlignmentCenterTop();
		this.rootView.AnchorCenter();
		this.rootView.SetSize(96f, 96f);
		this.rootView.SetCenter(0.5f, 1f);
		this.rootView.SetScale(1f, 1f, 1f);
		this.position = x;
		this.line = y;
		// The line value y is shifted by 680 and also sets the depth: y = 100 gives location y 780
		// and depth -30.
		this.rootView.SetLocation(x, 680 + y);
		this.rootView.depth = -(20 + y * 0.1f);
		this.figureView = this.rootView.AddView<ZUIView>("Figure");
		this.figureView.AlignmentCenterBottom();
		this.figureView.AnchorCenterBottom();
		this.figureView.SetSize(96f, 96f);
		this.figureView.SetCenter(0.5f, 1f);
		this.figureView.SetScale(sx, sy, 0.1f);
		this.figureView.SetLocation(0f, -h);
		this.figureView.depth = 0f;
		this.height = h;
		SsSprite ssSprite = this.figureView.gameObject.AddComponent<SsSprite>();
		if (tSite == 0)
		{
			ssSprite.hFlip = true;
		}
		else
		{
			ssSprite.hFlip = false;
		}
		this.PlayAnimation(tAnimation, tLoop, tOwner.gameSpeed);
		this.Prepare();
	}
	public override bool Action()
	{
		return true;
	}
	public void SetHeight(float h)
	{
		if (this.figureView != null)
		{
			this.figureView.SetLocation(0f, -h);
		}
	}
}
