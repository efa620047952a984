/*
 * Displays a progress bar: a frame child holds two fill images, one for the main state and one for
 * a second "next" state, and a ratio text child shows the main state as a percentage. Setting a
 * state clamps it to 0..1, snaps it to the level steps in AffectLevel, then UpdateImage or
 * UpdateImageNext sets that fill's width. Resize runs at start and on every view update, and when
 * the size changes it pushes the new size to the frame and the ratio font. The child setters
 * accept only views parented where SetDefault puts them, and they destroy the GameObject of the
 * child they replace.
 */
using UnityEngine;

/// <summary>
/// ZUI progress bar.
/// </summary>
public class PN_ProgressBar : ZUIView
{
	/// <summary>
	/// ZUI shape alignments.
	/// </summary>
	public enum ZUIShapeAlignment
	{
		/// <summary>
		/// Left keeps the fill at the left padding and grows it rightward, Right keeps it at the
		/// right padding, and Center centres it.
		/// </summary>
		Left = 0,
		Right,
		Center
	}
	
	/// <summary>
	/// Number of discrete steps the states snap to. Zero or less leaves the states continuous.
	/// </summary>
	[SerializeField] [HideInInspector]
	private int mLevel;
	
	[SerializeField] [HideInInspector]
	private float mState = 1.0f;
	/// <summary>
	/// Has no SerializeField, unlike mState, so it is not saved and starts at 1 after loading.
	/// </summary>
	private float mStateNext = 1.0f;
	
	[HideInInspector] [SerializeField]
	private ZUIImage mFrame = null;
	
	[HideInInspector] [SerializeField]
	private ZUIImage mThumb = null;
	
	[SerializeField] [HideInInspector]
	private ZUIImage mThumbNext = null;
	
	[HideInInspector] [SerializeField]
	private ZUIRenderer mRatio = null;
	
	[SerializeField] [HideInInspector]
	private ZUIShapeAlignment mThumbAlignment = ZUIShapeAlignment.Left;
	
	[HideInInspector] [SerializeField]
	private ZUIShapeAlignment mThumbNextAlignment = ZUIShapeAlignment.Left;
	
	[HideInInspector] [SerializeField]
	private RectOffset mThumbPadding = new RectOffset();
	
	[HideInInspector] [SerializeField]
	private RectOffset mThumbNextPadding = new RectOffset();
	
	[SerializeField] [HideInInspector]
	private bool mAutoResize = true;
	/// <summary>
	/// Last size that Resize handled. It is serialized, so a saved size that still matches causes
	/// no work at start.
	/// </summary>
	[SerializeField] [HideInInspector]
	private Vector2 mResize = Vector2.zero;

	/// <summary>
	/// ZUI sprite state.
	/// </summary>
	public float state
	{
		get
		{
			return this.mState;
		}
		set
		{
			// Clamps the value, so 1.5 becomes 1 and -0.2 becomes 0.
			float v = value;
			if (v < 0.0f)
			{
				v = 0.0f;
			}
			else if (v > 1.0f)
			{
				v = 1.0f;
			}
			// Compares the clamped value before level snapping. With level 4, setting 0.3 stores
			// 0.25, and setting 0.3 again runs UpdateState again.
			if (v != this.mState)
			{
				this.UpdateState(v);
			}
			return;
		}
	}
	
	/// <summary>
	/// Sets progressbar state
	/// </summary>
	/// <param name="tState">T state.</param>
	public void SetState(
		float tState
		)
	{
		// Goes through the property, so clamping and snapping apply.
		this.state = tState;
	}
	
	/// <summary>
	/// Gets progressbar state
	/// </summary>
	public float GetState()
	{
		return this.mState;
	}
	
	/// <summary>
	/// ZUI sprite state.
	/// </summary>
	public float stateNext
	{
		get
		{
			return this.mStateNext;
		}
		set
		{
			float v = value;
			if (v < 0.0f)
			{
				v = 0.0f;
			}
			else if (v > 1.0f)
			{
				v = 1.0f;
			}
			if (v != this.mStateNext)
			{
				this.UpdateStateNext(v);
			}
			return;
		}
	}
	
