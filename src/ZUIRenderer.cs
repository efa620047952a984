/*
 * Turns a view into a drawable mesh by owning a MeshRenderer and MeshFilter pair and holding one
 * texture registration with a ZUIScreen, which supplies the shared material. OnViewAwake creates
 * the components and an empty mesh and clears the registration. UpdateMaterial swaps registrations
 * when any texture setting or the screen changes, and OnViewDestroy releases the registration and
 * destroys the mesh. Subclasses supply geometry through UpdateMesh, and visibility, hiding or
 * material changes raise the refreshMesh flag.
 */
using UnityEngine;


using System.IO.Compression;
using ICSharpCode.SharpZipLib.Zip;

public class ZUIRenderer : ZUIView
{
	/// <summary>
	/// Decides in UpdateMesh whether the uv1 channel receives a blend factor (Interpolation) or
	/// stays empty (Multiplication).
	/// </summary>
	public enum ZUIOperation
	{
		Multiplication,
		Interpolation
	}

	public enum ZUIEffectType
	{
		None,
		Shadow,
		Outline,
		StrongOutline
	}

	[HideInInspector]
	[SerializeField]
	private Texture mViewTexture = null;

	[HideInInspector]
	[SerializeField]
	private Shader mViewTextureShader = null; //using mViewTexture's shader or designated shader

	[HideInInspector]
	[SerializeField]
	private int mViewTextureOperation = -1;	//-1:No ext, 0: XXXX.R = XXXX.R * mViewTexture.R, else interpolation

	[HideInInspector]
	[SerializeField]
	protected bool mViewTextureGray;

	[HideInInspector]
	[SerializeField]
	protected bool mViewTextureAdd;

	[HideInInspector]
	[SerializeField]
	private bool mViewClipInvalidation;

	[HideInInspector]
	[SerializeField]
	private ZUIScreen mRegisteredScreen = null;

	[SerializeField]
	[HideInInspector]
	protected bool mHideMesh = false;

	[SerializeField]
	[HideInInspector]
	protected bool mVisible = true;

	[SerializeField]
	[HideInInspector]
	private MeshRenderer mMeshRenderer = null;
	
	[HideInInspector]
	[SerializeField]
	private MeshFilter mMeshFilter = null;
	/// <summary>
	/// Not serialized, so each loaded instance starts with it set; code in this class only ever
	/// raises it.
	/// </summary>
	bool mRefreshMesh = true;

	/***********************************************
	 * Functions
	 **********************************************/
	# region Functions

	public bool visible
	{
		get
		{
			return mVisible;
		}
		set
		{
			// Only a real change raises refreshMesh, so assigning the same value again requests
			// nothing.
			if(mVisible != value)
			{
				mVisible = value;
				refreshMesh = true;
			}
		}
	}

