/*
 * Builds a text label: it turns a string into glyph quads from a ZUIFont and hands them to its
 * base renderer as one mesh. Text first goes through UpdateEntities, which can parse inline colour
 * tags into a per-character mask. UpdateSize and GetMeshSize then wrap the entities into mLines
 * and set size. The text, font and layout setters run that pair, while the colour, shader and
 * effect setters only raise refreshMesh. OnViewLateUpdate rebuilds the mesh through CreateMesh,
 * SetData and AddGeometry when refreshMesh is set or the screen's center, alpha, gamma or lerp
 * change, and it can then fade glyphs in one at a time. SetData and the index and hit-test queries
 * repeat GetMeshSize's cell-width and wrap arithmetic and read mLines, so all of them must change
 * together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// size, mSize, refreshMesh, mVisible, mHideMesh and the mesh and material calls are not declared
/// here and come through ZUIRenderer. This class writes size in UpdateSize and reads it back in
/// SetData and the hit tests.
/// </summary>
public class ZUILabel : ZUIRenderer {
    /// <summary>
    /// Source of glyph codes, metrics and texture. When it is null, UpdateSize tries to find a
    /// font, and CreateMesh draws nothing while it stays null.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected ZUIFont mFont;
    [HideInInspector ()]
    [SerializeField ()]
    protected Shader mShader;
    [HideInInspector ()]
    [SerializeField ()]
    protected bool mAdditiveShader;
    /// <summary>
    /// Target glyph size. Its ratio to mFont.size scales every font metric: at 16 over a font of
    /// size 32, glyphs are halved. It is also the line height in horizontal layout and the minimum
    /// cell height in vertical layout.
    /// </summary>
    [SerializeField ()]
    [HideInInspector ()]
    protected float mFontSize;
    /// <summary>
    /// Cell width. Horizontal layout uses half of it per cell unless mFixedWidth is set, and
    /// vertical layout uses all of it as the column width. Example: with 20 and no fixed width,
    /// each horizontal cell is at least 10 wide.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected float mFontWidth;
    /// <summary>
    /// Extra x and y multipliers applied on top of the font-size ratio. The setter only accepts
    /// values where both components are above zero.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected Vector2 mFontAspect = Vector2.one;
    [HideInInspector ()]
    [SerializeField ()]
    protected bool mFixedWidth;
    [HideInInspector ()]
    [SerializeField ()]
    protected string mText = string.Empty;
    /// <summary>
    /// Passed to every mFont.GetCode call. Changing it rebuilds the entities and the layout.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    char mSubstituteCode = '□';
    /// <summary>
    /// One entry per displayed character after tag parsing. It is null when there is no font or no
    /// text, and every layout and hit-test method checks for that.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    ZUIEntity[] mEntities;
    /// <summary>
    /// Line ranges built by GetMeshSize. Each offset and length indexes into mEntities. SetData and
    /// the queries read widths and shifts from here, so the list must describe the current
    /// entities.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected List<ZUILine> mLines = new List<ZUILine>();
    /// <summary>
    /// Loop index at which GetMeshSize stopped. It equals the entity count when no line-count limit
    /// cut the text short.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    int mLimit;
    /// <summary>
    /// Number of glyphs with drawable codes emitted by the last SetData. The message reveal divides
    /// its timing and its colour buffer by this count.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    int mExist;
    /// <summary>
    /// Entities placed by the last SetData, newlines excluded, including those whose glyph had
    /// nothing to draw.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    int mLength;
    /// <summary>
    /// When true, UpdateEntities parses colour tags through EncodeText. When false, every character
    /// becomes an entity with mask 0.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected bool mEncoding;
    [HideInInspector ()]
    [SerializeField ()]
    protected ZUIDirection mDirection;
    [HideInInspector ()]
    [SerializeField ()]
    protected ZUITextAlignment mTextAlignment;
    /// <summary>
    /// Wrap limit along the reading direction, with 0 turning wrapping off. A positive value also
    /// fixes that axis of size, even when the text is shorter.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected float mLineWidth;
    /// <summary>
    /// Maximum number of lines or columns, with 0 meaning unlimited. Layout stops at the break that
    /// reaches the limit.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected int mLineCount;
    /// <summary>
    /// Gap added after a character unless the next entity is a newline; it counts against
    /// mLineWidth.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected float mTextSpace;
    /// <summary>
    /// Extra gap between lines (horizontal layout) or between columns (vertical layout), added on
    /// top of the line height or column width.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected float mLineSpace;
    [HideInInspector ()]
    [SerializeField ()]
    protected ZUIColorType mColorType;
    [HideInInspector ()]
    [SerializeField ()]
    protected Color32 mColor = new Color32 (255, 255, 255, 255);
    /// <summary>
    /// Nine colours for Multi mode, stored row by row from top to bottom and left to right. This
    /// matches the order of the 3x3 vertex grid that AddGeometry emits for each glyph.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected Color32[] mColor3x3 = new Color32[] {
        new Color32 (255, 255, 255, 255),
        new Color32 (255, 255, 255, 255),
        new Color32 (255, 255, 255, 255),
        new Color32 (255, 255, 255, 255),
        new Color32 (255, 255, 255, 255),
        new Color32 (255, 255, 255, 255),
        new Color32 (255, 255, 255, 255),
        new Color32 (255, 255, 255, 255),
        new Color32 (255, 255, 255, 255)
    };
    [HideInInspector ()]
    [SerializeField ()]
    protected ZUIEffectType mEffectType;
    [HideInInspector ()]
    [SerializeField ()]
    protected Color32 mEffectColor = new Color32 (0, 0, 0, 255);
    /// <summary>
    /// Horizontal shear at the top (upper) and bottom (lower) of a line cell. AddGeometry
    /// interpolates between the two by each vertex's depth below the line's top.
    /// </summary>
    [SerializeField ()]
    [HideInInspector ()]
    protected float mItalicUpper;
    [SerializeField ()]
    [HideInInspector ()]
    protected float mItalicLower;
    /// <summary>
    /// Offset of the effect copies, scaled by the font-size ratio. For outlines, mShadowScale is
    /// the distance each copy is spread from the glyph.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    Vector2 mShadowOffset = Vector2.one;
    [SerializeField ()]
    [HideInInspector ()]
    Vector2 mShadowScale = Vector2.one;
    /// <summary>
    /// Typewriter-style reveal flag. In play mode it is cleared whenever the mesh is rebuilt, so it
    /// must be set after the final text and style are in place.
    /// </summary>
    [HideInInspector ()]
    [SerializeField ()]
    protected bool mMessageEffect;
    [SerializeField ()]
    [HideInInspector ()]
    protected ZUIMessageTimeType mMessageTimeType;
    /// <summary>
    /// Seconds per glyph when mMessageTimeType is Slice. The Total mode instead spreads
    /// mMessageTotalTime evenly over mExist glyphs.
    /// </summary>
    [SerializeField ()]
    [HideInInspector ()]
    protected float mMessageSliceTime = 0.25f;
    [SerializeField ()]
    [HideInInspector ()]
    protected float mMessageTotalTime = 60f;
    /// <summary>
    /// Number of glyphs already fully revealed by OnViewLateUpdate.
    /// </summary>
    int mCursor;
    /// <summary>
    /// Mesh buffers kept between frames, because the reveal resubmits the same vertices, UVs and
    /// indices with altered colours.
    /// </summary>
    List<Vector3> mVD = new List<Vector3>();
    List<Color32> mCD = new List<Color32>();
    List<Vector2> mTD = new List<Vector2>();
    List<int> mID = new List<int>();
    /// <summary>
    /// Snapshot of the built colours and the working copy shown during the reveal. Entries not yet
    /// copied stay at their default value of all-zero colour.
    /// </summary>
    Color32[] mOriginColor;
    Color32[] mModifyColor;
    ZUITimer mTimer = new ZUITimer();
    float mTotalTime;
    /// <summary>
    /// Last center, alpha, gamma and lerp passed to OnViewLateUpdate. A change in any of them
    /// forces a mesh rebuild.
    /// </summary>
    Vector2 mMeshCenter = Vector2.one;
    float mMeshAlpha = 1f;
    float mMeshGamma = 1f;
    float mMeshLerp = 1f;
    public enum ZUIDirection {
        Horizontal,
        Vertical
    }
    /// <summary>
    /// Placement of each line within size: Normal starts at zero, Center splits the spare space,
    /// and Reserse pushes the line to the far end.
    /// </summary>
    public enum ZUITextAlignment {
        Normal,
        Center,
        Reserse
    }
    public enum ZUIColorType {
        Single,
        Multi
    }
    public enum ZUIMessageTimeType {
        Slice,
        Total
    }
    /// <summary>
    /// A displayed character: code is its character code and mask an ARGB colour multiplier, where
    /// 0 means the label's own colours are used unmodified.
    /// </summary>
    [Serializable]
    public class ZUIEntity {
        public int code;
        public int mask;
    }
    /// <summary>
    /// One laid-out line: a run of entities from offset for length items, whose length includes the
    /// newline that ended it. width is the run's extent along the reading direction and shift its
    /// position across it.
    /// </summary>
    [Serializable]
    public class ZUILine {
        public int offset;
        public int length;
        public float width;
        public float shift;
        public ZUILine(int tOffset, int tLength, float tWidth, float tShift) {
            offset = tOffset;
            length = tLength;
            width = tWidth;
            shift = tShift;
        }
    }
    #region GET-SET METHOD
	
    /// <summary>
    /// On a real change it adopts the font's size as font size and font width where those are still
    /// zero, then recomputes the layout.
    /// </summary>
    public ZUIFont font {
        get {
            return mFont;
        }
        set {
            if (mFont != value) {
                mFont = value;
                if (mFontSize == 0f) {
                    mFontSize = mFont.size;
                }
                if (mFontWidth == 0f) {
                    mFontWidth = mFont.size;
                }
                UpdateSize ();
            }
        }
    }
    public void SetFont(ZUIFont tFont) {
        font = tFont;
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
    public void SetShader(Shader tShader) {
        shader = tShader;
    }
    /// <summary>
    /// Looks the shader up by path and returns false without touching the current shader when the
    /// path is empty or Shader.Find returns null.
    /// </summary>
    public bool SetShader(string tShaderPath) {
        if (string.IsNullOrEmpty (tShaderPath)) {
            return false;
        }
        Shader aShader = Shader.Find (tShaderPath);
        if (aShader == null) {
            return false;
        }
        shader = aShader;
        return true;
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
    /// <summary>
    /// Values of 1 or less are ignored. A font width larger than the new size is cut down to it:
    /// setting size 12 with width 20 leaves width 12.
    /// </summary>
    public float fontSize {
        get {
            return mFontSize;
        }
        set {
            if (mFontSize != value && value > 1f) {
                mFontSize = value;
                if (value < mFontWidth) {
                    mFontWidth = value;
                }
                UpdateSize ();
            }
        }
    }
    public void SetFontSize(float tFontSize) {
        fontSize = tFontSize;
    }
    public Vector2 fontAspect {
        get {
            return mFontAspect;
        }
        set {
            Vector2 aAspect = value;
            // Rejects any component at or below zero, because every metric is multiplied by these
            // factors.
            if (aAspect.x > 0f && aAspect.y > 0f && mFontAspect != aAspect) {
                mFontAspect = aAspect;
                UpdateSize ();
            }
        }
    }
    public void SetFontAspect(float x, float y) {
        fontAspect = new Vector2 (x, y);
    }
    public float fontWidth {
        get {
            return mFontWidth;
        }
        set {
            if (mFontWidth != value) {
                mFontWidth = value;
                UpdateSize ();
            }
        }
    }
    public void SetFontWidth(float tFontWidth) {
        fontWidth = tFontWidth;
    }
    public bool fixedWidth {
        get {
            return mFixedWidth;
        }
        set {
            if (mFixedWidth != value) {
                mFixedWidth = value;
                UpdateSize ();
            }
        }
    }
    public void SetFixedWidth(bool tFixedWidth) {
        fixedWidth = tFixedWidth;
    }
    /// <summary>
    /// Any change reparses the text into entities before the size is recomputed, because
    /// GetMeshSize measures the entities, not the raw string.
    /// </summary>
    public string text {
        get {
            return mText;
        }
        set {
            if (mText != value) {
                mText = value;
                UpdateEntities ();
                UpdateSize ();
            }
        }
    }
    public void SetText(string tText) {
        text = tText;
    }
    public char substituteCode {
        get {
            return mSubstituteCode;
        }
        set {
            if (mSubstituteCode != value) {
                mSubstituteCode = value;
                UpdateEntities ();
                UpdateSize ();
            }
        }
    }
    public ZUIEntity[] entities {
        get {
            return mEntities;
        }
    }
    public List<ZUILine> lines {
        get {
            return mLines;
        }
    }
    public int limit {
        get {
            return mLimit;
        }
    }
    public int exist {
        get {
            return mExist;
        }
    }
    public int length {
        get {
            return mLength;
        }
    }
    /// <summary>
    /// Toggling it reparses the same text, so tags appear either as colours or as literal
    /// characters.
    /// </summary>
    public bool encoding {
        get {
            return mEncoding;
        }
        set {
            if (mEncoding != value) {
                mEncoding = value;
                UpdateEntities ();
                UpdateSize ();
            }
        }
    }
    public ZUIDirection direction {
        get {
            return mDirection;
        }
        set {
            if (mDirection != value) {
                mDirection = value;
                UpdateSize ();
            }
        }
    }
    public void SetDirection(ZUIDirection tDirection) {
        direction = tDirection;
    }
    public ZUITextAlignment textAlignment {
        get {
            return mTextAlignment;
        }
        set {
            if (mTextAlignment != value) {
                mTextAlignment = value;
                UpdateSize ();
            }
        }
    }
    public void SetTextAlignment(ZUITextAlignment tTextAlignment) {
        textAlignment = tTextAlignment;
    }
    public float lineWidth {
        get {
            return mLineWidth;
        }
        set {
            if (mLineWidth != value) {
                mLineWidth = value;
                UpdateSize ();
            }
        }
    }
    public void SetLineWidth(float tLineWidth) {
        lineWidth = tLineWidth;
    }
    public int lineCount {
        get {
            return mLineCount;
        }
        set {
            if (mLineCount != value) {
                mLineCount = value;
                UpdateSize ();
            }
        }
    }
    public void SetLineCount(int tLineCount) {
        lineCount = tLineCount;
    }
    public float textSpace {
        get {
            return mTextSpace;
        }
        set {
            if (mTextSpace != value) {
                mTextSpace = value;
                UpdateSize ();
            }
        }
    }
    public void SetTextSpace(float tTextSpace) {
        textSpace = tTextSpace;
    }
    public float lineSpace {
        get {
            return mLineSpace;
        }
        set {
            if (mLineSpace != value) {
                mLineSpace = value;
                UpdateSize ();
            }
        }
    }
    public void SetLineSpace(float tLineSpace) {
        lineSpace = tLineSpace;
    }
    public ZUIColorType colorType {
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
    public Color32 color {
        get {
            return mColor;
        }
        set {
            // Compared with Equals, so only a real change in some channel marks the mesh for
            // rebuild.
            if (!mColor.Equals (value)) {
                mColor = value;
                refreshMesh = true;
            }
        }
    }
    public void SetColor(float tR, float tG, float tB, float tA) {
        SetColor (new Color (tR, tG, tB, tA));
    }
    /// <summary>
    /// Reads the packed value as ARGB, with alpha in the top byte and blue in the low byte:
    /// 0x80FF0000 gives r 255, g 0, b 0, a 128.
    /// </summary>
    public void SetColor(uint tARGB) {
        SetColor (new Color32 ((byte) (tARGB >> 16 & 255u), (byte) (tARGB >> 8 & 255u), (byte) (tARGB & 255u), (byte) (tARGB >> 24 & 255u)));
    }
    /// <summary>
    /// In Multi mode the single colour is copied into all nine slots, so the gradient becomes flat
    /// instead of leaving the nine colours untouched.
    /// </summary>
    public void SetColor(Color tColor) {
        if (mColorType == ZUIColorType.Single) {
            color = tColor;
        } else {
            Color32[] aC = new Color32[9];
            int d;
            for (d = 0; d < aC.Length; d++) {
                aC[d] = tColor;
            }
            color3x3 = aC;
        }
    }
    /// <summary>
    /// Accepts only an array of the same length. It stores the caller's array itself when at least
    /// one element differs, so later edits made to that array raise no refreshMesh.
    /// </summary>
    public Color32[] color3x3 {
        get {
            return mColor3x3;
        }
        set {
            if (value.Length == mColor3x3.Length) {
                int i = 0;
                for (; i < mColor3x3.Length; i++) {
                    if (!mColor3x3[i].Equals (value[i])) {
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
    public ZUIEffectType effectType {
        get {
            return mEffectType;
        }
        set {
            if (mEffectType != value) {
                mEffectType = value;
                // Outline styles centre their copies around the glyph, so switching to one resets
                // the shadow offset to zero.
                if (mEffectType == ZUIEffectType.Outline || mEffectType == ZUIEffectType.StrongOutline) {
                    shadowOffset = Vector2.zero;
                }
                refreshMesh = true;
            }
        }
    }
    public void SetEffectType(ZUIEffectType tEffectType) {
        effectType = tEffectType;
    }
    public Color32 effectColor {
        get {
            return mEffectColor;
        }
        set {
            if (!mEffectColor.Equals (value)) {
                mEffectColor = value;
                refreshMesh = true;
            }
        }
    }
    public void SetEffectColor(float tR, float tG, float tB, float tA) {
        effectColor = new Color (tR, tG, tB, tA);
    }
    public void SetEffectColor(uint tARGB) {
        effectColor = new Color32 ((byte) (tARGB >> 16 & 255u), (byte) (tARGB >> 8 & 255u), (byte) (tARGB & 255u), (byte) (tARGB >> 24 & 255u));
    }
    public Vector2 shadowOffset {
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
    public void SetShadowOffset(float x, float y) {
        SetShadowOffset (new Vector2 (x, y));
    }
    public void SetShadowOffset(Vector2 tShadowOffset) {
        shadowOffset = tShadowOffset;
    }
    public Vector2 shadowScale {
        get {
            return mShadowScale;
        }
        set {
            if (mShadowScale != value) {
                mShadowScale = value;
                refreshMesh = true;
            }
        }
    }
    public void SetShadowScale(float x, float y) {
        SetShadowScale (new Vector2 (x, y));
    }
    public void SetShadowScale(Vector2 tShadowScale) {
        shadowScale = tShadowScale;
    }
    public float italicUpper {
        get {
            return mItalicUpper;
        }
        set {
            if (mItalicUpper != value) {
                mItalicUpper = value;
                refreshMesh = true;
            }
        }
    }
    public float italicLower {
        get {
            return mItalicLower;
        }
        set {
            if (mItalicLower != value) {
                mItalicLower = value;
                refreshMesh = true;
            }
        }
    }
    public bool messageEffect {
        get {
            return mMessageEffect;
        }
        set {
            if (mMessageEffect != value) {
                mMessageEffect = value;
                // Dropping mModifyColor makes the next OnViewLateUpdate take a fresh colour
                // snapshot and restart the reveal from the first glyph.
                if (mMessageEffect) {
                    mModifyColor = null;
                    mTimer.Start ();
                }
            }
        }
    }
    public ZUIMessageTimeType messageTimeType {
        get {
            return mMessageTimeType;
        }
        set {
            // These timing fields only change while no reveal is running in play mode. Setting
            // them mid-reveal does nothing.
            if (!mMessageEffect || !Application.isPlaying) {
                mMessageTimeType = value;
            }
        }
    }
    public float messageSliceTime {
        get {
            return mMessageSliceTime;
        }
        set {
            if (!mMessageEffect || !Application.isPlaying) {
                if (value > 0f) {
                    mMessageSliceTime = value;
                }
            }
        }
    }
    public float messageTotalTime {
        get {
            return mMessageTotalTime;
        }
        set {
            if (!mMessageEffect || !Application.isPlaying) {
                if (value > 0f) {
                    mMessageTotalTime = value;
                }
            }
        }
    }
	
    #endregion
    #region METHOD
    /// <summary>
    /// Rebuilds mEntities from mText and leaves it null when there is no font or no text. The mask
    /// of 0 in plain mode makes AddGeometry use the label's colours unchanged.
    /// </summary>
    void UpdateEntities() {
        mEntities = null;
        if (mFont == null) {
            return;
        }
        if (string.IsNullOrEmpty (mText)) {
            return;
        }
        int aLength = mText.Length;
        int i;
        if (!mEncoding) {
            mEntities = new ZUIEntity[aLength];
            for (i = 0; i < aLength; i++) {
                mEntities[i] = new ZUIEntity ();
                mEntities[i].code = mText[i];
                mEntities[i].mask = 0;
            }
        } else {
            // Buffers sized to the raw text suffice, because tag parsing only ever drops
            // characters. EncodeText returns how many it actually wrote.
            int[] aT = new int[aLength];
            int[] aP = new int[aLength];
            aLength = EncodeText (aT, aP);
            mEntities = new ZUIEntity[aLength];
            for (i = 0; i < aLength; i++) {
                mEntities[i] = new ZUIEntity ();
                mEntities[i].code = aT[i];
                mEntities[i].mask = aP[i];
            }
        }
    }
    /// <summary>
    /// Parses inline colour tags in mText into aCode and aMask, and returns the count written. '['
    /// opens a tag, hex digits build a value, and ']' closes it, making that value the mask of
    /// every later character. '[-]' resets the mask to 0, and any other tag shape is copied out as
    /// literal text. Example: "[ff0000]AB[-]C" gives A and B the mask 0xFFFF0000, C the mask 0, and
    /// returns 3.
    /// </summary>
    int EncodeText(int[] aCode, int[] aMask) {
        // i counts written entities. In an open tag, r is the position of '[', k the characters
        // accepted so far, s the hex value and m whether a '-' was seen, while y marks that a tag
        // is open.
        int j, i = 0, k, l, o, r, s = 0;
        // Starting mask with every bit set, so untagged text carries 0xFFFFFFFF. AddGeometry
        // multiplies that in as full white and full alpha, leaving the base colour unchanged.
        int u = -1;
        bool y = false;
        r = 0;
        k = 0;
        s = 0;
        bool m = false;
        int length = mText.Length;
        for (o = 0; o < length; o++) {
            l = mText[o];
            if (!y) {
                // Code 91 is '['. Outside a tag it opens one; every other character is written
                // through with the current mask.
                if (l == 91) {
                    y = true;
                    r = o;
                    k = 0;
                    s = 0;
                    m = false;
                } else {
                    aCode[i] = l;
                    aMask[i] = u;
                    i++;
                }
            } else {
                bool v = false;
                if (l >= 48 && l <= 57) {
                    // Only while k is below 8 does a digit change s, which caps the value at 32
                    // bits. Later digits are still accepted and counted in k.
                    if (k < 8) {
                        s = s * 16 + l - 48;
                    }
                } else if (l >= 97 && l <= 102) {
                    if (k < 8) {
                        s = s * 16 + l - 97 + 10;
                    }
                } else if (l >= 65 && l <= 70) {
                    if (k < 8) {
                        s = s * 16 + l - 65 + 10;
                    }
                } else if (l == 45) {
                    // Code 45 is '-'. It is accepted anywhere in a tag but only forms a reset when
                    // it is the tag's sole character.
                    m = true;
                } else if (l == 93) {
                    if (k > 0) {
                        if (!m) {
                            // A value with no alpha byte gets full alpha: "[ff0000]" yields
                            // 0xFFFF0000. Eight digits such as "[80ff0000]" keep their own alpha
                            // byte of 0x80.
                            if ((s & 0xff << 24) == 0) {
                                s |= -16777216;
                            }
                            u = s;
                            y = false;
                        } else {
                            // "[-]" sets the mask to 0, which AddGeometry treats as "use the
                            // label's own colours". Input like "[-1]" is invalid and is written
                            // out as text.
                            if (k == 1) {
                                u = 0;
                                y = false;
                            } else {
                                v = true;
                            }
                        }
                    } else {
                        // "[]" has no accepted characters and is treated as literal text.
                        v = true;
                    }
                } else {
                    v = true;
                }
                if (y) {
                    if (v) {
                        // An invalid tag is written out as k + 2 plain characters, all with the
                        // mask in force before the tag: the '[', the k accepted characters and the
                        // current one. "[x" writes '[' and 'x', and "[[" writes both brackets.
                        for (j = 0; j < k + 2; j++) {
                            aCode[i] = mText[r + j];
                            aMask[i] = u;
                            i++;
                        }
                        y = false;
                    } else {
                        k++;
                    }
                }
            }
        }
        // A tag still open at the end of the text is written out as its '[' and the k characters
        // accepted after it.
        if (y) {
            for (j = 0; j < k + 1; j++) {
                aCode[i] = mText[r + j];
                aMask[i] = u;
                i++;
            }
        }
        return i;
    }
    /// <summary>
    /// Clears mLines, makes sure a font is present, then recomputes size and raises refreshMesh.
    /// Without a font, size becomes zero and mLines stays empty, so the query methods return early.
    /// </summary>
    void UpdateSize() {
        mLines.Clear ();
        if (mFont == null) {
            // Assigning through the font property runs UpdateSize itself once a font is found, so
            // the layout is computed there and then again by this outer call.
            font = GetDefaultFont ();
            if (mFont == null) {
                font = (ZUIFont) Resources.Load ("Fonts/ZUIDefaultFontAll", typeof(ZUIFont));
            }
        }
        if (mFont == null) {
            size = Vector2.zero;
            refreshMesh = true;
            return;
        }
        size = GetMeshSize ();
        refreshMesh = true;
    }
    /// <summary>
    /// Lays out mEntities into mLines and returns the size they need. SetData, GetRegionOfIndex and
    /// both GetIndexOfNearPoint overloads replay this same cell arithmetic, so a change to widths
    /// or wrapping here must be made in all of them.
    /// </summary>
    Vector2 GetMeshSize() {
        int aEntitiesCount = 0;
        if (mEntities != null) {
            aEntitiesCount = mEntities.Length;
        }
        int i, aChar;
        // For dynamic fonts, every non-newline character is passed to RebuildDynamicTexture before
        // measuring, so that the GetCode calls below find glyph data for them. The font's own size
        // is used, falling back to mFontSize when it is zero or less.
        if (aEntitiesCount > 0 && mFont.dynamic) {
            List<char> aList = new List<char>();
            for (i = 0; i < aEntitiesCount; i++) {
                aChar = mEntities[i].code;
                if (aChar == 10 || aChar == 13) {
                    continue;
                }
                aList.Add ((char) aChar);
            }
            if (aList.Count > 0) {
                string aString = new string (aList.ToArray ());
                if (mFont.font != null) {
                    float aFontSize = mFont.size;
                    if (aFontSize <= 0f) {
                        aFontSize = mFontSize;
                    }
                    mFont.RebuildDynamicTexture (aString, (int) aFontSize);
                }
            }
        }
        Vector2 aMeshSize = Vector2.zero;
        float aX, aY, aWidth, aHeight;
        bool aF;
        int aLines, aOffset;
        // Scale from font units to the label size, for example 0.5 for mFontSize 16 over a font of
        // size 32; it stays 1 when the font reports no size.
        float aFE = 1f;
        if (mFont.size > 0f) {
            aFE = mFontSize / mFont.size;
        }
        float aW;
        // aW is the minimum cell along the line: half of mFontWidth for proportional horizontal
        // text, or the full width when fixed or vertical.
        if (mDirection == ZUIDirection.Horizontal) {
            if (!mFixedWidth) {
                aW = mFontWidth * 0.5f;
            } else {
                aW = mFontWidth;
            }
        } else {
            aW = mFontWidth;
        }
        float aS = mFontSize;
        float aPX = mFontAspect.x * aFE;
        float aPY = mFontAspect.y * aFE;
        ZUIFont.ZUICode aC;
        // Horizontal layout: aX runs along the current line, and aY is the top of the line, which
        // advances by mFontSize plus mLineSpace per break.
        if (mDirection == ZUIDirection.Horizontal) {
            aY = 0f;
            aMeshSize.y = aS;
            aLines = 0;
            aOffset = 0;
            aX = 0f;
            for (i = 0; i < aEntitiesCount; i++) {
                aChar = mEntities[i].code;
                // A newline closes the current line. The newline belongs to that line, and its
                // width is aX at this point.
                if (aChar == 10 || aChar == 13) {
                    mLines.Add (new ZUILine (aOffset, i + 1 - aOffset, aX, aY));
                    if (aX > aMeshSize.x) {
                        aMeshSize.x = aX;
                    }
                    aY += aS;
                    aY += mLineSpace;
                    aLines++;
                    aOffset = i + 1;
                    aX = 0f;
                    // Once the line-count limit is reached, the loop stops before the next line's
                    // height is added to the size.
                    if (mLineCount > 0 && aLines >= mLineCount) {
                        break;
                    }
                    aMeshSize.y += mLineSpace;
                    aMeshSize.y += aS;
                    continue;
                }
                // A drawable glyph takes the larger of its advance (aC.FW scaled) and the minimum
                // cell, so narrow glyphs still fill a full cell.
                aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                    float aFW = aC.FW * aPX;
                    if (aFW > aW) {
                        aWidth = aFW;
                    } else {
                        aWidth = aW;
                    }
                } else {
                    aWidth = aW;
                    // When the font gives nothing drawable, the character gets a blank cell, which
                    // is halved for codes 32 to 127 and the two other listed ranges.
                    if (aChar >= 32 && aChar <= 127 || aChar >= 65377 && aChar <= 65500 || aChar >= 65512 && aChar <= 65518) {
                        aWidth *= 0.5f;
                    }
                }
                aF = false;
                // Example with mLineWidth 25, cells of 10 and mTextSpace 2: the first character
                // ends at 10 (12 with spacing), the second at 22 (24), and the third would end at
                // 34. The line then closes with length 2 and width 24, and the third character
                // starts the next line. A first character wider than the limit is still placed, so
                // layout always moves forward.
                if (mLineWidth == 0f || aX == 0f || (mLineWidth > 0f && (aX + aWidth) <= mLineWidth)) {
                    aX += aWidth;
                } else {
                    // Stepping back makes the loop's i++ revisit the same character as the first
                    // of the new line.
                    i--;
                    aF = true;
                }
                // Spacing is only added between two visible characters. If the spacing itself
                // would cross the limit, the line breaks after this character instead.
                if (!aF && i + 1 < aEntitiesCount) {
                    aChar = mEntities[i + 1].code;
                    if (aChar != 10 && aChar != 13) {
                        if (mLineWidth == 0f || mLineWidth > 0f && aX + mTextSpace <= mLineWidth) {
                            aX += mTextSpace;
                        } else {
                            aF = true;
                        }
                    }
                }
                // A wrap break records the line up to index i with the same bookkeeping as a
                // newline break, but the ZUILine has no newline in it.
                if (aF) {
                    mLines.Add (new ZUILine (aOffset, i + 1 - aOffset, aX, aY));
                    if (aX > aMeshSize.x) {
                        aMeshSize.x = aX;
                    }
                    aY += aS;
                    aY += mLineSpace;
                    aLines++;
                    aOffset = i + 1;
                    aX = 0f;
                    if (mLineCount > 0 && aLines >= mLineCount) {
                        break;
                    }
                    aMeshSize.y += mLineSpace;
                    aMeshSize.y += aS;
                }
            }
            // When the loop runs to the end, i equals the entity count; after a limit break it is
            // the index where layout stopped.
            mLimit = i;
            // The unfinished last line is added only when the line limit was not already reached.
            // Its length has no newline, and when the text ends with a newline it is an empty
            // line.
            if (mLineCount == 0 || (mLineCount > 0 && aLines < mLineCount)) {
                mLines.Add (new ZUILine (aOffset, i - aOffset, aX, aY));
                if (aX > aMeshSize.x) {
                    aMeshSize.x = aX;
                }
            }
            // With wrapping on, the label always spans the full wrap width, whatever its longest
            // line measures.
            if (mLineWidth > 0f) {
                aMeshSize.x = mLineWidth;
            }
        } else {
            // Vertical layout mirrors the loop above with the axes swapped. aY runs down a column,
            // aX advances by aW plus mLineSpace per column, and each ZUILine stores the column
            // length as width and its x as shift.
            aX = 0f;
            aMeshSize.x = aW;
            aLines = 0;
            aOffset = 0;
            aY = 0f;
            for (i = 0; i < aEntitiesCount; i++) {
                aChar = mEntities[i].code;
                if (aChar == 10 || aChar == 13) {
                    mLines.Add (new ZUILine (aOffset, i + 1 - aOffset, aY, aX));
                    if (aY > aMeshSize.y) {
                        aMeshSize.y = aY;
                    }
                    aX += aW;
                    aX += mLineSpace;
                    aLines++;
                    aOffset = i + 1;
                    aY = 0f;
                    if (mLineCount > 0 && aLines >= mLineCount) {
                        break;
                    }
                    aMeshSize.x += mLineSpace;
                    aMeshSize.x += aW;
                    continue;
                }
                aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                    // Glyph height is the negated aC.VP.height scaled by the y factor, and it is
                    // at least mFontSize.
                    float aN = (0f - aC.VP.height) * aPY;
                    // For the listed code points, aC.VP.width scaled by the y factor is used as
                    // the height instead, matching the swapped rectangle that AddGeometry draws
                    // for them.
                    if (aChar == 45 || aChar == 65293 || aChar == 61 || aChar == 65309 || aChar == 12540 || aChar == 65374) {
                        aN = aC.VP.width * aPY;
                    }
                    if (aN > aS) {
                        aHeight = aN;
                    } else {
                        aHeight = aS;
                    }
                } else {
                    aHeight = aS;
                }
                aF = false;
                if (mLineWidth == 0f || aY == 0f || (mLineWidth > 0f && (aY + aHeight) <= mLineWidth)) {
                    aY += aHeight;
                } else {
                    i--;
                    aF = true;
                }
                if (!aF && i + 1 < aEntitiesCount) {
                    aChar = mEntities[i + 1].code;
                    if (aChar != 10 && aChar != 13) {
                        if (mLineWidth == 0f || mLineWidth > 0f && aY + mTextSpace <= mLineWidth) {
                            aY += mTextSpace;
                        } else {
                            aF = true;
                        }
                    }
                }
                if (aF) {
                    mLines.Add (new ZUILine (aOffset, i + 1 - aOffset, aY, aX));
                    if (aY > aMeshSize.y) {
                        aMeshSize.y = aY;
                    }
                    aX += aW;
                    aX += mLineSpace;
                    aLines++;
                    aOffset = i + 1;
                    aY = 0f;
                    if (mLineCount > 0 && aLines >= mLineCount) {
                        break;
                    }
                    aMeshSize.x += mLineSpace;
                    aMeshSize.x += aW;
                }
            }
            mLimit = i;
            if (mLineCount == 0 || (mLineCount > 0 && aLines < mLineCount)) {
                mLines.Add (new ZUILine (aOffset, i - aOffset, aY, aX));
                if (aY > aMeshSize.y) {
                    aMeshSize.y = aY;
                }
            }
            if (mLineWidth > 0f) {
                aMeshSize.y = mLineWidth;
            }
        }
        return aMeshSize;
    }
    /// <summary>
    /// Rebuilds the mesh from the current layout. ClearMesh runs before the guards, so it is called
    /// even when nothing new is built, for example when there is no material, font or entity, alpha
    /// is zero, or the label is hidden.
    /// </summary>
    void CreateMesh(Vector2 tCenter, float tAlpha, float tGamma, float tLerp) {
        ClearMesh ();
        if (!IsMaterial () || mFont == null || mEntities == null) {
            return;
        }
        if (tAlpha == 0f) {
            return;
        }
        if (!mVisible || mHideMesh) {
            return;
        }
        // tCenter arrives as a fraction of the label size and becomes an offset: (0.5, 0.5) on a
        // size of (200, 40) gives (100, 20).
        tCenter.x = tCenter.x * mSize.x;
        tCenter.y = tCenter.y * mSize.y;
        mVD.Clear ();
        mCD.Clear ();
        mTD.Clear ();
        mID.Clear ();
        // The buffers are filled through SetData and kept in fields, because the message reveal
        // reads mCD and resubmits mVD, mTD and mID later.
        SetData (tCenter, tAlpha, tGamma, mVD, mCD, mTD, mID);
        UpdateMesh (mVD.ToArray (), mCD.ToArray (), mTD.ToArray (), mID.ToArray (), 
            ZUIOperation.Multiplication, 0f);
    }
    /// <summary>
    /// Walks mEntities with the same wrap rules as GetMeshSize and emits one AddGeometry call per
    /// drawable glyph, plus its effect copies. It takes line alignment widths from mLines, so
    /// GetMeshSize must have run for the current entities and settings first.
    /// </summary>
    void SetData(Vector2 tCenter, float tAlpha, float tGamma, List<Vector3> tVD, List<Color32> tCD, List<Vector2> tTD, List<int> tID) {
        int aEntitiesCount = mEntities.Length;
        Vector2 aSize = mSize;
        float aAlpha;
        // Reference alpha for unmasked glyphs. In Multi mode it is the alpha of the last of the
        // nine colours below 255, or 1 when all are opaque.
        if (mColorType == ZUIColorType.Single) {
            aAlpha = mColor.a / 255f;
        } else {
            aAlpha = 1f;
            for (int j = 0; j < mColor3x3.Length; j++) {
                if (mColor3x3[j].a < 255) {
                    aAlpha = mColor3x3[j].a / 255f;
                }
            }
        }
        float aFE = 1f;
        if (mFont.size > 0f) {
            aFE = mFontSize / mFont.size;
        }
        float aW;
        if (mDirection == ZUIDirection.Horizontal) {
            if (!mFixedWidth) {
                aW = mFontWidth * 0.5f;
            } else {
                aW = mFontWidth;
            }
        } else {
            aW = mFontWidth;
        }
        float aS = mFontSize;
        float aPX = mFontAspect.x * aFE;
        float aPY = mFontAspect.y * aFE;
        int i, aChar, aLines;
        float aX, aY, aFW, aFH, aOffset;
        bool aF;
        ZUIFont.ZUICode aC;
        float aShadowX = 1f;
        float aShadowY = 1f;
        float aShadowWidthScale = 1f;
        float aShadowHeightScale = 1f;
        // Both shadows and outlines read the same offset, scaled by the font-size ratio, and the
        // same spread from mShadowScale.
        if (mEffectType == ZUIEffectType.Shadow) {
            aShadowX = mShadowOffset.x * aFE;
            aShadowY = mShadowOffset.y * aFE;
            aShadowWidthScale = mShadowScale.x;
            aShadowHeightScale = mShadowScale.y;
        } else if (mEffectType == ZUIEffectType.Outline || mEffectType == ZUIEffectType.StrongOutline) {
            aShadowX = mShadowOffset.x * aFE;
            aShadowY = mShadowOffset.y * aFE;
            aShadowWidthScale = mShadowScale.x;
            aShadowHeightScale = mShadowScale.y;
        }
        // These counters are rebuilt on every pass, so they always describe the mesh just built.
        mExist = 0;
        mLength = 0;
        if (mDirection == ZUIDirection.Horizontal) {
            aLines = 0;
            aOffset = 0;
            // The first line starts at its aligned position: with size.x 100 and a line width of
            // 60, Center starts at 20 and Reserse at 40.
            if (mTextAlignment == ZUITextAlignment.Normal) {
                aX = 0;
            } else if (mTextAlignment == ZUITextAlignment.Center) {
                aX = (aSize.x - mLines[aLines].width) * 0.5f;
            } else {
                aX = aSize.x - mLines[aLines].width;
            }
            aY = 0;
            // Coordinates are shifted by the center offset, so the mesh is placed around the pivot
            // rather than from the top-left corner.
            aX -= tCenter.x;
            aY -= tCenter.y;
            for (i = 0; i < aEntitiesCount; i++) {
                aChar = mEntities[i].code;
                // A newline moves down one line and re-aligns using the next mLines entry. The
                // index lines up because GetMeshSize broke at exactly the same entities.
                if (aChar == 10 || aChar == 13) {
                    aY += aS;
                    aY += mLineSpace;
                    aLines++;
                    aOffset = 0;
                    if (mLineCount > 0 && aLines >= mLineCount) {
                        break;
                    }
                    if (mTextAlignment == ZUITextAlignment.Normal) {
                        aX = 0f;
                    } else if (mTextAlignment == ZUITextAlignment.Center) {
                        aX = (aSize.x - mLines[aLines].width) * 0.5f;
                    } else {
                        aX = aSize.x - mLines[aLines].width;
                    }
                    aX -= tCenter.x;
                    continue;
                }
                aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                bool b0 = false;
                // b0 marks a glyph with drawable data. Others only advance the pen and count
                // toward mLength.
                if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                    float aFW2 = aC.FW * aPX;
                    if (aFW2 > aW) {
                        aFW = aFW2;
                    } else {
                        aFW = aW;
                    }
                    b0 = true;
                } else {
                    aFW = aW;
                    if (aChar >= 32 && aChar <= 127 || aChar >= 65377 && aChar <= 65500 || aChar >= 65512 && aChar <= 65518) {
                        aFW *= 0.5f;
                    }
                }
                aF = false;
                // Wrapping is tested against aOffset, the distance along the current line, because
                // aX also holds the alignment and center shift.
                if (mLineWidth == 0f || aOffset == 0f || (mLineWidth > 0f && (aOffset + aFW) <= mLineWidth)) {
                    if (b0) {
                        float aAlp;
                        // The entity's own mask, when non-zero, decides the glyph's alpha through
                        // its top byte. -1 gives 1, and 0x80FF0000 gives about 0.5.
                        int color = mEntities[i].mask;
                        if (color == 0) {
                            aAlp = aAlpha;
                        } else {
                            aAlp = (color >> 24 & 255) / 255f;
                        }
                        // Effect copies are emitted before the main glyph, so the glyph's own
                        // triangles come after them in the index buffer.
                        if (mEffectType != ZUIEffectType.None) {
                            if (mEffectType == ZUIEffectType.Shadow) {
                                AddGeometry (aChar, color, aX + aShadowX, aY + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                            } else if (mEffectType == ZUIEffectType.Outline) {
                                // Outline copies are added only when both the glyph alpha and the
                                // screen alpha are at least 1. Translucent text gets no outline
                                // copies.
                                if (aAlp >= 1f && tAlpha >= 1f) {
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                }
                            } else if (mEffectType == ZUIEffectType.StrongOutline) {
                                // StrongOutline places nine copies on a 3x3 grid spaced by the
                                // shadow scale, including one under the glyph itself, where
                                // Outline uses only the four diagonals.
                                if (aAlp >= 1f && tAlpha >= 1f) {
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowX, aY + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                }
                            }
                        }
                        // The main glyph always uses the label colours (shadow false), with the
                        // entity mask applied inside AddGeometry.
                        AddGeometry (aChar, color, aX, aY, 1f, 1f, false, mColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                        mExist++;
                    }
                    mLength++;
                    aX += aFW;
                    aOffset += aFW;
                } else {
                    // As in GetMeshSize, the character that did not fit is revisited at the start
                    // of the next line.
                    i--;
                    aF = true;
                }
                if (!aF && i + 1 < aEntitiesCount) {
                    aChar = mEntities[i + 1].code;
                    if (aChar != 10 && aChar != 13) {
                        if (mLineWidth == 0f || aOffset == 0f || mLineWidth > 0f && aOffset + mTextSpace <= mLineWidth) {
                            aX += mTextSpace;
                            aOffset += mTextSpace;
                        } else {
                            aF = true;
                        }
                    }
                }
                // A wrap break moves to the next line exactly as a newline does, so the line index
                // stays in step with the mLines entries that GetMeshSize created.
                if (aF) {
                    aY += aS;
                    aY += mLineSpace;
                    aLines++;
                    aOffset = 0;
                    if (mLineCount > 0 && aLines >= mLineCount) {
                        break;
                    }
                    if (mTextAlignment == ZUITextAlignment.Normal) {
                        aX = 0;
                    } else if (mTextAlignment == ZUITextAlignment.Center) {
                        aX = (aSize.x - mLines[aLines].width) * 0.5f;
                    } else {
                        aX = aSize.x - mLines[aLines].width;
                    }
                    aX -= tCenter.x;
                }
            }
        } else {
            // Vertical text fills columns from the right edge. Each break moves aX left by the
            // column width plus mLineSpace, and mLines[].width aligns each column along y.
            aY = 0f;
            aLines = 0;
            aOffset = 0;
            aX = aSize.x - aW;
            if (mTextAlignment == ZUITextAlignment.Normal) {
                aY = 0;
            } else if (mTextAlignment == ZUITextAlignment.Center) {
                aY = (aSize.y - mLines[aLines].width) * 0.5f;
            } else {
                aY = aSize.y - mLines[aLines].width;
            }
            aX -= tCenter.x;
            aY -= tCenter.y;
            for (i = 0; i < aEntitiesCount; i++) {
                aChar = mEntities[i].code;
                if (aChar == 10 || aChar == 13) {
                    aX -= aW;
                    aX -= mLineSpace;
                    aLines++;
                    aOffset = 0;
                    if (mLineCount > 0 && aLines >= mLineCount) {
                        break;
                    }
                    if (mTextAlignment == ZUITextAlignment.Normal) {
                        aY = 0f;
                    } else if (mTextAlignment == ZUITextAlignment.Center) {
                        aY = (aSize.y - mLines[aLines].width) * 0.5f;
                    } else {
                        aY = aSize.y - mLines[aLines].width;
                    }
                    aY -= tCenter.y;
                    continue;
                }
                aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                bool b1 = false;
                if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                    float aFH2 = (0f - aC.VP.height) * aPY;
                    if (aChar == 45 || aChar == 65293 || aChar == 61 || aChar == 65309 || aChar == 12540 || aChar == 65374) {
                        aFH2 = aC.VP.width * aPY;
                    }
                    if (aFH2 > aS) {
                        aFH = aFH2;
                    } else {
                        aFH = aS;
                    }
                    b1 = true;
                } else {
                    aFH = aS;
                }
                aF = false;
                if (mLineWidth == 0f || aOffset == 0f || (mLineWidth > 0f && (aOffset + aFH) <= mLineWidth)) {
                    if (b1) {
                        float aAlp;
                        int color = mEntities[i].mask;
                        if (color == 0) {
                            aAlp = aAlpha;
                        } else {
                            aAlp = (color >> 24 & 255) / 255f;
                        }
                        if (mEffectType != ZUIEffectType.None) {
                            if (mEffectType == ZUIEffectType.Shadow) {
                                AddGeometry (aChar, color, aX + aShadowX, aY + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                            } else if (mEffectType == ZUIEffectType.Outline) {
                                if (aAlp >= 1f && tAlpha >= 1f) {
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                }
                            } else if (mEffectType == ZUIEffectType.StrongOutline) {
                                if (aAlp >= 1f && tAlpha >= 1f) {
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY - aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowX, aY + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX - aShadowWidthScale + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                    AddGeometry (aChar, color, aX + aShadowWidthScale + aShadowX, aY + aShadowHeightScale + aShadowY, mShadowScale.x, mShadowScale.y, true, mEffectColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                                }
                            }
                        }
                        AddGeometry (aChar, color, aX, aY, 1f, 1f, false, mColor, tAlpha, tGamma, tVD, tCD, tTD, tID);
                        mExist++;
                    }
                    mLength++;
                    aY += aFH;
                    aOffset += aFH;
                } else {
                    i--;
                    aF = true;
                }
                if (!aF && i + 1 < aEntitiesCount) {
                    aChar = mEntities[i + 1].code;
                    if (aChar != 10 && aChar != 13) {
                        if (mLineWidth == 0f || aOffset == 0f || mLineWidth > 0f && aOffset + mTextSpace <= mLineWidth) {
                            aY += mTextSpace;
                            aOffset += mTextSpace;
                        } else {
                            aF = true;
                        }
                    }
                }
                if (aF) {
                    aX -= aW;
                    aX -= mLineSpace;
                    aLines++;
                    aOffset = 0;
                    if (mLineCount > 0 && aLines >= mLineCount) {
                        break;
                    }
                    if (mTextAlignment == ZUITextAlignment.Normal) {
                        aY = 0f;
                    } else if (mTextAlignment == ZUITextAlignment.Center) {
                        aY = (aSize.y - mLines[aLines].width) * 0.5f;
                    } else {
                        aY = aSize.y - mLines[aLines].width;
                    }
                    aY -= tCenter.y;
                }
            }
        }
    }
    /// <summary>
    /// Appends one glyph quad to the four buffers: 4 vertices and 2 triangles, or a 3x3 grid of 9
    /// vertices and 8 triangles for Multi colour. It returns false and adds nothing when the font
    /// has no code or a non-positive size for it. Every glyph emitted under one colour mode adds
    /// the same vertex count, which the reveal relies on when it splits mCD evenly among glyphs.
    /// </summary>
    bool AddGeometry(int tIndex, int color, float ox, float oy, float bsx, float bsy, bool shadow, Color32 shadowColor, float tAlpha, float tGamma, List<Vector3> tVD, List<Color32> tCD, List<Vector2> tTD, List<int> tID) {
        ZUIFont.ZUICode aC = mFont.GetCode (tIndex, mFontSize, mSubstituteCode);
        if (aC == null) {
            return false;
        }
        float x = aC.VP.x;
        // The y and height values are taken negated from aC.VP, so a positive height here requires
        // a negative aC.VP.height; otherwise the glyph is rejected below.
        float y = 0f - aC.VP.y;
        float width = aC.VP.width;
        float height = 0f - aC.VP.height;
        float aW = aC.FW;
        // Both font kinds add mFont.offset. Dynamic fonts also get a shift derived from aC.FS.
        if (!mFont.dynamic) {
            y += mFont.offset;
        } else {
            y = y + mFont.offset + (aC.FS - 26f) * 0.8f;
        }
        if (width <= 0f || height <= 0f) {
            return false;
        }
        float aW2;
        if (mDirection == ZUIDirection.Horizontal) {
            if (!mFixedWidth) {
                aW2 = mFontWidth * 0.5f;
            } else {
                aW2 = mFontWidth;
            }
        } else {
            aW2 = mFontWidth;
        }
        float aS = mFontSize;
        float s;
        if (mFont.size > 0f) {
            s = mFontSize / mFont.size;
        } else {
            s = 1f;
        }
        // The same font-size ratio and aspect used by layout scale the rectangle and the advance,
        // so the quads match the cells measured in GetMeshSize.
        float aPX = mFontAspect.x * s;
        float aPY = mFontAspect.y * s;
        x *= aPX;
        y *= aPY;
        width *= aPX;
        height *= aPY;
        aW *= aPX;
        // First vertex index of this glyph. The indices added at the end are relative to it, so
        // vertices must be appended before indices.
        int i = tVD.Count;
        bool b0 = false;
        float aTX, aTY;
        if (mDirection == ZUIDirection.Horizontal) {
            // A glyph narrower than the minimum cell is centred in it: a cell of 10 and an advance
            // of 6 shift it right by 2.
            if (aW < aW2) {
                x += (aW2 - aW) * 0.5f;
            }
        } else {
            if (mDirection == ZUIDirection.Vertical) {
                // The two listed code points are placed at half the column width and at the top of
                // their cell in vertical text.
                if (tIndex == 12289 || tIndex == 12290) {
                    x = aW2 * 0.5f;
                    y = 0f;
                } else {
                    // The listed code points are drawn turned in vertical text: width and height
                    // swap, and b0 selects a rotated vertex order further down.
                    if (tIndex == 45 || tIndex == 65293 || tIndex == 61 || tIndex == 65309 || tIndex == 12540 || tIndex == 65374) {
                        x = 0f;
                        aW = height;
                        float t = width;
                        width = height;
                        height = t;
                        b0 = true;
                    }
                    // Other vertical glyphs are centred across the column and down a cell of
                    // height mFontSize.
                    x += (aW2 - aW) * 0.5f;
                    y = (aS - height) * 0.5f;
                }
            }
        }
        // Layout y grows downward, so the quad's y values are negated to give mesh coordinates.
        aTX = ox + x;
        aTY = 0f - (oy + y);
        float aBX, aBY;
        aBX = ox + x + width;
        aBY = 0f - (oy + y + height);
        // Shadows always use a plain four-vertex quad, even in Multi mode.
        if (mColorType == ZUIColorType.Single || shadow) {
            if (!b0) {
                float aBL = 0f;
                float aBR = 0f;
                // Shear is interpolated by depth below the line top: with italicUpper 4,
                // italicLower 0 and font size 20, a vertex at the top moves 4 and one 20 below
                // moves 0.
                if (mItalicUpper != 0f || mItalicLower != 0f) {
                    aBL = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aTY - oy) / aS;
                    aBR = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aBY - oy) / aS;
                }
                tVD.Add (new Vector3 (aTX + aBL, aTY, 0f));
                tVD.Add (new Vector3 (aBX + aBL, aTY, 0f));
                tVD.Add (new Vector3 (aTX + aBR, aBY, 0f));
                tVD.Add (new Vector3 (aBX + aBR, aBY, 0f));
            } else {
                float aBL = 0f;
                float aBR = 0f;
                if (mItalicUpper != 0f || mItalicLower != 0f) {
                    aBL = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aBY - oy) / aS;
                    aBR = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aTY - oy) / aS;
                }
                tVD.Add (new Vector3 (aBX + aBR, aTY, 0f));
                tVD.Add (new Vector3 (aBX + aBL, aBY, 0f));
                tVD.Add (new Vector3 (aTX + aBR, aTY, 0f));
                tVD.Add (new Vector3 (aTX + aBL, aBY, 0f));
            }
        } else {
            // Multi mode adds midpoints to make a 3x3 grid, row by row from top to bottom, with
            // each vertex matching one mColor3x3 slot.
            float aMX = (aTX + aBX) * 0.5f;
            float aMY = (aTY + aBY) * 0.5f;
            float aMO = 0f;
            if (!b0) {
                float aBL = 0f;
                float aBR = 0f;
                if (mItalicUpper != 0f || mItalicLower != 0f) {
                    aBL = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aTY - oy) / aS;
                    aMO = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aMY - oy) / aS;
                    aBR = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aBY - oy) / aS;
                }
                tVD.Add (new Vector3 (aTX + aBL, aTY, 0f));
                tVD.Add (new Vector3 (aMX + aBL, aTY, 0f));
                tVD.Add (new Vector3 (aBX + aBL, aTY, 0f));
                tVD.Add (new Vector3 (aTX + aMO, aMY, 0f));
                tVD.Add (new Vector3 (aMX + aMO, aMY, 0f));
                tVD.Add (new Vector3 (aBX + aMO, aMY, 0f));
                tVD.Add (new Vector3 (aTX + aBR, aBY, 0f));
                tVD.Add (new Vector3 (aMX + aBR, aBY, 0f));
                tVD.Add (new Vector3 (aBX + aBR, aBY, 0f));
            } else {
                float aBL = 0f;
                float aBR = 0f;
                if (mItalicUpper != 0f || mItalicLower != 0f) {
                    aBL = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aBY - oy) / aS;
                    aMO = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aTY - oy) / aS;
                    aBR = mItalicUpper + (mItalicLower - mItalicUpper) * (0f - aMY - oy) / aS;
                }
                tVD.Add (new Vector3 (aBX + aMO, aTY, 0f));
                tVD.Add (new Vector3 (aBX + aBR, aMY, 0f));
                tVD.Add (new Vector3 (aBX + aBL, aBY, 0f));
                tVD.Add (new Vector3 (aMX + aMO, aTY, 0f));
                tVD.Add (new Vector3 (aMX + aBR, aMY, 0f));
                tVD.Add (new Vector3 (aMX + aBL, aBY, 0f));
                tVD.Add (new Vector3 (aTX + aMO, aTY, 0f));
                tVD.Add (new Vector3 (aTX + aBR, aMY, 0f));
                tVD.Add (new Vector3 (aTX + aBL, aBY, 0f));
            }
        }
        // Colours are picked per vertex: shadows use the effect colour, unmasked glyphs use the
        // label colour or the nine colours, and a masked glyph multiplies those by its mask below.
        if (color == 0 || shadow) {
            if (mColorType == ZUIColorType.Single || shadow) {
                Color32 aC2;
                if (!shadow) {
                    aC2 = this.color;
                } else {
                    aC2 = shadowColor;
                }
                // Screen alpha scales the vertex alpha (200 at tAlpha 0.5 becomes 100), and a
                // gamma below 1 darkens the RGB channels by the same factor.
                aC2.a = (byte) ((float) aC2.a * tAlpha);
                if (tGamma < 1f) {
                    aC2.r = (byte) ((float) aC2.r * tGamma);
                    aC2.g = (byte) ((float) aC2.g * tGamma);
                    aC2.b = (byte) ((float) aC2.b * tGamma);
                }
                tCD.Add (aC2);
                tCD.Add (aC2);
                tCD.Add (aC2);
                tCD.Add (aC2);
            } else {
                for (int j = 0; j < mColor3x3.Length; j++) {
                    Color32 aC2 = mColor3x3[j];
                    aC2.a = (byte) ((float) aC2.a * tAlpha);
                    if (tGamma < 1f) {
                        aC2.r = (byte) ((float) aC2.r * tGamma);
                        aC2.g = (byte) ((float) aC2.g * tGamma);
                        aC2.b = (byte) ((float) aC2.b * tGamma);
                    }
                    tCD.Add (aC2);
                }
            }
        } else {
            // The mask is unpacked as ARGB, the same layout as SetColor(uint).
            Color32 aCC = new Color32 ((byte)(color >> 16 & 255), (byte)(color >> 8 & 255), (byte)(color & 255), (byte)(color >> 24 & 255));
            Color32 aC2;
            if (mColorType == ZUIColorType.Single || shadow) {
                // Per-channel product scaled back to bytes: a colour of (255,128,0,255) with mask
                // 0xFF808080 gives (128,64,0,255).
                aC2 = new Color32 ((byte)((int) this.color.r * (int) aCC.r / 255), (byte)((int) this.color.g * (int) aCC.g / 255), (byte)((int) this.color.b * (int) aCC.b / 255), (byte)((int) this.color.a * (int) aCC.a / 255));
                aC2.a = (byte) ((float) aC2.a * tAlpha);
                if (tGamma < 1f) {
                    aC2.r = (byte) ((float) aC2.r * tGamma);
                    aC2.g = (byte) ((float) aC2.g * tGamma);
                    aC2.b = (byte) ((float) aC2.b * tGamma);
                }
                tCD.Add (aC2);
                tCD.Add (aC2);
                tCD.Add (aC2);
                tCD.Add (aC2);
            } else {
                for (int j = 0; j < mColor3x3.Length; j++) {
                    aC2 = new Color32 ((byte)((int) mColor3x3[j].r * (int) aCC.r / 255), (byte)((int) mColor3x3[j].g * (int) aCC.g / 255), (byte)((int) mColor3x3[j].b * (int) aCC.b / 255), (byte)((int) mColor3x3[j].a * (int) aCC.a / 255));
                    aC2.a = (byte) ((float) aC2.a * tAlpha);
                    if (tGamma < 1f) {
                        aC2.r = (byte) ((float) aC2.r * tGamma);
                        aC2.g = (byte) ((float) aC2.g * tGamma);
                        aC2.b = (byte) ((float) aC2.b * tGamma);
                    }
                    tCD.Add (aC2);
                }
            }
        }
        // UVs follow the same vertex order as the positions above, so the counts in the four
        // buffers stay equal.
        aTX = aC.UV.xMin;
        aBX = aC.UV.xMax;
        aBY = aC.UV.yMax;
        aTY = aC.UV.yMin;
        if (mColorType == ZUIColorType.Single || shadow) {
            // When aC.RF is set, the UV corners are assigned in a transposed order.
            if (!aC.RF) {
                tTD.Add (new Vector2 (aTX, aBY));
                tTD.Add (new Vector2 (aBX, aBY));
                tTD.Add (new Vector2 (aTX, aTY));
                tTD.Add (new Vector2 (aBX, aTY));
            } else {
                tTD.Add (new Vector2 (aBX, aTY));
                tTD.Add (new Vector2 (aBX, aBY));
                tTD.Add (new Vector2 (aTX, aTY));
                tTD.Add (new Vector2 (aTX, aBY));
            }
        } else {
            float aMX = (aTX + aBX) * 0.5f;
            float aMY = (aTY + aBY) * 0.5f;
            if (!aC.RF) {
                tTD.Add (new Vector2 (aTX, aBY));
                tTD.Add (new Vector2 (aMX, aBY));
                tTD.Add (new Vector2 (aBX, aBY));
                tTD.Add (new Vector2 (aTX, aMY));
                tTD.Add (new Vector2 (aMX, aMY));
                tTD.Add (new Vector2 (aBX, aMY));
                tTD.Add (new Vector2 (aTX, aTY));
                tTD.Add (new Vector2 (aMX, aTY));
                tTD.Add (new Vector2 (aBX, aTY));
            } else {
                tTD.Add (new Vector2 (aBX, aTY));
                tTD.Add (new Vector2 (aBX, aMY));
                tTD.Add (new Vector2 (aBX, aBY));
                tTD.Add (new Vector2 (aMX, aTY));
                tTD.Add (new Vector2 (aMX, aMY));
                tTD.Add (new Vector2 (aMX, aBY));
                tTD.Add (new Vector2 (aTX, aTY));
                tTD.Add (new Vector2 (aTX, aMY));
                tTD.Add (new Vector2 (aTX, aBY));
            }
        }
        // Two triangles over the quad: (i, i+1, i+2) and (i+1, i+3, i+2).
        if (mColorType == ZUIColorType.Single || shadow) {
            tID.Add (i);
            tID.Add (i + 1);
            tID.Add (i + 2);
            tID.Add (i + 1);
            tID.Add (i + 3);
            tID.Add (i + 2);
        } else {
            tID.Add (i);
            tID.Add (i + 1);
            tID.Add (i + 3);
            tID.Add (i + 1);
            tID.Add (i + 4);
            tID.Add (i + 3);
            tID.Add (i + 1);
            tID.Add (i + 2);
            tID.Add (i + 4);
            tID.Add (i + 2);
            tID.Add (i + 5);
            tID.Add (i + 4);
            tID.Add (i + 3);
            tID.Add (i + 4);
            tID.Add (i + 6);
            tID.Add (i + 4);
            tID.Add (i + 7);
            tID.Add (i + 6);
            tID.Add (i + 4);
            tID.Add (i + 5);
            tID.Add (i + 7);
            tID.Add (i + 5);
            tID.Add (i + 8);
            tID.Add (i + 7);
        }
        return true;
    }
    /// <summary>
    /// Linear search for the line whose range holds tIndex. It returns 0 when there are no lines
    /// and the last line for any index beyond all of them: with lines at offsets 0 and 5 of lengths
    /// 5 and 3, index 6 gives 1 and index 20 also gives 1.
    /// </summary>
    public int GetLineNumberOfIndex(int tIndex) {
        int aLines = mLines.Count;
        if (aLines == 0) {
            return 0;
        }
        int i;
        for (i = 0; i < aLines; i++) {
            if (tIndex >= mLines[i].offset && tIndex < mLines[i].offset + mLines[i].length) {
                return i;
            }
        }
        return mLines.Count - 1;
    }
    /// <summary>
    /// Returns the cell of entity tIndex in layout coordinates, with y downward from the top-left
    /// and no center offset. It replays the line's cells from its aligned start, so an index past
    /// the line's end yields a zero-width cell at the end, as for a caret.
    /// </summary>
    public Rect GetRegionOfIndex(int tIndex) {
        if (mEntities == null) {
            return new Rect ();
        }
        if (mLines.Count == 0) {
            return new Rect ();
        }
        int aNumber = GetLineNumberOfIndex (tIndex);
        Vector2 aSize = size;
        float aFE = 1f;
        if (mFont.size > 0f) {
            aFE = mFontSize / mFont.size;
        }
        float aW;
        if (mDirection == ZUIDirection.Horizontal) {
            if (!mFixedWidth) {
                aW = mFontWidth * 0.5f;
            } else {
                aW = mFontWidth;
            }
        } else {
            aW = mFontWidth;
        }
        float aS = mFontSize;
        float aPX = mFontAspect.x * aFE;
        float aPY = mFontAspect.y * aFE;
        int i, aChar;
        float aX, aY, aWidth, aHeight;
        ZUIFont.ZUICode aC;
        // Only the line holding the index is walked, starting at its aligned position and at the
        // shift stored by GetMeshSize.
        int aOffset = mLines[aNumber].offset;
        int aCount = mLines[aNumber].offset + mLines[aNumber].length;
        if (mDirection == ZUIDirection.Horizontal) {
            if (mTextAlignment == ZUITextAlignment.Normal) {
                aX = 0f;
            } else if (mTextAlignment == ZUITextAlignment.Center) {
                aX = (aSize.x - mLines[aNumber].width) * 0.5f;
            } else {
                aX = aSize.x - mLines[aNumber].width;
            }
            aY = mLines[aNumber].shift;
            for (i = aOffset; i < aCount; i++) {
                aChar = mEntities[i].code;
                // A newline has no width of its own; its region is a zero-width cell at the
                // current pen position.
                if (aChar == 10 || aChar == 13) {
                    if (i == tIndex) {
                        return new Rect (aX, aY, 0f, aS);
                    }
                    continue;
                }
                aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                    float aFW = aC.FW * aPX;
                    if (aFW > aW) {
                        aWidth = aFW;
                    } else {
                        aWidth = aW;
                    }
                } else {
                    aWidth = aW;
                    if (aChar >= 32 && aChar <= 127 || aChar >= 65377 && aChar <= 65500 || aChar >= 65512 && aChar <= 65518) {
                        aWidth *= 0.5f;
                    }
                }
                if (i == tIndex) {
                    return new Rect (aX, aY, aWidth, aS);
                }
                aX += aWidth;
            }
            return new Rect (aX, aY, 0f, aS);
        } else {
            aX = mLines[aNumber].shift;
            if (mTextAlignment == ZUITextAlignment.Normal) {
                aY = 0f;
            } else if (mTextAlignment == ZUITextAlignment.Center) {
                aY = (aSize.y - mLines[aNumber].width) * 0.5f;
            } else {
                aY = aSize.y - mLines[aNumber].width;
            }
            for (i = aOffset; i < aCount; i++) {
                aChar = mEntities[i].code;
                if (aChar == 10 || aChar == 13) {
                    if (i == tIndex) {
                        return new Rect (aX, aY, aW, 0f);
                    }
                    continue;
                }
                aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                    float aFH = (0f - aC.VP.height) * aPY;
                    // In this method the two listed punctuation code points take double their
                    // glyph height.
                    if (aChar == 12289 || aChar == 12290) {
                        aFH *= 2;
                    } else if (aChar == 45 || aChar == 65293 || aChar == 61 || aChar == 65309 || aChar == 12540 || aChar == 65374) {
                        aFH = aC.VP.width * aPY;
                    }
                    if (aFH > aS) {
                        aHeight = aFH;
                    } else {
                        aHeight = aS;
                    }
                } else {
                    aHeight = aS;
                }
                if (i == tIndex) {
                    return new Rect (aX, aY, aW, aHeight);
                }
                aY += aHeight;
            }
            return new Rect (aX, aY, aW, 0f);
        }
    }
    /// <summary>
    /// Finds the entity on line tLine whose leading edge is closest to tPoint along the reading
    /// direction. tLine must be a valid index into mLines, since it is used directly.
    /// </summary>
    public int GetIndexOfNearPoint(int tLine, float tPoint) {
        if (mEntities == null) {
            return 0;
        }
        if (mLines.Count == 0) {
            return 0;
        }
        Vector2 aSize = size;
        float aFE = 1f;
        if (mFont.size > 0f) {
            aFE = mFontSize / mFont.size;
        }
        float aW;
        if (mDirection == ZUIDirection.Horizontal) {
            if (!mFixedWidth) {
                aW = mFontWidth * 0.5f;
            } else {
                aW = mFontWidth;
            }
        } else {
            aW = mFontWidth;
        }
        float aS = mFontSize;
        float aPX = mFontAspect.x * aFE;
        float aPY = mFontAspect.y * aFE;
        int i, aChar;
        float aX, aY, aWidth, aHeight, aD;
        ZUIFont.ZUICode aC;
        int aOffset = mLines[tLine].offset;
        int aCount = mLines[tLine].offset + mLines[tLine].length;
        int aIndex = aOffset;
        float aMinD = Mathf.Infinity;
        if (mDirection == ZUIDirection.Horizontal) {
            if (mTextAlignment == ZUITextAlignment.Normal) {
                aX = 0f;
            } else if (mTextAlignment == ZUITextAlignment.Center) {
                aX = (aSize.x - mLines[tLine].width) * 0.5f;
            } else {
                aX = aSize.x - mLines[tLine].width;
            }
            aY = mLines[tLine].shift;
            for (i = aOffset; i < aCount; i++) {
                aChar = mEntities[i].code;
                if (aChar == 10 || aChar == 13) {
                    // Newlines take part with their leading edge, so a point past the last glyph
                    // can resolve to the line's newline.
                    aD = Mathf.Abs (tPoint - aX);
                    if (aD < aMinD) {
                        aIndex = i;
                        aMinD = aD;
                    }
                } else {
                    aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                    if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                        float aFW = aC.FW * aPX;
                        if (aFW > aW) {
                            aWidth = aFW;
                        } else {
                            aWidth = aW;
                        }
                    } else {
                        aWidth = aW;
                        if (aChar >= 32 && aChar <= 127 || aChar >= 65377 && aChar <= 65500 || aChar >= 65512 && aChar <= 65518) {
                            aWidth *= 0.5f;
                        }
                    }
                    aD = Mathf.Abs (tPoint - aX);
                    if (aD < aMinD) {
                        aIndex = i;
                        aMinD = aD;
                    }
                    aX += aWidth;
                }
            }
            // The line's end edge is also a candidate. On the last line (aCount reaches the entity
            // count) it maps to i, one past the final entity; otherwise it maps to aCount - 1, the
            // line's last entity. A non-last line at offset 5 with length 3 gives 7.
            aD = Mathf.Abs (tPoint - aX);
            if (aD < aMinD) {
                if (aCount >= mEntities.Length) {
                    aIndex = i;
                    aMinD = aD;
                } else if (aCount > 0) {
                    aIndex = aCount - 1;
                    aMinD = aD;
                }
            }
        } else {
            aX = mLines[tLine].shift;
            if (mTextAlignment == ZUITextAlignment.Normal) {
                aY = 0f;
            } else if (mTextAlignment == ZUITextAlignment.Center) {
                aY = (aSize.y - mLines[tLine].width) * 0.5f;
            } else {
                aY = aSize.y - mLines[tLine].width;
            }
            for (i = aOffset; i < aCount; i++) {
                aChar = mEntities[i].code;
                if (aChar == 10 || aChar == 13) {
                    aD = Mathf.Abs (tPoint - aY);
                    if (aD < aMinD) {
                        aIndex = i;
                        aMinD = aD;
                    }
                } else {
                    aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                    if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                        float aFH = (0f - aC.VP.height) * aPY;
                        if (aChar == 12289 || aChar == 12290) {
                            aFH *= 2;
                        } else if (aChar == 45 || aChar == 65293 || aChar == 61 || aChar == 65309 || aChar == 12540 || aChar == 65374) {
                            aFH = aC.VP.width * aPY;
                        }
                        if (aFH > aS) {
                            aHeight = aFH;
                        } else {
                            aHeight = aS;
                        }
                    } else {
                        aHeight = aS;
                    }
                    aD = Mathf.Abs (tPoint - aY);
                    if (aD < aMinD) {
                        aIndex = i;
                        aMinD = aD;
                    }
                    aY += aHeight;
                }
            }
            aD = Mathf.Abs (tPoint - aY);
            if (aD < aMinD) {
                if (aCount >= mEntities.Length) {
                    aIndex = i;
                    aMinD = aD;
                } else if (aCount > 0) {
                    aIndex = aCount - 1;
                    aMinD = aD;
                }
            }
        }
        return aIndex;
    }
    /// <summary>
    /// Hit-tests a layout-space point against every cell line by line and returns the entity under
    /// it. A point inside a line's band but beyond its glyphs resolves to that line's end, and -1
    /// means no lines or no band contains the point.
    /// </summary>
    public int GetIndexOfNearPoint(Vector2 tPoint) {
        if (mLines.Count == 0) {
            return -1;
        }
        Vector2 aSize = size;
        float aFE = 1f;
        if (mFont.size > 0f) {
            aFE = mFontSize / mFont.size;
        }
        float aW;
        if (mDirection == ZUIDirection.Horizontal) {
            if (!mFixedWidth) {
                aW = mFontWidth * 0.5f;
            } else {
                aW = mFontWidth;
            }
        } else {
            aW = mFontWidth;
        }
        float aS = mFontSize;
        float aPX = mFontAspect.x * aFE;
        float aPY = mFontAspect.y * aFE;
        int i, j, aChar;
        float aX, aY, aWidth, aHeight;
        ZUIFont.ZUICode aC;
        int k, aCount;
        if (mDirection == ZUIDirection.Horizontal) {
            for (j = 0; j < mLines.Count; j++) {
                if (mTextAlignment == ZUITextAlignment.Normal) {
                    aX = 0f;
                } else if (mTextAlignment == ZUITextAlignment.Center) {
                    aX = (aSize.x - mLines[j].width) * 0.5f;
                } else {
                    aX = aSize.x - mLines[j].width;
                }
                aY = mLines[j].shift;
                k = mLines[j].offset;
                aCount = mLines[j].offset + mLines[j].length;
                for (i = k; i < aCount; i++) {
                    aChar = mEntities[i].code;
                    if (aChar == 10 || aChar == 13) {
                        // A newline's hit box is one minimum cell wide, so clicks just after a
                        // line's text land on it.
                        if (tPoint.x >= aX && tPoint.x <= aX + aW && tPoint.y >= aY && tPoint.y <= aY + aS) {
                            return i;
                        }
                    } else {
                        aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                        if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                            float aFW = aC.FW * aPX;
                            if (aFW > aW) {
                                aWidth = aFW;
                            } else {
                                aWidth = aW;
                            }
                        } else {
                            aWidth = aW;
                            if (aChar >= 32 && aChar <= 127 || aChar >= 65377 && aChar <= 65500 || aChar >= 65512 && aChar <= 65518) {
                                aWidth *= 0.5f;
                            }
                        }
                        if (tPoint.x >= aX && tPoint.x <= aX + aWidth && tPoint.y >= aY && tPoint.y <= aY + aS) {
                            return i;
                        }
                        aX += aWidth;
                    }
                }
                // A point beside the glyphs of a non-empty, non-last line returns that line's last
                // entity (i - 1). On the last line it returns i, one past the end.
                if (tPoint.y >= aY && tPoint.y <= (aY + aS)) {
                    if (i > k && j < mLines.Count - 1) {
                        i--;
                    }
                    return i;
                }
            }
        } else {
            for (j = 0; j < mLines.Count; j++) {
                aX = mLines[j].shift;
                if (mTextAlignment == ZUITextAlignment.Normal) {
                    aY = 0f;
                } else if (mTextAlignment == ZUITextAlignment.Center) {
                    aY = (aSize.y - mLines[j].width) * 0.5f;
                } else {
                    aY = aSize.y - mLines[j].width;
                }
                k = mLines[j].offset;
                aCount = mLines[j].offset + mLines[j].length;
                for (i = k; i < aCount; i++) {
                    aChar = mEntities[i].code;
                    if (aChar == 10 || aChar == 13) {
                        if (tPoint.x >= aX && tPoint.x <= aX + aW && tPoint.y >= aY && tPoint.y <= aY + aS) {
                            return i;
                        }
                    } else {
                        aC = mFont.GetCode (aChar, mFontSize, mSubstituteCode);
                        if (aC != null && aC.VP.width != 0f && aC.VP.height != 0f) {
                            float aFH = (0f - aC.VP.height) * aPY;
                            if (aChar == 12289 || aChar == 12290) {
                                aFH *= 2;
                            } else if (aChar == 45 || aChar == 65293 || aChar == 61 || aChar == 65309 || aChar == 12540 || aChar == 65374) {
                                aFH = aC.VP.width * aPY;
                            }
                            if (aFH > aS) {
                                aHeight = aFH;
                            } else {
                                aHeight = aS;
                            }
                        } else {
                            aHeight = aS;
                        }
                        if (tPoint.x >= aX && tPoint.x <= aX + aW && tPoint.y >= aY && tPoint.y <= aY + aHeight) {
                            return i;
                        }
                        aY += aHeight;
                    }
                }
                // For vertical text the fallback tests the column's x band instead of a row's y
                // band.
                if (tPoint.x >= aX && tPoint.x <= aX + aW) {
                    if (i > k && j < mLines.Count - 1) {
                        i--;
                    }
                    return i;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Entities must be rebuilt before the size, because GetMeshSize reads mEntities.
    /// </summary>
    internal protected override void SetDefault() {
        UpdateEntities ();
        UpdateSize ();
    }
    /// <summary>
    /// When a reveal is enabled and glyphs exist, the view start copies the built colours and
    /// restarts the count from the first glyph.
    /// </summary>
    internal protected override void OnViewStart() {
        if (Application.isPlaying && mMessageEffect && mExist > 0) {
            mOriginColor = mCD.ToArray ();
            mModifyColor = new Color32[mOriginColor.Length];
            mCursor = 0;
            mTotalTime = 0f;
            mTimer.Start ();
        }
    }
    internal protected override void OnViewUpdate() {}
    /// <summary>
    /// Runs each frame after update: it refreshes the material, rebuilds the mesh when needed, then
    /// advances the message reveal.
    /// </summary>
    internal protected override void OnViewLateUpdate(ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp) {
        // The font's texture is passed with mShader and mAdditiveShader on every frame, so a font
        // or shader change shows without a separate call.
        UpdateMaterial (tScreen, GetActiveTexture (), mShader, 2, false, mAdditiveShader, false);
        // Center, alpha, gamma and lerp are baked into vertex positions and colours, so any change
        // in them needs a full rebuild.
        if (mMeshCenter != tCenter || mMeshAlpha != tAlpha || mMeshGamma != tGamma || mMeshLerp != tLerp) {
            refreshMesh = true;
            mMeshCenter = tCenter;
            mMeshAlpha = tAlpha;
            mMeshGamma = tGamma;
            mMeshLerp = tLerp;
        }
        // In play mode a rebuild also ends any reveal in progress; the mesh then shows fully
        // coloured.
        if (refreshMesh) {
            CreateMesh (tCenter, tAlpha, tGamma, tLerp);
            if (Application.isPlaying) {
                mMessageEffect = false;
            }
            refreshMesh = false;
        }
        if (Application.isPlaying && mMessageEffect && mExist > 0) {
            // A null working buffer means a reveal was just requested through the messageEffect
            // setter, so a fresh snapshot is taken of the current colours.
            if (mModifyColor == null) {
                mOriginColor = mCD.ToArray ();
                mModifyColor = new Color32[mOriginColor.Length];
                mCursor = 0;
                mTotalTime = 0f;
                mTimer.Start ();
            }
            if (mCursor < mExist) {
                // Elapsed time is scaled by the screen's time scale, so slowing the screen slows
                // the reveal.
                mTotalTime += mTimer.GetDelta () * GetScreenTimeScale ();
                float aT = mTotalTime;
                float aS;
                // Seconds per glyph: either the slice time, or the total time shared out, so 60
                // seconds over 120 glyphs gives 0.5 each.
                if (mMessageTimeType == ZUIMessageTimeType.Slice) {
                    aS = mMessageSliceTime;
                } else {
                    aS = mMessageTotalTime / mExist;
                }
                // Glyphs fully due so far, capped at mExist: with 0.25 per glyph at 0.6 seconds, i
                // is 2.
                int i = Mathf.Min ((int) (mTotalTime / aS), mExist);
                // Colour entries per glyph. This assumes every counted glyph owns an equal,
                // consecutive run of mCD.
                int aChars = mCD.Count / mExist;
                // Newly due glyphs get their original colours; the rest keep the all-zero defaults
                // and stay hidden.
                if (mCursor < i) {
                    for (int j = mCursor; j < i; j++) {
                        int aIndex = j * aChars;
                        for (int k = 0; k < aChars; k++) {
                            mModifyColor[aIndex] = mOriginColor[aIndex];
                            aIndex++;
                        }
                    }
                    mCursor = i;
                }
                // The next glyph fades in by the fraction of its slice already elapsed: (0.6 %
                // 0.25) / 0.25 = 0.4 of its alpha.
                if (i < mExist) {
                    float aLT = aT % aS;
                    float aLA = aLT / aS;
                    int aIndex = i * aChars;
                    for (int k = 0; k < aChars; k++) {
                        mModifyColor[aIndex] = mOriginColor[aIndex];
                        mModifyColor[aIndex].a = (byte) ((float) mModifyColor[aIndex].a * aLA);
                        aIndex++;
                    }
                }
                // Only the colours change; the saved vertices, UVs and indices are resubmitted.
                // Once mCursor reaches mExist, no more updates are sent and the last mesh stays as
                // it is.
                ClearMesh ();
                UpdateMesh (mVD.ToArray (), mModifyColor, mTD.ToArray (), mID.ToArray (), ZUIOperation.Multiplication, 0f);
            }
        }
    }
    /// <summary>
    /// On resume the reveal timer is restarted before the base class handles the pause.
    /// </summary>
    internal protected override void OnViewApplicationPause(bool tPause) {
        if (Application.isPlaying) {
            if (!tPause) {
                mTimer.Start ();
            }
        }
        base.OnViewApplicationPause (tPause);
    }
    /// <summary>
    /// Returns the font's texture, or null when there is no font.
    /// </summary>
    Texture GetActiveTexture() {
        Texture aT = null;
        if (mFont != null) {
            aT = mFont.texture;
        }
        return aT;
    }
    /// <summary>
    /// Multi mode only: three ARGB colours fill the left, middle and right columns of the 3x3 grid,
    /// giving a horizontal gradient. In Single mode the call does nothing.
    /// </summary>
    public void SetColorH(uint tV0, uint tV1, uint tV2) {
        if (mColorType == ZUIColorType.Multi) {
            uint[] aV = new uint[] {
                tV0,
                tV1,
                tV2
            };
            Color32[] aCC = new Color32[9];
            for (int j = 0; j < 3; j++) {
                uint v = aV[j];
                Color32 aC = new Color32 ((byte)(v >> 16 & 255u), (byte)(v >> 8 & 255u), (byte)(v & 255u), (byte)(v >> 24 & 255u));
                aCC[0 + j] = aC;
                aCC[3 + j] = aC;
                aCC[6 + j] = aC;
            }
            color3x3 = aCC;
        }
    }
    /// <summary>
    /// Multi mode only: three ARGB colours fill the top, middle and bottom rows of the grid, giving
    /// a vertical gradient.
    /// </summary>
    public void SetColorV(uint tV0, uint tV1, uint tV2) {
        if (mColorType == ZUIColorType.Multi) {
            uint[] aV = new uint[] {
                tV0,
                tV1,
                tV2
            };
            Color32[] aCC = new Color32[9];
            for (int j = 0; j < 3; j++) {
                uint v = aV[j];
                Color32 aC = new Color32 ((byte)(v >> 16 & 255u), (byte)(v >> 8 & 255u), (byte)(v & 255u), (byte)(v >> 24 & 255u));
                aCC[j * 3] = aC;
                aCC[j * 3 + 1] = aC;
                aCC[j * 3 + 2] = aC;
            }
            color3x3 = aCC;
        }
    }
    /// <summary>
    /// Multi mode only: sets all nine grid colours from ARGB values, row by row from the top-left.
    /// </summary>
    public void SetColor(uint tV0, uint tV1, uint tV2, uint tV3, uint tV4, uint tV5, uint tV6, uint tV7, uint tV8) {
        if (mColorType == ZUIColorType.Multi) {
            uint[] aV = new uint[] {
                tV0,
                tV1,
                tV2,
                tV3,
                tV4,
                tV5,
                tV6,
                tV7,
                tV8
            };
            Color32[] aCC = new Color32[9];
            for (int i = 0; i < 9; i++) {
                uint v = aV[i];
                aCC[i] = new Color32 ((byte)(v >> 16 & 255u), (byte)(v >> 8 & 255u), (byte)(v & 255u), (byte)(v >> 24 & 255u));
            }
            color3x3 = aCC;
        }
    }
    /// <summary>
    /// Looks a code up with the label's current size and substitute character, which are the same
    /// arguments layout and drawing use.
    /// </summary>
    public ZUIFont.ZUICode GetCode(int tIndex) {
        if (mFont == null) {
            return null;
        }
        return mFont.GetCode (tIndex, mFontSize, mSubstituteCode);
    }
	
    #endregion
}