	/// <summary>
	/// Sets progressbar next state
	/// </summary>
	/// <param name="tStateNext">T state next.</param>
	public void SetStateNext(
		float tStateNext
		)
	{
		this.stateNext = tStateNext;
	}
	
	/// <summary>
	/// Gets progressbar next state
	/// </summary>
	public float GetStateNext()
	{
		return this.mStateNext;
	}
	
	/// <summary>
	/// ZUI progress.
	/// </summary>
	public int level
	{
		get
		{
			return this.mLevel;
		}
		set
		{
			// Negative levels become 0. A new level does not re-snap the current states; it takes
			// effect on the next state change.
			int v = value;
			if (v < 0)
			{
				v = 0;
			}
			this.mLevel = v;
		}
	}
	
	/// <summary>
	/// Gets or sets the frame.
	/// </summary>
	public ZUIImage frame
	{
		get
		{
			return this.mFrame;
		}
		set
		{
			if (this.mFrame != value)
			{
				// A frame that is not a direct child of this view is ignored, and the old frame is
				// kept.
				if (value != null && value.transform.parent != this.transform)
				{
					return;
				}
				if (this.mFrame != null)
				{
					// Destroy is not allowed outside play mode, so edit-mode changes use
					// DestroyImmediate. The thumbs that SetDefault creates are children of the
					// frame, so they are destroyed together with it.
					if (!Application.isPlaying)
					{
						Object.DestroyImmediate(this.mFrame.gameObject);
					}
					else
					{
						Object.Destroy(this.mFrame.gameObject);
					}
					this.mFrame = null;
				}
				this.mFrame = value;
			}
			return;
		}
	}

	/// <summary>
	/// Sets the frame.
	/// </summary>
	/// <param name="tFrame">T frame.</param>
	public void SetFrame(
		ZUIImage tFrame
		)
	{
		this.frame = tFrame;
	}

	/// <summary>
	/// Gets the frame.
	/// </summary>
	public T GetFrame<T>(
		) where T : ZUIImage
	{
		// Returns null when the frame is not of type T.
		return this.mFrame as T;
	}
	
	/// <summary>
	/// Gets or sets the knob.
	/// </summary>
	public ZUIImage thumb
	{
		get
		{
			return this.mThumb;
		}
		set
		{
			if (this.mThumb != value)
			{
				// The thumb must be a child of the frame. When no frame is set, any image is
				// accepted.
				if (value != null && this.mFrame != null && value.transform.parent != this.mFrame.transform)
				{
					return;
				}
				if (this.mThumb != null)
				{
					if (!Application.isPlaying)
					{
						Object.DestroyImmediate(this.mThumb.gameObject);
					}
					else
					{
						Object.Destroy(this.mThumb.gameObject);
					}
					this.mThumb = null;
				}
				this.mThumb = value;
			}
			return;
		}
	}

	/// <summary>
	/// Sets the knob.
	/// </summary>
	/// <param name="tThumb">T knob.</param>
	public void SetThumb(
		ZUIImage tThumb
		)
	{
		this.thumb = tThumb;
	}

	/// <summary>
	/// Gets the knob.
	/// </summary>
	public T GetThumb<T>(
		) where T : ZUIImage
	{
		return this.mThumb as T;
	}
	
	/// <summary>
	/// Gets or sets the knob.
	/// </summary>
	public ZUIImage thumbNext
	{
		get
		{
			return this.mThumbNext;
		}
		set
		{
			if (this.mThumbNext != value)
			{
				// Uses the same parent rule as thumb: the image must be a child of the frame when
				// a frame exists.
				if (value != null && this.mFrame != null && value.transform.parent != this.mFrame.transform)
				{
					return;
				}
				if (this.mThumbNext != null)
				{
					if (!Application.isPlaying)
					{
						Object.DestroyImmediate(this.mThumbNext.gameObject);
					}
					else
					{
						Object.Destroy(this.mThumbNext.gameObject);
					}
					this.mThumbNext = null;
				}
				this.mThumbNext = value;
			}
			return;
		}
	}

