/*
 * Builds one UI mesh from a list of textured primitives, each cut from a standalone texture or a
 * named atlas source and placed, anchored, scaled, rotated and tinted on its own. Setters on the
 * mesh and its primitives only raise refreshMesh flags. OnViewLateUpdate updates the material,
 * gathers those flags, compares the view's parameters with the last build, and calls CreateMesh
 * only when something changed. CreateMesh sorts a copy of the primitives by depth and has each one
 * append vertices, colors, UVs and indices to shared lists for a single UpdateMesh call. Moving or
 * resizing a primitive updates its bounding box and, through UpdateSize, the mesh's size and
 * mOffset.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// The atlas and texture setters clear each other, so through them only one image source is set at
/// a time. That source also decides whose target resolution CreateMesh uses.
/// </summary>
public class ZUIMesh : ZUIRenderer
{
	//--------------------------------------------------------------------------- Variable
	#region Variable
	[HideInInspector] [SerializeField] protected ZUIAtlas			mAtlas;
	[HideInInspector] [SerializeField] protected Texture			mTexture;
	[HideInInspector] [SerializeField] protected Shader				mShader;
	/// <summary>
	/// Passed to UpdateMesh on every rebuild, and also picks the material pass in OnViewLateUpdate.
	/// </summary>
	[HideInInspector] [SerializeField] protected ZUIOperation		mOperation;
	/// <summary>
	/// These three flags are forwarded to UpdateMaterial on every late update, and their setters
	/// also force a mesh rebuild.
	/// </summary>
	[HideInInspector] [SerializeField] protected bool				mGrayscale;
	[HideInInspector] [SerializeField] protected bool				mAdditiveShader;
	[HideInInspector] [SerializeField] protected bool				mClipInvalidation;

	/// <summary>
	/// Used as the pixel density only when a standalone texture is set; with an atlas, CreateMesh
	/// takes the atlas's own targetResolution instead.
	/// </summary>
	[HideInInspector] [SerializeField] protected float				mTargetResolution					= 1.0f;
	/// <summary>
	/// Multiplied by the view's lerp value at build time and passed to UpdateMesh; for example, 0.5
	/// with a lerp of 1 passes 0.5.
	/// </summary>
	[HideInInspector] [SerializeField] protected float				mInterpolationFactor				= 1f;
	/// <summary>
	/// Changing this value does not mark the mesh for rebuilding.
	/// </summary>
	[HideInInspector] [SerializeField] protected bool				mImagePreview						= true;
	/// <summary>
	/// Kept in insertion order, and GetPrimitive indices refer to this order. Drawing order comes
	/// from a sorted copy made in CreateMesh.
	/// </summary>
	[HideInInspector] [SerializeField] protected List<ZUIPrimitive>	mPrimitive							= new List<ZUIPrimitive>();

	/// <summary>
	/// Parameters of the last mesh build, compared on each late update to detect a change. Because
	/// mMeshCenter starts at (1,1), a first call with any other center, such as (0.5,0.5), triggers
	/// a rebuild.
	/// </summary>
	Vector2		mMeshSize											= Vector2.zero;
	Vector2		mMeshCenter											= Vector2.one;
	float		mMeshAlpha											= 1f;
	float		mMeshGamma											= 1f;
	float		mMeshLerp											= 1f;

	/// <summary>
	/// Minimum x and y of the union of all primitive bounding boxes. GetMeshSize writes it, and
	/// every primitive subtracts it when computing its rotation center, so geometry is placed
	/// relative to the mesh's own bounds.
	/// </summary>
	[HideInInspector] [SerializeField] protected internal Vector2	mOffset								= Vector2.zero;
	#endregion
	//--------------------------------------------------------------------------- Properties
	#region Properties
	public ZUIAtlas atlas
	{
		get { return mAtlas;			}
		// Assigning an atlas discards the texture and forces a rebuild. Reassigning the same atlas
		// does nothing.
		set { if (mAtlas != value)
			  {
				  mAtlas				 = value;
				  mTexture				 = null;
				  refreshMesh			 = true;
			  }
		}
	}
	public void SetAtlas(ZUIAtlas tAtlas)
	{
		atlas								 = tAtlas;
	}
	public Texture texture
	{
		get { return mTexture;			}
		set { if (mTexture != value)
			  {
				  mTexture				 = value;
				  mAtlas				 = null;
				  refreshMesh			 = true;
			  }
		}
	}
	public void SetTexture(Texture tTexture)
	{
		texture								 = tTexture;
	}

	public float targetResolution
	{
		get { return mTargetResolution;	}
		// Zero and negative values are ignored, so the old resolution stays.
		set { if (mTargetResolution != value && value > 0)
			  { mTargetResolution		 = value;
				refreshMesh				 = true;
			  }
		}
	}

	public Shader shader
	{
		get { return mShader;			}
		set { if (mShader != value)
			  {
				  mShader				 = value;
				  refreshMesh			 = true;
			  }
		}
	}
	public void SetShader(Shader tShader)
	{
		shader								 = tShader;
	}
	/// <summary>
	/// Returns false and keeps the current shader when the path is empty or Shader.Find finds
	/// nothing.
	/// </summary>
	public bool SetShader(string tShaderPath)
	{
		if (string.IsNullOrEmpty(tShaderPath))
			return false;

		Shader	sShader						 = Shader.Find(tShaderPath);
		if (sShader == null)
			return false;

		shader								 = sShader;
		return true;
	}

	public ZUIOperation operation
	{
		get { return mOperation;		}
		set { if (mOperation != value)
			  {
				  mOperation			 = value;
				  refreshMesh			 = true;
			  }
		}
	}
	public void SetOperation(ZUIOperation tOperation)
	{
		operation							 = tOperation;
	}

	public float interpolationFactor
	{
		get { return mInterpolationFactor;}
		set {
				if (mInterpolationFactor != value)
				{
					mInterpolationFactor = value;
					refreshMesh = true;
				}
		}
	}
	public void SetInterpolationFactor(float tFactor)
	{
		interpolationFactor					 = tFactor;
	}

	public bool grayscale
	{
		get { return mGrayscale;		}
		set {
				if (mGrayscale != value)
				{
					mGrayscale				 = value;
					refreshMesh				 = true;
				}
		}
	}
	public bool additiveShader
	{
		get { return mAdditiveShader;	}
		set {
				if (mAdditiveShader != value)
				{
					mAdditiveShader			 = value;
					refreshMesh				 = true;
				}
		}
	}
	public bool clipInvalidation
	{
		get { return mClipInvalidation;	}
		set {
				if (mClipInvalidation != value)
				{
					mClipInvalidation		 = value;
					refreshMesh				 = true;
				}
		}
	}
	public bool imagePreview
	{
		get { return mImagePreview;		}
		set { mImagePreview				 = value;
		}
	}
	#endregion
	//--------------------------------------------------------------------------- Method
	#region Method Primitive
	public int GetPrimitiveCount()
	{ 
		return mPrimitive.Count;
	}
	public void SetColor(float tR, float tG, float tB, float tA)
	{ 
		SetColor(new Color(tR, tG, tB, tA));
	}
	/// <summary>
	/// Unpacks a 0xAARRGGBB value: bits 24-31 are alpha, 16-23 red, 8-15 green and 0-7 blue. For
	/// example, 0x80FF0000 gives red 255, green 0, blue 0 and alpha 128.
	/// </summary>
	public void SetColor(uint tARGB)
	{
		SetColor((Color)new Color32((byte)((tARGB >> 16) & 0xff), 
									(byte)((tARGB >>  8) & 0xff), 
									(byte) (tARGB		 & 0xff),
									(byte)((tARGB >> 24) & 0xff)));
	}
	/// <summary>
	/// Applies the color to every primitive through that primitive's own SetColor, so each one
	/// fills the color slot that matches its current colorType.
	/// </summary>
	public void SetColor(Color tColor)
	{ 
		for (int i=0; i<mPrimitive.Count; i++)
		{
			mPrimitive[i].SetColor(tColor);
		}
	}

	/// <summary>
	/// Called by a primitive after its bounding box changes. It recomputes the mesh size from all
	/// boxes and, as a side effect, mOffset.
	/// </summary>
	internal void UpdateSize()
	{ 
		size									 = GetMeshSize();
	}
	/// <summary>
	/// Returns the extent of the union of all primitive bounding boxes and stores its minimum
	/// corner in mOffset. For example, boxes (0,0,32,32) and (32,0,32,32) give mOffset (0,0) and
	/// size (64,32). With no primitives it returns zero and leaves mOffset unchanged.
	/// </summary>
	Vector2 GetMeshSize()
	{ 
		if (mPrimitive.Count == 0)
			return Vector2.zero;

		float							xMin	 = float.PositiveInfinity;
		float							xMax	 = float.NegativeInfinity;
		float							yMin	 = float.PositiveInfinity;
		float							yMax	 = float.NegativeInfinity;

		for (int i=0; i<mPrimitive.Count; i++)
		{
			Rect						tRect	 = mPrimitive[i].boundingBox;
			for (int j=0; j<4; j++)
			{
				if (tRect.xMin < xMin)
					xMin					 = tRect.xMin;

				if (tRect.yMin < yMin)
					yMin					 = tRect.yMin;

				if (tRect.xMax > xMax)
					xMax					 = tRect.xMax;

				if (tRect.yMax > yMax)
					yMax					 = tRect.yMax;
			}
		}
		mOffset									 = new Vector2(xMin, yMin);
		return new Vector2(xMax - xMin, yMax - yMin);
	}
	#endregion
	#region Method Mesh
	/// <summary>
	/// Rebuilds the whole mesh from scratch. ClearMesh runs first, so each early return below
	/// leaves an empty mesh: no primitives, no material or active texture, a non-positive size,
	/// zero alpha, or a hidden renderer.
	/// </summary>
	void CreateMesh(Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{ 
		ClearMesh();
		
		if (mPrimitive.Count == 0)
			return;

		Texture							pTexture = GetActiveTexture();
		if (IsMaterial() == false || pTexture == null)
			return;

		if (tSize.x <= 0 || tSize.y <= 0)
			return;

		if (tAlpha == 0)
			return;
		if (mVisible == false || mHideMesh == true)
			return;

		// The view center arrives as a fraction of the size and is turned into pixels here; for
		// example, size (200,100) with center (0.5,0.5) gives (100,50).
		tCenter.x							*= tSize.x;
		tCenter.y							*= tSize.y;
		float							tResolution;
		// GetActiveTexture returned a non-null texture, so when mTexture is null that texture came
		// from mAtlas, and mAtlas is set in the else branch.
		if (mTexture  != null)
			tResolution						 = mTargetResolution;
		else
			tResolution						 = mAtlas.targetResolution;

		List<Vector3>					vList	 = new List<Vector3>();
		List<Color32>					cList	 = new List<Color32>();
		List<Vector2>					tList	 = new List<Vector2>();
		List<int>						iList	 = new List<int>();

		int			i, j, l;
		ZUIPrimitive[]					tPrimitive;
		// Sorting a copy leaves mPrimitive's order unchanged, along with the indices used by
		// GetPrimitive and RemovePrimitive.
		tPrimitive = mPrimitive.ToArray();
		l = tPrimitive.Length;
		// Exchange sort into descending depth: after pass i, slot i holds the largest remaining
		// depth, so higher depths are appended to the lists first. The sort is not stable, so
		// equal depths may swap places. For example, depths [0,-1,2] become [2,-1,0] after the
		// first pass and [2,0,-1] after the second.
		for (i=0; i<l-1; i++) {
			for (j=i+1; j<l; j++) {
				if (tPrimitive[j].depth > tPrimitive[i].depth) {
					ZUIPrimitive		pPrimitive	= tPrimitive[i];
					tPrimitive[i]					= tPrimitive[j];
					tPrimitive[j]					= pPrimitive;
				}
			}
		}
		for (i=0; i<l; i++)
		{
			// All primitives append to the same four lists in sorted order. Each receives both
			// mAtlas and mTexture so it can choose texture-space or atlas-source UVs in
			// GetActiveUV.
			tPrimitive[i].AddGeometory(vList, cList, tList, iList, pTexture, mAtlas, mTexture, tResolution, tCenter, tAlpha, tGamma);
		}
		// The interpolation factor is scaled by the view's lerp only for this call and is not
		// stored.
		UpdateMesh(vList.ToArray(), cList.ToArray(), tList.ToArray(), iList.ToArray(), mOperation, mInterpolationFactor * tLerp);
	}
	/// <summary>
	/// Fills a fresh component with four sample primitives on a 36x36 icon texture, unless the
	/// object's name is one of the three listed strings, in which case nothing is added. Colors are
	/// 0xAARRGGBB, so 0xffff0000 is opaque red. The second primitive's depth of -1 sorts it after
	/// the others in CreateMesh. The fourth combines half alpha, a 1x2 scale, a right-bottom anchor
	/// and a rotation.
	/// </summary>
	protected internal override void SetDefault()
	{
		string							pName;
		if (string.IsNullOrEmpty(name))
			pName								 = "Defalut";
		else
			pName								 = name;

		if (pName.Equals("None") || pName.Equals("null") || pName.Equals("NULL"))
			return;

		// Setting texture also clears any atlas and raises refreshMesh for the first build.
		texture									 = Resources.Load("Textures/Icon36x36") as Texture;
		ZUIPrimitive					pPrimitive;

		pPrimitive								 = AddPrimitive("0");
		pPrimitive.SetRegion(0, 0, 36, 36);
		pPrimitive.SetLocation(0, 0);
		pPrimitive.SetSize(32, 32);
		pPrimitive.SetColor(0xffff0000);
		pPrimitive.AnchorCenter();
		pPrimitive.SetRotation(45);

		pPrimitive								 = AddPrimitive("1");
		pPrimitive.SetRegion(0, 0, 36, 36);
		pPrimitive.SetLocation(32, 0);
		pPrimitive.SetSize(32, 32);
		pPrimitive.SetColor(0xff0000ff);
		pPrimitive.SetDepth(-1);

		pPrimitive								 = AddPrimitive("2");
		pPrimitive.SetRegion(0, 0, 36, 36);
		pPrimitive.SetLocation(8, 24);
		pPrimitive.SetSize(32, 32);
		pPrimitive.SetColor(0xffffff00);

		pPrimitive								 = AddPrimitive("3");
		pPrimitive.SetRegion(0, 0, 36, 36);
		pPrimitive.SetLocation(64, 64);
		pPrimitive.SetSize(32, 32);
		pPrimitive.SetColor(0xff00ff00);
		pPrimitive.SetAlpha(0.5f);
		pPrimitive.SetScale(1, 2);
		pPrimitive.AnchorRightBottom();
		pPrimitive.SetRotation(30);
	}
	#endregion

	#region Method Resource Primitive
	public ZUIPrimitive Add(string tName)
	{ 
		return AddPrimitive(tName);
	}
	/// <summary>
	/// The first primitive already using tName is removed before the new one is appended, so the
	/// replacement always lands at the last index.
	/// </summary>
	public ZUIPrimitive AddPrimitive(string tName)
	{ 
		RemovePrimitive(tName);

		ZUIPrimitive					pPrimitive=new ZUIPrimitive(this, tName);
		mPrimitive.Add(pPrimitive);
		refreshMesh						 = true;
		return pPrimitive;
	}
	public bool Remove(int tIndex)
	{
		return RemovePrimitive(tIndex);
	}
	/// <summary>
	/// Indices outside 0..Count-1 return false without touching the list.
	/// </summary>
	public bool RemovePrimitive(int tIndex)
	{ 
		if (tIndex <= -1 || tIndex >= mPrimitive.Count)
			return false;

		mPrimitive.RemoveAt(tIndex);
		refreshMesh								 = true;
		return true;
	}
	public bool Remove(string tSourceName)
	{
		return RemovePrimitive(tSourceName);
	}
	/// <summary>
	/// Removes only the first primitive whose sourceName matches.
	/// </summary>
	public bool RemovePrimitive(string tSourceName)
	{ 
		int								tIndex	 = GetIndex(tSourceName);
		if (tIndex == -1)
			return false;

		return RemovePrimitive(tIndex);
	}
	public void Clear()
	{ 
		ClearPrimitive();
	}
	public void ClearPrimitive()
	{ 
		mPrimitive.Clear();
		refreshMesh								 = true;
	}
	public ZUIPrimitive Get(int tIndex)
	{ 
		return GetPrimitive(tIndex);
	}
	/// <summary>
	/// Out-of-range indices return null instead of throwing, and the two indexers below behave the
	/// same way.
	/// </summary>
	public ZUIPrimitive GetPrimitive(int tIndex)
	{ 
		if (tIndex <= -1 || tIndex >= mPrimitive.Count)
			return null;

		return mPrimitive[tIndex];
	}
	public ZUIPrimitive Get(string tSourceName)
	{
		return GetPrimitive(tSourceName);
	}
	public ZUIPrimitive GetPrimitive(string tSourceName)
	{
		int								tIndex	 = GetIndex(tSourceName);
		if (tIndex == -1)
			return null;

		return GetPrimitive(tIndex);
	}
	public int GetIndexBySourceName(string tSourceName)
	{
		return GetIndex(tSourceName);
	}
	/// <summary>
	/// Linear search returning the first match, or -1. Names can repeat after SetSourceName; for
	/// example, SetProgressBar gives all three slices the same name.
	/// </summary>
	public int GetIndex(string tSourceName)
	{ 
		for (int i=0; i<mPrimitive.Count; i++)
		{
			if (mPrimitive[i].sourceName.Equals(tSourceName) == true)
				return i;
		}
		return -1;
	}
	public ZUIPrimitive this[int tIndex]
	{ 
		get												{ return GetPrimitive(tIndex);					}
	}
	public ZUIPrimitive this[string tSourceName]
	{ 
		get												{ return GetPrimitive(tSourceName);				}
	}
	#endregion

	//--------------------------------------------------------------------------- ZUIView
	#region ZUIView
	protected internal override void OnViewStart()
	{ 
	}
	/// <summary>
	/// Runs every late update. The render pass index is 1 for any operation other than Multiplication.
	/// </summary>
	protected internal override void OnViewLateUpdate(ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{
		int								tPassIndex	 = (mOperation == ZUIOperation.Multiplication ? 0 : 1);
		// Material state is pushed every frame, whether or not the mesh is rebuilt, and the active
		// texture is resolved fresh each time.
		UpdateMaterial(tScreen, GetActiveTexture(), mShader, tPassIndex, mGrayscale, mAdditiveShader, mClipInvalidation);

		bool sizeChanged = false;
		// Primitive flags are consumed here. Each is cleared so the next frame sees only new
		// changes, and any raised flag forces a rebuild through sizeChanged.
		for (int i = 0; i < mPrimitive.Count; i++) {
			if (mPrimitive[i].refreshMesh) {
				mPrimitive[i].refreshMesh = false;
				sizeChanged = true;
			}
		}

		// A change in the view's size, center, alpha, gamma or lerp since the last build also
		// forces a rebuild, and the new values are cached for the next comparison.
		if ( (mMeshSize != tSize	) ||
			 (mMeshCenter != tCenter) ||
			 (mMeshAlpha != tAlpha	) ||
			 (mMeshGamma != tGamma	) ||
			 (mMeshLerp != tLerp	) ||
			 (sizeChanged) )
		{
			refreshMesh				 = true;
			mMeshSize				 = tSize;
			mMeshCenter				 = tCenter;
			mMeshAlpha				 = tAlpha;
			mMeshGamma				 = tGamma;
			mMeshLerp = tLerp;
		}

		// refreshMesh may also have been raised earlier by a setter. Clearing it after CreateMesh
		// means the mesh is rebuilt at most once per late update.
		if (refreshMesh == true)
		{
			CreateMesh(tSize, tCenter, tAlpha, tGamma, tLerp);
			refreshMesh				 = false;
		}
	}
	#endregion

	#region GetActiveTexture
	/// <summary>
	/// Prefers the standalone texture, then the atlas's texture, and otherwise returns null.
	/// </summary>
	Texture GetActiveTexture()
	{ 
		Texture							pTexture = null;
		if (mTexture != null)
			pTexture								 = mTexture;
		else if (mAtlas != null)
		{ 
			if (mAtlas.texture != null)
				pTexture							 = mAtlas.texture;
			else if (mTexture != null)
				pTexture							 = mTexture;
		}
		return pTexture;
	}		
	#endregion
	#region LoadTexture
	/// <summary>
	/// Returns false when the blank texture resource cannot be loaded.
	/// </summary>
	public bool LoadBlankTexture()
	{
		texture = Resources.Load("Textures/ZUIBlank") as Texture;
		if (mTexture == null)
			return false;

		atlas = null;
		return true;
	}
	public virtual Texture LoadTexture(string tPath)
	{
		return LoadTexture(tPath, 0, 0);
	}
	/// <summary>
	/// Returns null for an empty path or a failed load. A failed load still assigns null through
	/// the texture setter, so any texture set earlier is dropped.
	/// </summary>
	public virtual Texture LoadTexture(string tPath, float w, float h)
	{
		if (string.IsNullOrEmpty(tPath)) {
			return null;
		}
		texture = Resources.Load(tPath) as Texture;
		if (texture == null) {
			return null;
		}
		return mTexture;
	}
	#endregion
	#region SetProgressBar
	/// <summary>
	/// Lays out a three-slice bar (start cap, stretched middle, end cap) along the longer side of
	/// the image, filling tRatio of its length. tSide is the cap length taken from each end of the
	/// source, and both caps shrink equally when the filled length is shorter than two caps.
	/// Returns false when there is no texture and no atlas source named tName.
	/// </summary>
	public bool SetProgressBar(float tSide, float tRatio, string tName)
	{ 
		float							pWidth;
		float							pHeight;

		// With a standalone texture, its full size is used and tName only becomes the slices'
		// source name. With an atlas, the named source's region size sets the bar's dimensions.
		if (mTexture != null)
		{ 
			pWidth									 = mTexture.width;
			pHeight									 = mTexture.height;
		}
		else if (mAtlas != null && string.IsNullOrEmpty(tName) == false)
		{ 
			ZUIAtlas.ZUISource			pSource		 = mAtlas[tName];
			if (pSource == null)
				return false;

			pWidth									 = pSource.region.width;
			pHeight									 = pSource.region.height;
		}
		else
			return false;

		// A zero ratio hides the renderer but leaves the existing primitives and their layout
		// untouched.
		if (tRatio == 0)
		{ 
			SetVisible(false);
			return true;
		}

		SetVisible(true);
		// Reuses three existing primitives. Any other count is replaced by three fresh ones named
		// 0, 1 and 2.
		if (mPrimitive.Count !=  3)
		{ 
			ClearPrimitive();
			AddPrimitive("0");
			AddPrimitive("1");
			AddPrimitive("2");
		}

		// Horizontal case. For example, width 100, tSide 10 and tRatio 0.5 give mL 20, pV 50 and v
		// 20. The start cap uses region x 0..10 placed at 0, the middle uses 30 pixels from x 10
		// placed at 10, and the end cap uses x 90..100 placed at 40, for a total length of 50.
		if (pWidth >= pHeight)
		{ 
			float mL = tSide*2;
			float pV = pWidth*tRatio;
			float v = pV;
			if (v > mL)
				v							 = mL;

			ZUIPrimitive					pPrimitive;
			float							pPtr	 = 0;

			pPrimitive							 = GetPrimitive(0);
			pPrimitive.SetSourceName(tName);
			float tW =v/2;
			pPrimitive.SetRegion(0, 0, tW, pHeight);
			pPrimitive.SetLocation(pPtr, 0);
			pPrimitive.SetSize(tW, pHeight);
			pPtr											+= tW;

			pPrimitive							 = GetPrimitive(1);
			pPrimitive.SetSourceName(tName);
			// A middle slice exists only when the filled length exceeds both caps; otherwise its
			// size becomes (0,0), which AddGeometory skips.
			if (pV > mL)
			{ 
				tW									 = pV - mL;
				pPrimitive.SetRegion(tSide, 0, tW, pHeight);
				pPrimitive.SetLocation(pPtr, 0);
				pPrimitive.SetSize(tW, pHeight);
				pPtr									+= tW;

			}
			else
				pPrimitive.SetSize(0, 0);

			// The end cap comes from the far end of the source. With tRatio 0.1 on the same bar,
			// pV and v are 10, each cap is 5 wide, the middle is empty, and this cap uses region x
			// 95..100 placed at 5.
			pPrimitive							 = GetPrimitive(2);
			pPrimitive.SetSourceName(tName);
			tW									 = v/2;
			pPrimitive.SetRegion(pWidth - tW, 0, tW, pHeight);
			pPrimitive.SetLocation(pPtr, 0);
			pPrimitive.SetSize(tW, pHeight);
		}
		else
		{ 
			// Vertical case, with the same layout along y: the caps use tSide rows from the top
			// and bottom of the source, and the middle starts at row tSide.
			float							mL	 = tSide*2;
			float							pV	 = pHeight*tRatio;
			float v = pV;
			if (v > mL)
				v							 = mL;

			ZUIPrimitive					pPrimitive;
			float							pPtr	 = 0;

			pPrimitive							 = GetPrimitive(0);
			pPrimitive.SetSourceName(tName);
			float tH =  v/2;
			pPrimitive.SetRegion(0, 0, pWidth, tH);
			pPrimitive.SetLocation(0, pPtr);
			pPrimitive.SetSize(pWidth, tH);
			pPtr										+= tH;

			pPrimitive							 = GetPrimitive(1);
			pPrimitive.SetSourceName(tName);
			if (pV > mL)
			{ 
				tH = (pV - mL);
				pPrimitive.SetRegion(0, tSide, pWidth, tH);
				pPrimitive.SetLocation(0, pPtr);
				pPrimitive.SetSize(pWidth, tH);
				pPtr									+= tH;

			}
			else
				pPrimitive.SetSize(0, 0);

			pPrimitive							 = GetPrimitive(2);
			pPrimitive.SetSourceName(tName);
			tH= v/2;
			pPrimitive.SetRegion(0, pHeight - tH, pWidth, tH);
			pPrimitive.SetLocation(0, pPtr);
			pPrimitive.SetSize(pWidth, tH);
		}
		return true;
	}
	#endregion

	#region ZUIPrimitive
	/// <summary>
	/// One textured piece of a ZUIMesh. Each setter compares before assigning and raises
	/// refreshMesh only on a real change. Setters that move, resize, anchor, scale or rotate the
	/// shape also call UpdateSize so the owner's bounds follow.
	/// </summary>
	[Serializable] public class ZUIPrimitive
	{ 
		/// <summary>
		/// Assigned only in the constructor. UpdateSize and AddGeometory reach the owner's bounds
		/// and mOffset through it.
		/// </summary>
		private ZUIMesh										mOwner;
		/// <summary>
		/// Raised by setters and cleared by the owner's OnViewLateUpdate, which turns it into a
		/// mesh rebuild.
		/// </summary>
		internal bool										refreshMesh;

		[HideInInspector]	[SerializeField]	private string	mSourceName;
		/// <summary>
		/// Passed by reference to the atlas lookup in GetActiveUV, so that call can change it.
		/// </summary>
		[HideInInspector]	[SerializeField]	public int sourceIndex;
		/// <summary>
		/// In texture mode this is the source rectangle in texture pixels. In atlas mode, x and y
		/// offset into the named source, and a positive width or height limits the area (see
		/// GetActiveUV).
		/// </summary>
		[HideInInspector]	[SerializeField]	private Rect	mRegion					= new Rect(0, 0, 1, 1);
	
		[HideInInspector]	[SerializeField]	private bool	mReverseX;
		[HideInInspector]	[SerializeField]	private bool	mReverseY;
	
		[HideInInspector]	[SerializeField]	private RectOffset mBorder				= new RectOffset();
		[HideInInspector]	[SerializeField]	private RectOffset mPadding				= new RectOffset();
		[HideInInspector]	[SerializeField]	private bool	mFillCenter				= true;

		/// <summary>
		/// Selects which color field AddGeometory reads: Single uses mColor, Quad uses mColor2x2,
		/// Patch uses mColor3x3, and any other value uses mColor4x4.
		/// </summary>
		[HideInInspector]	[SerializeField]	private ZUIImage.ZUIColorType mColorType	= ZUIImage.ZUIColorType.Single;		
		[HideInInspector]	[SerializeField]	private Color32	mColor					= new Color32(255, 255, 255, 255);
		[HideInInspector]	[SerializeField]	private Color32[] mColor2x2				= new Color32[]{new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255)};
		[HideInInspector]	[SerializeField]	private Color32[] mColor3x3				= new Color32[]{new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255),  
		                                                                                    new Color32(255, 255, 255, 255),
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255),
		                                                                                    new Color32(255, 255, 255, 255)};
		[HideInInspector]	[SerializeField]	private Color32[] mColor4x4				= new Color32[]{new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255),
		                                                                                    new Color32(255, 255, 255, 255),
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255),
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255),
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255), 
		                                                                                    new Color32(255, 255, 255, 255)};
		[HideInInspector]	[SerializeField]	private ZUIEffectType			mEffectType		 = ZUIEffectType.None;
		[HideInInspector]	[SerializeField]	private Color32					mEffectColor	 = new Color32(0, 0, 0, 255);
		/// <summary>
		/// Read only by the Shadow effect in AddGeometory.
		/// </summary>
		[HideInInspector]	[SerializeField]	protected Vector2				mShadowOffset	 = Vector2.one;

		[HideInInspector]	[SerializeField]	private	Vector2	mLocation				= Vector2.zero;
		/// <summary>
		/// Used only to order primitives in CreateMesh, where higher values are appended first.
		/// </summary>
		[HideInInspector]	[SerializeField]	private float	mDepth					= 0;
		[HideInInspector]	[SerializeField]	private Vector2 mSize					= Vector2.zero;

		/// <summary>
		/// Pivot as a fraction of mSize; (0.5,0.5) is the middle.
		/// </summary>
		[HideInInspector]	[SerializeField]	private Vector2 mCenter					= new Vector2(0.5f, 0.5f);
		[HideInInspector]	[SerializeField]	private ZUIAnchorX mAnchorX				= ZUIAnchorX.Left;
		[HideInInspector]	[SerializeField]	private ZUIAnchorY mAnchorY				= ZUIAnchorY.Top;
		/// <summary>
		/// With Position, anchor offsets use the unscaled size; with any other value they are
		/// multiplied by mScale.
		/// </summary>
		[HideInInspector]	[SerializeField]	private ZUIAnchorCalculation mAnchorCalculation= ZUIAnchorCalculation.Position;

		[HideInInspector]	[SerializeField]	private Vector2	mScale					= Vector2.one;
		[HideInInspector]	[SerializeField]	private float	mRotation				= 0;
		[HideInInspector]	[SerializeField]	private float	mAlpha					= 1;
		[HideInInspector]	[SerializeField]	private float	mGamma					= 1;

		/// <summary>
		/// Axis-aligned box around the scaled, rotated corners in owner space, kept current by
		/// UpdateSize.
		/// </summary>
		[HideInInspector]	[SerializeField]	private Rect	mBoundingBox			= new Rect(0f, 0f, 0f, 0f);
	
		public ZUIPrimitive(ZUIMesh tOwner, string tSourcename)
		{ 
			mOwner										 = tOwner;
			sourceName									 = tSourcename;
		}
		public string sourceName
		{ 
			get											{ return mSourceName;							}
			set 
			{ 
				if (mSourceName != value)
				{
					mSourceName							 = value;
					refreshMesh							 = true;
				}
			}
		}
		public void SetSourceName(string tSourceName)
		{ 
			sourceName									 = tSourceName;
		}
		public Rect region
		{
			get											{ return mRegion;								}
			set											{ 
															if (mRegion != value)
															{
																mRegion					 = value;
																refreshMesh				 = true;
															}
														}
		}
		public void SetRegion(float x, float y, float w, float h)
		{
			SetRegion(new Rect(x, y, w, h));
		}
		public void SetRegion(Rect tRegion)
		{
			region										 = tRegion;
		}
		public RectOffset border
		{
			get											{ return mBorder;								}
			set											{ 
															if (mBorder != value)
															{
																mBorder					 = value;
																refreshMesh				 = true;
															}
														}
		}
		public void SetBorder(int l, int r, int u, int d)
		{
			SetBorder(new RectOffset(l, r, u, d));
		}
		public void SetBorder(RectOffset tBorder)
		{
			border										 = tBorder;
		}
		public RectOffset padding
		{
			get											{ return mPadding;								}
			set											{
															if (mPadding != value)
															{
																mPadding				 = value;
																refreshMesh				 = true;
															}
														}
		}
		public void SetPadding(int l, int r, int u, int d)
		{
			SetPadding(new RectOffset(l, r, u, d));
		}
		public void SetPadding(RectOffset tPadding)
		{
			padding										 = tPadding;
		}
		public bool reverseX
		{
			get											{ return mReverseX;								}
			set											{ 
															if (mReverseX != value)
															{
																mReverseX				 = value;
																refreshMesh				 = true;
															}
														}
		}
		public bool reverseY
		{
			get											{ return mReverseY; 							}
			set											{ 
															if (mReverseY != value)
															{
																mReverseY				 = value;
																refreshMesh				 = true;
															}
														} 
		}

		public bool fillCenter
		{
			get											{ return mFillCenter; 							}
			set											{ 
															if (mFillCenter != value)
															{
																mFillCenter				 = value;
																refreshMesh				 = true;
															}
														} 
		}

		public ZUIImage.ZUIColorType colorType
		{ 
			get											{ return mColorType;							}
			set 
			{ 
				if (mColorType != value)
				{ 
					mColorType							 = value;
					refreshMesh							 = true;
				}
			}
		}
		public Color32 color
		{ 
			get											{ return mColor;								}
			set 
			{ 
				if (mColor.Equals(value) == false)
				{
					mColor								 = value;
					refreshMesh							 = true;
				}
			}
		}
		public Color32[] color2x2
		{ 
			get											{ return mColor2x2;								}
			set
			{
				// Arrays of another length are ignored. The loop stops at the first differing
				// element, so i reaches Length only when every entry matches and nothing changes.
				// Otherwise the given array itself is stored, not a copy.
				if (value.Length == mColor2x2.Length)
				{ 
					int i;
					for (i=0; i<mColor2x2.Length; i++)
					{
						if (mColor2x2[i].Equals(value[i]) == false)
							break;
					}
					if (i < mColor2x2.Length)
					{ 
						mColor2x2						 = value;
						refreshMesh						 = true;
					}
				}
			}
		}
		public Color32[] color3x3
		{ 
			get											{ return mColor3x3;								}
			set 
			{ 
				// Same rule as color2x2, for nine entries.
				if (value.Length == mColor3x3.Length)
				{ 
					int i;
					for (i=0; i<mColor3x3.Length; i++)
					{
						if (mColor3x3[i].Equals(value[i]) == false)
							break;
					}
					if (i < mColor3x3.Length)
					{ 
						mColor3x3						 = value;
						refreshMesh						 = true;
					}
				}
			}
		}
		public Color32[] color4x4
		{ 
			get											{ return mColor4x4;								}
			set 
			{ 
				// Same rule as color2x2, for sixteen entries.
				if (value.Length == mColor4x4.Length)
				{ 
					int i;
					for (i=0; i<mColor4x4.Length; i++)
					{
						if (mColor4x4[i].Equals(value[i]) == false)
							break;
					}
					if (i < mColor4x4.Length)
					{ 
						mColor4x4						 = value;
						refreshMesh						 = true;
					}
				}
			}
		}
		public void SetColor(float tR, float tG, float tB, float tA)
		{
			SetColor(new Color(tR, tG, tB, tA));
		}
		public void SetColor(uint tARGB)
		{
			SetColor((Color)new Color32((byte)((tARGB >> 16) & 0xff), 
										(byte)((tARGB >>	8) & 0xff), 
										(byte) (tARGB		  & 0xff),
										(byte)((tARGB >> 24) & 0xff)));
		}
		/// <summary>
		/// Fills only the field that matches the current colorType and leaves the other color
		/// fields as they were; for example, a Quad primitive gets all four corners set to tColor.
		/// </summary>
		public void SetColor(Color tColor)
		{
			if (colorType == ZUIImage.ZUIColorType.Single)
			{ 
				color									 = tColor;
			}
			else if (colorType == ZUIImage.ZUIColorType.Quad)
			{
				Color32[]							tColor2x2 = new Color32[4];
				for (int i=0; i<tColor2x2.Length; i++)
				{ 
					tColor2x2[i]						 = tColor;
				}
				color2x2								 = tColor2x2;
			}
			else if (colorType == ZUIImage.ZUIColorType.Patch)
			{
				Color32[]							tColor3x3 = new Color32[9];
				for (int i=0; i<tColor3x3.Length; i++)
				{ 
					tColor3x3[i]						 = tColor;
				}
				color3x3								 = tColor3x3;
			}
			else if (colorType == ZUIImage.ZUIColorType.Vertex)
			{
				Color32[]							tColor4x4 = new Color32[16];
				for (int i=0; i<tColor4x4.Length; i++)
				{ 
					tColor4x4[i]						 = tColor;
				}
				color4x4								 = tColor4x4;
			}
		}
		/// <summary>
		/// The array length decides the color type: 1-3 values give Single from the first, 4-8 give
		/// Quad from the first four, 9-15 give Patch from nine, and 16 or more give Vertex from
		/// sixteen. For example, six values use entries 0-3 and ignore the rest. Values are
		/// unpacked as 0xAARRGGBB, and null or empty input changes nothing.
		/// </summary>
		public void SetColor(uint[] tARGB)
		{ 
			if (tARGB == null || tARGB.Length == 0)
				return;

			int								i;
			int								l		 = tARGB.Length;

			if (l < 4)
			{
				colorType								 = ZUIImage.ZUIColorType.Single;
				l										 = 1;
			}
			else if (l < 9)
			{ 
				colorType								 = ZUIImage.ZUIColorType.Quad;
				l										 = 4;
			}
			else if (l < 16)
			{
				colorType								 = ZUIImage.ZUIColorType.Patch;
				l										 = 9;
			}
			else if (l >= 16)
			{ 
				colorType								 = ZUIImage.ZUIColorType.Vertex;
				l										 = 16;
			}

			Color32[]						c	 = new Color32[l];
			uint							t;
			for (i=0; i<l; i++)
			{ 
				t										 = tARGB[i];
				c[i]									 = new Color32((byte)((t >> 16) & 0xff), 
																	   (byte)((t >>	8) & 0xff), 
																	   (byte) (t		& 0xff),
																	   (byte)((t >> 24) & 0xff));
			}

			if (mColorType == ZUIImage.ZUIColorType.Single)
			{
				color									 = c[0];
			}
			else if (mColorType == ZUIImage.ZUIColorType.Quad)
			{
				color2x2								 = c;
			}
			else if (mColorType == ZUIImage.ZUIColorType.Patch)
			{
				color3x3								 = c;
			}
			else if (mColorType == ZUIImage.ZUIColorType.Vertex)
			{
				color4x4								 = c;
			}
		}

		/// <summary>
		/// Effects are drawn only when every vertex of the primitive ends fully opaque (see
		/// AddGeometory).
		/// </summary>
		public ZUIEffectType effectType
		{
			get											{ return mEffectType;							}
			set 
			{ 
				if (mEffectType != value)
				{ 
					mEffectType							 = value;
					refreshMesh							 = true;
				}
			}
		}
		public void SetEffectType(ZUIEffectType tEffectType)
		{
			effectType									 = tEffectType;
		}
		public Color32 effectColor
		{ 
			get											{ return mEffectColor;							}
			set 
			{ 
				if (mEffectColor.Equals(value) == false)
				{
					mEffectColor						 = value;
					refreshMesh							 = true;
				}
			}
		}
		public void SetEffectColor(float tR, float tG, float tB, float tA)
		{
			effectColor						= (Color32)new Color(tR, tG, tB, tA);
		}
		public void SetEffectColor(uint tARGB)
		{
			effectColor = new Color32((byte)((tARGB >> 16) & 0xff), 
									  (byte)((tARGB >>	8) & 0xff), 
									  (byte) (tARGB		  & 0xff),
									  (byte)((tARGB >> 24) & 0xff));
		}
		public virtual Vector2 shadowOffset
		{
			get											{ return mShadowOffset; 						}
			set											{ 
															if (mShadowOffset != value)
															{
																mShadowOffset		 = value;
																refreshMesh			 = true;
															}
														} 
		}
		public void SetShadowOffset(float x, float y)
		{
			SetShadowOffset(new Vector2(x, y));
		}
		public void SetShadowOffset(Vector2 tShadowOffset)
		{
			shadowOffset								 = tShadowOffset;
		}

		public Vector2 location
		{
			get											{ return mLocation;								}
			set
			{
				if (mLocation != value)
				{
					mLocation							 = value;
					// Geometry setters recompute the bounding box at once so the owner's size is
					// right before the next build. The color, depth and effect setters skip this
					// because they don't move corners.
					UpdateSize();
					refreshMesh							 = true;
				}
			}
		}
		public void SetLocation(float x, float y)
		{
			SetLocation(new Vector2(x, y));
		}
		public void SetLocation(Vector2 tLocation)
		{
			location									 = tLocation;
		}
		public float depth
		{
			get											{ return mDepth;								}
			set 
			{
				if (mDepth != value)
				{
					mDepth								 = value;
					refreshMesh							 = true;
				}
			}
		}
		public void SetDepth(float tDepth)
		{
			depth										 = tDepth;
		}
		public Vector2 size
		{
			get											{ return mSize;									}
			set 
			{
				if (mSize != value)
				{
					mSize								 = value;
					UpdateSize();
					refreshMesh							 = true;
				}
			}
		}
		public void SetSize(float x, float y)
		{
			SetSize(new Vector2(x, y));
		}
		public void SetSize(Vector2 tSize)
		{
			size										 = tSize;
		}
		public Vector2 center
		{
			get											{ return mCenter;								}
			set 
			{
				if (mCenter != value)
				{
					mCenter								 = value;
					UpdateSize();
					refreshMesh							 = true;
				}
			}
		}
		public void SetCenter(float x, float y)
		{
			SetCenter(new Vector2(x, y));
		}
		public void SetCenter(Vector2 tCenter)
		{
			center										 = tCenter;
		}
		public ZUIAnchorX anchorX
		{ 
			get											{ return mAnchorX;								}
			set											{ 
															if (mAnchorX != value)
															{
																mAnchorX				 = value;
																UpdateSize();
																refreshMesh				 = true;
															}
														} 
		}
		public ZUIAnchorY anchorY
		{ 
			get											{ return mAnchorY;								}
			set											{ 
															if (mAnchorY != value)
															{
																mAnchorY				 = value;
																UpdateSize();
																refreshMesh				 = true;
															}
														}
		}
		public void AnchorLeftTop()
		{
			anchorX										 = ZUIAnchorX.Left;
			anchorY										 = ZUIAnchorY.Top;
		}
		public void AnchorCenterTop()
		{
			anchorX										 = ZUIAnchorX.Center;
			anchorY										 = ZUIAnchorY.Top;
		}
		public void AnchorRightTop()
		{
			anchorX										 = ZUIAnchorX.Right;
			anchorY										 = ZUIAnchorY.Top;
		}
		public void AnchorLeftCenter()
		{
			anchorX										 = ZUIAnchorX.Left;
			anchorY										 = ZUIAnchorY.Center;
		}
		public void AnchorCenter()
		{
			anchorX										 = ZUIAnchorX.Center;
			anchorY										 = ZUIAnchorY.Center;
		}
		public void AnchorRightCenter()
		{
			anchorX										 = ZUIAnchorX.Right;
			anchorY										 = ZUIAnchorY.Center;
		}
		public void AnchorLeftBottom()
		{
			anchorX										 = ZUIAnchorX.Left;
			anchorY										 = ZUIAnchorY.Bottom;
		}
		public void AnchorCenterBottom()
		{
			anchorX										 = ZUIAnchorX.Center;
			anchorY										 = ZUIAnchorY.Bottom;
		}
		public void AnchorRightBottom()
		{
			anchorX										 = ZUIAnchorX.Right;
			anchorY										 = ZUIAnchorY.Bottom;
		}
		public ZUIAnchorCalculation anchorCalculation
		{ 
			get											{ return mAnchorCalculation;					}
			set											{ 
															if (mAnchorCalculation != value)
															{
																mAnchorCalculation	= value;
																UpdateSize();
																refreshMesh			= true;
															}
														} 
		}

		public Vector2 scale
		{
			get											{ return mScale;								}
			set 
			{
				if (mScale != value)
				{
					mScale								 = value;
					UpdateSize();
					refreshMesh							 = true;
				}
			}
		}
		public void SetScale(float x, float y)
		{
			SetScale(new Vector2(x, y));
		}
		public void SetScale(Vector2 tScale)
		{
			scale										 = tScale;
		}
		public float rotation
		{
			get											{ return mRotation;								}
			set 
			{
				if (mRotation != value)
				{
					mRotation							 = value;
					UpdateSize();
					refreshMesh							 = true;
				}
			}
		}
		public void SetRotation(float tRotation)
		{
			rotation									 = tRotation;
		}
		/// <summary>
		/// Multiplied into both vertex alpha and effect alpha in AddGeometory.
		/// </summary>
		public float alpha
		{
			get											{ return mAlpha;								}
			set
			{
				if (mAlpha != value)
				{
					mAlpha								 = value;
					refreshMesh							 = true;
				}
			}
		}
		public void SetAlpha(float tAlpha)
		{
			alpha										 = tAlpha;
		}
		public float gamma
		{
			get											{ return mGamma;								}
			set 
			{
				if (mGamma != value)
				{
					mGamma								 = value;
					refreshMesh							 = true;
				}
			}
		}
		public void SetGama(float tGamma)
		{
			gamma										 = tGamma;
		}
		public Rect boundingBox
		{
			get											{ return mBoundingBox;							}
		}
		/// <summary>
		/// Appends this primitive's vertices, colors, UVs and indices to the owner's shared lists,
		/// adding any shadow or outline copies first and then the primitive itself. Nothing is
		/// added when the size is not positive, either scale is zero, or GetActiveUV finds no
		/// region.
		/// </summary>
		public void AddGeometory(List<Vector3> tVD, List<Color32> tCD, 
								 List<Vector2> tTD, List<int> tID, 
								 Texture tActiveTexture, ZUIAtlas tAtlas, Texture tTexture, float tTargetResolution, 
								 Vector2 tOwnerCenter, float tOwnerAlpha, float tOwnerGamma)
		{ 
			if (mSize.x <= 0 || mSize.y <= 0 || mScale.x == 0 || mScale.y == 0)
				return;

			Vector2							tSize;
			tSize.x									 = mSize.x*mScale.x;
			tSize.y									 = mSize.y*mScale.y;

			Vector2							tCenter;
			// Pivot in unscaled pixels; for example, size (32,32) with center (0.5,0.5) gives
			// (16,16).
			tCenter.x								 = mSize.x*mCenter.x;
			tCenter.y								 = mSize.y*mCenter.y;

			Vector2							tLocation= mLocation;
			// Moves the location to the pivot: Left adds the pivot, Right subtracts the part to
			// its right, and Center leaves it alone. For example, with width 32 and pivot 16, Left
			// with Position turns x 0 into 16; with scale 2 and the other calculation it becomes
			// 32.
			if (mAnchorX == ZUIAnchorX.Left)
			{
				if (mAnchorCalculation == ZUIAnchorCalculation.Position)
					tLocation.x						+= tCenter.x;
				else
					tLocation.x						+= tCenter.x*mScale.x;
			}
			else if (mAnchorX == ZUIAnchorX.Right)
			{
				if (mAnchorCalculation == ZUIAnchorCalculation.Position)
					tLocation.x						-= (mSize.x - tCenter.x);
				else
					tLocation.x						-= (mSize.x - tCenter.x)*mScale.x;
			}
			if (mAnchorY == ZUIAnchorY.Top)
			{
				if (mAnchorCalculation == ZUIAnchorCalculation.Position)
					tLocation.y						+= tCenter.y;
				else
					tLocation.y						+= tCenter.y*mScale.y;
			}
			else if (mAnchorY == ZUIAnchorY.Bottom)
			{
				if (mAnchorCalculation == ZUIAnchorCalculation.Position)
					tLocation.y						-= (mSize.y - tCenter.y);
				else
					tLocation.y						-= (mSize.y - tCenter.y)*mScale.y;
			}
			Vector2							tRotCenter;
			// Pivot relative to the mesh: the owner's bounds minimum and the pixel center from
			// CreateMesh are subtracted.
			tRotCenter.x							 = tLocation.x - mOwner.mOffset.x - tOwnerCenter.x;
			tRotCenter.y							 = tLocation.y - mOwner.mOffset.y - tOwnerCenter.y;

			// The pivot is scaled only after the anchor step, because the Position calculation
			// needs the unscaled value.
			tCenter.x								 = tCenter.x*mScale.x;
			tCenter.y                                = tCenter.y*mScale.y;

			// Sixteen colors treated as four rows of four vertices. Quad spreads each corner color
			// over a 2x2 block, so entries 0, 1, 4 and 5 get the first color. Patch repeats the
			// middle row and column of the 3x3 grid, so rows 1 and 2 both read colors 3, 4, 4, 5.
			Color32[]						cArray	 = new Color32[16];
			if (mColorType == ZUIImage.ZUIColorType.Single)
			{ 
				for (int i=0; i<cArray.Length; i++)
				{ 
					cArray[i]						 = mColor;
				}
			}
			else if (mColorType == ZUIImage.ZUIColorType.Quad)
			{ 
				cArray[0]							 = mColor2x2[0];
				cArray[1]							 = mColor2x2[0];
				cArray[2]							 = mColor2x2[1];
				cArray[3]							 = mColor2x2[1];
				cArray[4]							 = mColor2x2[0];
				cArray[5]							 = mColor2x2[0];
				cArray[6]							 = mColor2x2[1];
				cArray[7]							 = mColor2x2[1];
				cArray[8]							 = mColor2x2[2];
				cArray[9]							 = mColor2x2[2];
				cArray[10]							 = mColor2x2[3];
				cArray[11]							 = mColor2x2[3];
				cArray[12]							 = mColor2x2[2];
				cArray[13]							 = mColor2x2[2];
				cArray[14]							 = mColor2x2[3];
				cArray[15]							 = mColor2x2[3];
			}
			else if (mColorType == ZUIImage.ZUIColorType.Patch)
			{
				cArray[0]							 = mColor3x3[0];
				cArray[1]							 = mColor3x3[1];
				cArray[2]							 = mColor3x3[1];
				cArray[3]							 = mColor3x3[2];
				cArray[4]							 = mColor3x3[3];
				cArray[5]							 = mColor3x3[4];
				cArray[6]							 = mColor3x3[4];
				cArray[7]							 = mColor3x3[5];
				cArray[8]							 = mColor3x3[3];
				cArray[9]							 = mColor3x3[4];
				cArray[10]							 = mColor3x3[4];
				cArray[11]							 = mColor3x3[5];
				cArray[12]							 = mColor3x3[6];
				cArray[13]							 = mColor3x3[7];
				cArray[14]							 = mColor3x3[7];
				cArray[15]							 = mColor3x3[8];
			}
			else
			{ 
				for (int i=0; i<cArray.Length; i++)
				{
					cArray[i]						 = mColor4x4[i];
				}
			}

			// Alpha is scaled exactly once: here when the owner alpha is below 1, otherwise in the
			// loop below. For example, vertex alpha 255 with mAlpha 0.5 and owner alpha 1 gives
			// 127.
			if (tOwnerAlpha < 1f)
			{ 
				for (int i=0; i<cArray.Length; i++)
				{
					cArray[i].a						 = (byte)(cArray[i].a*mAlpha*tOwnerAlpha);
				}
			}
			// Gamma darkening happens only when the owner gamma is below 1, and the primitive's
			// mGamma takes effect only in that case too.
			if (tOwnerGamma < 1f)
			{ 
				for (int i=0; i<cArray.Length; i++)
				{
					cArray[i].r						 = (byte)(cArray[i].r*mGamma*tOwnerGamma);
					cArray[i].g						 = (byte)(cArray[i].g*mGamma*tOwnerGamma);
					cArray[i].b						 = (byte)(cArray[i].b*mGamma*tOwnerGamma);
				}
			}

			// Stays 1 only when all 16 alphas end at 255; any translucency turns off the shadow or
			// outline below.
			float							tCullFlags = 1f;
			for (int i=0; i<cArray.Length; i++)
			{
				if (tOwnerAlpha >= 1f)
					cArray[i].a						 = (byte)(cArray[i].a*mAlpha*tOwnerAlpha);
				if (cArray[i].a < 255)
					tCullFlags						 = 0;
			}
			Rect							pRegion;
			pRegion									 = new Rect();
			RectOffset						pBorder	 = new RectOffset();
			RectOffset						pPadding = new RectOffset();
			if (GetActiveUV(tAtlas, tTexture, ref pRegion, ref pBorder, ref pPadding) == false)
				return;

			// For example, a target resolution of 2 gives a pixel size of 0.5.
			float							tPixelSize= 1f/tTargetResolution;
			// Effect geometry is added before the main image, so it comes first in the lists. Its
			// alpha is scaled by both alphas, and its gamma follows the same below-1 rule.
			if (mEffectType != ZUIEffectType.None && tCullFlags >= 1.0f)
			{
				Color32						tColor	 = mEffectColor;
				tColor.a								 = (byte)(tColor.a*mAlpha*tOwnerAlpha);

				if (tOwnerGamma < 1f)
				{
					tColor.r						 = (byte)(tColor.r*mGamma*tOwnerGamma);
					tColor.g						 = (byte)(tColor.g*mGamma*tOwnerGamma);
					tColor.b						 = (byte)(tColor.b*mGamma*tOwnerGamma);
				}

				Color32[]					eArray = new Color32[16];
				for (int i=0; i<eArray.Length; i++)
				{ 
					eArray[i]						 = tColor;
				}


				// Shadow: one copy with the pivot shifted by mShadowOffset.
				if (mEffectType == ZUIEffectType.Shadow)
				{
					ZUIUtility.AddGeometry(tVD, tCD, tTD, tID,
											   tSize,
											   tCenter - mShadowOffset,
											   mRotation,
											   tRotCenter,
											   eArray,
											   pRegion,
											   pBorder,
											   pPadding,
											   tPixelSize,
											   mReverseX,
											   mReverseY,
											   mFillCenter,
											   tActiveTexture.width, tActiveTexture.height, 0);
				}
				else if (mEffectType == ZUIEffectType.Outline)
				{
					// Outline: four copies with the pivot shifted one unit diagonally in each
					// direction.
					Vector2					pOffset;

					pOffset.x							= tCenter.x - 1;
					pOffset.y							= tCenter.y - 1;

					ZUIUtility.AddGeometry(tVD, tCD, tTD, tID,
											   tSize,
											   pOffset,
											   mRotation,
											   tRotCenter,
											   eArray,
											   pRegion,
											   pBorder,
											   pPadding,
											   tPixelSize,
											   mReverseX,
											   mReverseY,
											   mFillCenter,
											   tActiveTexture.width, tActiveTexture.height, 0);

					pOffset.x							= tCenter.x + 1;
					pOffset.y							= tCenter.y - 1;

					ZUIUtility.AddGeometry(tVD, tCD, tTD, tID,
											   tSize,
											   pOffset,
											   mRotation,
											   tRotCenter,
											   eArray,
											   pRegion,
											   pBorder,
											   pPadding,
											   tPixelSize,
											   mReverseX,
											   mReverseY,
											   mFillCenter,
											   tActiveTexture.width, tActiveTexture.height, 0);

					pOffset.x							= tCenter.x - 1;
					pOffset.y							= tCenter.y + 1;

					ZUIUtility.AddGeometry(tVD, tCD, tTD, tID,
											   tSize,
											   pOffset,
											   mRotation,
											   tRotCenter,
											   eArray,
											   pRegion,
											   pBorder,
											   pPadding,
											   tPixelSize,
											   mReverseX,
											   mReverseY,
											   mFillCenter,
											   tActiveTexture.width, tActiveTexture.height, 0);

					pOffset.x							= tCenter.x + 1;
					pOffset.y							= tCenter.y + 1 ;

					ZUIUtility.AddGeometry(tVD, tCD, tTD, tID,
											   tSize,
											   pOffset,
											   mRotation,
											   tRotCenter,
											   eArray,
											   pRegion,
											   pBorder,
											   pPadding,
											   tPixelSize,
											   mReverseX,
											   mReverseY,
											   mFillCenter,
											   tActiveTexture.width, tActiveTexture.height, 0);
				}
			}
			ZUIUtility.AddGeometry(tVD, tCD, tTD, tID,
									   tSize,
									   tCenter,
									   mRotation,
									   tRotCenter,
									   cArray,
									   pRegion,
									   pBorder,
									   pPadding,
									   tPixelSize,
									   mReverseX,
									   mReverseY,
									   mFillCenter,
									   tActiveTexture.width, tActiveTexture.height, 0);
		}

		/// <summary>
		/// Picks the source rectangle, border and padding. A standalone texture uses the
		/// primitive's own values unchanged. Otherwise the named atlas source is looked up and the
		/// primitive's region is applied inside it. Returns false when both sources are null, the
		/// name is empty, or the atlas has no such source.
		/// </summary>
		public bool GetActiveUV(ZUIAtlas tAtlas, Texture tTexture, ref Rect rRegion, ref RectOffset rBorder, ref RectOffset rPadding)
		{
			if (tAtlas == null && tTexture == null)
				return false;

			if (tTexture != null)
			{
				rRegion										 = mRegion;
				rBorder										 = mBorder;
				rPadding									 = mPadding;
				return true;
			}

			if (string.IsNullOrEmpty(mSourceName) == false)
			{
				ZUIAtlas.ZUISource						 pSource = tAtlas.Get(mSourceName, ref sourceIndex);
				if (pSource != null)
				{
					rRegion									 = pSource.region;

					float								tX	 = rRegion.x;
					float								tY	 = rRegion.y;
					float								tW	 = rRegion.width;
					float								tH	 = rRegion.height;
					
					// The offsets shrink the remaining extent, then a positive region width or
					// height narrows it further, while 0 keeps all of it. For example, source
					// (100,50,40,20) with region (5,0,10,0) gives (105,50,10,20). The default
					// region (0,0,1,1) yields a 1x1 area.
					tX										+= mRegion.x;
					tY										+= mRegion.y;
					tW										-= mRegion.x;
					tH										-= mRegion.y;

					if (mRegion.width > 0 && mRegion.width < tW)
						tW									 = mRegion.width;

					if (mRegion.height > 0 && mRegion.height < tH)
						tH									 = mRegion.height;

					rRegion.x								 = tX;
					rRegion.y								 = tY;
					rRegion.width							 = tW;
					rRegion.height							 = tH;

					// In atlas mode, the primitive's own border and padding are not used.
					rBorder									 = pSource.border;
					rPadding								 = pSource.padding;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Recomputes the axis-aligned box around the four corners, then asks the owner to rebuild
		/// its size and mOffset from all boxes.
		/// </summary>
		void UpdateSize()
		{ 
			Vector2[]						vArray	 = GetVertexArray();
			float							xMin	 = float.PositiveInfinity;
			float							xMax	 = float.NegativeInfinity;
			float							yMin	 = float.PositiveInfinity;
			float							yMax	 = float.NegativeInfinity;
			for (int i=0; i<vArray.Length; i++)
			{
				if (vArray[i].x < xMin)
					xMin								 = vArray[i].x;

				if (vArray[i].y < yMin)
					yMin								 = vArray[i].y;

				if (vArray[i].x > xMax)
					xMax								 = vArray[i].x;

				if (vArray[i].y > yMax)
					yMax								 = vArray[i].y;
			}
			mBoundingBox.xMin						 = xMin;
			mBoundingBox.yMin						 = yMin;
			mBoundingBox.xMax						 = xMax;
			mBoundingBox.yMax						 = yMax;
			
			mOwner.UpdateSize();
		}
		/// <summary>
		/// Returns the four corners in owner space after scale and rotation about the pivot. Here
		/// xMin is the pivot's x relative to the location, and xMid and xMax are the two edges.
		/// Corners are built relative to the pivot, rotated, then shifted back by pivot plus
		/// location.
		/// </summary>
		internal Vector2[] GetVertexArray()
		{ 
			float							w		 = mSize.x*mCenter.x;
			float							xMin;
			float							xMid;
			float							xMax;

			// For example, with width 32, center 0.5 and scale 1: Left puts the edges at 0..32,
			// Center at -16..16, and Right at -32..0 relative to the location. The location
			// therefore marks the left edge, the pivot, or the right edge.
			if (mAnchorX == ZUIAnchorX.Left)
			{ 
				if (mAnchorCalculation == ZUIAnchorCalculation.Position)
					xMin								 = w;
				else
					xMin								 = w*mScale.x;

				xMid									 = xMin - w*mScale.x;
				xMax									 = xMid + mSize.x*mScale.x;
			}
			else if (mAnchorX == ZUIAnchorX.Center)
			{ 
				xMin									 = 0;
				xMid									 = -w*mScale.x;
				xMax									 = (mSize.x - w)*mScale.x;
			}
			else
			{ 
				if (mAnchorCalculation == ZUIAnchorCalculation.Position)
					xMin								 = -(mSize.x - w);
				else
					xMin								 = -(mSize.x - w)*mScale.x;

				xMid									 = xMin - w*mScale.x;
				xMax									 = xMid + mSize.x*mScale.x;
			}


			float							h		 = mSize.y*mCenter.y;
			float							yMin;
			float							yMid;
			float							yMax;

			if (mAnchorY == ZUIAnchorY.Top)
			{ 
				if (mAnchorCalculation == ZUIAnchorCalculation.Position)
					yMin								 = h;
				else
					yMin								 = h*mScale.y;

				yMid									 = yMin - h*mScale.y;
				yMax									 = yMid + mSize.y*mScale.y;
			}
			else if (mAnchorY == ZUIAnchorY.Center)
			{ 
				yMin									 = 0;
				yMid									 = -h*mScale.y;
				yMax									 = (mSize.y - h)*mScale.y;
			}
			else
			{ 
				if (mAnchorCalculation == ZUIAnchorCalculation.Position)
					yMin								 = -(mSize.y - h);
				else
					yMin								 = -(mSize.y - h)*mScale.y;

				yMid									 = yMin - h*mScale.y;
				yMax									 = yMid + mSize.y*mScale.y;
			}

			Vector2[]						oArray	 = new Vector2[4];
			// Corner order in x/y is first/first, second/first, first/second, second/second.
			oArray[0].x								 = xMid - xMin;
			oArray[0].y								 = yMid - yMin;

			oArray[1].x								 = xMax - xMin;
			oArray[1].y								 = yMid - yMin;

			oArray[2].x								 = xMid - xMin;
			oArray[2].y								 = yMax - yMin;

			oArray[3].x								 = xMax - xMin;
			oArray[3].y								 = yMax - yMin;

			// Rotation is in degrees, using the standard 2D rotation about the pivot.
			if (rotation != 0)
			{ 
				float						cos		 = Mathf.Cos(Mathf.PI*rotation/180f);
				float						sin		 = Mathf.Sin(Mathf.PI*rotation/180f);
				for (int i=0; i<4; i++)
				{ 
					float					nx		 = oArray[i].x*cos - oArray[i].y*sin;
					float					ny		 = oArray[i].x*sin + oArray[i].y*cos;
					oArray[i].x						 = nx;
					oArray[i].y						 = ny;
				}
			}
			for (int i=0; i<4; i++)
			{ 
				oArray[i].x							+= xMin + mLocation.x;
				oArray[i].y							+= yMin + mLocation.y;
			}
			return oArray;
		}
	}
	#endregion
}
