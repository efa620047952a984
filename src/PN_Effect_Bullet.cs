/*
 * Ballistic projectile. SetCannonMotion turns an angle in degrees and a speed into a per-step
 * moveX and a starting moveY. Each Action advances time by one and computes drop as time × moveY +
 * time² / 2. It then lifts the figure by height minus drop and moves the root by moveX. The bullet
 * ends once drop exceeds the starting height.
 */
using System;
using UnityEngine;

public class PN_Effect_Bullet : PN_Effect
{
	public float time;

	public float moveX;

	public float moveY = -16f;

	public override bool Action()
	{
		time += 1f;
		float tDrop = time * moveY + time * time * 0.5f;
		SetHeight(height - tDrop);
		Move(moveX);
		if (tDrop > height)
		{
			return false;
		}
		return true;
	}

	public void SetHeight(float h)
	{
		if (figureView != null)
		{
			figureView.SetLocation(0f, 0f - h);
		}
	}

	public void SetCannonMotion(float cA, float cV, int tSite)
	{
		float tRadian = (float)Math.PI * cA / 180f;
		float tCos = Mathf.Cos(tRadian);
		float tSin = Mathf.Sin(tRadian);
		// Example: angle 0, speed 10, site 1 gives 10 × 1 × 1 × -1 = -10; site 0 gives +10.
		moveX = cV * tCos * (float)(tSite * 2 - 1) * GetDirectionSign();
		moveY = 0f - cV * tSin;
	}
}
