/*
 * Drives a horizontal progress bar built from three child views: a frame image, a thumb image
 * inside the frame, and a percentage readout. The state is clamped to 0..1 and, when level is
 * positive, snapped to level equal steps before it is stored. UpdateImage turns the state into the
 * thumb's width and position and into the readout's value. SetDefault builds the children and
 * default size, and Resize keeps them matched to the bar's size, which is checked again on every
 * view update.
 */
using UnityEngine;

public class ZUIProgressBar : ZUIView
{
	public enum ZUIShapeAlignment
	{
		Left = 0,
		Right,
		Center
	};

	[HideInInspector]
	[SerializeField]
	private int mLevel;

	[HideInInspector]
	[SerializeField]
	private ZUIImage mFrame;

	[HideInInspector]
	[SerializeField]
	private ZUIImage mThumb;


	[HideInInspector]
	[SerializeField]
	private ZUIRenderer mRatio = null;

	[HideInInspector]
	[SerializeField]
	private ZUIShapeAlignment     mThumbAlignment;


	[HideInInspector]
	[SerializeField]
	private float mState = 1f;


	[HideInInspector]
	[SerializeField]
	private RectOffset	mThumbPadding = new RectOffset();


	[HideInInspector]
	[SerializeField]
	private bool mAutoResize = true;

	/// <summary>
	/// Bar size at the last Resize call, so unforced calls can tell whether the size changed.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private Vector2 mResize = Vector2.zero;


    public ZUIProgressBar()
    {
    }

    public float state
    {
        get
        {
        	return mState;
        }
        // Values are clamped to 0..1 before comparing with the stored, possibly snapped state. For
        // example, 1.7 becomes 1.0 and -0.2 becomes 0.
        set
        {
            float tState = value;
            if ( tState < 0f ) {
                tState = 0f;
            } else if ( tState > 1f ) {
            	tState = 1f;
            }
            if ( tState != mState ) {
                UpdateState( tState );
            }
        }
    }

    public void SetState( float tState )
    {
        state = tState;
    }

    public float GetState()
    {
   		return mState;
   	}

	public int level
	{
		get
		{
			return mLevel;
		}
		// Negative values become 0, which turns snapping off; changing the level does not re-snap
		// the current state.
		set
		{
			int tLevel = value;
			if ( tLevel < 0 ) {
				tLevel = 0;
			}
			mLevel = tLevel;
		}
	}

    public ZUIImage frame
    {
        get
        {
        	return mFrame;
        }
        set
        {
            if ( mFrame != value ) {
            	// Only null or a direct child of this bar is accepted; anything else is silently
            	// ignored. The replaced frame's GameObject is destroyed, immediately when the
            	// application is not playing.
            	if ( value != null && value.transform.parent != transform ) return;
                if ( mFrame != null ) {
                    if ( !Application.isPlaying ) {
                        DestroyImmediate( mFrame.gameObject );
                    } else {
                        Destroy( mFrame.gameObject );
                    }
                    mFrame = null;
                }
                mFrame = value;
            }
        }
    }

    public void SetFrame( ZUIImage tFrame )
    {
    	frame = tFrame;
    }

    public T GetFrame<T>() where T : ZUIImage
    {
    	return mFrame as T;
    }

    public ZUIImage thumb
    {
        get
        {
        	return mThumb;
        }
        set
        {
            if ( mThumb != value ) {
            	// While a frame exists, a new thumb must be a child of the frame, not of the bar.
            	if ( value != null && mFrame != null && value.transform.parent != mFrame.transform ) return;
                if ( mThumb != null ) {
                    if ( !Application.isPlaying ) {
                        DestroyImmediate( mThumb.gameObject );
                    } else {
                        Destroy( mThumb.gameObject );
                    }
                    mThumb = null;
                }
                mThumb = value;
            }
        }
    }

    public void SetThumb( ZUIImage tThumb )
    {
    	thumb = tThumb;
    }

    public T GetThumb<T>() where T : ZUIImage
    {
    	return mThumb as T;
    }

	//----------------

    public ZUIRenderer ratio
    {
        get
        {
        	return mRatio;
        }
        set
        {
            if ( mRatio != value ) {
            	// Same rule as frame: the readout must be a direct child of this bar.
            	if ( value != null && value.transform.parent != transform ) return;
                if ( mRatio != null ) {
                    if ( !Application.isPlaying ) {
                        DestroyImmediate( mRatio.gameObject );
                    } else {
                        Destroy( mRatio.gameObject );
                    }
                    mRatio = null;
                }
                mRatio = value;
            }
        }
    }

