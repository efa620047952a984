/*
 * Renders a float as one row of glyph quads taken from a single texture, either one assigned
 * directly or an atlas's texture, with each character code mapped to a pixel region through the
 * mPrimitive list. Most property setters do nothing when the value is unchanged. Setters that
 * affect layout call UpdateSize, which formats the number through GetData and caches the text, its
 * measured size, the sign count and the padded-zero count; setters that only affect appearance
 * just set refreshMesh. OnViewLateUpdate refreshes the material every frame and rebuilds the mesh
 * through CreateMesh, SetData and AddGeometry only when refreshMesh is set or the center, alpha,
 * gamma or lerp differs from the last build. CreateMesh reads the cached text and does not
 * reformat it, so UpdateSize must run after any format change; OnViewStart makes the first call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ZUINumber : ZUIRenderer
{
    /// <summary>
    /// Used as the group separator in the integer part and as the padding character that
    /// string.Format adds for a fixed width. Layout and drawing treat it as a blank advance of
    /// mFontWidth with no quad, so it needs no primitive of its own.
    /// </summary>
    private const string mCommaStr = " ";

    /// <summary>
    /// Single colours every vertex of a glyph with one colour. Multi splits the glyph into a 3x3
    /// vertex grid and takes one colour per vertex from a nine-entry array.
    /// </summary>
    public enum ZUIColorType
    {
        Single = 0,
        Multi,
    }

    /// <summary>
    /// Maps one character code, held in sourceName, to the pixel region and padding of its glyph.
    /// In texture mode region and padding are read directly. In atlas mode sourceName is looked up
    /// in the atlas instead.
    /// </summary>
    [Serializable]
    public class ZUIPrimitive
    {
        /// <summary>
        /// This is the primitive's own dirty flag, separate from the renderer's refreshMesh. The
        /// setters below set it only when a value really changes.
        /// </summary>
        public bool refreshMesh;

        [HideInInspector]
        [SerializeField]private string mSourceName;
        /// <summary>
        /// Passed by reference to the atlas lookup in GetCode, so that call can change it.
        /// </summary>
        [HideInInspector]
        [SerializeField]public int sourceIndex = 0;
        /// <summary>
        /// Pixel rectangle inside the texture, with y measured from the top edge; AddGeometry flips
        /// it when it builds UVs.
        /// </summary>
        [HideInInspector]
        [SerializeField]private Rect mRegion = new Rect (0f, 0f, 1f, 1f);

        /// <summary>
        /// Extra space around the glyph in pixels. Left and top shift the quad; the horizontal and
        /// vertical totals are added to the advance size in GetCode.
        /// </summary>
        [SerializeField]
        [HideInInspector]private RectOffset mPadding = new RectOffset ();

        public ZUIPrimitive (string tSourceName)
        {
            sourceName = tSourceName;
        }

        /// <summary>
        /// Renaming a primitive changes which character it serves, because lookups compare this
        /// name with the single-character code.
        /// </summary>
        public string sourceName {
            get { return mSourceName; }
            set {
                if (mSourceName != value) {
                    mSourceName = value;
                    refreshMesh = true;
                }
            }
        }

        public void SetSourceName (string tSourceName)
        {
            sourceName = tSourceName;
        }

        public Rect region {
            get { return mRegion; }
            set {
                if (mRegion != value) {
                    mRegion = value;
                    refreshMesh = true;
                }
            }
        }

        public void SetRegion (float x, float y, float w, float h)
        {
            SetRegion (new Rect (x, y, w, h));
        }

        public void SetRegion (Rect tRegion)
        {
            region = tRegion;
        }

        public RectOffset padding {
            get { return mPadding; }
            set {
                if (mPadding != value) {
                    mPadding = value;
                    refreshMesh = true;
                }
            }
        }

        public void SetPadding (int l, int r, int t, int b)
        {
            SetPadding (new RectOffset (l, r, t, b));
        }

        public void SetPadding (RectOffset tPadding)
        {
            padding = tPadding;
        }
    }

    /// <summary>
    /// Atlas and texture are kept mutually exclusive by their setters: assigning one clears the
    /// other.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected ZUIAtlas mAtlas = null;
    [HideInInspector]
    [SerializeField]protected Texture mTexture = null;

    /// <summary>
    /// CreateMesh multiplies this by the lerp passed to OnViewLateUpdate before handing it to
    /// UpdateMesh.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected float mInterpolationFactor = 1.0f;

    [HideInInspector]
    [SerializeField]protected Shader mShader = null;
    /// <summary>
    /// OnViewLateUpdate turns this into the operation code for UpdateMaterial: Multiplication
    /// becomes 0 and every other value becomes 1.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected ZUIOperation mOperation;
    [HideInInspector]
    [SerializeField]protected bool mGrayscale = false;
    [HideInInspector]
    [SerializeField]protected bool mAdditiveShader = false;

    [HideInInspector]
    [SerializeField]protected bool mImagePreview = true;

    /// <summary>
    /// The sixteen default codes are the digits, '.', '±', '+', '-', '%' and ','. These are all the
    /// characters GetData can emit apart from the space separator. A code with no entry is measured
    /// as zero size.
    /// </summary>
    [SerializeField]
    [HideInInspector]protected List<ZUIPrimitive> mPrimitive = new List<ZUIPrimitive> () {
        new ZUIPrimitive ("0"), new ZUIPrimitive ("1"), new ZUIPrimitive ("2"), new ZUIPrimitive ("3"), new ZUIPrimitive ("4"), new ZUIPrimitive ("5"), new ZUIPrimitive ("6"), new ZUIPrimitive ("7"), new ZUIPrimitive ("8"), new ZUIPrimitive ("9"), new ZUIPrimitive ("."), new ZUIPrimitive ("±"), new ZUIPrimitive ("+"), new ZUIPrimitive ("-"), new ZUIPrimitive ("%"), new ZUIPrimitive (",")
    };

    /// <summary>
    /// A plain stored value; setting it triggers no resize or rebuild.
    /// </summary>
    [SerializeField]
    [HideInInspector]protected string mPrimitiveSelectedCode = "0";

    /// <summary>
    /// Glyph pixel sizes are scaled by mFontSize / mFontBaseSize. Example: size 14 over base 7
    /// doubles a 7x7 glyph to 14x14.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected float mFontBaseSize = 7.0f;
    [HideInInspector]
    [SerializeField]protected float mFontSize = 7.0f;
    /// <summary>
    /// x scales glyph widths and y scales heights, on top of the font size ratio.
    /// </summary>
    [SerializeField]
    [HideInInspector]protected Vector2 mFontAspect = Vector2.one;
    /// <summary>
    /// Advance width of the space separator. When mFixedWidth is set it is also the minimum advance
    /// of each glyph.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected float mFontWidth = 0.0f;

    /// <summary>
    /// When set, glyphs narrower than mFontWidth are widened to it and drawn centred, so digits
    /// line up.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected bool mFixedWidth;

    /// <summary>
    /// Cached output of GetData that CreateMesh draws, together with the three fields below.
    /// </summary>
    [HideInInspector]
    [SerializeField]private string mText;

    /// <summary>
    /// Measured width and height of mText in local units, before mLineWidth is applied.
    /// </summary>
    [HideInInspector]
    [SerializeField]private Vector2 mSizeR = new Vector2 ();
    /// <summary>
    /// Number of sign characters at the start of mText, either 0 or 1.
    /// </summary>
    [HideInInspector]
    [SerializeField]private int mSK = 0;
    /// <summary>
    /// Number of padded leading zeros, counted from index mSK. SetData draws these with the zero
    /// colours when zero padding is on.
    /// </summary>
    [HideInInspector]
    [SerializeField]private int mZK = 0;

    [HideInInspector]
    [SerializeField]protected float mNumber;
    /// <summary>
    /// Width of the layout box used for horizontal alignment. Zero or below means the box is just
    /// the text width. UpdateSize can raise this value.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected float mLineWidth;
    /// <summary>
    /// Gap added after every character except the last one.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected float mTextSpace;

    [HideInInspector]
    [SerializeField]protected ZUIView.ZUIAlignmentX mTextAlignmentX;
    /// <summary>
    /// Glyphs shorter than the tallest one are placed inside the text height according to this
    /// value; the default bottom-aligns them.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected ZUIView.ZUIAlignmentY mTextAlignmentY = ZUIView.ZUIAlignmentY.Bottom;

    /// <summary>
    /// Integer width. At 0 or below the integer part is printed as-is; above 0 it is padded with
    /// spaces, or with zeros when mZeroPadding is set.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected int mDigitInteger;
    /// <summary>
    /// Number of fraction digits shown. The fraction is cut, not rounded, and right-filled with
    /// zeros. At 0 or below no '.' is written.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected int mDigitDecimal;
    /// <summary>
    /// Position of the single separator GetData inserts: counted from the right in the integer part
    /// and from the left in the fraction. At 0 or below no separator is inserted.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected int mComma;
    /// <summary>
    /// Adds '+' for positive numbers and '±' for zero. Negative numbers always get '-'.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected bool mPlusSign;
    /// <summary>
    /// Switches integer padding from spaces to zeros, and makes those zeros use the zero colours.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected bool mZeroPadding;
    /// <summary>
    /// Only appends '%'; the value is not multiplied.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected bool mPercent;
    /// <summary>
    /// Normal glyph colouring: one colour in Single mode, or the nine-entry grid in Multi mode,
    /// ordered row by row from top-left to bottom-right.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected ZUIColorType mColorType = ZUIColorType.Single;
    [HideInInspector]
    [SerializeField]protected Color32 mColor = new Color32 (255, 255, 255, 255);
    [HideInInspector]
    [SerializeField]protected Color32[] mColor3x3 = new Color32[] { new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255), new Color32 (255, 255, 255, 255) };
    /// <summary>
    /// Same scheme as the normal colours, but applied only to padded leading zeros.
    /// </summary>
    [SerializeField]
    [HideInInspector]protected ZUIColorType mZeroColorType = ZUIColorType.Single;
    [SerializeField]
    [HideInInspector]protected Color32 mZeroColor = new Color32 (127, 127, 127, 255);
    [HideInInspector]
    [SerializeField]protected Color32[] mZeroColor3x3 = new Color32[] { new Color32 (127, 127, 127, 255), new Color32 (127, 127, 127, 255), new Color32 (127, 127, 127, 255), new Color32 (127, 127, 127, 255), new Color32 (127, 127, 127, 255), new Color32 (127, 127, 127, 255), new Color32 (127, 127, 127, 255), new Color32 (127, 127, 127, 255), new Color32 (127, 127, 127, 255) };
    /// <summary>
    /// Shadow draws one offset copy of each glyph and Outline draws four diagonal copies, all in
    /// mEffectColor and beneath the glyph.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected ZUIEffectType mEffectType = ZUIEffectType.None;
    [HideInInspector]
    [SerializeField]protected Color32 mEffectColor = new Color32 (0, 0, 0, 255);
    /// <summary>
    /// Shadow displacement in local units, scaled by the aspect values clamped to 1 in SetData.
    /// Positive y moves the shadow down.
    /// </summary>
    [HideInInspector]
    [SerializeField]private Vector2 mShadowOffset = Vector2.one;
    /// <summary>
    /// Horizontal shear: mItalicUpper is added at the top of a glyph and moves linearly toward
    /// mItalicLower over one line height.
    /// </summary>
    [HideInInspector]
    [SerializeField]protected float mItalicUpper = 0.0f;
    [HideInInspector]
    [SerializeField]protected float mItalicLower = 0.0f;

    /// <summary>
    /// Center, alpha, gamma and lerp of the last mesh build. OnViewLateUpdate compares them with
    /// the incoming values to decide whether to rebuild.
    /// </summary>
    private Vector2 mMeshCenter = Vector2.one;
    private float mMeshAlpha = 1.0f;
    private float mMeshGamma = 1.0f;
    private float mMeshLerp = 1.0f;

    /// <summary>
    /// Assigning an atlas drops any direct texture, so GetActiveTexture and GetCode switch to atlas
    /// lookups.
    /// </summary>
    public ZUIAtlas atlas {
        get { return mAtlas; }
        set {
            if (mAtlas != value) {
                mAtlas = value;
                mTexture = null;
                UpdateSize ();
            }
        }
    }

    /// <summary>
    /// After the atlas is switched, font size and base size are reset to the height of the "0"
    /// glyph so glyphs draw at their native pixel size. This is skipped for a null atlas.
    /// </summary>
    public void SetAtlas (ZUIAtlas tAtlas)
    {
        atlas = tAtlas;
        if (tAtlas != null) {
            SetFontSize ("0");
        }
    }

    /// <summary>
    /// Assigning a texture drops the atlas, and glyphs then come from the primitives' own regions.
    /// </summary>
    public Texture texture {
        get { return mTexture; }
        set {
            if (mTexture != value) {
                mTexture = value;
                mAtlas = null;
                UpdateSize ();
            }
        }
    }

    public void SetTexture (Texture tTexture)
    {
        texture = tTexture;
    }

    public Shader shader {
        get { return mShader; }
        set {
            if (mShader != value) {
                mShader = value;
                refreshMesh = true;
            }
        }
    }

    public void SetShader (Shader tShader)
    {
        shader = tShader;
    }

    /// <summary>
    /// Looks the shader up by name with Shader.Find. Returns false and keeps the current shader
    /// when the name is empty or nothing is found.
    /// </summary>
    public bool SetShader (string tShaderPath)
    {
        if (string.IsNullOrEmpty (tShaderPath)) {
            return false;
        }
        Shader tShader = Shader.Find (tShaderPath);
        if (tShader == null) {
            return false;
        }
        shader = tShader;
        return true;
    }

    public ZUIOperation operation {
        get { return mOperation; }
        set {
            if (mOperation != value) {
                mOperation = value;
                refreshMesh = true;
            }
        }
    }

    public void SetOperation (ZUIOperation tOperation)
    {
        operation = tOperation;
    }

    public float interpolationFactor {
        get { return mInterpolationFactor; }
        set {
            if (mInterpolationFactor != value) {
                mInterpolationFactor = value;
                refreshMesh = true;
            }
        }
    }

    public void SetInterpolationFactor (float tFactor)
    {
        interpolationFactor = tFactor;
    }

    public bool grayscale {
        get { return mGrayscale; }
        set {
            if (mGrayscale != value) {
                mGrayscale = value;
                refreshMesh = true;
            }
        }
    }

    public bool additiveShader {
        get { return mAdditiveShader; }
        set {
            if (mAdditiveShader != value) {
                mAdditiveShader = value;
                refreshMesh = true;
            }
        }
    }

    /// <summary>
    /// Stored only; changing it neither resizes nor rebuilds.
    /// </summary>
    public bool imagePreview {
        get { return mImagePreview; }
        set {
            mImagePreview = value;
        }
    }

    public List<ZUIPrimitive> primitive {
        get { return mPrimitive; }
    }

    public string primitiveSelectedCode {
        get { return mPrimitiveSelectedCode; }
        set {
            mPrimitiveSelectedCode = value;
        }
    }

    /// <summary>
    /// Returns every primitive name in list order. rIndex is set to the last entry whose name
    /// equals tCode and is left untouched when none match. Returns null for a null or empty list.
    /// </summary>
    public string[] GetPrimitiveNameArray (string tCode, ref int rIndex)
    {
        if (mPrimitive == null) {
            return null;
        }
        int tLength = mPrimitive.Count;
        if (tLength == 0) {
            return null;
        }
        string[] rNameArray = new string[tLength];
        for (int i = 0; i < tLength; i++) {
            rNameArray [i] = mPrimitive [i].sourceName;
            if (mPrimitive [i].sourceName == tCode) {
                rIndex = i;
            }
        }
        return rNameArray;
    }

    /// <summary>
    /// Linear search that returns the first entry whose name equals tCode, or -1 when the list is
    /// null, empty or has no match.
    /// </summary>
    public int GetPrimitiveIndex (string tCode)
    {
        if (mPrimitive == null) {
            return -1;
        }
        int tLength = mPrimitive.Count;
        if (tLength == 0) {
            return -1;
        }
        int i;
        for (i = 0; i < tLength; i++) {
            if (mPrimitive [i].sourceName == tCode) {
                break;
            }
        }
        if (i >= tLength) {
            return -1;
        }
        return i;
    }

    public ZUIPrimitive GetPrimitive (string tCode)
    {
        int tPrimitiveIndex = GetPrimitiveIndex (tCode);
        if (tPrimitiveIndex < 0) {
            return null;
        }
        return mPrimitive [tPrimitiveIndex];
    }

    /// <summary>
    /// Renames the given primitive and appends it without checking for duplicates. If the name
    /// already exists, lookups keep returning the earlier entry because GetPrimitiveIndex stops at
    /// the first match.
    /// </summary>
    public void AddPrimitive (string tPrimitiveName, ZUIPrimitive tPrimitive)
    {
        if (mPrimitive == null) {
            return;
        }
        tPrimitive.sourceName = tPrimitiveName;
        mPrimitive.Add (tPrimitive);
    }

    /// <summary>
    /// Reading returns null for an unknown code. Writing always appends through AddPrimitive and
    /// never replaces an existing entry.
    /// </summary>
    public ZUIPrimitive this [string tPrimitiveName] {
        get {
            return GetPrimitive (tPrimitiveName);
        }
        set {
            AddPrimitive (tPrimitiveName, value);
        }
    }

    public float fontBaseSize {
        get { return mFontBaseSize; }
        set {
            if (mFontBaseSize != value) {
                mFontBaseSize = value;
                UpdateSize ();
            }
        }
    }

    /// <summary>
    /// Values of 1 or less are ignored and the previous size is kept.
    /// </summary>
    public float fontSize {
        get { return mFontSize; }
        set {
            if (mFontSize != value) {
                if (value > 1.0f) {
                    mFontSize = value;
                    UpdateSize ();
                }
            }
        }
    }

    public void SetFontSize (float tFontSize)
    {
        fontSize = tFontSize;
    }

    /// <summary>
    /// Font size is applied before base size, and each setter resizes on its own, so one call can
    /// run UpdateSize twice.
    /// </summary>
    public void SetFontSize (float tFontSize, float tFontBaseSize)
    {
        fontSize = tFontSize;
        fontBaseSize = tFontBaseSize;
    }

    /// <summary>
    /// Sets both sizes to the pixel height of the named glyph, making the scale ratio exactly 1.
    /// Nothing happens when the name is not in the list or no texture or atlas is set.
    /// </summary>
    public void SetFontSize (string tSourceName)
    {
        if (mPrimitive == null) {
            return;
        }
        int tLength = mPrimitive.Count;
        if (tLength == 0) {
            return;
        }
        int tPrimitiveIndex = tLength;
        for (tPrimitiveIndex = 0; tPrimitiveIndex < tLength; tPrimitiveIndex++) {
            if (mPrimitive [tPrimitiveIndex].sourceName == tSourceName) {
                break;
            }
        }
        if (tPrimitiveIndex >= tLength) {
            return;
        }
        float tFontSize;
        tFontSize = 0.0f;
        // In texture mode the primitive's own region is used. In atlas mode the atlas source's
        // region is used, falling back to the primitive's region when the atlas has no such
        // source.
        if (mTexture != null) {
            tFontSize = mPrimitive [tPrimitiveIndex].region.height;
        } else if (mAtlas != null) {
            ZUIAtlas.ZUISource tSource = mAtlas.GetSource (mPrimitive [tPrimitiveIndex].sourceName);
            if (tSource == null) {
                tFontSize = mPrimitive [tPrimitiveIndex].region.height;
            } else {
                tFontSize = tSource.region.height;
            }
        } else {
            return;
        }
        // A height of 1 or less is rejected by the fontSize setter, while fontBaseSize still takes
        // it.
        SetFontSize (tFontSize, tFontSize);
    }

    /// <summary>
    /// Rejects any component at or below zero, which keeps the width and height scales positive.
    /// </summary>
    public Vector2 fontAspect {
        get { return mFontAspect; }
        set {
            Vector2 tFontAspect = value;
            if (tFontAspect.x > 0f && tFontAspect.y > 0f) {
                if (mFontAspect != tFontAspect) {
                    mFontAspect = tFontAspect;
                    UpdateSize ();
                }
            }
        }
    }

    public void SetFontAspect (float x, float y)
    {
        fontAspect = new Vector2 (x, y);
    }

    public float fontWidth {
        get { return mFontWidth; }
        set {
            if (mFontWidth != value) {
                mFontWidth = value;
                UpdateSize ();
            }
        }
    }

    public void SetFontWidth (float tFontWidth)
    {
        fontWidth = tFontWidth;
    }

    /// <summary>
    /// Changing this resizes because fixed width can widen narrow glyphs, such as a padded '1', and
    /// so change the measured width.
    /// </summary>
    public bool fixedWidth {
        get { return mFixedWidth; }
        set {
            if (mFixedWidth != value) {
                mFixedWidth = value;
                UpdateSize ();
            }
        }
    }

    public void SetFixedWidth (bool tFixedWidth)
    {
        fixedWidth = tFixedWidth;
    }

    /// <summary>
    /// Exact float comparison: any change, however small, reformats and resizes.
    /// </summary>
    public float number {
        get { return mNumber; }
        set {
            if (mNumber != value) {
                mNumber = value;
                UpdateSize ();
            }
        }
    }

    public void SetNumber (float tNumber)
    {
        number = tNumber;
    }

    /// <summary>
    /// UpdateSize raises a positive value below the font height up to that height, so reading this
    /// back can return more than was set.
    /// </summary>
    public float lineWidth {
        get { return mLineWidth; }
        set {
            if (mLineWidth != value) {
                mLineWidth = value;
                UpdateSize ();
            }
        }
    }

    public float textSpace {
        get { return mTextSpace; }
        set {
            if (mTextSpace != value) {
                mTextSpace = value;
                UpdateSize ();
            }
        }
    }

    public void SetTextSpace (float tTextSpace)
    {
        textSpace = tTextSpace;
    }

    /// <summary>
    /// UpdateSize already sets refreshMesh, so the extra assignment here changes nothing in the
    /// result.
    /// </summary>
    public ZUIView.ZUIAlignmentX textAlignmentX {
        get { return mTextAlignmentX; }
        set {
            if (mTextAlignmentX != value) {
                mTextAlignmentX = value;
                UpdateSize ();
                refreshMesh = true;
            }
        }
    }

    public ZUIView.ZUIAlignmentY textAlignmentY {
        get { return mTextAlignmentY; }
        set {
            if (mTextAlignmentY != value) {
                mTextAlignmentY = value;
                UpdateSize ();
                refreshMesh = true;
            }
        }
    }

    /// <summary>
    /// Digit and format setters all reformat, because the cached text, sign count and zero count
    /// depend on them.
    /// </summary>
    public int digitInteger {
        get { return mDigitInteger; }
        set {
            if (mDigitInteger != value) {
                mDigitInteger = value;
                UpdateSize ();
                refreshMesh = true;
            }
        }
    }

    public void SetDigitInteger (int tDigitInteger)
    {
        digitInteger = tDigitInteger;
    }

    public int digitDecimal {
        get { return mDigitDecimal; }
        set {
            if (mDigitDecimal != value) {
                mDigitDecimal = value;
                UpdateSize ();
                refreshMesh = true;
            }
        }
    }

    public void SetDigitDecimal (int tDigitDecimal)
    {
        digitDecimal = tDigitDecimal;
    }

    public void SetDigit (int tInteger, int tDecimal)
    {
        digitInteger = tInteger;
        digitDecimal = tDecimal;
    }

    /// <summary>
    /// A value of 3 turns 1234567 into "1234 567", because only one separator is inserted.
    /// </summary>
    public int comma {
        get { return mComma; }
        set {
            if (mComma != value) {
                mComma = value;
                UpdateSize ();
                refreshMesh = true;
            }
        }
    }

    public void SetComma (int tComma)
    {
        comma = tComma;
    }

    public bool plusSign {
        get { return mPlusSign; }
        set {
            if (mPlusSign != value) {
                mPlusSign = value;
                UpdateSize ();
                refreshMesh = true;
            }
        }
    }

    public void SetPlusSign (bool tPlusSign)
    {
        plusSign = tPlusSign;
    }

    public bool zeroPadding {
        get { return mZeroPadding; }
        set {
            if (mZeroPadding != value) {
                mZeroPadding = value;
                UpdateSize ();
                refreshMesh = true;
            }
        }
    }

    public void SetZeroPadding (bool tZeroPadding)
    {
        zeroPadding = tZeroPadding;
    }

    public bool percent {
        get { return mPercent; }
        set {
            if (mPercent != value) {
                mPercent = value;
                UpdateSize ();
                refreshMesh = true;
            }
        }
    }

    public void SetPercent (bool tPercent)
    {
        percent = tPercent;
    }

    /// <summary>
    /// Each assignment resizes separately when it changes a value.
    /// </summary>
    public void SetFormat (int tInteger, int tDecimal, bool tZeroPadding, bool tPlusSign, bool tPercent)
    {
        digitInteger = tInteger;
        digitDecimal = tDecimal;
        zeroPadding = tZeroPadding;
        plusSign = tPlusSign;
        percent = tPercent;
    }

    public ZUIColorType colorType {
        get { return mColorType; }
        set {
            if (mColorType != value) {
                mColorType = value;
                refreshMesh = true;
            }
        }
    }

    public Color32 color {
        get { return mColor; }
        set {
            if (!mColor.Equals (value)) {
                mColor = value;
                refreshMesh = true;
            }
        }
    }

    public void SetColor (float tR, float tG, float tB, float tA)
    {
        SetColor (new Color (tR, tG, tB, tA));
    }

    /// <summary>
    /// Unpacks ARGB: bits 24-31 are alpha, 16-23 red, 8-15 green and 0-7 blue. Example: 0x80FF0000
    /// gives red 255 with alpha 128.
    /// </summary>
    public void SetColor (uint tARGB)
    {
        SetColor (new Color32 ((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)((tARGB >> 0) & 0xFF), (byte)((tARGB >> 24) & 0xFF)));
    }

    /// <summary>
    /// In Multi mode the colour is copied into all nine grid entries rather than stored in mColor,
    /// so a later switch back to Single uses the older mColor.
    /// </summary>
    public void SetColor (Color tColor)
    {
        if (mColorType == ZUIColorType.Single) {
            color = tColor;
        } else {
            int i;
            Color32[] tColor3x3 = new Color32[9];
            for (i = 0; i < tColor3x3.Length; i++) {
                tColor3x3 [i] = tColor;
            }
            color3x3 = tColor3x3;
        }
    }

    /// <summary>
    /// An array of a different length is ignored. An equal-length array replaces the field only
    /// when some entry differs, and the array passed in is stored as-is.
    /// </summary>
    public Color32[] color3x3 {
        get { return mColor3x3; }
        set {
            if (value.Length == mColor3x3.Length) {
                int i = 0;
                for (; i < mColor3x3.Length; i++) {
                    if (!mColor3x3 [i].Equals (value [i])) {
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

    /// <summary>
    /// Zero colours mirror the normal colour API but apply only to glyphs flagged as padded zeros
    /// in SetData.
    /// </summary>
    public ZUIColorType zeroColorType {
        get { return mZeroColorType; }
        set {
            if (mZeroColorType != value) {
                mZeroColorType = value;
                refreshMesh = true;
            }
        }
    }

    public Color32 zeroColor {
        get { return mZeroColor; }
        set {
            if (!mZeroColor.Equals (value)) {
                mZeroColor = value;
                refreshMesh = true;
            }
        }
    }

    public void SetZeroColor (float tR, float tG, float tB, float tA)
    {
        SetZeroColor (new Color (tR, tG, tB, tA));
    }

    public void SetZeroColor (uint tARGB)
    {
        SetZeroColor (new Color32 ((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)((tARGB >> 0) & 0xFF), (byte)((tARGB >> 24) & 0xFF)));
    }

    /// <summary>
    /// In Multi zero-colour mode all nine zero-grid entries are set to this colour.
    /// </summary>
    public void SetZeroColor (Color tColor)
    {
        if (mZeroColorType == ZUIColorType.Single) {
            zeroColor = tColor;
        } else {
            int i;
            Color32[] tColor3x3 = new Color32[9];
            for (i = 0; i < tColor3x3.Length; i++) {
                tColor3x3 [i] = tColor;
            }
            zeroColor3x3 = tColor3x3;
        }
    }

    public Color32[] zeroColor3x3 {
        get { return mZeroColor3x3; }
        set {
            if (value.Length == mZeroColor3x3.Length) {
                int i = 0;
                for (; i < mZeroColor3x3.Length; i++) {
                    if (!mZeroColor3x3 [i].Equals (value [i])) {
                        break;
                    }
                }
                if (i < mZeroColor3x3.Length) {
                    mZeroColor3x3 = value;
                    refreshMesh = true;
                }
            }
        }
    }

    public ZUIEffectType effectType {
        get { return mEffectType; }
        set {
            if (mEffectType != value) {
                mEffectType = value;
                refreshMesh = true;
            }
        }
    }

    public void SetEffectType (ZUIEffectType tEffectType)
    {
        effectType = tEffectType;
    }

    public Color32 effectColor {
        get { return mEffectColor; }
        set {
            if (!mEffectColor.Equals (value)) {
                mEffectColor = value;
                refreshMesh = true;
            }
        }
    }

    /// <summary>
    /// Sets the effect colour directly, because effect glyphs are always drawn with a single
    /// colour.
    /// </summary>
    public void SetEffectColor (float tR, float tG, float tB, float tA)
    {
        effectColor = new Color (tR, tG, tB, tA);
    }

    public void SetEffectColor (uint tARGB)
    {
        effectColor = new Color32 ((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)((tARGB >> 0) & 0xFF), (byte)((tARGB >> 24) & 0xFF));
    }

    /// <summary>
    /// Changes only appearance, so this sets refreshMesh and leaves the size alone.
    /// </summary>
    public Vector2 shadowOffset {
        get { return mShadowOffset; }
        set {
            if (mShadowOffset != value) {
                mShadowOffset = value;
                refreshMesh = true;
            }
        }
    }

    public void SetShadowOffset (float x, float y)
    {
        SetShadowOffset (new Vector2 (x, y));
    }

    public void SetShadowOffset (Vector2 tShadowOffset)
    {
        shadowOffset = tShadowOffset;
    }

    /// <summary>
    /// The shear is applied only in AddGeometry, so the measured size and layout box ignore it.
    /// </summary>
    public float italicUpper {
        get { return mItalicUpper; }
        set {
            if (mItalicUpper != value) {
                mItalicUpper = value;
                refreshMesh = true;
            }
        }
    }

    public float italicLower {
        get { return mItalicLower; }
        set {
            if (mItalicLower != value) {
                mItalicLower = value;
                refreshMesh = true;
            }
        }
    }

    /// <summary>
    /// Reformats and remeasures the number, then publishes the result as the view's size. With no
    /// active texture the size becomes zero and the cached text is left stale; CreateMesh then
    /// returns before drawing.
    /// </summary>
    private void UpdateSize ()
    {
        Texture tTexture = GetActiveTexture ();
        if (tTexture == null) {
            size = Vector2.zero;
            refreshMesh = true;
            return;
        }
        // Font height here is mFontSize times the horizontal aspect, and it is the lower bound
        // forced onto a positive mLineWidth.
        float tFontHeight = mFontSize * mFontAspect.x;
        if (mLineWidth > 0f && mLineWidth < tFontHeight) {
            mLineWidth = tFontHeight;
        }
        mSizeR = Vector2.zero;
        // Writes all four caches at once so CreateMesh always reads a text, size, sign count and
        // zero count from the same formatting pass.
        mText = GetData (out mSizeR, out mSK, out mZK);
        Vector2 tDrawSize = mSizeR;
        // The published width is at least the line width, so alignment in SetData has room to
        // shift the text. The height stays the measured one.
        if (mLineWidth > 0f) {
            if (mLineWidth > tDrawSize.x) {
                tDrawSize.x = mLineWidth;
            }
        }
        size = tDrawSize;
        refreshMesh = true;
    }

    /// <summary>
    /// Builds the display string as sign + integer part + optional fraction + optional '%', then
    /// measures it glyph by glyph. Example: -42 with integer width 5 and zero padding gives
    /// "-00042", with rSK 1 and rZK 3.
    /// </summary>
    private string GetData (out Vector2 rSize, out int rSK, out int rZK)
    {
        int i;
        int tSCTotal = 0;
        string tSignCode;
        string tNumberCode;
        string tText;
        tSignCode = string.Empty;
        rSK = 0;
        // The sign is taken off the value, so every formatting step below works on a non-negative
        // value.
        float tValue = mNumber;
        if (tValue < 0) {
            tSignCode = "-";
            tValue = -tValue;
            rSK = 1;
        } else if (tValue > 0f) {
            if (mPlusSign) {
                tSignCode = "+";
                rSK = 1;
            }
        } else {
            if (mPlusSign) {
                tSignCode = "±";
                rSK = 1;
            }
        }
        // The integer part is produced by an int cast, which truncates: 1.75 becomes "1".
        if (mDigitInteger <= 0) {
            tNumberCode = ((int)tValue).ToString ();
            tSCTotal = 0;
            rZK = 0;
        } else {
            if (!mZeroPadding) {
                // Right-aligns the integer in the given width using leading spaces. Example: 42
                // with width 5 gives "   42". Those spaces later render as blank advances.
                tNumberCode = string.Format ("{0," + mDigitInteger + "}", (int)tValue);
            } else {
                // The "d" format pads with leading zeros to the given width. Example: 42 with
                // width 5 gives "00042".
                tNumberCode = string.Format ("{0,0:d" + mDigitInteger + "}", (int)tValue);
            }
            // The zero count comes from the length of the float's own string before any "." rather
            // than from tNumberCode. Example: 7.5 with width 3 gives an integer length of 1, so
            // rZK is 2. The string is written in the invariant culture and never with an exponent, so
            // "." is always the decimal mark.
            int tIT = tValue.ToString ("0.##########", CultureInfo.InvariantCulture).IndexOf (".");
            // No decimal mark means the integer string's length is the integer length. Example: 42
            // with width 5 gives rZK 3.
            if (tIT < 0) {
                tIT = tValue.ToString ("0.##########", CultureInfo.InvariantCulture).Length;
                if (tIT < mDigitInteger) {
                    rZK = mDigitInteger - tIT;
                } else {
                    rZK = 0;
                }
            } else {
                if (tIT < mDigitInteger) {
                    rZK = mDigitInteger - tIT;
                } else {
                    rZK = 0;
                }
            }
            if (rZK < 0) {
                rZK = 0;
            }
        }
        // Walks the integer string from the right and inserts one mCommaStr before the mComma-th
        // character from the end. This happens only when the string is longer than mComma.
        tSCTotal = tNumberCode.Length;
        if (mComma > 0 && mComma < tSCTotal) {
            string tComma = string.Empty;
            for (i = 0; i < tSCTotal; i++) {
                if (i == mComma) {
                    tComma = mCommaStr + tComma;
                }
                tComma = tNumberCode.Substring (tSCTotal - 1 - i, 1) + tComma;
            }
            tNumberCode = tComma;
        }
        tText = tSignCode + tNumberCode;
        // The fraction comes from the full value's invariant string, which has up to ten fraction
        // digits, not from the integer formatting above.
        if (mDigitDecimal > 0) {
            tText += ".";
            tNumberCode = tValue.ToString ("0.##########", CultureInfo.InvariantCulture);
            for (i = 0; i < tNumberCode.Length; i++) {
                if (tNumberCode [i] == '.') {
                    break;
                }
            }
            // A whole number has no '.', so its fraction starts empty and is then filled entirely
            // with zeros.
            if (i >= tNumberCode.Length) {
                tNumberCode = string.Empty;
                tSCTotal = 0;
            } else {
                tNumberCode = tNumberCode.Substring (i + 1, tNumberCode.Length - (i + 1));
                // Extra digits are cut off. Example: 1.75 with one decimal shows "7".
                if (tNumberCode.Length > mDigitDecimal) {
                    tNumberCode = tNumberCode.Substring (0, (mDigitDecimal));
                }
                tSCTotal = tNumberCode.Length;
            }
            // Right-fills with zeros up to mDigitDecimal. Example: 2.5 with three decimals gives
            // "500".
            tSCTotal = mDigitDecimal - tSCTotal;
            for (i = 0; i < tSCTotal; i++) {
                tNumberCode += "0";
            }
            tSCTotal = tNumberCode.Length;
            // Here the separator is counted from the left and is a ',' glyph. Example: "123456"
            // with mComma 3 gives "123,456".
            if (mComma > 0 && mComma < tSCTotal) {
                string tComma = string.Empty;
                for (i = 0; i < tSCTotal; i++) {
                    if (i == mComma) {
                        tComma += ",";
                    }
                    tComma += tNumberCode.Substring (i, 1);
                }
                tNumberCode = tComma;
            }
            tText += tNumberCode;
        }
        if (mPercent) {
            tText += "%";
        }

        // Width is the sum of the glyph advances plus mTextSpace between them; height is the
        // tallest glyph. Example: at size 14 over base 7, "10" with the default regions and no
        // spacing is 14 + 14 = 28 wide and 14 high.
        int tLength = tText.Length;
        float tSpaceWidth = mFontWidth;
        float tLineHeight = mFontSize * mFontAspect.y;
        float tFontSizeBase = mFontSize / mFontBaseSize;

        string tCode;
        Vector2 tCodeSize;
        Rect tCodeRegion = new Rect ();
        RectOffset tCodePadding = new RectOffset ();
        float xx, yy;
        float yp;
        float spw0;
        spw0 = 0f;
        float tLoopYp0 = 0.0f;
        float tLoopYp1 = 0.0f;
        for (i = 0; i < tLength; i++) {
            tCode = tText.Substring (i, 1);
            // Spaces skip the primitive lookup and take mFontWidth by line height. A code with no
            // primitive measures zero.
            if (tCode != mCommaStr) {
                tCodeSize = GetCode (tText.Substring (i, 1), ref tCodeRegion, ref tCodePadding);
                xx = tCodeSize.x * mFontAspect.x * tFontSizeBase;
                yy = tCodeSize.y * mFontAspect.y * tFontSizeBase;
                // The same widening is repeated in SetData, and measurement and drawing must agree
                // on it or alignment would drift.
                if (mFixedWidth) {
                    if (xx < tSpaceWidth) {
                        xx = tSpaceWidth;
                    }
                }
            } else {
                xx = tSpaceWidth;
                yy = tLineHeight;
            }
            // The gap is left off after the last character so the width ends at the last glyph.
            spw0 += xx;
            if (i < tLength - 1) {
                spw0 += mTextSpace;
            }
            tLoopYp1 = yy;
            if (tLoopYp1 > tLoopYp0) {
                tLoopYp0 = tLoopYp1;
            }
        }
        yp = tLoopYp0;
        rSize.x = spw0;
        rSize.y = yp;
        return tText;
    }

    /// <summary>
    /// Builds the mesh from the cached text. The mesh is cleared first so that every early return
    /// (no material or texture, empty text, zero alpha, hidden) leaves nothing drawn instead of an
    /// outdated mesh.
    /// </summary>
    private void CreateMesh (Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
    {
        ClearMesh ();

        Texture tTexture = GetActiveTexture ();
        if (!IsMaterial () || tTexture == null) {
            return;
        }
        if (string.IsNullOrEmpty (mText)) {
            return;
        }
        if (tAlpha == 0f) {
            return;
        }
        if (!mVisible || mHideMesh) {
            return;
        }
        // The center arrives as a fraction of the view size. Example: (0.5, 0.5) with size (40,
        // 14) gives a pivot at (20, 7).
        tCenter.x = tCenter.x * mSize.x;
        tCenter.y = tCenter.y * mSize.y;
        List<Vector3> rVertices = new List<Vector3> ();
        List<Color32> rColors = new List<Color32> ();
        List<Vector2> rCoords = new List<Vector2> ();
        List<int> rTriangles = new List<int> ();
        // Uses the values cached by UpdateSize, so the mesh reflects the most recent formatting
        // pass.
        SetData (mText, mSizeR, mSK, mZK, tCenter, tAlpha, tGamma, rVertices, rColors, rCoords, rTriangles);
        UpdateMesh (rVertices.ToArray (), rColors.ToArray (), rCoords.ToArray (), rTriangles.ToArray (), mOperation, mInterpolationFactor * tLerp);
    }

    /// <summary>
    /// Lays glyphs out left to right starting from an alignment offset, shifted so the pivot lands
    /// at the origin. Effect copies are added before each glyph's own quad.
    /// </summary>
    private void SetData (string tText, Vector2 tSize, int tSK, int tZK, Vector2 tCenter, float tAlpha, float tGamma, List<Vector3> tVD, List<Color32> tCD, List<Vector2> tTD, List<int> tID)
    {
        // c_a is the text's alpha. In Multi mode it is the alpha of the last grid entry below 255,
        // or 1 when every entry is opaque.
        float c_a;
        if (mColorType == ZUIColorType.Single) {
            c_a = mColor.a / 255.0f;
        } else {
            c_a = 1.0f;
            for (int i = 0; i < mColor3x3.Length; i++) {
                if (mColor3x3 [i].a < 255) {
                    c_a = mColor3x3 [i].a / 255.0f;
                }
            }
        }
        int i2;
        int tLength = tText.Length;
        float tSpaceWidth = mFontWidth;
        float tLineHeight = mFontSize * mFontAspect.y;
        float tFontSizeBase = mFontSize / mFontBaseSize;
        // Effect offsets use the aspect clamped to at most 1, so a stretched font does not push
        // shadows or outlines further out.
        float tUVWScale = mFontAspect.x;
        if (tUVWScale > 1f) {
            tUVWScale = 1f;
        }
        float tWHScale = mFontAspect.y;
        if (tWHScale > 1f) {
            tWHScale = 1f;
        }
        string tCode;
        float xx;
        float yy;
        float xp = 0.0f;
        float yp = 0.0f;
        // Horizontal alignment only applies inside a positive line width. A line width smaller
        // than the text leaves xp at 0.
        if (mLineWidth > 0f) {
            if (mTextAlignmentX == ZUIView.ZUIAlignmentX.Center) {
                if (tSize.x < mLineWidth) {
                    xp = (mLineWidth - tSize.x) * 0.5f;
                }
            } else if (mTextAlignmentX == ZUIView.ZUIAlignmentX.Right) {
                if (tSize.x < mLineWidth) {
                    xp = mLineWidth - tSize.x;
                }
            }
        }

        // Subtracting the pivot makes positions relative to it. y grows downward here and is
        // negated in AddGeometry.
        xp -= tCenter.x;
        yp -= tCenter.y;
        Vector2 tCodeSize;
        Rect tCodeRegion = new Rect ();
        RectOffset tCodePadding = new RectOffset ();
        float yp1;
        float dspw;
        bool tZero;
        for (i2 = 0; i2 < tLength; i2++) {
            tCode = tText.Substring (i2, 1);
            if (tCode != mCommaStr) {
                tCodeSize = GetCode (tText.Substring (i2, 1), ref tCodeRegion, ref tCodePadding);
                xx = tCodeSize.x * mFontAspect.x * tFontSizeBase;
                yy = tCodeSize.y * mFontAspect.y * tFontSizeBase;
            } else {
                xx = tSpaceWidth;
                yy = tLineHeight;
            }
            // In fixed-width mode a narrow glyph is centred in its cell. Example: a 5-wide '+' in
            // a 7-wide cell gets dspw 1 and advances 7.
            if (tCode != mCommaStr) {
                if (!mFixedWidth) {
                    dspw = 0f;
                } else {
                    if (xx < tSpaceWidth) {
                        dspw = (tSpaceWidth - xx) * 0.5f;
                        xx = tSpaceWidth;
                    } else {
                        dspw = 0f;
                    }
                }
                // tSize.y is the tallest glyph's height, so this places shorter glyphs, such as a
                // padded '1', inside that line height.
                if (mTextAlignmentY == ZUIView.ZUIAlignmentY.Top) {
                    yp1 = 0.0f;
                } else if (mTextAlignmentY == ZUIView.ZUIAlignmentY.Center) {
                    yp1 = (tSize.y - yy) * 0.5f;
                } else {
                    yp1 = tSize.y - yy;
                }
                if (mEffectType != ZUIEffectType.None) {
                    if (mEffectType == ZUIEffectType.Shadow) {
                        AddGeometry (tCode, xp + dspw + mShadowOffset.x * tUVWScale, yp + yp1 + mShadowOffset.y * tWHScale, false, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                    } else if (mEffectType == ZUIEffectType.Outline) {
                        // Outline copies are drawn only when the text and the view are fully
                        // opaque. This keeps the four overlapping copies from showing through a
                        // translucent glyph.
                        if (c_a >= 1f && tAlpha >= 1f) {
                            AddGeometry (tCode, xp + dspw + tUVWScale, yp + yp1 + tWHScale, false, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                            AddGeometry (tCode, xp + dspw - tUVWScale, yp + yp1 - tWHScale, false, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                            AddGeometry (tCode, xp + dspw + tUVWScale, yp + yp1 - tWHScale, false, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                            AddGeometry (tCode, xp + dspw - tUVWScale, yp + yp1 + tWHScale, false, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                        }
                    }
                }
                // Marks glyphs from index tSK to tSK + tZK - 1. Example: "-00042" with tSK 1 and
                // tZK 3 flags indices 1 to 3.
                tZero = false;
                if (mZeroPadding && tZK > 0) {
                    if (i2 >= tSK && i2 < tSK + tZK) {
                        tZero = true;
                    }
                }
                AddGeometry (tCode, xp + dspw, yp + yp1, tZero, false, mColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
            }

            // Spaces also advance xp here, even though they add no quad.
            xp += xx;
            if (i2 < tLength - 1) {
                xp += mTextSpace;
            }
        }
    }

    /// <summary>
    /// Appends one glyph to the shared vertex, colour, UV and index lists. It adds a 4-vertex quad
    /// for single colour or shadow, or a 3x3 grid for Multi. Index values are offset from the
    /// vertex count at entry, so calls can be chained into one mesh.
    /// </summary>
    private void AddGeometry (string tCode, float ox, float oy, bool tZero, bool shadow, Color32 shadowColor, float tAlpha, float tGamma, List<Vector3> tVD, List<Color32> tCD, List<Vector2> tTD, List<int> tID)
    {
        Rect tRegion = new Rect ();
        RectOffset tPadding = new RectOffset ();
        // Looks the glyph up again because SetData passes only the code. For an unknown code the
        // region stays zero-sized, producing a degenerate quad.
        GetCode (tCode, ref tRegion, ref tPadding);

        float tLineHeight = mFontSize * mFontAspect.y;

        float tFontSizeBase = mFontSize / mFontBaseSize;
        // Padding moves the quad inside its cell, while the quad size is the bare region. This
        // matches the padded advance computed in GetCode.
        ox += tPadding.left * mFontAspect.x * tFontSizeBase;
        oy += tPadding.top * mFontAspect.y * tFontSizeBase;
        float xx = tRegion.width * mFontAspect.x * tFontSizeBase;
        float yy = tRegion.height * mFontAspect.y * tFontSizeBase;

        int tVDSX = tVD.Count;
        float xl, yb, xr, yt;
        float xc;
        float yc;
        // Shadows and outlines always use one colour, so they always get a plain quad even when
        // the glyph itself is drawn as a grid.
        ZUIColorType cType;
        if (!tZero) {
            if (mColorType == ZUIColorType.Single || shadow) {
                cType = ZUIColorType.Single;
            } else {
                cType = ZUIColorType.Multi;
            }
        } else {
            if (mZeroColorType == ZUIColorType.Single || shadow) {
                cType = ZUIColorType.Single;
            } else {
                cType = ZUIColorType.Multi;
            }
        }

        // Mesh y points up, so the layout's downward oy is negated, and the top edge is the larger
        // y.
        xl = ox;
        xr = ox + xx;
        yt = -(oy);
        yb = -(oy + yy);
        if (cType == ZUIColorType.Single) {
            float tAdd0 = 0.0f;
            float tAdd1 = 0.0f;
            // The interpolation fraction runs from 0 at the glyph top to height/line height at the
            // bottom. Example: upper 2, lower 0 and a full-height glyph shift the top edge by 2
            // and the bottom edge by 0.
            if (mItalicUpper != 0.0f || mItalicLower != 0.0f) {
                tAdd0 = mItalicUpper + (mItalicLower - mItalicUpper) * ((-yt) - oy) / tLineHeight;
                tAdd1 = mItalicUpper + (mItalicLower - mItalicUpper) * ((-yb) - oy) / tLineHeight;
            }
            tVD.Add (new Vector3 (xl + tAdd0, yt, 0f));
            tVD.Add (new Vector3 (xr + tAdd0, yt, 0f));
            tVD.Add (new Vector3 (xl + tAdd1, yb, 0f));
            tVD.Add (new Vector3 (xr + tAdd1, yb, 0f));
        } else {
            // The grid adds midpoints on each axis, giving nine vertices added row by row from the
            // top.
            xc = (xl + xr) * 0.5f;
            yc = (yt + yb) * 0.5f;
            float tAdd0 = 0.0f;
            float tAdd1 = 0.0f;
            float tAdd2 = 0.0f;
            if (mItalicUpper != 0.0f || mItalicLower != 0.0f) {
                tAdd0 = mItalicUpper + (mItalicLower - mItalicUpper) * ((-yt) - oy) / tLineHeight;
                tAdd1 = mItalicUpper + (mItalicLower - mItalicUpper) * ((-yc) - oy) / tLineHeight;
                tAdd2 = mItalicUpper + (mItalicLower - mItalicUpper) * ((-yb) - oy) / tLineHeight;
            }
            tVD.Add (new Vector3 (xl + tAdd0, yt, 0f));
            tVD.Add (new Vector3 (xc + tAdd0, yt, 0f));
            tVD.Add (new Vector3 (xr + tAdd0, yt, 0f));
            tVD.Add (new Vector3 (xl + tAdd1, yc, 0f));
            tVD.Add (new Vector3 (xc + tAdd1, yc, 0f));
            tVD.Add (new Vector3 (xr + tAdd1, yc, 0f));
            tVD.Add (new Vector3 (xl + tAdd2, yb, 0f));
            tVD.Add (new Vector3 (xc + tAdd2, yb, 0f));
            tVD.Add (new Vector3 (xr + tAdd2, yb, 0f));
        }

        Color32 tC32;
        if (!tZero) {
            if (mColorType == ZUIColorType.Single || shadow) {
                if (!shadow) {
                    tC32 = mColor;
                } else {
                    tC32 = shadowColor;
                }
                // Alpha is scaled by the view alpha. Example: 255 at alpha 0.5 becomes 127 after
                // the byte cast.
                tC32.a = (byte)(tC32.a * tAlpha);
                // A gamma below 1 darkens RGB proportionally; values of 1 or more leave the colour
                // unchanged.
                if (tGamma < 1.0f) {
                    tC32.r = (byte)(tC32.r * tGamma);
                    tC32.g = (byte)(tC32.g * tGamma);
                    tC32.b = (byte)(tC32.b * tGamma);
                }
                tCD.Add (tC32);
                tCD.Add (tC32);
                tCD.Add (tC32);
                tCD.Add (tC32);
            } else {
                // The nine entries are added in the same top-left to bottom-right order as the
                // grid vertices, so entry i colours vertex i.
                for (int i = 0; i < mColor3x3.Length; i++) {
                    tC32 = mColor3x3 [i];
                    tC32.a = (byte)(tC32.a * tAlpha);
                    if (tGamma < 1.0f) {
                        tC32.r = (byte)(tC32.r * tGamma);
                        tC32.g = (byte)(tC32.g * tGamma);
                        tC32.b = (byte)(tC32.b * tGamma);
                    }
                    tCD.Add (tC32);
                }
            }
        } else {
            if (mZeroColorType == ZUIColorType.Single || shadow) {
                if (!shadow) {
                    tC32 = mZeroColor;
                } else {
                    tC32 = shadowColor;
                }
                tC32.a = (byte)(tC32.a * tAlpha);
                if (tGamma < 1.0f) {
                    tC32.r = (byte)(tC32.r * tGamma);
                    tC32.g = (byte)(tC32.g * tGamma);
                    tC32.b = (byte)(tC32.b * tGamma);
                }
                tCD.Add (tC32);
                tCD.Add (tC32);
                tCD.Add (tC32);
                tCD.Add (tC32);
            } else {
                for (int i = 0; i < mZeroColor3x3.Length; i++) {
                    tC32 = mZeroColor3x3 [i];
                    tC32.a = (byte)(tC32.a * tAlpha);
                    if (tGamma < 1.0f) {
                        tC32.r = (byte)(tC32.r * tGamma);
                        tC32.g = (byte)(tC32.g * tGamma);
                        tC32.b = (byte)(tC32.b * tGamma);
                    }
                    tCD.Add (tC32);
                }
            }
        }

        // Region pixels become UVs by dividing by the texture size; CreateMesh has already
        // returned if there is no texture.
        Texture tTexture = GetActiveTexture ();
        xl = tRegion.xMin / tTexture.width;
        xr = tRegion.xMax / tTexture.width;
        // V is flipped because region y counts down from the top while UV v counts up. Example:
        // yMin 0 on a 7-high texture gives v 1.
        yt = 1f - tRegion.yMin / tTexture.height;
        yb = 1f - tRegion.yMax / tTexture.height;
        if (cType == ZUIColorType.Single) {
            tTD.Add (new Vector2 (xl, yt));
            tTD.Add (new Vector2 (xr, yt));
            tTD.Add (new Vector2 (xl, yb));
            tTD.Add (new Vector2 (xr, yb));
        } else {
            xc = (xl + xr) * 0.5f;
            yc = (yt + yb) * 0.5f;
            tTD.Add (new Vector2 (xl, yt));
            tTD.Add (new Vector2 (xc, yt));
            tTD.Add (new Vector2 (xr, yt));
            tTD.Add (new Vector2 (xl, yc));
            tTD.Add (new Vector2 (xc, yc));
            tTD.Add (new Vector2 (xr, yc));
            tTD.Add (new Vector2 (xl, yb));
            tTD.Add (new Vector2 (xc, yb));
            tTD.Add (new Vector2 (xr, yb));
        }

        // Two triangles per quad: (0,1,2) and (1,3,2), where 0 and 1 are top-left and top-right
        // and 2 and 3 are bottom-left and bottom-right.
        if (cType == ZUIColorType.Single) {
            tID.Add (tVDSX);
            tID.Add (tVDSX + 1);
            tID.Add (tVDSX + 2);
            tID.Add (tVDSX + 1);
            tID.Add (tVDSX + 3);
            tID.Add (tVDSX + 2);
        } else {
            // The 3x3 grid is four cells with two triangles each, using the same winding as the
            // single quad. Indices run 0-2 along the top row, 3-5 in the middle and 6-8 along the
            // bottom.
            tID.Add (tVDSX);
            tID.Add (tVDSX + 1);
            tID.Add (tVDSX + 3);
            tID.Add (tVDSX + 1);
            tID.Add (tVDSX + 4);
            tID.Add (tVDSX + 3);
            tID.Add (tVDSX + 1);
            tID.Add (tVDSX + 2);
            tID.Add (tVDSX + 4);
            tID.Add (tVDSX + 2);
            tID.Add (tVDSX + 5);
            tID.Add (tVDSX + 4);
            tID.Add (tVDSX + 3);
            tID.Add (tVDSX + 4);
            tID.Add (tVDSX + 6);
            tID.Add (tVDSX + 4);
            tID.Add (tVDSX + 7);
            tID.Add (tVDSX + 6);
            tID.Add (tVDSX + 4);
            tID.Add (tVDSX + 5);
            tID.Add (tVDSX + 7);
            tID.Add (tVDSX + 5);
            tID.Add (tVDSX + 8);
            tID.Add (tVDSX + 7);
        }
    }

    private int _I (string tCode)
    {
        return GetPrimitiveIndex (tCode);
    }

    /// <summary>
    /// Loads a bundled texture and assigns regions of its single-row glyph strip, all 7 pixels
    /// high. Fields are written directly, so no resize happens until UpdateSize runs. Each default
    /// code must still be in mPrimitive, because _I returns -1 for a missing one.
    /// </summary>
    protected internal override void SetDefault ()
    {
        mTexture = (Texture)Resources.Load ("Textures/ZUISimpleNumber", typeof(Texture));
        mFontBaseSize = 7;
        mPrimitive [_I ("0")].region = new Rect (0.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I ("1")].region = new Rect (10.0f, 0.0f, 3.0f, 7.0f);
        // Two pixels of padding on each side widen the 3-pixel '1' to the same 7-pixel advance as
        // the other digits.
        mPrimitive [_I ("1")].padding = new RectOffset (2, 2, 0, 0);
        mPrimitive [_I ("2")].region = new Rect (16.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I ("3")].region = new Rect (24.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I ("4")].region = new Rect (32.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I ("5")].region = new Rect (40.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I ("6")].region = new Rect (48.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I ("7")].region = new Rect (56.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I ("8")].region = new Rect (64.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I ("9")].region = new Rect (72.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I (".")].region = new Rect (82.0f, 0.0f, 3.0f, 7.0f);
        mPrimitive [_I ("±")].region = new Rect (89.0f, 0.0f, 5.0f, 7.0f);
        mPrimitive [_I ("+")].region = new Rect (97.0f, 0.0f, 5.0f, 7.0f);
        mPrimitive [_I ("-")].region = new Rect (105.0f, 0.0f, 5.0f, 7.0f);
        mPrimitive [_I ("%")].region = new Rect (112.0f, 0.0f, 7.0f, 7.0f);
        mPrimitive [_I (",")].region = new Rect (122.0f, 0.0f, 4.0f, 7.0f);
        // Size equals base size, so the scale ratio is 1 and glyphs draw at their pixel size. A
        // font width of 7 matches the digit cell for spaces and fixed width.
        mFontSize = 7.0f;
        mFontAspect = Vector2.one;
        mFontWidth = 7.0f;
    }

    /// <summary>
    /// Formats and sizes the number once at start, so the caches are filled before the first late
    /// update builds a mesh.
    /// </summary>
    protected internal override void OnViewStart ()
    {
        UpdateSize ();
    }

    protected internal override void OnViewUpdate ()
    {
    }

    /// <summary>
    /// Called each frame with the view's current center, alpha, gamma and lerp. The material is
    /// always refreshed, while the mesh is rebuilt only when something changed.
    /// </summary>
    protected internal override void OnViewLateUpdate (ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
    {
        int tUpdateOperation;
        if (mOperation == ZUIOperation.Multiplication) {
            tUpdateOperation = 0;
        } else {
            tUpdateOperation = 1;
        }
        UpdateMaterial (tScreen, GetActiveTexture (), mShader, tUpdateOperation, mGrayscale, mAdditiveShader, false);
        // A change in any of the four view values forces a rebuild and updates the stored copies.
        // The starting values mean the first call with different inputs rebuilds.
        if (mMeshCenter != tCenter || mMeshAlpha != tAlpha || mMeshGamma != tGamma || mMeshLerp != tLerp) {
            refreshMesh = true;
            mMeshCenter = tCenter;
            mMeshAlpha = tAlpha;
            mMeshGamma = tGamma;
            mMeshLerp = tLerp;
        }
        // The flag is cleared only after a rebuild, so changes made during the frame wait for the
        // next late update.
        if (refreshMesh) {
            CreateMesh (tCenter, tAlpha, tGamma, tLerp);
            refreshMesh = false;
        }
    }

    /// <summary>
    /// Returns the direct texture when one is set, otherwise the atlas's texture, otherwise null.
    /// </summary>
    private Texture GetActiveTexture ()
    {
        Texture rTexture = null;
        if (mTexture != null) {
            rTexture = mTexture;
        } else if (mAtlas != null) {
            if (mAtlas.texture != null) {
                rTexture = mAtlas.texture;
            } else if (mTexture != null) {
                rTexture = mTexture;
            }
        }
        return rTexture;
    }

    /// <summary>
    /// Returns the glyph's advance size as region plus total padding, filling rRegion and rPadding
    /// along the way. For an unknown code, or an atlas source that is missing or named "No Select",
    /// it returns zero and leaves both outputs unchanged.
    /// </summary>
    private Vector2 GetCode (string tCode, ref Rect rRegion, ref RectOffset rPadding)
    {
        int tPrimitiveIndex = GetPrimitiveIndex (tCode);
        if (tPrimitiveIndex < 0) {
            return Vector2.zero;
        }
        // In texture mode the primitive's stored region and padding are used without consulting an
        // atlas.
        if (mTexture != null) {
            rRegion = mPrimitive [tPrimitiveIndex].region;
            rPadding = mPrimitive [tPrimitiveIndex].padding;
            return new Vector2 (rRegion.width + rPadding.horizontal, rRegion.height + rPadding.vertical);
        }
        // In atlas mode the primitive's name selects the atlas source; the atlas source's region
        // and padding replace the primitive's own.
        if (mPrimitive [tPrimitiveIndex].sourceName != null && mPrimitive [tPrimitiveIndex].sourceName != "No Select") {
            ZUIAtlas.ZUISource tSource = mAtlas.Get (mPrimitive [tPrimitiveIndex].sourceName, ref mPrimitive [tPrimitiveIndex].sourceIndex);
            if (tSource != null) {
                rRegion = tSource.region;
                rPadding = tSource.padding;
                return new Vector2 (rRegion.width + rPadding.horizontal, rRegion.height + rPadding.vertical);
            }
        }
        return Vector2.zero;
    }
}
