/*
 * Draws one image, taken either from a standalone texture or from a named source inside a
 * ZUIAtlas, and can tint it, run a timed color transition, and add a shadow or outline copy.
 * Property setters store the value and set refreshMesh only when it changes, so repeated
 * assignments cost nothing. Each frame OnViewLateUpdate updates the material, advances the color
 * transition and merges offsets from OnButtonInteractionUpdate. It calls CreateMesh only when
 * refreshMesh is set or a cached mesh parameter differs. CreateMesh resolves the texture and UV
 * rectangle, builds colors for 16 vertices, queues effect geometry before the main geometry, and
 * hands the buffers to UpdateMesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZUIImage : ZUIRenderer {

	/// <summary>
	/// Selects how many stored colors tint the image: Single uses mColor, Quad uses the 4 entries
	/// of mColor2x2, Patch uses the 9 entries of mColor3x3, and Vertex uses the 16 entries of
	/// mColor4x4.
	/// </summary>
	public enum ZUIColorType : int {
		Single	= 1,
		Quad	= 2,
		Patch	= 3,
		Vertex	= 4
	}
	
	[HideInInspector]
	[SerializeField]
	protected ZUIAtlas mAtlas = null;
	
	/// <summary>
	/// With a standalone texture, AdjustSize multiplies the region-plus-padding size by this value,
	/// and CreateMesh passes 1 divided by it to the geometry builder as pixels-per-unit.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	protected float mTargetResolution = 1.0f;
	
	[HideInInspector]
	[SerializeField]
	protected Texture mTexture = null;
	
	[HideInInspector]
	[SerializeField]
	protected Shader mShader = null;
	
	[HideInInspector]
	[SerializeField]
	protected ZUIOperation mOperation = ZUIOperation.Multiplication;
	
	[HideInInspector]
	[SerializeField]
	protected float mInterpolationFactor = 1.0f;
	
	[HideInInspector]
	[SerializeField]
	protected bool mGrayscale = false;
	
	[HideInInspector]
	[SerializeField]
	protected bool mAdditiveShader = false;
	
	[HideInInspector]
	[SerializeField]
	protected bool mClipInvalidation = false;
	
	[HideInInspector]
	[SerializeField]
	protected bool mImagePreview = true;
	
	[HideInInspector]
	[SerializeField]
	protected string mSourceName = string.Empty;
	
	/// <summary>
	/// Passed by reference to the atlas lookup in GetActiveUV, so that lookup may write back into
	/// it.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	public int sourceIndex = -1;
	
	/// <summary>
	/// With a standalone texture this is the pixel rectangle to draw. With an atlas, GetActiveUV
	/// reads its x and y as an offset into the source region, and its positive width and height as
	/// a crop of that region.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	protected Rect mRegion = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
	
	[HideInInspector]
	[SerializeField]
	protected RectOffset mBorder = new RectOffset();
	
	[HideInInspector]
	[SerializeField]
	protected RectOffset mPadding = new RectOffset();

	[HideInInspector]
	[SerializeField]
	protected bool mReverseX = false;

	[HideInInspector]
	[SerializeField]
	protected bool mReverseY = false;

	[HideInInspector]
	[SerializeField]
	protected bool mFillCenter = true;

	/// <summary>
	/// Together with the three color arrays below, chooses which colors CreateMesh spreads over its
	/// 16 vertex slots. Only the array that matches the current type is read.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	protected ZUIColorType mColorType = ZUIColorType.Single;

	[HideInInspector]
	[SerializeField]
	protected Color32 mColor = new Color32(0xFF, 0xFF, 0xFF, 0xFF);

	[HideInInspector]
	[SerializeField]
	protected Color32[] mColor2x2 = new Color32[] {new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF)};
	
	[HideInInspector]
	[SerializeField]
	protected Color32[] mColor3x3 = new Color32[] {new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF)};
	
	[HideInInspector]
	[SerializeField]
	protected Color32[] mColor4x4 = new Color32[] {new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF), new Color32(0xFF, 0xFF, 0xFF, 0xFF)};

	/// <summary>
	/// The transition start and end colors do not set refreshMesh when changed, because only a
	/// running transition reads them.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	protected Color32 mColorTransitionStart = new Color32(0x00, 0x00, 0x00, 0xFF);

	[HideInInspector]
	[SerializeField]
	protected Color32 mColorTransitionEnd = new Color32(0x00, 0x00, 0x00, 0x00);

	[HideInInspector]
	[SerializeField]
	protected bool mColorTransitionExecute = false;

	[HideInInspector]
	[SerializeField]
	protected float mColorTransitionDelay = 0.0f;

	[HideInInspector]
	[SerializeField]
	protected float mColorTransitionDuration = 0.5f;

	[HideInInspector]
	[SerializeField]
	protected ZUIEffectType mEffectType = ZUIEffectType.None;

	[HideInInspector]
	[SerializeField]
	protected Color32 mEffectColor = new Color32(0x00, 0x00, 0x00, 0xFF);

	[HideInInspector]
	[SerializeField]
	protected Vector2 mShadowOffset = Vector2.one;

	/// <summary>
	/// These fields cache the parameters of the last mesh request. OnViewLateUpdate compares the
	/// current frame against them to decide whether a rebuild is needed.
	/// </summary>
	private Vector2 mMeshLocation = Vector2.zero;
	private Vector2 mMeshSize = Vector2.zero;
	private Vector2 mMeshCenter = Vector2.one;
	private Vector2 mMeshScale = Vector2.one;
	private float mMeshRotation = 0.0f;
	private float mMeshAlpha = 1.0f;
	private float mMeshGamma = 1.0f;
	private float mMeshLerp = 1.0f;
	
	/// <summary>
	/// mColorAnimeState is 0 when a transition is armed but not started, and 1 while it runs
	/// against mTimer.
	/// </summary>
	private ZUITimer mTimer = new ZUITimer();
	private int mColorAnimeState = 0;
	
	public ZUIImage() : base() {
	}

	public ZUIAtlas atlas {
		get {
			return mAtlas;
		}
		// Changing the atlas discards the texture and resets the source name, region, border and
		// padding, because these describe the previous image source. Assigning the same atlas
		// again keeps all of them.
		set {
			if (mAtlas != value) {
				mAtlas = value;
				sourceName = string.Empty;
				mTexture = null;
				region = new Rect();
				border = new RectOffset();
				padding = new RectOffset();
				refreshMesh = true;
			}
		}
	}
	
	public void SetAtlas( ZUIAtlas tAtlas ) {
		atlas = tAtlas;
	}
	
	public void SetAtlas( ZUIAtlas tAtlas, string tSourceName ) {
		SetAtlas(tAtlas, tSourceName, false);
	}

	/// <summary>
	/// The atlas is assigned before the source name because the atlas setter empties the name
	/// whenever the atlas changes. With tResize, the size is taken from the source only if the
	/// atlas finds it.
	/// </summary>
	public void SetAtlas( ZUIAtlas tAtlas, string tSourceName, bool tResize ) {
		atlas = tAtlas;
		if (tAtlas != null) {
			sourceName = tSourceName;
			if ( tResize ) {
				ZUIAtlas.ZUISource tSource = tAtlas.Get(tSourceName);
				if (tSource != null) {
					size = tSource.GetSize();
				}
			}
		}
	}

	public Texture texture {
		get {
			return mTexture;
		}
		// A non-null texture resets the region to the whole texture and clears the border and
		// padding. A null texture leaves the region as it was. Either way the atlas and source
		// name are cleared, so texture and atlas are never both set.
		set {
			if (mTexture != value) {
				mTexture = value;
				if (mTexture != null) {
					region = new Rect(0f, 0f, mTexture.width, mTexture.height);
					border = new RectOffset();
					padding = new RectOffset();
				}
				mAtlas = null;
				sourceName = string.Empty;
				refreshMesh = true;
			}
		}
	}
	
	public void SetTexture( Texture tTexture ) {
		SetTexture(tTexture, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// A width or height of zero or less falls back to the texture's own dimension. For example,
	/// w=0 and h=50 on a 128x64 texture gives a size of 128x50. A null texture clears the image and
	/// leaves the size unchanged.
	/// </summary>
	public void SetTexture( Texture tTexture, float w, float h ) {
		texture = tTexture;
		if (tTexture == null) {
			return;
		}

		float fw;
		if (w > 0.0f) {
			fw = w;
		} else {
			fw = (float)(mTexture.width);
		}
		float fh;
		if (h > 0.0f) {
			fh = h;
		} else {
			fh = (float)(mTexture.height);
		}

		size = new Vector2(fw, fh);
	}

	public float targetResolution {
		get {
			return mTargetResolution;
		}
		// Zero and negative values are ignored, which keeps 1/targetResolution finite in
		// CreateMesh.
		set {
			if (mTargetResolution != value && value > 0.0f) {
				mTargetResolution = value;
				refreshMesh = true;
			}
		}
	}

	public Shader shader {
		get {
			return mShader;
		}
		set {
			if (mShader != value) {
				mShader = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetShader( Shader tShader ) {
		shader = tShader;
	}
	
	/// <summary>
	/// Returns false and leaves the current shader in place when the path is empty or Shader.Find
	/// cannot find a shader.
	/// </summary>
	public bool SetShader( string tShaderPath ) {
		if (string.IsNullOrEmpty(tShaderPath)) {
			return false;
		}
		Shader tShader = Shader.Find(tShaderPath);
		if (tShader == null) {
			return false;
		}
		shader = tShader;
		return true;
	}
	
	public ZUIOperation operation {
		get {
			return mOperation;
		}
		set {
			if (mOperation != value) {
				mOperation = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetOperation( ZUIOperation tOperation ) {
		operation = tOperation;
	}

	public float interpolationFactor {
		get {
			return mInterpolationFactor;
		}
		set {
			if (mInterpolationFactor != value) {
				mInterpolationFactor = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetInterpolationFactor( float tFactor ) {
		interpolationFactor = tFactor;
	}
	
	public bool grayscale {
		get {
			return mGrayscale;
		}
		set {
			if (mGrayscale != value) {
				mGrayscale = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetGrayscale( bool tGrayscale ) {
		grayscale = tGrayscale;
	}
	
	public bool additiveShader {
		get {
			return mAdditiveShader;
		}
		set {
			if (mAdditiveShader != value) {
				mAdditiveShader = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetAddtiveShader( bool tAdditiveShader ) {
		additiveShader = tAdditiveShader;
	}
	
	public bool clipInvalidation {
		get {
			return mClipInvalidation;
		}
		set {
			if (mClipInvalidation != value) {
				mClipInvalidation = value;
				refreshMesh = true;
			}
		}
	}
	
	/// <summary>
	/// Changing this flag does not set refreshMesh.
	/// </summary>
	public bool imagePreview {
		get {
			return mImagePreview;
		}
		set {
			mImagePreview = value;
		}
	}

	public virtual string sourceName {
		get {
			return mSourceName;
		}
		// A null value is stored as an empty string, and the comparison is ordinal. Only a real
		// change triggers a mesh rebuild.
		set {
			string tSourceName = value;
			if (tSourceName == null) {
				tSourceName = string.Empty;
			}
			if (mSourceName == null) {
				mSourceName = string.Empty;
			}
			if (! mSourceName.Equals(tSourceName)) {
				mSourceName = tSourceName;
				refreshMesh = true;
			}
		}
	}
	
	public void SetSourceName( string tSourceName ) {
		sourceName = tSourceName;
	}

	/// <summary>
	/// Resizing happens only when an atlas is assigned and it finds the source. Otherwise only the
	/// name changes.
	/// </summary>
	public void SetSourceName( string tSourceName, bool tResize ) {
		sourceName = tSourceName;
		if ( tResize && mAtlas != null) {
			ZUIAtlas.ZUISource tSource = mAtlas.Get(tSourceName);
			if (tSource != null) {
				size = tSource.GetSize();
			}
		}
	}

	public virtual Rect region {
		get {
			return mRegion;
		}
		set {
			if (mRegion != value) {
				mRegion = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetRegion(float x, float y, float w, float h) {
		region = new Rect(x, y, w, h);
	}

	public virtual RectOffset border {
		get {
			return mBorder;
		}
		set {
			if (mBorder != value) {
				mBorder = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetBorder( int l, int r, int t, int b ) {
		SetBorder(new RectOffset(l, r, t, b));
	}
	
	public void SetBorder( RectOffset tBorder ) {
		border = tBorder;
	}
	
	public virtual RectOffset padding {
		get {
			return mPadding;
		}
		set {
			if (mPadding != value) {
				mPadding = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetPadding( int l, int r, int t, int b ) {
		padding = new RectOffset(l, r, t, b);
	}
	
	public virtual bool reverseX {
		get {
			return mReverseX;
		}
		set {
			if (mReverseX != value) {
				mReverseX = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetReverseX( bool tReverseX ) {
		reverseX = tReverseX;
	}
	
	public virtual bool reverseY {
		get {
			return mReverseY;
		}
		set {
			if (mReverseY != value) {
				mReverseY = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetReverseY( bool tReverseY ) {
		reverseY = tReverseY;
	}
	
	public virtual bool fillCenter {
		get {
			return mFillCenter;
		}
		set {
			if (mFillCenter != value) {
				mFillCenter = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetFillCenter( bool tFillCenter ) {
		fillCenter = tFillCenter;
	}

	public virtual ZUIColorType colorType {
		get {
			return mColorType;
		}
		set {
			if (mColorType != value) {
				mColorType = value;
				refreshMesh = true;
			}
		}
	}
	
	public virtual Color32 color {
		get {
			return mColor;
		}
		set {
			if (!mColor.Equals(value)) {
				mColor = value;
				refreshMesh = true;
			}
		}
	}
	
	public virtual Color32[] color2x2 {
		get {
			return mColor2x2;
		}
		// An array of the wrong length is ignored, and a null array throws on its Length. The loop
		// stops at the first differing entry, so the caller's array replaces the stored one only
		// if some entry differs. The array is kept as the caller's own array, not a copy.
		set {
			if (value.Length == mColor2x2.Length) {
				int i = 0;
				for (; i < mColor2x2.Length; i++) {
					if (! mColor2x2[i].Equals(value[i])) {
						break;
					}
				}
				if (i < mColor2x2.Length) {
					mColor2x2 = value;
					refreshMesh = true;
				}
			}
		}
	}
	
	public virtual Color32[] color3x3 {
		get {
			return mColor3x3;
		}
		set {
			if (value.Length == mColor3x3.Length) {
				int i = 0;
				for (; i < mColor3x3.Length; i++) {
					if (! mColor3x3[i].Equals(value[i])) {
						break;
					}
				}
				if (i < mColor3x3.Length) {
					mColor3x3 = value;
					refreshMesh = true;
				}
			}
		}
	}
	
	public virtual Color32[] color4x4 {
		get {
			return mColor4x4;
		}
		set {
			if (value.Length == mColor4x4.Length) {
				int i = 0;
				for (; i < mColor4x4.Length; i++) {
					if (! mColor4x4[i].Equals(value[i])) {
						break;
					}
				}
				if (i < mColor4x4.Length) {
					mColor4x4 = value;
					refreshMesh = true;
				}
			}
		}
	}
	
	public void SetColor( float tR, float tG, float tB, float tA ) {
		SetColor(new Color(tR, tG, tB, tA));
	}
	
	/// <summary>
	/// The value is read as ARGB. For example, 0x80FF0000 gives r=0xFF, g=0, b=0 and a=0x80.
	/// </summary>
	public void SetColor( uint tARGB ) {
		SetColor((Color)(new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)(tARGB & 0xFF), (byte)((tARGB >> 24) & 0xFF))));
	}
	
	/// <summary>
	/// The color type is not changed here. The single color, or every entry of the array for the
	/// current type, receives tColor.
	/// </summary>
	public void SetColor( Color tColor ) {
		if (mColorType == ZUIColorType.Single) {
			color = (Color32)tColor;
		} else if (mColorType == ZUIColorType.Quad) {
			Color32[] tColors = new Color32[4];
			int i;
			for (i = 0; i < tColors.Length; i++) {
				tColors[i] = (Color32)tColor;
			}
			color2x2 = tColors;
		} else if (mColorType == ZUIColorType.Patch) {
			Color32[] tColors = new Color32[9];
			int i;
			for (i = 0; i < tColors.Length; i++) {
				tColors[i] = (Color32)tColor;
			}
			color3x3 = tColors;
		} else if (mColorType == ZUIColorType.Vertex) {
			Color32[] tColors = new Color32[16];
			int i;
			for (i = 0; i < tColors.Length; i++) {
				tColors[i] = (Color32)tColor;
			}
			color4x4 = tColors;
		}
	}

	public void SetColor(uint[] tARGB) {
		if (tARGB == null || tARGB.Length == 0) {
			return;
		}
		// The array length picks the color type. Lengths 1 to 3 give Single and use only the first
		// entry. Lengths 4 to 8 give Quad and use the first 4. Lengths 9 to 15 give Patch and use
		// the first 9. Lengths of 16 or more give Vertex and use the first 16. For example, a
		// length of 6 sets Quad and ignores entries 4 and 5.
		int tLength = tARGB.Length;
		if (tLength < 4) {
			colorType = ZUIColorType.Single;
			tLength = 1;
		} else if (tLength < 9) {
			colorType = ZUIColorType.Quad;
			tLength = 4;
		} else if (tLength < 16) {
			colorType = ZUIColorType.Patch;
			tLength = 9;
		} else if (tLength >= 16) {
			colorType = ZUIColorType.Vertex;
			tLength = 16;
		}
		Color32[] tColors = new Color32[tLength];
		uint tc;
		int i;
		for (i = 0; i < tLength; i++) {
			tc = tARGB[i];
			tColors[i] = new Color32((byte)((tc >> 16) & 0xFF), (byte)((tc >> 8) & 0xFF), (byte)(tc & 0xFF), (byte)((tc >> 24) & 0xFF));
		}
		if (mColorType == ZUIColorType.Single) {
			color = tColors[0];
		} else if (mColorType == ZUIColorType.Quad) {
			color2x2 = tColors;
		} else if (mColorType == ZUIColorType.Patch) {
			color3x3 = tColors;
		} else if (mColorType == ZUIColorType.Vertex) {
			color4x4 = tColors;
		}
	}

	public Color32 colorTransitionStart {
		get {
			return mColorTransitionStart;
		}
		set {
			if (! mColorTransitionStart.Equals(value)) {
				mColorTransitionStart = value;
			}
		}
	}
	
	public Color32 colorTransitionEnd {
		get {
			return mColorTransitionEnd;
		}
		set {
			if (! mColorTransitionEnd.Equals(value)) {
				mColorTransitionEnd = value;
			}
		}
	}
	
	public void SetTransitionColor( float tRO, float tGO, float tBO, float tAO, float tRI, float tGI, float tBI, float tAI ) {
		SetTransitionColor(new Color(tRO, tGO, tBO, tAO), new Color(tRI, tGI, tBI, tAI));
	}
	
	public void SetTransitionColor( uint tARGBO, uint tARGBI ) {
		SetTransitionColor((Color)(new Color32((byte)((tARGBO >> 16) & 0xFF), (byte)((tARGBO >> 8) & 0xFF), (byte)(tARGBO & 0xFF), (byte)((tARGBO >> 24) & 0xFF))), (Color)(new Color32((byte)((tARGBI >> 16) & 0xFF), (byte)((tARGBI >> 8) & 0xFF), (byte)(tARGBI & 0xFF), (byte)((tARGBI >> 24) & 0xFF))));
	}
	
	public void SetTransitionColor( Color tColorTransitionStart, Color tColorTransitionEnd ) {
		colorTransitionStart = (Color32)tColorTransitionStart;
		colorTransitionEnd = (Color32)tColorTransitionEnd;
	}

	public bool colorTransitionExecute {
		get {
			return mColorTransitionExecute;
		}
		// Only a change from false to true rearms the state to 0, so the next late update restarts
		// the timer from the start color. Setting true while already running does not restart it.
		set {
			if (mColorTransitionExecute != value) {
				mColorTransitionExecute = value;
				if (mColorTransitionExecute) {
					mColorAnimeState = 0;
				}
			}
		}
	}

	public float colorTransitionDelay {
		get {
			return mColorTransitionDelay;
		}
		// Negative delays are clamped to zero. Duration uses the same clamp below.
		set {
			float tDelay = value;
			if (tDelay < 0.0f) {
				tDelay = 0.0f;
			}
			mColorTransitionDelay = tDelay;
		}
	}
	
	public void SetColorTransitionDelay( float tColorTransitionDelay ) {
		colorTransitionDelay = tColorTransitionDelay;
	}
	
	public float colorTransitionDuration {
		get {
			return mColorTransitionDuration;
		}
		set {
			float tDuration = value;
			if (tDuration < 0.0f) {
				tDuration = 0.0f;
			}
			mColorTransitionDuration = tDuration;
		}
	}
	
	public void SeColorTransitionDuration( float tColorTransitionDuration ) {
		colorTransitionDuration = tColorTransitionDuration;
	}
	
	public virtual ZUIEffectType effectType {
		get {
			return mEffectType;
		}
		set {
			if (mEffectType != value) {
				mEffectType = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetEffectType( ZUIEffectType tEffectType ) {
		effectType = tEffectType;
	}
	
	public virtual Color32 effectColor {
		get {
			return mEffectColor;
		}
		set {
			if (! mEffectColor.Equals(value)) {
				mEffectColor = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetEffectColor( float tR, float tG, float tB, float tA ) {
		effectColor = (Color32)(new Color(tR, tG, tB, tA));
	}
	
	public void SetEffectColor( uint tARGB ) {
		effectColor = new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)(tARGB & 0xFF), (byte)((tARGB >> 24) & 0xFF));
	}
	
	public virtual Vector2 shadowOffset {
		get {
			return mShadowOffset;
		}
		set {
			if (mShadowOffset != value) {
				mShadowOffset = value;
				refreshMesh = true;
			}
		}
	}

	public void SetShadowOffset( float x, float y ) {
		SetShadowOffset(new Vector2(x, y));
	}

	public void SetShadowOffset( Vector2 tShadowOffset ) {
		shadowOffset = tShadowOffset;
	}

	/// <summary>
	/// With a texture, the size is (region + padding) × targetResolution. For example, a 32x16
	/// region with 4 horizontal padding at resolution 2 gives 72x32. With an atlas, the size is the
	/// named source's size. With neither, the size is left unchanged.
	/// </summary>
	public void AdjustSize() {
		if (mTexture != null) {
			float w = mRegion.width + mPadding.horizontal;
			float h = mRegion.height + mPadding.vertical;
			w *= mTargetResolution;
			h *= mTargetResolution;
			size = new Vector2(w, h);
		} else if (mAtlas != null && ! string.IsNullOrEmpty(mSourceName)) {
			ZUIAtlas.ZUISource tSource = mAtlas.GetSource(mSourceName);
			if (tSource != null) {
				size = tSource.GetSize();
			}
		}
	}

	/// <summary>
	/// The existing mesh is cleared first, so every early return below leaves nothing drawn. That
	/// happens when there is no material or texture, when the size is not positive, when alpha is
	/// zero, when the view is hidden, or when no UV rectangle can be resolved.
	/// </summary>
	private void CreateMesh( Vector2 tLocation, Vector2 tSize, Vector2 tCenter, Vector2 tScale, float tRotation, float tAlpha, float tGamma, float tLerp, bool tColorAnimation, Color32 tAnimationColor ) {
		ClearMesh();
		Texture tTexture = GetActiveTexture();
		if (!IsMaterial() || tTexture == null) {
			return;
		}
		if (tSize.x <= 0.0f || tSize.y <= 0.0f) {
			return;
		}
		if (tAlpha == 0.0f) {
			return;
		}
		if (!mVisible || mHideMesh) {
			return;
		}
		
		// The center arrives as a fraction of the size and becomes pixels here. When the size
		// grows by tScale, half the growth is added so the scaling stays centered. For example,
		// center (0.5,0.5) with size 100x40 gives (50,20). With scale 2 the size becomes 200x80
		// and the center (100,40), before the location is subtracted.
		tCenter.x = tCenter.x * tSize.x;
		tCenter.y = tCenter.y * tSize.y;
		if (mAnchorCalculation == ZUIAnchorCalculation.SizeAndScale) {
			tCenter.x *= mScale.x;
			tCenter.y *= mScale.y;
		}

		Vector2 tSizeOrigin = tSize;
		tSize.x *= tScale.x;
		tSize.y *= tScale.y;
		tCenter.x += (tSize.x - tSizeOrigin.x) * 0.5f;
		tCenter.y += (tSize.y - tSizeOrigin.y) * 0.5f;

		tCenter.x -= tLocation.x;
		tCenter.y -= tLocation.y;
		
		List<Vector3> tGeometryVertices = new List<Vector3>();
		List<Color32> tGeometryColors = new List<Color32>();
		List<Vector2> tGeometryUVs = new List<Vector2>();
		List<int> tGeometryTriangles = new List<int>();

		int j;
		// The 16 slots are filled as four rows of four, and every color type is expanded to this
		// layout.
		Color32[] tVertexColors = new Color32[16];
		if (!tColorAnimation) {
			if (mColorType == ZUIColorType.Single) {
				for (j = 0; j < tVertexColors.Length; j++) {
					tVertexColors[j] = mColor;
				}
			} else if (mColorType == ZUIColorType.Quad) {
				// Quad gives each 2x2 block of slots the color of its corner: 0 top-left, 1
				// top-right, 2 bottom-left, 3 bottom-right.
				tVertexColors[0] = mColor2x2[0];
				tVertexColors[1] = mColor2x2[0];
				tVertexColors[2] = mColor2x2[1];
				tVertexColors[3] = mColor2x2[1];
				tVertexColors[4] = mColor2x2[0];
				tVertexColors[5] = mColor2x2[0];
				tVertexColors[6] = mColor2x2[1];
				tVertexColors[7] = mColor2x2[1];
				tVertexColors[8] = mColor2x2[2];
				tVertexColors[9] = mColor2x2[2];
				tVertexColors[10] = mColor2x2[3];
				tVertexColors[11] = mColor2x2[3];
				tVertexColors[12] = mColor2x2[2];
				tVertexColors[13] = mColor2x2[2];
				tVertexColors[14] = mColor2x2[3];
				tVertexColors[15] = mColor2x2[3];
			} else if (mColorType == ZUIColorType.Patch) {
				// Patch repeats the middle row and column of the 3x3 colors, so rows 1 and 2 both
				// use entries 3, 4, 4, 5.
				tVertexColors[0] = mColor3x3[0];
				tVertexColors[1] = mColor3x3[1];
				tVertexColors[2] = mColor3x3[1];
				tVertexColors[3] = mColor3x3[2];
				tVertexColors[4] = mColor3x3[3];
				tVertexColors[5] = mColor3x3[4];
				tVertexColors[6] = mColor3x3[4];
				tVertexColors[7] = mColor3x3[5];
				tVertexColors[8] = mColor3x3[3];
				tVertexColors[9] = mColor3x3[4];
				tVertexColors[10] = mColor3x3[4];
				tVertexColors[11] = mColor3x3[5];
				tVertexColors[12] = mColor3x3[6];
				tVertexColors[13] = mColor3x3[7];
				tVertexColors[14] = mColor3x3[7];
				tVertexColors[15] = mColor3x3[8];
			} else {
				for (j = 0; j < tVertexColors.Length; j++) {
					tVertexColors[j] = mColor4x4[j];
				}
			}
		} else {
			// While a transition runs, its current color replaces all stored colors on every
			// vertex.
			for (j = 0; j < tVertexColors.Length; j++) {
				tVertexColors[j] = tAnimationColor;
			}
		}
		
		// This stays 1 only if all 16 colors are fully opaque after alpha and gamma are applied.
		// Shadow and outline geometry is added only in that case.
		float tAutoOpaque = 1.0f;

		// Alpha scales each vertex alpha. For example, a=200 with tAlpha 0.5 gives 100.
		if (tAlpha < 1.0f) {
			for (j = 0; j < tVertexColors.Length; j++) {
				tVertexColors[j].a = (byte)(tVertexColors[j].a * tAlpha);
			}
		}
		// A gamma below 1 darkens the RGB channels. Values of 1 or more leave them untouched.
		if (tGamma < 1.0f) {
			for (j = 0; j < tVertexColors.Length; j++) {
				tVertexColors[j].r = (byte)(tVertexColors[j].r * tGamma);
				tVertexColors[j].g = (byte)(tVertexColors[j].g * tGamma);
				tVertexColors[j].b = (byte)(tVertexColors[j].b * tGamma);
			}
		}
		for (j = 0; j < tVertexColors.Length; j++) {
			if (tVertexColors[j].a < 0xFF) {
				tAutoOpaque = 0.0f;
			}
		}
		
		float tTargetResolution = 1.0f;
		Rect tRegion = new Rect();
		RectOffset tBorder = new RectOffset();
		RectOffset tPadding = new RectOffset();
		// If the source cannot be resolved, the mesh stays cleared and nothing is drawn.
		if (!GetActiveUV(ref tTargetResolution, ref tRegion, ref tBorder, ref tPadding)) {
			return;
		}

		float tPPU = 1.0f / tTargetResolution;
		// The effect color takes the same alpha and gamma scaling as the image, without the
		// below-1 checks used for vertex colors.
		if (mEffectType != ZUIEffectType.None && tAutoOpaque >= 1.0f) {
			Color32 tEffectColor = mEffectColor;
			tEffectColor.a = (byte)(tEffectColor.a * tAlpha);
			tEffectColor.r = (byte)(tEffectColor.r * tGamma);
			tEffectColor.g = (byte)(tEffectColor.g * tGamma);
			tEffectColor.b = (byte)(tEffectColor.b * tGamma);
			Color32[] tEffectColors = new Color32[16];
			for (j = 0; j < tEffectColors.Length; j++) {
				tEffectColors[j] = tEffectColor;
			}
			// Effect geometry is appended before the main image, so it comes first in the vertex
			// and triangle buffers.
			if (mEffectType == ZUIEffectType.Shadow) {
				ZUIUtility.AddGeometry(tGeometryVertices, tGeometryColors, tGeometryUVs, tGeometryTriangles, tSize, tCenter - mShadowOffset, tEffectColors, tRegion, tBorder, tPadding, tPPU, mReverseX, mReverseY, mFillCenter, tTexture.width, tTexture.height, 0f);
			} else if (mEffectType == ZUIEffectType.Outline) {
				// The outline is four copies of the image shifted one unit diagonally, at (-1,-1),
				// (+1,-1), (-1,+1) and (+1,+1).
				Vector2 tCenterOutline = new Vector2();
				tCenterOutline.x = tCenter.x - 1.0f;
				tCenterOutline.y = tCenter.y - 1.0f;
				ZUIUtility.AddGeometry(tGeometryVertices, tGeometryColors, tGeometryUVs, tGeometryTriangles, tSize, tCenterOutline, tEffectColors, tRegion, tBorder, tPadding, tPPU, mReverseX, mReverseY, mFillCenter, tTexture.width, tTexture.height, 0f);
				tCenterOutline.x = tCenter.x + 1.0f;
				tCenterOutline.y = tCenter.y - 1.0f;
				ZUIUtility.AddGeometry(tGeometryVertices, tGeometryColors, tGeometryUVs, tGeometryTriangles, tSize, tCenterOutline, tEffectColors, tRegion, tBorder, tPadding, tPPU, mReverseX, mReverseY, mFillCenter, tTexture.width, tTexture.height, 0f);
				tCenterOutline.x = tCenter.x - 1.0f;
				tCenterOutline.y = tCenter.y + 1.0f;
				ZUIUtility.AddGeometry(tGeometryVertices, tGeometryColors, tGeometryUVs, tGeometryTriangles, tSize, tCenterOutline, tEffectColors, tRegion, tBorder, tPadding, tPPU, mReverseX, mReverseY, mFillCenter, tTexture.width, tTexture.height, 0f);
				tCenterOutline.x = tCenter.x + 1.0f;
				tCenterOutline.y = tCenter.y + 1.0f;
				ZUIUtility.AddGeometry(tGeometryVertices, tGeometryColors, tGeometryUVs, tGeometryTriangles, tSize, tCenterOutline, tEffectColors, tRegion, tBorder, tPadding, tPPU, mReverseX, mReverseY, mFillCenter, tTexture.width, tTexture.height, 0f);
			}
		}
		// The main image is appended last, after any effect copies.
		ZUIUtility.AddGeometry(tGeometryVertices, tGeometryColors, tGeometryUVs, tGeometryTriangles, tSize, tCenter, tVertexColors, tRegion, tBorder, tPadding, tPPU, mReverseX, mReverseY, mFillCenter, tTexture.width, tTexture.height, 0f);

		// The interpolation factor sent to UpdateMesh is the stored factor scaled by the per-frame
		// lerp.
		UpdateMesh(tGeometryVertices.ToArray(), tGeometryColors.ToArray(), tGeometryUVs.ToArray(), tGeometryTriangles.ToArray(), mOperation, mInterpolationFactor * tLerp);
	}

	protected internal override void SetDefault() {
		// The texture is set before the region, because the texture setter resets the region to
		// the full texture. The 4x4 region assigned afterwards then takes effect.
		size = new Vector2(16f, 16f);
		texture = Resources.Load("Textures/ZUIBlank") as Texture;
		region = new Rect(0f, 0f, 4f, 4f);
		border = new RectOffset();
	}

	/// <summary>
	/// When play starts, a transition flagged to execute is rearmed to begin from its start color.
	/// </summary>
	protected internal override void OnViewStart() {
		if (Application.isPlaying) {
			if (mColorTransitionExecute) {
				mColorAnimeState = 0;
			}
		}
	}
	
	/// <summary>
	/// Blend mode 0 is used only for Multiplication; every other operation uses 1.
	/// </summary>
	protected internal override void OnViewLateUpdate( ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp ) {
		int tBlend;
		if ((int)mOperation == (int)ZUIOperation.Multiplication) {
			tBlend = 0;
		} else {
			tBlend = 1;
		}
		UpdateMaterial(tScreen, GetActiveTexture(), mShader, tBlend, mGrayscale, mAdditiveShader, mClipInvalidation);

		// In state 0 the transition starts: the timer starts, the start color is shown and a
		// rebuild is forced. The same frame then falls into state 1 with an elapsed time near
		// zero.
		bool tColorAnimation = false;
		Color32 tAnimationColor = Color.white;
		if (Application.isPlaying) {
			if (mColorTransitionExecute) {
				if (mColorAnimeState == 0) {
					mColorAnimeState = 1;
					tColorAnimation = true;
					tAnimationColor = mColorTransitionStart;
					mTimer.Start();
					refreshMesh = true;
				}
				if (mColorAnimeState == 1) {
					float tDelta = mTimer.GetTotal();
					// After the delay, the color is interpolated over the duration. For example,
					// with delay 0.2 and duration 0.5, a total time of 0.45 gives factor 0.25/0.5
					// = 0.5. Once the time reaches 0.7, the factor is clamped to 1, execution
					// stops and the end color is stored in the single color.
					if (tDelta >= mColorTransitionDelay) {
						tDelta -= mColorTransitionDelay;
						if (mColorTransitionDuration > 0.0f) {
							if (tDelta >= mColorTransitionDuration) {
								tDelta = mColorTransitionDuration;
								mColorTransitionExecute = false;
								color = mColorTransitionEnd;
							}
							tColorAnimation = true;
							tAnimationColor = Color32.Lerp(mColorTransitionStart, mColorTransitionEnd, tDelta / mColorTransitionDuration);
							refreshMesh = true;
						} else {
							// A zero duration jumps straight to the end color once the delay has
							// passed.
							tColorAnimation = true;
							tAnimationColor = mColorTransitionEnd;
							mColorTransitionExecute = false;
							refreshMesh = true;
							color = mColorTransitionEnd;
						}
					} else {
						// During the delay the start color is kept without forcing a rebuild. The
						// mesh built on the first frame already shows it.
						tColorAnimation = true;
						tAnimationColor = mColorTransitionStart;
					}
				}
			}
		}

		// These start at neutral values (zero offsets, unit scale, factors of 1), so the base
		// hook, which leaves them untouched, changes nothing.
		Vector2 fLocation = Vector2.zero;
		Vector2 fSize = Vector2.zero;
		Vector2 fCenter = Vector2.zero;
		Vector2 fScale = Vector2.one;
		float fRotation = 0.0f;
		float fAlpha = 1.0f;
		float fGamma = 1.0f;
		float fLerp = 1.0f;
		OnButtonInteractionUpdate(ref fLocation, ref fSize, ref fCenter, ref fScale, ref fRotation, ref fAlpha, ref fGamma, ref fLerp);

		// Interaction size and center are added to the incoming values, and alpha, gamma and lerp
		// are multiplied. Location, scale and rotation are passed through unchanged.
		tSize += fSize;
		tCenter += fCenter;
		tAlpha *= fAlpha;
		tGamma *= fGamma;
		tLerp *= fLerp;
		
		// Any differing parameter forces a rebuild and refreshes the cache. Otherwise a rebuild
		// happens only if a setter or the transition set refreshMesh.
		if (mMeshLocation != fLocation ||
			mMeshSize != tSize ||
			mMeshCenter != tCenter ||
			mMeshScale != fScale ||
			mMeshRotation != fRotation ||
			mMeshAlpha != tAlpha ||
			mMeshGamma != tGamma ||
			mMeshLerp != tLerp) {
			refreshMesh = true;
			
			mMeshLocation = fLocation;
			mMeshSize = tSize;
			mMeshCenter = tCenter;
			mMeshScale = fScale;
			mMeshRotation = fRotation;
			mMeshAlpha = tAlpha;
			mMeshGamma = tGamma;
			mMeshLerp = tLerp;
		}
		if (refreshMesh) {
			CreateMesh(fLocation, tSize, tCenter, fScale, fRotation, tAlpha, tGamma, tLerp, tColorAnimation, tAnimationColor);
			refreshMesh = false;
		}
	}

	/// <summary>
	/// Hook for derived views to adjust the mesh parameters for interaction states. The base
	/// version leaves every reference argument unchanged.
	/// </summary>
	protected internal virtual void OnButtonInteractionUpdate(ref Vector2 rLocation, ref Vector2 rSize, ref Vector2 rCenter, ref Vector2 rScale, ref float rRotation, ref float rAlpha, ref float rGamma, ref float rLerp) {
		;
	}

	/// <summary>
	/// A standalone texture takes priority. Otherwise the atlas texture is used, and null is
	/// returned when neither is available.
	/// </summary>
	private Texture GetActiveTexture() {
		Texture rValue = null;
		if (mTexture != null) {
			rValue = mTexture;
		} else if (mAtlas != null) {
			if (mAtlas.texture != null) {
				rValue = mAtlas.texture;
			} else if (mTexture != null) {
				rValue = mTexture;
			}
		}
		return rValue;
	}

	/// <summary>
	/// Returns false when there is no image source, or when an atlas is set but the source name is
	/// empty or not found. With a texture, the image's own region, border and padding are returned
	/// unchanged.
	/// </summary>
	private bool GetActiveUV( ref float rTargetResolution, ref Rect rRegion, ref RectOffset rBorder, ref RectOffset rPadding ) {
		if (mAtlas == null && mTexture == null) {
			return false;
		}
		if (mTexture != null) {
			rTargetResolution = mTargetResolution;
			rRegion = mRegion;
			rBorder = mBorder;
			rPadding = mPadding;
			return true;
		}
		if (! string.IsNullOrEmpty(mSourceName)) {
			ZUIAtlas.ZUISource tSource = mAtlas.Get(mSourceName, ref sourceIndex);
			if (tSource != null) {
				rTargetResolution = mAtlas.targetResolution;
				rRegion = tSource.region;
				float rx = rRegion.x;
				float ry = rRegion.y;
				float rw = rRegion.width;
				float rh = rRegion.height;
				// The image region offsets and crops the source region. For example, source
				// (100,50,64,32) with region (8,4,16,0) gives x=108, y=54, width 16 (16 is less
				// than 64-8=56), and height 28 (a zero height does not crop).
				rx += mRegion.x;
				ry += mRegion.y;
				rw -= mRegion.x;
				rh -= mRegion.y;
				if (mRegion.width > 0.0f && mRegion.width < rw){
					rw = mRegion.width;
				}
				if (mRegion.height > 0.0f && mRegion.height < rh){
					rh = mRegion.height;
				}
				rRegion.x = rx;
				rRegion.y = ry;
				rRegion.width = rw;
				rRegion.height = rh;
				rBorder = tSource.border;
				rPadding = tSource.padding;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The delay and duration are clamped by their setters. Execution is armed last, so the
	/// settings are in place before the next late update reads them.
	/// </summary>
	public void PlayColorTransition( float tColorTransitionDelay, float tColorTransitionDuration, uint tStartColor, uint tEndColor ) {
		colorTransitionDelay = tColorTransitionDelay;
		colorTransitionDuration = tColorTransitionDuration;
		SetTransitionColor(tStartColor, tEndColor);
		colorTransitionExecute = true;
	}

	public bool IsPlayingColorTransition() {
		return mColorTransitionExecute;
	}
	
	public void StopColorTransition() {
		colorTransitionExecute = false;
	}
	
	/// <summary>
	/// Returns false if the blank texture resource cannot be loaded. On success the region covers
	/// the whole texture and the border is cleared.
	/// </summary>
	public bool LoadBlankTexture(){
		texture = Resources.Load("Textures/ZUIBlank") as Texture;
		if (mTexture == null) {
			return false;
		}
		atlas = null;
		region = new Rect(0f, 0f, texture.width, texture.height);
		border = new RectOffset();
		return true;
	}
	
	public virtual Texture LoadTexture( string tPath ) {
		return LoadTexture(tPath, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// Returns null for an empty path or a failed load. The size falls back to the texture's
	/// dimensions where w or h is zero or less, and the region takes that same width and height at
	/// the origin.
	/// </summary>
	public virtual Texture LoadTexture( string tPath, float w, float h ) {
		if (string.IsNullOrEmpty(tPath)) {
			return null;
		}
		texture = Resources.Load(tPath) as Texture;
		if (texture == null) {
			return null;
		}
		float fw;
		if (w > 0.0f) {
			fw = w;
		} else {
			fw = (float)(mTexture.width);
		}
		float fh;
		if (h > 0.0f) {
			fh = h;
		} else {
			fh = (float)(mTexture.height);
		}
		size = new Vector2(fw, fh);
		region = new Rect(0, 0, fw, fh);
		border = new RectOffset();
		padding = new RectOffset();
		return mTexture;
	}
	
	/// <summary>
	/// The base view always returns null here. The method is virtual so derived views can supply
	/// their own loading.
	/// </summary>
	public virtual Texture LoadMovieTexture( string tPath ) {
		return null;
	}
	
	public void Fill( float x, float y, float w, float h, uint c ) {
		Fill(x, y, w, h, 0f, 0f, 0f, 0f, c);
	}

	/// <summary>
	/// The region is replaced, and the border cleared, only when both sw and sh are positive.
	/// Otherwise the current region is kept. The color type is always forced to Single.
	/// </summary>
	public void Fill( float x, float y, float w, float h, float sx, float sy, float sw, float sh, uint c ) {
		if (sw > 0f && sh > 0f) {
			region = new Rect(sx, sy, sw, sh);
			border = new RectOffset();
		}
		colorType = ZUIColorType.Single;
		location = new Vector2(x, y);
		size = new Vector2(w, h);
		color = new Color32((byte)((c >> 16) & 0xFF), (byte)((c >> 8) & 0xFF), (byte)(c & 0xFF), (byte)((c >> 24) & 0xFF));
	}
	
	public void Fill( float x, float y, float w, float h, uint[] ca ) {
		Fill(x, y, w, h, 0f, 0f, 0f, 0f, ca);
	}

	/// <summary>
	/// Only array lengths of 1, 4, 9 and 16 change the color type, location, size and colors. Any
	/// other length updates at most the region and border.
	/// </summary>
	public void Fill( float x, float y, float w, float h, float sx, float sy, float sw, float sh, uint[] ca ) {
		if (sw > 0f && sh > 0f) {
			region = new Rect(sx, sy, sw, sh);
			border = new RectOffset();
		}
		int i;
		int tCount = ca.Length;
		uint c;
		if (tCount == 1) {
			colorType = ZUIColorType.Single;
			location = new Vector2(x, y);
			size = new Vector2(w, h);
			c = ca[0];
			color = new Color32((byte)((c >> 16) & 0xFF), (byte)((c >> 8) & 0xFF), (byte)(c & 0xFF), (byte)((c >> 24) & 0xFF));
		} else if (tCount == 4) {
			colorType = ZUIColorType.Quad;
			location = new Vector2(x, y);
			size = new Vector2(w, h);
			Color32[] tCs = new Color32[tCount];
			for (i = 0; i < tCount; i++) {
				c = ca[i];
				tCs[i] = new Color32((byte)((c >> 16) & 0xFF), (byte)((c >> 8) & 0xFF), (byte)(c & 0xFF), (byte)((c >> 24) & 0xFF));
			}
			color2x2 = tCs;
		} else if (tCount == 9) {
			colorType = ZUIColorType.Patch;
			location = new Vector2(x, y);
			size = new Vector2(w, h);
			Color32[] tCs = new Color32[tCount];
			for (i = 0; i < tCount; i++) {
				c = ca[i];
				tCs[i] = new Color32((byte)((c >> 16) & 0xFF), (byte)((c >> 8) & 0xFF), (byte)(c & 0xFF), (byte)((c >> 24) & 0xFF));
			}
			color3x3 = tCs;
		} else if (tCount == 16) {
			colorType = ZUIColorType.Vertex;
			location = new Vector2(x, y);
			size = new Vector2(w, h);
			Color32[] tCs = new Color32[tCount];
			for (i = 0; i < tCount; i++) {
				c = ca[i];
				tCs[i] = new Color32((byte)((c >> 16) & 0xFF), (byte)((c >> 8) & 0xFF), (byte)(c & 0xFF), (byte)((c >> 24) & 0xFF));
			}
			color4x4 = tCs;
		}
	}

	public ZUILabel AddLabel(string tText) {
		return AddLabel(tText, 0f, 0xFFFFFFFF, 0xFF000000);
	}
	
	public ZUILabel AddLabel(string tText, float tFontSize) {
		return AddLabel(tText, tFontSize, 0xFFFFFFFF, 0xFF000000);
	}
	
	public ZUILabel AddLabel(string tText, float tFontSize, uint tColor) {
		return AddLabel(tText, tFontSize, tColor, 0xFF000000);
	}
	
	/// <summary>
	/// Creates a child label centered on this image. A font size of zero or less falls back to half
	/// the image height, so a 40-high image gives 20. An effect color of 0 turns the outline off,
	/// and the default 0xFF000000 gives an opaque black outline.
	/// </summary>
	public ZUILabel AddLabel(string tText, float tFontSize, uint tColor, uint tEffectColor) {
		ZUILabel tLabel = AddView<ZUILabel>();
		tLabel.text = tText;
		tLabel.AlignmentCenter();
		tLabel.AnchorCenter();
		tLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
		if (tFontSize > 0.0f) {
			tLabel.SetFontSize(tFontSize);
		} else {
			tLabel.SetFontSize(mSize.y * 0.5f);
		}
		tLabel.SetColor(tColor);
		if (tEffectColor == 0) {
			tLabel.SetEffectType(ZUIEffectType.None);
		} else {
			tLabel.SetEffectType(ZUIEffectType.Outline);
			tLabel.SetEffectColor(tEffectColor);
		}
		return tLabel;
	}
	
	/// <summary>
	/// Searches only direct children, in child order, and returns the first one carrying a
	/// ZUILabel, or null if none has one.
	/// </summary>
	public ZUILabel GetLabel() {
		int tChildCount = transform.childCount;
		for (int i = 0; i < tChildCount; i++) {
			GameObject tChildObject = transform.GetChild(i).gameObject;
			ZUILabel tLabel = tChildObject.GetComponent<ZUILabel>();
			if (tLabel != null) {
				return tLabel;
			}
		}
		return null;
	}
}
