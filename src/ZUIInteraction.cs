/*
 * Routes pointer events for one UI object. Each OnViewHover, OnViewPress, OnViewClick,
 * OnViewPinch, OnViewFocus and OnViewDrop call arrives by name through SendMessage and first
 * writes the pointer's local location, name, gameObject and identity. Unless an abort flag, an
 * aborting ancestor or a playing transition blocks it, the call then asks the sibling ZUIView's
 * matching On method, and a true result runs the C# delegate and sends the listener name to the
 * handler. The view's OnInner method runs next, and hover, press and focus then climb to the
 * parent's ZUIInteraction, which rewrites the same pointer. Flicks are sampled in FixedUpdate, an
 * ancestor's slide cancels descendants' handling, and a BoxCollider is kept sized to the view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ZUIInteraction : MonoBehaviour
{
#region serial to hide, setget use js
	#region base info
	/// <summary>
	/// Besides blocking this object's own view, delegate and handler calls, this flag also stops
	/// hover and press from being forwarded to the parent; focus is still forwarded.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	protected bool mAbort = false;///< 终止事件传递给自己。
	/// <summary>
	/// IsAbortByParent checks this flag on this object and on every ancestor, so setting it on one
	/// node silences every descendant that runs that check.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	protected bool mAbortWithChildren = false;///< 终止事件传递给自己和子物体。
	/// <summary>
	/// The BoxCollider's z size is twice this value, and the colliderDepth setter keeps it at zero
	/// or above.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	protected float mColliderDepth = 0.0f;//delta z move to cross multiply InteractionView
	#endregion
	#region event listener
	/// <summary>
	/// Object that receives the listener method names through SendMessage; nothing is sent while it
	/// is null or while the listener string is null or empty.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	GameObject mHandler = null;
	
	/// <summary>
	/// Each listener string is a method name on mHandler, and each paired delegate is a code-side
	/// callback. Both get the same pointer after the view accepts the event.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	string mOnHoverListener = null;
	OnHoverDelegate mOnHoverDelegate = null;
	
	[SerializeField]
	[HideInInspector]
	string mOnPressListener = null;
	OnPressDelegate mOnPressDelegate = null;
	
	[HideInInspector]
	[SerializeField]
	string mOnClickListener = null;
	OnClickDelegate mOnClickDelegate = null;
	
	[HideInInspector]
	[SerializeField]
	string mOnPinchListener = null;
	OnPinchDelegate mOnPinchDelegate = null;
	
	[HideInInspector]
	[SerializeField]
	string mOnFlickListener = null;
	OnFlickDelegate mOnFlickDelegate = null;
	
	[SerializeField]
	[HideInInspector]
	string mOnFocusListener = null;
	OnFocusDelegate mOnFocusDelegate = null;
	
	[SerializeField]
	[HideInInspector]
	string mOnDropListener = null;
	OnDropDelegate mOnDropDelegate = null;
	#endregion
#endregion
#region public
	#region delegate
	/// <summary>
	/// Every delegate receives the pointer after SetLocation and the name, gameObject and identity
	/// stamping, so p.location is already in this view's coordinates.
	/// </summary>
	public delegate void OnClickDelegate(ZUIPointer p);
	public delegate void OnDropDelegate(ZUIPointer p);
	public delegate void OnFlickDelegate(ZUIPointer p);
	public delegate void OnFocusDelegate(ZUIPointer p);
	public delegate void OnHoverDelegate(ZUIPointer p);
	public delegate void OnPinchDelegate(ZUIPointer p);
	public delegate void OnPressDelegate(ZUIPointer p);
	#endregion
#endregion
#region method
	#region base
	/// <summary>
	/// Changing enabled runs OnEnable or OnDisable on an active object, which builds or removes the
	/// BoxCollider and clears hover and press state.
	/// </summary>
	public void SetEnabled(bool tEnabled)
	{
		enabled = tEnabled;
	}
	#endregion
	#region enable
	public bool abort
	{
		get { return mAbort; }
		set { mAbort = value; }
	}
	public void SetAbort(bool tAbort)
	{
		abort = tAbort;
	}
	public bool abortWithChildren
	{
		get { return mAbortWithChildren; }
		set { mAbortWithChildren = value; }
	}
	public void SetAbortWithChildren(bool tAbortWithChildren)
	{
		abortWithChildren = tAbortWithChildren;
	}
	#endregion
	#region collider
	BoxCollider mBoxCollider = null;
	/// <summary>
	/// Scales the view's size and centerSize before padding is added in OnUpdateCollider; a change
	/// only shows at the next OnUpdateCollider call.
	/// </summary>
	public Vector2 colliderScale = Vector2.one;
	public void SetColliderScale(float tScale)
	{
		colliderScale = new Vector2(tScale, tScale);
	}
	public void SetColliderScale(float tScaleW, float tScaleH)
	{
		colliderScale = new Vector2(tScaleW, tScaleH);
	}
	/// <summary>
	/// RectOffset holds ints, so the float setters below truncate, for example 2.7 becomes 2.
	/// </summary>
	public RectOffset colliderPadding = new RectOffset();
	public void SetColliderPadding(float l, float r, float t, float b)
	{
		colliderPadding = new RectOffset((int)l, (int)r, (int)t, (int)b);
	}
	public void SetColliderPadding(float w, float h)
	{
		colliderPadding = new RectOffset((int)w, (int)w, (int)h, (int)h);
	}
	public Vector2 colliderCenter = Vector2.zero;
	public void SetColliderCenter(float x, float y)
	{
		colliderCenter = new Vector2(x, y);
	}
	public float colliderDepth
	{
		get { return mColliderDepth; }
		// Negative depths clamp to zero, so setting -1 stores 0 and gives a flat collider.
		set
		{
			float tZ = value;
			if (tZ < 0.0f) tZ = 0.0f;
			if (mColliderDepth != tZ)
			{
				mColliderDepth = tZ;
			}
		}
	}
	#endregion
	#region throw
	/// <summary>
	/// Defaults to true. Hover and press climb only when both abort flags are also false, while
	/// focus climbs whenever this is true.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	bool mThrowToParent = true;
	public bool throwToParent
	{
		get { return mThrowToParent; }
		set { mThrowToParent = value; }
	}
	public void SetThrowToParent(bool tThrowToParent)
	{
		throwToParent = tThrowToParent;
	}
	#endregion
	#region handler
	public GameObject handler
	{
		get { return mHandler;  }
		set { mHandler = value; }
	}
	public void SetHandler(GameObject tHandler)
	{
		mHandler = tHandler;
    }
    public GameObject GetHandler()
    {
        return mHandler;
    }
    #endregion
	#region listener
	#region on hover
	public string onHoverListener
	{
		get { return mOnHoverListener; }
		// Assigning any non-null name switches the component on, but assigning null leaves it
		// enabled; the same holds for every listener and delegate setter below.
		set
		{
			mOnHoverListener = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnHoverListener(string tOnHoverListener)
	{
		onHoverListener = tOnHoverListener;
	}
    public string GetOnHoverListener()
    {
        return mOnHoverListener;
    }
    public OnHoverDelegate onHoverDelegate
	{
		get { return mOnHoverDelegate; }
		set
		{
			mOnHoverDelegate = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnHoverDelegate(OnHoverDelegate tOnHoverDelegate)
	{
		onHoverDelegate = tOnHoverDelegate;
	}
	#endregion
	#region on press
	public string onPressListener
	{
		get { return mOnPressListener; }
		set
		{
			mOnPressListener = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnPressListener(string tOnPressListener)
	{
		onPressListener = tOnPressListener;
	}
    public string GetOnPressListener()
    {
        return mOnPressListener;
    }
    public OnPressDelegate onPressDelegate
	{
		get { return mOnPressDelegate; }
		set
		{
			mOnPressDelegate = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnPressDelegate(OnPressDelegate tOnPressDelegate)
	{
		onPressDelegate = tOnPressDelegate;
	}
	#endregion
	#region on click
	public string onClickListener
	{
		get { return mOnClickListener; }
		set
		{
			mOnClickListener = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnClickListener(string tOnClickListener)
	{
		onClickListener = tOnClickListener;
	}
    public string GetOnClickListener()
    {
        return mOnClickListener;
    }
    public OnClickDelegate onClickDelegate
	{
		get { return mOnClickDelegate; }
		set
		{
			mOnClickDelegate = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnClickDelegate(OnClickDelegate tOnClickDelegate)
	{
		onClickDelegate = tOnClickDelegate;
	}
	#endregion
	#region on pinch
	public string onPinchListener
	{
		get { return mOnPinchListener; }
		set
		{
			mOnPinchListener = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnPinchListener(string tOnPinchListener)
	{
		onPinchListener = tOnPinchListener;
	}
    public string GetOnPinchListener()
    {
        return mOnPinchListener;
    }
    public OnPinchDelegate onPinchDelegate
	{
		get { return mOnPinchDelegate; }
		set
		{
			mOnPinchDelegate = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnPinchDelegate(OnPinchDelegate tOnPinchDelegate)
	{
		onPinchDelegate = tOnPinchDelegate;
	}
	#endregion
	#region on flick
	public string onFlickListener
	{
		get { return mOnFlickListener; }
		set 
		{
			mOnFlickListener = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnFlickListener(string tOnFlickListener)
	{
		onFlickListener = tOnFlickListener;
	}
    public string GetOnFlickListener()
    {
        return mOnFlickListener;
    }
    public OnFlickDelegate onFlickDelegate
	{
		get { return mOnFlickDelegate; }
		set 
		{
			mOnFlickDelegate = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnFlickDelegate(OnFlickDelegate tOnFlickDelegate)
	{
		onFlickDelegate = tOnFlickDelegate;
	}
	#endregion
	#region on focus
	public string onFocusListener
	{
		get { return mOnFocusListener; }
		set
		{
			mOnFocusListener = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnFocusListener(string tOnFocusListener)
	{
		onFocusListener = tOnFocusListener;
	}
    public string GetOnFocusListener()
    {
        return mOnFocusListener;
    }
    public OnFocusDelegate onFocusDelegate
	{
		get { return mOnFocusDelegate; }
		set
		{
			mOnFocusDelegate = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnFocusDelegate(OnFocusDelegate tOnFocusDelegate)
	{
		onFocusDelegate = tOnFocusDelegate;
	}
	#endregion
	#region on drop
	public string onDropListener
	{
		get { return mOnDropListener; }
		set
		{
			mOnDropListener = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnDropListener(string tOnDropListener)
	{
		onDropListener = tOnDropListener;
	}
    public string GetOnDropListener()
    {
        return mOnDropListener;
    }
    public OnDropDelegate onDropDelegate
	{
		get { return mOnDropDelegate; }
		set
		{
			mOnDropDelegate = value;
			if (value != null)
			{
				enabled = true;
			}
		}
	}
	public void SetOnDropDelegate(OnDropDelegate tOnDropDelegate)
	{
		onDropDelegate = tOnDropDelegate;
	}
	#endregion
	#endregion
	#region flick
	/// <summary>
	/// Both flags are cleared in OnEnable and OnDisable and otherwise follow the pointer state seen
	/// by OnViewHover and OnViewPress.
	/// </summary>
	bool mIsHover = false;
	bool mIsPress = false;
	/// <summary>
	/// Both locations store p.position[0], the unclamped local position, not the clamped
	/// p.location.
	/// </summary>
	public Vector2 hoverLocation = Vector2.zero;
	public Vector2 pressLocation = Vector2.zero;
	/// <summary>
	/// Set on the first FixedUpdate sample taken while pressed and cleared after the release is
	/// evaluated, so each press gives at most one flick.
	/// </summary>
	bool mFlickActive = false;
	/// <summary>
	/// Look-back window, in mFlickTimer units, used on release to pick the start sample.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	float mFlickTime = 0.1f;
	/// <summary>
	/// Smallest length of the combined x and y movement that raises a flick.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	float mFlickMove = 48.0f;
	/// <summary>
	/// The two histories store their components in different orders: X entries are (x, time) and Y
	/// entries are (time, y). Each list is capped at 100 entries by dropping the oldest.
	/// </summary>
	List<Vector2> mFlickHistoryX = new List<Vector2>();
	List<Vector2> mFlickHistoryY = new List<Vector2>();
	ZUITimer mFlickTimer = new ZUITimer();
	public bool isHover
	{
		get { return mIsHover; }
	}
	public bool IsHover()
	{
		return mIsHover;
	}
	public bool isPress
	{
		get { return mIsPress; }
	}
	public bool IsPress()
	{
		return mIsPress;
	}
	public float flickTime
	{
		get { return mFlickTime; }
		set { mFlickTime = value; }
	}
	public float flickMove
	{
		get { return mFlickMove; }
		set { mFlickMove = value; }
	}
	#endregion
	#region disable press in transition
	/// <summary>
	/// When true, IsAbortByParent also reports abort while a ZUITransition on this object or any
	/// ancestor is playing.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	bool mDisableInTransition = true;
	public bool disableInTransition
	{
		get { return mDisableInTransition; }
		set { mDisableInTransition = value; }
	}
	public ZUISound pressStartSound
	{
		get { return mPressStartSound; }
	}
	public void SetPressStartSound(AudioClip tAudioClip, float tVolume, float tPan)
	{
		mPressStartSound.SetData(tAudioClip, tVolume, tPan);
	}
	/// <summary>
	/// Serializable clip, volume and pan triple. Play returns false without a clip and otherwise
	/// hands all three to ZUIAudioManager.Play.
	/// </summary>
	[System.Serializable]
	public class ZUISound
	{
		[HideInInspector][SerializeField] AudioClip mAudioClip;
		[HideInInspector][SerializeField] float mPan = 0.0f;
		[HideInInspector][SerializeField] float mVolume = 1.0f;
		public AudioClip audioClip
		{
			get { return mAudioClip; }
			set
			{
				if (mAudioClip != value)
				{
					mAudioClip = value;
				}
			}
		}
		public float volume
		{
			get { return mVolume; }
			set
			{
				if (mVolume != value)
				{
					mVolume = value;
				}
			}
		}
		public float pan
		{
			get { return mPan; }
			set
			{
				if (mPan != value)
				{
					mPan = value;
				}
			}
		}
		public void SetData(AudioClip tAudioClip, float tVolume, float tPan)
		{
			audioClip = tAudioClip;
			volume = tVolume;
			pan = tPan;
		}
		/// <summary>
		/// The shorter overloads reset pan to 0, and the clip-only overload also resets volume to
		/// 1.
		/// </summary>
		public void SetData(AudioClip tAudioClip, float tVolume)
		{
			audioClip = tAudioClip;
			volume = tVolume;
			pan = 0.0f;
		}
		public void SetData(AudioClip tAudioClip)
		{
			audioClip = tAudioClip;
			volume = 1.0f;
			pan = 0.0f;
		}
		public bool Play()
		{
			if (mAudioClip == null) return false;
			ZUIAudioManager.Play(mAudioClip, false, mVolume, 0.0f, mPan);
			return true;
		}
	}
	/// <summary>
	/// Press start plays at press state 1 and press end at state 0. Click plays at click state 0,
	/// single at 1 or 3, and double at 2, each only when this object was hit; flick plays when a
	/// flick fires.
	/// </summary>
	[HideInInspector][SerializeField] ZUISound mPressStartSound = new ZUISound();
	[HideInInspector][SerializeField] ZUISound mPressEndSound = new ZUISound();
	[HideInInspector][SerializeField] ZUISound mClickSound = new ZUISound();
	[SerializeField][HideInInspector] ZUISound mClickSingleSound = new ZUISound();
	[HideInInspector][SerializeField] ZUISound mClickDoubleSound = new ZUISound();
	[HideInInspector][SerializeField] ZUISound mFlickSound = new ZUISound();
	public ZUISound pressEndSound
	{
		get { return mPressEndSound; }
	}    
	public void SetPressEndSound(AudioClip tAudioClip, float tVolume, float tPan)
	{
		mPressEndSound.SetData(tAudioClip, tVolume, tPan);
	}
	public ZUISound clickSound
	{
		get { return mClickSound;  }
	}
	public void SetClickSound(AudioClip tAudioClip, float tVolume, float tPan)
	{
		mClickSound.SetData(tAudioClip, tVolume, tPan);
	}
	public ZUISound clickSingleSound
	{
		get { return mClickSingleSound; }
	}
	public void SetClickSingleSound(AudioClip tAudioClip, float tVolume, float tPan)
	{
		mClickSingleSound.SetData(tAudioClip, tVolume, tPan);
	}
	public ZUISound clickDoubleSound
	{
		get { return mClickDoubleSound; }
	}
	public void SetClickDoubleSound(AudioClip tAudioClip, float tVolume, float tPan)
	{
		mClickDoubleSound.SetData(tAudioClip, tVolume, tPan);
	}
	public ZUISound flickSound
	{
		get { return mFlickSound; }
	}
	/// <summary>
	/// Sets the flick sound, not a click sound.
	/// </summary>
	public void SetClickFlickSound(AudioClip tAudioClip, float tVolume, float tPan)
	{
		mFlickSound.SetData(tAudioClip, tVolume, tPan);
	}
	#endregion
	#region cancel slide
	/// <summary>
	/// mCancelPress, set from IsParentSlide in OnViewPress, skips hover, press, pinch and focus.
	/// mCancelHover skips hover, and mCancelClick skips click and drop. Press and hover cancels
	/// clear at press state 0, while mCancelClick clears only when a new state 1 press arrives with
	/// cancelBySlide on.
	/// </summary>
	bool mCancelHover = false;
	bool mCancelPress = false;
	bool mCancelClick = false;
	/// <summary>
	/// Set on this object when its view's OnInnerPress reports a slide beyond cancelDistance.
	/// Descendants read it through IsParentSlide, and it clears at press state 0.
	/// </summary>
	protected bool cancelChildren = false;
	/// <summary>
	/// Compared per axis against the absolute slide: (12, 3) exceeds 10 and cancels children, while
	/// (-8, 9) does not.
	/// </summary>
	public float cancelDistance = 10.0f;
	public bool cancelBySlide = true;
	/// <summary>
	/// Last slide returned by OnInnerPress. It is added to p.slide on every press pass, including
	/// passes where press handling was skipped, so ancestors accumulate each level's slide.
	/// </summary>
	protected Vector2 slide = Vector2.zero;
	public void SetCancelBySlide(bool tCancelBySlide)
	{
		cancelBySlide = tCancelBySlide;
	}
	#endregion
	#region click filter
	/// <summary>
	/// Bitmask over click states: bit 1 for state 0, 2 for state 1, 4 for state 2 and 8 for state
	/// 3. The default 15 passes all four. A value of 2 lets only state 1 clicks reach the delegate
	/// and handler, while sounds and the view's OnClick and OnInnerClick still run.
	/// </summary>
	[HideInInspector][SerializeField] int mOnClickFilter = 15;
	public int onClickFilter
	{
		get { return mOnClickFilter; }
		set { mOnClickFilter = value; }
	}
	public void SetOnClickFilter(int tOnClickFilter)
	{
		onClickFilter = tOnClickFilter;
	}
	#endregion
	ZUIView mView = null;
	/// <summary>
	/// Looks up the sibling ZUIView lazily and retries on each access while it is missing or
	/// destroyed, because Unity's == null is true for destroyed objects.
	/// </summary>
	ZUIView view
	{
		get
		{
			if (mView == null)
			{
				mView = null;
				mView = gameObject.GetComponent<ZUIView>();
			}
			return mView;
		}
	}
	public void OnUpdateCollider(ZUIView tView, Vector2 tScale)
	{
		// Uses the component's current enabled state to choose between sizing and removing the
		// collider.
		OnUpdateCollider(enabled, tView, tScale);
	}
	public void OnUpdateCollider(bool tEnabled, ZUIView tView, Vector2 tScale)
	{
		if (tEnabled)
		{
			// Without a view, the collider is left exactly as it is.
			if (tView == null) return;
			if (mBoxCollider == null)
			{
				if (tView.size.x > 0.0f && tView.size.y > 0.0f)
				{
					// An existing collider is reused only if it is a BoxCollider; any other
					// collider type makes the cast yield null, and a BoxCollider is added.
					mBoxCollider = gameObject.GetComponent<Collider>() as BoxCollider;
					if (mBoxCollider == null)
					{
						mBoxCollider = gameObject.AddComponent<BoxCollider>();
					}
				}
			}
			else
			{
				// A zero width or height removes the collider. Edit mode needs DestroyImmediate
				// because Destroy is only allowed while playing.
				if (tView.size.x == 0.0f ||
					tView.size.y == 0.0f)
				{
					if (!Application.isPlaying)
					{
						DestroyImmediate(mBoxCollider, true);
					}
					else
					{
						Destroy(mBoxCollider);
					}
					mBoxCollider = null;
				}
			}
			if (mBoxCollider != null)
			{
				Vector2 tSize = tView.size;
				Vector2 tCenter = tView.centerSize;
				tSize.x = tSize.x * colliderScale.x;
				tSize.y = tSize.y * colliderScale.y;
				tCenter.x = tCenter.x * colliderScale.x;
				tCenter.y = tCenter.y * colliderScale.y;
				// The size is the scaled view size plus padding, divided by the transform scale.
				// With size (100, 40), padding left and right 5, scale (2, 2) and depth 3, the
				// result is (55, 20, 6).
				mBoxCollider.size = new Vector3((tSize.x + colliderPadding.horizontal) / tScale.x, (tSize.y + colliderPadding.vertical) / tScale.y, mColliderDepth * 2.0f);
				// The y term is negated because SetLocation also flips y, so view y grows opposite
				// to local y. With size (100, 40), centerSize (0, 0), no padding and scale 1, the
				// center is (50, -20). Padding of left 10 and right 0 moves x by -5, so the extra
				// width extends to the left.
				mBoxCollider.center = new Vector3((tSize.x * 0.5f - tCenter.x - (colliderPadding.left - colliderPadding.right) * 0.5f + colliderCenter.x) / tScale.x, -(tSize.y * 0.5f - tCenter.y - (colliderPadding.top - colliderPadding.bottom) * 0.5f + colliderCenter.y) / tScale.y, 0.0f);
			}
		}
		else
		{
			if (mBoxCollider != null)
			{
				if (!Application.isPlaying)
				{
					DestroyImmediate(mBoxCollider, true);
				}
				else
				{
					Destroy(mBoxCollider);
				}
				mBoxCollider = null;
			}
		}
	}
	void FixedUpdate()
	{
		// History is sampled only while a flick listener or delegate is set, so assigning one
		// mid-press starts sampling from that point.
		if (mOnFlickListener != null || mOnFlickDelegate != null)
		{
			ProcessFlick();
		}
	}
	void OnEnable()
	{
		mIsHover = false;
		mIsPress = false;
		Vector2 tScale = Vector2.one;
		if (view != null)
		{
			// The cast drops the z scale; only x and y are used to divide collider size and
			// center.
			tScale = (Vector2)view.scale;
		}
		OnUpdateCollider(true, view, tScale);
	}
	void OnDisable()
	{
		mIsHover = false;
		mIsPress = false;
		Vector2 tScale = Vector2.one;
		if (view != null)
		{
			tScale = (Vector2)view.scale;
		}
		OnUpdateCollider(false, view, tScale);
	}
	/// <summary>
	/// For each pointer index, this casts a ray through p.screen[i] with the screen's camera and
	/// moves it into local space. It slides the origin along the direction to the z = 0 plane, then
	/// flips y and adds centerSize. Example: origin (0, 0, -10) with direction (0, 0, 1) gives (0,
	/// 0, 0). With the camera disabled, the positions are left as they were.
	/// </summary>
	void SetLocation(ZUIPointer p)
	{
		Vector2 tPosition = Vector2.zero;
		ZUIView tView = view;
		if (tView != null)
		{
			Vector2 tCenter = tView.centerSize;
			ZUIScreen tScreen = tView.GetScreen();
			if (tScreen.cameraObject.camera.enabled)
			{
				for (int i = 0; i < p.count; i++)
				{
					Ray r = tScreen.cameraObject.camera.ScreenPointToRay(p.screen[i]);
					Vector3 tOrigin = gameObject.transform.InverseTransformPoint(r.origin);
					Vector3 tDir = gameObject.transform.InverseTransformDirection(r.direction);
					tOrigin -= tDir * tOrigin.z * (1.0f / tDir.z);
					tPosition = new Vector2(tOrigin.x, -tOrigin.y);
					p.position[i] = tPosition + tCenter;
				}
			}
		}
		// Only the hit object clamps its location into the view: x = -5 becomes 0, and with width
		// 100, x = 120 becomes 99. Other objects keep the raw first position and p.hit is false.
		if (p.hitGameObject == gameObject)
		{
			tPosition = p.position[0];
			if (tView != null)
			{
				Vector2 tSize = tView.size;
				if (tPosition.x < 0.0f) tPosition.x = 0.0f;
				else if (tPosition.x > tSize.x) tPosition.x = tSize.x - 1.0f;
				if (tPosition.y < 0.0f) tPosition.y = 0.0f;
				else if (tPosition.y > tSize.y) tPosition.y = tSize.y - 1.0f;
			}
			p.hit = true;
		}
		else
		{
			tPosition = p.position[0];
			p.hit = false;
		}
		p.location = tPosition;
		p.view = view;
	}
	/// <summary>
	/// Hover state 0 or below clears mIsHover, and 1 or 2 sets it. The pointer is forwarded to the
	/// parent even when this object's hover is cancelled, as long as throwToParent and neither
	/// abort flag block it.
	/// </summary>
	void OnViewHover(ZUIPointer p)
	{
		if (!mCancelHover)
		{
			SetLocation(p);
			if (p.state <= 0)
			{
				mIsHover = false;
				hoverLocation = p.position[0];
			}
			else if (p.state == 1)
			{
				mIsHover = true;
				hoverLocation = p.position[0];
			}
			else if (p.state == 2)
			{
				mIsHover = true;
				hoverLocation = p.position[0];
			}
			p.name = name;
			p.gameObject = gameObject;
			ZUIView tView = view;
			if (tView != null)
			{
				p.identity = tView.identity;
			}
			bool bDisable = IsAbortByParent();
			if (!bDisable)
			{
				if (!mAbort && !mAbortWithChildren)
				{
					bool bResult = false;
					if (tView != null)
					{
						bResult = tView.OnHover(p);
					}
					if (bResult)
					{
						// The delegate and handler fire only on the object actually hit; ancestors
						// reached by forwarding still get OnHover and OnInnerHover.
						if (mOnHoverDelegate != null && p.hitGameObject == gameObject)
						{
							mOnHoverDelegate(p);
						}
						if (mHandler != null && !string.IsNullOrEmpty(mOnHoverListener) && p.hitGameObject == gameObject)
						{
							mHandler.SendMessage(mOnHoverListener, p, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			if (tView != null && !bDisable && !mAbort && !mAbortWithChildren)
			{
				tView.OnInnerHover(p);
			}
		}
		if (mThrowToParent && !mAbort && !mAbortWithChildren)
		{
			Transform tParent = transform.parent;
			if (tParent != null)
			{
				ZUIInteraction tNodeInteraction = tParent.gameObject.GetComponent<ZUIInteraction>();
				if (tNodeInteraction != null)
				{
					tNodeInteraction.SendMessage("OnViewHover", p, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	void OnViewPress(ZUIPointer p)
	{
		if (!mCancelPress)
		{
			SetLocation(p);
			// The state is kept so that the -1 substitution below affects only this object's
			// handling and not the inner press or the parent.
			int tLastState = p.state;
			if (cancelBySlide)
			{
				//state 1 may be slide start
				if (p.state == 1)
				{
					mCancelClick = false;
				}
				// Once a press is cancelled, mCancelPress makes later press events skip this whole
				// block until state 0, so the check runs once per cancel.
				mCancelPress = IsParentSlide();
				if (mCancelPress)
				{
					//cancel must not use state=0, state=0 will release camera flag
					p.state = -1;
					mCancelHover = true;
					mIsHover = false;
					mCancelClick = true;
				}
			}
			if (p.state <= 0)
			{
				mIsPress = false;
				pressLocation = p.position[0];
			}
			else if (p.state == 1)
			{
				mIsPress = true;
				pressLocation = p.position[0];
			}
			else if (p.state == 2)
			{
				mIsPress = true;
				pressLocation = p.position[0];
			}
			p.name = name;
			p.gameObject = gameObject;
			ZUIView tView = view;
			if (tView != null)
			{
				p.identity = tView.identity;
			}
		
			bool bDisable = IsAbortByParent();
			if (!bDisable)
			{
				if (!mAbort && !mAbortWithChildren)
				{
					// A cancelled press arrives here with state -1, so neither press sound plays
					// for it.
					if (p.hitGameObject == gameObject)
					{
						if (p.state == 1) mPressStartSound.Play();
						else if (p.state == 0) mPressEndSound.Play();
					}
					bool bResult = false;
					if (tView != null)
					{
						bResult = tView.OnPress(p);
					}
					if (bResult)
					{
						// Unlike hover and click, the press delegate and handler are not limited
						// to the hit object, so ancestors receiving a forwarded press also notify
						// theirs.
						if (mOnPressDelegate != null)
						{
							mOnPressDelegate(p);
						}
						if (mHandler != null && !string.IsNullOrEmpty(mOnPressListener))
						{
							mHandler.SendMessage(mOnPressListener, p, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
			if (mCancelPress)
			{
				p.state = tLastState;
			}
			if (tView != null && !bDisable && !mAbort && !mAbortWithChildren)
			{
				slide = tView.OnInnerPress(p);
				float tX = Mathf.Abs(slide.x);
				float tY = Mathf.Abs(slide.y);
				if (tX > cancelDistance || tY > cancelDistance)
				{
					cancelChildren = true;
				}
			}
		}
		// The reset is outside the cancel block, so a cancelled press still clears its flags when
		// release arrives with state 0.
		if (p.state == 0)
		{
			mCancelPress = false;
			mCancelHover = false;
			cancelChildren = false;
		}
		p.slide = p.slide + slide;
		if (mThrowToParent && !mAbort && !mAbortWithChildren)
		{
			Transform tParent = transform.parent;
			if (tParent != null)
			{
				ZUIInteraction tNodeInteraction = tParent.gameObject.GetComponent<ZUIInteraction>();
				if (tNodeInteraction != null)
				{
					tNodeInteraction.SendMessage("OnViewPress", p, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	void OnViewClick(ZUIPointer p)
	{
		// A slide-cancelled press also drops the click and drop that follow until a new press
		// begins.
		if (mCancelClick)
		{
			return;
		}
		SetLocation(p);
		p.name = name;
		p.gameObject = gameObject;
		ZUIView tView = view;
		if (tView != null)
		{
			p.identity = tView.identity;
		}
		bool bDisable = IsAbortByParent();
		if (!bDisable)
		{
			if (!mAbort && !mAbortWithChildren)
			{
				if (p.hitGameObject == gameObject)
				{
					if (p.state == 0) mClickSound.Play();
					else if (p.state == 1 || p.state == 3) mClickSingleSound.Play();
					else if (p.state == 2) mClickDoubleSound.Play();
				}
				bool bResult = false;
				if (tView != null)
				{
					bResult = tView.OnClick(p);
				}
				bool bClickFilter = false;
				if (p.state == 0)
				{
					if ((mOnClickFilter & 1) != 0) bClickFilter = true;
				}
				else if (p.state == 1)
				{
					if ((mOnClickFilter & 2) != 0) bClickFilter = true;
				}
				else if (p.state == 2)
				{
					if ((mOnClickFilter & 4) != 0) bClickFilter = true;
				}
				else if (p.state == 3)
				{
					if ((mOnClickFilter & 8) != 0) bClickFilter = true;
				}
				if (bResult && bClickFilter)
				{
					if (mOnClickDelegate != null && p.hitGameObject == gameObject)
					{
						mOnClickDelegate(p);
					}
					if (mHandler != null && !string.IsNullOrEmpty(mOnClickListener) && p.hitGameObject == gameObject)
					{
						mHandler.SendMessage(mOnClickListener, p, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		// Click is not forwarded to the parent, so only the object receiving OnViewClick handles
		// it.
		if (tView != null && !bDisable && !mAbort && !mAbortWithChildren)
		{
			tView.OnInnerClick(p);
		}
	}
	void OnViewPinch(ZUIPointer p)
	{
		// Pinch shares the press cancel flag and is not forwarded to the parent.
		if (mCancelPress)
		{
			return;
		}
		SetLocation(p);
		p.name = name;
		p.gameObject = gameObject;
		ZUIView tView = view;
		if (tView != null)
		{
			p.identity = tView.identity;
		}
		bool bDisable = IsAbortByParent();
		if (!bDisable)
		{
			if (!mAbort && !mAbortWithChildren)
			{
				bool bResult = false;
				if (tView != null)
				{
					bResult = tView.OnPinch(p);
				}
				if (bResult)
				{
					if (mOnPinchDelegate != null && p.hitGameObject == gameObject)
					{
						mOnPinchDelegate(p);
					}
					if (mHandler != null && !string.IsNullOrEmpty(mOnPinchListener) && p.hitGameObject == gameObject)
					{
						mHandler.SendMessage(mOnPinchListener, p, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		if (tView != null && !bDisable && !mAbort && !mAbortWithChildren)
		{
			tView.OnInnerPinch(p);
		}
	}
	void ProcessFlick()
	{
		// pressLocation is written by OnViewPress, including presses forwarded up from children,
		// so a parent samples its children's presses too.
		if (isPress)
		{
			if (!mFlickActive)
			{
				mFlickActive = true;
				mFlickTimer.Start();
				mFlickHistoryX.Clear();
				mFlickHistoryY.Clear();
				float t = mFlickTimer.GetTotal();
				mFlickHistoryX.Add(new Vector2(pressLocation.x, t));
				mFlickHistoryY.Add(new Vector2(t, pressLocation.y));
			}
			else
			{
				float t = mFlickTimer.GetTotal();
				if (mFlickHistoryX.Count >= 100)
				{
					mFlickHistoryX.RemoveAt(0);
				}
				mFlickHistoryX.Add(new Vector2(pressLocation.x, t));
				if (mFlickHistoryY.Count >= 100)
				{
					mFlickHistoryY.RemoveAt(0);
				}
				mFlickHistoryY.Add(new Vector2(t, pressLocation.y));
			}
		}
		else
		{
			if (!mFlickActive)
			{
				return;
			}
			Vector2 tFlickMove = Vector2.zero;
			int tCount;
			float tTotal;
			float tFlickStartX;
			float tFlickEndX;
			float tFlickStartY;
			float tFlickEndY;
			tTotal = mFlickTimer.GetTotal();
			tFlickStartX = 0.0f;
			tFlickEndX = 0.0f;
			tFlickStartY = 0.0f;
			tFlickEndY = 0.0f;
			tCount = mFlickHistoryX.Count;
			if (tCount > 1)
			{
				int tEnd = tCount - 1;
				int i = tEnd;
				// Walks back from the newest sample to the first one at least mFlickTime old,
				// falling back to the oldest. With samples at 0, 0.05, 0.10, 0.15 and 0.20 (x = 0,
				// 20, 40, 60, 80), total 0.26 and window 0.1, the walk stops at 0.15, giving x
				// movement 80 - 60 = 20.
				for (; i >= 0; i--)
				{
					if (tTotal - mFlickHistoryX[i].y >= mFlickTime)
					{
						break;
					}
				}
				if (i < 0)
				{
					i = 0;
				}
				tFlickStartX = mFlickHistoryX[i].x;
				tFlickEndX = mFlickHistoryX[tEnd].x;
				tFlickMove.x = tFlickEndX - tFlickStartX;
			}
			tCount = mFlickHistoryY.Count;
			if (tCount > 1)
			{
				int tEnd = tCount - 1;
				int i = tEnd;
				for (; i >= 0; i--)
				{
					if (tTotal - mFlickHistoryY[i].x >= mFlickTime)
					{
						break;
					}
				}
				if (i < 0)
				{
					i = 0;
				}
				tFlickStartY = mFlickHistoryY[i].y;
				tFlickEndY = mFlickHistoryY[tEnd].y;
				tFlickMove.y = tFlickEndY - tFlickStartY;
			}
			// Continuing the example, y movement 45 gives a length of about 49.2, which meets the
			// default 48; a single sample leaves both movements at 0, so no flick fires.
			float tFlickDir = tFlickMove.magnitude;
			if (tFlickDir >= mFlickMove && !mCancelPress)
			{
				// The flick pointer is new and skips SetLocation, so its location holds the
				// displacement rather than a position. Its delegate and handler run without any
				// hit check, and it is not forwarded to the parent.
				ZUIPointer p = new ZUIPointer(1);
				p.location.x = tFlickEndX - tFlickStartX;
				p.location.y = tFlickEndY - tFlickStartY;
				p.name = name;
				p.gameObject = gameObject;
				ZUIView tView = view;
				if (tView != null)
				{
					p.identity = tView.identity;
				}
				bool bDisable = IsAbortByParent();
				if (!bDisable)
				{
					if (!mAbort && !mAbortWithChildren)
					{
						mFlickSound.Play();
						bool bResult = false;
						if (tView != null)
						{
							bResult = tView.OnFlick(p);
						}
						if (bResult)
						{
							if (mOnFlickDelegate != null)
							{
								mOnFlickDelegate(p);
							}
							if (mHandler != null && !string.IsNullOrEmpty(mOnFlickListener))
							{
								mHandler.SendMessage(mOnFlickListener, p, SendMessageOptions.DontRequireReceiver);
							}
						}
					}
				}
				if (tView != null && !bDisable && !mAbort && !mAbortWithChildren)
				{
					tView.OnInnerFlick(p);
				}
			}
			// Cleared whether or not a flick fired, so the next press starts fresh history.
			mFlickActive = false;
		}
	}
	void OnViewFocus(ZUIPointer p)
	{
		if (mCancelPress)
		{
			return;
		}
		SetLocation(p);
		p.name = name;
		p.gameObject = gameObject;
		ZUIView tView = view;
		if (tView != null)
		{
			p.identity = tView.identity;
		}
		bool bDisable = IsAbortByParent();
		if (!bDisable)
		{
			if (!mAbort && !mAbortWithChildren)
			{
				bool bResult = false;
				if (tView != null)
				{
					bResult = tView.OnFocus(p);
				}
				if (bResult)
				{
					if (mOnFocusDelegate != null && p.hitGameObject == gameObject)
					{
						mOnFocusDelegate(p);
					}
					if (mHandler != null && !string.IsNullOrEmpty(mOnFocusListener) && p.hitGameObject == gameObject)
					{
						mHandler.SendMessage(mOnFocusListener, p, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		if (tView != null && !bDisable && !mAbort && !mAbortWithChildren)
		{
			tView.OnInnerFocus(p);
		}
		// Focus climbs to the parent when throwToParent is set, even if this object's abort flags
		// are on.
		if (mThrowToParent)
		{
			Transform tParent = transform.parent;
			if (tParent != null)
			{
				ZUIInteraction tNodeInteraction = tParent.gameObject.GetComponent<ZUIInteraction>();
				if (tNodeInteraction != null)
				{
					tNodeInteraction.SendMessage("OnViewFocus", p, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	void OnViewDrop(ZUIPointer p)
	{
		// Drop follows the click cancel flag and is not forwarded to the parent.
		if (mCancelClick)
		{
			return;
		}
		SetLocation(p);
		p.name = name;
		p.gameObject = gameObject;
		ZUIView tView = view;
		if (tView != null)
		{
			p.identity = tView.identity;
		}
		bool bDisable = IsAbortByParent();
		if (!bDisable)
		{
			if (!mAbort && !mAbortWithChildren)
			{
				bool bResult = false;
				if (tView != null)
				{
					bResult = tView.OnDrop(p);
				}
				if (bResult)
				{
					if (mOnDropDelegate != null && p.hitGameObject == gameObject)
					{
						mOnDropDelegate(p);
					}
					if (mHandler != null && !string.IsNullOrEmpty(mOnDropListener) && p.hitGameObject == gameObject)
					{
						mHandler.SendMessage(mOnDropListener, p, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		if (tView != null && !bDisable && !mAbort && !mAbortWithChildren)
		{
			tView.OnInnerDrop(p);
		}
	}
	/// <summary>
	/// Walks from this object (included) up to 64 levels and returns true on the first node whose
	/// ZUIInteraction has abortWithChildren. When this object's mDisableInTransition is set, it
	/// also returns true on the first node whose ZUITransition is playing; ancestors' own
	/// mDisableInTransition values are not read.
	/// </summary>
	public bool IsAbortByParent()
	{
		Transform tSelf = gameObject.transform;
		int tCount = 0;
		while (tCount++ < 64)
		{
			ZUIInteraction tInteraction = tSelf.gameObject.GetComponent<ZUIInteraction>();
			if (tInteraction != null)
			{
				if (tInteraction.abortWithChildren)
				{
					return true;
				}
			}
			if (mDisableInTransition)
			{
				ZUITransition tTransion = tSelf.gameObject.GetComponent<ZUITransition>();
				if (tTransion != null)
				{
					if (tTransion.isPlaying)
					{
						return true;
					}
				}
			}
			if (tSelf.parent == null)
			{
				break;
			}
			tSelf = tSelf.parent;
		}
		return false;
	}
	/// <summary>
	/// Starts at the parent, so this object's own cancelChildren is ignored. It returns true if any
	/// ancestor within 64 levels has cancelChildren set, and false at once for a root object.
	/// </summary>
	bool IsParentSlide()
	{
		Transform tSelf = gameObject.transform.parent;
		if (tSelf == null)
		{
			return false;
		}
		int tCount = 0;
		while (tCount++ < 64)
		{
			ZUIInteraction tInteraction = tSelf.gameObject.GetComponent<ZUIInteraction>();
			if (tInteraction != null)
			{
				if (tInteraction.cancelChildren)
				{
					return true;
				}
			}
			if (tSelf.parent == null)
			{
				break;
			}
			tSelf = tSelf.parent;
		}
		return false;
	}
#endregion
}
