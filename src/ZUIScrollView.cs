using System.Collections.Generic;
using UnityEngine;

public class ZUIScrollView : ZUIScreen
{
	#region -
	
	/// <summary>
	/// Overshoot allowed while dragging, flicking or wheeling, as a fraction of the view size; the
	/// code multiplies it by 0.5, so at 1.0 the content can be pulled half a view past either edge.
	/// </summary>
	private const float mBounceWidthRatio = 1.00f;
	/// <summary>
	/// Multiplies the flick deceleration once the motion is at or past an edge, so inertia in the
	/// overshoot zone decays much faster.
	/// </summary>
	private const float mBounceDeceleration = 64.00f;
	
	[SerializeField]
	[HideInInspector]
	protected ZUIView mContentView;
	
	[HideInInspector]
	[SerializeField]
	private bool mScrollingEnabled = true;
	
	[HideInInspector]
	[SerializeField]
	private bool mBounces = true;
	
	[HideInInspector]
	[SerializeField]
	private bool mScalingEnabled = true;
	
	[HideInInspector]
	[SerializeField]
	private float mMinimumZoomScale = 1.00f;
	
	[HideInInspector]
	[SerializeField]
	private float mMaximumZoomScale = 4.00f;

	[HideInInspector]
	[SerializeField]
	private bool mGridSnapEnabled = true;

	[HideInInspector]
	[SerializeField]
	private Vector2 mGridSnapDistance = Vector2.zero;

	[HideInInspector]
	[SerializeField]
	private bool mAllowanceEnabled = true;
	
	[HideInInspector]
	[SerializeField]
	protected Vector2 mAllowance = Vector2.zero;
	
	[HideInInspector]
	[SerializeField]
	protected float mScrollSpeed = 1;

	[HideInInspector]
	[SerializeField]
	protected float mScrollDeceleration = 1;

	[HideInInspector]
	[SerializeField]
	protected RectOffset mMargin = new RectOffset();
	
	[HideInInspector]
	[SerializeField]
	protected bool mDisableScrollIfContentViewSmaller = false;
	
	[HideInInspector]
	[SerializeField]
	protected GameObject mHandler;
	
	[HideInInspector]
	[SerializeField]
	private string mOnActionListener;
	
	private OnActionDelegate mOnActionDelegate;
	
	[HideInInspector]
	[SerializeField]
	protected float mScrollBarFWTime = 0.2f;
	
	[HideInInspector]
	[SerializeField]
	protected float mScrollBarFITime = 0.2f;
	
	[HideInInspector]
	[SerializeField]
	protected float mScrollBarFOTime = 0.2f;
	
	[HideInInspector]
	[SerializeField]
	protected ZUIImage mScrollBarIH;
	
	[SerializeField]
	[HideInInspector]
	protected Vector2 mScrollBarIHMargin = new Vector2(8.00f, 8.00f);

	[HideInInspector]
	[SerializeField]
	protected ZUIImage mScrollBarIV;
	
	[HideInInspector]
	[SerializeField]
	protected Vector2 mScrollBarIVMargin = new Vector2(8.00f, 8.00f);

	[HideInInspector]
	[SerializeField]
	protected ZUIScrollBar mScrollBarOH;

	[HideInInspector]
	[SerializeField]
	protected bool mScrollBarOHAutoHide;
	
	[HideInInspector]
	[SerializeField]
	protected ZUIScrollBar mScrollBarOV;
	
	[HideInInspector]
	[SerializeField]
	protected bool mScrollBarOVAutoHide;
	
	/// <summary>
	/// Base scroll-coordinate location of the current gesture phase: the location at drag start, at
	/// release, or where a bounce or snap began; ProcessFlick and ProcessPinch compute positions
	/// relative to it.
	/// </summary>
	private Vector2 mContentViewLocation = Vector2.zero;
	/// <summary>
	/// Content scale captured when a pinch starts or finishes; pinch ratios are applied to this
	/// value.
	/// </summary>
	private Vector2 mContentViewScale = Vector2.one;
	
	/// <summary>
	/// Set by OnInnerHover while the pointer is over the view; the mouse wheel scrolls only while
	/// this is true.
	/// </summary>
	private bool mScrollViewEnter = false;
	
	/// <summary>
	/// Active is true while the fingers are down; Change is true while ProcessPinch animates the
	/// scale back into the zoom range after release.
	/// </summary>
	private bool mPinchActive = false;
	private bool mPinchChange = false;

	/// <summary>
	/// Active is true while dragging. Change is true while ProcessFlick plays inertia, bounce-back
	/// or grid snap. Started holds from a drag release until the settle finishes or a new drag
	/// interrupts it, and it gates the Stopped and Finished events.
	/// </summary>
	private bool mFlickActive = false;
	private bool mFlickChange = false;
	private bool mFlickStarted = false;

	/// <summary>
	/// Event kinds: Started at drag release, Doing on each settle frame, Stopped when a new drag
	/// interrupts a settle, Finished when a settle ends after a release, Moved when MoveContentView
	/// completes, Moving on drag and scroll bar moves, Modifying on each pinch update.
	/// </summary>
	public enum ZUITrigger
	{
		Started   = 1,
		Doing     = 2,
		Stopped   = -1,
		Finished  = 0,
		
		Moved     = 3,
		
		Moving = 8,
		Modifying = 9,
	}
	
	/// <summary>
	/// Payload passed to handlers; identity is copied from the scroll view when the event is built,
	/// so later changes to the view's identity do not reach an existing event.
	/// </summary>
	public class ZUIEvent
	{
		public GameObject gameObject;
		public ZUIScrollView scrollView;
		public string identity;
		public ZUITrigger trigger;

		public ZUIEvent(GameObject tGameObject, ZUIScrollView tScrollView, ZUITrigger tTrigger)
		{
			gameObject = tGameObject;
			scrollView = tScrollView;
			identity = tScrollView.identity;
			trigger = tTrigger;
		}
	}

	public delegate void OnActionDelegate(ZUIEvent e);
	
	/// <summary>
	/// Location and size seen at the end of the previous update; OnViewUpdate compares against them
	/// to detect changes made outside the gesture code.
	/// </summary>
	private Vector2 mContentViewLocationOld = Vector2.one;
	private Vector2 mContentViewSizeOld = Vector2.one;
	
	/// <summary>
	/// Touch points at pinch start; their midpoint is the zoom pivot and their distance is the
	/// reference for the pinch ratio.
	/// </summary>
	private Vector2 mTouchP0 = Vector2.zero;
	private Vector2 mTouchP1 = Vector2.zero;

	/// <summary>
	/// Pointer position when the current drag began.
	/// </summary>
	private Vector2 mFlickP = Vector2.zero;

	/// <summary>
	/// Recent drag samples, at most 100 each, used to measure the release speed; X entries store
	/// (pointer x, time) while Y entries store (time, pointer y), so time sits in a different
	/// component in each list.
	/// </summary>
	private List<Vector2> mFlickHistoryX = new List<Vector2>();
	private List<Vector2> mFlickHistoryY = new List<Vector2>();
	
	/// <summary>
	/// Per-axis settle state for ProcessFlick: 1 inertia, -1 bounce back into range, -2 grid snap,
	/// 0 idle; the settle ends when both axes are 0.
	/// </summary>
	private Vector2 mFlickS = Vector2.zero;
	/// <summary>
	/// Release speed along mFlickD in units per second, and its constant negative acceleration.
	/// </summary>
	private float   mFlickV;
	private float   mFlickA;
	/// <summary>
	/// Unit direction of the flick after release.
	/// </summary>
	private Vector2 mFlickD = Vector2.zero;
	/// <summary>
	/// Per-axis mTimer time at which the current bounce or snap began; those animations run for a
	/// quarter second from it.
	/// </summary>
	private Vector2 mFlickT = Vector2.zero;
	
	/// <summary>
	/// State of the MoveContentView animation: start location, the offset subtracted at full curve
	/// value, duration, curve, and the animation's own timer.
	/// </summary>
	private bool      mMoveContentView;
	private Vector2   mMoveContentViewBase;
	private Vector2   mMoveContentViewValue;
	private float     mMoveContentViewDuration;
	private ZUICurve  mMoveContentViewCurve;
	private ZUITimer  mMoveContentViewTimer = new ZUITimer();
	
	/// <summary>
	/// Clock for the current pinch or flick phase, restarted at each phase change.
	/// </summary>
	private ZUITimer  mTimer = new ZUITimer();
	
	/// <summary>
	/// Fade state of the scroll bars: 0 hidden, 1 fading in, 2 shown and waiting, 3 fading out;
	/// mScrollBarAlphaOld is the alpha a fade starts from.
	/// </summary>
	private int   mScrollBarFS;
	private float mScrollBarAlpha;
	private float mScrollBarAlphaOld;
	private ZUITimer mScrollBarTimer = new ZUITimer();
	
	/// <summary>
	/// Content location at the start of a press, so OnInnerPress can return the movement since
	/// then.
	/// </summary>
	private Vector2 mBaseLocation;
	
	#endregion
	
	#region -
	
	public ZUIView contentView
	{
		get { return mContentView; }
		set { mContentView = value; }
	}
	
	public bool scrollingEnabled
	{
		get { return mScrollingEnabled; }
		// Clearing both flick flags stops any drag tracking and any inertia in progress.
		set { mScrollingEnabled = value; mFlickActive = false; mFlickChange = false; }
	}
	
	public void SetScrollingEnabled(bool tScrollingEnabled)
	{
		scrollingEnabled = tScrollingEnabled; 
	}
	
	public bool isScrolling
	{
		// True while ProcessFlick has a settle pending, for example after a release, a pinch end,
		// a wheel step or an external move, until both axes are idle.
		get { return mFlickChange; }
	}
	
	public bool IsScrolling()
	{
		return isScrolling;
	}

	public bool bounces
	{
		get { return mBounces; }
		set { mBounces = value; }
	}
	
	public void SetBounces(bool tBounces)
	{
		bounces = tBounces;
	}

	public bool scalingEnabled
	{
		get { return mScalingEnabled; }
		set { mScalingEnabled = value; }
	}
	
	public void SetScalingEnabled(bool tScalingEnabled)
	{
		scalingEnabled = tScalingEnabled; 
	}
	
	public float minimumZoomScale
	{
		get { return mMinimumZoomScale; }
		set 
		{ 
			// Zero or negative values are ignored and the old minimum is kept.
			if(mMinimumZoomScale != value && value > 0)
			{
				mMinimumZoomScale = value;
			}
		}
	}

