using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ZUI view base class. A view is a GameObject carrying this component; its child views are child
/// GameObjects. Coordinates are pixels with the origin at the parent's top-left and y growing
/// downward. Alignment picks the reference point on the parent, anchor the point of this view that
/// sits on it, location the offset between the two. The transform origin is the pivot
/// (center * size); depth is the local z (negative is nearer the camera).
/// </summary>
[AddComponentMenu("Z/UI/View")]
public class ZUIView : MonoBehaviour
{
	public enum ZUIAnchorX { Left, Center, Right }
	public enum ZUIAnchorY { Top, Center, Bottom }
	public enum ZUIAlignmentX { Left, Center, Right }
	public enum ZUIAlignmentY { Top, Center, Bottom }
	/// <summary>
	/// Position: the anchor shift ignores scale, so the view scales about its pivot. SizeAndScale:
	/// the shift is scaled too, so the scaled edge stays on the location.
	/// </summary>
	public enum ZUIAnchorCalculation { Position, SizeAndScale }

	#region SerializeField
	[HideInInspector][SerializeField] protected Vector2 mLocation = Vector2.zero;
	[HideInInspector][SerializeField] protected float mDepth = 0.0f;
	[HideInInspector][SerializeField] protected Vector2 mSize = Vector2.zero;
	[HideInInspector][SerializeField] protected Vector2 mCenter = new Vector2(0.5f, 0.5f);
	[HideInInspector][SerializeField] protected Vector3 mScale = Vector3.one;
	[HideInInspector][SerializeField] protected float mRotation = 0.0f;
	[HideInInspector][SerializeField] protected float mAlpha = 1.0f;
	[HideInInspector][SerializeField] protected float mGamma = 1.0f;
	[HideInInspector][SerializeField] protected float mLerp = 1.0f;
	[HideInInspector][SerializeField] protected ZUIAnchorX mAnchorX = ZUIAnchorX.Left;
	[HideInInspector][SerializeField] protected ZUIAnchorY mAnchorY = ZUIAnchorY.Top;
	[HideInInspector][SerializeField] protected ZUIAlignmentX mAlignmentX = ZUIAlignmentX.Left;
	[HideInInspector][SerializeField] protected ZUIAlignmentY mAlignmentY = ZUIAlignmentY.Top;
	[HideInInspector][SerializeField] protected ZUIAnchorCalculation mAnchorCalculation = ZUIAnchorCalculation.Position;
	[HideInInspector][SerializeField] protected string mIdentity = string.Empty;
	[HideInInspector][SerializeField] protected bool mIsScreen3D = false;
	[HideInInspector][SerializeField] private bool mDefaultDone = false;
	#endregion

	private ZUIInteraction mInteraction = null;
	private ZUITransition mTransition = null;
	private bool mAwoken = false;
	private bool mStarted = false;
	// size and center as drawn in the last update (transition and interaction included)
	private Vector2 mDrawSize = Vector2.zero;
	private Vector2 mDrawCenter = new Vector2(0.5f, 0.5f);
	private bool mDrawn = false;

	#region Location / Depth / Size
	public Vector2 location { get { return mLocation; } set { mLocation = value; } }
	public void SetLocation(Vector2 tLocation) { location = tLocation; }
	public void SetLocation(float x, float y) { location = new Vector2(x, y); }
	public void SetLocationX(float x) { location = new Vector2(x, mLocation.y); }
	public void SetLocationY(float y) { location = new Vector2(mLocation.x, y); }
	public Vector2 GetLocation() { return mLocation; }
	public void Move(float x, float y) { location = new Vector2(mLocation.x + x, mLocation.y + y); }

	public float depth { get { return mDepth; } set { mDepth = value; } }
	public void SetDepth(float tDepth) { depth = tDepth; }
	public float GetDepth() { return mDepth; }

	public virtual Vector2 size { get { return mSize; } set { mSize = value; } }
	public void SetSize(Vector2 tSize) { size = tSize; }
	public void SetSize(float w, float h) { size = new Vector2(w, h); }
	public void SetSizeX(float w) { size = new Vector2(w, mSize.y); }
	public void SetSizeY(float h) { size = new Vector2(mSize.x, h); }
	public Vector2 GetSize() { return size; }

