/*
 * A scroll bar view that keeps a scroll state and lays out a thumb image inside a frame image to
 * match it. GetBarPosition turns the state into a pixel span on the padded track, UpdateImage
 * writes that span into the thumb, and UpdateState(bp0, bm, bl) turns a span back into a state.
 * OnInnerPress handles pointer input in one of three ways: dragging the thumb, centering it on a
 * press (Direct), or paging it repeatedly on a timer (Slide). Resize runs on start and on every
 * view update, and it only lays the bar out again when the size has changed or a caller forces it.
 */
using UnityEngine;

public class ZUIScrollBar : ZUIView {
	// ------------------------------------------------------------------
	// Serializable Attributes
	// ------------------------------------------------------------------
	// current state
	[HideInInspector][SerializeField] private float mState;
	// state is modified
	[HideInInspector][SerializeField] private bool mModify;
	// move type when clicked
	[HideInInspector][SerializeField] ZUIMoveType mMoveType;
	// frame for the scrollbar
	[HideInInspector][SerializeField] ZUIImage mFrame;
	// thumb for the scrollbar
	[HideInInspector][SerializeField] ZUIImage mThumb;
	// direction of the scroll bar
	[HideInInspector][SerializeField] ZUIDirection mDirection;
	// range of the thumb
	[HideInInspector][SerializeField] ZUIRangeType mRangeType;
	// padding
	[HideInInspector][SerializeField] RectOffset mThumbPadding = new RectOffset();
	// minimum ratio
	[HideInInspector][SerializeField] float mMinimumRatio = 0.5f;
	// present ratio ( thumb size )
	[SerializeField][HideInInspector] float mPresentRatio = 0.5f;
	// automatic resizing
	[HideInInspector][SerializeField] bool mAutoResize = true;
	// resize
	[HideInInspector][SerializeField] Vector2 mResize = Vector2.zero;

	// ------------------------------------------------------------------
	// Enumerator
	// ------------------------------------------------------------------
	// ZUI direction
	public enum ZUIDirection { Horizontal, Vertical }
	// ZUI move type
	public enum ZUIMoveType { Direct, Slide }
	// ZUI range type
	public enum ZUIRangeType { Relative, Absolute }

	// ------------------------------------------------------------------
	// Interface
	// ------------------------------------------------------------------
	// state
	public float state { get { return mState; } set { UpdateImage( value ); UpdateState( value ); } }
	// set state
	public void SetState( float tState ) { state = tState; }
	// get state
	public float GetState() { return mState; }

	// modify
	public bool modify { get { return mModify; } set { mModify = value; } }

	// move type
	public ZUIMoveType moveType { get { return mMoveType; } set { mMoveType = value; } }

	// frame
	public ZUIImage frame { get { return mFrame; } set { 
			// Only a different image is handled. A new frame must already be a direct child of
			// this view's transform; otherwise the assignment is ignored and the old frame is
			// kept.
			if( mFrame != value ) {
				if( value != null && value.transform.parent != base.transform ) {
					return;
				}

				// The old frame's GameObject is destroyed, which also removes its children, such
				// as a thumb created under it by SetDefault. In edit mode this uses
				// DestroyImmediate.
				if( mFrame != null ) {
					if( !Application.isPlaying ) {
						DestroyImmediate( mFrame.gameObject );
					} else {
						Destroy( mFrame.gameObject );
					}
					mFrame = null;
				}

				mFrame = value;
			}
		} }
	// set frame
	public void SetFrame( ZUIImage tFrame ) { frame = tFrame; }
	// get frame
	public T GetFrame< T >() where T : ZUIImage { return mFrame as T; }

	// thumb
	public ZUIImage thumb { get { return mThumb; } set { 
			if( mThumb != value ) {
				// When a frame exists, the new thumb must be its child. With no frame, any parent
				// is accepted.
				if( value != null && mFrame != null && value.transform.parent != mFrame.transform ) {
					return;
				}

				if( mThumb != null ) {
					if( !Application.isPlaying ) {
						DestroyImmediate( mThumb.gameObject );
					} else {
						Destroy( mThumb.gameObject );
					}
					mThumb = null;
				}

				mThumb = value;
			}
		} }
	// set thumb
	public void SetThumb( ZUIImage tThumb ) { thumb = tThumb; }
	// get thumb
	public T GetThumb< T >() where T : ZUIImage { return mThumb as T; }