	public float maximumZoomScale
	{
		get { return mMaximumZoomScale; }
		set
		{ 
			// Values below the current minimum are ignored, so when moving the whole range
			// downward, set minimumZoomScale first.
			if(mMaximumZoomScale != value && value >= mMinimumZoomScale)
			{
				mMaximumZoomScale = value;
			}
		}
	}

	public bool gridSnapEnabled
	{
		get { return mGridSnapEnabled; }
		set { mGridSnapEnabled = value; }
	}
	
	public void SetGridSnapEnabled(bool tGridSnapEnabled)
	{
		gridSnapEnabled = tGridSnapEnabled; 
	}

	public Vector2 gridSnapDistance
	{
		get { return mGridSnapDistance; }
		set
		{
			// Negative distances become 0, which turns snapping off on that axis.
			Vector2 v = value;
			if(v.x < 0)
			{
				v.x = 0;
			}
			if(v.y < 0)
			{
				v.y = 0;
			}
			mGridSnapDistance = v;
		}
	}
	
	public void SetGridSnapDistance(float x, float y)
	{
		gridSnapDistance = new Vector2(x, y);
	}

	public bool allowanceEnabled
	{
		get { return mAllowanceEnabled; }
		set { mAllowanceEnabled = value; }
	}
	
	public Vector2 allowance
	{
		get { return mAllowance; }
		set { 
			// Negative allowances become 0, which removes the dead zone on that axis.
			Vector2 v = value;
			if(v.x < 0)
			{
				v.x = 0;
			}
			if(v.y < 0)
			{
				v.y = 0;
			}
			mAllowance = v;
		}
	}
	
	public float scrollSpeed
	{
		get { return mScrollSpeed; }
		set
		{ 
			float f = value;
			// Negative speeds become 0, and a speed of 0 makes every release speed 0, so flicks
			// carry no inertia.
			if(f < 0)
			{
				f = 0;
			}
			mScrollSpeed = f;
		}
	}
	
	public void SetScrollSpeed(float tScrollSpeed)
	{
		scrollSpeed = tScrollSpeed;
	}

	public float scrollDeceleration
	{
		get { return mScrollDeceleration; }
		set 
		{ 
			float f = value;
			if(f < 0)
			{
				f = 0;
			}
			mScrollDeceleration = f;
		}
	}
	
	public void SetScrollDeceleration(float tScrollDeceleration)
	{
		scrollDeceleration = tScrollDeceleration;
	}

	public RectOffset margin
	{
		get { return mMargin; }
		set 
		{
			// The scroll-coordinate location is read with the old margin and written back with the
			// new one, so a margin change keeps the same scroll position.
			if(mMargin != value)
			{
				Vector2 o = GetContentViewLocation();
				mMargin = value;
				SetContentViewLocation(o);
			}
		}
	}
	
	public void SetMargin(int l, int r, int u, int d)
	{
		// Arguments map to left, right, top and bottom, in that order.
		SetMargin(new RectOffset(l, r, u, d));
	}
	
	public void SetMargin(RectOffset tMargin)
	{
		margin = tMargin;
	}
	
	public bool disableScrollIfContentViewSmaller
	{
		get { return mDisableScrollIfContentViewSmaller; }
		set { mDisableScrollIfContentViewSmaller = value; }
	}
	
	public void SetDisableScrollIfContentViewSmaller(bool tDisableScrollIfContentViewSmaller)
	{
		disableScrollIfContentViewSmaller = tDisableScrollIfContentViewSmaller; 
	}
	
	public GameObject handler
	{
		get { return mHandler; }
		set { mHandler = value; }
	}
	
	public string onActionListener
	{
		get { return mOnActionListener; }
		set { mOnActionListener = value; }
	}
	
	public void SetOnActionListener(string tOnActionListener)
	{
		onActionListener = tOnActionListener;
	}
	
	public string GetActionListener()
	{
		return mOnActionListener;
	}

	public OnActionDelegate onActionDelegate
	{
		get { return mOnActionDelegate; }
		set { mOnActionDelegate = value; }
	}
	
	public void SetOnActionDelegate(OnActionDelegate tOnActionDelegate)
	{
		onActionDelegate = tOnActionDelegate;
	}
	
	public float scrollBarFWTime
	{
		get { return mScrollBarFWTime; }
		set 
		{ 
			// Negative times become 0; a wait time of 0 makes ProcessScrollBar keep the bars
			// permanently visible.
			float f = value;
			if(f < 0)
			{
				f = 0;
			}
			mScrollBarFWTime = f;
		}
	}

	public float scrollBarFITime
	{
		get { return mScrollBarFITime; }
		set 
		{ 
			// A fade-in of 0 completes on its next update.
			float f = value;
			if(f < 0)
			{
				f = 0;
			}
			mScrollBarFITime = f;
		}
	}

	public float scrollBarFOTime
	{
		get { return mScrollBarFOTime; }
		set 
		{ 
			// A fade-out of 0 completes on its next update.
			float f = value;
			if(f < 0)
			{
				f = 0;
			}
			mScrollBarFOTime = f;
		}
	}
	
	public ZUIImage scrollBarIH
	{
		get { return mScrollBarIH; }
		set { mScrollBarIH = value; }
	}
	
	public Vector2 scrollBarIHMargin
	{
		get { return mScrollBarIHMargin; }
		set { mScrollBarIHMargin = value; }
	}
	
	public ZUIImage scrollBarIV
	{
		get { return mScrollBarIV; }
		set { mScrollBarIV = value; }
	}
	
	public Vector2 scrollBarIVMargin
	{
		get { return mScrollBarIVMargin; }
		set { mScrollBarIVMargin = value; }
	}

	public ZUIScrollBar scrollBarOH
	{
		get { return mScrollBarOH; }
		set { mScrollBarOH = value; }
	}
	
	public void SetScrollBarOH(ZUIScrollBar tScrollBarOH)
	{
		scrollBarOH = tScrollBarOH;
	}

	public bool scrollBarOHAutoHide
	{
		get { return mScrollBarOHAutoHide; }
		set { mScrollBarOHAutoHide = value; }
	}
	
	public void SetScrollBarOHAutoHide(bool tScrollBarOHAutoHide)
	{
		scrollBarOHAutoHide = tScrollBarOHAutoHide; 
	}
	
	public ZUIScrollBar scrollBarOV
	{
		get { return mScrollBarOV; }
		set { mScrollBarOV = value; }
	}
	
	public void SetScrollBarOV(ZUIScrollBar tScrollBarOV)
	{
		scrollBarOV = tScrollBarOV;
	}

	public bool scrollBarOVAutoHide
	{
		get { return mScrollBarOVAutoHide; }
		set { mScrollBarOVAutoHide = value; }
	}
	
	public void SetScrollBarOVAutoHide(bool tScrollBarOVAutoHide)
	{
		scrollBarOVAutoHide = tScrollBarOVAutoHide; 
	}

	#endregion
	
	#region -
	
	/// <summary>
	/// Content is clipped hard to the view, and pointer interaction is switched on for the view.
	/// </summary>
	internal protected override void Initialize()
	{
		base.Initialize();
	
		clipType = ZUIClipType.Hard;
		
		interaction.enabled = true;
	}
	
	/// <summary>
	/// Default setup: walks up at most 64 ancestors to find the nearest ZUIScreen and returns
	/// without changes if there is none. Otherwise it configures a fixed-size 2D orthographic
	/// screen, picks an unused target layer from 8 to 23, and builds the content view and both
	/// indicator bars.
	/// </summary>
	internal protected override void SetDefault()
	{
		ZUIScreen p = null;
		Transform tp = transform.parent;
		int i;
		for(i = 0; i < 64; i += 1)
		{
			if(tp == null)
			{
				break;
			}
			p = tp.gameObject.GetComponent<ZUIScreen>();
			if(p != null)
			{
				break;
			}
			tp = tp.parent;
		}
		
		if(p == null)
		{
			return;
		}
		
		mGridMode = ZUIGridMode.Fixed;
		mSize = GetParentSize();
		
		mCenter.x = 0.50f;
		mCenter.y = 0.50f;
		
		mDimensionType = ZUIDimensionType.Type2D;
		mProjectionType = ZUIProjectionType.Orthographic;
		
		mTargetLayerEnabled = true;

		ZUIInputManager m = ZUIInputManager.GetAndCreate();
		
		// Without an input manager, mTargetLayer2D keeps its previous value.
		if(m != null)
		{
			mTargetLayer2D = m.GetUnusedTargetLayer(8, 23);
		}
		
		mColorFill = false;
		mDepthFill = false;
		
		// Camera depth is one more than the parent screen's.
		mCameraDepth = p.cameraDepth + 1;
		
		Vector2 v = GetParentSize();
		
		// A zero parent size falls back to 1 by 1.
		if(v == Vector2.zero)
		{
			size = Vector2.one;
		}
		else
		{
			size = v;
		}
		
		mContentView = AddView<ZUIView>();
		mContentView.name = "- ContentView";
		mContentView.size = size;
		mContentView.center = new Vector2(0.50f, 0.50f);
		
		mScrollBarIH = AddView<ZUIImage>();
		mScrollBarIH.name = "- ScrollBar(H)";
		mScrollBarIH.texture = (Resources.Load("Textures/ZUISimpleScrollBar") as Texture);
		mScrollBarIH.region = new Rect(1, 1, 6, 6);
		mScrollBarIH.border = new RectOffset(2, 2, 2, 2);
		mScrollBarIH.AlignmentLeftBottom();
		mScrollBarIH.AnchorLeftBottom();
		// Horizontal bar: offset (8, -4) from its bottom-left anchor, 6 units thick and 16 shorter
		// than the view, which matches the default 8-unit track margins.
		mScrollBarIH.location = new Vector2(8, -4);
		mScrollBarIH.depth = -10;
		mScrollBarIH.size = new Vector2(size.x - 16, 6);
		mScrollBarIH.clipInvalidation = true;
		
		mScrollBarIV = AddView<ZUIImage>();
		mScrollBarIV.name = "- ScrollBar(V)";
		mScrollBarIV.texture = (Resources.Load("Textures/ZUISimpleScrollBar") as Texture);
		mScrollBarIV.region = new Rect(1, 1, 6, 6);
		mScrollBarIV.border = new RectOffset(2, 2, 2, 2);
		mScrollBarIV.AlignmentRightTop();
		mScrollBarIV.AnchorRightTop();
		// The vertical bar mirrors this from the top-right corner.
		mScrollBarIV.location = new Vector2(-4, 8);
		mScrollBarIV.depth = -10;
		mScrollBarIV.size = new Vector2(6, size.y - 16);
		mScrollBarIV.clipInvalidation = true;
	}
	
