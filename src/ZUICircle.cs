/*
 * Draws a circle or ellipse, either as a filled triangle fan or as a ring of a given line width.
 * It is textured from a plain texture or an atlas entry and tinted with an outer and an inner
 * color. Property setters store each value and set refreshMesh only when the value changes.
 * OnViewLateUpdate refreshes the material on every pass, compares the size, center, alpha, gamma
 * and lerp it is given with cached copies, and calls CreateMesh when anything changed. CreateMesh
 * applies alpha and gamma to the colors, optionally adds shadow or outline copies, gathers
 * geometry from AddPrimitive and hands it to UpdateMesh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZUICircle : ZUIRenderer
{
	[SerializeField][HideInInspector] protected ZUIAtlas mAtlas; // Atlas Object
	[SerializeField][HideInInspector] protected Texture mTexture; // Source Texture
	[SerializeField][HideInInspector] protected Shader mShader; // Source Shader
	[SerializeField][HideInInspector] protected ZUIRenderer.ZUIOperation mOperation; // Render Operation
	[SerializeField][HideInInspector] protected bool mGrayscale; // Apply grayscale effect
	[SerializeField][HideInInspector] protected bool mAdditionalShader; // Use additional shader
	/// <summary>
	/// Passed by reference, together with mSourceName, to the atlas lookup in GetActiveUV.
	/// </summary>
	[SerializeField][HideInInspector] public int sourceIndex; // SourceName Index;
	[SerializeField][HideInInspector] protected bool mImagePreview = true; // for Editor Preview
	/// <summary>
	/// Only consulted when no direct texture is set; the value No Select skips the atlas lookup and
	/// falls back to mRegion.
	/// </summary>
	[SerializeField][HideInInspector] protected string mSourceName=string.Empty; // atlas Source name
	/// <summary>
	/// Pixel rectangle inside the active texture, counted from the top because AddPrimitive maps
	/// yMin to V = 1 - yMin/height; the texture and atlas setters overwrite it.
	/// </summary>
	[SerializeField][HideInInspector] protected Rect mRegion=new Rect(0f,0f,1f,1f); // texture UV region
	[SerializeField][HideInInspector] protected bool mReverseX; // reverse texture UV X
	[SerializeField][HideInInspector] protected bool mReverseY; // reverse texture UV Y
	/// <summary>
	/// True builds a filled triangle fan, false builds a ring whose thickness is mLineWidth.
	/// </summary>
	[SerializeField][HideInInspector] protected bool mFillCenter=true; // circle drawing type
	/// <summary>
	/// The outer color goes on the rim vertices and the inner color on the center or inner ring, so
	/// interpolation between vertices gives a radial gradient.
	/// </summary>
	[SerializeField][HideInInspector] protected Color32 mOuterColor = new Color32(255,255,255,255); // outer color
	[SerializeField][HideInInspector] protected Color32 mInnerColor = new Color32(255,255,255,255); // inner color
	/// <summary>
	/// Number of rim points; the divide setter rejects values below 3.
	/// </summary>
	[SerializeField][HideInInspector] protected int mDivide=36; // circle Divide Count
	/// <summary>
	/// Distance each inner ring point is pulled toward the center, in the same units as size; not
	/// read when mFillCenter is true.
	/// </summary>
	[SerializeField][HideInInspector] protected float mLineWidth=1f; // for not fill center, circle line width
	[SerializeField][HideInInspector] protected ZUIRenderer.ZUIEffectType mEffectType; // effect type
	[SerializeField][HideInInspector] protected Color32 mEffectColor = new Color32(0,0,0,255); // effect color
	/// <summary>
	/// Subtracted from the center for the shadow copy; with the default (1,1) the shadow lands one
	/// unit right and one unit down.
	/// </summary>
	[SerializeField][HideInInspector] private Vector2 mShadowOffset = Vector2.one; // shadow offset
	/// <summary>
	/// Multiplied by the lerp passed in from the screen before it is handed to UpdateMesh.
	/// </summary>
	[SerializeField][HideInInspector] protected float mInterpolationFactor = 1f; // Interpolation Factor
	/// <summary>
	/// These five hold the size, center, alpha, gamma and lerp of the last build; OnViewLateUpdate
	/// rebuilds whenever an incoming value differs from them.
	/// </summary>
	private Vector2 mMeshSize = Vector2.zero; // mesh current values
	private Vector2 mMeshCenter = Vector2.one; // mesh current values
	private float mMeshAlpha = 1f; // mesh current values
	private float mMeshGamma = 1f; // mesh current values
	private float mMeshLerp = 1f; // mesh current values

	//----------------------------------------------------------
	// atlasプロパティ
	//----------------------------------------------------------
	public ZUIAtlas atlas{
		get{ return mAtlas; }
		set{
			if( mAtlas != value ){
				mAtlas = value;
				// Switching atlas drops the source name and the direct texture and resets region
				// to an empty Rect, so the new atlas starts with no entry selected.
				sourceName = string.Empty;
				mTexture = null;
				region = new Rect();
				refreshMesh = true;
			}
		}
	}

	public void SetAtlas( ZUIAtlas tAtlas ){ atlas = tAtlas; }
	public void SetAtlas( ZUIAtlas tAtlas, string tSourceName ){
		// The name is assigned after the atlas because the atlas setter clears sourceName; with a
		// null atlas the name stays cleared.
		atlas = tAtlas; if( tAtlas != null ){ sourceName = tSourceName; }
	}

	//----------------------------------------------------------
	// textureプロパティ
	//----------------------------------------------------------
	public Texture texture{
		get{ return mTexture; }
		set{
			if( mTexture != value ){
				mTexture = value;
				if( mTexture != null ){
					// The region defaults to the whole texture in pixels, e.g. a 256x128 texture
					// gives (0,0,256,128).
					region = new Rect( 0f, 0f, (float)mTexture.width, (float)mTexture.height );
				}
				// The field is cleared directly rather than through the atlas property, so the
				// region set just above survives.
				mAtlas = null;
				sourceName = string.Empty;
				refreshMesh = true;
			}
		}
	}

	public void SetTexture( Texture tTexture ){ SetTexture( tTexture, 0f, 0f ); }
	public void SetTexture( Texture tTexture, float w, float h ){
		texture = tTexture;
		if( tTexture == null ){ return; }
		float tW;
		// A width or height of zero or less falls back to the texture's own pixel size; the region
		// keeps the full texture, unlike in LoadTexture.
		if( w > 0f ){ tW = w; } else{ tW = mTexture.width; }
		float tH;
		if( h > 0f ){ tH = h; } else{ tH = mTexture.height; }
		size = new Vector2( tW, tH );
	}


	//----------------------------------------------------------
	// shaderプロパティ
	//----------------------------------------------------------
	public Shader shader{
		get{ return mShader; }
		set{
			if( mShader != value ){
				mShader = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetShader( Shader tShader ){ shader = tShader; }
	public bool SetShader( string tShaderPath ){
		if( string.IsNullOrEmpty( tShaderPath ) ){ return false; }
		// Returns false for an empty path or when Shader.Find finds nothing, and in both cases the
		// current shader is left unchanged.
		Shader tShader = Shader.Find( tShaderPath ) as Shader;
		if( tShader == null ){ return false; }
		shader = tShader;
		return true;
	}


	//----------------------------------------------------------
	// Operationプロパティ
	//----------------------------------------------------------
	public ZUIRenderer.ZUIOperation operation{
		get{ return mOperation; }
		set{
			if( mOperation != value ){
				mOperation = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetOperation( ZUIRenderer.ZUIOperation tOperation ){ operation = tOperation; }



	//----------------------------------------------------------
	// interpolationFactorプロパティ
	//----------------------------------------------------------
	public float interpolationFactor{
		get{ return mInterpolationFactor; }
		set{
			if( mInterpolationFactor != value ){
				mInterpolationFactor = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetInterpolationFactor( float tFactor ){ interpolationFactor = tFactor; }


	//----------------------------------------------------------
	// grayscaleプロパティ
	//----------------------------------------------------------
	public bool grayscale{
		get{ return mGrayscale; }
		set{
			if( mGrayscale != value ){
				mGrayscale = value;
				refreshMesh = true;
			}
		}
	}


	//----------------------------------------------------------
	// additionalShaderプロパティ
	//----------------------------------------------------------
	public bool additionalShader{
		get{ return mAdditionalShader; }
		set{
			if( mAdditionalShader != value ){
				mAdditionalShader = value;
				refreshMesh = true;
			}
		}
	}


	//----------------------------------------------------------
	// imagePreviewプロパティ
	//----------------------------------------------------------
	public bool imagePreview{
		get{ return mImagePreview; }
		set{ mImagePreview = value; }
	}


	//----------------------------------------------------------
	// sourceNameプロパティ
	//----------------------------------------------------------
	public virtual string sourceName{
		get{ return mSourceName; }
		set{
			// Get args
			string tSourceName = value;
			// Null is stored as empty, so switching between null and empty does not trigger a
			// rebuild.
			if( tSourceName == null ){ tSourceName = string.Empty; }
			// Get Self values
			if( mSourceName == null ){ mSourceName = string.Empty; }
			// Set check
			if( ! mSourceName.Equals( tSourceName ) ){
				mSourceName = tSourceName;
				refreshMesh = true;
			}
		}
	}

	public void SetSourceName( string tSourceName ){ sourceName = tSourceName; }


	//----------------------------------------------------------
	// regionプロパティ
	//----------------------------------------------------------
	public virtual Rect region{
		get{ return mRegion; }
		set{
			if( mRegion != value ){
				mRegion = value;
				refreshMesh = true;
			}
		}
	}




	//----------------------------------------------------------
	// reverseXプロパティ
	//----------------------------------------------------------
	public virtual bool reverseX{
		get{ return mReverseX; }
		set{
			if( mReverseX != value ){
				mReverseX = value;
				refreshMesh = true;
			}
		}
	}
	
	
	//----------------------------------------------------------
	// reverseYプロパティ
	//----------------------------------------------------------
	public virtual bool reverseY{
		get{ return mReverseY; }
		set{
			if( mReverseY != value ){
				mReverseY = value;
				refreshMesh = true;
			}
		}
	}


	//----------------------------------------------------------
	// fillCenterプロパティ
	//----------------------------------------------------------
	public virtual bool fillCenter{
		get{ return mFillCenter; }
		set{
			if( mFillCenter != value ){
				mFillCenter = value;
				refreshMesh = true;
			}
		}
	}
	



	//----------------------------------------------------------
	// outerColorプロパティ
	//----------------------------------------------------------
	public Color32 outerColor{
		get{ return mOuterColor; }
		set{
			if( ! mOuterColor.Equals(value) ){
				mOuterColor = value;
				refreshMesh = true;
			}
		}
	}


	//----------------------------------------------------------
	// innerColorプロパティ
	//----------------------------------------------------------
	public Color32 innerColor{
		get{ return mInnerColor; }
		set{
			if( ! mInnerColor.Equals(value) ){
				mInnerColor = value;
				refreshMesh = true;
			}
		}
	}

	public void SetColor( float tR, float tG, float tB, float tA ){ SetColor( new Color(tR,tG,tB,tA) ); }
	public void SetColor( uint tARGB ){
		// Unpacks ARGB: bits 24-31 are alpha, 16-23 red, 8-15 green and 0-7 blue, e.g. 0x80FF0000
		// gives red 255, green 0, blue 0 and alpha 128.
		SetColor( (Color)new Color32( (byte)((tARGB>>16)&0xff), (byte)((tARGB>>8)&0xff), (byte)( tARGB&0xff ), (byte)((tARGB>>24)&0xff) ) );
	}
	/// <summary>
	/// Both colors get the same value, which gives a uniform tint; the assignment converts Color to
	/// Color32.
	/// </summary>
	public void SetColor( Color tColor ){ outerColor = tColor; innerColor = tColor; }

	public void SetColor( float tRO, float tGO, float tBO, float tAO, float tRI, float tGI, float tBI, float tAI ){
		SetColor( new Color(tRO,tGO,tBO,tAO), new Color(tRI,tGI,tBI,tAI) );
	}
	public void SetColor( uint tARGBO, uint tARGBI ){
		SetColor(
			(Color)new Color32( (byte)((tARGBO>>16)&0xff), (byte)((tARGBO>>8)&0xff), (byte)( tARGBO&0xff ), (byte)((tARGBO>>24)&0xff) ),
			(Color)new Color32( (byte)((tARGBI>>16)&0xff), (byte)((tARGBI>>8)&0xff), (byte)( tARGBI&0xff ), (byte)((tARGBI>>24)&0xff) )
		);
	}
	public void SetColor( Color tColorO, Color tColorI ){
		outerColor = tColorO;
		innerColor = tColorI;
	}



	//----------------------------------------------------------
	// divideプロパティ
	//----------------------------------------------------------
	public int divide{
		get{ return mDivide; }
		set{
			if( mDivide != value ){
				// Values below 3 are ignored without notice, so the shape always has at least
				// three rim points.
				if( value >= 3 ){
					mDivide = value;
					refreshMesh = true;
				}
			}
		}
	}


	//----------------------------------------------------------
	// lineWidthプロパティ
	//----------------------------------------------------------
	public float lineWidth{
		get{ return mLineWidth; }
		set{
			if( mLineWidth != value ){
				mLineWidth = value;
				refreshMesh = true;
			}
		}
	}



	//----------------------------------------------------------
	// effectTypeプロパティ
	//----------------------------------------------------------
	public virtual ZUIRenderer.ZUIEffectType effectType{
		get{ return mEffectType; }
		set{
			if( mEffectType != value ){
				mEffectType = value;
				refreshMesh = true;
			}
		}
	}
	
	public void SetEffectType( ZUIRenderer.ZUIEffectType tEffectType ){ effectType = tEffectType; }



	//----------------------------------------------------------
	// effectColorプロパティ
	//----------------------------------------------------------
	public virtual Color32 effectColor{
		get{ return mEffectColor; }
		set{
			if( ! mEffectColor.Equals(value) ){
				mEffectColor = value;
				refreshMesh = true;
			}
		}
	}

	public void SetEffectColor( float tR, float tG, float tB, float tA ){
		effectColor = (Color)new Color( tR, tG, tB, tA );
	}
	public void SetEffectColor( uint tARGB ){
		effectColor = new Color32( (byte)((tARGB>>16)&0xff), (byte)((tARGB>>8)&0xff), (byte)( tARGB&0xff ), (byte)((tARGB>>24)&0xff) );
	}

	//----------------------------------------------------------
	// shadowOffsetプロパティ
	//----------------------------------------------------------
	public virtual Vector2 shadowOffset{
		get{ return mShadowOffset; }
		set{
			if( mShadowOffset != value ){
				mShadowOffset = value;
				refreshMesh = true;
			}
		}
	}
	public void SetShadowOffset( float x, float y ){ SetShadowOffset( new Vector2( x, y ) ); }
	public void SetShadowOffset( Vector2 tShadowOffset ){ shadowOffset = tShadowOffset; }



	//----------------------------------------------------------
	// 円形のメッシュデータを作る
	//----------------------------------------------------------
	private void CreateMesh( Vector2 tSize, Vector2 tCenter,
							float tAlpha, float tGamma, float tLerp )
	{
		// 念のためメッシュ消去
		ClearMesh();
		// アクティブなテクスチャ取得
		Texture tActiveTexture = GetActiveTexture();
		// マテリアルが無いか、テクスチャが無ければ描画データなし
		if( ! IsMaterial() || tActiveTexture == null ){ return; }
		// サイズが０の場合もなし
		if( mSize.x <= 0f || mSize.y <= 0f ){ return; }
		// ALPHA値が０の場合もなし
		if( tAlpha == 0f ){ return; }
		// 表示設定無しもなし
		if( ! mVisible || mHideMesh ){ return; }

		// ローカル位置を座標位置に
		tCenter.x = tCenter.x * tSize.x;
		tCenter.y = tCenter.y * tSize.y;

		// Reaching this point means a material and a texture exist, size and alpha are non-zero
		// and the view is shown; otherwise the mesh stays cleared. tCenter now holds units instead
		// of a fraction of the size, e.g. (0.5,0.5) with size (100,60) becomes (50,30). These
		// lists collect vertices, colors, UVs and triangle indices from every AddPrimitive call.
		List< Vector3 > tVD = new List< Vector3 >();
		List< Color32 > tCD = new List< Color32 >();
		List< Vector2 > tTD = new List< Vector2 >();
		List< int > tID = new List< int >();
		Color32 tOuterColor = mOuterColor;
		Color32 tInnerColor = mInnerColor;
		// アルファ値を乗算
		if( tAlpha < 1f ){
			// The byte casts truncate: alpha 200 with tAlpha 0.5 becomes 100, and 255 with 0.3
			// becomes 76.
			tOuterColor.a = (byte)(tOuterColor.a * tAlpha);
			tInnerColor.a = (byte)(tInnerColor.a * tAlpha);
		}
		// ガンマ値を乗算
		if( tGamma < 1f ){
			// A gamma below 1 darkens RGB with the same truncating scaling; a gamma of 1 or more
			// leaves the colors as they are.
			tOuterColor.r = (byte)(tOuterColor.r * tGamma);
			tOuterColor.g = (byte)(tOuterColor.g * tGamma);
			tOuterColor.b = (byte)(tOuterColor.b * tGamma);
			tInnerColor.r = (byte)(tInnerColor.r * tGamma);
			tInnerColor.g = (byte)(tInnerColor.g * tGamma);
			tInnerColor.b = (byte)(tInnerColor.b * tGamma);
		}
		// 複数描画の影響に関する物
		float tBlend = 1f;
		// Any translucent main color turns off the shadow and outline pass below, so effects are
		// drawn only with fully opaque shapes.
		if( tOuterColor.a < 255 || tInnerColor.a < 255 ){
			tBlend = 0f;
		}

		// UV取得
		Rect tUV = new Rect();
		// Fills tUV with the pixel region of the direct texture or of the selected atlas entry.
		GetActiveUV( ref tUV );

		if( mEffectType != ZUIEffectType.None ){
			// Effect geometry is added before the main primitive, so its triangles come first in
			// the index list.
			if( tBlend >= 1f ){
				// エフェクト色を作成
				Color32 tEffectColor = mEffectColor;
				// アルファ値を乗算
				tEffectColor.a = (byte)(tEffectColor.a * tAlpha);
				// ガンマ値を乗算
				if( tGamma < 1f ){
					tEffectColor.r = (byte)(tEffectColor.r * tGamma);
					tEffectColor.g = (byte)(tEffectColor.g * tGamma);
					tEffectColor.b = (byte)(tEffectColor.b * tGamma);
				}
				// 描画位置を生成
				if( mEffectType == ZUIEffectType.Shadow ){
					// Shadow: a single copy placed using mShadowOffset as described at the field.
					AddPrimitive( tSize, tCenter-mShadowOffset,
									tEffectColor, tEffectColor,
									tActiveTexture, tUV,
									tVD, tCD, tTD, tID
					);
				}else if( mEffectType == ZUIEffectType.Outline ){
					// Outline: four copies at the diagonal offsets (-1,-1), (+1,-1), (-1,+1) and
					// (+1,+1) from the center, all in the effect color.
					Vector2 tOffset;
					tOffset.x = tCenter.x - 1f;
					tOffset.y = tCenter.y - 1f;
					AddPrimitive( tSize, tOffset,
									tEffectColor, tEffectColor,
									tActiveTexture, tUV,
									tVD, tCD, tTD, tID
					);
					tOffset.x = tCenter.x + 1f;
					tOffset.y = tCenter.y - 1f;
					AddPrimitive( tSize, tOffset,
									tEffectColor, tEffectColor,
									tActiveTexture, tUV,
									tVD, tCD, tTD, tID
					);
					tOffset.x = tCenter.x - 1f;
					tOffset.y = tCenter.y + 1f;
					AddPrimitive( tSize, tOffset,
									tEffectColor, tEffectColor,
									tActiveTexture, tUV,
									tVD, tCD, tTD, tID
					);
					tOffset.x = tCenter.x + 1f;
					tOffset.y = tCenter.y + 1f;
					AddPrimitive( tSize, tOffset,
									tEffectColor, tEffectColor,
									tActiveTexture, tUV,
									tVD, tCD, tTD, tID
					);
				}
			}
		}
		
		// 描画位置を生成
		AddPrimitive( tSize, tCenter,
						tOuterColor, tInnerColor, 
						tActiveTexture, tUV,
						tVD, tCD, tTD, tID
		);
		
		// メッシュ生成
		UpdateMesh( tVD.ToArray(),
					tCD.ToArray(),
					tTD.ToArray(),
					tID.ToArray(),
					mOperation,
					mInterpolationFactor * tLerp
		);
	}




	//----------------------------------------------------------
	// 円形データ追加
	//----------------------------------------------------------
	private void AddPrimitive( Vector2 tSize, Vector2 tCenter,
									Color32 tOuterColor, Color32 tInnerColor,
									Texture tActiveTexture, Rect tRegion,
									List< Vector3 > pVD, List< Color32 > pCD, List< Vector2 > pTD, List< int > pID )
	{
		// Appends one circle to the shared lists; indices are offset by the current vertex count,
		// so repeated calls for effect copies stay independent.
		if( ! mFillCenter ){
			// 中心塗りつぶし無しの場合
			// 円形の頂点を作成
			Vector2[] tPOuter = new Vector2[ mDivide ];
			Vector2[] tPInner = new Vector2[ mDivide ];
			int i, j;
			float tScale;
			float tHW = tSize.x * 0.5f;
			float tHH = tSize.y * 0.5f;
			for( i=0; i<mDivide; ++i ){
				// Point i sits at angle 2πi/mDivide, starting at the top and running clockwise
				// after the y flip; with mDivide 36 the step is 10 degrees, and i=0 gives
				// (0,-tHH), which ends up at the top.
				tScale = Mathf.PI*2f*i / mDivide;
				float tX = Mathf.Cos(tScale);
				float tY = Mathf.Sin(tScale);
				tPOuter[i] = new Vector2( tY*tHW, -tX*tHH );
				// Each inner point moves mLineWidth toward the center along the point's own
				// direction, e.g. (0,-50) with width 2 becomes (0,-48).
				tPInner[i] = tPOuter[i] - tPOuter[i].normalized * mLineWidth;
			}
		
			// テクスチャ座標を作る
			float TW = (float)tActiveTexture.width;
			float TH = (float)tActiveTexture.height;
			float U1, V1, U2;
			// X反転設定確認
			if( ! mReverseX ){
				U1 = tRegion.xMin / TW;
				U2 = tRegion.xMax / TW;
			}else{
				U2 = tRegion.xMin / TW;
				U1 = tRegion.xMax / TW;
			}
			float V2;
			// Y反転設定確認
			if( ! mReverseY ){
				V1 = 1f - tRegion.yMin / TH;
				V2 = 1f - tRegion.yMax / TH;
			}else{
				V2 = 1f - tRegion.yMin / TH;
				V1 = 1f - tRegion.yMax / TH;
			}
			
			// 頂点作成
			int tBase;
			// dX and dY make the center fraction act as the pivot: center (0.5,0.5) gives no
			// shift, and center (0,0) shifts the shape right and down by half its size.
			float dX = tHW - tCenter.x;
			float dY = tHH - tCenter.y;
			for( i=0; i<mDivide; ++i ){
				tBase = pVD.Count;
				// j wraps to 0 on the last segment so the ring closes.
				j = (i+1)%mDivide;
				// Each segment adds four vertices (outer i, outer j, inner i, inner j) with y
				// negated and two triangles, 0-1-2 and 1-3-2.
				pVD.Add( new Vector3( tPOuter[i].x+dX, -(tPOuter[i].y+dY),0f ) );
				pVD.Add( new Vector3( tPOuter[j].x+dX, -(tPOuter[j].y+dY),0f ) );
				pVD.Add( new Vector3( tPInner[i].x+dX, -(tPInner[i].y+dY),0f ) );
				pVD.Add( new Vector3( tPInner[j].x+dX, -(tPInner[j].y+dY),0f ) );
				pCD.Add( tOuterColor ); pCD.Add( tOuterColor );
				pCD.Add( tInnerColor ); pCD.Add( tInnerColor );
				// Every ring segment maps the whole region, so the texture appears once per
				// segment.
				pTD.Add( new Vector2(U1,V1) ); pTD.Add( new Vector2(U2,V1) );
				pTD.Add( new Vector2(U1,V2) ); pTD.Add( new Vector2(U2,V2) );
				pID.Add(tBase+0); pID.Add(tBase+1); pID.Add(tBase+2);
				pID.Add(tBase+1); pID.Add(tBase+3); pID.Add(tBase+2);
			}
		}else{
			// 中心塗りつぶしの場合
			// 円形の頂点を作成
			Vector2[] tPOuter = new Vector2[ mDivide ];
			int i, j;
			float tScale;
			float tHW = tSize.x * 0.5f;
			float tHH = tSize.y * 0.5f;

			for( i=0; i<mDivide; ++i ){
				tScale = Mathf.PI*2f*i / mDivide;
				float tX = Mathf.Cos(tScale);
				float tY = Mathf.Sin(tScale);
				tPOuter[i] = new Vector2( tY*tHW, -tX*tHH );
			}
		
			// テクスチャ座標を作る
			float TW = (float)tActiveTexture.width;
			float TH = (float)tActiveTexture.height;
			float U1, V1, U2;
			// X反転設定確認
			if( ! mReverseX ){
				U1 = tRegion.xMin / TW;
				U2 = tRegion.xMax / TW;
			}else{
				U2 = tRegion.xMin / TW;
				U1 = tRegion.xMax / TW;
			}
			float V2;
			// Y反転設定確認
			if( ! mReverseY ){
				V1 = 1f - tRegion.yMin / TH;
				V2 = 1f - tRegion.yMax / TH;
			}else{
				V2 = 1f - tRegion.yMin / TH;
				V1 = 1f - tRegion.yMax / TH;
			}

			// The region's U range is split into mDivide+1 strips; triangle i takes strip i along
			// the rim, with its apex at the middle of the strip on V2. For example, mDivide 36
			// over U 0..1 gives strips of 1/37, and the last triangle ends at 36/37.
			float tUSpan = (U2-U1) / (mDivide+1);
			float tHUSpan = tUSpan * 0.5f;
			
			// 頂点作成
			int tBase;
			float dX = tHW - tCenter.x;
			float dY = tHH - tCenter.y;
			for( i=0; i<mDivide; ++i ){
				tBase = pVD.Count;
				j = (i+1)%mDivide;
				pVD.Add( new Vector3( tPOuter[i].x+dX, -(tPOuter[i].y+dY),0f ) );
				pVD.Add( new Vector3( tPOuter[j].x+dX, -(tPOuter[j].y+dY),0f ) );
				// The third vertex is the circle center after the same shift and y flip.
				pVD.Add( new Vector3( dX, -dY, 0f ) );
				pCD.Add( tOuterColor ); pCD.Add( tOuterColor );
				pCD.Add( tInnerColor );
				pTD.Add( new Vector2(U1+tUSpan*i,V1) ); pTD.Add( new Vector2(U1+tUSpan*(i+1),V1) );
				pTD.Add( new Vector2(U1+tUSpan*i+tHUSpan,V2) );
				// A fan segment needs one triangle, so it adds 3 vertices and 3 indices, against 4
				// and 6 in ring mode.
				pID.Add(tBase+0); pID.Add(tBase+1); pID.Add(tBase+2);
			}
		}
	}



	//----------------------------------------------------------
	// オーバーライド
	//----------------------------------------------------------
	// 初期設定データ
	protected internal override void SetDefault(){
		// サイズを画面に応じて制御
		Vector2 tScreen = GetScreenSize();
		// Skipped when the screen size comes back as zero, which leaves size unchanged.
		if( tScreen != Vector2.zero ){
			// 短い辺を取る
			float tShortSize = tScreen.x;
			if( tScreen.y < tScreen.x ){ tShortSize = tScreen.y; }
			// 短辺の四分の一にする
			float tS = tShortSize * 0.25f;
			// The default is a square a quarter of the shorter screen side, e.g. 1920x1080 gives
			// 270x270.
			size = new Vector2( tS, tS );
		}
		// 初期位置データ
		AlignmentCenter();
		AnchorCenter();

		// テクスチャデータ
		texture = Resources.Load("Textures/ZUIBlank") as Texture;
		// Replaces the full-size region that the texture setter just set with a fixed 4x4 pixel
		// area.
		region = new Rect( 0f, 0f, 4f, 4f );
	}
	

	// 毎回リフレッシュで呼ばれる
	// ScreenControllerの下位に始めて動作した時の一回目のLateUpdate前に呼ばれる
	protected internal override void OnViewStart(){}

	// 毎回リフレッシュで呼ばれる
	// ScreenControllerの下位に始めて動作した時の一回目のLateUpdate内に
	// UpdateRenderCanvas処理前に呼ばれる関数
	protected internal override void OnViewLateUpdate( ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter,
														float tAlpha, float tGamma, float tLerp )
	{
		// マテリアル再設定処理
		int tBlend;
		// The blend index is 0 for the default operation value and 1 for any other; the material
		// is refreshed on every pass, whatever the state of refreshMesh.
		if( mOperation == default(ZUIRenderer.ZUIOperation) ){
			tBlend = 0;
		}else{
			tBlend = 1;
		}
		UpdateMaterial( tScreen, GetActiveTexture(), mShader, tBlend, mGrayscale, mAdditionalShader, false );
		// メッシュ設定値が変わったかチェック
		if( mMeshSize != tSize || mMeshCenter != tCenter ||
			mMeshAlpha != tAlpha || mMeshGamma != tGamma || mMeshLerp != tLerp )
		{
			// Because the incoming values are cached, a moving or fading parent triggers a rebuild
			// only on frames where one of them actually changed.
			refreshMesh = true;
			mMeshSize = tSize;
			mMeshCenter = tCenter;
			mMeshAlpha = tAlpha;
			mMeshGamma = tGamma;
			mMeshLerp = tLerp;
		}
		// メッシュ設定
		if( refreshMesh ){
			CreateMesh( tSize, tCenter, tAlpha, tGamma, tLerp );
			// Cleared after the build so frames with no changes reuse the existing mesh.
			refreshMesh = false;
		}
	}



	//----------------------------------------------------------
	// Texture取得
	//----------------------------------------------------------
	private Texture GetActiveTexture(){
		Texture tActiveTexture=null;
		// A direct texture takes priority, otherwise the atlas texture is used; null is returned
		// when neither exists.
		if( mTexture != null ){
			tActiveTexture = mTexture;
		}else if( mAtlas != null ){
			if( mAtlas.texture != null ){
				tActiveTexture = mAtlas.texture;
			}else if( mTexture != null ){
				tActiveTexture = mTexture;
			}
		}
		return tActiveTexture;
	}



	//----------------------------------------------------------
	// UV取得
	//----------------------------------------------------------
	private bool GetActiveUV( ref Rect rRegion ){
		// atlasもテクスチャも無ければ処理を抜ける
		if( mAtlas == null && mTexture == null ){ return false; }

		// テクスチャがあればリージョンを使う
		if( mTexture != null ){
			// With a direct texture the stored region is used and any atlas entry is ignored.
			rRegion = mRegion;
		}else{
			// アトラスが有るとき
			bool tIsAtlas = false;
			// With an atlas the named entry supplies the region; the name No Select, or a name the
			// atlas does not return, falls back to mRegion.
			if( mSourceName != null && mSourceName != "No Select" ){
				ZUIAtlas.ZUISource tSource = mAtlas.Get( mSourceName, ref sourceIndex );
				if( tSource != null ){
					rRegion = tSource.region;
					tIsAtlas = true;
				}
			}
			if( ! tIsAtlas ){ rRegion = mRegion; }
		}
		
		return true;
	}



	//----------------------------------------------------------
	// テクスチャ描画関係関数
	//----------------------------------------------------------
	// リソースから空のテクスチャを読み込む
	public bool LoadBlankTexture(){
		// リソースから板ポリ用のブランクテクスチャを割り当てる
		texture = Resources.Load("Textures/ZUIBlank") as Texture;
		// 割当失敗
		if( mTexture == null ){ return false; }
		// atlas消去
		atlas = null;
		// region割当
		region = new Rect( 0f, 0f, (float)texture.width, (float)texture.height );
		// True means the blank texture loaded and the region now covers it entirely; false means
		// the resource could not be loaded as a Texture.
		return true;
	}

	public virtual Texture LoadTexture( string tPath ){ return LoadTexture( tPath, 0f, 0f ); }
	public virtual Texture LoadTexture( string tPath, float w, float h ){
		// Returns null for an empty path, or when the resource is missing or is not a Texture; in
		// that second case the texture setter has already run with null.
		if( string.IsNullOrEmpty( tPath ) ){ return null; }
		texture = Resources.Load( tPath ) as Texture;
		if( mTexture == null ){ return null; }
		float tW;
		if( w > 0f ){ tW = w; }
		else{ tW = (float)mTexture.width; }
		float tH;
		if( h > 0f ){ tH = h; }
		else{ tH = (float)mTexture.height; }
		// A w or h of zero or less falls back to the texture's pixel size, and both size and
		// region use the chosen values; e.g. a 128x128 texture with w=64 gives region
		// (0,0,64,128), which samples only the left half.
		size = new Vector2( tW, tH );
		region = new Rect( 0f, 0f, tW, tH );
		return mTexture;
	}
}
