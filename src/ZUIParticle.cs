/*
 * Hosts a Unity particle system as a child GameObject of a UI view and gives its renderer a
 * material drawn from the screen's shared texture registry. The registry key is built from
 * texture, shader, an operation flag, grayscale, additive and clip flags. Each late update
 * rebuilds the key and calls UpdateMaterial, which swaps registrations only when some part of the
 * key or the screen has changed. The mView* fields hold the key last registered, so every
 * RemoveTexture call passes exactly the arguments given to AddTexture. Particle objects copied
 * from a supplied GameObject (mLoaded true) keep their own material and are left out of the
 * registry.
 */
using UnityEngine;

public class ZUIParticle : ZUIView
{
	[HideInInspector]
	[SerializeField]
	protected Texture   mTexture;

	[HideInInspector]
	[SerializeField]
	protected Shader        mShader;

	[HideInInspector]
	[SerializeField]
	protected ZUIRenderer.ZUIOperation   mOperation;

	[HideInInspector]
	[SerializeField]
	protected bool      mGrayscale;

	[HideInInspector]
	[SerializeField]
	protected bool      mAdditiveShader;

	[HideInInspector]
	[SerializeField]
	protected bool      mClipInvalidation;


	/// <summary>
	/// Snapshot of the key last registered with mRegisteredScreen; stays null until AddTexture
	/// returns a material.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private Texture mViewTexture;

	[HideInInspector]
	[SerializeField]
	private Shader mViewTextureShader;

	[HideInInspector]
	[SerializeField]
	protected bool mViewTextureGray;

	[HideInInspector]
	[SerializeField]
	protected bool mViewTextureAdd;

	[HideInInspector]
	[SerializeField]
	private bool mViewClipInvalidation;

	/// <summary>
	/// -1 is never produced by OnViewLateUpdate, which passes only 0 or 1, so an unset snapshot
	/// never matches a real key.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	private int mViewTextureOperation = -1;


	[HideInInspector]
	[SerializeField]
	private ZUIScreen mRegisteredScreen;


    [SerializeField]
    [HideInInspector]
    protected float mInterpolationFactor = 1f;

	[HideInInspector]
	[SerializeField]
	protected bool mHideMesh;

	/// <summary>
	/// Setters below raise this flag whenever a value they guard actually changes; it is not
	/// serialized, so every new instance starts with it set.
	/// </summary>
	private bool mRefreshMesh = true;

	[HideInInspector]
	[SerializeField]
	protected GameObject mParticleObject;

	/// <summary>
	/// True when mParticleObject was instantiated from a supplied GameObject rather than built by
	/// MakeParticleObject; material handling is skipped while it is set.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	protected bool mLoaded;

	[HideInInspector]
	[SerializeField]
	protected bool mImagePreview = true;

	//--------------------------------------------------------

	[HideInInspector]
	[SerializeField]
	protected bool mVisible = true;


    public ZUIParticle()
    {
    }

    public Texture texture
    {
        get
		{
        	return mTexture;
        }
        set
		{
			if (mTexture != value) {
				mTexture = value;
				refreshMesh = true;
        	}
        }
    }

    public void SetTexture( Texture tTexture )
    {
        texture = tTexture;
    }

    public Shader shader
    {
        get
		{
        	return mShader;
        }
        set
		{
			if (mShader != value) {
				mShader = value;
				refreshMesh = true;
        	}
        }
    }

    public void SetShader( Shader tShader )
    {
        shader = tShader;
    }

    /// <summary>
    /// Returns false and leaves the current shader unchanged when the path is empty or Shader.Find
    /// finds nothing.
    /// </summary>
    public bool SetShader( string tShaderPath )
    {
        if ( string.IsNullOrEmpty( tShaderPath ) ) {
            return false;
        }
        Shader shader = Shader.Find( tShaderPath );
        if ( shader == null ) {
            return false;
        }
        this.shader = shader;
        return true;
    }

    public ZUIRenderer.ZUIOperation operation
    {
		get
		{
			return mOperation;
		}
		set
		{
    		if ( mOperation != value ) {
                mOperation = value;
				refreshMesh = true;
            }
        }
    }