	// direction
	public ZUIDirection direction { get { return mDirection; } set { mDirection = value; } }

	// thumb padding
	public RectOffset thumbPadding {
		get { return mThumbPadding; }
		set {
			// Padding that CompareRectOffset reports as equal is skipped. Otherwise the thumb is
			// laid out again at the current state.
			if( !ZUIUtility.CompareRectOffset( mThumbPadding, value ) ) {
				mThumbPadding = value;
				UpdateImage( mState );
			}
		}
	}
	// padding
	public void SetThumbPadding( int l, int r, int u, int d ) { SetThumbPadding( new RectOffset( l, r, u, d ) ); }
	// padding
	public void SetThumbPadding( RectOffset tThumbPadding ) { thumbPadding = tThumbPadding; }

	// range type
	public ZUIRangeType rangeType { get { return mRangeType; } set { if( value != mRangeType ) { mRangeType = value; UpdateImage( mState ); } } }

	// minimum ratio
	public float minimumRatio { 
		get { return mMinimumRatio; }
		set {
			// Values outside (0, 1], and unchanged values, are ignored without any error.
			if( value > 0.0f && value <= 1.0f && value != mMinimumRatio ) {
				mMinimumRatio = value;
				UpdateImage( mState );
			}
		}
	}
	// set minimum ratio
	public void SetMinimumRatio( float tMinimumRatio ) { minimumRatio = tMinimumRatio; }

	// present ratio ( thumb size )
	public float presentRatio { 
		get { return mPresentRatio; }
		set {
			// Only positive values are accepted, and no upper bound is enforced. Values of 1 or
			// more make the thumb fill the whole track (see GetBarPosition).
			if( value > 0.0f && value != mPresentRatio ) {
				mPresentRatio = value;
				UpdateImage( mState );
			}
		}
	}
	// set present ratio
	public void SetPresentRatio( float tPresentRatio ) { presentRatio = tPresentRatio; }

	// automatic resizing
	public bool autoResize {
		get { return mAutoResize; }
		set {
			if( mAutoResize != value ) {
				mAutoResize = value;
				// Turning auto-resize on forces an immediate layout. Turning it off leaves the
				// current layout as it is.
				if( mAutoResize ) {
					Resize( true );
				}
			}
		}
	}

	// ------------------------------------------------------------------
	// Initialize
	//
	// 초기화
	// ------------------------------------------------------------------
	// initialize
	protected internal override void Initialize() {
		base.Initialize();

		interaction.enabled = true;
		interaction.cancelBySlide = true;
	}

	// ------------------------------------------------------------------
	// SetDefault
	//
	// 기본적인 모습의 ScrollBar를 만듭니다.
	// ------------------------------------------------------------------
	// set default
	protected internal override void SetDefault() {
		// set size
		string tPreName = name.Substring( 0, 1 );
		// The first letter of the GameObject name picks the direction: "H" gives horizontal and
		// "V" gives vertical. Any other letter keeps the serialized direction. An empty name makes
		// Substring throw.
		if( tPreName == "H" ) {
			mDirection = ZUIDirection.Horizontal;
		} else if( tPreName == "V" ) {
			mDirection = ZUIDirection.Vertical;
		}

		Vector2 tScreenSize = GetScreenSize();
		// The default size scales with screen height relative to 480. On a 960-pixel-high screen,
		// a horizontal bar is 480 x 64.
		float tSizeScale = tScreenSize.y / 480.0f;
		if( mDirection == ZUIDirection.Horizontal ) {
			size = new Vector2( 240.0f * tSizeScale, 32.0f * tSizeScale ); 
		} else {
			size = new Vector2( 32.0f * tSizeScale, 240.0f * tSizeScale );
		}

		// create frame
		mFrame = this.AddView<ZUIButton>( "- Frame" );
		mFrame.texture = Resources.Load( "Textures/ZUIDefaultFrame" ) as Texture;
		depth = -1.0f;
		ZUIButton tFrame = mFrame as ZUIButton;
		tFrame.region = new Rect( 0, 0, 32.0f, 32.0f );
		tFrame.border = new RectOffset( 8, 8, 8, 8 );
		tFrame.state[ 2 ].scale = Vector2.one;

		mThumbPadding = new RectOffset( 6, 6, 6, 6 );

		// create thumb
		mThumb = mFrame.AddView<ZUIButton>( "- Thumb" );
		mThumb.texture = Resources.Load( "Textures/ZUIDefaultButton" ) as Texture;
		mThumb.depth = -1.0f;
		// The thumb starts by filling the padded frame. The forced Resize at the end shrinks it to
		// its ratio.
		mThumb.size = new Vector2( size.x - mThumbPadding.horizontal, size.y - mThumbPadding.vertical );
		ZUIButton tThumb = mThumb as ZUIButton;
		tThumb.region = new Rect( 0, 0, 16.0f, 16.0f );
		tThumb.border = new RectOffset( 6, 6, 6, 6 );
		tThumb.state[ 2 ].scale = Vector2.one;

		// thumb alignment
		if( mDirection == ZUIDirection.Horizontal ) {
			// UpdateImage switches the thumb back to left-top alignment and anchoring, so these
			// settings last only until the first layout.
			tThumb.AlignmentLeftCenter();
			tThumb.AnchorLeftCenter();
		} else {
			tThumb.AlignmentCenterTop();
			tThumb.AnchorCenterTop();
		}

		// update
		Resize( true );
	}

