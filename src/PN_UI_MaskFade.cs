/*
 * Plays a mask transition: a mask texture sits in the centre with four solid-colour panels around
 * it, and an eased curve moves the panels and scales and fades the mask. Create builds this tree
 * on its own ZUIScreen. StartIn or StartOut then draws the first frame and starts a scale motion
 * on a blank helper image, whose curve callback drives every visible change. IsPlaying reports
 * that motion, and Destroy stops it and removes the screen.
 */
using UnityEngine;

public class PN_UI_MaskFade
{
	public ZUIScreen rootScreen;
	public ZUIView rootView;
	public ZUIImage maskImageView;
	/// <summary>
	/// Indexed by POS, with one panel for each side of the mask.
	/// </summary>
	public ZUIImage[] colorImageViewArray = new ZUIImage[4];
	
	private ZUIImage mTmpView;
	private float mStartScale;
	private Vector2 mStartSize;
	
	public static float DEFAULT_TIME = 0.6f;
	private float mMotionTime = DEFAULT_TIME;
	
	ZUICurve mCurve = ZUICurve.EaseOutCubic;
	
	private enum POS
	{
		UP, LEFT, DOWN, RIGHT,
	};
	
	public void Create(ZUIView tParent, Texture2D tMaskTex, uint tColor, float tStartScale, float tDepth, float tTime)
	{
		Create(tParent,tMaskTex, tColor, tStartScale,tDepth,tTime,ZUICurve.EaseOutCubic);
	}
	
	public void Create(ZUIView tParent, Texture2D tMaskTex, uint tColor, float tStartScale, float tDepth, float tTime, ZUICurve tCurve)
	{
		// Sizes come from the texture times tStartScale. A 64 x 64 mask at scale 33 gives 2112 x
		// 2112, and each panel starts half that, 1056, from the centre.
		float w = tMaskTex.width * tStartScale;
		float h = tMaskTex.height * tStartScale;
		mStartSize = new Vector2(w,h);
		
		mMotionTime = tTime;
		
		rootScreen = tParent.AddView<ZUIScreen>("mask root screen");
		rootScreen.AlignmentCenter();
		rootScreen.AnchorCenter();
		rootScreen.SetSize(tParent.GetSize());
		
		rootScreen.SetCameraDepth(100);
		rootView = rootScreen.AddView<ZUIView>();
		rootView.AlignmentCenter();
		rootView.AnchorCenter();
		rootView.SetSize(w,h);
		rootView.SetDepth(tDepth);

		// 中央の四角いやつ
		maskImageView = rootView.AddView<ZUIImage>("mask image");
		maskImageView.AlignmentCenter();
		maskImageView.AnchorCenter();
		maskImageView.SetTexture(tMaskTex);
		
		maskImageView.SetScale(tStartScale);
		mStartScale = tStartScale;
		
		mTmpView = rootView.AddView<ZUIImage>("tmpimage");
		
		// 四方の塗りつぶし板
		for (int i = 0; i < colorImageViewArray.Length; i++)
		{
			colorImageViewArray[i] = rootView.AddView<ZUIImage>("colorimage_"+i);
			colorImageViewArray[i].SetColor(tColor);
		}
		colorImageViewArray[(int)POS.UP].AlignmentCenter();
		colorImageViewArray[(int)POS.UP].AnchorCenterBottom();
		colorImageViewArray[(int)POS.UP].SetSize(w*2f,h*0.5f);
		colorImageViewArray[(int)POS.UP].SetLocationY(-h*0.5f);
		
		colorImageViewArray[(int)POS.DOWN].AlignmentCenter();
		colorImageViewArray[(int)POS.DOWN].AnchorCenterTop();
		colorImageViewArray[(int)POS.DOWN].SetSize(w*2f,h*0.5f);
		colorImageViewArray[(int)POS.DOWN].SetLocationY(h*0.5f);
		
		colorImageViewArray[(int)POS.LEFT].AlignmentCenter();
		colorImageViewArray[(int)POS.LEFT].AnchorRightCenter();
		colorImageViewArray[(int)POS.LEFT].SetSize(w*0.5f,h);
		colorImageViewArray[(int)POS.LEFT].SetLocationX(-w*0.5f);
		
		colorImageViewArray[(int)POS.RIGHT].AlignmentCenter();
		colorImageViewArray[(int)POS.RIGHT].AnchorLeftCenter();
		colorImageViewArray[(int)POS.RIGHT].SetSize(w*0.5f,h);
		colorImageViewArray[(int)POS.RIGHT].SetLocationX(w*0.5f);
	}
	