	/// <summary>
	/// Syncs the scroll bars with the content. Indicator images get a thumb offset and length
	/// proportional to the visible part of the content. Interactive bars get presentRatio and
	/// state, unless one was moved by the user; in that case its state moves the content instead,
	/// gestures are cancelled, and a settle starts so grid snap can apply.
	/// </summary>
	public void UpdateScrollBar(bool tStart)
	{
		if(mContentView == null)
		{
			return;
		}
		
		Vector2 cvl = GetContentViewLocation();
		Vector2 cvs = GetContentViewSize();

		if(mScrollBarIH != null)
		{
			if(cvs.x > mSize.x)
			{
				mScrollBarIH.hideMesh = false;
				
				float w = mSize.x - mScrollBarIHMargin.x - mScrollBarIHMargin.y;
				// l is how far the content is scrolled. s starts as the visible length and shrinks
				// by any overshoot, so the thumb gets shorter while the content is pulled past an
				// edge.
				float l = -cvl.x;
				float s = mSize.x;
		    
				if(cvl.x > 0)
				{
					s -= cvl.x;
					l = 0;
				}
				else if(cvl.x + cvs.x < mSize.x)
				{
					s -= mSize.x - (cvl.x + cvs.x);
					l = cvs.x - s;
				}
				
				if(s < 0)
				{
					s = 0;
				}
				
				// Example: a view 200 wide with margins 8 and 8 gives a track of 184. Content 800
				// wide at location -300 gives offset 184·300/800 = 69 and length 184·200/800 = 46,
				// placed at 8 + 69 = 77.
				float h = (w * l) / cvs.x;
				float z = (w * s) / cvs.x;
		    
				// Thumb length never drops below 6. A longer thumb is trimmed to the end of the
				// track, while a minimum-length thumb is shifted back instead so it keeps its 6
				// units.
				if(z < 6)
				{
					z = 6;
				}
				
				if(z > 6)
				{
					if(h + z > w)
					{
						z = w - h;
					}
				}
				else
				{
					if(h + z > w)
					{
						h = w - z;
					}
				}

				mScrollBarIH.location = new Vector2(mScrollBarIHMargin.x + h, mScrollBarIH.location.y);
				mScrollBarIH.size = new Vector2(z, mScrollBarIH.size.y);
				
				mScrollBarIH.alpha = scrollBarAlpha;
			}
			else
			{
				mScrollBarIH.hideMesh = true;
			}
		}

		if(mScrollBarIV != null)
		{
			// Same computation for the vertical axis, using the y components and
			// mScrollBarIVMargin.
			if(cvs.y > mSize.y)
			{
				mScrollBarIV.hideMesh = false;
				
				float w = mSize.y - mScrollBarIVMargin.x - mScrollBarIVMargin.y;
				float l = -cvl.y;
				float s = mSize.y;
		    
				if(cvl.y > 0)
				{
					s -= cvl.y;
					l = 0;
				}
				else if(cvl.y + cvs.y < mSize.y)
				{
					s -= mSize.y - (cvl.y + cvs.y);
					l = cvs.y - s;
				}
				
				if(s < 0)
				{
					s = 0;
				}
				
				float h = (w * l) / cvs.y;
				float z = (w * s) / cvs.y;
		    
				if(z < 6)
				{
					z = 6;
				}
				
				if(z > 6)
				{
					if(h + z > w)
					{
						z = w - h;
					}
				}
				else
				{
					if(h + z > w)
					{
						h = w - z;
					}
				}

				mScrollBarIV.location = new Vector2(mScrollBarIV.location.x, mScrollBarIVMargin.x + h);
				mScrollBarIV.size = new Vector2(mScrollBarIV.size.x, z);
				
				mScrollBarIV.alpha = scrollBarAlpha;
			}
			else
			{
				mScrollBarIV.hideMesh = true;
			}
		}
		
		bool n = false;
		
		if(mScrollBarOH != null)
		{
			// Visible fraction of the content; 1 or more means everything fits.
			mScrollBarOH.presentRatio = mSize.x / cvs.x;
			if(mScrollBarOHAutoHide)
			{
				if(mScrollBarOH.presentRatio >= 1.00f)
				{
					mScrollBarOH.SetActive(false);
				}
				else
				{
					mScrollBarOH.SetActive(true);
				}
			}
			// modify is set when the bar itself was moved; its state is then the scrolled
			// fraction, and the content follows at -contentSize·state. Otherwise the state is
			// rewritten from the content, for example location -300 in 800 gives 0.375.
			if(mScrollBarOH.modify)
			{
				float s = mScrollBarOH.state;
				
				cvl.x = -cvs.x * s;
				
				mScrollBarOH.modify = false;
				
				n = true;
			}
			else
			{
				mScrollBarOH.state = -cvl.x / cvs.x;
				mScrollBarOH.modify = false;
			}
		}

		if(mScrollBarOV != null)
		{
			mScrollBarOV.presentRatio = mSize.y / cvs.y;
			if(mScrollBarOVAutoHide)
			{
				if(mScrollBarOV.presentRatio >= 1.00f)
				{
					mScrollBarOV.SetActive(false);
				}
				else
				{
					mScrollBarOV.SetActive(true);
				}
			}
			if(mScrollBarOV.modify)
			{
				float s = mScrollBarOV.state;
				
				cvl.y = -cvs.y * s;
				
				mScrollBarOV.modify = false;
				
				n = true;
			}
			else
			{
				mScrollBarOV.state = -cvl.y / cvs.y;
				mScrollBarOV.modify = false;
			}
		}
		
		// A bar-driven move cancels pinch and drag and places the content directly. With a grid
		// distance set, a zero-velocity settle starts from that location so ProcessFlick can snap
		// it.
		if(n)
		{
			mPinchActive = false;
			mPinchChange = false;
			
			mFlickActive = false;
			mFlickChange = false;
			
			SetContentViewLocation(cvl);
			
			if(mGridSnapDistance != Vector2.zero)
			{
				mContentViewLocation = cvl;
				
				mFlickActive = false;
				mFlickChange = true;
				mFlickV = 0;
				mFlickS = Vector2.zero;
				
				mTimer.Start();
			}
			
			CallHandler(ZUITrigger.Moving);
		}
	}
	
	/// <summary>
	/// In play mode this seeds the previous-frame values so the first update does not report an
	/// external change, then it draws the bars once.
	/// </summary>
	internal protected override void OnViewStart()
	{
		if(Application.isPlaying)
		{
			Vector2 cvl = GetContentViewLocation();
			Vector2 cvs = GetContentViewSize();
			
			mContentViewLocationOld = cvl;
			
			mContentViewSizeOld = cvs;
		}
		
		UpdateScrollBar(true);
		
		base.OnViewStart();
	}
	
	/// <summary>
	/// Per-frame driver: it detects external moves, runs one gesture step, updates the bar fade and
	/// sync, plays any MoveContentView animation, and then records the values for the next frame's
	/// comparison.
	/// </summary>
	internal protected override void OnViewUpdate()
	{
		Vector2 cvl = GetContentViewLocation();
		Vector2 cvs = GetContentViewSize();
		
		if(Application.isPlaying && !mPinchActive && !mFlickActive)
		{
			// A location or size change not made by a gesture, such as code moving or resizing the
			// content, starts a zero-velocity settle that lets ProcessFlick bounce it into range
			// or snap it.
			if(mContentViewLocationOld != cvl || mContentViewSizeOld != cvs)
			{
				mContentViewLocation = GetContentViewLocation();
				
				mFlickActive = false;
				mFlickChange = true;
				mFlickV = 0;
				mFlickS = Vector2.zero;
				
				mTimer.Start();
			}
		}
		
		bool n = false;
		// Pressing either interactive bar suspends pinch, flick and wheel processing, so the bar
		// alone moves the content.
		if(mScrollBarOH != null && mScrollBarOH.interaction.isPress)
		{
			n = true;
		}
		if(mScrollBarOV != null && mScrollBarOV.interaction.isPress)
		{
			n = true;
		}

		bool s = false;
		// At most one of pinch settle, flick settle and wheel runs per frame, in that order. s is
		// true when something scrolled, which keeps the bars from fading out; an active pinch or
		// drag, or a pressed bar, also counts as scrolling.
		if(!mPinchActive && !mFlickActive && !n)
		{
			s = ProcessPinch();
			if(!s)
			{
				s = ProcessFlick();
				if(!s)
				{
					s = ProcessWheel();
				}
			}
		}
		else
		{
			s = true;
		}

		ProcessScrollBar(s);
		
		UpdateScrollBar(false);
		
		if(Application.isPlaying && mMoveContentView)
		{
			// The curve value scales the requested offset and the content moves to base minus
			// that, so MoveContentView(x, y, …) ends at the start minus (x, y) when the curve ends
			// at 1.
			float v = mMoveContentViewTimer.GetCurve(mMoveContentViewDuration, mMoveContentViewCurve);
			
			Vector2 p = mMoveContentViewValue * v;
			
			SetContentViewLocation(mMoveContentViewBase - p);
			
			// Moved fires once, when the timer passes the duration, and the flag is cleared so the
			// animation stops.
			if(mMoveContentViewTimer.GetTotal() >= mMoveContentViewDuration)
			{
				mMoveContentView = false;
				CallHandler(ZUITrigger.Moved);
			}
		}

		// Values are read again after all of this frame's moves, so that the next frame detects
		// only changes made elsewhere.
		cvl = GetContentViewLocation();
		cvs = GetContentViewSize();
		
		if(Application.isPlaying)
		{
			mContentViewLocationOld = cvl;
			mContentViewSizeOld = cvs;
		}
		
		base.OnViewUpdate();
	}
	
	/// <summary>
	/// Scaled content size plus the margins, or zero without a content view. Example: size 400×300
	/// at scale 2 with margins of 10 on every side gives 820×620.
	/// </summary>
	public Vector2 GetContentViewSize()
	{
		if(mContentView == null)
		{
			return Vector2.zero;
		}
		return new Vector2(mContentView.size.x * mContentView.scale.x + mMargin.horizontal,
						   mContentView.size.y * mContentView.scale.y + mMargin.vertical);
	}
	