	// resize
	void Resize( bool tAE ) {
		// Unless the call is forced, nothing happens when the size matches the last laid-out size,
		// which keeps the per-frame calls cheap.
		if( !tAE && mResize == size ) {
			return;
		}

		mResize = size;

		// update frame
		if( mFrame != null ) {
			mFrame.AlignmentCenter();
			mFrame.AnchorCenter();
			mFrame.size = size;
		}

		// Whether or not auto-resize is on, both paths refit the frame to the bar's size and lay
		// out the thumb at the current state.
		if( !tAE && !mAutoResize ) {
			UpdateImage( mState );
			return;
		}

		// update frame
		if( mFrame != null ) {
			mFrame.AlignmentCenter();
			mFrame.AnchorCenter();
			mFrame.size = size;
		}

		UpdateImage( mState );
	}

	// load
	protected internal override void OnViewStart() {
		base.OnViewStart();
		Resize( false );
	}

	// update view
	protected internal override void OnViewUpdate() {
		// Resize runs before the base update, so a size change is applied in the same frame.
		Resize( false );
		base.OnViewUpdate();
	}

	// move drag
	bool mMoveDrag;
	/// <summary>
	/// At the start of a drag these hold the pointer's track coordinate and the thumb's start and
	/// end. Later drag events shift that saved span by how far the pointer has moved since then.
	/// </summary>
	float mMoveBase;
	float mMoveBar0;
	float mMoveBar1;

	// move jump
	bool mMoveJump;
	/// <summary>
	/// Paging first repeats after 0.25 s, then every 0.05 s while the pointer stays held.
	/// </summary>
	ZUITimer mTimer = new ZUITimer();
	float mMoveWait = 0.25f;