	// short forms of location and size
	public float _x { get { return mLocation.x; } set { SetLocationX(value); } }
	public float _y { get { return mLocation.y; } set { SetLocationY(value); } }
	public float _w { get { return size.x; } set { SetSizeX(value); } }
	public float _h { get { return size.y; } set { SetSizeY(value); } }
	public Vector2 _size { get { return size; } set { size = value; } }
	#endregion

	#region Center / Scale / Rotation / Alpha
	/// <summary>
	/// Pivot as a fraction of the size; (0.5, 0.5) is the middle.
	/// </summary>
	public Vector2 center { get { return mCenter; } set { mCenter = value; } }
	public void SetCenter(float x, float y) { center = new Vector2(x, y); }
	/// <summary>
	/// Pivot in pixels from the top-left corner.
	/// </summary>
	public Vector2 centerSize { get { Vector2 s = size; return new Vector2(s.x * mCenter.x, s.y * mCenter.y); } }

	public Vector3 scale { get { return mScale; } set { mScale = value; } }
	public void SetScale(float s) { scale = new Vector3(s, s, mScale.z); }
	public void SetScale(float x, float y) { scale = new Vector3(x, y, mScale.z); }
	public void SetScale(float x, float y, float z) { scale = new Vector3(x, y, z); }

	/// <summary>
	/// Degrees, clockwise on screen.
	/// </summary>
	public float rotation { get { return mRotation; } set { mRotation = value; } }
	public void SetRotation(float tRotation) { rotation = tRotation; }

	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public void SetAlpha(float tAlpha) { alpha = tAlpha; }
	public float gamma { get { return mGamma; } set { mGamma = Mathf.Clamp01(value); } }
	public void SetGamma(float tGamma) { gamma = tGamma; }
	public float lerp { get { return mLerp; } set { mLerp = Mathf.Clamp01(value); } }
	#endregion

	#region Anchor / Alignment
	public ZUIAnchorX anchorX { get { return mAnchorX; } set { mAnchorX = value; } }
	public ZUIAnchorY anchorY { get { return mAnchorY; } set { mAnchorY = value; } }
	public ZUIAlignmentX alignmentX { get { return mAlignmentX; } set { mAlignmentX = value; } }
	public ZUIAlignmentY alignmentY { get { return mAlignmentY; } set { mAlignmentY = value; } }
	public ZUIAnchorCalculation anchorCalculation { get { return mAnchorCalculation; } set { mAnchorCalculation = value; } }

	public void AnchorLeftTop() { mAnchorX = ZUIAnchorX.Left; mAnchorY = ZUIAnchorY.Top; }
	public void AnchorCenterTop() { mAnchorX = ZUIAnchorX.Center; mAnchorY = ZUIAnchorY.Top; }
	public void AnchorRightTop() { mAnchorX = ZUIAnchorX.Right; mAnchorY = ZUIAnchorY.Top; }
	public void AnchorLeftCenter() { mAnchorX = ZUIAnchorX.Left; mAnchorY = ZUIAnchorY.Center; }
	public void AnchorCenter() { mAnchorX = ZUIAnchorX.Center; mAnchorY = ZUIAnchorY.Center; }
	public void AnchorRightCenter() { mAnchorX = ZUIAnchorX.Right; mAnchorY = ZUIAnchorY.Center; }
	public void AnchorLeftBottom() { mAnchorX = ZUIAnchorX.Left; mAnchorY = ZUIAnchorY.Bottom; }
	public void AnchorCenterBottom() { mAnchorX = ZUIAnchorX.Center; mAnchorY = ZUIAnchorY.Bottom; }
	public void AnchorRightBottom() { mAnchorX = ZUIAnchorX.Right; mAnchorY = ZUIAnchorY.Bottom; }