	/// <summary>
	/// Converts the content view's own location into scroll coordinates and undoes the damping
	/// applied by SetContentViewLocation, so a value read and written back leaves the content where
	/// it is.
	/// </summary>
	public Vector2 GetContentViewLocation()
	{
		if(mContentView == null)
		{
			return Vector2.zero;
		}
		Vector2 v = mContentView.location;
		v.x -= mMargin.left;
		v.y -= mMargin.top;

		// l is the offset that the alignment and anchor settings add to the view's location; it is
		// removed so that locations share one frame whatever those settings are.
		Vector2 l = Vector2.zero;
		Vector2 s = GetContentViewSize();
		
		if(mContentView.alignmentX == ZUIView.ZUIAlignmentX.Left)
		{
			l.x = 0;
		}
		else
		{
			if(mContentView.alignmentX == ZUIView.ZUIAlignmentX.Center)
			{
				l.x = mSize.x * 0.50f;
			}
			else
			{
				l.x = mSize.x;
			}
		}
		if(mContentView.anchorX == ZUIView.ZUIAnchorX.Left)
		{
			l.x += mContentView.centerSize.x;
		}
		else
		{
			if(mContentView.anchorX == ZUIView.ZUIAnchorX.Right)
			{
				l.x += (mContentView.centerSize.x - mContentView.size.x);
			}
		}

		v.x += l.x - mContentView.centerSize.x * mContentView.scale.x;
		
		// The valid range on this axis lies between 0 and mSize - contentSize; it is negative for
		// content larger than the view and positive for smaller content.
		float ln = 0;
		float rn = mSize.x - s.x;
		
		// Bounce
		float bw = 0;
		float bs = 0;
		float bp = 0;
		
		if(s.x > mSize.x)
		{
			if(v.x > ln)
			{
				bw = v.x - ln;
				bs = 1;
				bp = ln;
			}
			else if(v.x < rn)
			{
				bw = rn - v.x;
				bs = -1;
				bp = rn;
			}
		}
		else if(s.x < mSize.x)
		{
			if(v.x < ln)
			{
				bw = ln - v.x;
				bs = -1;
				bp = ln;
			}
			else if(v.x > rn)
			{
				bw = v.x - rn;
				bs = 1;
				bp = rn;
			}
		}
		
		if(bw != 0)
		{
			// Inverts the damping d = b·(W − b)/W by taking the smaller root of b² − W·b + W·d =
			// 0. Example: W = 100 and a displayed overshoot of 16 give 10000 − 6400 = 3600, root
			// 60, so b = (100 − 60)/2 = 20.
			bw = mSize.x * 1.00f * mSize.x * 1.00f - 4 * bw * mSize.x * 1.00f;
			// A discriminant of 0 or less, which happens when the displayed overshoot reaches W/4
			// (the peak of the damping curve), is treated as 0 and gives b = W/2.
			if(bw > 0)
			{
				bw = Mathf.Sqrt(bw);
			}
			else
			{
				bw = 0;
			}
			
			bw = (mSize.x * 1.00f - bw) * 0.50f;
			
			v.x = bp + bw * bs;
		}
		
		if(mContentView.alignmentY == ZUIView.ZUIAlignmentY.Top)
		{
			l.y = 0;
		}
		else
		{
			if(mContentView.alignmentY == ZUIView.ZUIAlignmentY.Center)
			{
				l.y = mSize.y * 0.50f;
			}
			else
			{
				l.y = mSize.y;
			}
		}
		if(mContentView.anchorY == ZUIView.ZUIAnchorY.Top)
		{
			l.y += mContentView.centerSize.y;
		}
		else
		{
			if(mContentView.anchorY == ZUIView.ZUIAnchorY.Bottom)
			{
				l.y += (mContentView.centerSize.y - mContentView.size.y);
			}
		}

		// The vertical axis uses the same conversion and inverse damping with the y components.
		v.y += l.y - mContentView.centerSize.y * mContentView.scale.y;
		
		float dn = 0;
		float un = mSize.y - s.y;
		
		// Bounce
		float bh = 0;
		float be = 0;
		float bq = 0;
		
		if(s.y > mSize.y)
		{
			if(v.y > dn)
			{
				bh = v.y - dn;
				be = 1;
				bq = dn;
			}
			else if(v.y < un)
			{
				bh = un - v.y;
				be = -1;
				bq = un;
			}
		}
		else if(s.y < mSize.y)
		{
			if(v.y < dn)
			{
				bh = dn - v.y;
				be = -1;
				bq = dn;
			}
			else if(v.y > un)
			{
				bh = v.y - un;
				be = 1;
				bq = un;
			}
		}
		
		if(bh != 0)
		{
			bh = mSize.y * 1.00f * mSize.y * 1.00f - 4 * bh * mSize.y * 1.00f;
			if(bh > 0)
			{
				bh = Mathf.Sqrt(bh);
			}
			else
			{
				bh = 0;
			}
			
			bh = (mSize.y * 1.00f - bh) * 0.50f;
			
			v.y = bq + bh * be;
		}
		
		return v;
	}
	
	public void SetContentViewSize(Vector2 tSize)
	{
		SetContentViewSize(tSize.x, tSize.y);
	}
	
	/// <summary>
	/// Sets the unscaled content size so that GetContentViewSize returns the given total: the
	/// margins are removed first, then the result is divided by the current scale.
	/// </summary>
	public void SetContentViewSize(float w, float h)
	{
		if(mContentView == null)
		{
			return;
		}
		mContentView.size = new Vector2((w - mMargin.horizontal)/ mContentView.scale.x, (h - mMargin.vertical) / mContentView.scale.y);
	}
	
	public void SetContentViewLocation(float x, float y)
	{
		SetContentViewLocation(new Vector2(x, y));
	}
	
	/// <summary>
	/// Places the content at a scroll-coordinate location. Overshoot past the valid range is damped
	/// on each axis before the value is converted to the content view's alignment, anchor and
	/// margin frame.
	/// </summary>
	public void SetContentViewLocation(Vector2 tLocation)
	{
		if(mContentView == null)
		{
			return;
		}
		Vector2 l = Vector2.zero;
		Vector2 s = GetContentViewSize();
		
		float dn = 0;
		float un = mSize.x - s.x;
		
		// Bounce
		float bw = 0;
		float bs = 0;
		float bp = 0;
		
		if(s.x > mSize.x)
		{
			if(tLocation.x > dn)
			{
				bw = tLocation.x - dn;
				bs = 1;
				bp = dn;
			}
			else if(tLocation.x < un)
			{
				bw = un - tLocation.x;
				bs = -1;
				bp = un;
			}
		}
		else if(s.x < mSize.x)
		{
			if(tLocation.x < dn)
			{
				bw = dn - tLocation.x;
				bs = -1;
				bp = dn;
			}
			else if(tLocation.x > un)
			{
				bw = tLocation.x - un;
				bs = 1;
				bp = un;
			}
		}
		
		if(bw != 0)
		{
			// Raw overshoot is capped at W and damped as b·(W − b)/W, which reaches W/4 at b =
			// W/2. Example: W = 100 and an overshoot of 20 show as 20·80/100 = 16.
			if(bw > mSize.x)
			{
				bw = mSize.x;
			}
			
			bw = bw * (mSize.x * 1.00f - bw) / (mSize.x * 1.00f);
			
			tLocation.x = bp + bw * bs;
		}
		
		if(mContentView.alignmentX == ZUIView.ZUIAlignmentX.Left)
		{
			l.x = 0;
		}
		else
		{
			if(mContentView.alignmentX == ZUIView.ZUIAlignmentX.Center)
			{
				l.x = mSize.x * 0.50f;
			}
			else
			{
				l.x = mSize.x;
			}
		}
		if(mContentView.anchorX == ZUIView.ZUIAnchorX.Left)
		{
			l.x += (mMargin.left + mContentView.centerSize.x);
		}
		else
		{
			if(mContentView.anchorX == ZUIView.ZUIAnchorX.Center)
			{
				l.x += mMargin.left;
			}
			else
			{
				if(mContentView.anchorX == ZUIView.ZUIAnchorX.Right)
				{
					l.x += (mMargin.left + mContentView.centerSize.x - mContentView.size.x);
				}
			}
		}

		// Turns the scroll-coordinate x back into the content view's own frame, reversing the
		// offset that GetContentViewLocation removes.
		tLocation.x -= l.x - (mMargin.left + mContentView.centerSize.x * mContentView.scale.x);
		
		float ln = 0;
		float rn = mSize.y - s.y;
		
		// Bounce
		float bh = 0;
		float be = 0;
		float bq = 0;
		
		if(s.y > mSize.y)
		{
			if(tLocation.y > ln)
			{
				bh = tLocation.y - ln;
				be = 1;
				bq = ln;
			}
			else if(tLocation.y < rn)
			{
				bh = rn - tLocation.y;
				be = -1;
				bq = rn;
			}
		}
		else if(s.y < mSize.y)
		{
			if(tLocation.y < ln)
			{
				bh = ln - tLocation.y;
				be = -1;
				bq = ln;
			}
			else if(tLocation.y > rn)
			{
				bh = tLocation.y - rn;
				be = 1;
				bq = rn;
			}
		}
		
		// The same damping is applied to y.
		if(bh != 0)
		{
			if(bh > mSize.y)
			{
				bh = mSize.y;
			}
			
			bh = bh * (mSize.y * 1.00f - bh) / (mSize.y * 1.00f);
			
			tLocation.y = bq + bh * be;
		}
		
		if(mContentView.alignmentY == ZUIView.ZUIAlignmentY.Top)
		{
			l.y = 0;
		}
		else
		{
			if(mContentView.alignmentY == ZUIView.ZUIAlignmentY.Center)
			{
				l.y = mSize.y * 0.50f;
			}
			else
			{
				l.y = mSize.y;
			}
		}
		if(mContentView.anchorY == ZUIView.ZUIAnchorY.Top)
		{
			l.y += (mMargin.top + mContentView.centerSize.y);
		}
		else
		{
			if(mContentView.anchorY == ZUIView.ZUIAnchorY.Center)
			{
				l.y += mMargin.top;
			}
			else
			{
				if(mContentView.anchorY == ZUIView.ZUIAnchorY.Bottom)
				{
					l.y += (mMargin.top + mContentView.centerSize.y - mContentView.size.y);
				}
			}
		}
		
		tLocation.y -= l.y - (mMargin.top + mContentView.centerSize.y * mContentView.scale.y);
		
		// Margins are added last, so the content view's location includes the left and top
		// padding.
		tLocation.x += mMargin.left;
		tLocation.y += mMargin.top;
		mContentView.location = tLocation;
	}
	