	public void SetVisible(bool tVisible)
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
			if (mHideMesh != value)
			{
				mHideMesh = value;
				refreshMesh = true;
			}
		}

	}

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

	#region Event System

	internal protected override void OnViewAwake()
	{
		// Clears the serialized registration so that the first UpdateMaterial call with a texture
		// sees a difference and registers afresh.
		mViewTexture = null;
		mViewTextureShader = null;
		mViewTextureOperation = -1;
		mViewClipInvalidation = false;
		mRegisteredScreen = null;

		mMeshRenderer = this.gameObject.GetComponent<MeshRenderer>();
		if (mMeshRenderer == null)
		{
			mMeshRenderer = this.gameObject.AddComponent<MeshRenderer>();
		}

		mMeshFilter = this.gameObject.GetComponent<MeshFilter>();
		if (mMeshFilter == null)
		{
			mMeshFilter = this.gameObject.AddComponent<MeshFilter>();
		}
		else
		{
			// An existing filter is destroyed and replaced, so the filter used afterwards is one
			// added here.
			GameObject.DestroyImmediate(mMeshFilter);
			mMeshFilter = null;
			mMeshFilter = this.gameObject.AddComponent<MeshFilter>();
		}
		if (mMeshFilter != null)
		{
			// UpdateMesh and ClearMesh return false without this mesh, so it is created here or
			// emptied if already present.
			if (mMeshFilter.sharedMesh == null)
			{
				mMeshFilter.sharedMesh = new Mesh();
			}
			else
			{
				mMeshFilter.sharedMesh.Clear();
			}
		}


	}

	internal protected override void OnViewDestroy()
	{

		if (mMeshRenderer != null)
		{
			mMeshRenderer.sharedMaterial = null;
			// Releases only when both texture and screen were recorded, the same condition under
			// which UpdateMaterial registers.
			if (mViewTexture != null && mRegisteredScreen != null)
			{
                mRegisteredScreen.RemoveTexture(mViewTexture, mViewTextureShader, mViewTextureOperation, mViewTextureGray, mViewTextureAdd, mViewClipInvalidation);
                mViewTexture = null;
                mRegisteredScreen = null;
            }
		}

		if (mMeshFilter != null && mMeshFilter.sharedMesh != null)
		{
			mMeshFilter.sharedMesh.Clear();
			// Destroy is not allowed in the editor outside play mode, so DestroyImmediate is used
			// there.
			if (Application.isEditor && !Application.isPlaying)
			{
				GameObject.DestroyImmediate(mMeshFilter.sharedMesh);
			}
			else
			{
				GameObject.Destroy(mMeshFilter.sharedMesh);
			}
			mMeshFilter.sharedMesh = null;
		}

	}

	#endregion
	#region Mesh Functions

	internal protected bool IsMaterial()
	{
		if (mMeshRenderer == null)
		{
			return false;
		}
		if (mMeshRenderer.sharedMaterial == null)
		{
			return false;
		}
		return true;
	}

    /// <summary>
    /// Returns false only when there is no MeshRenderer, and true even if the screen gave no
    /// material. Shadows are switched off on every call.
    /// </summary>
    internal protected bool UpdateMaterial(ZUIScreen tScreen, Texture tTexture, Shader tTextureShader, int tTextureOperation, bool tTextureGray, bool tTextureAdd, bool tClipInvalidation)
    {
        if (mMeshRenderer == null)
        {
            return false;
        }
        mMeshRenderer.castShadows = false;
        mMeshRenderer.receiveShadows = false;

        // The clip flag is part of this comparison, so changing only that flag also replaces the
        // registration.
        if (mViewTexture != tTexture || mViewTextureShader != tTextureShader || mViewTextureOperation != tTextureOperation || mViewTextureGray != tTextureGray || mViewTextureAdd != tTextureAdd || mViewClipInvalidation != tClipInvalidation || mRegisteredScreen != tScreen)
        {
            mMeshRenderer.sharedMaterial = null;

            // Unregisters with the recorded values, the same set earlier passed to AddTexture,
            // before they are overwritten.
            if (mViewTexture != null && mRegisteredScreen != null)
            {
                mRegisteredScreen.RemoveTexture(mViewTexture, mViewTextureShader, mViewTextureOperation, mViewTextureGray, mViewTextureAdd, mViewClipInvalidation);
                mViewTexture = null;
                mRegisteredScreen = null;
            }

            if (tTexture != null && tScreen != null)
            {
                //Add to New Screen ZUIScreen
                mMeshRenderer.sharedMaterial = tScreen.AddTexture(tTexture, tTextureShader, tTextureOperation, tTextureGray, tTextureAdd, tClipInvalidation);
                // If AddTexture yields null, texture and screen stay cleared, so a repeat call
                // with the same arguments differs again and retries.
                if (mMeshRenderer.sharedMaterial != null)
                {
                    mViewTexture = tTexture;
                    mViewTextureShader = tTextureShader;
                    mViewTextureOperation = tTextureOperation;
                    mViewTextureGray = tTextureGray;
                    mViewTextureAdd = tTextureAdd;
                    mViewClipInvalidation = tClipInvalidation;
                    mRegisteredScreen = tScreen;
                }

            }
            else
            {
                //Just record material
                mViewTexture = tTexture;
                mViewTextureShader = tTextureShader;
                mViewTextureOperation = tTextureOperation;
                mViewTextureGray = tTextureGray;
                mViewTextureAdd = tTextureAdd;
                mViewClipInvalidation = tClipInvalidation;
            }

            // Keeping values without a screen makes later identical calls count as unchanged;
            // either branch requests a mesh refresh.
            refreshMesh = true;
        }

        return true;
    }

	internal protected bool ClearMesh()
	{
		if (mMeshFilter == null)
		{
			return false;
		}
		if (mMeshFilter.sharedMesh == null)
		{

			return false;
		}
		mMeshFilter.sharedMesh.Clear();
		return true;
	}

	/// <summary>
	/// Clearing first lets the vertex count shrink without old triangle indices pointing past the
	/// new vertices. Returns false without a filter or mesh.
	/// </summary>
	protected bool UpdateMesh(Vector3[] pVD, Color32[] pCD, Vector2[] pTD, int[] pID, ZUIOperation tOpeartion, float tFactor)
	{
		if (mMeshFilter == null)
		{
			return false;
		}
		if (mMeshFilter.sharedMesh == null)
		{
			return false;
		}
		mMeshFilter.sharedMesh.Clear();
		mMeshFilter.sharedMesh.vertices = pVD;
		mMeshFilter.sharedMesh.colors32 = pCD;
		mMeshFilter.sharedMesh.uv = pTD;
		mMeshFilter.sharedMesh.triangles = pID;

		if (tOpeartion == ZUIOperation.Interpolation)
		{
			// One entry per UV, each (tFactor, 1); with tFactor 0.25 every vertex gets (0.25, 1).
			// Under Multiplication uv1 stays empty after Clear.
			Vector2[] lMuiltObject = new Vector2[pTD.Length];
			for(int i = 0; i < pTD.Length; i++)
			{
				lMuiltObject[i] = new Vector2(tFactor, 1f);
			}
			mMeshFilter.sharedMesh.uv1 = lMuiltObject;
		}

		mMeshFilter.sharedMesh.RecalculateNormals();
		mMeshFilter.sharedMesh.RecalculateBounds();

		return true;
	}


	/// <summary>
	/// Unity calls this for each camera about to render the object; subclasses hook in through
	/// OnViewWillRenderObject.
	/// </summary>
	private void OnWillRenderObject()
	{
		OnViewWillRenderObject();
	}

	protected virtual void OnViewWillRenderObject()
	{
	}

	internal protected override void OnViewApplicationPause(bool tPause)
	{
		if (Application.isPlaying)
		{
			if (!tPause)
			{
			}
		}
	}

	#endregion
	#endregion
}