	public void AlignmentLeftTop() { mAlignmentX = ZUIAlignmentX.Left; mAlignmentY = ZUIAlignmentY.Top; }
	public void AlignmentCenterTop() { mAlignmentX = ZUIAlignmentX.Center; mAlignmentY = ZUIAlignmentY.Top; }
	public void AlignmentRightTop() { mAlignmentX = ZUIAlignmentX.Right; mAlignmentY = ZUIAlignmentY.Top; }
	public void AlignmentLeftCenter() { mAlignmentX = ZUIAlignmentX.Left; mAlignmentY = ZUIAlignmentY.Center; }
	public void AlignmentCenter() { mAlignmentX = ZUIAlignmentX.Center; mAlignmentY = ZUIAlignmentY.Center; }
	public void AlignmentRightCenter() { mAlignmentX = ZUIAlignmentX.Right; mAlignmentY = ZUIAlignmentY.Center; }
	public void AlignmentLeftBottom() { mAlignmentX = ZUIAlignmentX.Left; mAlignmentY = ZUIAlignmentY.Bottom; }
	public void AlignmentCenterBottom() { mAlignmentX = ZUIAlignmentX.Center; mAlignmentY = ZUIAlignmentY.Bottom; }
	public void AlignmentRightBottom() { mAlignmentX = ZUIAlignmentX.Right; mAlignmentY = ZUIAlignmentY.Bottom; }
	#endregion

	#region Active / Identity
	public void SetActive(bool isActive) { gameObject.SetActive(isActive); }
	public bool GetActive() { return gameObject.activeSelf; }

	public string identity { get { return mIdentity; } set { mIdentity = value; } }
	public void SetIdentity(string tIdentity) { identity = tIdentity; }
	#endregion

	#region Interaction / Transition
	/// <summary>
	/// Every view carries an interaction, disabled until a listener or delegate is set, so events
	/// thrown up from children pass through it.
	/// </summary>
	public ZUIInteraction interaction
	{
		get
		{
			if (mInteraction == null)
			{
				mInteraction = gameObject.GetComponent<ZUIInteraction>();
				if (mInteraction == null)
				{
					mInteraction = gameObject.AddComponent<ZUIInteraction>();
					mInteraction.enabled = false;
				}
			}
			return mInteraction;
		}
	}

	public ZUITransition transition
	{
		get
		{
			if (mTransition == null)
			{
				mTransition = gameObject.GetComponent<ZUITransition>();
				if (mTransition == null)
				{
					mTransition = gameObject.AddComponent<ZUITransition>();
				}
			}
			return mTransition;
		}
	}

	public void SetOnClickDelegate(ZUIInteraction.OnClickDelegate tDelegate) { interaction.SetOnClickDelegate(tDelegate); }
	public void SetOnPressDelegate(ZUIInteraction.OnPressDelegate tDelegate) { interaction.SetOnPressDelegate(tDelegate); }
	public void SetOnFlickDelegate(ZUIInteraction.OnFlickDelegate tDelegate) { interaction.SetOnFlickDelegate(tDelegate); }
	public void SetOnPinchDelegate(ZUIInteraction.OnPinchDelegate tDelegate) { interaction.SetOnPinchDelegate(tDelegate); }
	public void SetOnDropDelegate(ZUIInteraction.OnDropDelegate tDelegate) { interaction.SetOnDropDelegate(tDelegate); }
	public void SetOnFinishDelegate(ZUITransition.OnFinishDelegate tDelegate) { transition.SetOnFinishDelegate(tDelegate); }
	public void SetOnClickFilter(int tFilter) { interaction.SetOnClickFilter(tFilter); }
	public void SetOnClickListener(string tListener) { interaction.SetOnClickListener(tListener); }
	public void SetInteractionHandler(GameObject tHandler) { interaction.SetHandler(tHandler); }

	public void SetColliderScale(float s) { interaction.SetColliderScale(s); }
	public void SetColliderScale(float w, float h) { interaction.SetColliderScale(w, h); }
	public void SetColliderPadding(float p) { interaction.SetColliderPadding(p, p, p, p); }
	public void SetColliderPadding(float l, float r, float t, float b) { interaction.SetColliderPadding(l, r, t, b); }

	public bool abort { get { return interaction.abort; } set { interaction.abort = value; } }
	public bool abortWithChildren { get { return interaction.abortWithChildren; } set { interaction.abortWithChildren = value; } }
	public void SetAbort(bool tAbort) { interaction.SetAbort(tAbort); }
	public void SetCancelBySlide(bool tCancelBySlide) { interaction.SetCancelBySlide(tCancelBySlide); }
	#endregion