    /// <summary>
    /// Starts a timed move, played by OnViewUpdate, from the current location toward that location
    /// minus (x, y) along tCurve over tDuration; Moved is sent at the end. It does not cancel a
    /// running drag or settle.
    /// </summary>
    public void MoveContentView(float x, float y, float tDuration, ZUICurve tCurve)
    {
		mMoveContentView = true;
		mMoveContentViewBase = GetContentViewLocation();
		mMoveContentViewValue = new Vector2(x, y);
		mMoveContentViewDuration = tDuration;
		mMoveContentViewCurve = tCurve;
		mMoveContentViewTimer.Start();
    }

    /// <summary>
    /// Clears the pinch and flick flags, stopping drag tracking, inertia, bounce and zoom settle; a
    /// MoveContentView animation keeps running.
    /// </summary>
    public void ResetGesture()
    {
		mPinchActive = false;
		mPinchChange = false;
		
		mFlickActive = false;
		mFlickChange = false;
    }

	/// <summary>
	/// Updates an ongoing pinch: scales the content by the change in finger distance around the
	/// starting midpoint and sends Modifying.
	/// </summary>
	protected void ProcessPinchModify(Vector2 tTouchP0, Vector2 tTouchP1)
	{
		if(mContentView == null || !mScalingEnabled)
		{
			return;
		}
		
		// The first call of a pinch records the touch points, location and scale as the reference
		// for the whole gesture and cancels any drag or settle.
		if(!mPinchActive)
		{
			mFlickActive = false;
			mFlickChange = false;
			
			mTouchP0 = tTouchP0;
			mTouchP1 = tTouchP1;
		
			mContentViewLocation = GetContentViewLocation();
			mContentViewScale = mContentView.scale;
		}
		
		Vector2 s = mTouchP1 - mTouchP0;
		Vector2 d = tTouchP1 - tTouchP0;
		float s1 = s.magnitude;
		float d1 = d.magnitude;
		// Ratio of the current finger distance to the starting one; for example 100 apart at start
		// and 150 now gives 1.5.
		float r = d1 / s1;
		
		float cs = (mContentViewScale.x + mContentViewScale.y) * 0.50f;
		float csn = cs * r;

		float smn;
		float smx;
		// With bounces, the average scale may reach half the minimum or twice the maximum and is
		// pulled back by ProcessPinch after release; without bounces it is held inside the zoom
		// range.
		if(mBounces)
		{
			smn = mMinimumZoomScale * 0.50f;
			smx = mMaximumZoomScale * 2.00f;
		}
		else
		{
			smn = mMinimumZoomScale;
			smx = mMaximumZoomScale;
		}
		if(csn < smn)
		{
			r = smn / cs;
		}
		else if(csn > smx)
		{
			r = smx / cs;
		}
		
		// Zooms about the starting midpoint c: u is the unscaled content point under c, and the
		// new location keeps it there. Example: location 0, c = (100, 100), scale 1 and r = 2 give
		// u = (100, 100) and location 100 − 200 = −100.
		Vector2 l = mContentViewLocation;
		Vector2 c = (mTouchP0 + mTouchP1) * 0.50f;
		Vector2 u = new Vector2((-l.x + c.x) / mContentViewScale.x, (-l.y + c.y) / mContentViewScale.y);
		l.x = c.x - u.x * mContentViewScale.x * r; 
		l.y = c.y - u.y * mContentViewScale.y * r; 

		Vector3 v = new Vector3(mContentViewScale.x * r, mContentViewScale.y * r, 1);

		if(mContentView.scale != v) 
		{
			mContentView.scale = v;
		}
		
		SetContentViewLocation(l);
		
		mPinchActive = true;
		mPinchChange = false;
		
		CallHandler(ZUITrigger.Modifying);
	}
	
	/// <summary>
	/// Ends a pinch: rebases location and scale, flags a zoom settle if bouncing left the scale out
	/// of range, and starts a zero-velocity flick settle on mTimer so any position overshoot is
	/// also pulled back.
	/// </summary>
	private void ProcessPinchFinish(Vector2 tTouchP0, Vector2 tTouchP1)
	{
		if(mContentView == null || !mScalingEnabled)
		{
			return;
		}
		
		if(mPinchActive)
		{
			mContentViewLocation = GetContentViewLocation();
			mContentViewScale = mContentView.scale;
		
			mTouchP0 = tTouchP0;
			mTouchP1 = tTouchP1;
			mPinchActive = false;
			
			if(mBounces)
			{
				float s = (mContentView.scale.x + mContentView.scale.y) * 0.50f;
				if(s < mMinimumZoomScale || s > mMaximumZoomScale)
				{
					mPinchChange = true;
				}
			}
			
			mFlickS = Vector2.zero;
			mFlickV = 0;
			mFlickA = 0;
			mFlickD.x = 0;
			mFlickD.y = 0;
			
			mFlickActive = false;
			mFlickChange = true;
			
			mTimer.Start();
		}
	}
	
	/// <summary>
	/// Plays the zoom settle after a pinch; returns true while a pinch is active or settling, which
	/// blocks flick and wheel for that frame.
	/// </summary>
	private bool ProcessPinch()
	{
		if(mContentView == null || !mScalingEnabled)
		{
			return false;
		}

		if(mPinchActive)
		{
			return true;
		}
		
		if(!mPinchChange)
		{
			return false;
		}

		float s = (mContentViewScale.x + mContentViewScale.y) * 0.50f;
		
		// This is reached only with the scale outside the range, so r returns it to the nearer
		// limit; for example an average scale of 5 with a maximum of 4 gives r = 0.8.
		float r = s;
		if(s < mMinimumZoomScale)
		{
			r = mMinimumZoomScale / s;
		}
		else
		{
			r = mMaximumZoomScale / s;
		}
		
		// The settle lasts a quarter second, with r blended linearly from 1 to the target; with
		// target 0.8 and 0.125 s elapsed, t = 0.5 and r = 0.9.
		float t = mTimer.GetTotal();
		t *= 4;
		
		if(t > 1)
		{
			t = 1;
		}
		
		r = (r - 1) * t + 1;
		
		Vector2 l = mContentViewLocation;
		Vector2 c = (mTouchP0 + mTouchP1) * 0.50f;
		Vector2 u = new Vector2((-l.x + c.x) / mContentViewScale.x, (-l.y + c.y) / mContentViewScale.y);
		l.x = c.x - u.x * mContentViewScale.x * r; 
		l.y = c.y - u.y * mContentViewScale.y * r; 

		Vector3 v = new Vector3(mContentViewScale.x * r, mContentViewScale.y * r, 1);

		if(mContentView.scale != v) 
		{
			mContentView.scale = v;
		}

		SetContentViewLocation(l);
		
		// On completion the new scale and location become the base and mTimer restarts; the flick
		// settle queued by ProcessPinchFinish then runs from there.
		if(t == 1)
		{
			mContentViewLocation = GetContentViewLocation();
			mContentViewScale = mContentView.scale;
			
			mPinchChange = false;
			
			mTimer.Start();
		}
		
		return true;
	}

	/// <summary>
	/// Reports for each axis whether the content is larger than the view; both are false without a
	/// content view.
	/// </summary>
	public void GetScrollEnable(ref bool x, ref bool y)
	{
		if(mContentView == null)
		{
			x = false;
			y = false;
			return ;
		}

		Vector2 s = GetContentViewSize();
		
		if(s.x > mSize.x)
		{
			x = true;
		}
		else
		{
			x = false;
		}
		
		if(s.y > mSize.y)
		{
			y = true;
		}
		else
		{
			y = false;
		}
	}
	