	// inner press
	Vector2	mBaseLocation;
	/// <summary>
	/// p.state is 1 on press, 2 while dragging and 0 on release or cancel. The returned value is
	/// the pointer's offset from the press point, clamped inside the view and multiplied by the
	/// world scale.
	/// </summary>
	protected internal override Vector2 OnInnerPress( ZUIPointer p ) {
		base.OnInnerPress( p );

		// zero point
		Vector2 tZP = p.location - p.slide;

		// reset
		Vector2	tDragPos = Vector2.zero;

		// mouse down
		if( p.state == 1 ) {
			mBaseLocation = tZP;
		}

		// mouse down & mouse drag
		if( p.state == 1 || p.state == 2 ) {
			// 범위가 벗어났는 가?
			if( tZP.x < 0 ) {
				tZP.x = 0;
			} else if( tZP.x > mSize.x - 1 ) {
				tZP.x = mSize.x - 1;
			}

			if( tZP.y < 0 ) {
				tZP.y = 0;
			} else if( tZP.y > mSize.y - 1 ) {
				tZP.y = mSize.y - 1;
			}

			tDragPos = tZP - mBaseLocation;
			tDragPos.x = tDragPos.x * this.transform.lossyScale.x;
			tDragPos.y = tDragPos.y * this.transform.lossyScale.y;
		}

		// mouse down or mouse drag start
		if( p.state == 1 || p.state == 2 ) {

			// update Position
			float bm;
			// bm is the pointer coordinate along the track axis, clamped to [0, length - 1]. It is
			// then shifted by the leading padding and clamped again to the padded track.
			if( mDirection == ZUIDirection.Horizontal ) {
				bm = p.location.x;
				bm = bm < 0 ? 0 : bm;

				bm = bm >= size.x ? size.x - 1 : bm;
			} else {
				bm = p.location.y;
				bm = bm < 0 ? 0 : bm;

				bm = bm >= size.y ? size.y - 1 : bm;
			}

			// bm limit
			float bm_limit;
			if( mDirection == ZUIDirection.Horizontal ) {
				bm_limit = size.x;
			} else {
				bm_limit = size.y;
			}
			bm = bm < 0 ? 0 : bm;
			bm = bm >= bm_limit ? bm_limit - 1 : bm;


			// size
			if( bm_limit <= 0 ) {
				return tDragPos;
			}

			// padding
			if( mDirection == ZUIDirection.Horizontal ) {
				bm -= mThumbPadding.left;
				bm_limit -= mThumbPadding.horizontal;
			} else {
				bm -= mThumbPadding.top;
				bm_limit -= mThumbPadding.vertical;
			}

			// bm limit
			bm = bm < 0 ? 0 : bm;
			bm = bm >= bm_limit ? bm_limit - 1 : bm;

			// get position
			float bp0;
			float bp1;
			// bp0 and bp1 are the thumb's current span for mState on the padded track, and bl is
			// its length.
			float bl = GetBarPosition( bm_limit, mState, out bp0, out bp1 );
			if( p.state == 1 ) {
				// A press inside the thumb starts a drag without moving the thumb.
				if( bm >= bp0 && bm < bp1 ) {
					mMoveDrag = true;
					mMoveBase = bm;
					mMoveBar0 = bp0;
					mMoveBar1 = bp1;
				} else if( mMoveType == ZUIMoveType.Direct ) {
					// Direct mode centers the thumb on the press, clamps it to the track ends and
					// then drags from there. For example, with a track of 228, bl = 114 and a
					// press at 20, bp0 = -37 is clamped to 0 and bp1 becomes 114.
					bp0 = bm - bl * 0.5f;
					bp1 = bm + bl * 0.5f;

					// bp limit
					if( bp0 < 0 ) {
						bp0 = 0;
						bp1 = bp0 + bl;
					} else if( bp1 > bm_limit ) {
						bp1 = bm_limit;
						bp0 = bp1 - bl;
					}
					UpdateImage( bp0, bp1 );
					UpdateState( bp0, bm_limit, bl );

					mMoveDrag = true;
					mMoveBase = bm;
					mMoveBar0 = bp0;
					mMoveBar1 = bp1;
				} else {
					// Slide mode pages the thumb by 80% of its length toward the press, then arms
					// the repeat timer.
					if( bm < bp0 ) {
						bp0 = bp0 - bl * 0.8f;
						bp1 = bp1 - bl * 0.8f;
					} else if( bm >= bp1 ) {
						bp0 = bp0 + bl * 0.8f;
						bp1 = bp1 + bl * 0.8f;
					}

					// bp limit
					if( bp0 < 0 ) {
						bp0 = 0;
						bp1 = bp0 + bl;
					} else if( bp1 > bm_limit ) {
						bp1 = bm_limit;
						bp0 = bp1 - bl;
					}
					UpdateImage( bp0, bp1 );
					UpdateState( bp0, bm_limit, bl );

					mMoveJump = true;
					mMoveWait = 0.25f;
					mTimer.Start();
				}
			} else if( p.state == 2 ) {
				if( mMoveDrag ) {
					// The saved span moves by the pointer's travel since the press. Clamping keeps
					// the thumb's length while it stops at either end.
					bp0 = mMoveBar0 + ( bm - mMoveBase );
					bp1 = mMoveBar1 + ( bm - mMoveBase );

					// bp limit
					if( bp0 < 0 ) {
						bp0 = 0;
						bp1 = bp0 + bl;
					} else if( bp1 > bm_limit ) {
						bp1 = bm_limit;
						bp0 = bp1 - bl;
					}

					// update
					UpdateImage( bp0, bp1 );
					UpdateState( bp0, bm_limit, bl );
				} else if( mMoveJump ) {
					// After the wait, the thumb takes another step if the pointer is still outside
					// it. Once the thumb covers the pointer, its span is applied again unchanged.
					if( mTimer.GetTotal() >= mMoveWait ) {
						if( bm < bp0 || bm >= bp1 ) {
							if( bm < bp0 ) {
								bp0 = bp0 - bl * 0.8f;
								bp1 = bp1 - bl * 0.8f;
							} else if( bm >= bp1 ) {
								bp0 = bp0 + bl * 0.8f;
								bp1 = bp1 + bl * 0.8f;
							}

							// bp limit
							if( bp0 < 0 ) {
								bp0 = 0;
								bp1 = bp0 + bl;
							} else if( bp1 > bm_limit ) {
								bp1 = bm_limit;
								bp0 = bp1 - bl;
							}
						}
						UpdateImage( bp0, bp1 );
						UpdateState( bp0, bm_limit, bl );
						mMoveWait = 0.05f;
						mTimer.Start();
					}
				}
			}
		}

		// mouse up or canceled
		if( p.state == 0 ) {
			// Release or cancel ends both drag and paging. The timer is simply left to run.
			mMoveDrag = false;
			mMoveJump = false;
		}


		return tDragPos;
	}