	#region Hierarchy
	// An unnamed view is named by its class without the "ZUI" prefix (a ZUIScrollView is "ScrollView").
	public T AddView<T>() where T : ZUIView
	{
		string tName = typeof(T).Name;
		return AddView<T>(tName.StartsWith("ZUI") ? tName.Substring(3) : tName);
	}

	public T AddView<T>(string tName) where T : ZUIView
	{
		return AddView<T>(tName, tName);
	}

	/// <summary>
	/// The object carries tKind as its name while the component wakes, so SetDefault can pick a
	/// preset by it (a screen added as "2D" gets the 2D preset), and is renamed to tName after.
	/// </summary>
	public T AddView<T>(string tName, string tKind) where T : ZUIView
	{
		GameObject tObject = new GameObject(string.IsNullOrEmpty(tKind) ? tName : tKind);
		tObject.layer = gameObject.layer;
		tObject.transform.parent = transform;
		tObject.transform.localPosition = Vector3.zero;
		tObject.transform.localRotation = Quaternion.identity;
		tObject.transform.localScale = Vector3.one;
		T tView = tObject.AddComponent<T>();
		tView.Setup();
		tObject.name = tName;
		return tView;
	}

	public T AddPrefab<T>(string tPath) where T : ZUIView
	{
		GameObject tPrefab = Resources.Load(tPath, typeof(GameObject)) as GameObject;
		if (tPrefab == null) return null;
		GameObject tObject = GameObject.Instantiate(tPrefab) as GameObject;
		if (tObject == null) return null;
		tObject.name = tPrefab.name;
		tObject.transform.parent = transform;
		ZUIUtility.SetLayer(tObject, gameObject.layer);
		return tObject.GetComponent<T>();
	}

	public static T LoadObject<T>(string tPath) where T : Object
	{
		return Resources.Load(tPath, typeof(T)) as T;
	}

