/*
 * Draws a textured polyline as a UI mesh strip, taking its image either from a plain texture or
 * from a named atlas source. A texture and an atlas exclude each other: setting one clears the
 * other. Every setter that changes the look sets refreshMesh. OnViewLateUpdate updates the
 * material on each call and rebuilds the mesh only when that flag is set or the size, center,
 * alpha, gamma or lerp passed in by the screen differ from the cached values. CreateMesh works out
 * the colours and the UV source, then calls AddPrimitive once per shadow or outline copy and once
 * for the line itself, all appending to the same vertex, colour, UV and index lists.
 */
using UnityEngine;
using System.Collections.Generic;
using SO = UnityEngine.SerializeField;
using HI = UnityEngine.HideInInspector;

public class ZUILine : ZUIRenderer
{
	#region GAME
	
	[SO][HI] protected ZUIAtlas mAtlas;
	[SO][HI] protected Texture mTexture;
	[SO][HI] protected Shader mShader;
	[SO][HI] protected ZUIOperation mOperation;
	[SO][HI] protected bool mGrayscale;
	[SO][HI] protected bool mAdditiveShader;
	/// <summary>
	/// Passed by reference to the atlas lookup in GetActiveUV.
	/// </summary>
	[SO][HI] public int sourceIndex;
	[SO][HI] protected bool mReverseX;
	[SO][HI] protected bool mReverseY;
	
	[SO][HI] protected ZUIEffectType mEffectType;
	
	#endregion
	#region EZGUI
	
	/// <summary>
	/// Multiplies the border sizes when a plain texture is the source; the setter rejects zero and
	/// negative values.
	/// </summary>
	[SO][HI] protected float mTargetResolution = 1f;
	[SO][HI] protected float mInterpolationFactor = 1f;
	[SO][HI] protected bool mImagePreview = true;
	[SO][HI] protected string mSourceName = string.Empty;
	/// <summary>
	/// In pixels. For a plain texture it is the sampled area. For an atlas its x/y offset into the
	/// source region, and a positive width/height caps the size taken from it.
	/// </summary>
	[SO][HI] protected Rect mRegion = new Rect(0f,0f,1f,1f);
	/// <summary>
	/// Left/right split each cross-section into edge columns; top/bottom become fixed-length caps
	/// at the first and last point.
	/// </summary>
	[SO][HI] protected RectOffset mBorder = new RectOffset();
	[SO][HI] protected Color32 mStartColor = new Color32(255,255,255,255);
	[SO][HI] protected Color32 mEndColor = new Color32(255,255,255,255);
	/// <summary>
	/// Full widths across the line; AddPrimitive halves them to offset each side from the center
	/// line.
	/// </summary>
	[SO][HI] protected float mStartWidth = 2f;
	[SO][HI] protected float mEndWidth = 2f;
	/// <summary>
	/// The polyline's points. AddPrimitive needs at least two with nonzero total length; y is
	/// negated when written to the mesh.
	/// </summary>
	[SO][HI] protected List<Vector2> mVertices = new List<Vector2>(){Vector2.zero, Vector2.zero};
	
	[SO][HI] protected Color32 mEffectColor = new Color32(0, 0, 0, 255);
	[SO][HI] private Vector2 mShadowOffset = Vector2.one;
	
	#endregion
	#region Mesh
	
	/// <summary>
	/// Last values passed to OnViewLateUpdate, compared on each call to decide whether the mesh
	/// must be rebuilt.
	/// </summary>
	private Vector2 mMeshSize = Vector2.zero;
	private Vector2 mMeshCenter = Vector2.one;
	
	private float mMeshAlpha = 1f;
	private float mMeshGamma = 1f;
	private float mMeshLerp = 1f;
	
	#endregion
	