	/// <summary>
	/// Sets the knob.
	/// </summary>
	/// <param name="tThumbNext">T knob.</param>
	public void SetThumbNext(
		ZUIImage tThumbNext
		)
	{
		this.thumbNext = tThumbNext;
	}

	/// <summary>
	/// Gets the knob.
	/// </summary>
	public T GetThumbNext<T>(
		) where T : ZUIImage
	{
		return this.mThumbNext as T;
	}
	
	/// <summary>
	/// Gets or sets the ratio.
	/// </summary>
	public ZUIRenderer ratio
	{
		get
		{
			return this.mRatio;
		}
		set
		{
			if (this.mRatio != value)
			{
				// The ratio must be a direct child of this view, like the frame.
				if (value != null && value.transform.parent != this.transform)
				{
					return;
				}
				if (this.mRatio != null)
				{
					if (!Application.isPlaying)
					{
						Object.DestroyImmediate(this.mRatio.gameObject);
					}
					else
					{
						Object.Destroy(this.mRatio.gameObject);
					}
					this.mRatio = null;
				}
				this.mRatio = value;
			}
			return;
		}
	}

	/// <summary>
	/// Gets the ratio.
	/// </summary>
	public T GetRatio<T>(
		) where T : ZUIRenderer
	{
		return this.mRatio as T;
	}
	
	// Thumb transform

	/// <summary>
	/// Gets or sets the knob alignment.
	/// </summary>
	public ZUIShapeAlignment thumbAlignment
	{
		get
		{
			return this.mThumbAlignment;
		}
		set
		{
			if (this.mThumbAlignment != value)
			{
				this.mThumbAlignment = value;
				// Re-lays out the thumb at once, using the stored state.
				this.UpdateImage(this.mState);
			}
		}
	}
	
	/// <summary>
	/// Gets or sets the knob padding.
	/// </summary>
	public RectOffset thumbPadding
	{
		get
		{
			return this.mThumbPadding;
		}
		set
		{
			// Assigns and re-lays out only when ZUIUtility.CompareRectOffset reports that the
			// paddings differ.
			if (!ZUIUtility.CompareRectOffset(this.mThumbPadding, value))
			{
				this.mThumbPadding = value;
				this.UpdateImage(this.mState);
			}
		}
	}

	/// <summary>
	/// Sets the knob padding.
	/// </summary>
	/// <param name="l">Left side.</param>
	/// <param name="r">Right side.</param>
	/// <param name="u">Upper side.</param>
	/// <param name="d">Down side.</param>
	public void SetThumbPadding(
		int l,
		int r,
		int u,
		int d
		)
	{
		this.SetThumbPadding(new RectOffset(l, r, u, d));
	}
	
	/// <summary>
	/// Sets the knob padding.
	/// </summary>
	/// <param name="tThumbPadding">T knob padding.</param>
	public void SetThumbPadding(
		RectOffset tThumbPadding
		)
	{
		this.thumbPadding = tThumbPadding;
	}
	
	
	// Thumb Next transform
	
	/// <summary>
	/// Gets or sets the knob Next alignment.
	/// </summary>
	public ZUIShapeAlignment thumbNextAlignment
	{
		get
		{
			return this.mThumbNextAlignment;
		}
		set
		{
			if (this.mThumbNextAlignment != value)
			{
				this.mThumbNextAlignment = value;
				// Affects only the next fill and the next state.
				this.UpdateImageNext(this.mStateNext);
			}
		}
	}
	
	/// <summary>
	/// Gets or sets the knob Next padding.
	/// </summary>
	public RectOffset thumbNextPadding
	{
		get
		{
			return this.mThumbNextPadding;
		}
		set
		{
			if (!ZUIUtility.CompareRectOffset(this.mThumbNextPadding, value))
			{
				this.mThumbNextPadding = value;
				this.UpdateImageNext(this.mStateNext);
			}
		}
	}

