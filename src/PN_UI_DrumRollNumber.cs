/// <summary>
/// Rolling counter of up to 8 digits that steps one unit at a time from the shown value toward the
/// target, animating each digit that changes.
/// </summary>
public class PN_UI_DrumRollNumber
{
	private const int mDigits = 8;

	private ZUIAtlas mAtlas;

	private ZUIView mRootView;

	private ZUIScreen mScreen;

	/// <summary>
	/// Per digit position, index 0 is the digit shown now and index 1 is the next digit, waiting
	/// one digit height away.
	/// </summary>
	private ZUIImage[,] maNumber = new ZUIImage[mDigits, 2];

	private float mNumberW;

	private float mNumberH;

	private int mSrcNumber;

	private int mDestNumber;

	public bool zeroFill;

	private float mMotionTime = 1f;

	public ZUIScreen screen => mScreen;

	public void SetLocation(float tX, float tY)
	{
		UnityEngine.Vector2 tLocation = new UnityEngine.Vector2(tX, tY);
		mScreen.SetLocation(tLocation);
	}

	public void SetLocation(UnityEngine.Vector2 tV)
	{
		mScreen.SetLocation(tV);
	}

	public void Create(ZUIView tParent, ZUIAtlas tAtlas, int tSrcNumber)
	{
		ZUIAtlas.ZUISource source = tAtlas.GetSource("0");
		if (source != null)
		{
			mNumberW = source.width;
			mNumberH = source.height;
		}
		mAtlas = tAtlas;
		mScreen = tParent.AddView<ZUIScreen>("DNumberScreen");
		// The counter is 8 digit widths wide, using the size of the "0" glyph for every digit.
		mScreen.SetSize(mNumberW * mDigits, mNumberH);
		mScreen.AlignmentCenter();
		mScreen.AnchorCenter();
		mDestNumber = (mSrcNumber = tSrcNumber);
		SetImageNumber(tSrcNumber);
	}

	/// <summary>
	/// Digit count: 345 gives Log10 of about 2.54, so 3 digits. Log10(0) is negative infinity, so
	/// zero is set to one digit by hand.
	/// </summary>
	private void SetImageNumber(int tNumber)
	{
		int num = (int)UnityEngine.Mathf.Log10(tNumber) + 1;
		if (tNumber == 0)
		{
			num = 1;
		}
		int num2 = tNumber;
		for (int i = 0; i < mDigits; i++)
		{
			int num3 = num2 % 10;
			num2 /= 10;
			ZUIImage zUIImage = null;
			if (maNumber[i, 0] == null)
			{
				zUIImage = mScreen.AddView<ZUIImage>("pos0");
				zUIImage.AlignmentRightCenter();
				zUIImage.AnchorRightCenter();
			}
			else
			{
				zUIImage = maNumber[i, 0];
			}
			zUIImage.SetAtlas(mAtlas, num3.ToString(), true);
			// Digits are placed from the right edge: position i is i digit widths to the left,
			// ones digit first.
			zUIImage.SetLocation((float)(-i) * mNumberW, 0f);
			maNumber[i, 0] = zUIImage;
			if (!zeroFill)
			{
				maNumber[i, 0].SetActive(isActive: true);
				if (i >= num)
				{
					maNumber[i, 0].SetActive(isActive: false);
				}
			}
		}
	}

