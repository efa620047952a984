/*
 * Draws a textured rectangle as a grid of cells whose vertex colours blend from a start colour to
 * an end colour along a sweep that runs across columns, across rows or outward from the centre,
 * and can animate that sweep over time. The image comes either from a texture with a pixel region
 * or from an atlas entry looked up by name, and setting one clears the other. Property setters
 * only store values and raise refreshMesh. The per-frame OnViewLateUpdate updates the material,
 * advances any running animation through state, and calls CreateMesh when a flag or a view
 * parameter has changed. Play sets delay, duration and the state range and turns on execute, and
 * the late update then drives the animation until the end state is reached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds serialized settings for the image, colours and sweep, plus private caches for the
/// animation and for the view parameters last used to build the mesh.
/// </summary>
public class ZUIGridEffect : ZUIRenderer
{
	[SerializeField]
	[HideInInspector]
	protected ZUIAtlas mAtlas;
	[HideInInspector]
	[SerializeField]
	protected Texture mTexture;
	[HideInInspector]
	[SerializeField]
	protected Shader mShader;
	[SerializeField]
	[HideInInspector]
	protected ZUIRenderer.ZUIOperation mOperation;
	[HideInInspector]
	[SerializeField]
	protected bool mGrayscale;
	[HideInInspector]
	[SerializeField]
	protected bool mAdditiveShader;
	[SerializeField]
	[HideInInspector]
	public int sourceIndex;
	[SerializeField]
	[HideInInspector]
	protected bool mImagePreview = true;
	[SerializeField]
	[HideInInspector]
	protected string mSourceName = string.Empty;
	[HideInInspector]
	[SerializeField]
	protected Rect mRegion = new Rect(0f, 0f, 1f, 1f);
	[SerializeField]
	[HideInInspector]
	protected bool mReverseX;
	[SerializeField]
	[HideInInspector]
	protected bool mReverseY;
	[SerializeField]
	[HideInInspector]
	protected Color32 mStartColor = new Color32(0, 0, 0, 255);
	[HideInInspector]
	[SerializeField]
	protected Color32 mEndColor = new Color32(0, 0, 0, 0);
	[SerializeField]
	[HideInInspector]
	protected ZUIGridEffect.ZUIType mType = ZUIGridEffect.ZUIType.Out;
	[SerializeField]
	[HideInInspector]
	protected Vector2 mGrid = new Vector2(5f, 5f);
	[HideInInspector]
	[SerializeField]
	protected float mInterpolationFactor = 1f;
	[SerializeField]
	[HideInInspector]
	protected float mPhase = 0.1f;
	[HideInInspector]
	[SerializeField]
	protected float mState = 0.5f;
	[SerializeField]
	[HideInInspector]
	protected bool mExecute;
	[SerializeField]
	[HideInInspector]
	protected float mDelay;
	[SerializeField]
	[HideInInspector]
	protected float mDuration = 0.5f;
	[HideInInspector]
	[SerializeField]
	protected float mStateStart;
	[SerializeField]
	[HideInInspector]
	protected float mStateEnd = 1f;
	/// <summary>
	/// 0 means the animation still has to start its timer, 1 means it is running.
	/// </summary>
	private int mAnimeState;
	/// <summary>
	/// Size, centre, alpha, gamma and lerp from the last late update; any difference from the
	/// incoming values forces a rebuild.
	/// </summary>
	private Vector2 mMeshSize = Vector2.zero;
	private Vector2 mMeshCenter = Vector2.one;
	private float mMeshAlpha = 1f;
	private float mMeshGamma = 1f;
	private float mMeshLerp = 1f;
	private ZUITimer mTimer = new ZUITimer();
	public ZUIAtlas atlas
	{
		get
		{
			return this.mAtlas;
		}
		set
		{
			if (this.mAtlas != value)
			{
				this.mAtlas = value;
				// Switching atlas drops the direct texture and zeroes the region so
				// GetActiveTexture and GetActiveUV resolve through the new atlas.
				this.sourceName = string.Empty;
				this.mTexture = null;
				this.region = default(Rect);
				this.refreshMesh = true;
			}
		}
	}
	public void SetAtlas(ZUIAtlas tAtlas)
	{
		this.atlas = tAtlas;
	}
	/// <summary>
	/// The name is applied only when tAtlas is non-null.
	/// </summary>
	public void SetAtlas(ZUIAtlas tAtlas, string tSourceName)
	{
		this.atlas = tAtlas;
		if (tAtlas != null)
		{
			this.sourceName = tSourceName;
		}
	}
	public Texture texture
	{
		get
		{
			return this.mTexture;
		}
		set
		{
			if (this.mTexture != value)
			{
				this.mTexture = value;
				// A new texture takes its full pixel size as region, e.g. a 256 by 128 texture
				// gives (0,0,256,128); a null texture keeps the old region.
				if (this.mTexture != null)
				{
					this.region = new Rect(0f, 0f, (float)this.mTexture.width, (float)this.mTexture.height);
				}
				this.mAtlas = null;
				this.sourceName = string.Empty;
				this.refreshMesh = true;
			}
		}
	}
	public void SetTexture(Texture tTexture)
	{
		this.SetTexture(tTexture, 0f, 0f);
	}
	/// <summary>
	/// A width or height of zero or less falls back to the texture's pixel size, so a 256 by 128
	/// texture with w 100 and h 0 gives size (100,128); a null texture returns before size is
	/// touched.
	/// </summary>
	public void SetTexture(Texture tTexture, float w, float h)
	{
		this.texture = tTexture;
		if (tTexture == null)
		{
			return;
		}
		float x;
		if (w > 0f)
		{
			x = w;
		}
		else
		{
			x = (float)this.mTexture.width;
		}
		float y;
		if (h > 0f)
		{
			y = h;
		}
		else
		{
			y = (float)this.mTexture.height;
		}
		this.size = new Vector2(x, y);
	}
	public Shader shader
	{
		get
		{
			return this.mShader;
		}
		set
		{
			if (this.mShader != value)
			{
				this.mShader = value;
				this.refreshMesh = true;
			}
		}
	}
	public void SetShader(Shader tShader)
	{
		this.shader = tShader;
	}
	/// <summary>
	/// Returns false and keeps the current shader when the path is empty or Shader.Find returns
	/// null.
	/// </summary>
	public bool SetShader(string tShaderPath)
	{
		if (string.IsNullOrEmpty(tShaderPath))
		{
			return false;
		}
		Shader shader = Shader.Find(tShaderPath);
		if (shader == null)
		{
			return false;
		}
		this.shader = shader;
		return true;
	}
	public ZUIRenderer.ZUIOperation operation
	{
		get
		{
			return this.mOperation;
		}
		set
		{
			if (this.mOperation != value)
			{
				this.mOperation = value;
				this.refreshMesh = true;
			}
		}
	}
	public void SetOperation(ZUIRenderer.ZUIOperation tOperation)
	{
		this.operation = tOperation;
	}
	public float interpolationFactor
	{
		get
		{
			return this.mInterpolationFactor;
		}
		set
		{
			if (this.mInterpolationFactor != value)
			{
				this.mInterpolationFactor = value;
				this.refreshMesh = true;
			}
		}
	}
	public void SetInterpolationFactor(float tFactor)
	{
		this.interpolationFactor = tFactor;
	}
	public bool grayscale
	{
		get
		{
			return this.mGrayscale;
		}
		set
		{
			if (this.mGrayscale != value)
			{
				this.mGrayscale = value;
				this.refreshMesh = true;
			}
		}
	}
	public bool additiveShader
	{
		get
		{
			return this.mAdditiveShader;
		}
		set
		{
			if (this.mAdditiveShader != value)
			{
				this.mAdditiveShader = value;
				this.refreshMesh = true;
			}
		}
	}
	public bool imagePreview
	{
		get
		{
			return this.mImagePreview;
		}
		set
		{
			this.mImagePreview = value;
		}
	}
	public virtual string sourceName
	{
		get
		{
			return this.mSourceName;
		}
		set
		{
			// Null on either side is treated as an empty string so Equals never runs on null.
			string tSourceName = value;
			if (tSourceName == null)
			{
				tSourceName = string.Empty;
			}
			if (this.mSourceName == null)
			{
				this.mSourceName = string.Empty;
			}
			if (!this.mSourceName.Equals(tSourceName))
			{
				this.mSourceName = tSourceName;
				this.refreshMesh = true;
			}
		}
	}
	public void SetSourceName(string tSourceName)
	{
		this.sourceName = tSourceName;
	}
	public virtual Rect region
	{
		get
		{
			return this.mRegion;
		}
		set
		{
			if (this.mRegion != value)
			{
				this.mRegion = value;
				this.refreshMesh = true;
			}
		}
	}
	public virtual bool reverseX
	{
		get
		{
			return this.mReverseX;
		}
		set
		{
			if (this.mReverseX != value)
			{
				this.mReverseX = value;
				this.refreshMesh = true;
			}
		}
	}
	public virtual bool reverseY
	{
		get
		{
			return this.mReverseY;
		}
		set
		{
			if (this.mReverseY != value)
			{
				this.mReverseY = value;
				this.refreshMesh = true;
			}
		}
	}
	public Color32 startColor
	{
		get
		{
			return this.mStartColor;
		}
		set
		{
			if (!this.mStartColor.Equals(value))
			{
				this.mStartColor = value;
				this.refreshMesh = true;
			}
		}
	}
	public Color32 endColor
	{
		get
		{
			return this.mEndColor;
		}
		set
		{
			if (!this.mEndColor.Equals(value))
			{
				this.mEndColor = value;
				this.refreshMesh = true;
			}
		}
	}
	public void SetColor(float tR, float tG, float tB, float tA)
	{
		this.SetColor(new Color(tR, tG, tB, tA));
	}
	/// <summary>
	/// Unpacks ARGB with alpha in the top byte: 0x80FF0000 gives red 255, green 0, blue 0, alpha
	/// 128.
	/// </summary>
	public void SetColor(uint tARGB)
	{
		this.SetColor(new Color32((byte)(tARGB >> 16 & 255u), (byte)(tARGB >> 8 & 255u), (byte)(tARGB & 255u), (byte)(tARGB >> 24 & 255u)));
	}
	public void SetColor(Color tColor)
	{
		this.startColor = tColor;
		this.endColor = tColor;
	}
	public void SetColor(float tRO, float tGO, float tBO, float tAO, float tRI, float tGI, float tBI, float tAI)
	{
		this.SetColor(new Color(tRO, tGO, tBO, tAO), new Color(tRI, tGI, tBI, tAI));
	}
	/// <summary>
	/// Same ARGB layout as the single-value overload, for the start colour then the end colour.
	/// </summary>
	public void SetColor(uint tARGBO, uint tARGBI)
	{
		this.SetColor(new Color32((byte)(tARGBO >> 16 & 255u), (byte)(tARGBO >> 8 & 255u), (byte)(tARGBO & 255u), (byte)(tARGBO >> 24 & 255u)), new Color32((byte)(tARGBI >> 16 & 255u), (byte)(tARGBI >> 8 & 255u), (byte)(tARGBI & 255u), (byte)(tARGBI >> 24 & 255u)));
	}
	public void SetColor(Color tColorS, Color tColorE)
	{
		this.startColor = tColorS;
		this.endColor = tColorE;
	}
	public Vector2 grid
	{
		get
		{
			return this.mGrid;
		}
		set
		{
			// Values below 1 on either axis are ignored; accepted values are truncated, so (3.7,
			// 2) is stored as (3, 2).
			if (this.mGrid != value && value.x >= 1f && value.y >= 1f)
			{
				this.mGrid.x = (int)value.x;
				this.mGrid.y = (int)value.y;
				this.refreshMesh = true;
			}
		}
	}
	public void SetGrid(float x, float y)
	{
		this.grid = new Vector2(x, y);
	}
	public ZUIGridEffect.ZUIType type
	{
		get
		{
			return this.mType;
		}
		set
		{
			if (this.mType != value)
			{
				this.mType = value;
				this.refreshMesh = true;
			}
		}
	}
	public void SetType(ZUIGridEffect.ZUIType tType)
	{
		this.type = tType;
	}
	public float phase
	{
		get
		{
			return this.mPhase;
		}
		set
		{
			// Clamped to [0,1]; the mesh is flagged only when the clamped value differs.
			float tPhase = value;
			if (tPhase < 0f)
			{
				tPhase = 0f;
			}
			else if (tPhase > 1f)
			{
				tPhase = 1f;
			}
			if (this.mPhase != tPhase)
			{
				this.mPhase = tPhase;
				this.refreshMesh = true;
			}
		}
	}
	public float state
	{
		get
		{
			return this.mState;
		}
		set
		{
			float tState = value;
			if (tState < 0f)
			{
				tState = 0f;
			}
			else if (tState > 1f)
			{
				tState = 1f;
			}
			if (this.mState != tState)
			{
				this.mState = tState;
				this.refreshMesh = true;
			}
		}
	}
	public void SetState(float tState)
	{
		this.state = tState;
	}
	public bool execute
	{
		get
		{
			return this.mExecute;
		}
		set
		{
			// Only a change takes effect: turning it on resets the animation so the next late
			// update restarts the timer from stateStart.
			if (this.mExecute != value)
			{
				this.mExecute = value;
				if (this.mExecute)
				{
					this.mAnimeState = 0;
				}
			}
		}
	}
	public float delay
	{
		get
		{
			return this.mDelay;
		}
		set
		{
			// Negative delays become zero; delay, duration and the state range only steer the
			// animation, so their setters don't flag the mesh.
			float tDelay = value;
			if (tDelay < 0f)
			{
				tDelay = 0f;
			}
			this.mDelay = tDelay;
		}
	}
	public void SetDelay(float tDelay)
	{
		this.delay = tDelay;
	}
	public float duration
	{
		get
		{
			return this.mDuration;
		}
		set
		{
			float tDuration = value;
			if (tDuration < 0f)
			{
				tDuration = 0f;
			}
			this.mDuration = tDuration;
		}
	}
	public void SetDuration(float tDuration)
	{
		this.duration = tDuration;
	}
	public float stateStart
	{
		get
		{
			return this.mStateStart;
		}
		set
		{
			// Clamped to [0,1] because the animation writes values between stateStart and stateEnd
			// into state.
			float tStateStart = value;
			if (tStateStart < 0f)
			{
				tStateStart = 0f;
			}
			else if (tStateStart > 1f)
			{
				tStateStart = 1f;
			}
			this.mStateStart = tStateStart;
		}
	}
	public void SetStateStart(float tStateStart)
	{
		this.stateStart = tStateStart;
	}
	public float stateEnd
	{
		get
		{
			return this.mStateEnd;
		}
		set
		{
			float tStateEnd = value;
			if (tStateEnd < 0f)
			{
				tStateEnd = 0f;
			}
			else if (tStateEnd > 1f)
			{
				tStateEnd = 1f;
			}
			this.mStateEnd = tStateEnd;
		}
	}
	public void SetStateEnd(float tStateEnd)
	{
		this.stateEnd = tStateEnd;
	}
	/// <summary>
	/// Rebuilds the mesh from scratch: clears the old one, lays out a vertex grid with colours from
	/// the sweep, triangulates it and hands the arrays to UpdateMesh. No mesh is left when the
	/// material isn't ready, no texture resolves, the stored size has a side of zero or less, alpha
	/// is zero, or the renderer is hidden.
	/// </summary>
	private void CreateMesh(Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{
		this.ClearMesh();
		Texture activeTexture = this.GetActiveTexture();
		if (!base.IsMaterial() || activeTexture == null)
		{
			return;
		}
		if (this.mSize.x <= 0f || this.mSize.y <= 0f)
		{
			return;
		}
		if (tAlpha == 0f)
		{
			return;
		}
		if (!this.mVisible || this.mHideMesh)
		{
			return;
		}
		// tCenter arrives as a fraction of the size; with size (200,100) and centre (0.5,0.5) the
		// bounds become left -100, right 100, top -50, bottom 50.
		tCenter.x = tCenter.x * tSize.x;
		tCenter.y = tCenter.y * tSize.y;
		List<Vector3> tVertices = new List<Vector3>();
		List<Color32> tColors = new List<Color32>();
		List<Vector2> tUVs = new List<Vector2>();
		List<int> tIndices = new List<int>();
		Color32 tStartColor = this.mStartColor;
		Color32 tEndColor = this.mEndColor;
		// View alpha scales only the alpha bytes, truncating, so 255 at 0.5 gives 127; gamma below
		// 1 likewise darkens the colour channels.
		if (tAlpha < 1f)
		{
			tStartColor.a = (byte)((float)tStartColor.a * tAlpha);
			tEndColor.a = (byte)((float)tEndColor.a * tAlpha);
		}
		if (tGamma < 1f)
		{
			tStartColor.r = (byte)((float)tStartColor.r * tGamma);
			tStartColor.g = (byte)((float)tStartColor.g * tGamma);
			tStartColor.b = (byte)((float)tStartColor.b * tGamma);
			tEndColor.r = (byte)((float)tEndColor.r * tGamma);
			tEndColor.g = (byte)((float)tEndColor.g * tGamma);
			tEndColor.b = (byte)((float)tEndColor.b * tGamma);
		}
		Rect tRegion = default(Rect);
		this.GetActiveUV(ref tRegion);
		float tLeft = -tCenter.x;
		float tTop = -tCenter.y;
		float tRight = tSize.x - tCenter.x;
		float tBottom = tSize.y - tCenter.y;
		float tUVLeft;
		float tUVTop;
		float tUVRight;
		float tUVBottom;
		float width = (float)activeTexture.width;
		float height = (float)activeTexture.height;
		// Reversing an axis swaps the UV ends, mirroring the image without moving any vertex.
		if (!this.mReverseX)
		{
			tUVLeft = tRegion.xMin / width;
			tUVRight = tRegion.xMax / width;
		}
		else
		{
			tUVRight = tRegion.xMin / width;
			tUVLeft = tRegion.xMax / width;
		}
		// The region's y counts from the top, so it is flipped with one minus y over height into
		// UV space.
		if (!this.mReverseY)
		{
			tUVTop = 1f - tRegion.yMin / height;
			tUVBottom = 1f - tRegion.yMax / height;
		}
		else
		{
			tUVBottom = 1f - tRegion.yMin / height;
			tUVTop = 1f - tRegion.yMax / height;
		}
		int tGridX = (int)this.mGrid.x;
		int tGridY = (int)this.mGrid.y;
		// Each grid count is doubled so both axes have an even number of cells and the centre
		// lines pass through vertices.
		int tCellsX = tGridX * 2;
		int tCellsY = tGridY * 2;
		float tCellWidth = (tRight - tLeft) / (float)tCellsX;
		float tCellHeight = (tBottom - tTop) / (float)tCellsY;
		float tCellUVWidth = (tUVRight - tUVLeft) / (float)tCellsX;
		float tCellUVHeight = (tUVBottom - tUVTop) / (float)tCellsY;
		int i;
		int j;
		float tSweepLength;
		float tSweepOffset;
		float tSweepPosition;
		float tSweepStep;
		float tBlend;
		if (this.mType == ZUIGridEffect.ZUIType.Left || this.mType == ZUIGridEffect.ZUIType.Right)
		{
			// Worked case for Right with 10 columns, phase 0.1 and state 0.5: length 2, offset 1,
			// so column i gets blend 0.1i; column 0 takes the end colour and column 10 the start
			// colour. Left starts at the full length and steps down, mirroring this.
			tSweepLength = 1f + this.mPhase * (float)tCellsX;
			tSweepOffset = tSweepLength * this.mState;
			if (this.mType == ZUIGridEffect.ZUIType.Left)
			{
				tSweepPosition = tSweepLength;
				tSweepStep = -this.mPhase;
			}
			else
			{
				tSweepPosition = 1f;
				tSweepStep = this.mPhase;
			}
			// Colours here depend only on the column, so they are computed once and reused for
			// every row.
			Color32[] tColumnColors = new Color32[tCellsX + 1];
			for (i = 0; i <= tCellsX; i++)
			{
				tBlend = tSweepPosition - tSweepOffset;
				if (tBlend < 0f)
				{
					tBlend = 0f;
				}
				else if (tBlend > 1f)
				{
					tBlend = 1f;
				}
				tColumnColors[i] = Color32.Lerp(tStartColor, tEndColor, 1f - tBlend);
				tSweepPosition += tSweepStep;
			}
			for (j = 0; j <= tCellsY; j++)
			{
				for (i = 0; i <= tCellsX; i++)
				{
					// Vertex y is negated, turning the top-down layout into upward y.
					tVertices.Add(new Vector3(tLeft + tCellWidth * (float)i, -(tTop + tCellHeight * (float)j), 0f));
					tColors.Add(tColumnColors[i]);
					tUVs.Add(new Vector2(tUVLeft + tCellUVWidth * (float)i, tUVTop + tCellUVHeight * (float)j));
				}
			}
		}
		else if (this.mType == ZUIGridEffect.ZUIType.Up || this.mType == ZUIGridEffect.ZUIType.Down)
		{
			// Same scheme as the column sweep, applied per row, with Up mirroring Down.
			tSweepLength = 1f + this.mPhase * (float)tCellsY;
			tSweepOffset = tSweepLength * this.mState;
			if (this.mType == ZUIGridEffect.ZUIType.Up)
			{
				tSweepPosition = tSweepLength;
				tSweepStep = -this.mPhase;
			}
			else
			{
				tSweepPosition = 1f;
				tSweepStep = this.mPhase;
			}
			for (j = 0; j <= tCellsY; j++)
			{
				tBlend = tSweepPosition - tSweepOffset;
				if (tBlend < 0f)
				{
					tBlend = 0f;
				}
				else if (tBlend > 1f)
				{
					tBlend = 1f;
				}
				Color32 tRowColor = Color32.Lerp(tStartColor, tEndColor, 1f - tBlend);
				for (i = 0; i <= tCellsX; i++)
				{
					tVertices.Add(new Vector3(tLeft + tCellWidth * (float)i, -(tTop + tCellHeight * (float)j), 0f));
					tColors.Add(tRowColor);
					tUVs.Add(new Vector2(tUVLeft + tCellUVWidth * (float)i, tUVTop + tCellUVHeight * (float)j));
				}
				tSweepPosition += tSweepStep;
			}
		}
		else
		{
			float tRadialSpan;
			if (tGridX >= tGridY)
			{
				// The radial span in cell units is the centre-to-corner distance of the grid,
				// so the sweep reaches the corners as well as the edge
				// midpoints.
				tRadialSpan = new Vector2((float)tGridX, (float)tGridY).magnitude;
			}
			else
			{
				tRadialSpan = new Vector2((float)tGridX, (float)tGridY).magnitude;
			}
			// Distances below count cells from the centre, so on a 5 by 5 grid a corner lies about
			// 7.07 cells out; Out starts at 1 and steps up with distance, while In starts at the
			// full length and steps down.
			tSweepLength = 1f + this.mPhase * tRadialSpan;
			tSweepOffset = tSweepLength * this.mState;
			if (this.mType == ZUIGridEffect.ZUIType.In)
			{
				tSweepPosition = tSweepLength;
				tSweepStep = -this.mPhase;
			}
			else
			{
				tSweepPosition = 1f;
				tSweepStep = this.mPhase;
			}
			float tMidX = (tLeft + tRight) * 0.5f;
			float tMidY = (tTop + tBottom) * 0.5f;
			for (j = 0; j <= tCellsY; j++)
			{
				for (i = 0; i <= tCellsX; i++)
				{
					float tVertexX = tLeft + tCellWidth * (float)i;
					float tVertexY = tTop + tCellHeight * (float)j;
					tVertices.Add(new Vector3(tVertexX, -tVertexY, 0f));
					// Dividing by the cell size makes distance count cells on each axis, so the
					// sweep follows the grid and forms an ellipse on a non-square rectangle.
					Vector2 tOffset = new Vector2(tVertexX - tMidX, tVertexY - tMidY);
					tOffset.x /= tCellWidth;
					tOffset.y /= tCellHeight;
					float tDistance = tOffset.magnitude;
					tBlend = tSweepPosition + tDistance * tSweepStep - tSweepOffset;
					if (tBlend < 0f)
					{
						tBlend = 0f;
					}
					else if (tBlend > 1f)
					{
						tBlend = 1f;
					}
					tColors.Add(Color32.Lerp(tStartColor, tEndColor, 1f - tBlend));
					tUVs.Add(new Vector2(tUVLeft + tCellUVWidth * (float)i, tUVTop + tCellUVHeight * (float)j));
				}
			}
		}
		// Walks the top-left vertex of each cell; the extra increment per row skips the last
		// vertex, since each row holds cellsX + 1 vertices.
		int tVertexIndex = 0;
		for (j = 0; j < tCellsY; j++)
		{
			for (i = 0; i < tCellsX; i++)
			{
				// Cells in the top-left and bottom-right quadrants split along the opposite
				// diagonal from the rest, so the triangulation mirrors across both centre lines
				// and colour interpolation stays symmetric.
				if ((i < tGridX && j < tGridY) || (i >= tGridX && j >= tGridY))
				{
					tIndices.Add(tVertexIndex);
					tIndices.Add(tVertexIndex + 1);
					tIndices.Add(tVertexIndex + tCellsX + 1);
					tIndices.Add(tVertexIndex + 1);
					tIndices.Add(tVertexIndex + tCellsX + 2);
					tIndices.Add(tVertexIndex + tCellsX + 1);
				}
				else
				{
					tIndices.Add(tVertexIndex);
					tIndices.Add(tVertexIndex + 1);
					tIndices.Add(tVertexIndex + tCellsX + 2);
					tIndices.Add(tVertexIndex);
					tIndices.Add(tVertexIndex + tCellsX + 2);
					tIndices.Add(tVertexIndex + tCellsX + 1);
				}
				tVertexIndex++;
			}
			tVertexIndex++;
		}
		// The view's lerp value scales the stored interpolation factor.
		this.UpdateMesh(tVertices.ToArray(), tColors.ToArray(), tUVs.ToArray(), tIndices.ToArray(), this.mOperation, this.mInterpolationFactor * tLerp);
	}
	/// <summary>
	/// Starts as a screen-sized, centred rectangle with a blank texture loaded from Resources and a
	/// 4 by 4 pixel region.
	/// </summary>
	protected internal override void SetDefault()
	{
		this.size = this.GetScreenSize();
		this.AlignmentCenter();
		this.AnchorCenter();
		this.texture = (Resources.Load("Textures/ZUIBlank") as Texture);
		this.region = new Rect(0f, 0f, 4f, 4f);
	}
	/// <summary>
	/// When the view starts during play with execute on, state snaps to stateStart and the timer
	/// restarts on the next late update.
	/// </summary>
	protected internal override void OnViewStart()
	{
		if (Application.isPlaying && this.mExecute)
		{
			this.mAnimeState = 0;
			this.state = this.stateStart;
		}
	}
	/// <summary>
	/// Runs each frame: refreshes the material, advances the animation, then rebuilds the mesh if a
	/// setter or a changed view parameter asked for it. The animation is advanced before the
	/// rebuild check so the new state is drawn in the same frame.
	/// </summary>
	protected internal override void OnViewLateUpdate(ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{
		int operation;
		// Only Multiplication maps to material operation 0; every other operation maps to 1.
		if (this.mOperation == ZUIRenderer.ZUIOperation.Multiplication)
		{
			operation = 0;
		}
		else
		{
			operation = 1;
		}
		base.UpdateMaterial(tScreen, this.GetActiveTexture(), this.mShader, operation, this.mGrayscale, this.mAdditiveShader, false);
		if (Application.isPlaying && this.mExecute)
		{
			// First frame of a run: state snaps to stateStart and the timer begins.
			if (this.mAnimeState == 0)
			{
				this.mAnimeState = 1;
				this.state = this.stateStart;
				this.mTimer.Start();
			}
			if (this.mAnimeState == 1)
			{
				// With delay 0.2, duration 0.5, start 0 and end 1: at 0.45 seconds the time past
				// the delay is 0.25, giving state 0.5; from 0.7 seconds state stays at 1 and the
				// run ends.
				float tElapsed = this.mTimer.GetTotal();
				if (tElapsed >= this.mDelay)
				{
					tElapsed -= this.mDelay;
					if (this.mDuration > 0f)
					{
						if (tElapsed >= this.mDuration)
						{
							tElapsed = this.mDuration;
							// mExecute is cleared directly, so mAnimeState stays 1 until a later
							// Play or execute = true resets it.
							this.mExecute = false;
						}
						this.state = (this.mStateEnd - this.mStateStart) * (tElapsed / this.mDuration) + this.mStateStart;
					}
					else
					{
						// A zero duration jumps straight to the end state once the delay has
						// passed.
						this.state = this.stateEnd;
						this.mExecute = false;
					}
				}
			}
		}
		if (this.mMeshSize != tSize || this.mMeshCenter != tCenter || this.mMeshAlpha != tAlpha || this.mMeshGamma != tGamma || this.mMeshLerp != tLerp)
		{
			this.refreshMesh = true;
			this.mMeshSize = tSize;
			this.mMeshCenter = tCenter;
			this.mMeshAlpha = tAlpha;
			this.mMeshGamma = tGamma;
			this.mMeshLerp = tLerp;
		}
		// The flag is cleared only after the rebuild, so setters called earlier in the frame are
		// drawn now.
		if (this.refreshMesh)
		{
			this.CreateMesh(tSize, tCenter, tAlpha, tGamma, tLerp);
			this.refreshMesh = false;
		}
	}
	/// <summary>
	/// A direct texture takes priority over the atlas; with neither, null is returned and
	/// CreateMesh draws nothing.
	/// </summary>
	private Texture GetActiveTexture()
	{
		Texture result = null;
		if (this.mTexture != null)
		{
			result = this.mTexture;
		}
		else if (this.mAtlas != null)
		{
			if (this.mAtlas.texture != null)
			{
				result = this.mAtlas.texture;
			}
			else if (this.mTexture != null)
			{
				result = this.mTexture;
			}
		}
		return result;
	}
	/// <summary>
	/// Fills rRegion in texture pixels: the stored region for a direct texture, otherwise the named
	/// atlas entry, found with sourceIndex passed by reference, falling back to the stored region
	/// when the name is null, equals "No Select" or the lookup returns null. With neither source it
	/// returns false and leaves rRegion untouched.
	/// </summary>
	private bool GetActiveUV(ref Rect rRegion)
	{
		if (this.mAtlas == null && this.mTexture == null)
		{
			return false;
		}
		if (this.mTexture != null)
		{
			rRegion = this.mRegion;
		}
		else
		{
			bool tFound = false;
			if (this.mSourceName != null && this.mSourceName != "No Select")
			{
				ZUIAtlas.ZUISource tSource = this.mAtlas.Get(this.mSourceName, ref this.sourceIndex);
				if (tSource != null)
				{
					rRegion = tSource.region;
					tFound = true;
				}
			}
			if (!tFound)
			{
				rRegion = this.mRegion;
			}
		}
		return true;
	}
	public void Play(float tDelay, float tDuration, float tStateStart, float tStateEnd)
	{
		this.Play(tDelay, tDuration, tStateStart, tStateEnd, this.mType);
	}
	/// <summary>
	/// Sets every animation parameter and turns execute on; if execute was already on, the running
	/// timer is not restarted.
	/// </summary>
	public void Play(float tDelay, float tDuration, float tStateStart, float tStateEnd, ZUIGridEffect.ZUIType tType)
	{
		this.delay = tDelay;
		this.duration = tDuration;
		this.stateStart = tStateStart;
		this.stateEnd = tStateEnd;
		this.type = tType;
		this.execute = true;
	}
	public bool IsPlaying()
	{
		return this.mExecute;
	}
	/// <summary>
	/// Stopping leaves state at its current value.
	/// </summary>
	public void Stop()
	{
		this.execute = false;
	}
	/// <summary>
	/// Up and Down sweep along rows, Left and Right along columns, In and Out radially from the
	/// centre.
	/// </summary>
	public enum ZUIType
	{
		Up,
		Left,
		Down,
		Right,
		In,
		Out
	}
}