	/// <summary>
	/// Moves the content with a drag pointer, applying the allowance dead zone and the bounce
	/// limits, and sends Moving.
	/// </summary>
	private void ProcessFlickModify(Vector2 tPointer)
	{
		if(mContentView == null || !mScrollingEnabled)
		{
			return;
		}
		
		// Drags are ignored while the zoom settle runs.
		if(mPinchChange)
		{
			return;
		}
		
		// A drag that begins while a released flick is still settling sends Stopped and ends that
		// flick.
		if(mFlickChange && mFlickStarted)
		{
			CallHandler(ZUITrigger.Stopped);
			mFlickStarted = false;
		}
		
		Vector2 l = GetContentViewLocation();
		Vector2 s = GetContentViewSize();
		
		// First sample of a drag: remember the pointer, take the current location as the base,
		// restart mTimer and reset the history.
		if(!mFlickActive)
		{
			mFlickP = tPointer;
			
			mContentViewLocation = l;
			mTimer.Start();

			mFlickHistoryX.Clear();

			mFlickHistoryY.Clear();
			
			float t = mTimer.GetTotal();
			
			mFlickHistoryX.Add(new Vector3(tPointer.x, t));
			mFlickHistoryY.Add(new Vector3(t, tPointer.y));
		}
		else
		{
			float t = mTimer.GetTotal();
			
			if(mFlickHistoryX.Count >= 100)
			{
				mFlickHistoryX.RemoveAt(0);
			}
			mFlickHistoryX.Add(new Vector2(tPointer.x, t));

			if(mFlickHistoryY.Count >= 100)
			{
				mFlickHistoryY.RemoveAt(0);
			}
			mFlickHistoryY.Add(new Vector2(t, tPointer.y));
			
			// Allowance example: with an allowance of 10, a pointer 25 right of the drag start
			// counts as 15, and one 6 right counts as 0.
			if(mAllowanceEnabled)
			{
				Vector2 v = tPointer - mFlickP;

				if(mAllowance.x > 0)
				{
					if(v.x != 0)
					{
						if(v.x < 0)
						{
							if(-v.x <= mAllowance.x)
							{
								v.x = 0;
							}
							else
							{
								v.x = v.x + mAllowance.x;
							}
						}
						else if(v.x > 0)
						{
							if(v.x <= mAllowance.x)
							{
								v.x = 0;
							}
							else
							{
								v.x = v.x - mAllowance.x;
							}
						}
					}
					
					tPointer.x = mFlickP.x + v.x;
				}
				
				if(mAllowance.y > 0)
				{
					if(v.y != 0)
					{
						if(v.y < 0)
						{
							if(-v.y <= mAllowance.y)
							{
								v.y = 0;
							}
							else
							{
								v.y = v.y + mAllowance.y;
							}
						}
						else if(v.y > 0)
						{
							if(v.y <= mAllowance.y)
							{
								v.y = 0;
							}
							else
							{
								v.y = v.y - mAllowance.y;
							}
						}
					}
	
					tPointer.y = mFlickP.y + v.y;
				}
			}
		}

		Vector2 fvl = mContentViewLocation;
		
		bool n = true;
		bool m = true;
		
		float ln = 0;
		float rn = mSize.x - s.x;
		
		// Bounce
		float bln = 0;
		float brn = 0;

		// The new location is the base plus the pointer travel. With bounces it may go half a view
		// beyond the valid range on either side; otherwise it is clamped to the range. An axis
		// whose content exactly fills the view, or is smaller while
		// mDisableScrollIfContentViewSmaller is set, does not move.
		if(s.x > mSize.x)
		{
			bln = ln + mSize.x * mBounceWidthRatio * 0.50f;
			brn = rn - mSize.x * mBounceWidthRatio * 0.50f;

			fvl.x = fvl.x + (tPointer.x - mFlickP.x);

			if(mBounces && n)
			{
				if(fvl.x > bln)
				{
					fvl.x = bln;
				}
				else if(fvl.x < brn)
				{
					fvl.x = brn;
				}
			}
			else
			{
				if(fvl.x > ln)
				{
					fvl.x = ln;
				}
				else if(fvl.x < rn)
				{
					fvl.x = rn;
				}
			}
		}
		else if(s.x < mSize.x && !mDisableScrollIfContentViewSmaller)
		{
			bln = ln - mSize.x * mBounceWidthRatio * 0.50f;
			brn = rn + mSize.x * mBounceWidthRatio * 0.50f;

			fvl.x = fvl.x + (tPointer.x - mFlickP.x);

			if(mBounces && n)
			{
				if(fvl.x < bln)
				{
					fvl.x = bln;
				}
				else if(fvl.x > brn)
				{
					fvl.x = brn;
				}
			}
			else
			{
				if(fvl.x < ln)
				{
					fvl.x = ln;
				}
				else if(fvl.x > rn)
				{
					fvl.x = rn;
				}
			}
		}
		
		float dn = 0;
		float un = mSize.y - s.y;

		// Bounce
		float bdn = 0;
		float bun = 0;
		
		if(s.y > mSize.y)
		{
			bdn = dn + mSize.y * mBounceWidthRatio * 0.50f;
			bun = un - mSize.y * mBounceWidthRatio * 0.50f;

			fvl.y = fvl.y + (tPointer.y - mFlickP.y);

			if(mBounces && m)
			{
				if(fvl.y > bdn)
				{
					fvl.y = bdn;
				}
				else if(fvl.y < bun)
				{
					fvl.y = bun;
				}
			}
			else
			{
				if(fvl.y > dn)
				{
					fvl.y = dn;
				}
				else if(fvl.y < un)
				{
					fvl.y = un;
				}
			}
		}
		else if(s.y < mSize.y && !mDisableScrollIfContentViewSmaller)
		{
			bdn = dn - mSize.y * mBounceWidthRatio * 0.50f;
			bun = un + mSize.y * mBounceWidthRatio * 0.50f;

			fvl.y = fvl.y + (tPointer.y - mFlickP.y);

			if(mBounces && m)
			{
				if(fvl.y < bdn)
				{
					fvl.y = bdn;
				}
				else if(fvl.y > bun)
				{
					fvl.y = bun;
				}
			}
			else
			{
				if(fvl.y < dn)
				{
					fvl.y = dn;
				}
				else if(fvl.y > un)
				{
					fvl.y = un;
				}
			}
		}

		// SetContentViewLocation damps the overshoot; for example a 50-unit pull past the edge of
		// a 200-unit view shows as 37.5.
		SetContentViewLocation(fvl);
		
		mFlickActive = true;
		mFlickChange = false;
		
		CallHandler(ZUITrigger.Moving);
	}
	
	/// <summary>
	/// Handles a drag release: measures the pointer speed over the last tenth of a second and
	/// starts the settle.
	/// </summary>
	private void ProcessFlickFinish(Vector2 tPointer)
	{
		if(mContentView == null || !mScrollingEnabled)
		{
			return;
		}
		
		if(mFlickActive)
		{
			// Started is sent for every drag release, whether or not inertia follows.
			CallHandler(ZUITrigger.Started);
			mFlickStarted = true;

			mFlickActive = false;
			
			mContentViewLocation = GetContentViewLocation();
			
			Vector2 s = GetContentViewSize();

			mFlickV = 0;
			mFlickA = 0;

			mFlickD = Vector2.zero;

			mFlickS = Vector2.zero;
		
			float t = mTimer.GetTotal();

			int i = mFlickHistoryX.Count;
			
			// Walks back from the newest sample to the first one at least 0.1 s older than the
			// release, or to the oldest sample, and takes the pointer travel since then.
			if(i > 1)
			{
				int j = i - 1;
				for( ; j >= 0 ; j -= 1)
				{
					if(t - mFlickHistoryX[j].y >= 0.1f)
					{
						break;
					}
				}
				
				if(j < 0)
				{
					j = 0;
				}
				
				mFlickD.x = mFlickHistoryX[i - 1].x - mFlickHistoryX[j].x;
			}
			
			i = mFlickHistoryY.Count;
			
			if(i > 1)
			{
				int j = i - 1;
				for( ; j >= 0 ; j -= 1)
				{
					if(t - mFlickHistoryY[j].x >= 0.1f)
					{
						break;
					}
				}
				
				if(j < 0)
				{
					j = 0;
				}

				mFlickD.y = mFlickHistoryY[i - 1].y - mFlickHistoryY[j].y;
			}
			
			// Travel under 1 unit gives no inertia, only the bounce or snap settle. Otherwise the
			// speed is travel × 10 × mScrollSpeed. Example: 30 units with speed and deceleration 1
			// gives 300 units/s against −2000, stopping after 0.15 s and 22.5 units.
			if(mFlickD.magnitude >= 1f)
			{
				mFlickV = mFlickD.magnitude * 10f * mScrollSpeed;
				mFlickA = -2000f * mScrollDeceleration;
			
				mFlickD = mFlickD.normalized;

				if(mFlickD.x != 0)
				{
					// Inertia is enabled per axis only when that axis can scroll, under the same
					// rules as dragging.
					if(s.x > mSize.x || (s.x < mSize.x && !mDisableScrollIfContentViewSmaller))
					{
						mFlickS.x = 1;
					}
				}

				if(mFlickD.y != 0)
				{
					if(s.y > mSize.y || (s.y < mSize.y && !mDisableScrollIfContentViewSmaller))
					{
						mFlickS.y = 1;
					}
				}
			}
			
			mFlickChange = true;
			
			mTimer.Start();
		}
	}

