using UnityEngine;

// Menu (Display in Editor Menu)
[ExecuteInEditMode]
[AddComponentMenu("Z/UI/Button")]
#if UNITY_3_5 || UNITY_4_0 || UNITY_4_0_1 || UNITY_4_0_2 || UNITY_4_1
[RequireComponent(typeof(ZUIInteraction3))]
#elif UNITY_4_2
#elif UNITY_4_3
[RequireComponent(typeof(ZUIInteraction3))]
#elif UNITY_4_5
[RequireComponent(typeof(ZUIInteraction3))]
#elif UNITY_4_6
[RequireComponent(typeof(ZUIInteraction3))]
#elif UNITY_4_7
[RequireComponent(typeof(ZUIInteraction3))]
#else
[RequireComponent(typeof(ZUIInteraction3))]
#endif
public class ZUIButton : ZUIImage {

	// Type
	public enum ZUIStateSelector {Normal, Hover, Press, Disable};
	public enum ZUIStateType {Normal, Hover, Press, Disable};

	// Serialization
	[HideInInspector]
	[SerializeField] private ZUIStateSelector mStateSelector = ZUIStateSelector.Normal;
	[HideInInspector]
	[SerializeField] private float mDepthBias = 0f;
	private float mRotation_ = 0f;
	private float mRotationOld_ = 0f;
	private bool mReset = false;