	/// <summary>
	/// Sets the knob Next padding.
	/// </summary>
	/// <param name="l">Left side.</param>
	/// <param name="r">Right side.</param>
	/// <param name="u">Upper side.</param>
	/// <param name="d">Down side.</param>
	public void SetThumbNextPadding(
		int l,
		int r,
		int u,
		int d
		)
	{
		this.SetThumbNextPadding(new RectOffset(l, r, u, d));
	}
	
	/// <summary>
	/// Sets the knob Next padding.
	/// </summary>
	/// <param name="tThumbNextPadding">T knob Next padding.</param>
	public void SetThumbNextPadding(
		RectOffset tThumbNextPadding
		)
	{
		this.thumbNextPadding = tThumbNextPadding;
	}

	/// <summary>
	/// Gets or sets the auto resize.
	/// </summary>
	public bool autoResize
	{
		get
		{
			return this.mAutoResize;
		}
		set
		{
			if (this.mAutoResize != value)
			{
				this.mAutoResize = value;
				// Turning auto-resize on forces a full resize. Turning it off changes nothing
				// until the next resize.
				if (this.mAutoResize)
				{
					this.Resize(true);
				}
			}
		}
	}

	/// <summary>
	/// Builds the default children. Only the main thumb's alignment comes from the first letter of
	/// the name ("L", "R" or "C"). An empty name counts as "C", and any other letter keeps the
	/// current alignment.
	/// </summary>
	protected internal override void SetDefault()
	{
		string mNameChar;
		if (string.IsNullOrEmpty(this.name))
		{
			mNameChar = "C";
		}
		else
		{
			mNameChar = this.name.Substring(0, 1);
		}
		if (mNameChar == "L")
		{
			this.mThumbAlignment = ZUIShapeAlignment.Left;
		}
		else if (mNameChar == "R")
		{
			this.mThumbAlignment = ZUIShapeAlignment.Right;
		}
		else if (mNameChar == "C")
		{
			this.mThumbAlignment = ZUIShapeAlignment.Center;
		}
		// Resize
		Vector2 mScreenSize = this.GetScreenSize();
		// Scales to screen height relative to 480. A screen 960 high gives a scale of 2 and a
		// 480x24 bar.
		float mScale = mScreenSize.y / 480.0f;
		this.size = new Vector2(240 * mScale, 12 * mScale);
		// Texture
		Texture mTexture = Resources.Load("Textures/ZUISimpleProgress") as Texture;
		// Frame
		this.mFrame = this.AddView<ZUIImage>("- Frame");
		this.mFrame.texture = mTexture;
		this.mFrame.depth = -1.0f;
		this.mFrame.size = this.size;
		// The frame uses a 16x12 texture region at y 0 with a 6/6/4/4 border, and both fills use
		// the region at y 12. The depths are frame -1, thumb -2, thumbNext -1 and ratio -3.
		this.mFrame.region = new Rect(0, 0, 16, 12);
		this.mFrame.border = new RectOffset(6, 6, 4, 4);
		// Thumb
		ZUIImage mThumb = this.mFrame.AddView<ZUIImage>("- Thumb");
		this.mThumb = mThumb;
		mThumb.texture = mTexture;
		mThumb.depth = -2.0f;
		mThumb.size = new Vector2(
			this.size.x - this.mThumbPadding.horizontal,
			this.size.y - this.mThumbPadding.vertical
		);
		mThumb.region = new Rect(0, 12, 16, 12);
		mThumb.border = new RectOffset(6, 6, 4, 4);
		// ThumbNext
		ZUIImage mThumbNext = this.mFrame.AddView<ZUIImage>("- ThumbNext");
		this.mThumbNext = mThumbNext;
		mThumbNext.texture = mTexture;
		mThumbNext.depth = -1.0f;
		mThumbNext.size = new Vector2(
			this.size.x - this.mThumbNextPadding.horizontal,
			this.size.y - this.mThumbNextPadding.vertical
		);
		mThumbNext.region = new Rect(0, 12, 16, 12);
		mThumbNext.border = new RectOffset(6, 6, 4, 4);
		// Ratio
		this.mRatio = this.AddView<ZUINumber>("- Ratio");
		this.mRatio.depth = -3.0f;
		// Exact type checks: subclasses of ZUILabel or ZUINumber match neither branch and are not
		// configured.
		if (this.mRatio.GetType() == typeof(ZUILabel))
		{
			ZUILabel mR = this.mRatio as ZUILabel;
			// The percentage is truncated, so a state of 0.456 shows "45%".
			mR.text = ((int)(this.mState * 100)) + "%";
			mR.effectType = ZUIRenderer.ZUIEffectType.Outline;
			mR.effectColor = Color.black;
		}
		else if (this.mRatio.GetType() == typeof(ZUINumber))
		{
			ZUINumber mR = this.mRatio as ZUINumber;
			mR.number = this.mState * 100;
			mR.percent = true;
			mR.fixedWidth = true;
			mR.effectType = ZUIRenderer.ZUIEffectType.Outline;
			mR.effectColor = Color.black;
		}
		// Resize
		this.Resize(true);
	}