    public T GetRatio<T>() where T : ZUIRenderer
    {
    	return mRatio as T;
    }


    public ZUIShapeAlignment thumbAlignment
    {
    	get
    	{
    		return mThumbAlignment;
    	}
    	set
    	{
    		if ( mThumbAlignment != value ) {
    			mThumbAlignment = value;
    			UpdateImage( mState );
    		}
    	}
    }

	public RectOffset thumbPadding
	{
		get
		{
			return mThumbPadding;
		}
		set
		{
			// Redraws only when ZUIUtility.CompareRectOffset reports a difference.
			if ( !ZUIUtility.CompareRectOffset( mThumbPadding, value ) ) {
				mThumbPadding = value;
				UpdateImage( mState );
			}
		}
	}

	public void SetThumbPadding( int l, int r, int u, int d )
	{
		SetThumbPadding( new RectOffset( l, r, u, d ) );
	}

	public void SetThumbPadding( RectOffset tThumbPadding )
	{
		thumbPadding = tThumbPadding;
	}

	public bool autoResize
	{
		get
		{
			return mAutoResize;
		}
		set
		{
			if ( mAutoResize != value ) {
				mAutoResize = value;
				// Turning auto-resize on forces a full relayout; turning it off changes nothing
				// until the next size change.
				if ( mAutoResize ) {
					Resize( true );
				}
			}
		}
	}
	
	//-------------------------------------------

	protected internal override void SetDefault()
	{
		// The first letter of the view's name picks the thumb alignment: L, R or C. An empty name
		// counts as C, and any other letter keeps the current alignment.
		string tAlign;
		if ( string.IsNullOrEmpty( name ) ) {
			tAlign = "C";
		} else {
			tAlign = name.Substring( 0, 1 );
		}
		if ( tAlign == "L" ) {
			mThumbAlignment = ZUIShapeAlignment.Left;
		} else if ( tAlign == "R" ) {
			mThumbAlignment = ZUIShapeAlignment.Right;
		} else if ( tAlign == "C" ) {
			mThumbAlignment = ZUIShapeAlignment.Center;
		}

		//=====================

		Vector2 tScreenSize = GetScreenSize();
		// The default size scales with screen height against a 480-pixel reference. For example, a
		// 960-high screen gives factor 2 and a 480x24 bar.
		float tFactor = tScreenSize.y / 480f;

		size = new Vector2( 240f * tFactor, 12f * tFactor );

		Texture tex = Resources.Load( "Textures/ZUISimpleProgress" ) as Texture;

		ZUIImage tFrame = AddView<ZUIImage>( "- Frame" );
		this.mFrame = tFrame;
		tFrame.texture = tex;
		tFrame.depth = -1f;
		tFrame.size = size;
		// Both images share one texture: the frame uses the 16x12 region at the top, the thumb the
		// region 12 pixels below it, each with the same nine-slice border.
		tFrame.region = new Rect( 0f, 0f, 16f, 12f );
		tFrame.border = new RectOffset( 6, 6, 4, 4 );

		ZUIImage tThumb = tFrame.AddView<ZUIImage>( "- Thumb" );
		this.mThumb = tThumb;
		tThumb.texture = tex;
		tThumb.depth = -1f;
		tThumb.size = new Vector2( size.x - mThumbPadding.horizontal, size.y - mThumbPadding.vertical );
		tThumb.region = new Rect( 0f, 12f, 16f, 12f );
		tThumb.border = new RectOffset( 6, 6, 4, 4 );

		//--------

		mRatio = AddView<ZUINumber>( "- Ratio" );
		mRatio.depth = -3f;
		if ( mRatio.GetType() == typeof( ZUILabel ) ) {
			ZUILabel tRatio = mRatio as ZUILabel;
			tRatio.text = (int)( mState * 100f ) + "%";
			tRatio.effectType = ZUIRenderer.ZUIEffectType.Outline;
			tRatio.effectColor = Color.black;
		} else if ( mRatio.GetType() == typeof( ZUINumber ) ) {
			ZUINumber tRatio = mRatio as ZUINumber;
			tRatio.number = mState * 100f;
			tRatio.percent = true;
			tRatio.fixedWidth = true;
			tRatio.effectType = ZUIRenderer.ZUIEffectType.Outline;
			tRatio.effectColor = Color.black;
		}

		//---------------
		Resize( true );
	}

