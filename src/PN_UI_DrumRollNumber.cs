/// <summary>
/// Draws an integer as a right-aligned row of up to eight atlas digits and animates it toward a
/// target one unit at a time. Create sizes the screen from the atlas's "0" sprite and draws the
/// start value; Add sets the target and the time per step; Update must then be called repeatedly,
/// starting each single step once the ones digit has stopped and returning true when the value
/// reaches the target. Each column holds two slots: slot 0 for the digit shown, slot 1 for the
/// digit rolling in.
/// </summary>
public class PN_UI_DrumRollNumber
{
	private const int mDigits = 8;

	private ZUIAtlas mAtlas;

	private ZUIView mRootView;

	private ZUIScreen mScreen;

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
		// If the atlas has no "0" sprite, width and height stay 0 and the screen gets no size.
		ZUIAtlas.ZUISource source = tAtlas.GetSource("0");
		if (source != null)
		{
			mNumberW = source.width;
			mNumberH = source.height;
		}
		mAtlas = tAtlas;
		mScreen = tParent.AddView<ZUIScreen>("DNumberScreen");
		mScreen.SetSize(mNumberW * mDigits, mNumberH);
		mScreen.AlignmentCenter();
		mScreen.AnchorCenter();
		mDestNumber = (mSrcNumber = tSrcNumber);
		SetImageNumber(tSrcNumber);
	}

	private void SetImageNumber(int tNumber)
	{
		// Counts decimal digits, e.g. 345 gives Log10 of about 2.54, truncated to 2, plus 1 = 3; 0
		// is forced to 1 because its logarithm is not finite.
		int tDigitCount = (int)UnityEngine.Mathf.Log10(tNumber) + 1;
		if (tNumber == 0)
		{
			tDigitCount = 1;
		}
		int tRest = tNumber;
		for (int i = 0; i < mDigits; i++)
		{
			int tDigit = tRest % 10;
			tRest /= 10;
			ZUIImage tDigitImage = null;
			if (maNumber[i, 0] == null)
			{
				tDigitImage = mScreen.AddView<ZUIImage>("pos0");
				tDigitImage.AlignmentRightCenter();
				tDigitImage.AnchorRightCenter();
			}
			else
			{
				tDigitImage = maNumber[i, 0];
			}
			tDigitImage.SetAtlas(mAtlas, tDigit.ToString(), true);
			// Column i sits i digit widths left of the right edge, so i = 0 is the ones digit.
			tDigitImage.SetLocation(-i * mNumberW, 0f);
			maNumber[i, 0] = tDigitImage;
			// Without zeroFill, columns past the digit count are hidden, so 42 shows two digits
			// rather than eight; with zeroFill visibility is left untouched here.
			if (!zeroFill)
			{
				maNumber[i, 0].SetActive(isActive: true);
				if (i >= tDigitCount)
				{
					maNumber[i, 0].SetActive(isActive: false);
				}
			}
		}
	}

	private void SetNumberMotion(int tNumber)
	{
		int tSrc = tNumber;
		int tDest = tNumber + 1;
		// Counting up, both slots move by minus one digit height; counting down the direction
		// flips and the target becomes tNumber - 1, and no step is made below 0.
		float tMoveY = 0f - mNumberH;
		if (mSrcNumber > mDestNumber)
		{
			tMoveY *= -1f;
			tDest = tNumber - 1;
			if (tDest < 0)
			{
				Debug.Log("stop 0");
				return;
			}
		}
		int tSrcDigitCount = (int)UnityEngine.Mathf.Log10(tSrc) + 1;
		int tDestDigitCount = (int)UnityEngine.Mathf.Log10(tDest) + 1;
		if (tDest == 0)
		{
			tDestDigitCount = 1;
		}
		for (int i = 0; i < mDigits; i++)
		{
			int tSrcDigit = tSrc % 10;
			int tDestDigit = tDest % 10;
			bool tRoll = false;
			ZUIMotion tSrcMotion = null;
			ZUIMotion tDestMotion = null;
			// Only columns whose digit changes get motions, e.g. 129 to 130 rolls the ones and
			// tens columns and leaves the hundreds column still.
			if (tSrcDigit != tDestDigit)
			{
				tRoll = true;
				tSrcMotion = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
				tSrcMotion.delay = 0f;
				tSrcMotion.duration = mMotionTime;
				tSrcMotion.repeat = 0;
				tSrcMotion.location.enabled = true;
				tSrcMotion.location.start = new UnityEngine.Vector2(0f, 0f);
				tSrcMotion.location.end = new UnityEngine.Vector2(0f, tMoveY);
				tSrcMotion.location.place = ZUIPlace.RelativeAndReplace;
				tSrcMotion.autoAllReset = false;
				tDestMotion = UnityEngine.ScriptableObject.CreateInstance<ZUIMotion>();
				tDestMotion.delay = 0f;
				tDestMotion.duration = mMotionTime;
				tDestMotion.repeat = 0;
				tDestMotion.location.enabled = true;
				tDestMotion.location.start = new UnityEngine.Vector2(0f, 0f);
				tDestMotion.location.end = new UnityEngine.Vector2(0f, tMoveY);
				tDestMotion.location.place = ZUIPlace.RelativeAndReplace;
				tDestMotion.autoAllReset = false;
			}
			if (tDest == 0)
			{
				tRoll = true;
			}
			tSrc /= 10;
			tDest /= 10;
			ZUIImage tDigitImage = null;
			if (maNumber[i, 0] == null)
			{
				tDigitImage = mScreen.AddView<ZUIImage>("pos0");
				tDigitImage.AlignmentRightCenter();
				tDigitImage.AnchorRightCenter();
			}
			else
			{
				tDigitImage = maNumber[i, 0];
			}
			tDigitImage.SetAtlas(mAtlas, tSrcDigit.ToString(), true);
			tDigitImage.SetLocation(-i * mNumberW, 0f);
			maNumber[i, 0] = tDigitImage;
			if (tRoll && tSrcMotion != null)
			{
				tDigitImage.transition.Add("up", tSrcMotion);
				tDigitImage.transition.Play("up");
			}
			if (maNumber[i, 1] == null)
			{
				tDigitImage = mScreen.AddView<ZUIImage>("pos1");
				tDigitImage.AlignmentRightCenter();
				tDigitImage.AnchorRightCenter();
			}
			else
			{
				tDigitImage = maNumber[i, 1];
			}
			tDigitImage.SetAtlas(mAtlas, tDestDigit.ToString(), true);
			// The incoming digit starts one travel distance on the opposite side, so after moving
			// by tMoveY it lands where the outgoing digit stood.
			tDigitImage.SetLocation(-i * mNumberW, 0f - tMoveY);
			maNumber[i, 1] = tDigitImage;
			if (tRoll && tDestMotion != null)
			{
				tDigitImage.transition.Add("up", tDestMotion);
				tDigitImage.transition.Play("up");
			}
			if (!zeroFill)
			{
				maNumber[i, 0].SetActive(isActive: true);
				if (i >= tSrcDigitCount)
				{
					maNumber[i, 0].SetActive(isActive: false);
				}
				maNumber[i, 1].SetActive(isActive: true);
				if ((tDest != 0 || tDestDigitCount != tSrcDigitCount) && i >= tDestDigitCount)
				{
					maNumber[i, 1].SetActive(isActive: false);
				}
			}
		}
	}

	public bool Update()
	{
		// The ones digit changes on every step of plus or minus one, so its motion shows when the
		// previous step has ended.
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

	public void Add(int tAdd, float tTime)
	{
		// The target is relative to mSrcNumber, the value the current step ends on; e.g. at 10,
		// Add(3, 0.2f) gives three steps of 0.2 s each.
		mDestNumber = mSrcNumber + tAdd;
		mMotionTime = tTime;
	}
}