	/// <summary>
	/// Builds one step from tNumber to the next value, tNumber+1 or tNumber-1. Counting up the
	/// digits slide up by one digit height; counting down they slide down.
	/// </summary>
	private void SetNumberMotion(int tNumber)
	{
		int num = tNumber;
		int num2 = tNumber + 1;
		float num3 = 0f - mNumberH;
		if (mSrcNumber > mDestNumber)
		{
			num3 *= -1f;
			num2 = tNumber - 1;
			if (num2 < 0)
			{
				Debug.Log("stop 0");
				return;
			}
		}
		int num4 = (int)UnityEngine.Mathf.Log10(num) + 1;
		int num5 = (int)UnityEngine.Mathf.Log10(num2) + 1;
		if (num2 == 0)
		{
			num5 = 1;
		}
		for (int i = 0; i < mDigits; i++)
		{
			int num6 = num % 10;
			int num7 = num2 % 10;
			bool flag = false;
			ZUIMotion zUIMotion = null;
			ZUIMotion zUIMotion2 = null;
			// Only positions whose digit changes get a motion. For 19 to 20 both the ones and the
			// tens digit roll.
			if (num6 != num7)
			{
				flag = true;
				zUIMotion = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
				zUIMotion.delay = 0f;
				zUIMotion.duration = mMotionTime;
				zUIMotion.repeat = 0;
				zUIMotion.location.enabled = true;
				zUIMotion.location.start = new UnityEngine.Vector2(0f, 0f);
				zUIMotion.location.end = new UnityEngine.Vector2(0f, num3);
				zUIMotion.location.place = ZUIPlace.RelativeAndReplace;
				zUIMotion.autoAllReset = false;
				zUIMotion2 = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
				zUIMotion2.delay = 0f;
				zUIMotion2.duration = mMotionTime;
				zUIMotion2.repeat = 0;
				zUIMotion2.location.enabled = true;
				zUIMotion2.location.start = new UnityEngine.Vector2(0f, 0f);
				zUIMotion2.location.end = new UnityEngine.Vector2(0f, num3);
				zUIMotion2.location.place = ZUIPlace.RelativeAndReplace;
				zUIMotion2.autoAllReset = false;
			}
			if (num2 == 0)
			{
				flag = true;
			}
			num /= 10;
			num2 /= 10;
			ZUIImage zUIImage = null;
			if (maNumber[i, 0] == null)
			{
				zUIImage = mScreen.AddView<ZUIImage>("pos0");
				zUIImage.AlignmentRightCenter();
				zUIImage.AnchorRightCenter();
			}
			else
			{
				zUIImage = maNumber[i, 0];
			}
			zUIImage.SetAtlas(mAtlas, num6.ToString(), true);
			zUIImage.SetLocation((float)(-i) * mNumberW, 0f);
			maNumber[i, 0] = zUIImage;
			if (flag && zUIMotion != null)
			{
				zUIImage.transition.Add("up", zUIMotion);
				zUIImage.transition.Play("up");
			}
			if (maNumber[i, 1] == null)
			{
				zUIImage = mScreen.AddView<ZUIImage>("pos1");
				zUIImage.AlignmentRightCenter();
				zUIImage.AnchorRightCenter();
			}
			else
			{
				zUIImage = maNumber[i, 1];
			}
			zUIImage.SetAtlas(mAtlas, num7.ToString(), true);
			// The next digit starts one digit height off in the opposite direction, so the slide
			// brings it into the shown place.
			zUIImage.SetLocation((float)(-i) * mNumberW, 0f - num3);
			maNumber[i, 1] = zUIImage;
			if (flag && zUIMotion2 != null)
			{
				zUIImage.transition.Add("up", zUIMotion2);
				zUIImage.transition.Play("up");
			}
			if (!zeroFill)
			{
				maNumber[i, 0].SetActive(isActive: true);
				if (i >= num4)
				{
					maNumber[i, 0].SetActive(isActive: false);
				}
				maNumber[i, 1].SetActive(isActive: true);
				if ((num2 != 0 || num5 != num4) && i >= num5)
				{
					maNumber[i, 1].SetActive(isActive: false);
				}
			}
		}
	}

	/// <summary>
	/// Call once per frame; returns true once the counter has reached its target. A new step starts
	/// only after the ones digit has finished moving.
	/// </summary>
	public bool Update()
	{
		if (!maNumber[0, 0].transition.isPlaying && mSrcNumber != mDestNumber)
		{
			SetNumberMotion(mSrcNumber);
			if (mSrcNumber > mDestNumber)
			{
				mSrcNumber--;
			}
			else
			{
				mSrcNumber++;
			}
		}
		if (mSrcNumber != mDestNumber)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// The target is relative to the value currently shown, not to an earlier target.
	/// </summary>
	public void Add(int tAdd, float tTime)
	{
		mDestNumber = mSrcNumber + tAdd;
		mMotionTime = tTime;
	}
}