	private void Resize( bool tAE )
	{
		// With tAE false, nothing happens unless the size has changed since the last call. With
		// tAE true, the full relayout always runs.
		if ( !tAE && mResize == size ) return;
		mResize = size;

		// Without auto-resize, a size change only redraws the thumb and readout; the frame and
		// font keep their sizes.
		if ( !tAE && !mAutoResize ) {
			UpdateImage( mState );
			return;
		}

		if ( mFrame != null ) {
			mFrame.size = size;
		}

		if ( mRatio != null ) {
			mRatio.AlignmentCenter();
			mRatio.AnchorCenter();
			float tSize = size.y;
			// The readout font is half the bar height; a 24-high bar gets a 12-point font.
			tSize *= 0.5f;
			if ( mRatio.GetType() == typeof( ZUILabel ) ) {
				ZUILabel tRatio = mRatio as ZUILabel;
				tRatio.fontSize = tSize;
			} else if ( mRatio.GetType() == typeof( ZUINumber ) ) {
				ZUINumber tRatio = mRatio as ZUINumber;
				tRatio.fontSize = tSize;
			}
		}

		UpdateImage( mState );
	}

	protected internal override void OnViewStart()
	{
		base.OnViewStart();
		Resize( false );
	}

	protected internal override void OnViewUpdate()
	{
		Resize( false );
		base.OnViewUpdate();
	}

	//-------------------------------------------

	private void UpdateState( float v )
	{
		// Snapping happens before storing, so mState always holds the snapped value that is drawn.
		v = AffectLevel( v, 1f );
		UpdateImage( v );
		if ( mState != v ) {
			mState = v;
		}
	}

	/// <summary>
	/// Rounds v to the nearest multiple of m / mLevel, rounding halves up. With mLevel 4 the gap is
	/// 0.25: 0.6 leaves 0.1 below the gap and drops to 0.5, while 0.7 leaves 0.2, which is at least
	/// 0.125, so it rises to 0.75.
	/// </summary>
	private float AffectLevel( float v, float m )
	{
		if ( mLevel <= 0 ) return v;

		float gap = m / mLevel;
		float m_v = v % gap;
		if ( m_v > 0f ) {
			v -= m_v;
			if ( m_v >= gap * 0.5f ) v += gap;
		}

		return v;
	}

	private void UpdateImage( float v )
	{
		if ( mThumb != null ) {
		// The width is truncated to a whole number of the padded inner width. With size.x 240, no
		// padding and v 0.5, the width is 120.
		float w = (int)( v * ( size.x - mThumbPadding.horizontal ) );
			if ( mThumbAlignment == ZUIShapeAlignment.Left ) {
				mThumb.AlignmentLeftTop();
				mThumb.AnchorLeftTop();
				mThumb._x = mThumbPadding.left;
				mThumb._w = w;
			} else if ( mThumbAlignment == ZUIShapeAlignment.Right ) {
				mThumb.AlignmentRightTop();
				mThumb.AnchorRightTop();
				// With right alignment the thumb is anchored at the right edge, so a negative
				// offset moves it inward by the right padding.
				mThumb._x = -( mThumbPadding.right );
				mThumb._w = w;
			} else {
				mThumb.AlignmentCenterTop();
				mThumb.AnchorCenterTop();
				mThumb._x = 0f;
				mThumb._w = w;
			}
			mThumb._y = mThumbPadding.top;
			// Height fills the frame minus the vertical padding, whatever the state.
			mThumb._h = size.y - mThumbPadding.vertical;
		}

		if ( mRatio != null ) {
			if ( mRatio.GetType() == typeof( ZUILabel ) ) {
				ZUILabel tRatio = mRatio as ZUILabel;
				// The label text is truncated to an integer percent, so 0.999 shows 99%.
				tRatio.text = (int)( v * 100f ) + "%";
			} else if ( mRatio.GetType() == typeof( ZUINumber ) ) {
				ZUINumber tRatio = mRatio as ZUINumber;
				tRatio.number = v * 100f;
			}
		}
	}
}