	/// <summary>
	/// tAE forces a full resize. Without it, the call does nothing when the size is unchanged, and
	/// when auto-resize is off only the main thumb and ratio text are refreshed.
	/// </summary>
	private void Resize(
		bool tAE
		)
	{
		if (!tAE && this.mResize == this.size)
		{
			return;
		}
		// The size is recorded before the branches, so the next unforced call sees no change and
		// returns.
		this.mResize = this.size;
		// Resize
		if (!tAE && !this.mAutoResize)
		{
			this.UpdateImage(this.mState);
			return;
		}
		if (this.mFrame != null)
		{
			this.mFrame.size = this.size;
		}
		if (this.mRatio != null)
		{
			this.mRatio.AlignmentCenter();
			this.mRatio.AnchorCenter();
			
			// The ratio font is half the bar height, so a height of 24 gives a font size of 12.
			float mRSize = this.size.y;
			mRSize *= 0.5f;
			if (this.mRatio.GetType() == typeof(ZUILabel))
			{
				ZUILabel mR = this.mRatio as ZUILabel;
				mR.fontSize = mRSize;
			}
			else if (this.mRatio.GetType() == typeof(ZUINumber))
			{
				ZUINumber mR = this.mRatio as ZUINumber;
				mR.fontSize = mRSize;
			}
		}
		this.UpdateImage(this.mState);
		this.UpdateImageNext(this.mStateNext);
	}
	
	/// <summary>
	/// Lays out the children once the view starts, unless the saved mResize already matches the
	/// size.
	/// </summary>
	protected internal override void OnViewStart()
	{
		base.OnViewStart();
		this.Resize(false);
	}
	
	/// <summary>
	/// Polls for size changes every update, before the base update runs.
	/// </summary>
	protected internal override void OnViewUpdate()
	{
		this.Resize(false);
		base.OnViewUpdate();
	}

	
	private void UpdateState(
		float v
		)
	{
		// The snapped value is drawn first and then stored, so the stored state always matches the
		// drawn width.
		v = this.AffectLevel(v, 1.0f);
		this.UpdateImage(v);
		if (this.mState != v)
		{
			this.mState = v;
		}
	}
	
	private void UpdateStateNext(
		float v
		)
	{
		v = this.AffectLevel(v, 1.0f);
		this.UpdateImageNext(v);
		if (this.mStateNext != v)
		{
			this.mStateNext = v;
		}
	}

