/*
 * Draws a spinner made of twelve short radial bars, each a textured quad, whose brightness steps
 * around the ring over time. Property setters store their value and raise the inherited
 * refreshMesh flag. OnViewLateUpdate refreshes the material every frame and advances the step
 * counter from mTimer while playing with execute on. It also compares the incoming size, center,
 * alpha, gamma and lerp against cached copies, and calls CreateMesh whenever the flag is up. The
 * image comes from either a direct texture or an atlas, and assigning one clears the other.
 */
using UnityEngine; // Necessary for Unity functionality, including MonoBehaviour, GameObject, and Vector3

using System.Collections.Generic;

public class ZUIIndicator : ZUIRenderer
{
	#region 枚举类
	public enum ZUIColorType
	{
		Single,
		Quad
	}
	#endregion

	#region 参数类
	[SerializeField][HideInInspector] protected ZUIAtlas mAtlas;
	[SerializeField][HideInInspector] protected Texture mTexture;
	[SerializeField][HideInInspector] protected Shader mShader;
	[HideInInspector][SerializeField] protected ZUIRenderer.ZUIOperation mOperation;
	[SerializeField][HideInInspector] protected float mInterpolationFactor;
	[SerializeField][HideInInspector] protected bool mGrayscale = false;
	[HideInInspector][SerializeField] protected bool mAdditiveShader = false;
	/// <summary>
	/// Passed by reference to mAtlas.Get together with mSourceName, so the lookup may update it.
	/// </summary>
	[HideInInspector][SerializeField] public int sourceIndex;

	[HideInInspector][SerializeField] protected bool mReverseX = false;
	[HideInInspector][SerializeField] protected bool mReverseY = false;

	/// <summary>
	/// Single paints all four corners of every bar with mColor; Quad takes them from mColor2x2 in
	/// the corner order CreateMesh uses.
	/// </summary>
	[HideInInspector][SerializeField] protected ZUIIndicator.ZUIColorType mColorType = ZUIIndicator.ZUIColorType.Single;
	[HideInInspector][SerializeField] protected bool mReverseAnimation = false;

	[HideInInspector][SerializeField] protected bool mImagePreview = true;
	
	[HideInInspector][SerializeField] protected string mSourceName = string.Empty;
	[SerializeField][HideInInspector] protected Rect mRegion = new Rect(0, 0, 1, 1);
	