	/// <summary>
	/// Per-frame settle state machine, run separately for x and y from the base location and the
	/// time since the phase began; it sends Doing while either axis is busy and Finished when both
	/// become idle.
	/// </summary>
	private bool ProcessFlick()
	{
		if(mContentView == null || !mScrollingEnabled)
		{
			return false;
		}

		if(mFlickActive)
		{
			return true;
		}

		if(!mFlickChange)
		{
			return false;
		}

		Vector2 l = mContentViewLocation;
		Vector2 s = GetContentViewSize();
		
		float r1;
		float r2;
		float r3;
		float r4;
		
		bool n = true;
		bool m = true;

		float t = mTimer.GetTotal();

		float ln = 0;
		float rn = mSize.x - s.x;
		
		// lx is the distance left to the edge the flick is heading for and vx is this axis's share
		// of the direction; sx is the full stopping distance on this axis, V²/(2·|A|)·vx.
		if(mFlickS.x == 1) // Move
		{
			float lx;
			float vx;
			if(s.x > mSize.x)
			{
				if(mFlickD.x < 0)
				{
					lx = l.x - rn;
					vx = -mFlickD.x;
				}
				else
				{
					lx = ln - l.x;
					vx = mFlickD.x;
				}
			}
			else // < mSize.x
			{
				if(mFlickD.x < 0)
				{
					lx = l.x - ln;
					vx = -mFlickD.x;
				}
				else
				{
					lx = rn - l.x;
					vx = mFlickD.x;
				}
			}
			r2 = mFlickV / -mFlickA;
			
			float sx =(mFlickV * r2 + 0.50f * mFlickA * r2 * r2) * vx;

			// Already at or past that edge: the deceleration is mBounceDeceleration times
			// stronger. r2 is 1 while still moving and 0 once stopped, which marks the end of
			// inertia.
			if(lx <= 0)
			{
				float vv = mFlickV;
				r2 = t;
				float aa = mFlickA * mBounceDeceleration;
				if(vv + aa * r2 > 0)
				{
					sx = vv * r2 + 0.50f * vv * r2 * r2;
					r2 = 1;
				}
				else
				{
					r2 = vv / -aa;
					sx = vv * r2 + 0.50f * vv * r2 * r2;
					r2 = 0;
				}
			}
			else
			{
				// The flick would cross the edge: r2 is the time it gets there, the smaller root
				// of 0.5·|A|·t² − V·t + lx/vx = 0. Example: V = 300, A = −2000 and lx/vx = 10 give
				// √50000 ≈ 223.6 and r2 ≈ 0.038 s; after that the remaining speed decays at the
				// stronger rate.
				if(sx > lx)
				{
					float aa = -mFlickA * 0.50f;
					float tt = mFlickV * mFlickV - 4 * aa * lx / vx;
					tt = Mathf.Sqrt(tt);
					r2 = (mFlickV - tt) / (2 * aa);
					
					if(t <= r2)
					{
						sx = mFlickV * t + 0.50f * mFlickA * t * t;
						r2 = 1;
					}
					else
					{
						float vv = mFlickV + mFlickA * r2;
						r2 = t - r2;
						aa = mFlickA * mBounceDeceleration;
						if(vv + aa * r2 > 0)
						{
							sx = lx + (vv * r2 + 0.50f * vv * r2 * r2);
							r2 = 1;
						}
						else
						{
							r2 = vv / -aa;
							sx = lx + (vv * r2 + 0.50f * vv * r2 * r2);
							r2 = 0;
						}
					}
				}
				else
				{
					// Stops inside the range: plain motion under constant deceleration until the
					// speed reaches 0.
					if(mFlickV + mFlickA * t > 0)
					{
						sx = mFlickV * t + 0.50f * mFlickA * t * t;
						r2 = 1;
					}
					else
					{
						r2 = mFlickV / -mFlickA;
						sx = mFlickV * r2 + 0.50f * mFlickA * r2 * r2;
						r2 = 0;
					}
				}
			}
			
			l.x = l.x + sx * mFlickD.x;
			
			// Clamped to the bounce limits, or to the range without bounces, with r1 = 0 marking a
			// clamp. When inertia ends or hits a limit, an overshooting axis switches to
			// bounce-back from here; otherwise it goes idle.
			if(s.x > mSize.x)
			{
				r1 = 1;

				if(mBounces && n)
				{
					float bln = ln + mSize.x * mBounceWidthRatio * 0.50f;
					float brn = rn - mSize.x * mBounceWidthRatio * 0.50f;
			
					if(l.x >= bln)
					{
						l.x = bln;
						r1 = 0;
					}
					else if(l.x <= brn)
					{
						l.x = brn;
						r1 = 0;
					}
				}
				else
				{
					if(l.x >= ln)
					{
						l.x = ln;
						r1 = 0;
					}
					else if(l.x <= rn)
					{
						l.x = rn;
						r1 = 0;
					}
				}
				
				if(r2 == 0 || r1 == 0)
				{
					if(l.x > ln || l.x < rn)
					{
						mFlickS.x = -1;
						mContentViewLocation.x = l.x;
						mFlickT.x = mTimer.GetTotal();
					}
					else
					{
						mFlickS.x = 0;
						mContentViewLocation.x = l.x;
					}
				}
			}
			else
			{
				r1 = 1;

				if(mBounces && n)
				{
					float bln = ln - mSize.x * mBounceWidthRatio * 0.50f;
					float brn = rn + mSize.x * mBounceWidthRatio * 0.50f;

					if(l.x <= bln)
					{
						l.x = bln;
						r1 = 0;
					}
					else if(l.x >= brn)
					{
						l.x = brn;
						r1 = 0;
					}
				}
				else
				{
					if(l.x <= ln)
					{
						l.x = ln;
						r1 = 0;
					}
					if(l.x >= rn)
					{
						l.x = rn;
						r1 = 0;
					}
				}
				
				if(r2 == 0 || r1 == 0)
				{
					if(l.x < ln || l.x > rn)
					{
						mFlickS.x = -1;
						mContentViewLocation.x = l.x;
						mFlickT.x = mTimer.GetTotal();
					}
					else
					{
						mFlickS.x = 0;
						mContentViewLocation.x = l.x;
					}
				}
			}
		}
		else if(mFlickS.x == -1) // Bounce
		{
			// Bounce-back: r2 is the distance from the base to the nearest end of the valid range,
			// covered as r2·(1 − (1 − p)²) with p = 4·elapsed, an ease-out of a quarter second; at
			// 0.125 s it has covered 75%.
			r2 = 0;
			
			if(s.x > mSize.x)
			{
				if(l.x > ln)
				{
					r2 = ln - l.x;
				}
				else if(l.x < rn)
				{
					r2 = rn - l.x;
				}
			}
			else
			{
				if(l.x < ln)
				{
					r2 = ln - l.x;
				}
				else if(l.x > rn)
				{
					r2 = rn - l.x;
				}
			}
			
			if(r2 != 0)
			{
				r1 = mTimer.GetTotal() - mFlickT.x;
				r1 *= 4;
				if(r1 > 1)
				{
					r1 = 1;
				}
				r1 = 1 - r1;
				l.x = l.x + r2 * (1 - r1 * r1);
				if(r1 == 0)
				{
					mFlickS.x = 0;
					mContentViewLocation.x = l.x;
				}
			}
		}
		else if(mFlickS.x == -2) // Grid Snap
		{
			// Large content: v is the scrolled distance modulo the grid, and adding it rounds
			// toward 0 to a grid line. If v is at least half a grid and the next line further in
			// is still in range, it rounds that way instead. Example: grid 100 at −260 gives v =
			// 60, so the target is −300 if in range, else −200.
			float v = 0;
			if(s.x > mSize.x)
			{
				r2 = - l.x;

				v = r2 % mGridSnapDistance.x;

				if(v >= mGridSnapDistance.x * 0.50f)
				{
					if(l.x + v - mGridSnapDistance.x >= rn)
					{
						v -= mGridSnapDistance.x;	
					}
				}
			}
			else
			{
				// Smaller content: rounds down to the grid line below unless it is at least
				// halfway and the line above is still within the range.
				r2 = l.x;

				v = r2 % mGridSnapDistance.x;

				if(v < mGridSnapDistance.x * 0.50f)				
				{
					v = -v;
				}
				else
				{
					if(l.x + mGridSnapDistance.x - v <= rn)
					{
						v = mGridSnapDistance.x - v;
					}
					else
					{
						v = -v;
					}
				}
			}
			
			// The snap uses the same quarter-second ease-out as the bounce.
			if(v != 0)
			{
				r1 = mTimer.GetTotal() - mFlickT.x;
				r1 *= 4;
				if(r1 > 1)
				{
					r1 = 1;
				}
				r1 = 1 - r1;
				l.x = l.x + v * (1 - r1 * r1);
				if(r1 == 0)
				{
					mFlickS.x = 0;
					mContentViewLocation.x = l.x;
				}
			}
		}
		
		// An idle axis is checked again: overshoot starts a bounce, and otherwise, with grid snap
		// on, a position off the grid starts a snap. A release without inertia or an external move
		// reaches this check directly.
		if(mFlickS.x == 0)
		{
			if(s.x > mSize.x)
			{
				if(l.x > ln || l.x < rn)
				{
					mFlickS.x = -1;
					mFlickT.x = mTimer.GetTotal();
				}
			}
			else // < mSize.x
			{
				if(l.x < ln || l.x > rn)
				{
					mFlickS.x = -1;
					mFlickT.x = mTimer.GetTotal();
				}
			}
			
			if(mFlickS.x == 0 && mGridSnapEnabled && mGridSnapDistance.x > 0)
			{
				if(l.x % mGridSnapDistance.x != 0)
				{
					mFlickS.x = -2;
					mFlickT.x = mTimer.GetTotal();
				}
			}
		}
		
		// The vertical axis repeats the move, bounce and snap logic with the y components and its
		// own limits.
		float um = 0;
		float dm = mSize.y - s.y;

		if(mFlickS.y == 1) // Move
		{
			float ly;
			float vy;
			if(s.y > mSize.y)
			{
				if(mFlickD.y < 0)
				{
					ly = l.y - dm;
					vy = -mFlickD.y;
				}
				else
				{
					ly = um - l.y;
					vy = mFlickD.y;
				}
			}
			else // < mSize.y
			{
				if(mFlickD.y < 0)
				{
					ly = l.y - um;
					vy = -mFlickD.y;
				}
				else
				{
					ly = dm - l.y;
					vy = mFlickD.y;
				}
			}
			r2 = mFlickV / -mFlickA;
			
			float sy =(mFlickV * r2 + 0.50f * mFlickA * r2 * r2) * vy;

			if(ly <= 0)
			{
				float vv = mFlickV;
				r2 = t;
				float aa = mFlickA * mBounceDeceleration;
				if(vv + aa * r2 > 0)
				{
					sy = vv * r2 + 0.50f * vv * r2 * r2;
					r2 = 1;
				}
				else
				{
					r2 = vv / -aa;
					sy = vv * r2 + 0.50f * vv * r2 * r2;
					r2 = 0;
				}
			}
			else
			{
				if(sy > ly)
				{
					float aa = -mFlickA * 0.50f;
					float tt = mFlickV * mFlickV - 4 * aa * ly / vy;
					tt = Mathf.Sqrt(tt);
					r2 = (mFlickV - tt) / (2 * aa);
					
					if(t <= r2)
					{
						sy = mFlickV * t + 0.50f * mFlickA * t * t;
						r2 = 1;
					}
					else
					{
						float vv = mFlickV + mFlickA * r2;
						r2 = t - r2;
						aa = mFlickA * mBounceDeceleration;
						if(vv + aa * r2 > 0)
						{
							sy = ly + (vv * r2 + 0.50f * vv * r2 * r2);
							r2 = 1;
						}
						else
						{
							r2 = vv / -aa;
							sy = ly + (vv * r2 + 0.50f * vv * r2 * r2);
							r2 = 0;
						}
					}
				}
				else
				{
					if(mFlickV + mFlickA * t > 0)
					{
						sy = mFlickV * t + 0.50f * mFlickA * t * t;
						r2 = 1;
					}
					else
					{
						r2 = mFlickV / -mFlickA;
						sy = mFlickV * r2 + 0.50f * mFlickA * r2 * r2;
						r2 = 0;
					}
				}
			}
			
			l.y = l.y + sy * mFlickD.y;
			
			if(s.y > mSize.y)
			{
				r3 = 1;

				if(mBounces && m)
				{
					float bum = um + mSize.y * mBounceWidthRatio * 0.50f;
					float bdm = dm - mSize.y * mBounceWidthRatio * 0.50f;
			
					if(l.y >= bum)
					{
						l.y = bum;
						r3 = 0;
					}
					else if(l.y <= bdm)
					{
						l.y = bdm;
						r3 = 0;
					}
				}
				else
				{
					if(l.y >= um)
					{
						l.y = um;
						r3 = 0;
					}
					else if(l.y <= dm)
					{
						l.y = dm;
						r3 = 0;
					}
				}
				
				if(r2 == 0 || r3 == 0)
				{
					if(l.y > um || l.y < dm)
					{
						mFlickS.y = -1;
						mContentViewLocation.y = l.y;
						mFlickT.y = mTimer.GetTotal();
					}
					else
					{
						mFlickS.y = 0;
						mContentViewLocation.y = l.y;
					}
				}
			}
			else
			{
				r3 = 1;
				
				if(mBounces && m)
				{
					float bum = um - mSize.y * mBounceWidthRatio * 0.50f;
					float bdm = dm + mSize.y * mBounceWidthRatio * 0.50f;
			
					if(l.y <= bum)
					{
						l.y = bum;
						r3 = 0;
					}
					else if(l.y >= bdm)
					{
						l.y = bdm;
						r3 = 0;
					}
				}
				else
				{
					if(l.y <= um)
					{
						l.y = um;
						r3 = 0;
					}
					else if(l.y >= dm)
					{
						l.y = dm;
						r3 = 0;
					}
				}
				
				if(r2 == 0 || r3 == 0)
				{
					if(l.y < um || l.y > dm)
					{
						mFlickS.y = -1;
						mContentViewLocation.y = l.y;
						mFlickT.y = mTimer.GetTotal();
					}
					else
					{
						mFlickS.y = 0;
						mContentViewLocation.y = l.y;
					}
				}
			}
		}
		else if(mFlickS.y == -1) // Bounce
		{
			r4 = 0;
			
			if(s.y > mSize.y)
			{
				if(l.y > um)
				{
					r4 = um - l.y;
				}
				else if(l.y < dm)
				{
					r4 = dm - l.y;
				}
			}
			else
			{
				if(l.y < um)
				{
					r4 = um - l.y;
				}
				else if(l.y > dm)
				{
					r4 = dm - l.y;
				}
			}
			if(r4 != 0)
			{
				r3 = mTimer.GetTotal() - mFlickT.y;
				r3 *= 4;
				if(r3 > 1)
				{
					r3 = 1;
				}
				r3 = 1 - r3;
				l.y = l.y + r4 * (1 - r3 * r3);
				if(r3 == 0)
				{
					mFlickS.y = 0;
					mContentViewLocation.y = l.y;
				}
			}
		}
		else if(mFlickS.y == -2) // Grid Snap
		{
			float v = 0;
			if(s.y > mSize.y)
			{
				r4 = - l.y;

				v = r4 % mGridSnapDistance.y;

				if(v >= mGridSnapDistance.y * 0.50f)
				{
					if(l.y + v - mGridSnapDistance.y >= dm)
					{
						v -= mGridSnapDistance.y;	
					}
				}
			}
			else
			{
				r4 = l.y;

				v = r4 % mGridSnapDistance.y;

				if(v < mGridSnapDistance.y * 0.50f)				
				{
					v = -v;
				}
				else
				{
					if(l.y + mGridSnapDistance.y - v <= dm)
					{
						v = mGridSnapDistance.y - v;
					}
					else
					{
						v = -v;
					}
				}
			}
			
			if(v != 0)
			{
				r3 = mTimer.GetTotal() - mFlickT.y;
				r3 *= 4;
				if(r3 > 1)
				{
					r3 = 1;
				}
				r3 = 1 - r3;
				l.y = l.y + v * (1 - r3 * r3);
				if(r3 == 0)
				{
					mFlickS.y = 0;
					mContentViewLocation.y = l.y;
				}
			}
		}
		if(mFlickS.y == 0)
		{
			if(s.y > mSize.y)
			{
				if(l.y > um || l.y < dm)
				{
					mFlickS.y = -1;
					mFlickT.y = mTimer.GetTotal();
				}
			}
			else // < mSize.y
			{
				if(l.y < um || l.y > dm)
				{
					mFlickS.y = -1;
					mFlickT.y = mTimer.GetTotal();
				}
			}
			
			if(mFlickS.y == 0 && mGridSnapEnabled && mGridSnapDistance.y > 0)
			{
				if(l.y % mGridSnapDistance.y != 0)
				{
					mFlickS.y = -2;
					mFlickT.y = mTimer.GetTotal();
				}
			}
		}
		
		// The x and y results are applied together through the damping in SetContentViewLocation.
		SetContentViewLocation(l);
		
		// With both axes idle the settle ends, mTimer restarts, and Finished is sent once if a
		// release started this flick; returning false lets the wheel run in this frame.
		if(mFlickS == Vector2.zero)
		{
			mFlickChange = false;
			mTimer.Start();
			
			if(mFlickStarted)
			{
				CallHandler(ZUITrigger.Finished);
				mFlickStarted = false;
			}
			
			return false;
		}
		
		CallHandler(ZUITrigger.Doing);
		
		return true;
	}
	