	/// <summary>
	/// Rounds v to the nearest multiple of m / mLevel, with halves going up. With level 4, pLevel
	/// is 0.25. For 0.3 the remainder is 0.05, below 0.125, so the result is 0.25. For 0.4 the
	/// remainder is 0.15, so the result is 0.25 + 0.25 = 0.5.
	/// </summary>
	private float AffectLevel(
		float v, 
		float m
		)
	{
		if (this.mLevel <= 0)
		{
			return v;
		}
		float pLevel = m / this.mLevel;
		float pMod = v % pLevel;
		if (pMod > 0.0f)
		{
			v -= pMod;
			if (pMod >= (pLevel * 0.5f))
			{
				v += pLevel;
			}
		}
		return v;
	}
	
	private void UpdateImage(
		float v
		)
	{
		if (this.mThumb != null)
		{
			// The width is truncated to a whole number. With v 0.333, size.x 240 and horizontal
			// padding 4, the width is 236 * 0.333 = 78.588, which becomes 78.
			float mW = ((int)(v * (this.size.x - this.mThumbPadding.horizontal)));
			switch (this.mThumbAlignment)
			{
			case ZUIShapeAlignment.Left:
				this.mThumb.AlignmentLeftTop();
				this.mThumb.AnchorLeftTop();
				this.mThumb._x = this.mThumbPadding.left;
				this.mThumb._w = mW;
				break;
			case ZUIShapeAlignment.Right:
				this.mThumb.AlignmentRightTop();
				this.mThumb.AnchorRightTop();
				// Negated because the fill is anchored on the right.
				this.mThumb._x = -this.mThumbPadding.right;
				this.mThumb._w = mW;
				break;
			default:
				this.mThumb.AlignmentCenterTop();
				this.mThumb.AnchorCenterTop();
				// Ignores left and right padding for position. The width still subtracts them, so
				// a full fill stays centred and inset.
				this.mThumb._x = 0.0f;
				this.mThumb._w = mW;
				break;
			}
			this.mThumb._y = this.mThumbPadding.top;
			// The height fills the frame minus the vertical padding, whatever the state.
			this.mThumb._h = this.size.y - this.mThumbPadding.vertical;
		}
		// The ratio text follows only the main state. UpdateImageNext never touches it.
		if (this.mRatio != null)
		{
			if (this.mRatio.GetType() == typeof(ZUILabel))
			{
				ZUILabel mR = this.mRatio as ZUILabel;
				mR.text = ((int)(v * 100)) + "%";
			}
			else if (this.mRatio.GetType() == typeof(ZUINumber))
			{
				ZUINumber mR = this.mRatio as ZUINumber;
				// The number is set as a value from 0 to 100, which SetDefault marks as a percent.
				mR.number = v * 100;
			}
		}
	}

	/// <summary>
	/// Lays out the next fill the same way as UpdateImage does the main thumb, but with its own
	/// padding and alignment.
	/// </summary>
	private void UpdateImageNext(
		float v
		)
	{
		if (this.mThumbNext != null)
		{
			// Truncated to a whole width, as for the main thumb.
			float mW = ((int)(v * (this.size.x - this.mThumbNextPadding.horizontal)));
			switch (this.mThumbNextAlignment)
			{
			case ZUIShapeAlignment.Left:
				this.mThumbNext.AlignmentLeftTop();
				this.mThumbNext.AnchorLeftTop();
				this.mThumbNext._x = this.mThumbNextPadding.left;
				this.mThumbNext._w = mW;
				break;
			case ZUIShapeAlignment.Right:
				this.mThumbNext.AlignmentRightTop();
				this.mThumbNext.AnchorRightTop();
				this.mThumbNext._x = -this.mThumbNextPadding.right;
				this.mThumbNext._w = mW;
				break;
			default:
				this.mThumbNext.AlignmentCenterTop();
				this.mThumbNext.AnchorCenterTop();
				this.mThumbNext._x = 0.0f;
				this.mThumbNext._w = mW;
				break;
			}
			this.mThumbNext._y = this.mThumbNextPadding.top;
			this.mThumbNext._h = this.size.y - this.mThumbNextPadding.vertical;
		}
	}
}
