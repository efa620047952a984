/*
 * Builds a textured pie or arc shape: a fan of triangles from the shape's centre out to points on
 * its bounding rectangle, covering the part of a full turn between a start and an end position.
 * The image comes either from a standalone texture, with a pixel region and padding, or from a
 * named source in an atlas. Every property setter that changes the look sets refreshMesh.
 * OnViewLateUpdate then refreshes the material, compares the layout arguments with the last ones
 * it used, and when anything changed calls CreateMesh. CreateMesh appends one AddPrimitive fan per
 * shadow or outline copy, then the main fan, and hands the combined arrays to UpdateMesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZUIArc : ZUIRenderer
{
    /// <summary>
    /// AddPrimitive casts the value to int and only tests its sign: a negative value walks from the
    /// end position back to the start position.
    /// </summary>
    public enum ZUIDirection
    {
        Right = 1,
        Left = -1
    }
    #region Custom
    /// <summary>
    /// The atlas and mTexture are meant to be exclusive: the atlas setter clears mTexture, and the
    /// texture setter clears mAtlas.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    protected ZUIAtlas mAtlas;											
    /// <summary>
    /// When set, this texture wins over the atlas in GetActiveTexture and GetActiveUV, and mRegion
    /// and mPadding are then used as they are.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    protected Texture mTexture;											
    [SerializeField]
    [HideInInspector]
    protected Shader mShader;											
    [SerializeField]
    [HideInInspector]
    protected ZUIOperation mOperation;		
    [SerializeField]
    [HideInInspector]
    protected bool mGrayscale = false;									
    [SerializeField]
    [HideInInspector]
    protected bool mAdditionalShader = false;							

    /// <summary>
    /// Passed by reference to the atlas lookup in GetActiveUV, so that lookup may write to it.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public int sourceIndex = -1;										
    [SerializeField]
    [HideInInspector]
    protected  bool mImagePreview = true;								
    [SerializeField]
    [HideInInspector]
    protected string mSourceName = string.Empty;						
    /// <summary>
    /// In texture mode, the pixel rectangle of the texture measured from its top-left corner. In
    /// atlas mode, x and y offset into the source region, and a positive width or height trims it
    /// (see GetActiveUV).
    /// </summary>
    [SerializeField]
    [HideInInspector]
    protected Rect mRegion = new Rect(0f, 0f, 1f, 1f);					
    /// <summary>
    /// Pixel padding around the region. AddPrimitive turns it into a proportional inset of the
    /// drawn rectangle.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    protected RectOffset mPadding = new RectOffset();					

    [SerializeField]
    [HideInInspector]
    protected bool mReverseX = false;
    [SerializeField]
    [HideInInspector]
    protected bool mReverseY = false;

    [SerializeField]
    [HideInInspector]
    protected Color32 mColor = new Color32(255, 255, 255, 255);

    [SerializeField]
    [HideInInspector]
    protected ZUIEffectType mEffectType = ZUIEffectType.None;			
    [SerializeField]
    [HideInInspector]
    protected Color32 mEffectColor = new Color32(0, 0, 0, 255);		    
    /// <summary>
    /// The shadow copy is placed at tCenter minus this offset. Because AddPrimitive uses halfW -
    /// tCenter.x and a negated y, the default (1,1) moves the shadow 1 unit right and 1 unit down.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private Vector2 mShadowOffset = Vector2.one;						

    /// <summary>
    /// Start and end are fractions of a full turn, clockwise from the top middle. AddPrimitive
    /// wraps any value into [0,1), so -0.25 becomes 0.75 and 1.0 becomes 0.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    protected float mStartPosition = 0f;	
    [SerializeField]
    [HideInInspector]
    protected float mEndPosition = 0f;
    /// <summary>
    /// Right walks clockwise from start to end. Left swaps the two ends, which gives the
    /// counter-clockwise arc from start to end.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    protected ZUIDirection mDirection = ZUIDirection.Right;
    /// <summary>
    /// Multiplied by the tLerp argument of the current update before being passed to UpdateMesh.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    protected float mInterpolationFactor = 1f;							


    public ZUIAtlas atlas
    {
        get
        {
            return mAtlas;
        }
        set
        {
            // Switching atlas clears the source name, the standalone texture (directly, so the
            // texture setter's atlas clearing doesn't run), and region and padding. An all-zero
            // region then makes GetActiveUV use the whole atlas source.
            if (mAtlas != value)
            {
                mAtlas = value;

                sourceName = string.Empty;
                mTexture = null;
                region = new Rect();
                padding = new RectOffset();

                refreshMesh = true;
            }
        }
    }

    public void SetAtlas(ZUIAtlas tAtlas)
    {
        atlas = tAtlas;
    }

    public void SetAtlas(ZUIAtlas tAtlas, string tSourceName)
    {
        SetAtlas(tAtlas, tSourceName, false);
    }

    /// <summary>
    /// The atlas is assigned first because its setter clears sourceName; the name is set afterwards
    /// so it survives. With tResize, size becomes the source's size only when the atlas finds that
    /// name.
    /// </summary>
    public void SetAtlas(ZUIAtlas tAtlas, string tSourceName, bool tResize)
    {
        atlas = tAtlas;

        if (tAtlas != null)
        {
            sourceName = tSourceName;

            if (tResize)
            {
                ZUIAtlas.ZUISource source = tAtlas.Get(tSourceName);
                if (source != null) size = source.GetSize();
            }
        }
    }



    public Texture texture
    {
        get { return mTexture; }
        set
        {
            // The region is reset to the full texture only when a non-null texture is assigned.
            // Assigning null still drops the atlas and source name, but keeps the old region.
            if (mTexture != value)
            {
                mTexture = value;

                if (mTexture != null)
                {
                    region = new Rect(0f, 0f, mTexture.width, mTexture.height);
                    padding = new RectOffset();
                }

                mAtlas = null;
                sourceName = string.Empty; 

                refreshMesh = true;
            }
        }
    }

    public void SetTexture(Texture tTexture)
    {
        SetTexture(tTexture, 0, 0);
    }

    /// <summary>
    /// A width or height of 0 or less falls back to the texture's own dimension; for example w=50,
    /// h=0 on a 128x64 texture gives size (50,64). A null texture returns before size is touched.
    /// The region is reset only if the texture actually changed.
    /// </summary>
    public void SetTexture(Texture tTexture, float w, float h)
    {
        texture = tTexture;

        if (tTexture == null) return;

        float sizeWidth;
        if (w > 0f)
        {
            sizeWidth = w;
        }
        else
        {
            sizeWidth = mTexture.width;
        }


        float sizeHeight;
        if (h > 0)
        {
            sizeHeight = h;
        }
        else
        {
            sizeHeight = mTexture.height;
        }

        size = new Vector2(sizeWidth, sizeHeight);
    }

    public Shader shader
    {
        get { return mShader; }
        set
        {
            if (mShader != value)
            {
                mShader = value;
                refreshMesh = true;
            }
        }
    }

    public void SetShader(Shader tShader)
    {
        shader = tShader;
    }

    /// <summary>
    /// Returns false, leaving the current shader unchanged, when the path is empty or Shader.Find
    /// finds nothing.
    /// </summary>
    public bool SetShader(string tShaderPath)
    {
        if (string.IsNullOrEmpty(tShaderPath)) return false;

        Shader shader = Shader.Find(tShaderPath);
        if (shader == null) return false;

        this.shader = shader;
        return true;
    }

    public ZUIOperation operation
    {
        get { return mOperation; }
        set
        {
            if (mOperation != value)
            {
                mOperation = value;
                refreshMesh = true;
            }
        }
    }

    public void SetOperation(ZUIOperation tOperation)
    {
        this.operation = tOperation;
    }

    public float interpolationFactor
    {
        get { return mInterpolationFactor; }
        set
        {
            if (mInterpolationFactor != value)
            {
                mInterpolationFactor = value;
                refreshMesh = true;
            }
        }
    }

    public void SetInterpolationFactor(float tFactor)
    {
        interpolationFactor = tFactor;
    }

    public bool grayscale
    {
        get { return mGrayscale; }
        set
        {
            if (mGrayscale != value)
            {
                mGrayscale = value;
                refreshMesh = true;
            }
        }
    }

    public bool additionalShader
    {
        get { return mAdditionalShader; }
        set
        {
            if (mAdditionalShader != value)
            {
                mAdditionalShader = value;
                refreshMesh = true;
            }
        }
    }



    /// <summary>
    /// Unlike the other setters, this does not set refreshMesh, so changing it never rebuilds the
    /// mesh.
    /// </summary>
    public bool imagePreview
    {
        get { return mImagePreview; }
        set { mImagePreview = value; }
    }

    /// <summary>
    /// Null is stored as an empty string, so the atlas setter's reset and a later null assignment
    /// compare as equal and don't trigger a rebuild.
    /// </summary>
    public virtual string sourceName
    {
        get { return mSourceName; }
        set
        {
            string tName = value;
            if (tName == null) tName = string.Empty;

            if (mSourceName == null) mSourceName = string.Empty;

            if (!mSourceName.Equals(tName))
            {
                mSourceName = tName;
                refreshMesh = true;
            }
        }
    }

    public void SetSourceName(string tSourceName)
    {
        sourceName = tSourceName;
    }

    public virtual Rect region
    {
        get { return mRegion; }
        set
        {
            if (mRegion != value)
            {
                mRegion = value;
                refreshMesh = true;
            }
        }
    }

    public virtual RectOffset padding
    {
        get { return mPadding; }
        set
        {
            if (mPadding != value)
            {
                mPadding = value;
                refreshMesh = true;
            }
        }
    }

    public void SetPadding(int l, int r, int t, int b)
    {
        padding = new RectOffset(l, r, t, b);
    }



    public virtual bool reverseX
    {
        get { return mReverseX; }
        set
        {
            if (mReverseX != value)
            {
                mReverseX = value;
                refreshMesh = true;
            }
        }
    }

    public virtual bool reverseY
    {
        get { return mReverseY; }
        set
        {
            if (mReverseY != value)
            {
                mReverseY = value;
                refreshMesh = true;
            }
        }
    }

    public Color32 color
    {
        get { return mColor; }
        set
        {
            if (!mColor.Equals(value))
            {
                mColor = value;
                refreshMesh = true;
            }
        }
    }

    public void SetColor(float tR, float tG, float tB, float tA)
    {
        SetColor(new Color(tR, tG, tB, tA));
    }

    /// <summary>
    /// 设置颜色值, 8位标准[0x00-0xFF]
    /// </summary>
    /// <param name="tARGB">Unsigned int 颜色值, 标准32位(ARGB)</param>
    public void SetColor(uint tARGB)
    {
        // Splits ARGB bytes into Color32 fields; for example 0x80FF0000 gives r=255, g=0, b=0,
        // a=128. The cast makes the call resolve to SetColor(Color), so the value passes through
        // Color and back to Color32 in the color setter.
        SetColor((Color32)new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)(tARGB & 0xFF), (byte)(tARGB >> 24)));
    }

    /// <summary>
    /// Unity converts Color to Color32 implicitly, scaling each 0..1 channel to 0..255.
    /// </summary>
    public void SetColor(Color tColor)
    {
        color = tColor;
    }

    public virtual ZUIEffectType effectType
    {
        get { return mEffectType; }
        set
        {
            if (mEffectType != value)
            {
                mEffectType = value;
                refreshMesh = true;
            }
        }
    }

    public void SetEffectType(ZUIEffectType tEffectType)
    {
        effectType = tEffectType;
    }

    public virtual Color32 effectColor
    {
        get { return mEffectColor; }
        set
        {
            if (!mEffectColor.Equals(value))
            {
                mEffectColor = value;
                refreshMesh = true;
            }
        }
    }

    public void SetEffectColor(float tR, float tG, float tB, float tA)
    {
        effectColor = new Color(tR, tG, tB, tA);
    }

    /// <summary>
    /// 设置特效颜色值, 8位标准[0x00-0xFF]
    /// </summary>
    /// <param name="tARGB">Unsigned int 颜色值, 标准32位(ARGB)</param>
    public void SetEffectColor(uint tARGB)
    {
        effectColor = new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)(tARGB & 0xFF), (byte)(tARGB >> 24));
    }

    public virtual Vector2 shadowOffset
    {
        get { return mShadowOffset; }
        set
        {
            if (mShadowOffset != value)
            {
                mShadowOffset = value;
                refreshMesh = true;
            }
        }
    }

    public void SetShadowOffset(float x, float y)
    {
        SetShadowOffset(new Vector2(x, y));
    }

    public void SetShadowOffset(Vector2 tShadowOffset)
    {
        shadowOffset = tShadowOffset;
    }

    /// <summary>
    /// 按不同的材质类型设置尺寸
    /// 图片类型: 等于图片原始大小
    /// </summary>
    public void AdjustSize()
    {
        // Texture mode uses region plus padding, so a 32x32 region with 4 pixels of padding on
        // each side gives 40x40. Atlas mode uses the source's size. If neither applies, size is
        // left alone.
        if (mTexture != null)
        {
            float w = mRegion.width + mPadding.horizontal;
            float h = mRegion.height + mPadding.vertical;
            size = new Vector2(w, h);
        }
        else if (mAtlas != null && !string.IsNullOrEmpty(mSourceName))
        {
            ZUIAtlas.ZUISource source = mAtlas.GetSource(mSourceName);
            if (source != null)
            {
                size = source.GetSize();
            }
        }
    }

    #endregion
    #region Custom Arc
    public float startPosition
    {
        get { return mStartPosition; }
        set
        {
            if (mStartPosition != value)
            {
                mStartPosition = value;
                refreshMesh = true;
            }
        }
    }

    public void SetStartPosition(float tStartPosition)
    {
        startPosition = tStartPosition;
    }

    public float endPosition
    {
        get { return mEndPosition; }
        set
        {
            if (mEndPosition != value)
            {
                mEndPosition = value;
                refreshMesh = true;
            }
        }
    }

    public void SetEndPosition(float tEndPosition)
    {
        endPosition = tEndPosition;
    }

    public ZUIDirection direction
    {
        get { return mDirection; }
        set
        {
            if (mDirection != value)
            {
                mDirection = value;
                refreshMesh = true;
            }
        }
    }

    public void SetDirection(ZUIDirection tDirection)
    {
        direction = tDirection;
    }
    #endregion

    /// <summary>
    /// tCenter arrives as a pivot fraction of tSize, tAlpha and tGamma scale the colours, and tLerp
    /// scales the interpolation factor. ClearMesh runs first so that every early return leaves an
    /// empty mesh rather than the old one.
    /// </summary>
    private void CreateMesh(Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
    {
        ClearMesh();

        Texture tActiveTexture = GetActiveTexture();
        if (!IsMaterial() || tActiveTexture == null) return;
        // This checks the component's own mSize, not the tSize argument that is used for the
        // geometry.
        if (mSize.x <= 0f || mSize.y <= 0f) return;
        if (tAlpha == 0f) return;
        if (!mVisible || mHideMesh) return;

        // Turns the pivot fraction into units. For example (0.5,0.5) on 100x100 becomes (50,50),
        // which AddPrimitive turns into a zero offset, centring the fan on the origin.
        tCenter.x = tCenter.x * tSize.x;
        tCenter.y = tCenter.y * tSize.y;

        List<Vector3> pVD = new List<Vector3>();
        List<Color32> pCD = new List<Color32>();
        List<Vector2> pTD = new List<Vector2>();
        List<int> pID = new List<int>();

        // The byte casts truncate: alpha 255 with tAlpha 0.5 gives 127, not 128. Gamma below 1
        // darkens the RGB channels the same way.
        Color32 tColor = mColor;
        if (tAlpha < 1f) tColor.a = (byte)(tColor.a * tAlpha);
        if (tGamma < 1f)
        {
            tColor.r = (byte)(tColor.r * tGamma);
            tColor.g = (byte)(tColor.g * tGamma);
            tColor.b = (byte)(tColor.b * tGamma);
        }

        // Effects are drawn only when the final main alpha is fully opaque. Any fade (for example
        // tAlpha 0.99 drops alpha to 252) or a translucent mColor turns shadow and outline off.
        float tActiveAlpha = 1f;
        if (tColor.a < 0xFF) tActiveAlpha = 0f; 

        Rect tRegion = new Rect();
        RectOffset tPadding = new RectOffset();
        // If neither a texture region nor an atlas source resolves, the zeroed rect and offset
        // created just above are used as they are.
        GetActiveUV(ref tRegion, ref tPadding);

        // Effect copies are appended before the main fan, so their triangles come first in the
        // index list and the main shape is drawn over them.
        if (mEffectType != ZUIEffectType.None && tActiveAlpha >= 1f)
        {
            Color32 tEffectColor = mEffectColor;
            tEffectColor.a = (byte)(tEffectColor.a * tAlpha);
            if (tGamma < 1f)
            {
                tEffectColor.r = (byte)(tEffectColor.r * tGamma);
                tEffectColor.g = (byte)(tEffectColor.g * tGamma);
                tEffectColor.b = (byte)(tEffectColor.b * tGamma);
            }

            if (mEffectType == ZUIEffectType.Shadow)
            {
                // Subtracting the offset from the centre moves the copy by +offset.x and, after
                // AddPrimitive negates y, downward by offset.y.
                AddPrimitive(tSize, tCenter - mShadowOffset, tEffectColor, tActiveTexture, tRegion, tPadding, pVD, pCD, pTD, pID);
            }
            else if (mEffectType == ZUIEffectType.Outline)
            {
                Vector2 tPos = new Vector2();

                //↘
                tPos.x = tCenter.x - 1;
                tPos.y = tCenter.y - 1;
                AddPrimitive(tSize, tPos, tEffectColor, tActiveTexture, tRegion, tPadding, pVD, pCD, pTD, pID);

                //↙
                tPos.x = tCenter.x + 1;
                tPos.y = tCenter.y - 1;
                AddPrimitive(tSize, tPos, tEffectColor, tActiveTexture, tRegion, tPadding, pVD, pCD, pTD, pID);

                //↗
                tPos.x = tCenter.x - 1;
                tPos.y = tCenter.y + 1;
                AddPrimitive(tSize, tPos, tEffectColor, tActiveTexture, tRegion, tPadding, pVD, pCD, pTD, pID);

                //↖
                tPos.x = tCenter.x + 1;
                tPos.y = tCenter.y + 1;
                AddPrimitive(tSize, tPos, tEffectColor, tActiveTexture, tRegion, tPadding, pVD, pCD, pTD, pID);
            }
        }
        // The main fan uses the full colour and the unshifted centre. It is always added after any
        // effect copies.
        AddPrimitive(tSize, tCenter, tColor, tActiveTexture, tRegion, tPadding, pVD, pCD, pTD, pID);

        // All copies share one vertex, colour, UV and index array, so the shape and its effects
        // form a single mesh.
        UpdateMesh(pVD.ToArray(), pCD.ToArray(), pTD.ToArray(), pID.ToArray(), mOperation, mInterpolationFactor * tLerp);
    }

    /// <summary>
    /// Appends one triangle fan for the current start, end and direction to the shared lists.
    /// Perimeter points are worked out in a local box with y pointing down, then turned into
    /// vertices around the centre. Each triangle uses two consecutive perimeter points plus the
    /// centre, so N points give N-1 triangles.
    /// </summary>
    private void AddPrimitive(Vector2 tSize, Vector2 tCenter, Color32 tColor, Texture tActiveTexture, Rect tRegion, RectOffset tPadding, List<Vector3> pVD, List<Color32> pCD, List<Vector2> pTD, List<int> pID)
    {
        float startPosition = mStartPosition;
        float endPosition = mEndPosition;
        int direction = (int)mDirection;

        // C# % keeps the sign, hence the +1 step: -0.25 % 1 is -0.25 and becomes 0.75.
        startPosition = startPosition % 1;
        if (startPosition < 0) startPosition = startPosition + 1;

        endPosition = endPosition % 1;
        if (endPosition < 0) endPosition = endPosition + 1;

        // Equal ends mean a full turn when walking Right (the walk goes all the way round), but
        // nothing is drawn for Left. For example start 0 and end 1 both wrap to 0.
        if (startPosition == endPosition && direction < 0) return;

        float halfW = tSize.x * 0.5f;
        float halfH = tSize.y * 0.5f;
        float LEFT = -halfW, RIGHT = halfW, TOP = -halfH, BOTTOM = halfH;

        // Padding is scaled from pixels to drawn size. For size 100, region width 80 and 10 pixels
        // of padding on each side, LEFT = -50 + 100*10/100 = -40 and RIGHT becomes 40.
        LEFT = LEFT + (tSize.x * tPadding.left) / (tRegion.width + tPadding.horizontal);
        RIGHT = RIGHT - (tSize.x * tPadding.right) / (tRegion.width + tPadding.horizontal);
        TOP = TOP + (tSize.y * tPadding.top) / (tRegion.height + tPadding.vertical);
        BOTTOM = BOTTOM - (tSize.y * tPadding.bottom) / (tRegion.height + tPadding.vertical);

        // Sixteen slots: the even ones are fixed points at multiples of 0.125 (top middle,
        // top-right corner, right middle, bottom-right, bottom middle, bottom-left, left middle,
        // top-left in GetPosition). The odd ones are open spans between them, where the point is
        // computed from the angle. Values outside [0,1) match nothing and keep index 0.
        int startIndex = 0;
        if (startPosition == 0f) { startIndex = 0; }                                                //上-中
        else if (startPosition > 0 && startPosition < 0.125f) { startIndex = 1; }                   //上-左
        else if (startPosition == 0.125f) { startIndex = 2; }                                       //左上
        else if (startPosition > 0.125f && startPosition < 0.25f) { startIndex = 3; }               //左
        else if (startPosition == 0.25f) { startIndex = 4; }                                        //左下
        else if (startPosition > 0.25f && startPosition < 0.375f) { startIndex = 5; }               //下-左
        else if (startPosition == 0.375f) { startIndex = 6; }                                       //下-中
        else if (startPosition > 0.375f && startPosition < 0.5f) { startIndex = 7; }                //下-右
        else if (startPosition == 0.5f) { startIndex = 8; }                                         //右下
        else if (startPosition > 0.5f && startPosition < 0.625f) { startIndex = 9; }                //右
        else if (startPosition == 0.625f) { startIndex = 10; }                                      //右上
        else if (startPosition > 0.625f && startPosition < 0.75f) { startIndex = 11; }              //上-右
        else if (startPosition == 0.75f) { startIndex = 12; }                                       //上-中
        else if (startPosition > 0.75f && startPosition < 0.875f) { startIndex = 13; }              //上-左
        else if (startPosition == 0.875f) { startIndex = 14; }                                      //左上
        else if (startPosition > 0.875f && startPosition < 1f) { startIndex = 15; }                 //左

        int endIndex = 0;
        if (endPosition == 0f) { endIndex = 0; }                                                    //上-中
        else if (endPosition > 0 && endPosition < 0.125f) { endIndex = 1; }                         //上-左
        else if (endPosition == 0.125f) { endIndex = 2; }                                           //左上
        else if (endPosition > 0.125f && endPosition < 0.25f) { endIndex = 3; }                     //左
        else if (endPosition == 0.25f) { endIndex = 4; }                                            //左下
        else if (endPosition > 0.25f && endPosition < 0.375f) { endIndex = 5; }                     //下-左
        else if (endPosition == 0.375f) { endIndex = 6; }                                           //下-中
        else if (endPosition > 0.375f && endPosition < 0.5f) { endIndex = 7; }                      //下-右
        else if (endPosition == 0.5f) { endIndex = 8; }                                             //右下
        else if (endPosition > 0.5f && endPosition < 0.625f) { endIndex = 9; }                      //右
        else if (endPosition == 0.625f) { endIndex = 10; }                                          //右上
        else if (endPosition > 0.625f && endPosition < 0.75f) { endIndex = 11; }                    //上-右
        else if (endPosition == 0.75f) { endIndex = 12; }                                           //上-中
        else if (endPosition > 0.75f && endPosition < 0.875f) { endIndex = 13; }                    //上-左
        else if (endPosition == 0.875f) { endIndex = 14; }                                          //左上
        else if (endPosition > 0.875f && endPosition < 1f) { endIndex = 15; }                       //左

        List<Vector2> pos = new List<Vector2>();

        // Left is drawn as the clockwise walk from end to start. For example start 0 and end 0.75
        // swap to 12 and 0, which covers the top-left quarter.
        if (direction < 0)
        {
            int tem = startIndex;
            startIndex = endIndex;
            endIndex = tem;

            float tem2 = startPosition;
            startPosition = endPosition;
            endPosition = tem2;
        }

        // The first perimeter point is always the exact (angle-derived) start. The end is added
        // with its exact position too; only the fixed points in between come from even slots.
        pos.Add(GetPosition(startIndex, startPosition, LEFT, TOP, RIGHT, BOTTOM));

        // If both ends fall in the same odd slot with the end ahead of the start, the arc is a
        // single triangle. Otherwise the walk steps slot by slot toward endIndex.
        if (endIndex == startIndex && endPosition > startPosition)
        {
            pos.Add(GetPosition(endIndex, endPosition, LEFT, TOP, RIGHT, BOTTOM));
        }
        else
        {
            int tem = startIndex;
            int i;
            // Since endIndex is in 0..15, the stepping reaches it within 16 steps, so the loop
            // always ends through the break. A start index equal to the end index (except the
            // single-triangle case) goes once all the way round.
            for (i = 0; i <= 16; i++)
            {
                tem = (tem + 1 + 16) % 16;
                if (tem == endIndex)
                {
                    pos.Add(GetPosition(endIndex, endPosition, LEFT, TOP, RIGHT, BOTTOM));
                    break;
                }
                // Odd slots are skipped because they are straight-edge spans: only the fixed even
                // points bend the outline. For example start 0 and end 0.3 on 100x100 adds
                // (50,-50) at slot 2, (50,0) at slot 4, then the end at slot 5, giving 3
                // triangles.
                if (tem % 2 == 0) pos.Add(GetPosition(tem, 0, LEFT, TOP, RIGHT, BOTTOM));
            }
        }

        //UV坐标计算
        float pTexW = tActiveTexture.width;
        float pTexH = tActiveTexture.height;

        // The region is in pixels from the texture's top-left corner. Dividing by the texture size
        // gives 0..1 UVs, and reverseX or reverseY mirror the image by swapping the bounds.
        float fLeft, fRight;
        if (!mReverseX)
        {
            fLeft = tRegion.xMin / pTexW;
            fRight = tRegion.xMax / pTexW;
        }
        else
        {
            fRight = tRegion.xMin / pTexW;
            fLeft = tRegion.xMax / pTexW;
        }


        float fTop, fBottom;
        if (!mReverseY)
        {
            // Subtracting from 1 flips the pixel rows, which count down from the top, into UV v,
            // which counts up from the bottom.
            fTop = 1f - tRegion.yMin / pTexH;
            fBottom = 1f - tRegion.yMax / pTexH;
        }
        else
        {
            fBottom = 1f - tRegion.yMin / pTexH;
            fTop = 1f - tRegion.yMax / pTexH;
        }

        // The fan's centre vertex always samples the middle of the UV rectangle.
        float fcenterX = (fLeft + fRight) * 0.5f;
        float fcenterY = (fTop + fBottom) * 0.5f;

        //修改顶点
        int _posCount = pos.Count;
        int count;

        // Shifts the fan so that the pivot lands on the origin. With pivot (0,0) on 100x100,
        // cx=cy=50, so x runs 0..100 and the negated y runs 0..-100: the top-left corner sits at
        // the pivot.
        float cx = halfW - tCenter.x;
        float cy = halfH - tCenter.y;

        int i2;
        for (i2 = 0; i2 < _posCount - 1; i2++)
        {

            count = pVD.Count;

            float _x1 = pos[i2].x;
            float _y1 = pos[i2].y;
            float _x2 = pos[i2 + 1].x;
            float _y2 = pos[i2 + 1].y;

            // y is negated because the local box grows downward while the mesh's y grows upward.
            // The third vertex of each triangle is the fan centre.
            pVD.Add(new Vector3(_x1 + cx, -(_y1 + cy), 0f));
            pVD.Add(new Vector3(_x2 + cx, -(_y2 + cy), 0f));
            pVD.Add(new Vector3(cx, -cy, 0f));

            pCD.Add(tColor);
            pCD.Add(tColor);
            pCD.Add(tColor);

            // Each point is normalised inside the padded box, then mapped linearly onto the UV
            // bounds, so padding stretches the region over the inset area.
            float _u1 = (_x1 - LEFT) / (RIGHT - LEFT);
            float _v1 = (_y1 - TOP) / (BOTTOM - TOP);
            float _u2 = (_x2 - LEFT) / (RIGHT - LEFT);
            float _v2 = (_y2 - TOP) / (BOTTOM - TOP);

            float t_u1 = (fRight - fLeft) * _u1 + fLeft;
            float t_v1 = (fBottom - fTop) * _v1 + fTop;
            float t_u2 = (fRight - fLeft) * _u2 + fLeft;
            float t_v2 = (fBottom - fTop) * _v2 + fTop;


            pTD.Add(new Vector2(t_u1, t_v1));
            pTD.Add(new Vector2(t_u2, t_v2));
            pTD.Add(new Vector2(fcenterX, fcenterY));

            // Indices are taken from the list length before this triangle's vertices were added,
            // so they stay correct when several fans share the lists.
            pID.Add(count);
            pID.Add(count + 1);
            pID.Add(count + 2);
        }
    }

    /// <summary>
    /// Maps a slot and a turn fraction to a point on the box (x0=LEFT, y0=TOP, x1=RIGHT, y1=BOTTOM,
    /// y down). Even IDs return fixed corners or edge midpoints. Odd IDs intersect the ray at angle
    /// per*2π, clockwise from straight up, with the edge they lie on, using tan or its reciprocal.
    /// For a square these odd points meet the corners exactly at the eighth marks. IDs outside
    /// 0..15 give the zero vector.
    /// </summary>
    private Vector2 GetPosition(int ID, float per, float x0, float y0, float x1, float y1)
    {
        if (ID == 0)
        {
            return new Vector2(0f, y0);
        }
        else if (ID == 1)
        {
            // For example per 0.1 on a 100x100 box: angle 36°, sin/-cos ≈ -0.727, so X0 = -50 *
            // -0.727 ≈ 36.3, giving (36.3,-50) on the top edge to the right of centre.
            float angle = per * 2f * Mathf.PI;
            float angle_sin = Mathf.Sin(angle);
            float angle_cos = -Mathf.Cos(angle);

            float X0 = y0 * angle_sin / angle_cos;

            return new Vector2(X0, y0);
        }
        else if (ID == 2)
        {
            return new Vector2(x1, y0);
        }
        else if (ID == 3)
        {
            float angle = per * 2f * Mathf.PI;                      //Unity中Y方向 != 实际角度方向
            float angle_sin = Mathf.Sin(angle);
            float angle_cos = -Mathf.Cos(angle);

            float Y0 = x1 * angle_cos / angle_sin;

            return new Vector2(x1, Y0);
        }
        else if (ID == 4)
        {
            return new Vector2(x1, 0f);
        }
        else if (ID == 5)
        {
            float angle = per * 2f * Mathf.PI;
            float angle_sin = Mathf.Sin(angle);
            float angle_cos = -Mathf.Cos(angle);

            float Y0 = x1 * angle_cos / angle_sin;

            return new Vector2(x1, Y0);
        }
        else if (ID == 6)
        {
            return new Vector2(x1, y1);
        }
        else if (ID == 7)
        {
            float angle = per * 2f * Mathf.PI;
            float angle_sin = Mathf.Sin(angle);
            float angle_cos = -Mathf.Cos(angle);

            float X0 = y1 * angle_sin / angle_cos;

            return new Vector2(X0, y1);
        }
        else if (ID == 8)
        {
            return new Vector2(0f, y1);
        }
        else if (ID == 9)
        {
            float angle = per * 2f * Mathf.PI;
            float angle_sin = Mathf.Sin(angle);
            float angle_cos = -Mathf.Cos(angle);

            float X0 = y1 * angle_sin / angle_cos;

            return new Vector2(X0, y1);
        }
        else if (ID == 10)
        {
            return new Vector2(x0, y1);
        }
        else if (ID == 11)
        {
            float angle = per * 2f * Mathf.PI;
            float angle_sin = Mathf.Sin(angle);
            float angle_cos = -Mathf.Cos(angle);

            float Y0 = x0 * angle_cos / angle_sin;

            return new Vector2(x0, Y0);

        }
        else if (ID == 12)
        {
            return new Vector2(x0, 0f);
        }
        else if (ID == 13)
        {
            float angle = per * 2f * Mathf.PI;
            float angle_sin = Mathf.Sin(angle);
            float angle_cos = -Mathf.Cos(angle);

            float Y0 = x0 * angle_cos / angle_sin;

            return new Vector2(x0, Y0);
        }
        else if (ID == 14)
        {
            return new Vector2(x0, y0);
        }
        else if (ID == 15)
        {
            float angle = per * 2f * Mathf.PI;
            float angle_sin = Mathf.Sin(angle);
            float angle_cos = -Mathf.Cos(angle);

            float X0 = y0 * angle_sin / angle_cos;

            return new Vector2(X0, y0);
        }
        return Vector2.zero;
    }


    /// <summary>
    /// The layout arguments used for the last mesh. OnViewLateUpdate compares against these to
    /// decide whether the incoming frame arguments force a rebuild.
    /// </summary>
    private Vector2 mMeshSize = Vector2.zero;
    private Vector2 mMeshCenter = Vector2.one;
    private float mMeshAlpha = 1f;
    private float mMeshGamma = 1f;
    private float mMeshLerp = 1f;


    #region UIEvent

    /// <summary>
    /// Sizes the shape to a quarter of the smaller screen dimension (for example 1080 on a
    /// 1920x1080 screen gives 270x270), centres it, and points it at the blank texture with a 4x4
    /// region. Size is left alone if the screen size is zero.
    /// </summary>
    protected internal override void SetDefault()
    {
        Vector2 screen = GetScreenSize();
        if (screen != Vector2.zero)
        {
            float w = screen.x;
            if (screen.y < screen.x) w = screen.y;
            size = new Vector2(w * 0.25f, w * 0.25f);
        }
        AlignmentCenter();
        AnchorCenter();

        texture = Resources.Load("Textures/ZUIBlank") as Texture;
        region = new Rect(0, 0, 4, 4);
        padding = new RectOffset();
    }

    /// <summary>
    /// 组件绘制图形会影响批次
    /// ZUIArc与ZUISprite因为材质共享的关系不影响批次
    /// </summary>
    protected internal override void OnViewStart()
    {
    }

    /// <summary>
    /// Called with the current layout. The material is updated on every call. The mesh is rebuilt
    /// only if a property setter flagged it or if any layout argument differs from the cached ones.
    /// </summary>
    protected internal override void OnViewLateUpdate(ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
    {
        int tOperation;
        // Multiplication maps to material mode 0, and every other operation maps to 1.
        if (mOperation == ZUIOperation.Multiplication)
        {
            tOperation = 0;
        }else
        {
            tOperation = 1;
        }

        UpdateMaterial(tScreen, GetActiveTexture(), mShader, tOperation, mGrayscale, mAdditionalShader, false);

        // Any changed argument forces a rebuild and replaces all five cached values, so the next
        // call compares against this frame.
        if (mMeshSize != tSize
            || mMeshCenter != tCenter
            || mMeshAlpha != tAlpha
            || mMeshGamma != tGamma
            || mMeshLerp != tLerp)
        {
            refreshMesh = true;
            mMeshSize = tSize;
            mMeshCenter = tCenter;
            mMeshAlpha = tAlpha;
            mMeshGamma = tGamma;
            mMeshLerp = tLerp;
        }

        // The flag is cleared only after CreateMesh has run, so changes made by setters between
        // frames are picked up on the next call.
        if (refreshMesh)
        {
            CreateMesh(tSize, tCenter, tAlpha, tGamma, tLerp);
            refreshMesh = false;
        }
    }



    /// <summary>
    /// A standalone texture wins. Otherwise the atlas's texture is used, and null is returned when
    /// neither gives one, which makes CreateMesh draw nothing.
    /// </summary>
    private Texture GetActiveTexture()
    {
        Texture tActiveTexture = null;

        if (mTexture != null) tActiveTexture = mTexture;
        else if (mAtlas != null)
        {
            if (mAtlas.texture != null)
            {
                tActiveTexture = mAtlas.texture;
            }
            else if (mTexture != null)
            {
                tActiveTexture = mTexture;
            }
        }
        return tActiveTexture;
    }

    /// <summary>
    /// Returns true and writes the pixel region and padding to use. Returns false, leaving both
    /// arguments untouched, when there is no texture and the atlas has no name or no matching
    /// source.
    /// </summary>
    private bool GetActiveUV(ref Rect rRegion, ref RectOffset rPadding)
    {
        if (mAtlas == null && mTexture == null) return false;

        if (mTexture != null)
        {
            rRegion = mRegion;
            rPadding = mPadding;
            return true;
        }

        if (!string.IsNullOrEmpty(mSourceName))
        {
            ZUIAtlas.ZUISource source = mAtlas.Get(mSourceName, ref sourceIndex);
            if (source != null)
            {
                Rect sourceRegion = source.region;

                float x = sourceRegion.x;
                float y = sourceRegion.y;
                float w = sourceRegion.width;
                float h = sourceRegion.height;

                // mRegion acts as a sub-rectangle of the source. For example a source
                // (100,200,64,64) with mRegion (8,8,32,0) gives x=108, y=208, width trimmed from
                // 56 to 32, and height 56, because a zero height doesn't trim.
                x = x + mRegion.x;
                y = y + mRegion.y;

                w = w - mRegion.x;
                h = h - mRegion.y;

                if (mRegion.width > 0 && mRegion.width < w) w = mRegion.width;
                if (mRegion.height > 0 && mRegion.height < h) h = mRegion.height;

                sourceRegion.x = x;
                sourceRegion.y = y;
                sourceRegion.width = w;
                sourceRegion.height = h;

                rRegion = sourceRegion;
                rPadding = source.padding;
                return true;
            }
        }

        return false;
    }
    #endregion


    /// <summary>
    /// 使用空白图片DEBUG
    /// </summary>
    public bool LoadBlankTexture()
    {
        // If the load fails after a texture was set, the setter clears the texture and atlas and
        // this returns false. Otherwise the region is reset to the full texture.
        texture = Resources.Load("Textures/ZUIBlank") as Texture;
        if (mTexture == null) return false;

        atlas = null;
        region = new Rect(0, 0, texture.width, texture.height);
        return true;
    }

    public virtual Texture LoadTexture(string tPath)
    {
        return LoadTexture(tPath, 0, 0);
    }

    /// <summary>
    /// Returns null for an empty path or a failed load. A failed load clears an existing standalone
    /// texture and its atlas state, but changes nothing when no texture was set.
    /// </summary>
    public virtual Texture LoadTexture(string tPath, float w, float h)
    {
        if (string.IsNullOrEmpty(tPath)) return null;

        // Loads through Unity's Resources folder, so the path is relative to a Resources directory
        // and has no file extension.
        texture = Resources.Load(tPath) as Texture;
        if (mTexture == null) return null;

        float sizeWidth;
        if (w > 0f)
        {
            sizeWidth = w;
        }
        else
        {
            sizeWidth = mTexture.width;
        }


        float sizeHeight;
        
        if (h > 0f)
        {
            sizeHeight = h;
        }
        else
        {
            sizeHeight = mTexture.height;
        }

        size = new Vector2(sizeWidth, sizeHeight);
        // The region follows the requested size, not the texture: w=50 on a 100-pixel-wide texture
        // samples only its left half.
        region = new Rect(0, 0, sizeWidth, sizeHeight);

        return mTexture;
    }

}