	[SerializeField][HideInInspector] protected Color32 mColor = new Color32(255, 255, 255, 255);
	/// <summary>
	/// Corner order per bar: outer edge at +5°, outer edge at -5°, inner edge at +5°, inner edge at
	/// -5°.
	/// </summary>
	[HideInInspector][SerializeField] protected Color32[] mColor2x2 = new Color32[]{
		new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255), 
		new Color32(255, 255, 255, 255)};

	[HideInInspector][SerializeField] protected bool mExecute = true;

	ZUITimer mTimer = new ZUITimer();
	
	/// <summary>
	/// mAnimeStart is the step offset added to the time-derived step, mAnimeState is the current
	/// step 0..11, and mAnimeCount is accumulated scaled time.
	/// </summary>
	int mAnimeStart = 0;
	int mAnimeState = 0;
	float mAnimeCount = 0;
	
	/// <summary>
	/// Last inputs seen by OnViewLateUpdate; mMeshCenter starts at one, so a first call with
	/// another center forces a rebuild.
	/// </summary>
	Vector2 mMeshSize = Vector2.zero;
	Vector2 mMeshCenter = Vector2.one;
	float mMeshAlpha = 1.0f;
	float mMeshGamma = 1.0f;
	float mMeshLerp = 1.0f;
	#endregion

	#region 基类方法 实现C#类 主要功能描述入口
	#region 图集方法
	public ZUIAtlas atlas
	{
		get
		{
			return mAtlas;
		}
		// A new atlas empties the source name, drops the direct texture and zeroes the region, so
		// GetActiveTexture falls back to the atlas texture.
		set
		{
			if(mAtlas != value)
			{
				mAtlas = value;

				sourceName = string.Empty;

				mTexture = null;
				region = new Rect(0, 0, 0, 0);
				refreshMesh = true;
			}
		}
	}

	public void SetAtlas(ZUIAtlas tAtlas)
	{
		atlas = tAtlas;
	}
	/// <summary>
	/// The name is applied after the atlas, because changing the atlas empties it; with a null
	/// atlas the name is left as it is.
	/// </summary>
	public void SetAtlas(ZUIAtlas tAtlas, string tSourceName)
	{
		atlas = tAtlas;
		if(tAtlas != null)
		{
			sourceName = tSourceName;
		}
	}
	#endregion
	
	#region 贴图方法
	public Texture texture
	{
		get
		{
			return mTexture;
		}
		// A non-null texture resets the region to its full pixel size, for example (0,0,256,128)
		// for a 256x128 image; a null texture leaves the region unchanged, but the atlas is
		// cleared either way.
		set
		{
			if(mTexture != value)
			{
				mTexture = value;

				if(mTexture != null)
				{
					region = new Rect(0, 0, mTexture.width, mTexture.height);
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
	/// Zero or negative w or h falls back to the texture's own dimension; for example, a 256x128
	/// texture with w=64 and h=0 gives size (64,128). The region stays at the full texture.
	/// </summary>
	public void SetTexture(Texture tTexture, float w, float h)
	{
		texture = tTexture;

		if(tTexture == null)
		{
			return;
		}
		
		float width;
		if(w > 0)
		{
			width = w;
		}
		else
		{
			width = mTexture.width;
		}
		
		float height;
		if(h > 0)
		{
			height = h;
		}
		else
		{
			height = mTexture.height;
		}
		
		size = new Vector2(width, height);
	}
	#endregion
							
	#region 材质方法
	public Shader shader
	{
		get
		{
			return mShader;
		}
		set
		{
			if(mShader != value)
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
	/// Returns false and keeps the current shader when the path is empty or Shader.Find finds
	/// nothing.
	/// </summary>
	public bool SetShader(string tShaderPath)
	{
		if(string.IsNullOrEmpty(tShaderPath))
		{
			return false;
		}
		
		Shader tShader = Shader.Find(tShaderPath);
		if(tShader == null)
		{
			return false;
		}
		
		shader = tShader;
		
		return true;
	}
	#endregion

	#region 插值方法
	public ZUIRenderer.ZUIOperation operation
	{
		get
		{
			return mOperation;
		}
		set
		{
			if(mOperation != value)
			{
				mOperation = value;

				refreshMesh = true;
			}
		}
	}

	public void SetOperation(ZUIRenderer.ZUIOperation tOperation)
	{
		operation = tOperation;
	}

	public float interpolationFactor
	{
		get
		{
			return  mInterpolationFactor;
		}
		set
		{
			if(mInterpolationFactor != value)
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
	#endregion

	#region 灰度:黑白方法
	public bool grayscale
	{
		get
		{
			return mGrayscale;
		}
		set
		{
			if(mGrayscale != value)
			{
				mGrayscale = value;
				refreshMesh = true;
			}
		}
	}
	#endregion

	#region 叠加:模式方法
	public bool additiveShader
	{
		get
		{
			return mAdditiveShader;
		}
		set
		{
			if(mAdditiveShader != value)
			{
				mAdditiveShader = value;
				refreshMesh = true;
			}
		}
	}
	#endregion

	#region 预览图方法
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
	#endregion
	
	#region 名称方法
	public virtual string sourceName
	{
		get
		{
			return mSourceName;
		}
		// Null is normalised to empty on both sides before the comparison, so the stored name is
		// never null after a set.
		set
		{
			string tSourceName = value;
			if(tSourceName == null)tSourceName = string.Empty;
			if(mSourceName == null)mSourceName = string.Empty;
			if(mSourceName.Equals(tSourceName) == false)
			{
				mSourceName = tSourceName;
				refreshMesh = true;
			}
		}
	}

	public void SetSourceName(string tSourceName)
	{
		sourceName = tSourceName;
	}
	#endregion
	
	#region 区域方法
	public virtual Rect region
	{
		get
		{
			return mRegion;
		}
		set
		{
			if(mRegion != value)
			{
				mRegion = value;
				refreshMesh = true;
			}
		}
	}
	#endregion

	#region 反转X:Y方法
	public virtual bool reverseX
	{
		get
		{
			return mReverseX;
		}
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
		get
		{
			return mReverseY;
		}
		set
		{
			if(mReverseY != value)
			{
				mReverseY = value;
				refreshMesh = true;
			}
		}
	}
	#endregion
	
	#region 颜色色块方法
	public ZUIIndicator.ZUIColorType colorType
	{
		get
		{
			return mColorType;
		}
		set
		{
			if(mColorType != value)
			{
				mColorType = value;
				refreshMesh = true;
			}
		}
	}
	#endregion
	
	#region 颜色方法
	public Color32 color
	{
		get
		{
			return mColor;
		}
		set
		{
			if(mColor.Equals(value) == false)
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
	/// Reads the value as ARGB, with alpha in bits 24-31, red in 16-23, green in 8-15 and blue in
	/// 0-7; 0x80FF0000 gives r=255, g=0, b=0, a=128.
	/// </summary>
	public void SetColor(uint tARGB)
	{
		SetColor((Color)new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)((tARGB >> 0) & 0xFF), (byte)((tARGB >> 24) & 0xFF)));
	}
	public void SetColor(Color tColor)
	{
		color = tColor;
	}
	#endregion
	
	#region 渐变:2x2顶点颜色方法
	public Color32[] color2x2
	{
		get
		{
			return mColor2x2;
		}
		// An array of a different length is ignored; otherwise the given array itself is stored,
		// but only when at least one element differs.
		set
		{
			if(value.Length == mColor2x2.Length)
			{
				int i;
				for(i = 0;i < mColor2x2.Length;i++)
				{
					if(!mColor2x2[i].Equals(value[i]))
					{
						break;
					}
				}
				
				if(i < mColor2x2.Length)
				{
					mColor2x2 = value;
					refreshMesh = true;
				}
			}
		}
	}
	#endregion
	
	#region 执行方法
	public bool execute
	{
		get
		{
			return mExecute;
		}
		// Turning the animation off records the current step as the base offset; turning it on
		// restarts the timer.
		set
		{
			if(mExecute != value)
			{
				mExecute = value;
				
				if(mExecute)
				{
					mTimer.Start();
				}
				else
				{
					mAnimeStart = mAnimeState;
				}
			}
		}
	}
	#endregion

	#region 倒序反转方法
	public bool reverseAnimation
	{
		get
		{
			return mReverseAnimation;
		}
		// While running, a direction change rebases the offset on the current step and restarts
		// the timer.
		set
		{
			if(mReverseAnimation != value)
			{
				mReverseAnimation = value;

				if(mExecute)
				{
					mAnimeStart = mAnimeState;
					mTimer.Start();
				}
			}
		}
	}
	#endregion

	#region 创建网格方法
	/// <summary>
	/// Clears the mesh first, so every early return below leaves nothing drawn. The size check
	/// reads the inherited mSize, not tSize. Builds twelve quads, 48 vertices and 72 indices, and
	/// hands them to UpdateMesh with the interpolation factor scaled by tLerp.
	/// </summary>
	void CreateMesh(Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{
		ClearMesh();
		
		Texture tTexture = GetActiveTexture();
		
		//材质与贴图资源不存在
		if(IsMaterial() == false || tTexture == null)
		{
			return;
		}

		//宽高非法
		if(mSize.x <= 0 || mSize.y <= 0)
		{
			return;
		}
					
		//透明显示为0
		if(tAlpha == 0)
		{
			return;
		}
		
		//控件不显示或者隐藏
		if(mVisible == false || mHideMesh == true)
		{
			return;
		}

		// tCenter arrives as a 0..1 pivot and is scaled to units. With a 100x100 size and pivot
		// (0.5,0.5), dx and dy are 0; pivot (0,0) gives dx=50 and dy=50, shifting every vertex by
		// +50 in x and -50 in y.
		tCenter.x = tCenter.x * tSize.x;
		tCenter.y = tCenter.y * tSize.y;
		
		List<Vector3> verts = new List<Vector3>();
		List<Color32> cols = new List<Color32>();
		List<Vector2> uvs = new List<Vector2>();
		
		List<int> inds = new List<int>();
		
		int i;
		
		//顶点数据
		Color32[] colors = new Color32[4];
		if(mColorType == ZUIIndicator.ZUIColorType.Single)
		{
			for(i = 0;i < colors.Length;i++)
			{
				colors[i] = mColor;
			}
		}
		else
		{
			for(i = 0;i < colors.Length;i++)
			{
				colors[i] = mColor2x2[i];
			}
		}
		
		//透明值衰减
		if(tAlpha < 1)
		{
			for(i = 0;i < colors.Length;i++)
			{
				// For example, alpha 200 with tAlpha 0.5 becomes 100; the byte cast truncates.
				colors[i].a = (byte)(colors[i].a * tAlpha);
			}
		}
		
		//颜色值衰减
		if(tGamma < 1)
		{
			for(i = 0;i < colors.Length;i++)
			{
				colors[i].r = (byte)(colors[i].r * tGamma);
				colors[i].g = (byte)(colors[i].g * tGamma);
				colors[i].b = (byte)(colors[i].b * tGamma);
			}
		}
		
		//贴图UV数据
		Rect rRegion = new Rect();
		// The return value is not needed here, since a non-null texture above implies a texture or
		// atlas is set.
		GetActiveUV(ref rRegion);

		float aa, bb, cc, dd, ee, ff;
		// Outer radii are half the size and inner radii a quarter, so each bar spans from 25% to
		// 50% of the width and height; unequal sides give an elliptical ring.
		float t = tSize.x * 0.5f;
		float s = tSize.y * 0.5f;
		float ht = tSize.x * 0.25f;
		float hs = tSize.y * 0.25f;
		float dx = t - tCenter.x;
		float dy = s - tCenter.y;
		float x0, y0, x1, y1;
		float ax = tTexture.width;
		float ay = tTexture.height;
		// UVs are the region divided by the texture's pixel size, with y measured from the top.
		// Region (0,0,4,4) on a 16x16 texture gives x0=0, x1=0.25, y0=1 and y1=0.75. Reversal
		// swaps the pair.
		if(mReverseX == false)
		{
			x0 = rRegion.xMin / ax;
			x1 = rRegion.xMax / ax;
		}
		else
		{
			x1 = rRegion.xMin / ax;
			x0 = rRegion.xMax / ax;
		}
		if(mReverseY == false)
		{
			y0 = 1.0f - rRegion.yMin / ay;
			y1 = 1.0f - rRegion.yMax / ay;
		}
		else
		{
			y1 = 1.0f - rRegion.yMin / ay;
			y0 = 1.0f - rRegion.yMax / ay;
		}

		for(i = 0;i < 12;i++)
		{
			// Bar i is centred at i*30 degrees and spans ±5 degrees, so bar 0 runs from -5° to 5°.
			aa = (i * 30 + 5) * 2 * Mathf.PI / 360;
			bb = (i * 30 - 5) * 2 * Mathf.PI / 360;
			cc = Mathf.Cos(aa);
			dd = Mathf.Sin(aa);
			ee = Mathf.Cos(bb);
			ff = Mathf.Sin(bb);
			
			//计算的顶点索引
			int intIndexVert = verts.Count;
			
			//每一条的四个顶点
			verts.Add(new Vector3(cc * t + dx, dd * s - dy, 0));
			verts.Add(new Vector3(ee * t + dx, ff * s - dy, 0));
			verts.Add(new Vector3(cc * ht + dx, dd * hs - dy, 0));
			verts.Add(new Vector3(ee * ht + dx, ff * hs - dy, 0));

			//改变顶点颜色
			byte changeRed = (byte)(192 - 128 * ((mAnimeState + ((mReverseAnimation == false ? i : -i)) + 12) % 12) / 12);
			//将颜色与数据进行运算乘数相加
			for(int j = 0; j < 4; j++) {
				// The brightness uses k = (mAnimeState ± i + 12) % 12, which the +12 keeps
				// non-negative, and 192 - 128*k/12 in integer math: k=0 gives 192, k=6 gives 128
				// and k=11 gives 75. Each corner's red, green and blue are scaled by that
				// value/255, so a red of 255 at k=0 becomes 192.
				Color32 tmpColor = colors[j];
				tmpColor.r = (byte)(tmpColor.r * changeRed / 255f);
				tmpColor.g = (byte)(tmpColor.g * changeRed / 255f);
				tmpColor.b = (byte)(tmpColor.b * changeRed / 255f);
				cols.Add(tmpColor);
			}

			//每一条的四个UV的坐标
			uvs.Add(new Vector2(x0, y0));
			uvs.Add(new Vector2(x1, y0));
			uvs.Add(new Vector2(x0, y1));
			uvs.Add(new Vector2(x1, y1));
			
			//每一条的两个三角形索引
			inds.Add(intIndexVert + 0);
			inds.Add(intIndexVert + 1);
			inds.Add(intIndexVert + 2);
			
			inds.Add(intIndexVert + 1);
			inds.Add(intIndexVert + 3);
			inds.Add(intIndexVert + 2);
		}
		
		//绘制数据
		UpdateMesh(verts.ToArray(), cols.ToArray(), uvs.ToArray(), inds.ToArray(), 
		           mOperation, mInterpolationFactor * tLerp);
	}
   	#endregion

   	#region 默认设置方法
	/// <summary>
	/// The default size is one eighth of the shorter screen edge, for example 135x135 on 1920x1080.
	/// The region is set last because the texture setter overwrites it with the full texture size.
	/// </summary>
	internal protected override void SetDefault()
	{
		//设置默认宽高
		Vector2 tScreenSize = GetScreenSize();
		if(tScreenSize != Vector2.zero)
		{
			float tEdge = tScreenSize.x;
			if(tScreenSize.y < tScreenSize.x)
			{
				tEdge = tScreenSize.y;
			}
			
			size = new Vector2(tEdge * 0.125f, tEdge * 0.125f);
		}
		
		//设置默认对齐方式
		AlignmentCenter();
		
		//设置默认固定节点位置
		AnchorCenter();
		
		//设置默认美术资源
		texture = Resources.Load("Textures/ZUIBlank") as Texture;

		//设置默认节点区域
		region = new Rect(0, 0, 4, 4);
	}
	#endregion
	
	#region 以下为虚拟类 外部无需调用 除非你知道你在做什么
  	#region 用于界面显示开始
  	//以下为虚拟类 外部无需调用
	internal protected override void OnViewStart()
	{
		// Resets the step and time count, but not mAnimeStart.
		mTimer.Start();
		
		mAnimeState = 0;
		mAnimeCount = 0;
	}
	#endregion

  	#region 用于界面逻辑更新
  	//以下为虚拟类 外部无需调用
	internal protected override void OnViewLateUpdate(ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp)
	{
		//更新材质数据
		int tInterpolation;
		// Multiplication selects interpolation mode 0; every other operation uses 1.
		if(mOperation == ZUIRenderer.ZUIOperation.Multiplication)tInterpolation = 0;
		else tInterpolation = 1;
		
		// Multiplication maps to interpolation mode 0 and every other operation to 1.
		UpdateMaterial(tScreen, //界面 
					   GetActiveTexture(), //贴图
		               mShader, //默认特效
		               tInterpolation, //渐变方式
					   mGrayscale, //灰度处理
					   mAdditiveShader, //叠加处理
					   false);
		
		//更新动画数据
		if(Application.isPlaying == true && mExecute == true)
		{
			// One second of scaled time covers all twelve steps: a count of 2.5 leaves a fraction
			// of 0.5, which is step 6 before the offset and the wrap. Setting refreshMesh here
			// rebuilds the mesh every frame while animating.
			mAnimeCount += mTimer.GetDelta() * GetScreenTimeScale();
			mAnimeState = mAnimeStart + (int)((mAnimeCount % 1.0f) / 0.08333333f);
			mAnimeState = mAnimeState % 12;
			
			refreshMesh = true;
		}
		
		//检测属性是否发生改变
		if(mMeshSize != tSize
		   || mMeshCenter != tCenter
		   || mMeshAlpha != tAlpha
		   || mMeshGamma != tGamma
		   || mMeshLerp != tLerp
		   )
		{
			refreshMesh = true;
			
			mMeshSize = tSize;
			mMeshCenter = tCenter;
			mMeshAlpha = tAlpha;
			mMeshGamma = tGamma;
			mMeshLerp = tLerp;
		}
		
		//需要重绘
		if(refreshMesh == true)
		{
			// The flag is cleared only after the rebuild.
			CreateMesh(tSize, tCenter, tAlpha, tGamma, tLerp);
			
			refreshMesh = false;
		}
	}

	#region 屏幕暂停
	//暂停:当手机最小化或者最大化时也相当于暂停
	internal protected override void OnViewApplicationPause(bool tPause)
	{
		// The timer is restarted only on resume and only in play mode.
		if(Application.isPlaying == true && tPause == false)
		{
			mTimer.Start();
		}
	}
	#endregion
	
	#endregion

	#region 获取美术资源方法
	/// <summary>
	/// A direct texture takes priority over the atlas texture; null if neither exists.
	/// </summary>
	Texture GetActiveTexture()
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
	#endregion
	
	#region 获取美术资源UV坐标方法
	/// <summary>
	/// A direct texture uses mRegion. Otherwise the region comes from the atlas entry named by
	/// mSourceName, unless the name is null or "No Select" or the lookup finds nothing, in which
	/// case mRegion is used.
	/// </summary>
	bool GetActiveUV(ref Rect rRegion)
	{
		if(mAtlas == null && mTexture == null)
		{
			return false;
		}
		
		//使用纯Texture
		if(mTexture != null)
		{
			rRegion = mRegion;
		}
		//使用Atlas中的资源
		else
		{
			bool isExist = false;
			if(mSourceName != null && mSourceName != "No Select")
			{
				ZUIAtlas.ZUISource tSource = mAtlas.Get(mSourceName, ref sourceIndex);
				if(tSource != null)
				{
					rRegion = tSource.region;
					isExist = true;
				}	
			}

			if(isExist == false)
			{
				rRegion = mRegion;
			}
		}
		
		return true;
	}
	#endregion
	
	#region 加载贴图方法
	public virtual Texture LoadTexture(string tPath)
	{
		return LoadTexture(tPath, 0, 0);
	}
	/// <summary>
	/// An empty path returns null with nothing changed. A failed load still assigns null through
	/// the setter, dropping any previously assigned texture. Unlike SetTexture, the region is also
	/// set to the requested size: a 256x256 texture with w=128 and h=0 gets region (0,0,128,256).
	/// </summary>
	public virtual Texture LoadTexture(string tPath, float w, float h)
	{
		if(string.IsNullOrEmpty(tPath))
		{
			return null;
		}
		
		texture = Resources.Load(tPath) as Texture;				
		if(mTexture == null)
		{
			return null;
		}
		
		float width;
		if(w > 0)
		{
			width = w;
		}
		else
		{
			width = mTexture.width;
		}
		
		float height;
		if(h > 0)
		{
			height = h;
		}
		else
		{
			height = mTexture.height;
		}
		
		size = new Vector2(width, height);
		region = new Rect(0, 0, width, height);
		
		return mTexture;
	}
	#endregion
	#endregion
	#endregion
}