	public void CreateAndStartIn(ZUIView tParent, Texture2D tMaskTex, float tDepth)
	{
		Create(tParent, tMaskTex, 0xFF000000, 33.0f, tDepth, 0.5f, ZUICurve.EaseOutCubic);
		StartIn();
	}
	
	public void CreateAndStartOut(ZUIView tParent, Texture2D tMaskTex, float tDepth)
	{
		Create(tParent, tMaskTex, 0xFF000000, 33.0f, tDepth, 0.5f, ZUICurve.EaseOutCubic);
		StartOut();
	}	
	
	public void StartIn()
	{
		// Draws the first frame before the motion starts, using whatever mCurve the last Start
		// left, which is EaseOutCubic on first use.
		onScaleCurveIn(0);
		Start(true);
	}
	
	public void StartOut()
	{
		onScaleCurve(0);
		Start(false);
	}
	
	public void Start(bool tIsIn)
	{
		// The motion scales mTmpView from mStartScale to zero over mMotionTime. The curve delegate
		// chosen below is what moves the panels and the mask.
		ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>();
		motion.duration = mMotionTime;

		motion.scale.enabled = true;
		motion.scale.start = new Vector2(mStartScale, mStartScale);
		motion.scale.end = Vector2.zero;
		motion.scale.place = ZUIPlace.AbsoluteAndReplace;
		if (tIsIn)
		{
			// mCurve is set before Play so the callbacks ease with EaseInExpo for in and
			// EaseOutExpo for out.
			mCurve = ZUICurve.EaseInExpo;
			motion.scale.SetOnCurveDelegate(onScaleCurveIn);
		}
		else
		{
			mCurve = ZUICurve.EaseOutExpo;
			motion.scale.SetOnCurveDelegate(onScaleCurve);
		}
		mTmpView.transition.Play(motion);
	}

	private float onScaleCurve(float time)
	{
		// カーブで補正
		float ret = ZUIEasing.GetCurve(time, mCurve);
		float hy = mStartSize.y * 0.5f;
		// For out, invValue = 1 - ret: at ret 0 the panels sit 1056 from the centre (for the 2112
		// example) and the mask is at full scale with alpha 0. At ret 0.5 they sit at 528 with
		// scale 16.5, and at ret 1 they reach the centre while the mask reaches scale 0.
		float invValue = 1 - ret;
		colorImageViewArray[(int)POS.UP].SetLocationY(-hy*invValue);
		colorImageViewArray[(int)POS.DOWN].SetLocationY(hy*invValue);
		
		float hx = mStartSize.x * 0.5f;
		colorImageViewArray[(int)POS.LEFT].SetLocationX(-hx * invValue);
		colorImageViewArray[(int)POS.RIGHT].SetLocationX(hx * invValue);
		
		maskImageView.SetScale(mStartScale * invValue);
		maskImageView.SetAlpha(ret);
		
		return ret;
	}
	
	private float onScaleCurveIn(float time)
	{
		// カーブで補正
		float ret = ZUIEasing.GetCurve(time, mCurve);
		float hy = mStartSize.y * 0.5f;
		// In runs the other way: the panels move from the centre out to the half-size offset, the
		// mask grows back to mStartScale, and both the mask and the panels fade from alpha 1 to 0.
		float invValue = ret;
		colorImageViewArray[(int)POS.UP].SetLocationY(-hy*invValue);
		colorImageViewArray[(int)POS.DOWN].SetLocationY(hy*invValue);
		
		float hx = mStartSize.x * 0.5f;
		colorImageViewArray[(int)POS.LEFT].SetLocationX(-hx*invValue);
		colorImageViewArray[(int)POS.RIGHT].SetLocationX(hx*invValue);
		
		maskImageView.SetScale(mStartScale * invValue);
		maskImageView.SetAlpha(1f - ret);
		
		for(int i=0;i<colorImageViewArray.Length;i++)
		{
			colorImageViewArray[i].SetAlpha(1f - ret);
		}
		
		return ret;
	}
	
	public void Destroy()
	{
		if (rootScreen != null)
		{
			// A running motion is stopped first, so its callback no longer touches the views being
			// removed.
			if (mTmpView.transition.isPlaying)
			{
				mTmpView.transition.Stop();
			}
			rootScreen.Destroy();
			// Clearing rootView makes IsPlaying return false afterwards.
			rootView = null;
		}
	}
	
	public bool IsPlaying()
	{
		if (rootView != null)
		{
			return mTmpView.transition.isPlaying;
		}
		return false;
	}
}