	/// <summary>
	/// Scrolls vertically with the mouse wheel while the pointer hovers and scrolling is enabled;
	/// one axis unit moves 100 units. Large content may go half a view past an edge, smaller
	/// content is clamped to the range, and setting the base with mFlickChange hands the position
	/// to ProcessFlick on later frames.
	/// </summary>
	private bool ProcessWheel()
	{
		float w = 0;
		if(mScrollViewEnter && mScrollingEnabled)
		{
			w = Input.GetAxis("Mouse ScrollWheel");
		}
		
		if(w == 0)
		{
			return false;
		}
		
		Vector2 l = GetContentViewLocation();
		Vector2 s = GetContentViewSize();
		
		float ln = 0;
		float rn = mSize.y - s.y;
		
		float bln = ln + mSize.y * mBounceWidthRatio * 0.50f;
		float brn = rn - mSize.y * mBounceWidthRatio * 0.50f;
		
		if(s.y > mSize.y)
		{
			l.y = l.y + w * 100f;
			
			if(l.y > bln)
			{
				l.y = bln;
			}
			else if(l.y < brn)
			{
				l.y = brn;
			}
		}
		else
		{
			l.y = l.y - w * 100f;

			if(l.y < ln)
			{
				l.y = ln;
			}
			if(l.y > rn)
			{
				l.y = rn;
			}
		}
		
		SetContentViewLocation(l);
		
		mContentViewLocation = l;
		
		mFlickChange = true;
		
		ProcessScrollBarAppear();
		
		return true;
	}
	
	private float scrollBarAlpha
	{
		get { return mScrollBarAlpha; }
		set
		{
			if(mScrollBarAlpha != value)
			{
				mScrollBarAlpha = value;
			}
		}
	}

	/// <summary>
	/// Called on scroll input to show the bars: from hidden it starts a fade-in from 0, while
	/// waiting it restarts the wait, and during a fade-out it fades back in from the current alpha;
	/// a running fade-in is left alone.
	/// </summary>
	private void ProcessScrollBarAppear()
	{
		if(mScrollBarFS == 0)
		{
			mScrollBarFS = 1;
			mScrollBarTimer.Start();
			mScrollBarAlphaOld = 0;
		}
		else if(mScrollBarFS == 2)
		{
			mScrollBarTimer.Start();
		}
		else if(mScrollBarFS == 3)
		{
			mScrollBarFS = 1;
			mScrollBarTimer.Start();
			mScrollBarAlphaOld = scrollBarAlpha;
		}
	}

	/// <summary>
	/// Advances the fade state once per update, where IsScroll keeps the bars in the wait state;
	/// outside play mode the bars stay fully visible.
	/// </summary>
	private void ProcessScrollBar(bool IsScroll)
	{
		if(!Application.isPlaying)
		{
			scrollBarAlpha = 1;
			return;
		}

		// A wait time of 0 or less pins the state at shown.
		if(mScrollBarFWTime <= 0)
		{
			mScrollBarFS = 2;
		}
		
		if(mScrollBarFS == 1)		// FadeIn
		{
			float t = mScrollBarTimer.GetTotal();
		
			if(t < mScrollBarFITime)
			{
				// Linear fade from the starting alpha to 1; for example a start of 0.4, a fade-in
				// of 0.2 s and 0.1 s elapsed give 0.6·0.5 + 0.4 = 0.7.
				scrollBarAlpha = (1 - mScrollBarAlphaOld) * t / mScrollBarFITime + mScrollBarAlphaOld;
			}
			else
			{
				mScrollBarFS = 2;
				mScrollBarTimer.Start();
				scrollBarAlpha = 1;
			}
		}
		else if(mScrollBarFS == 2)	// Wait
		{
			if(mScrollBarFWTime > 0)
			{
				// The wait timer only runs down while nothing scrolls, and any scrolling frame
				// restarts it.
				if(!IsScroll)
				{
					float t = mScrollBarTimer.GetTotal();
				
					if(t >= mScrollBarFWTime)
					{
						mScrollBarFS = 3;
						mScrollBarTimer.Start();
						mScrollBarAlphaOld = 1;
					}
				}
				else
				{
					mScrollBarTimer.Start();
				}
			}
			else
			{
				scrollBarAlpha = 1;
			}
		}
		else if(mScrollBarFS == 3)	// FadeOut
		{
			float t = mScrollBarTimer.GetTotal();
		
			if(t < mScrollBarFOTime)
			{
				// Linear fade from the starting alpha to 0, ending in the hidden state.
				scrollBarAlpha = (0 - mScrollBarAlphaOld) * t / mScrollBarFOTime + mScrollBarAlphaOld;
			}
			else
			{
				mScrollBarFS = 0;
				scrollBarAlpha = 0;
			}
		}
	}

	#endregion

	#region -
	
	/// <summary>
	/// Pointer states 1 and 2 mark the pointer as over the view, which enables the mouse wheel; any
	/// other state clears it.
	/// </summary>
	internal protected override bool OnInnerHover(ZUIPointer p)
	{
		if(p.state == 1 || p.state == 2)
		{
			mScrollViewEnter = true;
		}
		else
		{
			mScrollViewEnter = false;
		}
		
		return true;
	}
	
	/// <summary>
	/// States 1 and 2 feed the pointer location minus its slide into ProcessFlickModify and show
	/// the bars. State 1 also records the base, so the returned vector is the content's movement
	/// since the press began; any other state ends the drag through ProcessFlickFinish.
	/// </summary>
	internal protected override Vector2 OnInnerPress(ZUIPointer p)
	{
		Vector2 l = Vector2.zero;
		
		if(p.state == 1 || p.state == 2)
		{
			Vector2 m = p.location - p.slide;

			ProcessFlickModify(m);
			
			ProcessScrollBarAppear();
			
			Vector2 o = GetContentViewLocation();
			
			if(p.state == 1)
			{
				mBaseLocation = o;
			}
			l = o - mBaseLocation;
		}
		else
		{
			ProcessFlickFinish(p.position[0] - p.slide);
		}

		return l;
	}
	
	internal protected override bool OnInnerClick(ZUIPointer p)
	{
		return true;
	}

	/// <summary>
	/// States 1 and 2 update the pinch from the first two pointer positions; any other state
	/// finishes it.
	/// </summary>
	internal protected override bool OnInnerPinch(ZUIPointer p)
	{
		if(p.state == 1 || p.state == 2)
		{
			ProcessPinchModify(p.position[0], p.position[1]);
			
			ProcessScrollBarAppear();
		}
		else
		{
			ProcessPinchFinish(p.position[0], p.position[1]);
		}
		
		return true;
	}

	/// <summary>
	/// Sends an event to the delegate and then, through SendMessage, to the listener method on the
	/// handler. It runs only in play mode, raises no error if the handler has no such method, and
	/// builds a new ZUIEvent for each call.
	/// </summary>
	private void CallHandler(ZUITrigger tTrigger)
	{
		if(!Application.isPlaying)
		{
			return;
		}
		
		ZUIEvent e = new ZUIEvent(gameObject, this, tTrigger);

		if(mOnActionDelegate != null)
		{
			mOnActionDelegate(e);
		}
		
		if(mHandler != null && !string.IsNullOrEmpty(mOnActionListener))
		{
			mHandler.SendMessage(mOnActionListener, e, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	#endregion
}