	public T AddComponent<T>() where T : Component
	{
		return gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Depth-first search of the descendants (inactive ones included) by identity.
	/// </summary>
	public ZUIView FindView(string tName)
	{
		return FindView<ZUIView>(tName);
	}

	public T FindView<T>(string tName) where T : ZUIView
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform tChild = transform.GetChild(i);
			ZUIView tNode = tChild.GetComponent<ZUIView>();
			if (tNode != null && tNode.identity == tName)
			{
				T tView = tChild.GetComponent<T>();
				if (tView != null) return tView;
			}
			if (tNode != null)
			{
				T tFound = tNode.FindView<T>(tName);
				if (tFound != null) return tFound;
			}
		}
		return null;
	}

	public ZUIView[] FindViews(string tName)
	{
		List<ZUIView> tList = new List<ZUIView>();
		FindViews(tName, tList);
		return tList.ToArray();
	}

	private void FindViews(string tName, List<ZUIView> tList)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			ZUIView tNode = transform.GetChild(i).GetComponent<ZUIView>();
			if (tNode == null) continue;
			if (tNode.identity == tName) tList.Add(tNode);
			tNode.FindViews(tName, tList);
		}
	}

	public ZUIView GetParent()
	{
		Transform tParent = transform.parent;
		if (tParent == null) return null;
		return tParent.GetComponent<ZUIView>();
	}

	public void SetParent(ZUIView tParent)
	{
		transform.parent = (tParent != null) ? tParent.transform : null;
		if (tParent != null) ZUIUtility.SetLayer(gameObject, tParent.gameObject.layer);
	}

	public Vector2 GetParentSize()
	{
		ZUIView tParent = GetParent();
		if (tParent != null) return tParent.size;
		return GetScreenSize();
	}

	/// <summary>
	/// The nearest screen: this view when it is one, otherwise the closest ancestor.
	/// </summary>
	public ZUIScreen GetScreen()
	{
		Transform t = transform;
		while (t != null)
		{
			ZUIScreen tScreen = t.GetComponent<ZUIScreen>();
			if (tScreen != null) return tScreen;
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// Size of the screen this view is placed on (a screen asks its parent screen). Without one,
	/// the display size.
	/// </summary>
	public Vector2 GetScreenSize()
	{
		Transform t = transform.parent;
		while (t != null)
		{
			ZUIScreen tScreen = t.GetComponent<ZUIScreen>();
			if (tScreen != null) return tScreen.size;
			t = t.parent;
		}
		ZUIScreen tSelf = this as ZUIScreen;
		if (tSelf != null) return tSelf.size;
		return new Vector2(Screen.width, Screen.height);
	}

	/// <summary>
	/// Product of the master time scales of the screens above (and including) this view.
	/// </summary>
	public float GetScreenTimeScale()
	{
		float tScale = 1.0f;
		Transform t = transform;
		while (t != null)
		{
			ZUIScreen tScreen = t.GetComponent<ZUIScreen>();
			if (tScreen != null) tScale *= tScreen.masterTimeScale;
			t = t.parent;
		}
		return tScale;
	}

	public ZUIFont GetDefaultFont()
	{
		Transform t = transform;
		while (t != null)
		{
			ZUIScreen tScreen = t.GetComponent<ZUIScreen>();
			if (tScreen != null && tScreen.defaultFont != null) return tScreen.defaultFont;
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// Pivot position in the pixels of this view's screen (top-left origin, y down).
	/// </summary>
	public Vector2 GetOrthoLocation()
	{
		ZUIScreen tScreen = GetScreen();
		if (tScreen == (ZUIView)this) return centerSize;
		return ToAncestorPixels(tScreen, centerSize);
	}

	/// <summary>
	/// This view's rectangle in the pixels of the topmost view (the root screen).
	/// </summary>
	public Rect GetAbsoluteArea()
	{
		Vector2 p0 = ToAncestorPixels(null, Vector2.zero);
		Vector2 p1 = ToAncestorPixels(null, size);
		return new Rect(Mathf.Min(p0.x, p1.x), Mathf.Min(p0.y, p1.y), Mathf.Abs(p1.x - p0.x), Mathf.Abs(p1.y - p0.y));
	}

	private Vector2 ToAncestorPixels(ZUIView tAncestor, Vector2 p)
	{
		ZUIView tView = this;
		while (tView != null && tView != tAncestor)
		{
			ZUIView tParent = tView.GetParent();
			if (tParent == null) break;
			Vector2 tSize = tView.size;
			Vector2 tPivot = tView.GetPivot(tParent.size, tView.mLocation, tSize, tView.mCenter, tView.mScale);
			Vector2 tCS = new Vector2(tSize.x * tView.mCenter.x, tSize.y * tView.mCenter.y);
			p = new Vector2(tPivot.x + (p.x - tCS.x) * tView.mScale.x, tPivot.y + (p.y - tCS.y) * tView.mScale.y);
			tView = tParent;
		}
		return p;
	}

	/// <summary>
	/// Pivot in the parent's pixels: alignment point on the parent, plus location, plus the shift
	/// from this view's anchor point to its pivot.
	/// </summary>
	private Vector2 GetPivot(Vector2 tParentSize, Vector2 tLocation, Vector2 tSize, Vector2 tCenter, Vector3 tScale)
	{
		Vector2 p = tLocation;
		if (mAlignmentX == ZUIAlignmentX.Center) p.x += tParentSize.x * 0.5f;
		else if (mAlignmentX == ZUIAlignmentX.Right) p.x += tParentSize.x;
		if (mAlignmentY == ZUIAlignmentY.Center) p.y += tParentSize.y * 0.5f;
		else if (mAlignmentY == ZUIAlignmentY.Bottom) p.y += tParentSize.y;

		Vector2 tCS = new Vector2(tSize.x * tCenter.x, tSize.y * tCenter.y);
		Vector2 a = Vector2.zero;
		if (mAnchorX == ZUIAnchorX.Left) a.x = tCS.x;
		else if (mAnchorX == ZUIAnchorX.Right) a.x = tCS.x - tSize.x;
		if (mAnchorY == ZUIAnchorY.Top) a.y = tCS.y;
		else if (mAnchorY == ZUIAnchorY.Bottom) a.y = tCS.y - tSize.y;
		if (mAnchorCalculation == ZUIAnchorCalculation.SizeAndScale)
		{
			a.x *= tScale.x;
			a.y *= tScale.y;
		}
		return p + a;
	}

	/// <summary>
	/// Makes this view and every renderer below it rebuild its mesh.
	/// </summary>
	public void RefreshMeshWithChildren()
	{
		ZUIRenderer tRenderer = this as ZUIRenderer;
		if (tRenderer != null) tRenderer.refreshMesh = true;
		for (int i = 0; i < transform.childCount; i++)
		{
			ZUIView tView = transform.GetChild(i).GetComponent<ZUIView>();
			if (tView != null) tView.RefreshMeshWithChildren();
		}
	}

	public void Destroy()
	{
		GameObject.Destroy(gameObject);
	}

	public void DestroyImmediate()
	{
		GameObject.DestroyImmediate(gameObject);
	}
	#endregion

	#region Event System
	private void Awake()
	{
		Setup();
	}

	/// <summary>
	/// Runs once, from Awake or from AddView (a view added under a hidden parent wakes only when
	/// shown, but is set up at once so the caller's settings are not overwritten later).
	/// </summary>
	private void Setup()
	{
		if (mAwoken) return;
		mAwoken = true;
		Initialize();
		OnViewAwake();
		// Defaults are laid down once; a copied (instantiated) view keeps its values.
		if (!mDefaultDone)
		{
			mDefaultDone = true;
			SetDefault();
			OnModify();
		}
	}

	private void Start()
	{
		mStarted = true;
		OnViewStart();
		if (mTransition != null) mTransition.OnStart(this);
	}

	private void Update()
	{
		OnViewUpdate();
	}

	/// <summary>
	/// The topmost view lays out its whole tree, parents before children, so the alpha, gamma and
	/// lerp handed down are this frame's.
	/// </summary>
	private void LateUpdate()
	{
		if (GetParent() != null) return;
		UpdateView(null, null, Vector2.zero, Vector2.one, 1.0f, 1.0f, 1.0f, float.MinValue);
	}

	private void OnEnable() { OnViewEnable(); }
	private void OnDisable() { OnViewDisable(); }
	private void OnDestroy() { OnViewDestroy(); }
	private void OnApplicationPause(bool tPause) { OnViewApplicationPause(tPause); }

	/// <summary>
	/// tOrigin and tScaleAbs place the parent's top-left and scale in root screen pixels.
	/// </summary>
	private void UpdateView(ZUIScreen tScreen, ZUIScreenParameter tArea, Vector2 tOrigin, Vector2 tScaleAbs, float tAlpha, float tGamma, float tLerp, float tCameraDepth)
	{
		ZUIView tParent = GetParent();
		Vector2 tParentSize = Vector2.zero;
		Vector2 tParentCS = Vector2.zero;
		if (tParent != null)
		{
			tParentSize = tParent.mDrawn ? tParent.mDrawSize : tParent.size;
			Vector2 tPC = tParent.mDrawn ? tParent.mDrawCenter : tParent.mCenter;
			tParentCS = new Vector2(tParentSize.x * tPC.x, tParentSize.y * tPC.y);
		}

		// a root screen sets up its camera first (it pins itself to the origin there)
		ZUIScreen tSelfScreen = this as ZUIScreen;
		ZUIScreenParameter tParam = null;
		if (tSelfScreen != null && tArea == null)
		{
			tParam = new ZUIScreenParameter();
			tParam.rootScreenSize = tSelfScreen.size;
			tParam.rootScreenRatio = Vector2.one;
			tParam.clipType = tSelfScreen.clipType;
			tParam.clipArea = new Rect(0.0f, 0.0f, tParam.rootScreenSize.x, tParam.rootScreenSize.y);
			tSelfScreen.UpdateCameraDepth(tCameraDepth);
			tSelfScreen.UpdateState(tParam);
			tParam.rootScreenSize = tSelfScreen.size;
			tParam.clipArea = new Rect(0.0f, 0.0f, tParam.rootScreenSize.x, tParam.rootScreenSize.y);
			if (tSelfScreen.cameraInstance != null)
			{
				Rect tRect = tSelfScreen.cameraInstance.rect;
				tParam.rootScreenRatio = new Vector2(tRect.width, tRect.height);
			}
		}

		Vector2 tLocation = mLocation;
		float tDepth = mDepth;
		Vector2 tSize = size;
		Vector2 tCenter = mCenter;
		Vector3 tScale = mScale;
		float tRotation = mRotation;
		float a = mAlpha;
		float g = mGamma;
		float l = mLerp;
		if (mTransition == null) mTransition = gameObject.GetComponent<ZUITransition>();
		if (mTransition != null)
		{
			mTransition.OnUpdate(this, ref tLocation, ref tSize, ref tCenter, ref tScale, ref tRotation, ref a, ref g, ref l);
			// A motion's finish delegate may destroy the view (a window closing at the end of its motion).
			if (this == null) return;
		}
		Vector3 tLayoutScale = tScale;
		OnInteractionUpdate(ref tLocation, ref tDepth, ref tSize, ref tCenter, ref tScale, ref tRotation, ref a, ref g, ref l);
		mDrawSize = tSize;
		mDrawCenter = tCenter;
		mDrawn = true;

		// transform
		Vector2 tPivot = GetPivot(tParentSize, tLocation, tSize, tCenter, tScale);
		transform.localPosition = new Vector3(tPivot.x - tParentCS.x, -(tPivot.y - tParentCS.y), tDepth);
		transform.localScale = new Vector3(tScale.x, tScale.y, (tScale.z == 0.0f) ? 1.0f : tScale.z);
		transform.localRotation = Quaternion.Euler(0.0f, 0.0f, -tRotation);

		// area in root screen pixels
		Vector2 tCS = new Vector2(tSize.x * tCenter.x, tSize.y * tCenter.y);
		Vector2 tTopLeft = new Vector2(tOrigin.x + (tPivot.x - tCS.x * tScale.x) * tScaleAbs.x, tOrigin.y + (tPivot.y - tCS.y * tScale.y) * tScaleAbs.y);
		Vector2 tScaleSelf = new Vector2(tScaleAbs.x * tScale.x, tScaleAbs.y * tScale.y);
		if (tParent == null)
		{
			tTopLeft = Vector2.zero;
			tScaleSelf = Vector2.one;
		}

		tAlpha *= a;
		tGamma *= g;
		tLerp *= l;

		// screen: camera, light and materials
		if (tSelfScreen != null)
		{
			if (tParam == null)
			{
				// a child screen: its own area, clipped by the screens above
				tParam = tArea.Clone();
				tParam.vx = tTopLeft.x;
				tParam.vy = tTopLeft.y;
				tParam.vw = tSize.x * tScaleSelf.x;
				tParam.vh = tSize.y * tScaleSelf.y;
				tParam.sx = tScaleSelf.x;
				tParam.sy = tScaleSelf.y;
				tSelfScreen.UpdateCameraDepth(tCameraDepth);
				tSelfScreen.UpdateState(tParam);
				tParam = tParam.Clone();
			}
			tParam.vx = tTopLeft.x;
			tParam.vy = tTopLeft.y;
			tParam.vw = tSize.x * tScaleSelf.x;
			tParam.vh = tSize.y * tScaleSelf.y;
			tParam.sx = tScaleSelf.x;
			tParam.sy = tScaleSelf.y;
			// views under a clipping screen are clipped by its area
			if (tSelfScreen.clipType != ZUIScreen.ZUIClipType.None)
			{
				Rect tOwn = new Rect(tParam.vx, tParam.vy, tParam.vw, tParam.vh);
				if (tParam.clipType != ZUIScreen.ZUIClipType.None)
				{
					float x0 = Mathf.Max(tOwn.xMin, tParam.clipArea.xMin);
					float y0 = Mathf.Max(tOwn.yMin, tParam.clipArea.yMin);
					float x1 = Mathf.Min(tOwn.xMax, tParam.clipArea.xMax);
					float y1 = Mathf.Min(tOwn.yMax, tParam.clipArea.yMax);
					tOwn = new Rect(x0, y0, Mathf.Max(0.0f, x1 - x0), Mathf.Max(0.0f, y1 - y0));
				}
				tParam.clipType = tSelfScreen.clipType;
				tParam.clipArea = tOwn;
				tParam.clipSoftness = tSelfScreen.clipSoftness;
			}
			tArea = tParam;
			tScreen = tSelfScreen;
			if (tSelfScreen.cameraInstance != null) tCameraDepth = tSelfScreen.cameraInstance.depth;
		}

		// views of a 2D screen live on its target layer, so only its camera draws and hits them
		if (tScreen != null && tScreen.dimensionType == ZUIScreen.ZUIDimensionType.Type2D && tScreen.targetLayer2D >= 0 && tScreen.targetLayer2D < 32)
		{
			if (gameObject.layer != tScreen.targetLayer2D) gameObject.layer = tScreen.targetLayer2D;
		}

		// collider follows the view's own rect; the extra press/motion scale is divided out
		ZUIInteraction tInteraction = interaction;
		Vector2 tExtra = new Vector2((mScale.x != 0.0f) ? tScale.x / mScale.x : 1.0f, (mScale.y != 0.0f) ? tScale.y / mScale.y : 1.0f);
		if (tExtra.x == 0.0f) tExtra.x = 1.0f;
		if (tExtra.y == 0.0f) tExtra.y = 1.0f;
		tInteraction.OnUpdateCollider(this, tExtra);

		OnViewLateUpdate(tScreen, tSize, tCenter, tAlpha, tGamma, tLerp);

		// children
		int tCount = transform.childCount;
		if (tCount == 0) return;
		ZUIView[] tChildren = new ZUIView[tCount];
		for (int i = 0; i < tCount; i++)
		{
			Transform tChild = transform.GetChild(i);
			if (!tChild.gameObject.activeSelf) continue;
			tChildren[i] = tChild.GetComponent<ZUIView>();
		}
		for (int i = 0; i < tCount; i++)
		{
			ZUIView tView = tChildren[i];
			if (tView == null || !tView.enabled || !tView.mStarted) continue;
			tView.UpdateView(tScreen, tArea, tTopLeft, tScaleSelf, tAlpha, tGamma, tLerp, tCameraDepth);
		}
	}
	#endregion

	#region Virtual
	protected internal virtual void Initialize()
	{
		if (mInteraction == null)
		{
			mInteraction = gameObject.GetComponent<ZUIInteraction>();
			if (mInteraction == null)
			{
				mInteraction = gameObject.AddComponent<ZUIInteraction>();
				mInteraction.enabled = false;
			}
		}
	}
	protected internal virtual void SetDefault() { }
	/// <summary>
	/// Called once after SetDefault, for subclasses that adjust the defaults.
	/// </summary>
	protected virtual void OnModify() { }

	protected internal virtual void OnViewAwake() { }
	protected internal virtual void OnViewStart() { }
	protected internal virtual void OnViewUpdate() { }
	protected internal virtual void OnViewLateUpdate(ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp) { }
	protected internal virtual void OnViewEnable() { }
	protected internal virtual void OnViewDisable() { }
	protected internal virtual void OnViewDestroy() { }
	protected internal virtual void OnViewApplicationPause(bool tPause) { }
	protected internal virtual void OnInteractionUpdate(ref Vector2 rLocation, ref float rDepth, ref Vector2 rSize, ref Vector2 rCenter, ref Vector3 rScale, ref float rRotation, ref float rAlpha, ref float rGamma, ref float rLerp) { }

	// pointer events from ZUIInteraction: the return value lets the delegates and listeners fire
	protected internal virtual bool OnHover(ZUIPointer p) { return true; }
	protected internal virtual bool OnPress(ZUIPointer p) { return true; }
	protected internal virtual bool OnClick(ZUIPointer p) { return true; }
	protected internal virtual bool OnPinch(ZUIPointer p) { return true; }
	protected internal virtual bool OnFlick(ZUIPointer p) { return true; }
	protected internal virtual bool OnFocus(ZUIPointer p) { return true; }
	protected internal virtual bool OnDrop(ZUIPointer p) { return true; }

	// the same events for every view the pointer passes on its way up; OnInnerPress returns the slide
	protected internal virtual bool OnInnerHover(ZUIPointer p) { return false; }
	protected internal virtual Vector2 OnInnerPress(ZUIPointer p) { return Vector2.zero; }
	protected internal virtual bool OnInnerClick(ZUIPointer p) { return false; }
	protected internal virtual bool OnInnerPinch(ZUIPointer p) { return false; }
	protected internal virtual bool OnInnerFlick(ZUIPointer p) { return false; }
	protected internal virtual bool OnInnerFocus(ZUIPointer p) { return false; }
	protected internal virtual bool OnInnerDrop(ZUIPointer p) { return false; }
	#endregion
}