	public ZUIAtlas atlas
	{
		get
		{
			return mAtlas;
		}
		set
		{
			// Changing the atlas drops the source name, region and border, because they belonged
			// to the previous source.
			if( mAtlas != value )
			{
				mAtlas = value;
				sourceName = string.Empty;
				
				mTexture = null;
				region = new Rect();
				border = new RectOffset();
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetAtlas( ZUIAtlas tAtlas )
	{
		atlas = tAtlas;
	}
	public void SetAtlas( ZUIAtlas tAtlas, string tSourceName )
	{
		atlas = tAtlas;
		// The source name is only applied when an atlas was actually set.
		if( tAtlas != null )
		{
			sourceName = tSourceName;
		}
	}
	
	public Texture texture
    {
		get
		{
			return mTexture;
		}
		set
		{
			if( mTexture != value )
			{
				mTexture = value;
				// A new non-null texture resets the region to its full pixel size and clears the
				// border. A null texture keeps the old region.
				if( mTexture != null )
            	{
					region = new Rect(0f,0f,mTexture.width,mTexture.height);
					border = new RectOffset();
            	}
				
				mAtlas = null;
				sourceName = string.Empty;
				
				refreshMesh = true;
			}
        }
    }
	
	public void SetTexture( Texture tTexture )
	{
		SetTexture( tTexture, 0f, 0f );
	}
	/// <summary>
	/// A w or h of zero or less falls back to the texture's own size, e.g. a 128x64 texture with
	/// (0, 32) gives size (128, 32). The region is not changed here.
	/// </summary>
	public void SetTexture( Texture tTexture, float w, float h )
	{
		texture = tTexture;
		if( tTexture == null)
		{
			return;
		}
		
		float lw;
		if( w > 0f )
		{
			lw = w;
		}
		else
		{
			lw = mTexture.width;
		}
		
		float lh;
		if( h > 0f )
		{
			lh = h;
		}
		else
		{
			lh = mTexture.height;
		}
		
		size = new Vector2( lw, lh );
	}
	
	public float targetResolution
	{
		get
		{
			return mTargetResolution;
		}
		set
		{
			// Same value, zero and negative values are ignored.
			if( mTargetResolution != value && value > 0 )
			{
				mTargetResolution = value;
				refreshMesh = true;
			}
		}
	}
	
	public Shader shader
	{
		get
		{
			return mShader;
		}
		set
		{
			if( mShader != value )
			{
				mShader = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetShader( Shader tShader)
	{
		shader = tShader;
	}
	
	/// <summary>
	/// Returns false and leaves the shader unchanged when the path is empty or Shader.Find finds
	/// nothing.
	/// </summary>
	public bool SetShader( string tShaderPath)
	{
		if( string.IsNullOrEmpty( tShaderPath ) )
		{
			return false;
		}
		
		Shader ls = Shader.Find(tShaderPath);
		if( ls == null)
		{
			return false;
		}
		
		shader = ls;
		return true;
	}
	
	public ZUIOperation operation
	{
		get
		{
			return mOperation;
		}
		set
		{
			if( mOperation != value )
			{
				mOperation = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetOperation( ZUIOperation tOperation )
	{
		operation = tOperation;
	}
	
	public float interpolationFactor
	{
		get
		{
			return mInterpolationFactor;
		}
		set
		{
			if( mInterpolationFactor != value )
			{
				mInterpolationFactor = value;
				
				refreshMesh = true;
			}
		}
	}
	public void SetInterpolationFactor( float tFactor )
	{
		interpolationFactor = tFactor;
	}
	
	public bool grayscale
	{
		get
		{
			return mGrayscale;
		}
		set
		{
			if( mGrayscale != value )
			{
				mGrayscale = value;
				
				refreshMesh = true;
			}
		}
	}
	public void SetGrayscale( bool tGrayscale )
	{
		grayscale = tGrayscale;
	}
	
	public bool additiveShader
	{
		get
		{
			return mAdditiveShader;
		}
		set
		{
			if( mAdditiveShader != value )
			{
				mAdditiveShader = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetAddtiveShader( bool tAdditiveShader )
	{
		additiveShader = tAdditiveShader;
	}
	
	/// <summary>
	/// Only stored; changing it does not flag a mesh rebuild.
	/// </summary>
	public bool imagePreview
	{
		get
		{
			return mImagePreview;
		}
		set
		{
			mImagePreview = value;
		}
	}
	
	public virtual string sourceName
	{
		get
		{
			return mSourceName;
		}
		set
		{
			// Null is treated as the empty string, so setting null after empty does not trigger a
			// rebuild.
			string str = value;
			if( str == null)
			{
				str = string.Empty;
			}
			if( mSourceName == null)
			{
				mSourceName = string.Empty;
			}
			
			if( !mSourceName.Equals( str ) )
			{
				mSourceName = str;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetSourceName( string tSourceName )
	{
		sourceName = tSourceName;
	}
	
	public virtual Rect region
	{
		get
		{
			return mRegion;
		}
		set
		{
			if( mRegion != value )
			{
				mRegion = value;
				
				refreshMesh = true;
			}
		}
	}
	public void SetRegion( float x, float y, float w, float h)
	{
		region = new Rect(x, y, w, h);
	}
	
	public virtual RectOffset border
	{
		get
		{
			return mBorder;
		}
		set
		{
			if( mBorder != value )
			{
				mBorder = value;
				
				refreshMesh = true;
			}
		}
	}
	public void SetBorder( int l, int r, int u, int d )
	{
		SetBorder( new RectOffset(l, r, u, d));
	}
	public void SetBorder( RectOffset tBorder )
	{
		border = tBorder;
	}
	
	public virtual bool reverseX
	{
		get
		{
			return mReverseX;
		}
		set
		{
			if( mReverseX != value )
			{
				mReverseX = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public virtual bool reverseY
	{
		get
		{
			return mReverseY;
		}
		set
		{
			if( mReverseY != value )
			{
				mReverseY = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public Color32 startColor
	{
		get
		{
			return mStartColor;
		}
		set
		{
			if( !mStartColor.Equals( value ) )
			{
				mStartColor = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public Color32 endColor
	{
		get
		{
			return mEndColor;
		}
		set
		{
			if( !mEndColor.Equals( value ) )
			{
				mEndColor = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetColor( float tR, float tG, float tB, float tA )
	{
		SetColor( new Color(tR, tG, tB, tA) );
	}
	/// <summary>
	/// Unpacks ARGB with alpha in the top byte, e.g. 0x80FF0000 gives r 255, g 0, b 0, a 128.
	/// </summary>
	public void SetColor( uint tARGB)
	{
		SetColor( (new Color32((byte)((tARGB >> 16) &0xff),(byte)((tARGB >> 8) &0xff),(byte)((tARGB) &0xff), (byte)((tARGB >> 24) &0xff))) );
	}
	
	/// <summary>
	/// Colour converts to Color32, so both ends get the same bytes.
	/// </summary>
	public void SetColor( Color tColor)
	{
		startColor = tColor;
		endColor = tColor;
	}
	
	public void SetColor( float tRO, float tGO, float tBO, float tAO, float tRI, float tGI, float tBI, float tAI )
	{
		SetColor( new Color(tRO, tGO, tBO, tAO), new Color(tRI, tGI, tBI, tAI) );
	}
	public void SetColor( uint tARGBO, uint tARGBI)
	{
		SetColor( (new Color32((byte)((tARGBO >> 16) & 0xff),(byte)((tARGBO >> 8) & 0xff),(byte)((tARGBO) & 0xff),(byte)((tARGBO >> 24) & 0xff))),
				 (new Color32((byte)((tARGBI >> 16) & 0xff),(byte)((tARGBI >> 8) & 0xff),(byte)((tARGBI) & 0xff),(byte)((tARGBI >> 24) & 0xff))) );
	}
	
	public void SetColor( Color tColorS, Color tColorE)
	{
		startColor = tColorS;
		endColor = tColorE;
	}
	
	public float startWidth
	{
		get
		{
			return mStartWidth;
		}
		set
		{
			// Negative widths are ignored; zero is allowed.
			if( mStartWidth != value && value >= 0)
			{
				mStartWidth = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public float endWidth
	{
		get
		{
			return mEndWidth;
		}
		set
		{
			if( mEndWidth != value && value >= 0)
			{
				mEndWidth = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetWidth( float tWidth )
	{
		SetWidth( tWidth, tWidth );
	}
	public void SetWidth( float tStart, float tEnd )
	{
		startWidth = tStart;
		endWidth = tEnd;
	}
	
	public int vertexCount
	{
		get
		{
			return mVertices.Count;
		}
		set
		{
			// Counts outside 0..100 are silently ignored.
			if( value < 0 || value > 100)
			{
				return;
			}
			
			if( mVertices.Count != value )
			{
				if( value == 0 )
				{
					mVertices.Clear();
					
					refreshMesh = true;
					return;
				}
				
				// Builds a new list: it keeps the first points, then pads with copies of the last
				// kept point, or with zeros when there was none. Example: [A,B] set to 4 gives
				// [A,B,B,B].
				List<Vector2> tVertices = new List<Vector2>();
				
				int ik = mVertices.Count;
				if( value < ik)
				{
					ik = value;
				}
				
				for( int i = 0; i < ik; i++ )
				{
					tVertices.Add(mVertices[i] );
				}
				
				if( value > ik )
				{
					if( ik > 0 )
					{
						for( int i = ik; i < value; i++ )
						{
							tVertices.Add(mVertices[ik - 1] );
						}
					}
					else
					{
						for( int i = ik; i < value; i++ )
						{
							tVertices.Add(Vector2.zero );
						}
					}
				}
				
				mVertices = tVertices;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetVertexCount( int tCount )
	{
		vertexCount = tCount;
	}
	
	public int GetVertexCount()
	{
		return vertexCount;
	}
	
	public List<Vector2> vertices
	{
		set
		{
			// Stores the caller's list itself. Later edits to that list are not noticed until
			// something else sets refreshMesh.
			mVertices = value;
			
			refreshMesh = true;
		}
	}
	
	public void SetPosition( int tIndex, float x, float y )
	{
		SetPosition( tIndex, new Vector2( x, y) );
	}
	public void SetPosition( int tIndex, Vector2 tPosition )
	{
		// Indices past the end are ignored; a rebuild is flagged only when the point actually
		// moves.
		if( tIndex >= mVertices.Count )
		{
			return;
		}
		
		if( mVertices[tIndex] != tPosition )
		{
			mVertices[tIndex] = tPosition;
			
			refreshMesh = true;
		}
	}
	
	public Vector2 GetPosition( int tIndex )
	{
		if( tIndex >= mVertices.Count )
		{
			// Out-of-range indices past the end read as the origin.
			return Vector2.zero;
		}
		
		return mVertices[tIndex];
	}
	
	public virtual ZUIEffectType effectType
	{
		get
		{
			return mEffectType;
		}
		set
		{
			if( mEffectType != value )
			{
				mEffectType = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetEffectType( ZUIEffectType tEffectType )
	{
		effectType = tEffectType;
	}
	
	public virtual Color32 effectColor
	{
		get
		{
			return mEffectColor;
		}
		set
		{
			if( !mEffectColor.Equals( value ) )
			{
				mEffectColor = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetEffectColor( float tR, float tG, float tB, float tA )
	{
		effectColor = new Color(tR, tG, tB, tA);
	}
	public void SetEffectColor( uint tARGB)
	{
		effectColor =  new Color32((byte)((tARGB>>16) &0xff),(byte)((tARGB>>8) &0xff),(byte)((tARGB) &0xff), (byte)((tARGB>>24) &0xff));
	}
	
	public virtual Vector2 shadowOffset
	{
		get
		{
			return mShadowOffset;
		}
		set
		{
			if( mShadowOffset != value )
			{
				mShadowOffset = value;
				
				refreshMesh = true;
			}
		}
	}
	
	public void SetShadowOffset( float x, float y )
	{
		SetShadowOffset( new Vector2( x, y ) );
	}
	
	public void SetShadowOffset( Vector2 tShadowOffset )
	{
		shadowOffset = tShadowOffset;
	}
	
	/// <summary>
	/// Clears first, so every early return below leaves an empty mesh rather than a stale one.
	/// </summary>
	private void CreateMesh(Vector2 tSize,Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{
		ClearMesh();
		
		Texture tActiveTexture = GetActiveTexture();
		if(  !IsMaterial() || tActiveTexture == null )
		{
			return;
		}
		
		// Checks the widget's own stored size, not the tSize argument.
		if( mSize.x <= 0 || mSize.y <= 0 )
		{
			return;
		}
		if( tAlpha == 0f)
		{
			return;
		}
		
		if( !mVisible || mHideMesh)
		{
			return;
		}
		
		tCenter.x *= tSize.x;
		tCenter.y *= tSize.y;
		
		List<Vector3> pVD = new List<Vector3>();
		List<Color32> pCD = new List<Color32>();
		List<Vector2> pTD = new List<Vector2>();
		List<int> pID = new List<int>();
		
		Color32 tColorS = mStartColor;
		Color32 tColorE = mEndColor;
		// Alpha scales only the alpha bytes, e.g. 200 at alpha 0.5 becomes 100. Gamma below 1
		// darkens only RGB.
		if( tAlpha < 1f )
		{
			tColorS.a = (byte)( tColorS.a * tAlpha );
			tColorE.a = (byte)( tColorE.a * tAlpha );
		}
		if( tGamma < 1f) 
		{
			tColorS.r = (byte)( tColorS.r * tGamma );
			tColorS.g = (byte)( tColorS.g * tGamma );
			tColorS.b = (byte)( tColorS.b * tGamma );
			
			tColorE.r = (byte)( tColorE.r * tGamma );
			tColorE.g = (byte)( tColorE.g * tGamma );
			tColorE.b = (byte)( tColorE.b * tGamma );
		}
		
		// Shadow and outline copies are added only when both end colours stay fully opaque after
		// the alpha scaling.
		float tBlendCenter = 1f;
		if( tColorS.a < 255 || tColorE.a < 255 )	
		{
			tBlendCenter = 0;
		}
		
		float tResolution = 1f;
		Rect tRegion = new Rect();
		RectOffset tBorder = new RectOffset();
		if( !GetActiveUV( ref tResolution, ref tRegion, ref tBorder) )
		{
			return;
		}
		
		// Effect copies go in before the main strip, so the strip's triangles follow them in the
		// index list.
		if( mEffectType != ZUIEffectType.None && tBlendCenter >= 1f )
		{
			Color32 tBlendColor = mEffectColor;
			tBlendColor.a = (byte)( tBlendColor.a * tAlpha );
			if( tGamma < 1f) 
			{
				tBlendColor.r = (byte)( tBlendColor.r * tGamma );
				tBlendColor.g = (byte)( tBlendColor.g * tGamma );
				tBlendColor.b = (byte)( tBlendColor.b * tGamma );
			}
					
			if( mEffectType == ZUIEffectType.Shadow )
			{
				AddPrimitive(tSize, mShadowOffset, tBlendColor, tBlendColor, tActiveTexture, tResolution , tRegion, tBorder, pVD, pCD, pTD, pID);
			}
			else if( mEffectType == ZUIEffectType.Outline )
			{	
				// The outline is four copies of the strip, moved one unit along each diagonal.
				Vector2 tOffset = new Vector2();
				tOffset.x = -1;
				tOffset.y = -1;
				AddPrimitive(tSize, tOffset, tBlendColor, tBlendColor, tActiveTexture, tResolution , tRegion, tBorder, pVD, pCD, pTD, pID);
				
				tOffset.x = 1;
				tOffset.y = -1;
				AddPrimitive(tSize, tOffset, tBlendColor, tBlendColor, tActiveTexture, tResolution , tRegion, tBorder, pVD, pCD, pTD, pID);
					
				tOffset.x = -1;
				tOffset.y = 1;
				AddPrimitive(tSize, tOffset, tBlendColor, tBlendColor, tActiveTexture, tResolution , tRegion, tBorder, pVD, pCD, pTD, pID);
					
				tOffset.x = 1;
				tOffset.y = 1;
				AddPrimitive(tSize, tOffset, tBlendColor, tBlendColor, tActiveTexture, tResolution , tRegion, tBorder, pVD, pCD, pTD, pID);
			}
		}
		
		AddPrimitive(tSize, Vector2.zero, tColorS, tColorE, tActiveTexture, tResolution , tRegion, tBorder, pVD, pCD, pTD, pID);
		
		if( pVD.Count > 0 )
		{
			// The interpolation factor is combined with the screen's lerp before being handed to
			// the mesh update.
			UpdateMesh( pVD.ToArray(), pCD.ToArray(), pTD.ToArray(), pID.ToArray(), mOperation, mInterpolationFactor * tLerp);
		}
	}
	
	private void AddPrimitive(Vector2 tSize, Vector2 tCenter, Color32 tStartColor, Color32 tEndColor, Texture tActiveTexture, float tResolution, Rect tRegion, RectOffset tBorder,
		List<Vector3> pVD, List<Color32> pCD, List<Vector2> pTD, List<int> pID)
	{
		if( mVertices.Count <= 1)
		{
			return;
		}
		
		int i,j;
		
		float totalLength = 0f;
		for(i=1; i<mVertices.Count; i++)
		{
			totalLength += (mVertices[i] - mVertices[i-1]).magnitude;
		}
		
		if( totalLength == 0f)
		{
			return;
		}
		
		// Borders are scaled by resolution. Any border larger than the region's width or height is
		// dropped to zero.
		float tTop = tBorder.top * tResolution;
		float tDown = tBorder.bottom * tResolution;
		float tLeft = tBorder.left * tResolution;
		float tRight = tBorder.right * tResolution;
		
		if( tLeft > tRegion.width)
		{
			tLeft = 0;
		}
		if( tRight > tRegion.width)
		{
			tRight = 0;
		}
		
		if( tTop > tRegion.height)
		{
			tTop = 0;
		}
		if( tDown > tRegion.height)
		{
			tDown = 0;
		}
		
		List<Vector2> tVertices = new List<Vector2>();
		List<float> tInterpolation = new List<float>();
		List<float> tUVn = new List<float>();
		
		// The top cap is used only if the first segment is longer than it, and the bottom cap only
		// if the last segment is longer than it.
		float tTH = 0f;
		if( ( mVertices[1] - mVertices[0] ).magnitude > tTop )
		{
			tTH = tTop;
		}
		
		float tTD = 0f;
		if( ( mVertices[ mVertices.Count - 1] - mVertices[mVertices.Count - 2] ).magnitude > tDown )
		{
			tTD = tDown;
		}
		
		// Three parallel lists per point: position, fraction of total length (for width and
		// colour) and v distance in region pixels. The caps get fixed v spans and the rest of the
		// region is stretched over the remaining length. Example: (0,0),(100,0) with region height
		// 64 and caps of 8 gives points at x 0, 8, 92, 100, fractions 0, .08, .92, 1, and v 0, 8,
		// 56, 64.
		float tUVval = tRegion.height - tTH - tTD;
		float totalLength2 = totalLength - tTH - tTD;
		float passLength = 0f;
		for(i=0; i<mVertices.Count; i++)
		{
			if( i == 0 )
			{
				tVertices.Add( mVertices[i] );
				tInterpolation.Add( 0f );
				tUVn.Add( 0f );
				
				if( tTH > 0)
				{
					tVertices.Add( mVertices[0] + tTH * ( mVertices[1] - mVertices[0] ).normalized );
					tInterpolation.Add( tTH / totalLength );
					tUVn.Add( tTH );
				}
			}
			else
			{
				if( tTD > 0 && i == mVertices.Count - 1)
				{
					tVertices.Add( mVertices[ mVertices.Count - 1] + tTD * ( mVertices[mVertices.Count - 2] - mVertices[ mVertices.Count - 1] ).normalized );
					tInterpolation.Add( (totalLength - tTD) / totalLength );
					tUVn.Add( tRegion.height - tTD );
				}
				
				tVertices.Add( mVertices[i] );
				passLength += (mVertices[i] - mVertices[i-1]).magnitude;
				tInterpolation.Add( passLength / totalLength );
				if( i <= mVertices.Count - 2 )
				{
					// Interior points map their distance past the top cap linearly into the middle
					// of the region. E.g. adding a point at x 50 above gives 8 + 48 * 42 / 84 =
					// 32.
					tUVn.Add( tTH + tUVval * (passLength - tTH) / totalLength2 );
				}
				else
				{
					tUVn.Add( tRegion.height );
				}
			}
		}
		
		float tWidth = tActiveTexture.width;
		float tHeight = tActiveTexture.height;
		
		float tU;
		Vector2 tLeftUV = new Vector2();
		Vector2 tRightUV = new Vector2();
		
		Vector2 tVUL = Vector2.zero;
		Vector2 tVUR = Vector2.zero;
		
		Vector2 tNs = Vector2.one;
		
		// u for the outer edges comes from the region's x range over the texture width. ReverseX
		// swaps the edges, and the inner border columns are measured from the opposite sides.
		if( !mReverseX )
		{
			tLeftUV.x = tRegion.xMin / tWidth;
			tRightUV.x = tRegion.xMax / tWidth;
			
			if( tLeft > 0 )
			{
				tVUL.x = (tRegion.xMin + tLeft) / tWidth;
			}
			
			if( tRight > 0 )
			{
				tVUR.x = (tRegion.xMax - tRight) / tWidth;
			}
		}
		else
		{
			tRightUV.x = tRegion.xMin / tWidth;
			tLeftUV.x = tRegion.xMax / tWidth;
			
			if( tLeft > 0 )
			{
				tVUL.x = (tRegion.xMax - tLeft) / tWidth;
			}
			if( tRight > 0 )
			{
				tVUR.x = (tRegion.xMin + tRight) / tWidth;
			}
		}
		
		for(i=0; i<tVertices.Count; i++)
		{
			Vector2 tVer;
			
			float tI = tInterpolation[i];
			// Half width, interpolated by how far along the line the point lies.
			float tW = ((mEndWidth - mStartWidth) * tI + mStartWidth) * 0.5f;
			
			float tX = tVertices[i].x;
			float tY = tVertices[i].y;
			
			float dProduct;
			
			Vector2 pNormalize;
			Vector2 pTranslation;
			Vector2 pTranslation1;
			if( i == 0 )
			{
				pNormalize = (tVertices[i+1] - tVertices[i]).normalized;
				
				// (-y, x) is the left-hand perpendicular of the direction, so the two edge points
				// lie one half width on either side.
				tVer.x = -pNormalize.y * tW;
				tVer.y = pNormalize.x * tW;
				
				pTranslation.x =  (tX + tVer.x);
				pTranslation.y =  (tY + tVer.y);
				pTranslation1.x = (tX -  tVer.x);
				pTranslation1.y = (tY - tVer.y);
				
				tNs = pNormalize;
			}
			else if( i > 0 && i < tVertices.Count - 1)
			{	
				pNormalize = (tVertices[i+1] - tVertices[i]).normalized;
				
				// tNs holds the previous segment's direction here. It is averaged with the next
				// one to get the miter direction, and dividing by the cosine of the half angle
				// keeps the strip's width constant. A 90° turn gives a dot of about 0.707 and an
				// offset of about 1.414 half widths. Turns sharper than 90° keep dProduct at 1 so
				// the offset is not lengthened.
				dProduct = Vector2.Dot(pNormalize, tNs);
				if(dProduct >= 0)
				{
					tNs = (pNormalize + tNs).normalized;
					dProduct = Vector2.Dot(pNormalize, tNs);	
				}
				else
				{
					tNs = (pNormalize + tNs).normalized;
					dProduct = 1;
				}
				
				tVer.x = -tNs.y * tW / dProduct;
				tVer.y = tNs.x * tW / dProduct;
				
				pTranslation.x =  (tX + tVer.x);
				pTranslation.y =  (tY + tVer.y);
				pTranslation1.x =  (tX - tVer.x);
				pTranslation1.y =  (tY - tVer.y);
				
				tNs = pNormalize;
			}
			else
			{
				// The last point uses the incoming segment's direction.
				pNormalize = (tVertices[i] - tVertices[i-1]).normalized;
				
				tVer.x = -pNormalize.y * tW;
				tVer.y = pNormalize.x * tW;
				
				pTranslation.x =  (tX + tVer.x);
				pTranslation.y =  (tY + tVer.y);
				pTranslation1.x = (tX -  tVer.x);
				pTranslation1.y = (tY - tVer.y);
			}
			
			Vector2 pTranslation2;
			Vector2 pTranslation3;
			
			// Each point becomes one row of 2 to 4 vertices: left edge, optional left border,
			// optional right border, right edge. tDex is where this row starts in the shared list.
			int tDex = pVD.Count;
			int ID = 0;
			
			Vector3 tVE = new Vector3(pTranslation.x+tCenter.x, -(pTranslation.y+tCenter.y),0);
			pVD.Add( tVE );
			ID ++;
			
			// tW now holds the row's actual width. Each border column moves inward only when the
			// row is wider than both borders together; otherwise it sits on the edge.
			tW = (pTranslation1 - pTranslation).magnitude;
			if(tLeft > 0)
			{
				if( tW - tRight > tLeft )
				{
					pTranslation2 = pTranslation + tLeft * ( pTranslation1 - pTranslation ).normalized;
				}
				else
				{
					pTranslation2 = pTranslation;
				}
				tVE = new Vector3(pTranslation2.x+tCenter.x, -(pTranslation2.y+tCenter.y),0);
				
				pVD.Add( tVE );
				ID ++;
			}
			if(tRight > 0)
			{
				if( tW - tLeft > tRight )
				{
					pTranslation3 = pTranslation1 + tRight * ( pTranslation - pTranslation1 ).normalized;
				}
				else
				{
					pTranslation3 = pTranslation1;
				}
				tVE = new Vector3(pTranslation3.x+tCenter.x, -(pTranslation3.y+tCenter.y),0);
				
				pVD.Add( tVE );
				ID ++;
			}
			
			tVE = new Vector3(pTranslation1.x+tCenter.x, -(pTranslation1.y+tCenter.y),0);
			pVD.Add( tVE );
			ID ++;
			
			Color32 pColor = Color32.Lerp(tStartColor, tEndColor, tI);
			for(j=0; j<ID; j++)
			{
				pCD.Add( pColor );
			}
			
			if( !mReverseY )
			{
				// Region rows are counted from the top, so v is flipped against the texture
				// height. ReverseY reads the region from its bottom row upward instead.
				tU = 1f - ( tRegion.yMin + tUVn[i] )/tHeight;
			}
			else
			{
				tU = 1f - ( tRegion.yMax - tUVn[i] )/tHeight;
			}
			
			pTD.Add( new Vector2(tLeftUV.x, tU));
			
			if(tLeft > 0)
			{
				pTD.Add( new Vector2(tVUL.x, tU));
			}
			if(tRight > 0)
			{
				pTD.Add( new Vector2(tVUR.x, tU));
			}
			
			pTD.Add( new Vector2(tRightUV.x, tU));
			
			// The vertex count per row (ID) is the same for every row in one call, so each column
			// pair is joined to the next row with two triangles. E.g. with 4 per row starting at
			// 0: (0,1,4) and (1,5,4).
			if( i < tVertices.Count - 1)
			{
				for(j=0; j<ID-1;j++)
				{
					pID.Add( tDex+j  );
					pID.Add( tDex+j+1 );
					pID.Add( tDex+j+ID  );
					
					pID.Add( tDex+j+1);
					pID.Add( tDex+j+1+ID );
					pID.Add( tDex+j+ID );
				}
			}
		}
	}
	
	protected internal override void SetDefault()
	{
		// Size becomes a quarter of the shorter screen side, e.g. 1920x1080 gives 270x270.
		Vector2 tScreenSize = GetScreenSize();
		if( tScreenSize != Vector2.zero)
		{
			float d = tScreenSize.x;
			if( tScreenSize.y < tScreenSize.x )
			{
				d = tScreenSize.y;
			}
			
			size = new Vector2( d * 0.25f, d * 0.25f );
		}
		AlignmentCenter();
		AnchorCenter();
		
		texture = Resources.Load("Textures/ZUIBlank") as Texture;
		// Overrides the full-texture region that the texture setter just assigned.
		region = new Rect(0, 0, 4, 4);
	}
	
	protected internal override void OnViewStart()
	{
	}
	
	protected internal override void OnViewLateUpdate( ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{
		int tState;
		// Every operation other than Multiplication selects material state 1.
		if( mOperation == ZUIOperation.Multiplication )
		{
			tState = 0;
		}
		else
		{
			tState = 1;
		}
		
		// The material is updated on every call, even when the mesh is not rebuilt.
		UpdateMaterial( tScreen, GetActiveTexture(), mShader, tState, mGrayscale, mAdditiveShader, false );
		
		if( mMeshSize != tSize
		   || mMeshCenter != tCenter
		   || mMeshAlpha != tAlpha
		   || mMeshGamma != tGamma
		   || mMeshLerp != tLerp )
		{
			refreshMesh = true;
			mMeshSize = tSize;
			mMeshCenter = tCenter;
			
			mMeshAlpha = tAlpha;
			mMeshGamma = tGamma;
			mMeshLerp = tLerp;
		}
		
		// The flag is cleared only after the rebuild, so changes made by setters before this call
		// are all picked up at once.
		if( refreshMesh )
		{
			CreateMesh( tSize, tCenter, tAlpha, tGamma, tLerp );
			
			refreshMesh = false;
		}
	}
	
	private Texture GetActiveTexture()
	{
		Texture tActiveTexture = null;
		
		// A plain texture takes priority; otherwise the atlas's texture is used.
		if(mTexture != null)
		{
			tActiveTexture = mTexture;
		}
		else if( mAtlas != null)
		{
			if( mAtlas.texture != null)
            {
				tActiveTexture = mAtlas.texture;
            }
			else if( mTexture != null)
			{
				tActiveTexture = mTexture;
			}
		}
		
		return tActiveTexture;
	}
	
	private bool GetActiveUV(ref float rTargetResolution, ref Rect rRegion, ref RectOffset rBorder)
	{
		if( mAtlas == null && mTexture == null )
		{
			return false;
		}
		
		// A plain texture uses this widget's own resolution, region and border unchanged.
		if( mTexture != null)
		{
			rTargetResolution = mTargetResolution;
			rRegion = mRegion;
			rBorder = mBorder;
			
			return true;
		}
		
		// The literal "No Select" is treated like an absent name, so no lookup is done for it.
		if( mSourceName != null && mSourceName != "No Select")
		{
			ZUIAtlas.ZUISource pSource = mAtlas.Get(mSourceName, ref sourceIndex);
			if( pSource != null)
			{
				rTargetResolution = mAtlas.targetResolution;
				
				rRegion = pSource.region;
				
				float x = rRegion.x;
				float y = rRegion.y;
				float w = rRegion.width;
				float h = rRegion.height;
				
				// The local region offsets the atlas source and shrinks it by the same amount,
				// then optionally caps its size. Example: source (100,200,64,32) with local
				// (4,2,20,0) gives (104,202,20,30).
				x += mRegion.x;
				y += mRegion.y;
				w = w - mRegion.x;
				h = h - mRegion.y;
				
				if( mRegion.width > 0 && mRegion.width < w)
				{
					w = mRegion.width;
				}
				if( mRegion.height > 0 && mRegion.height < h)
				{
					h = mRegion.height;
				}
				
				rRegion.x = x;
				rRegion.y = y;
				rRegion.width = w;
				rRegion.height = h;
				
				rBorder = pSource.border;
				
				return true;
			}
		}
		
		// False also covers a failed atlas lookup, which makes CreateMesh leave the mesh empty.
		return false;
	}
	
	public bool LoadBlankTexture()
	{
		// Returns false when the resource is missing or is not a Texture.
		texture = Resources.Load("Textures/ZUIBlank") as Texture;
		if( mTexture == null)
		{
			return false;
		}
		
		atlas = null;
		region = new Rect(0, 0, texture.width, texture.height);
		
		return true;
	}
	
	public virtual Texture LoadTexture(string tPath)
	{
		return LoadTexture( tPath, 0f, 0f );
	}
	public virtual Texture LoadTexture(string tPath, float w, float h)
	{
		// Returns null for an empty path, or when the resource is missing or is not a Texture.
		if( string.IsNullOrEmpty(tPath))
		{
			return null;
		}
		
		texture = Resources.Load(tPath) as Texture;
		if( mTexture == null)
		{
			return null;
		}
		
		float lw;
		if( w > 0f )
		{
			lw = w;
		}
		else
		{
			lw = mTexture.width;
		}
		
		float lh;
		if( h > 0f )
		{
			lh = h;
		}
		else
		{
			lh = mTexture.height;
		}
		
		// Both size and region take the requested dimensions. For example, a 256x128 texture with
		// w 64 gives size (64,128) and samples only pixels (0,0,64,128).
		size = new Vector2( lw, lh );
		region = new Rect(0f, 0f, lw, lh);
		
		return mTexture;
	}
}
