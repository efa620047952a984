/*
 * Draws a tile map: a grid of cells laid over the view, where each cell shows one chip cut from a
 * chip grid inside a texture region or atlas source, and each drawn cell becomes one quad. Every
 * visual setter only raises refreshMesh; OnViewLateUpdate later gathers the per-cell dirty flags
 * and changes in the view's size, center, alpha, gamma and lerp, then rebuilds through CreateMesh.
 * CreateMesh emits optional shadow or outline copies first and the main layer last, all through
 * AddPrimitive. Cells live row-major in mCell at index y * grid.x + x, and UpdateCell reallocates
 * them whenever the grid size changes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ZUIGridMap : ZUIRenderer
{
	[SerializeField][HideInInspector]
	protected ZUIAtlas mAtlas;
	[SerializeField][HideInInspector]
	protected Texture mTexture;
	[SerializeField][HideInInspector]
	protected Shader mShader;
	[SerializeField][HideInInspector]
	protected ZUIOperation mOperation;
	[SerializeField][HideInInspector]
	protected float mInterpolationFactor = 1;
	[SerializeField][HideInInspector]
	protected bool mGrayscale;
	[SerializeField][HideInInspector]
	protected bool mAdditiveShader;
	[SerializeField][HideInInspector]
	protected bool mImagePreview = true;
	/// <summary>
	/// Passed by ref to mAtlas.Get in GetActiveUV whenever an atlas source is looked up by name.
	/// </summary>
	[SerializeField][HideInInspector]
	public int sourceIndex;
	[SerializeField][HideInInspector]
	protected string mSourceName = string.Empty;
	/// <summary>
	/// Pixel rectangle inside the active texture; AddPrimitive divides it by the texture size to
	/// get UVs.
	/// </summary>
	[SerializeField][HideInInspector]
	protected Rect mRegion = new Rect(0.0f, 0.0f, 1, 1);
	[SerializeField][HideInInspector]
	protected bool mReverseX;
	[SerializeField][HideInInspector]
	protected bool mReverseY;
	[SerializeField][HideInInspector]
	protected Color32 mColor = new Color32(255, 255, 255, 255);
	[SerializeField][HideInInspector]
	protected ZUIEffectType mEffectType;
	[SerializeField][HideInInspector]
	protected Color32 mEffectColor = new Color32(0, 0, 0, 255);
	[SerializeField][HideInInspector]
	private Vector2 mShadowOffset = Vector2.one;
	/// <summary>
	/// Number of cells across and down; the setter truncates to whole numbers and ignores values
	/// below 1.
	/// </summary>
	[SerializeField][HideInInspector]
	protected Vector2 mGrid = new Vector2(5, 5);
	/// <summary>
	/// Number of chips the region is split into across and down; a cell's chipX/chipY index into
	/// this grid.
	/// </summary>
	[SerializeField][HideInInspector]
	protected Vector2 mChip = new Vector2(5, 5);
	/// <summary>
	/// Row-major cell array of length grid.x * grid.y, rebuilt by UpdateCell.
	/// </summary>
	[SerializeField][HideInInspector]
	private ZUICell[] mCell;
	[SerializeField][HideInInspector]
	private int mGridXSelector;
	[SerializeField][HideInInspector]
	private int mGridYSelector;
	/// <summary>
	/// View parameters from the last rebuild; OnViewLateUpdate compares against them to decide
	/// whether the mesh is stale.
	/// </summary>
	private Vector2 mMeshSize = Vector2.zero;
	private Vector2 mMeshCenter = Vector2.one;
	private float mMeshAlpha = 1;
	private float mMeshGamma = 1;
	private float mMeshLerp = 1;
	
	public ZUIAtlas atlas
	{
		get{ return mAtlas; }
		set
		{
			// Changing the atlas clears the texture, source name and region, because
			// GetActiveTexture prefers mTexture and would otherwise keep drawing the old image.
			if(mAtlas != value)
			{
				mAtlas = value;
				sourceName = string.Empty;
				mTexture = null;
				region = new Rect();
				refreshMesh = true;
			}
		}
	}
	
	public void SetAtlas(ZUIAtlas tAtlas){ atlas = tAtlas; }
	
	public void SetAtlas(ZUIAtlas tAtlas, string tSourceName)
	{
		atlas = tAtlas;
		if(tAtlas != null) sourceName = tSourceName;
	}
	
	public Texture texture
	{
		get{ return mTexture; }
		set
		{
			// A non-null texture resets the region to its full pixel size; a null texture keeps
			// the old region. Either way any atlas is dropped.
			if(mTexture != value)
			{
				mTexture = value;
				if(mTexture != null) region = new Rect(0, 0, mTexture.width, mTexture.height);
				mAtlas = null;
				sourceName = string.Empty;
				refreshMesh = true;
			}
		}
	}
	
	public void SetTexture(Texture tTexture){ SetTexture(tTexture, 0, 0); }
	/// <summary>
	/// A width or height of 0 or less falls back to the texture's pixel size, e.g. a 256x128
	/// texture with w = 0, h = 64 gives size (256, 64).
	/// </summary>
	public void SetTexture(Texture tTexture, float w, float h)
	{
		texture = tTexture;
		if(tTexture == null) return;
		float tSizeX;
		if(w > 0) tSizeX = w;
		else tSizeX = mTexture.width;
		float tSizeY;
		if(h > 0) tSizeY = h;
		else tSizeY = mTexture.height;
		size = new Vector2(tSizeX, tSizeY);
	}
	
	public Shader shader
	{
		get{ return mShader; }
		set
		{
			if(mShader != value)
			{
				mShader = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetShader(Shader tShader){ shader = tShader; }
	
	/// <summary>
	/// Returns false and keeps the current shader when the path is empty or Shader.Find returns
	/// null.
	/// </summary>
	public bool SetShader(string tShaderPath)
	{
		if(string.IsNullOrEmpty(tShaderPath)) return false;
		Shader tShader = Shader.Find(tShaderPath);
		if(tShader == null) return false;
		shader = tShader;
		return true;
	}
	
	public ZUIOperation operation
	{
		get{ return mOperation; }
		set
		{
			if(mOperation != value)
			{
				mOperation = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetOperation(ZUIOperation tOperation){ operation = tOperation; }
	
	public float interpolationFactor
	{
		get{ return mInterpolationFactor; }
		set
		{
			if(mInterpolationFactor != value)
			{
				mInterpolationFactor = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetInterpolationFactor(float tFactor){ interpolationFactor = tFactor; }
	
	public bool grayscale
	{
		get{ return mGrayscale; }
		set
		{
			if(mGrayscale != value)
			{
				mGrayscale = value;
				refreshMesh = true;
			}
		}
	}
	
	public bool additiveShader
	{
		get{ return mAdditiveShader; }
		set
		{
			if(mAdditiveShader != value)
			{
				mAdditiveShader = value;
				refreshMesh = true;
			}
		}
	}
	
	public bool imagePreview
	{
		get{ return mImagePreview; }
		// Stored only; unlike the other setters it does not request a mesh rebuild.
		set{ mImagePreview = value; }
	}
	
	public virtual string sourceName
	{
		get{ return mSourceName; }
		set
		{
			string tSourceName = value;
			// Null is normalised to an empty string on both sides so the Equals comparison cannot
			// throw.
			if(tSourceName == null) tSourceName = string.Empty;
			if(mSourceName == null) mSourceName = string.Empty;
			if(!mSourceName.Equals(tSourceName))
			{
				mSourceName = tSourceName;
				refreshMesh = true;
			}
		}
	}
	
	public void SetSourceName(string tSourceName){ sourceName = tSourceName; }
	
	public virtual Rect region
	{
		get{ return mRegion; }
		set
		{
			if(mRegion != value)
			{
				mRegion = value;
				refreshMesh = true;
			}
		}
	}
	
	public virtual bool reverseX
	{
		get{ return mReverseX; }
		set
		{
			if(mReverseX != value)
			{
				mReverseX = value;
				refreshMesh = true;
			}
		}
	}
	
	public virtual bool reverseY
	{
		get{ return mReverseY; }
		set
		{
			if(mReverseY != value)
			{
				mReverseY = value;
				refreshMesh = true;
			}
		}
	}
	
	public virtual Color32 color
	{
		get{ return mColor; }
		set
		{
			if(!mColor.Equals(value))
			{
				mColor = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetColor(float tR, float tG, float tB, float tA){ SetColor(new Color(tR, tG, tB, tA)); }
	/// <summary>
	/// Unpacks ARGB: bits 24-31 alpha, 16-23 red, 8-15 green, 0-7 blue, e.g. 0x80FF0000 gives r
	/// 255, g 0, b 0, a 128.
	/// </summary>
	public void SetColor(uint tARGB){ SetColor((Color)new Color32((byte)((tARGB >> 16) & 0x000000ff), (byte)((tARGB >> 8) & 0x000000ff), (byte)(tARGB & 0x000000ff), (byte)((tARGB >> 24) & 0x000000ff)));}
	public void SetColor(Color tColor){ color = (Color32)tColor; }
	
	public virtual ZUIEffectType effectType
	{
		get{ return mEffectType; }
		set
		{
			if(mEffectType != value)
			{
				mEffectType = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetEffectType(ZUIEffectType tEffectType){ effectType = tEffectType; }
	
	public virtual Color32 effectColor
	{
		get{ return mEffectColor; }
		set
		{
			if(!mEffectColor.Equals(value))
			{
				mEffectColor = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetEffectColor(float tR, float tG, float tB, float tA){ effectColor = (Color32)new Color(tR, tG, tB, tA); }
	public void SetEffectColor(uint tARGB){ effectColor = new Color32((byte)((tARGB >> 16) & 0x000000ff), (byte)((tARGB >> 8) & 0x000000ff), (byte)(tARGB & 0x000000ff), (byte)((tARGB >> 24) & 0x000000ff)); }

	public virtual Vector2 shadowOffset
	{
		get{ return mShadowOffset; }
		set
		{
			if(mShadowOffset != value)
			{
				mShadowOffset = value;
				refreshMesh = true;
			}
		}
	}

	public void SetShadowOffset(float x, float y){ SetShadowOffset(new Vector2(x, y)); }
	public void SetShadowOffset(Vector2 tShadowOffset){ shadowOffset = tShadowOffset; }

	public Vector2 grid
	{
		get{ return mGrid; }
		set
		{
			// Values are truncated, so (3.7, 2.2) becomes a 3x2 grid; the previous size is passed
			// to UpdateCell so existing cells can be carried over.
			if(mGrid != value && value.x >= 1 && value.y >= 1)
			{
				Vector2 temp = mGrid;
				mGrid.x = (int)value.x;
				mGrid.y = (int)value.y;
				UpdateCell(temp);
				refreshMesh = true;
			}
		}
	}

	public Vector2 chip
	{
		get{ return mChip; }
		set
		{
			// Changing the chip grid does not touch the cells; a cell whose chip now falls outside
			// it is simply not drawn.
			if(mChip != value && value.x >= 1 && value.y >= 1)
			{
				mChip.x = (int)value.x;
				mChip.y = (int)value.y;
				refreshMesh = true;
			}
		}
	}

	public ZUICell[] cell{ get{ return mCell; }}
	/// <summary>
	/// Returns null before cells exist or when x or y is outside the grid, rather than throwing.
	/// </summary>
	public ZUICell this[int x, int y]
	{
		get
		{
			if(mCell == null) return null;
			if(x < 0 || y < 0 || x >= (int)mGrid.x || y >= (int)mGrid.y) return null;
			return mCell[y * (int)mGrid.x + x];
		}
	}

	public bool SetCell(int x, int y, int i){ return SetCell(x, y, i, null); }
	/// <summary>
	/// An index i inside [0, chip.x * chip.y) maps to column i % chip.x and row i / chip.x, e.g.
	/// with a 4x3 chip grid i = 6 gives chip (2, 1); any other i marks the cell empty with (-1,
	/// -1). A null colour leaves the cell's colour unchanged.
	/// </summary>
	public bool SetCell(int x, int y, int i, Color32? c)
	{
		if(mCell == null) return false;
		ZUICell tCell = this[x, y];
		if(tCell == null) return false;
		if(i >= 0 && i < mChip.x * mChip.y)
		{
			tCell.chipX = i % (int)mChip.x;
			tCell.chipY = i / (int)mChip.x;
		}
		else
		{
			tCell.chipX = -1;
			tCell.chipY = -1;
		}
		if(c != null) tCell.color = (Color32)c;
		return true;
	}

	/// <summary>
	/// tGrid is the grid size before the change. On first allocation cell (x, y) shows chip (x, y);
	/// on a resize new cells start empty and the overlapping top-left block is copied from the old
	/// array.
	/// </summary>
	private void UpdateCell(Vector2 tGrid)
	{
		int x, y, i;

		int gridX = (int)mGrid.x;
		int gridY = (int)mGrid.y;
		ZUICell[] temp = new ZUICell[gridX * gridY];
		i = 0;
		for(y=0; y<gridY; y++)
		{
			for(x=0; x<gridX; x++)
			{
				temp[i] = new ZUICell();
				if(mCell == null)
				{
					temp[i].chipX = x;
					temp[i].chipY = y;
				}
				else
				{
					temp[i].chipX = -1;
					temp[i].chipY = -1;
				}
				i++;
			}
		}

		if(mCell != null)
		{
			// oldGridX holds the new row width for the destination index, tempGridX the previous
			// width for the source, e.g. going from 3x2 to 4x4 copies 3 columns by 2 rows from y *
			// 3 + x to y * 4 + x.
			int oldGridX = gridX;
			if((int)tGrid.x < gridX) gridX = (int)tGrid.x;
			if((int)tGrid.y < gridY) gridY = (int)tGrid.y;
			int tempGridX = (int)tGrid.x;
			for(y=0; y<gridY; y++)
			{
				for(x=0; x<gridX; x++)
				{
					temp[y * oldGridX + x] = mCell[y * tempGridX + x];
				}
			}
		}

		mCell = temp;
	}

	public int gridXSelector
	{
		get{ return mGridXSelector; }
		set{ mGridXSelector = value; }
	}

	public int gridYSelector
	{
		get{ return mGridYSelector; }
		set{ mGridYSelector = value; }
	}

	/// <summary>
	/// One map cell: chip coordinates of -1 mean empty. refreshMesh is a dirty flag that
	/// OnViewLateUpdate polls and clears, and new cells start dirty so adding them forces a
	/// rebuild.
	/// </summary>
	[Serializable]
	public class ZUICell
	{
		[SerializeField][HideInInspector]
		private int mChipX;
		[SerializeField][HideInInspector]
		private int mChipY;
		[SerializeField][HideInInspector]
		private Color32 mColor;
		[SerializeField][HideInInspector]
		public bool refreshMesh;
		
		public ZUICell()
		{
			mChipX = 0;
			mChipY = 0;
			mColor = Color.white;
			refreshMesh = true;
		}
		
		public int chipX
		{
			get{ return mChipX; }
			set
			{
				if(mChipX != value)
				{
					mChipX = value;
					refreshMesh = true;
				}
			}
		}
		public int chipY
		{
			get{ return mChipY; }
			set
			{
				if(mChipY != value)
				{
					mChipY = value;
					refreshMesh = true;
				}
			}
		}
		public Color32 color
		{
			get{ return mColor; }
			set
			{
				if(!mColor.Equals(value))
				{
					mColor = value; 
					refreshMesh = true;
				}
			}
		}
	}

	private void CreateMesh(Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{
		// The mesh is cleared first, so every early return below leaves nothing drawn.
		ClearMesh();
		Texture tActiveTexture = GetActiveTexture();
		if(!IsMaterial() || tActiveTexture == null) return;
		if(mSize.x <= 0 || mSize.y <= 0) return;
		if(tAlpha == 0) return;
		if(!mVisible || mHideMesh) return;
		// The center arrives as a fraction of the size and is turned into pixels, e.g. size
		// 200x100 with center (0.5, 0.5) gives (100, 50).
		tCenter.x = tCenter.x * tSize.x;
		tCenter.y = tCenter.y * tSize.y;
		if(mCell == null) return;
		List<Vector3> pVD = new List<Vector3>();
		List<Color32> pCD = new List<Color32>();
		List<Vector2> pTD = new List<Vector2>();
		List<int> pID = new List<int>();
		Color32 tColor = mColor;
		// Alpha scales the tint's alpha; gamma below 1 darkens RGB proportionally, and gamma of 1
		// or more leaves it alone.
		tColor.a = (byte)((float)tColor.a * tAlpha);
		if(tGamma < 1)
		{
			tColor.r = (byte)((float)tColor.r * tGamma);
			tColor.g = (byte)((float)tColor.g * tGamma);
			tColor.b = (byte)((float)tColor.b * tGamma);
		}
		float tColorCheckAlpha = 1;
		// Shadow and outline layers are only emitted when the tinted colour is fully opaque.
		if(tColor.a < 255) tColorCheckAlpha = 0;
		Rect tRegion = new Rect();
		GetActiveUV(ref tRegion);
		if(mEffectType != ZUIEffectType.None && tColorCheckAlpha >= 1)
		{
			Color32 pEffectColor = mEffectColor;
			pEffectColor.a = (byte)((float)pEffectColor.a * tAlpha);
			if(tGamma < 1)
			{
				pEffectColor.r = (byte)((float)pEffectColor.r * tGamma);
				pEffectColor.g = (byte)((float)pEffectColor.g * tGamma);
				pEffectColor.b = (byte)((float)pEffectColor.b * tGamma);
			}
			if(mEffectType == ZUIEffectType.Shadow)
			{
				// Vertex x is position minus center and vertex y is negated, so subtracting the
				// offset from the center moves the shadow +offset.x in x and -offset.y in y.
				AddPrimitive(tSize, tCenter - mShadowOffset, true, pEffectColor, tActiveTexture, tRegion, pVD, pCD, pTD, pID);
			}
			else if(mEffectType == ZUIEffectType.Outline)
			{
				// The outline is four full copies shifted one unit diagonally in each direction.
				Vector2 tDistance;
				tDistance.x = tCenter.x - 1;
				tDistance.y = tCenter.y - 1;
				AddPrimitive(tSize, tDistance, true, pEffectColor, tActiveTexture, tRegion, pVD, pCD, pTD, pID);
				tDistance.x = tCenter.x + 1;
				tDistance.y = tCenter.y - 1;
				AddPrimitive(tSize, tDistance, true, pEffectColor, tActiveTexture, tRegion, pVD, pCD, pTD, pID);
				tDistance.x = tCenter.x - 1;
				tDistance.y = tCenter.y + 1;
				AddPrimitive(tSize, tDistance, true, pEffectColor, tActiveTexture, tRegion, pVD, pCD, pTD, pID);
				tDistance.x = tCenter.x + 1;
				tDistance.y = tCenter.y + 1;
				AddPrimitive(tSize, tDistance, true, pEffectColor, tActiveTexture, tRegion, pVD, pCD, pTD, pID);
			}
		}
		// The main layer is added after the effect layers, so its quads come last in the vertex
		// and index buffers.
		AddPrimitive(tSize, tCenter, false, tColor, tActiveTexture, tRegion, pVD, pCD, pTD, pID);
		// The stored interpolation factor is scaled by the view's lerp value before it reaches the
		// mesh.
		UpdateMesh(pVD.ToArray(), pCD.ToArray(), pTD.ToArray(), pID.ToArray(), mOperation, mInterpolationFactor * tLerp);
	}

	/// <summary>
	/// Builds a (gridY+1) x (gridX+1) lattice spanning tSize with rows running downward from the
	/// top edge, then appends four vertices, four colours, four UVs and six indices for every cell
	/// with a valid chip into the shared lists.
	/// </summary>
	private void AddPrimitive(Vector2 tSize, Vector2 tCenter, bool tEffect, Color32 tColor, Texture tActiveTexture, Rect tRegion, List<Vector3> pVD, List<Color32> pCD, List<Vector2> pTD, List<int> pID)
	{
		int x, y;
		int gridX = (int)mGrid.x;
		int gridY = (int)mGrid.y;
		Vector2[,] tVertice = new Vector2[gridY + 1, gridX + 1];
		for(y=0; y<=gridY; y++)
		{
			for(x=0; x<=gridX; x++)
			{
				tVertice[y, x] = new Vector2((tSize.x * (float)x / (float)gridX - tCenter.x), -(tSize.y * (float)y / (float)gridY - tCenter.y));
			}
		}
		bool tGradation = true;
		// An opaque white tint leaves cell colours as they are; otherwise each channel is
		// multiplied, e.g. cell red 200 with tint red 128 gives 200 * 128 / 255 = 100.
		if(tColor.r == 255 && tColor.g == 255 && tColor.b == 255 && tColor.a == 255) tGradation = false;
		float tUVLeft, tUVTop, tUVRight, tUVBottom;
		float tTextureWidth = tActiveTexture.width;
		float tTextureHeight = tActiveTexture.height;
		if(!mReverseX)
		{
			tUVLeft = tRegion.xMin / tTextureWidth;
			tUVRight = tRegion.xMax / tTextureWidth;
		}
		else
		{
			tUVRight = tRegion.xMin / tTextureWidth;
			tUVLeft = tRegion.xMax / tTextureWidth;
		}
		if(!mReverseY)
		{
			// UV v is measured from the bottom while the region is measured from the top, hence 1
			// minus; reversing swaps the edges, which makes the UV width or height negative and
			// mirrors every chip.
			tUVTop = 1 - tRegion.yMin / tTextureHeight;
			tUVBottom = 1 - tRegion.yMax / tTextureHeight;
		}
		else
		{
			tUVBottom = 1 - tRegion.yMin / tTextureHeight;
			tUVTop = 1 - tRegion.yMax / tTextureHeight;
		}
		float tUVWidth = tUVRight - tUVLeft;
		float tUVHeight = tUVBottom - tUVTop;
		Vector2 tVertexUV;

		int i;
		int tChipGridX = (int)mChip.x;
		int tChipGridY = (int)mChip.y;
		i = 0;
		for(y=0; y<gridY; y++)
		{
			for(x=0; x<gridX; x++)
			{
				if(mCell[i].chipX >= 0 && mCell[i].chipX < tChipGridX && mCell[i].chipY >= 0 && mCell[i].chipY < tChipGridY)
				{
					Color32 tGridColor;
					int tVertexStart = pVD.Count;
					pVD.Add(new Vector3(tVertice[y, x].x, tVertice[y, x].y, 0));
					pVD.Add(new Vector3(tVertice[y, x+1].x, tVertice[y, x+1].y, 0));
					pVD.Add(new Vector3(tVertice[y+1, x].x, tVertice[y+1, x].y, 0));
					pVD.Add(new Vector3(tVertice[y+1, x+1].x, tVertice[y+1, x+1].y, 0));
					// Effect layers ignore per-cell colours and use the flat effect colour.
					if(!tEffect)
					{
						if(!tGradation)
						{
							tGridColor = mCell[i].color;
						}
						else
						{
							tGridColor = mCell[i].color;
							tGridColor.r = (byte)(((int)tGridColor.r * tColor.r) / 255);
							tGridColor.g = (byte)(((int)tGridColor.g * tColor.g) / 255);
							tGridColor.b = (byte)(((int)tGridColor.b * tColor.b) / 255);
							tGridColor.a = (byte)(((int)tGridColor.a * tColor.a) / 255);
						}
					}
					else
					{
						tGridColor = tColor;
					}
					pCD.Add(tGridColor);
					pCD.Add(tGridColor);
					pCD.Add(tGridColor);
					pCD.Add(tGridColor);
					
					int chipX = mCell[i].chipX;
					int chipY = mCell[i].chipY;
					// Each chip is a uniform slice of the region, e.g. a 256x256 texture, region
					// (0, 0, 128, 128), 2x2 chips and chip (1, 0) give u from 0.25 to 0.5 and v
					// from 1 to 0.75.
					float tUVLTx =	tUVLeft +	tUVWidth *	(float)chipX / (float)tChipGridX;
					float tUVLTy =	tUVTop +	tUVHeight *	(float)chipY / (float)tChipGridY;
					float tUVRBx =	tUVLeft +	tUVWidth *	(float)(chipX+1) / (float)tChipGridX;
					float tUVRBy =	tUVTop +	tUVHeight *	(float)(chipY+1) / (float)tChipGridY;
					tVertexUV.x = tUVLTx; tVertexUV.y = tUVLTy; pTD.Add(tVertexUV);
					tVertexUV.x = tUVRBx; tVertexUV.y = tUVLTy; pTD.Add(tVertexUV);
					tVertexUV.x = tUVLTx; tVertexUV.y = tUVRBy; pTD.Add(tVertexUV);
					tVertexUV.x = tUVRBx; tVertexUV.y = tUVRBy; pTD.Add(tVertexUV);
					
					// Vertices are top-left, top-right, bottom-left, bottom-right, split into
					// triangles (0,1,2) and (1,3,2).
					pID.Add(tVertexStart);
					pID.Add(tVertexStart+1);
					pID.Add(tVertexStart+2);
				
					pID.Add(tVertexStart+1);
					pID.Add(tVertexStart+3);
					pID.Add(tVertexStart+2);
				}
				i++;
			}
		}
	}

	/// <summary>
	/// The region is set after the texture because the texture setter overwrites it with the full
	/// texture size.
	/// </summary>
	protected internal override void SetDefault()
	{
		size = GetScreenSize();
		AlignmentCenter();
		AnchorCenter();
		texture = Resources.Load("Textures/ZUIBlank") as Texture;
		region = new Rect(0, 0, 4, 4);
		UpdateCell(mGrid);
	}

	protected internal override void OnViewStart(){}

	/// <summary>
	/// The material is refreshed on every call; Multiplication maps to shader operation 0 and any
	/// other operation to 1.
	/// </summary>
	protected internal override void OnViewLateUpdate(ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{
		int tShaderOperation;
		if(mOperation == ZUIOperation.Multiplication) tShaderOperation = 0;
		else tShaderOperation = 1;
		UpdateMaterial(tScreen, GetActiveTexture(), mShader, tShaderOperation, mGrayscale, mAdditiveShader, false);
		if(mCell != null)
		{
			bool tRefreshMesh = false;
			// Every dirty cell flag is cleared in this pass, so one rebuild covers all cell edits
			// since the last call.
			for(int i = 0; i < mCell.Length; i++)
			{
				if(mCell[i].refreshMesh)
				{
					tRefreshMesh = true;
					mCell[i].refreshMesh = false;
				}
			}
			if(tRefreshMesh) refreshMesh = true;
		}
		// Any change in the view's size, center, alpha, gamma or lerp forces a rebuild and updates
		// the cached values.
		if(mMeshSize != tSize || mMeshCenter != tCenter || mMeshAlpha != tAlpha || mMeshGamma != tGamma || mMeshLerp != tLerp)
		{
			refreshMesh = true;
			mMeshSize = tSize;
			mMeshCenter = tCenter;
			mMeshAlpha = tAlpha;
			mMeshGamma = tGamma;
			mMeshLerp = tLerp;
		}
		if(refreshMesh)
		{
			CreateMesh(tSize, tCenter, tAlpha, tGamma, tLerp);
			refreshMesh = false;
		}
	}

	/// <summary>
	/// Prefers the component's own texture, then the atlas texture; returns null when neither is
	/// available.
	/// </summary>
	private Texture GetActiveTexture()
	{
		Texture tTexture = null;
		if(mTexture != null)
		{
			tTexture = mTexture;
		}
		else if(mAtlas != null)
		{
			if(mAtlas.texture != null)
			{
				tTexture = mAtlas.texture;
			}
			else if(mTexture != null)
			{
				tTexture = mTexture;
			}
		}
		return tTexture;
	}
	
	/// <summary>
	/// With an own texture the region is mRegion; with an atlas the named source's region is used
	/// unless the name is "No Select" or the lookup returns null, in which case mRegion is the
	/// fallback. Returns false only when there is neither a texture nor an atlas.
	/// </summary>
	private bool GetActiveUV(ref Rect rRegion)
	{
		if(mAtlas == null && mTexture == null) return false;
		if(mTexture != null)
		{
			rRegion = mRegion;
		}
		else
		{
			bool tUseDefaultRegion = false;
			if(mSourceName != null && mSourceName != "No Select")
			{
				ZUIAtlas.ZUISource tAtlasSource = mAtlas.Get(mSourceName, ref sourceIndex);
				if(tAtlasSource != null)
				{
					rRegion = tAtlasSource.region;
					tUseDefaultRegion = true;
				}
			}
			if(!tUseDefaultRegion) rRegion = mRegion;
		}
		return true;
	}

	/// <summary>
	/// Makes the chip grid match the cell grid and gives each cell its matching chip in white, so
	/// the image appears once across the whole map, e.g. on a 5x5 grid cell (2, 3) shows chip (2,
	/// 3).
	/// </summary>
	public void AdjustSource()
	{
		chip = mGrid;
		if(mCell == null)
		{
			UpdateCell(mGrid);
			return;
		}
		int tGridX = (int)mGrid.x;
		int tGridY = (int)mGrid.y;
		int tCellPosition = 0;
		for(int y=0; y<tGridY; y++)
		{
			for(int x=0; x<tGridX; x++)
			{
				mCell[tCellPosition].chipX = x;
				mCell[tCellPosition].chipY = y;
				mCell[tCellPosition].color = Color.white;
				tCellPosition++;
			}
		}
	}
}