	// Button
	#region Button
	public bool disableHover = true;
	[HideInInspector]
	[SerializeField] protected ZUIImage.ZUIColorType mCommonColorType = ZUIImage.ZUIColorType.Single;
	[HideInInspector]
	[SerializeField] protected Color32 mCommonColor = new Color32(255, 255, 255, 255);
	[HideInInspector]
	[SerializeField] protected Color32[] mCommonColor2x2 = new Color32[]
	{
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255)
	};
	[HideInInspector]
	[SerializeField] protected Color32[] mCommonColor3x3 = new Color32[]
	{
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255)
	};
	[HideInInspector]
	[SerializeField] protected Color32[] mCommonColor4x4 = new Color32[]
	{
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255)
	};

	public ZUIImage.ZUIColorType commonColorType { get { return mCommonColorType; } set { if (mCommonColorType != value) {mCommonColorType = value; refreshMesh = true;}} }
	public Color32 commonColor { get { return mCommonColor; } set { if (!mCommonColor.Equals(value)) { mCommonColor = value; refreshMesh = true;}}}

	public Color32[] commonColor2x2
	{
		get { return mCommonColor2x2; }
		set
		{
			if (value.Length == mCommonColor2x2.Length)
			{
				int i;
				for (i = 0; i < mCommonColor2x2.Length; i++)
				{
					if (!mCommonColor2x2[i].Equals(value[i]))
					{
						break;
					}
				}
				if (i < mCommonColor2x2.Length)
				{
					mCommonColor2x2 = value;
					refreshMesh = true;
				}
			}
		}
	}

	public Color32[] commonColor3x3
	{
		get { return mCommonColor3x3; }
		set
		{
			if (value.Length == mCommonColor3x3.Length)
			{
				int i;
				for (i = 0; i < mCommonColor3x3.Length; i++)
				{
					if (!mCommonColor3x3[i].Equals(value[i]))
					{
						break;
					}
				}
				if(i < mCommonColor3x3.Length)
				{
					mCommonColor3x3 = value;
					refreshMesh = true;
				}
			}
		}
	}

	public Color32[] commonColor4x4
	{
		get { return mCommonColor4x4; }
		set
		{
			if (value.Length == mCommonColor4x4.Length)
			{
				int i;
				for (i = 0; i < mCommonColor4x4.Length; i++)
				{
					if (!mCommonColor4x4[i].Equals(value[i]))
					{
						break;
					}
				}
				if (i < mCommonColor4x4.Length)
				{
					mCommonColor4x4 = value;
					refreshMesh = true;
				}
			}
		}
	}
	#endregion

	// State
	#region State
	[HideInInspector]
	[SerializeField]
	private ZUIState[] mState = new ZUIState[]
	{
		new ZUIState(), new ZUIState(),
		new ZUIState(), new ZUIState()
	};

	public ZUIStateSelector stateSelector { get { return mStateSelector; } set { mStateSelector = value; } }
	public ZUIState[] state { get { return mState; } set { mState = value; } }

	[System.Serializable]
	public class ZUIState
	{
		// State
		public bool refreshMesh = false;

		// Source
		[HideInInspector]
		[SerializeField]
		private string mSourceName = null;
		[HideInInspector]
		[SerializeField]
		public int sourceIndex;
		public string sourceName { get { return mSourceName; } set { if (mSourceName != value) { mSourceName = value; refreshMesh = true; } } }
		public void SetSourceName(string tSourceName) { sourceName = tSourceName; }

		// Region
		[SerializeField]
		[HideInInspector]
		private Rect mRegion = new Rect(0f, 0f, 1f, 1f);
		public Rect region { get { return mRegion; } set { if (mRegion != value) { mRegion = value; refreshMesh = true; } } }
		public void SetRegion(float x, float y, float w, float h) { SetRegion(new Rect(x, y, w, h)); }
		public void SetRegion(Rect tRegion) { region = tRegion; }

		// Border
		[HideInInspector]
		[SerializeField]
		private RectOffset mBorder = new RectOffset();
		public RectOffset border { get { return mBorder; } set { if (mBorder != value) {mBorder = value; refreshMesh = true; } } }
		public void SetBorder(int l, int r, int u, int d) { SetBorder(new RectOffset(l, r, u, d)); }
		public void SetBorder(RectOffset tBorder) { border = tBorder; }

		// Padding
		[SerializeField]
		[HideInInspector]
		private RectOffset mPadding = new RectOffset();
		public RectOffset padding { get { return mPadding; } set { if (mPadding != value) { mPadding = value; refreshMesh = true; } } }
		public void SetPadding(int l, int r, int u, int d) { SetPadding(new RectOffset(l, r, u, d)); }
		public void SetPadding(RectOffset tPadding) { padding = tPadding; }

		// Flip
		[HideInInspector]
		[SerializeField]
		private bool mReverseX = false;
		[HideInInspector]
		[SerializeField]
		private bool mReverseY = false;
		public bool reverseX { get { return mReverseX; } set { if(mReverseX != value) { mReverseX = value; refreshMesh = true; } } }
		public bool reverseY { get { return mReverseY; } set { if (mReverseY != value) { mReverseY = value; refreshMesh = true; } } }

		// Filter
		[SerializeField]
		[HideInInspector]
		private bool mFillCenter = true;
		public bool fillCenter { get { return mFillCenter; } set { if(mFillCenter != value) { mFillCenter = value; refreshMesh = true; } } }

		// Color
		[SerializeField]
		[HideInInspector]
		protected ZUIImage.ZUIColorType mColorType = ZUIImage.ZUIColorType.Single;
		[HideInInspector]
		[SerializeField]
		protected Color32 mColor = new Color32(255, 255, 255, 255);
		[HideInInspector]
		[SerializeField]
		protected Color32[] mColor2x2 = new Color32[]
		{
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255)
		};
		[HideInInspector]
		[SerializeField]
		protected Color32[] mColor3x3 = new Color32[]
		{
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255)
		};
		[HideInInspector]
		[SerializeField]
		protected Color32[] mColor4x4 = new Color32[]
		{
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
			new Color32(255, 255, 255, 255)
		};
		public ZUIImage.ZUIColorType colorType { get { return mColorType; } set { if (mColorType != value) {mColorType = value; refreshMesh = true;}} }
		public Color32 color { get { return mColor; } set { if (!mColor.Equals(value)) { mColor = value; refreshMesh = true;}}}

		public Color32[] color2x2
		{
			get { return mColor2x2; }
			set
			{
				if (value.Length == mColor2x2.Length)
				{
					int i;
					for (i = 0; i < mColor2x2.Length; i++)
					{
						if (!mColor2x2[i].Equals(value[i]))
						{
							break;
						}
					}
					if (i < mColor2x2.Length)
					{
						mColor2x2 = value;
						refreshMesh = true;
					}
				}
			}
		}

		public Color32[] color3x3
		{
			get { return mColor3x3; }
			set
			{
				if (value.Length == mColor3x3.Length)
				{
					int i;
					for (i = 0; i < mColor3x3.Length; i++)
					{
						if (!mColor3x3[i].Equals(value[i]))
						{
							break;
						}
					}
					if (i < mColor3x3.Length)
					{
						mColor3x3 = value;
						refreshMesh = true;
					}
				}
			}
		}

		public Color32[] color4x4
		{
			get { return mColor4x4; }
			set
			{
				if (value.Length == mColor4x4.Length)
				{
					int i;
					for (i = 0; i < mColor4x4.Length; i++)
					{
						if (!mColor4x4[i].Equals(value[i]))
						{
							break;
						}
					}
					if (i < mColor4x4.Length)
					{
						mColor4x4 = value;
						refreshMesh = true;
					}
				}
			}
		}

		public void SetColor(float tR, float tG, float tB, float tA) {SetColor(new Color(tR, tG, tB, tA));}
		public void SetColor(uint tARGB) { SetColor(new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)(tARGB & 0xFF), (byte)((tARGB >> 24) & 0xFF))); }
		public void SetColor(Color tColor)
		{
			if (mColorType == ZUIImage.ZUIColorType.Single)
			{
				color = tColor;
			}
			else if (mColorType == ZUIImage.ZUIColorType.Quad)
			{
				int i;
				Color32[] mTempColor = new Color32[4];
				for (i = 0; i < mTempColor.Length; i++)
				{
					mTempColor[i] = tColor;
				}
				color2x2 = mTempColor;
			}
			else if (mColorType == ZUIImage.ZUIColorType.Patch)
			{
				int i;
				Color32[] mTempColor = new Color32[9];
				for (i = 0; i < mTempColor.Length; i++)
				{
					mTempColor[i] = tColor;
				}
				color3x3 = mTempColor;
			}
			else if (mColorType == ZUIImage.ZUIColorType.Vertex)
			{
				int i;
				Color32[] mTempColor = new Color32[16];
				for (i = 0; i < mTempColor.Length; i++)
				{
					mTempColor[i] = tColor;
				}
				color4x4 = mTempColor;
			}
		}

		// Effect
		[SerializeField]
		[HideInInspector]
		private ZUIRenderer.ZUIEffectType mEffectType = ZUIRenderer.ZUIEffectType.None;
		[SerializeField]
		[HideInInspector]
		private Color32 mEffectColor = new Color32(0, 0, 0, 255);
		[SerializeField]
		[HideInInspector]
		private Vector2 mShadowOffset = Vector2.one;
		public ZUIRenderer.ZUIEffectType effectType { get { return mEffectType; } set { if (mEffectType != value) { mEffectType = value; refreshMesh = true; } } }
		public void SetEffectType(ZUIRenderer.ZUIEffectType tEffectType) { effectType = tEffectType; }
		public Color32 effectColor { get { return mEffectColor; } set { if (!mEffectColor.Equals(value)) { mEffectColor = value; refreshMesh = true; } } }
		public void SetEffectColor(float tR, float tG, float tB, float tA) { effectColor = new Color(tR, tG, tB, tA); }
		public void SetEffectColor(uint tARGB) { effectColor = new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)(tARGB & 0xFF), (byte)((tARGB >> 24) & 0xFF)); }
		public Vector2 shadowOffset { get { return mShadowOffset; } set { if (mShadowOffset != value) {mShadowOffset = value; refreshMesh = true; }} }
		public void SetShadowOffset(float x, float y) { SetShadowOffset(new Vector2(x, y)); }
		public void SetShadowOffset(Vector2 tShadowOffset) { shadowOffset = tShadowOffset; }

		// Property
		[SerializeField]
		[HideInInspector]
		private float mDuration = 0f;
		[HideInInspector]
		[SerializeField]
		private Vector2 mLocation = Vector2.zero;
		[HideInInspector]
		[SerializeField]
		private Vector2 mSize = Vector2.zero;
		[SerializeField]
		[HideInInspector]
		private Vector2 mCenter = Vector2.zero;
		[HideInInspector]
		[SerializeField]
		private Vector2 mScale = Vector2.one;
		[HideInInspector]
		[SerializeField]
		private float mRotation = 0f;
		[SerializeField]
		[HideInInspector]
		private float mAlpha = 1f;
		[HideInInspector]
		[SerializeField]
		private float mGamma = 1f;
		[SerializeField]
		[HideInInspector]
		private float mLerp = 1f;

		public float duration { get { return mDuration; } set { float tDuration = value; if (tDuration < 0f) {tDuration = 0f;} mDuration = tDuration; } }
		public void SetDuration(float tDuration) { duration = tDuration; }
		public Vector2 location { get { return mLocation; } set { mLocation = value; } }
		public void SetLocation(float x, float y) { SetLocation(new Vector2(x, y)); }
		public void SetLocation(Vector2 tLocation) { location = tLocation; }
		public Vector2 size { get { return mSize; } set { mSize = value; } }
		public void SetSize(float x, float y) { SetSize(new Vector2(x, y)); }
		public void SetSize(Vector2 tSize) { size = tSize; }
		public Vector2 center { get { return mCenter; } set { mCenter = value; } }
		public void SetCenter(float x, float y) { SetCenter(new Vector2(x, y)); }
		public void SetCenter(Vector2 tCenter) { center = tCenter; }
		public Vector2 scale { get { return mScale; } set { mScale = value; } }
		public void SetScale(float s) { SetScale(new Vector2(s, s)); }
		public void SetScale(float x, float y) { SetScale(new Vector2(x, y)); }
		public void SetScale(Vector2 tScale) { scale = tScale; }
		public float rotation { get { return mRotation; } set { mRotation = value; } }
		public void SetRotation(float tRotation) { rotation = tRotation; }
		public float alpha { get { return mAlpha; } set { float tAlpha = value; if (tAlpha < 0f) { tAlpha = 0f; } else if (tAlpha > 1f) { tAlpha = 1f; } mAlpha = tAlpha; } }
		public void SetAlpha(float tAlpha) { alpha = tAlpha; }
		public float gamma { get { return mGamma; } set { float tGamma = value; if (tGamma < 0f) {tGamma = 0f;} else if (tGamma > 1f) {tGamma = 1f;} mGamma = tGamma; } }
		public void SetGamma(float tGamma) { gamma = tGamma; }
		public float lerp { get { return mLerp; } set { float tLerp = value; if (tLerp < 0f) { tLerp = 0f; } else if (tLerp > 1f) { tLerp = 1f; } mLerp = tLerp; } }
		public void SetLerp(float tLerp) { lerp = tLerp; }

		// Curve
		[SerializeField]
		[HideInInspector]
		private ZUICurve mLocationCurve;
		public ZUICurve locationCurve { get { return mLocationCurve; } set { mLocationCurve = value; } }
		[SerializeField]
		[HideInInspector]
		private ZUICurve mSizeCurve;
		public ZUICurve sizeCurve { get { return mSizeCurve; } set { mSizeCurve = value; } }
		[SerializeField]
		[HideInInspector]
		private ZUICurve mCenterCurve;
		public ZUICurve centerCurve { get { return mCenterCurve; } set { mCenterCurve = value; } }
		[HideInInspector]
		[SerializeField]
		private ZUICurve mScaleCurve;
		public ZUICurve scaleCurve { get { return mScaleCurve; } set { mScaleCurve = value; } }
		[SerializeField]
		[HideInInspector]
		private ZUICurve mRotationCurve;
		public ZUICurve rotationCurve { get { return mRotationCurve; } set { mRotationCurve = value; } }
		[SerializeField]
		[HideInInspector]
		private ZUICurve mAlphaCurve;
		public ZUICurve alphaCurve { get { return mAlphaCurve; } set { mAlphaCurve = value; } }
		[SerializeField]
		[HideInInspector]
		private ZUICurve mGammaCurve;
		public ZUICurve gammaCurve { get { return mGammaCurve; } set { mGammaCurve = value; } }
		[SerializeField]
		[HideInInspector]
		private ZUICurve mLerpCurve;
		public ZUICurve lerpCurve { get { return mLerpCurve; } set { mLerpCurve = value; } }

		// Delegate
		public delegate float OnCurveDelegate(float tFactor);
		private OnCurveDelegate mOnLocationPrimaryCurveDelegate = null;
		public OnCurveDelegate onLocationPrimaryCurveDelegate { get { return mOnLocationPrimaryCurveDelegate; } set { mOnLocationPrimaryCurveDelegate = value; } }
		private OnCurveDelegate mOnLocationSecondaryCurveDelegate = null;
		public OnCurveDelegate onLocationSecondaryCurveDelegate { get { return mOnLocationSecondaryCurveDelegate; } set { mOnLocationSecondaryCurveDelegate = value; } }
		public void SetOnLocationCurveDelegate(OnCurveDelegate tOnCurveDelegate) { onLocationPrimaryCurveDelegate = tOnCurveDelegate; onLocationSecondaryCurveDelegate = null; }
		public void SetOnLocationCurveDelegate(OnCurveDelegate tOnPrimaryCurveDelegate, OnCurveDelegate tOnSecondaryCurveDelegate) { onLocationPrimaryCurveDelegate = tOnPrimaryCurveDelegate; onLocationSecondaryCurveDelegate = tOnSecondaryCurveDelegate; }
		private OnCurveDelegate mOnSizePrimaryCurveDelegate = null;
		public OnCurveDelegate onSizePrimaryCurveDelegate { get { return mOnSizePrimaryCurveDelegate; } set { mOnSizePrimaryCurveDelegate = value; } }
		private OnCurveDelegate mOnSizeSecondaryCurveDelegate = null;
		public OnCurveDelegate onSizeSecondaryCurveDelegate { get { return mOnSizeSecondaryCurveDelegate; } set { mOnSizeSecondaryCurveDelegate = value; } }
		public void SetOnSizeCurveDelegate(OnCurveDelegate tOnCurveDelegate) { onSizePrimaryCurveDelegate = tOnCurveDelegate; onSizeSecondaryCurveDelegate = null; }
		public void SetOnSizeCurveDelegate(OnCurveDelegate tOnPrimaryCurveDelegate, OnCurveDelegate tOnSecondaryCurveDelegate) { onSizePrimaryCurveDelegate = tOnPrimaryCurveDelegate; onSizeSecondaryCurveDelegate = tOnSecondaryCurveDelegate; }
		private OnCurveDelegate mOnCenterPrimaryCurveDelegate = null;
		public OnCurveDelegate onCenterPrimaryCurveDelegate { get { return mOnCenterPrimaryCurveDelegate; } set { mOnCenterPrimaryCurveDelegate = value; } }
		private OnCurveDelegate mOnCenterSecondaryCurveDelegate = null;
		public OnCurveDelegate onCenterSecondaryCurveDelegate { get { return mOnCenterSecondaryCurveDelegate; } set { mOnCenterSecondaryCurveDelegate = value; } }
		public void SetOnCenterCurveDelegate(OnCurveDelegate tOnCurveDelegate) { onCenterPrimaryCurveDelegate = tOnCurveDelegate; onCenterSecondaryCurveDelegate = null; }
		public void SetOnCenterCurveDelegate(OnCurveDelegate tOnPrimaryCurveDelegate, OnCurveDelegate tOnSecondaryCurveDelegate) { onCenterPrimaryCurveDelegate = tOnPrimaryCurveDelegate; onCenterSecondaryCurveDelegate = tOnSecondaryCurveDelegate; }
		private OnCurveDelegate mOnScalePrimaryCurveDelegate = null;
		public OnCurveDelegate onScalePrimaryCurveDelegate { get { return mOnScalePrimaryCurveDelegate; } set { mOnScalePrimaryCurveDelegate = value; } }
		private OnCurveDelegate mOnScaleSecondaryCurveDelegate = null;
		public OnCurveDelegate onScaleSecondaryCurveDelegate { get { return mOnScaleSecondaryCurveDelegate; } set { mOnScaleSecondaryCurveDelegate = value; } }
		public void SetOnScaleCurveDelegate(OnCurveDelegate tOnCurveDelegate) { onScalePrimaryCurveDelegate = tOnCurveDelegate; onScaleSecondaryCurveDelegate = null; }
		public void SetOnScaleCurveDelegate(OnCurveDelegate tOnPrimaryCurveDelegate, OnCurveDelegate tOnSecondaryCurveDelegate) { onScalePrimaryCurveDelegate = tOnPrimaryCurveDelegate; onScaleSecondaryCurveDelegate = tOnSecondaryCurveDelegate; }
		private OnCurveDelegate mOnRotationPrimaryCurveDelegate = null;
		public OnCurveDelegate onRotationPrimaryCurveDelegate { get { return mOnRotationPrimaryCurveDelegate; } set { mOnRotationPrimaryCurveDelegate = value; } }
		private OnCurveDelegate mOnRotationSecondaryCurveDelegate = null;
		public OnCurveDelegate onRotationSecondaryCurveDelegate { get { return mOnRotationSecondaryCurveDelegate; } set { mOnRotationSecondaryCurveDelegate = value; } }
		public void SetOnRotationCurveDelegate(OnCurveDelegate tOnCurveDelegate) { onRotationPrimaryCurveDelegate = tOnCurveDelegate; onRotationSecondaryCurveDelegate = null; }
		public void SetOnRotationCurveDelegate(OnCurveDelegate tOnPrimaryCurveDelegate, OnCurveDelegate tOnSecondaryCurveDelegate) { onRotationPrimaryCurveDelegate = tOnPrimaryCurveDelegate; onRotationSecondaryCurveDelegate = tOnSecondaryCurveDelegate; }
		private OnCurveDelegate mOnAlphaPrimaryCurveDelegate = null;
		public OnCurveDelegate onAlphaPrimaryCurveDelegate { get { return mOnAlphaPrimaryCurveDelegate; } set { mOnAlphaPrimaryCurveDelegate = value; } }
		private OnCurveDelegate mOnAlphaSecondaryCurveDelegate = null;
		public OnCurveDelegate onAlphaSecondaryCurveDelegate { get { return mOnAlphaSecondaryCurveDelegate; } set { mOnAlphaSecondaryCurveDelegate = value; } }
		public void SetOnAlphaCurveDelegate(OnCurveDelegate tOnCurveDelegate) { onAlphaPrimaryCurveDelegate = tOnCurveDelegate; onAlphaSecondaryCurveDelegate = null; }
		public void SetOnAlphaCurveDelegate(OnCurveDelegate tOnPrimaryCurveDelegate, OnCurveDelegate tOnSecondaryCurveDelegate) { onAlphaPrimaryCurveDelegate = tOnPrimaryCurveDelegate; onAlphaSecondaryCurveDelegate = tOnSecondaryCurveDelegate; }
		private OnCurveDelegate mOnGammaPrimaryCurveDelegate = null;
		public OnCurveDelegate onGammaPrimaryCurveDelegate { get { return mOnGammaPrimaryCurveDelegate; } set { mOnGammaPrimaryCurveDelegate = value; } }
		private OnCurveDelegate mOnGammaSecondaryCurveDelegate = null;
		public OnCurveDelegate onGammaSecondaryCurveDelegate { get { return mOnGammaSecondaryCurveDelegate; } set { mOnGammaSecondaryCurveDelegate = value; } }
		public void SetOnGammaCurveDelegate(OnCurveDelegate tOnCurveDelegate) { onGammaPrimaryCurveDelegate = tOnCurveDelegate; onGammaSecondaryCurveDelegate = null; }
		public void SetOnGammaCurveDelegate(OnCurveDelegate tOnPrimaryCurveDelegate, OnCurveDelegate tOnSecondaryCurveDelegate) { onGammaPrimaryCurveDelegate = tOnPrimaryCurveDelegate; onGammaSecondaryCurveDelegate = tOnSecondaryCurveDelegate; }
		private OnCurveDelegate mOnLerpPrimaryCurveDelegate = null;
		public OnCurveDelegate onLerpPrimaryCurveDelegate { get { return mOnLerpPrimaryCurveDelegate; } set { mOnLerpPrimaryCurveDelegate = value; } }
		private OnCurveDelegate mOnLerpSecondaryCurveDelegate = null;
		public OnCurveDelegate onLerpSecondaryCurveDelegate { get { return mOnLerpSecondaryCurveDelegate; } set { mOnLerpSecondaryCurveDelegate = value; } }
		public void SetOnLerpCurveDelegate(OnCurveDelegate tOnCurveDelegate) { onLerpPrimaryCurveDelegate = tOnCurveDelegate; onLerpSecondaryCurveDelegate = null; }
		public void SetOnLerpCurveDelegate(OnCurveDelegate tOnPrimaryCurveDelegate, OnCurveDelegate tOnSecondaryCurveDelegate) { onLerpPrimaryCurveDelegate = tOnPrimaryCurveDelegate; onLerpSecondaryCurveDelegate = tOnSecondaryCurveDelegate; }
	}
	#endregion

	// Source
	#region Source
	public override string sourceName
	{
		get { return mSourceName; }
		set
		{
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].sourceName = value;
			}
			mReset = true;
		}
	}
	#endregion

	// Region
	#region Region
	public override Rect region
	{
		get { return mRegion; }
		set
		{
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].region = value;
			}
			mReset = true;
		}
	}
	#endregion

	// Border
	#region Border
	public override RectOffset border
	{
		get { return mBorder; }
		set
		{
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].border = value;
			}
			mReset = true;
		}
	}
	#endregion

	// Padding
	#region Padding
	public override RectOffset padding
	{
		get { return mPadding; }
		set
		{
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].padding = value;
			}
			mReset = true;
		}
	}
	#endregion

	// Flip
	#region Flip
	public override bool reverseX
	{ 
		get { return mReverseX; }
		set
		{
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].reverseX = value;
			}
			mReset = true;
		}
	}

	public override bool reverseY
	{ 
		get { return mReverseY; }
		set
		{
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].reverseY = value;
			}
			mReset = true;
		}
	}
	#endregion

	// Color
	#region Color
	public override ZUIImage.ZUIColorType colorType
	{
		get { return mColorType; }
		set
		{
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].colorType = value;
			}
			mReset = true;
		}
	}

	public override Color32 color
	{
		get { return mColor; }
		set
		{
			commonColor = value;
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].color = new Color32(255, 255, 255, 255);
			}
			mColor = value;
			mColorOld = value;
		}
	}

	public override Color32[] color2x2
	{
		get { return mColor2x2; }
		set
		{
			commonColor2x2 = value;
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].color2x2 = value;
			}
			mColor2x2 = value;
			mColor2x2Old = value;
		}
	}

	public override Color32[] color3x3
	{
		get { return mColor3x3; }
		set
		{
			commonColor3x3 = value;
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].color3x3 = value;
			}
			mColor3x3 = value;
			mColor3x3Old = value;
		}
	}

	public override Color32[] color4x4
	{
		get { return mColor4x4; }
		set
		{
			commonColor4x4 = value;
			for (int i = 0; i < mState.Length; i++)
			{
				mState[i].color4x4 = value;
			}
			mColor4x4 = value;
			mColor4x4Old = value;
		}
	}
	#endregion

	// Property
	#region Property
	public float duration {  set { for (int i = 0; i < mState.Length; i++) { mState[i].duration = value; } } }
	public void SetDuration(float tDuration) { duration = tDuration; }
	public float depthBias
	{
		get { return mDepthBias; }
		set { mDepthBias = value; }
	}
	public void SetDepthBias(float tDepthBias) { depthBias = tDepthBias; }
	public float GetDepthBias() { return depthBias; }
	#endregion

	// Processing (Interanl)
	#region Processing
	protected internal override void Initialize()
	{
		// Base
		base.Initialize();

		// Interaction
		if (interaction != null)
			interaction.enabled = true;
	}

	protected internal override void SetDefault()
	{
		string mName;
		if(string.IsNullOrEmpty(name) == true)
		{
			mName = "Defalut";
		}
		else
		{
			mName = name;
		}

		if(mName.Equals("None") == true || mName.Equals("null") == true || mName.Equals("NULL") == true)
		{
			return;
		}

		Vector2 mScreenSize = GetScreenSize();

		if(mScreenSize != Vector2.zero)
		{
			size = new Vector2(mScreenSize.x * 0.5f, mScreenSize.y * 0.1f);
		}
		texture = Resources.Load("Textures/ZUIDefaultButton") as Texture;
		region = new Rect(0f, 0f, texture.width, texture.height);
		border = new RectOffset(4, 4, 4, 4);
		commonColorType = ZUIColorType.Single;

		state[0].colorType = ZUIColorType.Single;
		state[0].color = new Color(1f, 1f, 1f, 1f);
		state[0].scale = new Vector2(1f, 1f);
		state[0].duration = 0.1f;

		state[1].colorType = ZUIColorType.Single;
		state[1].color = new Color(1f, 1f, 1f, 1f);
		state[1].scale = new Vector2(1f, 1f);
		state[1].duration = 0.1f;

		state[2].colorType = ZUIColorType.Single;
		state[2].color = new Color(1f, 1f, 1f, 1f);
		state[2].scale = new Vector2(0.95f, 0.95f);
		state[2].duration = 0.1f;

		state[3].colorType = ZUIColorType.Single;
		state[3].color = new Color(0.6f, 0.6f, 0.6f, 1f);
		state[3].scale = new Vector2(1f, 1f);
		state[3].duration = 0f;
	}
	#endregion

	// Periodic Function (Interanl)
	#region Periodic Function
	private Color32 mColorOld = new Color32(255, 255, 255, 255);
	private Color32[] mColor2x2Old = new Color32[]
	{
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255)
	};
	private Color32[] mColor3x3Old = new Color32[]
	{
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255)
	};
	private Color32[] mColor4x4Old = new Color32[]
	{
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
		new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255), new Color32(255, 255, 255, 255),
		new Color32(255, 255, 255, 255)
	};

	private Vector2 mLocation_ = Vector2.zero;
	private Vector2 mSize_ = Vector2.zero;
	private Vector2 mCenter_ = Vector2.zero;
	private Vector2 mScale_ = Vector2.one;
	private float mAlpha_ = 1f;
	private float mGamma_ = 1f;
	private float mLerp_ = 1f;

	private Vector2 mLocationOld_ = Vector2.zero;
	private Vector2 mSizeOld_ = Vector2.zero;
	private Vector2 mCenterOld_ = Vector2.zero;
	private Vector2 mScaleOld_ = Vector2.one;
	private float mAlphaOld_ = 1f;
	private float mGammaOld_ = 1f;
	private float mLerpOld_ = 1f;

	private ZUITimer mModifyTimer = new ZUITimer();
	private bool mModifyState = true;

	private int mIndexOld = -1;

	protected internal override void OnViewStart() { SetData(true); base.OnViewStart(); }
	protected internal override void OnViewUpdate(){ SetData(false); base.OnViewUpdate(); }

	public void ResetState() { mReset = true; }

	private void SetData(bool tRefresh)
	{
		// State
		int mIndex = mIndexOld;

		// State Update
		if (Application.isPlaying == true)
		{
			bool tIsHover = false;
			bool tIsPress = false;
			if(interaction != null)
			{
				tIsHover = interaction.isHover;
				tIsPress = interaction.isPress;
			}

			bool tIsAbortByParent = false;
			bool tIsSelfOrChildrenAbort = true;
			if(interaction != null)
			{
				if(interaction.IsAbortByParent() == true)
				    tIsAbortByParent = true;
				if(interaction.enabled == true && interaction.abort == false && interaction.abortWithChildren == false)
				    tIsSelfOrChildrenAbort = false;
			}

			if(tIsAbortByParent == false)
			{
				if(tIsSelfOrChildrenAbort == false)
				{
					if(tIsPress == false)
					{
						if (disableHover == false)
						{
							if (tIsHover == false)
							{
								mIndex = 0;
							}
							else
							{
								mIndex = 1;
							}
						}
						else
						{
							mIndex = 0;
						}
					}
					else
					{
						if(mModifyState == true)
						{
							mIndex = 2;
						}
					}
				}
				else
				{
					mIndex = 3;
				}
			}
			else
			{
				if(mIndexOld < 0)
				    mIndexOld = 0;
				mIndex = mIndexOld;
				if (mState[mIndex].refreshMesh == true)
				{
					mIndexOld = -1;
					tRefresh = true;
				}
				else
				{
					return;
				}
			}
		}
		else
		{
			mIndex = (int)mStateSelector;
			mIndexOld = -1;
			tRefresh = true;
		}

		if(mIndexOld != mIndex || mReset == true)
		{
			base.sourceName = mState[mIndex].sourceName;
			sourceIndex = mState[mIndex].sourceIndex;
			base.region = mState[mIndex].region;
			base.border = mState[mIndex].border;
			base.padding = mState[mIndex].padding;
			base.reverseX = mState[mIndex].reverseX;
			base.reverseY = mState[mIndex].reverseY;
			base.fillCenter = mState[mIndex].fillCenter;

			if(mState[mIndex].duration == 0f || tRefresh == true)
			{
				mModifyState = true;

				base.colorType = mCommonColorType;
				if(mCommonColorType == ZUIColorType.Single)
				{
					Color32 mTempColor = MultiplyColor(mState[mIndex].color, mCommonColor);
					base.color = mTempColor;
				}
				else if(mCommonColorType == ZUIColorType.Quad)
				{
					Color32[] mTempColor = new Color32[mState[mIndex].color2x2.Length];
					for (int i = 0; i < mState[mIndex].color2x2.Length; i++)
					{
						mTempColor[i] = MultiplyColor(mState[mIndex].color2x2[i], mCommonColor2x2[i]);
					}
					base.color2x2 = mTempColor;
				}
				else if (mCommonColorType == ZUIColorType.Patch)
				{
					Color32[] mTempColor = new Color32[mState[mIndex].color3x3.Length];
					for (int i = 0; i < mState[mIndex].color3x3.Length; i++)
					{
						mTempColor[i] = MultiplyColor(mState[mIndex].color3x3[i], mCommonColor3x3[i]);
					}
					base.color3x3 = mTempColor;
				}
				else if (mCommonColorType == ZUIColorType.Vertex)
				{
					Color32[] mTempColor = new Color32[mState[mIndex].color4x4.Length];
					for (int i = 0; i < mState[mIndex].color4x4.Length; i++)
					{
						mTempColor[i] = MultiplyColor(mState[mIndex].color4x4[i], mCommonColor4x4[i]);
					}
					base.color4x4 = mTempColor;
				}

				mLocation_ = mState[mIndex].location;
				mSize_ = mState[mIndex].size;
				mCenter_ = mState[mIndex].center;
				mScale_ = mState[mIndex].scale;
				mRotation_ = mState[mIndex].rotation;
				mAlpha_ = mState[mIndex].alpha;
				mGamma_ = mState[mIndex].gamma;
				mLerp_ = mState[mIndex].lerp;
			}

			if(mState[mIndex].duration > 0f || tRefresh == true)
			{
				mModifyTimer.Start();
				mModifyState = false;

				if (mCommonColorType == ZUIColorType.Single)
				{
					mColorOld = base.color;
				}
				else if (mCommonColorType == ZUIColorType.Quad)
				{
					mColor2x2Old = base.color2x2;
				}
				else if (mCommonColorType == ZUIColorType.Patch)
				{
					mColor3x3Old = base.color3x3;
				}
				else if (mCommonColorType == ZUIColorType.Vertex)
				{
					mColor4x4Old = base.color4x4;
				}
				mLocationOld_ = mLocation_;
				mSizeOld_ = mSize_;
				mCenterOld_ = mCenter_;
				mScaleOld_ = mScale_;
				mRotationOld_ = mRotation_;
				mAlphaOld_ = mAlpha_;
				mGammaOld_ = mGamma_;
				mLerpOld_ = mLerp_;
			}

			base.effectType = mState[mIndex].effectType;
			base.effectColor = mState[mIndex].effectColor;
			base.shadowOffset = mState[mIndex].shadowOffset;

			mIndexOld = mIndex;
			mReset = false;
		}
		else
		{
			if(mModifyState == false || mState[mIndex].refreshMesh == true)
			{
				float mFactor;
				
				if(mState[mIndex].duration > 0f)
				{
					float mCurrentTime = mModifyTimer.GetTotal();
					if (mCurrentTime > mState[mIndex].duration)
						mCurrentTime = mState[mIndex].duration;
					mFactor = mCurrentTime / mState[mIndex].duration;
				}
				else
				{
					mFactor = 1f;
				}

				base.colorType = mCommonColorType;
				if (mCommonColorType == ZUIColorType.Single)
				{
					Color32 mTempColor = MultiplyColor(mState[mIndex].color, mCommonColor);
					mTempColor = Color32.Lerp(mColorOld, mTempColor, mFactor);
					base.color = mTempColor;
				}
				else if (mCommonColorType == ZUIColorType.Quad)
				{
					Color32[] mTempColor = new Color32[mState[mIndex].color2x2.Length];
					for (int i = 0; i < mState[mIndex].color2x2.Length; i++)
					{
						mTempColor[i] = MultiplyColor(mState[mIndex].color2x2[i], mCommonColor2x2[i]);
						mTempColor[i] = Color32.Lerp(mColor2x2Old[i], mTempColor[i], mFactor);
					}
					base.color2x2 = mTempColor;
				}
				else if (mCommonColorType == ZUIColorType.Patch)
				{
					Color32[] mTempColor = new Color32[mState[mIndex].color3x3.Length];
					for (int i = 0; i < mState[mIndex].color3x3.Length; i++)
					{
						mTempColor[i] = MultiplyColor(mState[mIndex].color3x3[i], mCommonColor3x3[i]);
						mTempColor[i] = Color32.Lerp(mColor3x3Old[i], mTempColor[i], mFactor);
					}
					base.color3x3 = mTempColor;
				}
				else if (mCommonColorType == ZUIColorType.Vertex)
				{
					Color32[] mTempColor = new Color32[mState[mIndex].color4x4.Length];
					for (int i = 0; i < mState[mIndex].color4x4.Length; i++)
					{
						mTempColor[i] = MultiplyColor(mState[mIndex].color4x4[i], mCommonColor4x4[i]);
						mTempColor[i] = Color32.Lerp(mColor4x4Old[i], mTempColor[i], mFactor);
					}
					base.color4x4 = mTempColor;
				}

				float mNormalized;
				if(mState[mIndex].location != mLocationOld_)
				{
					if(mState[mIndex].onLocationPrimaryCurveDelegate == null && mState[mIndex].onLocationSecondaryCurveDelegate == null)
					{
						mNormalized = ZUIEasing.GetCurve(mFactor, mState[mIndex].locationCurve);
						mLocation_ = mState[mIndex].location * mNormalized + mLocationOld_ * (1f - mNormalized);
					}
					else if(mState[mIndex].onLocationSecondaryCurveDelegate == null)
					{
						mNormalized = mState[mIndex].onLocationPrimaryCurveDelegate(mFactor);
						mLocation_ = mState[mIndex].location * mNormalized + mLocationOld_ * (1f - mNormalized);
					}
					else
					{
						mNormalized = mState[mIndex].onLocationPrimaryCurveDelegate(mFactor);
						mLocation_.x = mState[mIndex].location.x * mNormalized + mLocationOld_.x * (1f - mNormalized);
						mNormalized = mState[mIndex].onLocationSecondaryCurveDelegate(mFactor);
						mLocation_.y = mState[mIndex].location.y * mNormalized + mLocationOld_.y * (1f - mNormalized);
					}
				}
				if (mState[mIndex].size != mSizeOld_)
				{
					if (mState[mIndex].onSizePrimaryCurveDelegate == null && mState[mIndex].onSizeSecondaryCurveDelegate == null)
					{
						mNormalized = ZUIEasing.GetCurve(mFactor, mState[mIndex].sizeCurve);
						mSize_ = mState[mIndex].size * mNormalized + mSizeOld_ * (1f - mNormalized);
					}
					else if (mState[mIndex].onSizeSecondaryCurveDelegate == null)
					{
						mNormalized = mState[mIndex].onSizePrimaryCurveDelegate(mFactor);
						mSize_ = mState[mIndex].size * mNormalized + mSizeOld_ * (1f - mNormalized);
					}
					else
					{
						mNormalized = mState[mIndex].onSizePrimaryCurveDelegate(mFactor);
						mSize_.x = mState[mIndex].size.x * mNormalized + mSizeOld_.x * (1f - mNormalized);
						mNormalized = mState[mIndex].onSizeSecondaryCurveDelegate(mFactor);
						mSize_.y = mState[mIndex].size.y * mNormalized + mSizeOld_.y * (1f - mNormalized);
					}
				}
				if (mState[mIndex].center != mCenterOld_)
				{
					if (mState[mIndex].onCenterPrimaryCurveDelegate == null && mState[mIndex].onCenterSecondaryCurveDelegate == null)
					{
						mNormalized = ZUIEasing.GetCurve(mFactor, mState[mIndex].centerCurve);
						mCenter_ = mState[mIndex].center * mNormalized + mCenterOld_ * (1f - mNormalized);
					}
					else if (mState[mIndex].onCenterSecondaryCurveDelegate == null)
					{
						mNormalized = mState[mIndex].onCenterPrimaryCurveDelegate(mFactor);
						mCenter_ = mState[mIndex].center * mNormalized + mCenterOld_ * (1f - mNormalized);
					}
					else
					{
						mNormalized = mState[mIndex].onCenterPrimaryCurveDelegate(mFactor);
						mCenter_.x = mState[mIndex].center.x * mNormalized + mCenterOld_.x * (1f - mNormalized);
						mNormalized = mState[mIndex].onCenterSecondaryCurveDelegate(mFactor);
						mCenter_.y = mState[mIndex].center.y * mNormalized + mCenterOld_.y * (1f - mNormalized);
					}
				}
				if (mState[mIndex].scale != mScaleOld_)
				{
					if (mState[mIndex].onScalePrimaryCurveDelegate == null && mState[mIndex].onScaleSecondaryCurveDelegate == null)
					{
						mNormalized = ZUIEasing.GetCurve(mFactor, mState[mIndex].scaleCurve);
						mScale_ = mState[mIndex].scale * mNormalized + mScaleOld_ * (1f - mNormalized);
					}
					else if (mState[mIndex].onScaleSecondaryCurveDelegate == null)
					{
						mNormalized = mState[mIndex].onScalePrimaryCurveDelegate(mFactor);
						mScale_ = mState[mIndex].scale * mNormalized + mScaleOld_ * (1f - mNormalized);
					}
					else
					{
						mNormalized = mState[mIndex].onScalePrimaryCurveDelegate(mFactor);
						mScale_.x = mState[mIndex].scale.x * mNormalized + mScaleOld_.x * (1f - mNormalized);
						mNormalized = mState[mIndex].onScaleSecondaryCurveDelegate(mFactor);
						mScale_.y = mState[mIndex].scale.y * mNormalized + mScaleOld_.y * (1f - mNormalized);
					}
				}
				if (mState[mIndex].rotation != mRotationOld_)
				{
					if (mState[mIndex].onRotationPrimaryCurveDelegate == null)
					{
						mNormalized = ZUIEasing.GetCurve(mFactor, mState[mIndex].rotationCurve);
						mRotation_ = mState[mIndex].rotation * mNormalized + mRotationOld_ * (1f - mNormalized);
					}
					else
					{
						mNormalized = mState[mIndex].onRotationPrimaryCurveDelegate(mFactor);
						mRotation_ = mState[mIndex].rotation * mNormalized + mRotationOld_ * (1f - mNormalized);

					}
				}
				if (mState[mIndex].alpha != mAlphaOld_)
				{
					if (mState[mIndex].onAlphaPrimaryCurveDelegate == null)
					{
						mNormalized = ZUIEasing.GetCurve(mFactor, mState[mIndex].alphaCurve);
						mAlpha_ = mState[mIndex].alpha * mNormalized + mAlphaOld_ * (1f - mNormalized);
					}
					else
					{
						mNormalized = mState[mIndex].onAlphaPrimaryCurveDelegate(mFactor);
						mAlpha_ = mState[mIndex].alpha * mNormalized + mAlphaOld_ * (1f - mNormalized);
					}
				}
				if (mState[mIndex].gamma != mGammaOld_)
				{
					if (mState[mIndex].onGammaPrimaryCurveDelegate == null)
					{
						mNormalized = ZUIEasing.GetCurve(mFactor, mState[mIndex].gammaCurve);
						mGamma_ = mState[mIndex].gamma * mNormalized + mGammaOld_ * (1f - mNormalized);
					}
					else
					{
						mNormalized = mState[mIndex].onGammaPrimaryCurveDelegate(mFactor);
						mGamma_ = mState[mIndex].gamma * mNormalized + mGammaOld_ * (1f - mNormalized);
					}
				}
				if (mState[mIndex].lerp != mLerpOld_)
				{
					if (mState[mIndex].onLerpPrimaryCurveDelegate == null)
					{
						mNormalized = ZUIEasing.GetCurve(mFactor, mState[mIndex].lerpCurve);
						mLerp_ = mState[mIndex].lerp * mNormalized + mLerpOld_ * (1f - mNormalized);
					}
					else
					{
						mNormalized = mState[mIndex].onLerpPrimaryCurveDelegate(mFactor);
						mLerp_ = mState[mIndex].lerp * mNormalized + mLerpOld_ * (1f - mNormalized);
					}
				}

				if (mFactor >= 1f)
				{
					mModifyState = true;
				}
				mState[mIndex].refreshMesh = false;
			}
		}
	}

	public bool IsModifying() { return !mModifyState;}

	protected internal override void OnInteractionUpdate(ref Vector2 rLocation, ref float rDepth, ref Vector2 rSize, ref Vector2 rCenter, ref Vector3 rScale, ref float rRotation, ref float rAlpha, ref float rGamma, ref float rLerp)
	{
		// Scale
		rScale.x *= mScale_.x;
		rScale.y *= mScale_.y;
		// Rotation
		rRotation += mRotation_;
		// Depth
		bool tIsHover = false;
		bool tIsPress = false;
		if (interaction != null)
		{
			tIsHover = interaction.isHover;
			tIsPress = interaction.isPress;
		}
		if (mModifyState == false || tIsHover == true || tIsPress == true)
		{
			rDepth += mDepthBias;
		}
	}

	protected internal override void OnButtonInteractionUpdate(ref Vector2 rLocation, ref Vector2 rSize, ref Vector2 rCenter, ref Vector2 rScale, ref float rRotation, ref float rAlpha, ref float rGamma, ref float rLerp)
	{
		rLocation = mLocation_;
		rSize = mSize_;
		rCenter = mCenter_;
		rAlpha = mAlpha_;
		rGamma = mGamma_;
		rLerp = mLerp_;
	}

	private Color32 MultiplyColor(Color32 tC0, Color32 tC1) { return new Color32((byte)((tC0.r * tC1.r) / 255), (byte)((tC0.g * tC1.g) / 255), (byte)((tC0.b * tC1.b) / 255), (byte)((tC0.a * tC1.a) / 255)); }
	#endregion

	// Method
	#region Method
	public override Texture LoadTexture(string tPath) { return LoadTexture(tPath, 0f, 0f); }
	public override Texture LoadTexture(string tPath, float w, float h)
	{
		if (string.IsNullOrEmpty(tPath) == true)
			return null;

		mTexture = Resources.Load(tPath) as Texture;
		if (mTexture == null)
			return null;

		float mWidth;
		float mHeight;
		if(w > 0)
		{
			mWidth = w;
		}
		else
		{
			mWidth = mTexture.width;
		}
		if(h > 0)
		{
			mHeight = h;
		}
		else
		{
			mHeight = mTexture.height;
		}

		size = new Vector2(mWidth, mHeight);
		region = new Rect(0, 0, mWidth, mHeight);
		border = new RectOffset();

		return mTexture;
	}
	#endregion
}