	// get bar position
	float GetBarPosition( float bm, float v, out float bp0, out float bp1 ) {
		// length
		float bl = mPresentRatio * bm;
		float ml = mMinimumRatio * bm;
		if( mRangeType == ZUIRangeType.Relative ) {
			if( bl < ml ) {
				bl = ml;
			}
		} else {
			bl = ml;
		}

		// bar position
		if( mPresentRatio >= 1.0f ) {
			bp0 = 0.0f;
			bp1 = bm;
		} else if( v < 0.0f ) {
			bp0 = 0.0f;
			bp1 = bp0 + bl;
		} else if( v + mPresentRatio > 1.0f ) {
			bp1 = bm;
			bp0 = bm - bl;
		} else {
			bp0 = ( bm - bl ) * v / ( 1.0f - mPresentRatio );
			bp1 = bp0 + bl;
		}

		return bl;
	}

	void UpdateState( float bp0, float bm, float bl ) {
		// This is the inverse of the mapping above: bp0 = 57 gives 0.5 * 57 / 114 = 0.25. When the
		// thumb fills the track, there is no free travel, so the state is left unchanged rather
		// than dividing by zero.
		if( bm - bl <= 0.0f ) {
			return;
		}
		UpdateState( ( 1.0f - mPresentRatio ) * bp0 / ( bm - bl ) );
	}

	// update state
	void UpdateState( float v ) {
		// mModify is set only when the value really changes. Nothing here clears it; the modify
		// property is how callers reset it.
		if( mState != v ) {
			mState = v;
			mModify = true;
		}
	}

	// update image
	void UpdateImage( float v ) {
		// The track length is the bar's extent along its axis minus the padding on both ends.
		float bm;
		if( mDirection == ZUIDirection.Horizontal ) {
			bm = size.x;
			bm -= mThumbPadding.horizontal;
		} else {
			bm = size.y;
			bm -= mThumbPadding.vertical;
		}

		float bp0;
		float bp1;
		GetBarPosition( bm, v, out bp0, out bp1 );
		UpdateImage( bp0, bp1 );
	}

	// update image
	void UpdateImage( float bp0, float bp1 ) {
		// thumb
		if( mThumb != null ) {
			if( mDirection == ZUIDirection.Horizontal ) {
				// The thumb spans bp0 to bp1 along the track, offset by the leading padding.
				// Across the track, it fills the frame inside the padding.
				mThumb.AlignmentLeftTop();
				mThumb.AnchorLeftTop();

				mThumb._x = bp0 + mThumbPadding.left;
				mThumb._w = bp1 - bp0;
				mThumb._y = mThumbPadding.top;
				mThumb._h = size.y - mThumbPadding.vertical;
			} else {
				mThumb.AlignmentLeftTop();
				mThumb.AnchorLeftTop();

				mThumb._y = bp0 + mThumbPadding.top;
				mThumb._h = bp1 - bp0;
				mThumb._x = mThumbPadding.left;
				mThumb._w = size.x - mThumbPadding.horizontal;
			}
		}
	}

	/// <summary>
	/// Switches off input on the bar, frame and thumb, and passes a fixed color to SetColor on the
	/// frame and thumb.
	/// </summary>
	public void DisableInteraction() {
		interaction.enabled = false;
		if( frame != null ) {
			frame.interaction.enabled = false;
			frame.SetColor( 0xffffffff );
		}
		if( thumb != null ) {
			thumb.interaction.enabled = false;
			thumb.SetColor( 0xffffffff );
		}
	}
}
