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
		// Height drop after t frames is vy*t + t²/2; with vy -16 the bullet rises until frame 16,
		// then falls.
		float num = time * moveY + time * time * 0.5f;
		SetHeight(height - num);
		Move(moveX);
		// Ends once the drop exceeds the start height, which is when the bullet reaches the
		// ground.
		if (num > height)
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
		float num = (float)Math.PI * cA / 180f;
		float num2 = Mathf.Cos(num);
		float num3 = Mathf.Sin(num);
		// Site 1 gives a factor of +1 and site 0 gives -1; both are multiplied by GetDirectionSign
		// (-1).
		moveX = cV * num2 * (float)(tSite * 2 - 1) * GetDirectionSign();
		moveY = 0f - cV * num3;
	}
}