    public void SetOperation( ZUIRenderer.ZUIOperation tOperation )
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
			if ( mInterpolationFactor != value ) {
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
    		if ( mGrayscale != value ) {
                mGrayscale = value;
				refreshMesh = true;
            }
        }
    }

    public bool additiveShader
    {
		get
		{
			return mAdditiveShader;
		}
		set
		{
			if ( mAdditiveShader != value ) {
            	mAdditiveShader = value;
				refreshMesh = true;
			}
		}
    }

    public bool clipInvalidation
    {
		get
		{
			return mClipInvalidation;
		}
		set
		{
			if ( mClipInvalidation != value ) {
            	mClipInvalidation = value;
				refreshMesh = true;
			}
		}
    }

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

    public bool visible
    {
    	get
    	{
    		return mVisible;
    	}
		set
		{
    		if ( mVisible != value ) {
                mVisible = value;
				refreshMesh = true;
            }
        }
    }

    public void SetVisible( bool tVisible )
    {
		visible = tVisible;
    }

    public bool hideMesh
    {
    	get
    	{
    		return mHideMesh;
    	}
		set
		{
    		if ( mHideMesh != value ) {
                mHideMesh = value;
				refreshMesh = true;
            }
        }
    }

    /// <summary>
    /// Only a flag holder; setting it has no other effect here.
    /// </summary>
    public bool refreshMesh
    {
    	get
    	{
    		return mRefreshMesh;
    	}
		set
		{
    		mRefreshMesh = value;
        }
    }

    public ParticleSystem GetParticleSystem()
    {
		// Goes through the legacy particleSystem shortcut on the child GameObject, so it can
		// return null if that object has no ParticleSystem.
		if (mParticleObject == null) return null;
		return mParticleObject.particleSystem;
	}

	public ParticleSystem system
	{
		get
		{
			return GetParticleSystem();
		}
	}

    public bool loaded
    {
    	get
    	{
    		return mLoaded;
    	}
    }

	protected internal override void OnViewAwake()
	{
		// The snapshot fields are serialized, so an instance copied from another view would carry
		// that view's registration. Clearing them here means no RemoveTexture is issued for a
		// registration this instance never made, and the first UpdateMaterial registers afresh.
		mViewTexture                = null;
		mViewTextureShader          = null;
		mViewTextureOperation       = -1;
		mViewClipInvalidation       = false;
		mRegisteredScreen           = null;
	}

	protected internal override void OnViewStart()
	{
	}

	protected internal override void OnViewLateUpdate( ZUIScreen tScreen, Vector2 tSize, Vector2 tCenter, float tAlpha, float tGamma, float tLerp )
	{
		if ( mParticleObject != null )
		{
			// The particle object follows the view's layer every frame, so cameras culling by
			// layer treat both alike.
			mParticleObject.layer = gameObject.layer;
		}

		int tOp;
		// The registry key only tells Multiplication from any other operation: Multiplication is 0, everything
		// else is 1.
		if ( mOperation == ZUIRenderer.ZUIOperation.Multiplication ) {
			tOp = 0;
		} else {
			tOp = 1;
		}


		UpdateMaterial( tScreen, mTexture, mShader,
						tOp, mGrayscale, mAdditiveShader, mClipInvalidation );
	}


    /// <summary>
    /// Only generated particle objects are released: the material is cleared first, then the
    /// registration is removed with the exact key stored when it was added.
    /// </summary>
    protected internal override void OnViewDestroy()
    {
        if ( mLoaded == false ) {
			if ( mParticleObject != null ) {
				if ( mParticleObject.gameObject.renderer != null ) {
					ParticleSystemRenderer renderer = mParticleObject.gameObject.renderer as ParticleSystemRenderer;
		    		renderer.sharedMaterial = null;
		    		
		    		// unregister
		    		if ( mViewTexture != null && mRegisteredScreen != null ) {
		    			mRegisteredScreen.RemoveTexture( mViewTexture, mViewTextureShader, mViewTextureOperation,
		    											 mViewTextureGray, mViewTextureAdd, mViewClipInvalidation );
		    			mViewTexture = null;
		    			mRegisteredScreen = null;
		    		}
		    	}
			}
        }
    }

	/// <summary>
	/// True only when the particle object, its renderer and that renderer's shared material all
	/// exist.
	/// </summary>
	protected bool IsMaterial()
	{
		if ( mParticleObject == null ) return false;

		if ( mParticleObject.renderer == null ) return false;
		if ( mParticleObject.renderer.sharedMaterial == null ) return false;

		return true;
	}


    /// <summary>
    /// Returns false without touching anything when there is no particle renderer or the object was
    /// supplied by SetParticleObject. Otherwise it returns true, whether or not the key changed.
    /// </summary>
    protected internal bool UpdateMaterial( ZUIScreen tScreen, Texture tTexture, Shader tTextureShader,
                                            int tTextureOperation, bool tTextureGray, bool tTextureAdd, bool tClipInvalidation )
    {
    	if ( mParticleObject == null || mParticleObject.renderer == null ) {
			return false;
    	}

    	if ( mLoaded ) {
    		return false;
    	}

		ParticleSystemRenderer renderer = mParticleObject.gameObject.renderer as ParticleSystemRenderer;
		renderer.castShadows = false;
		renderer.receiveShadows = false;

		//-------------------

		if ( mViewTexture != tTexture || mViewTextureShader != tTextureShader || mViewTextureOperation != tTextureOperation ||
			 mViewTextureGray != tTextureGray || mViewTextureAdd != tTextureAdd || mViewClipInvalidation != tClipInvalidation ||
			 mRegisteredScreen != tScreen )
		{
			// The old material is cleared before unregistering, so the renderer does not hold a
			// material the screen has just released.
			renderer.sharedMaterial = null;

			if ( mViewTexture != null && mRegisteredScreen != null )
			{
				// unregister
    			mRegisteredScreen.RemoveTexture( mViewTexture, mViewTextureShader, mViewTextureOperation,
    											 mViewTextureGray, mViewTextureAdd, mViewClipInvalidation );
    			mViewTexture = null;
				mRegisteredScreen = null;
			}

			if ( tTexture != null && tScreen != null ) {
				// The snapshot is stored only when AddTexture returns a material. If it returns
				// null, mViewTexture stays null and still differs from tTexture, so the next late
				// update retries the registration.
				renderer.sharedMaterial = tScreen.AddTexture( tTexture, tTextureShader, tTextureOperation, tTextureGray, tTextureAdd, tClipInvalidation );
				if ( renderer.sharedMaterial != null ) {
					// register
    				mViewTexture                = tTexture;
    				mViewTextureShader          = tTextureShader;
					mViewTextureOperation       = tTextureOperation;
					mViewTextureGray            = tTextureGray;
					mViewTextureAdd             = tTextureAdd;
					mViewClipInvalidation       = tClipInvalidation;
					mRegisteredScreen           = tScreen;
				}
			}

			// Raised on any key change, including the case where the texture or screen became null
			// and nothing was registered.
			refreshMesh = true;
		}

    	return true;
    }

	//--------------------------------------------------------

    void OnWillRenderObject()
    {
        OnViewWillRenderObject();
    }

    protected virtual void OnViewWillRenderObject()
    {
    }

    //--------------------------------------------------------

	public bool MakeParticleObject( string tPath )
	{
        Texture tex = Resources.Load( tPath, typeof( Texture ) ) as Texture;
        if ( tex == null ) {
			return false;
        }

        return MakeParticleObject( tex );
	}

	/// <summary>
	/// Replaces any existing particle object with a bare ParticleSystem that shows tTexture. Its
	/// registration is released first, while its renderer still exists, because DestroyImmediate
	/// follows.
	/// </summary>
	public bool MakeParticleObject( Texture tTexture )
	{
        if ( tTexture == null ) {
			return false;
        }

		if ( mLoaded == false ) {
			if ( mParticleObject != null ) {
				if ( mParticleObject.gameObject.renderer != null ) {
					ParticleSystemRenderer renderer = mParticleObject.gameObject.renderer as ParticleSystemRenderer;
		    		renderer.sharedMaterial = null;
		    		
		    		// unregister
		    		if ( mViewTexture != null && mRegisteredScreen != null ) {
		    			mRegisteredScreen.RemoveTexture( mViewTexture, mViewTextureShader, mViewTextureOperation,
		    											 mViewTextureGray, mViewTextureAdd, mViewClipInvalidation );
		    			mViewTexture = null;
		    			mRegisteredScreen = null;
		    		}
		    	}
			}
		}

        if ( mParticleObject != null ) {
			DestroyImmediate( mParticleObject );
			mParticleObject = null;
        }

        mParticleObject = new GameObject( "- ParticleSystem" );
        mParticleObject.layer = gameObject.layer;
        // localPosition is set after parenting (which keeps the world position), so the object
        // sits at the view's origin.
        mParticleObject.transform.parent = transform;
        mParticleObject.transform.localPosition = Vector3.zero;

        // These start speed and start size values are the only particle settings this method
        // applies; the rest keep ParticleSystem defaults.
        ParticleSystem system = mParticleObject.AddComponent<ParticleSystem>();
        system.startSpeed = 500f;
        system.startSize  = 100f;

		// Assigning the texture here lets the next OnViewLateUpdate find a changed key and
		// register a material for the new renderer.
		SetTexture( tTexture );

		// Marks the object as generated, so UpdateMaterial manages its material.
		mLoaded = false;

		return true;
	}

	//--------------------------------------------------------

	public bool LoadParticleObject( string tPath )
	{
        GameObject go = Resources.Load( tPath, typeof( GameObject ) ) as GameObject;
        if ( go == null ) {
			return false;
        }

        return SetParticleObject( go );
	}

	/// <summary>
	/// Takes an Instantiate copy of tParticleObject, so the passed object itself is never
	/// reparented or modified.
	/// </summary>
	public bool SetParticleObject( GameObject tParticleObject )
	{
        if ( tParticleObject == null ) {
			return false;
        }

		if ( mLoaded == false ) {
			if ( mParticleObject != null ) {
				if ( mParticleObject.gameObject.renderer != null ) {
					ParticleSystemRenderer renderer = mParticleObject.gameObject.renderer as ParticleSystemRenderer;
		    		renderer.sharedMaterial = null;
		    		
		    		// unregister
		    		if ( mViewTexture != null && mRegisteredScreen != null ) {
		    			mRegisteredScreen.RemoveTexture( mViewTexture, mViewTextureShader, mViewTextureOperation,
		    											 mViewTextureGray, mViewTextureAdd, mViewClipInvalidation );
		    			mViewTexture = null;
		    			mRegisteredScreen = null;
		    		}
		    	}
			}
		}

        if ( mParticleObject != null ) {
			DestroyImmediate( mParticleObject );
			mParticleObject = null;
        }

        mParticleObject = Instantiate( tParticleObject ) as GameObject;
        mParticleObject.layer = gameObject.layer;
        mParticleObject.transform.parent = transform;
        mParticleObject.transform.localPosition = Vector3.zero;

        // From now on UpdateMaterial and OnViewDestroy leave this copy's material alone.
        mLoaded = true;

		return true;
	}

	//--------------------------------------------------------

    public bool LoadBlankTexture()
    {
        // Going through the property raises refreshMesh on change; false means the resource was
        // not found and the texture is now null.
        texture = Resources.Load( "Textures/ZUIBlank" ) as Texture;
        if ( mTexture == null ) return false;

        return true;
    }

	public virtual Texture LoadTexture( string tPath )
	{
		return LoadTexture( tPath, 0f, 0f );
	}

	/// <summary>
	/// A non-positive w or h falls back to the texture's own pixel size for that axis. For example,
	/// a 128x128 texture loaded with w = 0 and h = 64 gives a view size of 128x64. The
	/// single-argument overload passes 0 and 0, so the view takes the texture's native size.
	/// </summary>
	public virtual Texture LoadTexture( string tPath, float w, float h )
	{
		if ( string.IsNullOrEmpty( tPath ) ) {
			return null;
		}

		texture = Resources.Load( tPath ) as Texture;
		if ( texture == null ) {
			return null;
		}

		float tWidth, tHeight;
		if ( w > 0f ) {
			tWidth = w;
		} else {
			tWidth = mTexture.width;
		}

		if ( h > 0f ) {
			tHeight = h;
		} else {
			tHeight = mTexture.height;
		}

		size = new Vector2( tWidth, tHeight );

		return mTexture;
	}
}
