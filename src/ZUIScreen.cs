/*
 * Runs one UI screen as a component that owns a child camera and a child light. It sizes its area
 * from the device resolution or from a parent's clip area, and it pools one shared material for
 * each texture and shader combination. Initialize creates the camera and light children, and
 * SetDefault applies presets chosen by the game object's name. Each UpdateState call, given a
 * ZUIScreenParameter, runs SetCamera and then UpdateMaterialList, which refresh the viewport,
 * clear flags, culling, projection, the light, and each pooled material's shader and clip values.
 * AddTexture and RemoveTexture reference-count the pool. The input manager is refreshed on start,
 * enable, disable and destroy, and it hands out 2D target layers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ZUI screen UI class.
/// Attach to any game object as a component to create a ZUI screen.
/// </summary>
public class ZUIScreen : ZUIView
{
	/// <summary>
	/// Dimension type enums
	/// </summary>
	public enum ZUIDimensionType
	{
		/// <summary>
		/// Type2D makes SetCamera place the camera from the screen size and center and switch the
		/// light off; Type3D uses the stored camera position, eye type and light settings instead.
		/// </summary>
		Type2D = 0,
		Type3D
	}

	/// <summary>
	/// One pool entry per distinct combination of texture, shader, operation, gray flag, add flag
	/// and clip-invalidation flag; AddTexture and RemoveTexture match entries on exactly these six
	/// fields.
	/// </summary>
	[Serializable()]
	public class ViewMaterialList
	{
		/// <summary>
		/// An entry whose texture has become null (destroyed) is removed by UpdateMaterialList, and
		/// its shared material is destroyed with it.
		/// </summary>
		public Texture mUniqueTexture;
		public Shader mUniqueTextureShader;
		/// <summary>
		/// 0 selects the normal-atlas shader family, 1 the line-atlas family and 2 the font family
		/// in SetMaterialState; any other value leaves the material's shader as it is unless an
		/// explicit shader is set.
		/// </summary>
		public int mUniqueTextureOperation;
		public bool mUniqueTextureGray;
		public bool mUniqueTextureAdd;
		/// <summary>
		/// When true, the material uses the unclipped shader and an identity texture offset and
		/// scale, whatever clip type the parent reports.
		/// </summary>
		public bool mClipInvalidation;

		/// <summary>
		/// Reference count of AddTexture calls sharing mSharedMaterial; the material is destroyed
		/// when RemoveTexture brings it to zero.
		/// </summary>
		public int mCount;
		public Material mSharedMaterial;
		/// <summary>
		/// Set on creation so that the next SetMaterialState replaces the placeholder shader;
		/// cleared once a shader has been chosen.
		/// </summary>
		public bool mUpdateShader;
	}

	#region SerializeField
	[SerializeField]
	[HideInInspector]
	private ZUIFont mDefaultFont;   // default ZUI font for all labels

	[SerializeField]
	[HideInInspector]
	private bool mDefaultResourceEnable = true; // default resources

	/// <summary>
	/// Recomputed from the signs of the size by UpdateSize and SetCamera; when both size components
	/// are positive, the previous mode is kept.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	protected ZUIGridMode mGridMode;		// grid mode

	/// <summary>
	/// Master timescale
	/// </summary>
	[HideInInspector]
	[SerializeField] protected float mMasterTimeScale = 1.0f;

	/// <summary>
	/// View Material group
	/// </summary>
	[HideInInspector]
	[SerializeField] protected List<ViewMaterialList> mViewMaterialList = new List<ViewMaterialList>();
    #endregion

    /// <summary>
    /// Clipping
    /// NOTE: Attached view clip type - clipped by this screen
    /// </summary>
	[HideInInspector]
	[SerializeField] protected internal ZUIClipType mClipType;
	/// <summary>
	/// Stored and exposed through clipSoftness; the softness that reaches the materials comes from
	/// the ZUIScreenParameter passed to UpdateState, not from this field.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected internal Vector2 mClipSoftness = new Vector2(10.0f, 10.0f);
	/// <summary>
	/// Fixed clip type (this view and attached views)
	/// </summary>
	[HideInInspector]
	[SerializeField] protected internal ZUIClipType mClipTypeFixed;

	#region Camera

	/// <summary>
	/// Camera
	/// </summary>
	[HideInInspector]
	[SerializeField] protected GameObject mCameraObject;
	/// <summary>
	/// Cached Camera of mCameraObject; SetCamera fills it with GetComponent when it is null.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected Camera mCameraInstance;
	/// <summary>
	/// False hides the camera object from the hierarchy; SetCamera reapplies this on every call.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected bool mCameraVisible;

	/// <summary>
	/// Camera Settings
	/// </summary>
	[HideInInspector]
	[SerializeField] protected bool mCameraSynchronous = true;
	/// <summary>
	/// Selects the 2D or 3D branch of SetCamera and sets mIsScreen3D.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected ZUIDimensionType mDimensionType;

	/// <summary>
	/// Together with mDepthFill this picks the camera clear flags: both true gives Skybox, color
	/// only gives Color, depth only gives Depth, and neither gives Nothing.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected bool mColorFill = true;
	/// <summary>
	/// Background color handed to the camera on every synchronous SetCamera.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected Color mColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
	/// <summary>
	/// See mColorFill for how this combines into clear flags.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected bool mDepthFill;

	/// <summary>
	/// Requested camera depth; UpdateCameraDepth raises it above the parent's depth when needed.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected float mCameraDepth = 1.0f;

	/// <summary>
	/// False gives the camera a culling mask of 0, so it only clears and renders nothing.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected bool mTargetLayerEnabled = true;
	/// <summary>
	/// Layer index, not a mask: SetCamera culls with 1 &lt;&lt; index, so 8 gives mask 256.
	/// SetDefault may replace it with an unused layer from the input manager.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected int mTargetLayer2D = 8;
	/// <summary>
	/// Used as the culling mask value of the 3D camera and of the light; the "3D" preset in
	/// SetDefault sets it to 1.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected int mTargetLayer3D = 23;

	/// <summary>
	/// Orthographic or perspective, applied in both the 2D and 3D branches of SetCamera.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected ZUIProjectionType mProjectionType;
	/// <summary>
	/// The nearClip setter only accepts positive values.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected float mNearClip = 1.0f;
	/// <summary>
	/// The farClip setter only accepts values above the current near plane.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected float mFarClip = 4000.0f;
	/// <summary>
	/// Used only by the 3D orthographic projection, whose orthographic size is distance times
	/// tan(fieldOfView / 2).
	/// </summary>
	[HideInInspector]
	[SerializeField] protected float mDistance = 10.0f;
	[HideInInspector]
	[SerializeField] protected float mFieldOfView = 53.1301f;

	/// <summary>
	/// Local position of the 3D camera; the setters keep attention equal to position plus
	/// direction.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected Vector3 mCameraPosition = new Vector3(0.0f, 0.0f, -10.0f);
	/// <summary>
	/// Free keeps the direction fixed when the position moves; Lock keeps the attention point fixed
	/// and recomputes the direction.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected ZUIEyeType mCameraEyeType = ZUIEyeType.Lock;
	/// <summary>
	/// Unnormalized view vector; its length is kept, for example (0,0,10) after CameraReset.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected Vector3 mCameraDirection = new Vector3(0.0f, 0.0f, 1.0f);
	[HideInInspector]
	[SerializeField] protected Vector3 mCameraAttention = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Up vector used by LookAt; setters reject values exactly opposite the view direction.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected Vector3 mCameraUpper = new Vector3(0.0f, 1.0f, 0.0f);
	[HideInInspector]
	[SerializeField] protected Vector3 mCameraTranslation = Vector3.zero;
	[HideInInspector]
	[SerializeField] protected ZUIRotationType mCameraRotationTypeSelector = ZUIRotationType.Roll;
	[HideInInspector]
	[SerializeField] protected float mCameraRotationAngle;
    #endregion

    #region Light

    /// <summary>
    /// Light
    /// </summary>
	[HideInInspector]
	[SerializeField] protected GameObject mLightObject;
	/// <summary>
	/// Cached Light of mLightObject, filled lazily by SetCamera.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	protected Light mLightInstance;
	/// <summary>
	/// False hides the light object from the hierarchy.
	/// </summary>
	[SerializeField]
	[HideInInspector]
	protected bool mLightVisible;

	/// <summary>
	/// Light Settings
	/// </summary>
	[HideInInspector]
	[SerializeField] protected bool mLightSynchronous = true;
	/// <summary>
	/// Copied into Light.enabled only for 3D screens with light synchronization on; 2D screens
	/// always disable the light.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected bool mLightEnable = true;
	[SerializeField]
	[HideInInspector]
	protected Color mLightColor = Color.white;
	/// <summary>
	/// The light fields from here on reach the Light component only in the 3D branch of SetCamera
	/// while mLightSynchronous is true.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected LightType mLightType = LightType.Directional;
	[HideInInspector]
	[SerializeField] protected float mLightIntensity = 1.0f;
	[HideInInspector]
	[SerializeField] protected float mLightRange = 10.0f;
	[HideInInspector]
	[SerializeField] protected float mLightSpotAngle = 30.0f;
	[HideInInspector]
	[SerializeField] protected Vector3 mLightPosition = new Vector3(0.0f, 0.0f, -2.0f);
	/// <summary>
	/// Converted in SetCamera into a local rotation that turns +Z onto this vector.
	/// </summary>
	[HideInInspector]
	[SerializeField] protected Vector3 mLightDirection = new Vector3(0.0f, 0.0f, 1.0f);
    #endregion

    /// <summary>
    /// Default resources
    /// </summary>
    public bool defaultResourceEnable
	{
		get { return mDefaultResourceEnable; }
		set { mDefaultResourceEnable = value; }
	}

	/// <summary>
	/// Default ZUIFont
	/// </summary>
	public ZUIFont defaultFont { get { return mDefaultFont; } set { mDefaultFont = value; } }

    /// <summary>
    /// Grid mode
    /// </summary>
    public ZUIGridMode gridMode { get { return mGridMode; } set { mGridMode = value; } }

	/// <summary>
	/// Master timescale
	/// </summary>
	public float masterTimeScale
	{
		get { return mMasterTimeScale; }
		// Negative values are ignored silently; zero is accepted.
		set { if (value >= 0) mMasterTimeScale = value; }
	}

	/// <summary>
	/// View Material group
	/// </summary>
	public List<ViewMaterialList> viewMaterialList { get { return mViewMaterialList; } }

    /// <summary>
    /// Clipping
    /// NOTE: Attached view clip type - clipped by this screen
    /// </summary>
	public ZUIClipType clipType { get { return mClipType; } set { mClipType = value; } }
	public void SetClipType(ZUIClipType tClipType) { clipType = tClipType; }

	/// <summary>
	/// Clip softness (in pixel)
	/// </summary>
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }
	public void SetClipSoftness(float w, float h) { clipSoftness = new Vector2(w, h); }
	public void SetClipSoftness(Vector2 tClipSoftness) { clipSoftness = tClipSoftness; }

	/// <summary>
	/// Fixed clip type (this view and attached views)
	/// </summary>
	public ZUIClipType clipTypeFixed { get { return mClipTypeFixed; } }

    #region Camera

    /// <summary>
    /// Camera parameters
    /// </summary>
	public GameObject cameraObject
	{
		// Getter returns the stored child; the setter enforces that a camera object is null or a
		// direct child.
		get { return mCameraObject; }
		set
		{
			if (mCameraObject != value)
			{
				// A non-null object that is not a direct child of this screen's transform is
				// rejected without any change.
				if (value != null && value.transform.parent != this.transform) return;
				// The previous camera object is destroyed on replacement, so passing null removes
				// the camera child entirely.
				if (mCameraObject != null) { GameObject.Destroy(mCameraObject); mCameraObject = null; }
				mCameraObject = value;
			}
		}
	}
	/// <summary>
	/// Read-only; assigned by Initialize or lazily by SetCamera.
	/// </summary>
	public Camera cameraInstance { get { return mCameraInstance; } }
	public bool cameraVisible { get { return mCameraVisible; } set { mCameraVisible = value; } }

	/// <summary>
	/// Camera settings
	/// </summary>
	public bool cameraSynchronous { get { return mCameraSynchronous; } set { mCameraSynchronous = value; } }
	public ZUIDimensionType dimensionType { get { return mDimensionType; } set { mDimensionType = value; } }

	public bool colorFill { get { return mColorFill; } set { mColorFill = value; } }
	public void SetColorFill(bool tColorFill) { colorFill = tColorFill; }

	public Color color
	{
		get { return mColor; }
		set
		{
			if (mColor.Equals(value) == false)
			{
				mColor = value;
			}
		}
	}
	/// <summary>
	/// Unlike color, this setter also updates colorFill from the new value.
	/// </summary>
	public Color backgroundColor
	{
		get { return mColor; }
		set
		{
			if (mColor.Equals(value) == false)
			{
				mColor = value;
			}
			// Only fully transparent black turns fill off: (0,0,0,0) sets colorFill false, while
			// (0,0,0,0.5) or (1,0,0,0) set it true.
			if (mColor.r == 0.0f && mColor.g == 0.0f && mColor.b == 0.0f && mColor.a == 0.0f)
			{
				colorFill = false;
			}
			else
			{
				colorFill = true;
			}
		}
	}
	public void SetBackgroundColor(Color tColor) { backgroundColor = tColor; }
	public void SetBackgroundColor(float tR, float tG, float tB, float tA) { backgroundColor = new Color(tR, tG, tB, tA); }
	/// <summary>
	/// Unpacks 0xAARRGGBB: 0x80FF0000 gives r 255, g 0, b 0, a 128, so a half-transparent red; the
	/// implicit Color32 conversion then runs through backgroundColor.
	/// </summary>
	public void SetBackgroundColor(uint tARGB) { backgroundColor = new Color32((byte)((tARGB >> 16) & 0xFF), (byte)((tARGB >> 8) & 0xFF), (byte)(tARGB & 0xFF), (byte)((tARGB >> 24) & 0xFF)); }
	public Color GetBackgroundColor() { return mColor; }

	public bool depthFill { get { return mDepthFill; } set { mDepthFill = value; } }
	public void SetDepthFill(bool tDepthFill) { depthFill = tDepthFill; }

	public float cameraDepth { get { return mCameraDepth; } set { mCameraDepth = value; } }
	public void SetCameraDepth(float tCameraDepth) { cameraDepth = tCameraDepth; }

	public bool targetLayerEnabled { get { return mTargetLayerEnabled; } set { mTargetLayerEnabled = value; } }
	public int targetLayer2D { get { return mTargetLayer2D; } set { mTargetLayer2D = value; } }
	public int targetLayer3D { get { return mTargetLayer3D; } set { mTargetLayer3D = value; } }

	public ZUIProjectionType projectionType { get { return mProjectionType; } set { mProjectionType = value; } }
	/// <summary>
	/// Nonpositive near planes are ignored.
	/// </summary>
	public float nearClip { get { return mNearClip; } set { if (value > 0.0f) mNearClip = value; } }
	/// <summary>
	/// A far plane at or below the current near plane is ignored, so with near 1 a far of 0.5
	/// leaves the old value; to shrink both, lower near first.
	/// </summary>
	public float farClip { get { return mFarClip; } set { if (value > mNearClip) mFarClip = value; } }
	public float distance { get { return mDistance; } set { mDistance = value; } }
	public float fieldOfView { get { return mFieldOfView; } set { mFieldOfView = value; } }

	/// <summary>
	/// 3D camera parameters
	/// </summary>
	public Vector3 cameraPosition
	{
		// Moving the camera keeps the eye-type invariant: Free moves the attention point with the
		// camera, and Lock keeps the attention point and re-aims the direction.
		set
		{
			if (mCameraPosition != value)
			{
				if (mCameraEyeType == ZUIEyeType.Free)
				{
					Vector3 direction = mCameraDirection.normalized;
					Vector3 upper = mCameraUpper.normalized;
					// A direction exactly opposite the up vector is rejected, and position and
					// attention stay unchanged.
					if (Vector3.Dot(direction, upper) <= -1.0f) return;
					// Attention follows the moved camera, so the view direction is unchanged.
					mCameraAttention = value + mCameraDirection;
					mCameraPosition = value;
				}
				else
				{
					// Example: attention (0,0,0) and a new position (0,0,-5) give direction
					// (0,0,5).
					Vector3 direction = (mCameraAttention - value).normalized;
					Vector3 upper = mCameraUpper.normalized;
					if (Vector3.Dot(direction, upper) <= -1.0f) return;
					mCameraDirection = mCameraAttention - value;
					mCameraPosition = value;
				}
			}
		}
		get { return mCameraPosition; }
	}
	public ZUIEyeType cameraEyeType { get { return mCameraEyeType; } set { mCameraEyeType = value; } }

	public Vector3 cameraDirection
	{
		// A zero vector is ignored; otherwise attention is recomputed from the current position
		// and the eye type switches to Free.
		set
		{
			if (value.magnitude > 0.0f)
			{
				Vector3 direction = value.normalized;
				Vector3 upper = mCameraUpper.normalized;
				// Rejects a direction exactly opposite the current up vector.
				if (Vector3.Dot(direction, upper) <= -1.0f) return;
				mCameraDirection = value;
				mCameraAttention = mCameraPosition + value;
				mCameraEyeType = ZUIEyeType.Free;
			}
		}
		get { return mCameraDirection; }
	}
	public Vector3 cameraAttention
	{
		set
		{
			// Ignored when equal to the camera position; otherwise the direction is re-derived and
			// the eye type switches to Lock.
			if (value != mCameraPosition)
			{
				Vector3 direction = (value - mCameraPosition).normalized;
				Vector3 upper = mCameraUpper.normalized;
				if (Vector3.Dot(direction, upper) <= -1.0f) return;
				mCameraAttention = value;
				mCameraDirection = value - mCameraPosition;
				mCameraEyeType = ZUIEyeType.Lock;
			}
		}
		get { return mCameraAttention; }
	}
	public Vector3 cameraUpper
	{
		set
		{
			// A zero vector is ignored, and so is an up vector exactly opposite the current view
			// direction.
			if (value.magnitude > 0.0f)
			{
				Vector3 direction = mCameraDirection.normalized;
				Vector3 upper = value.normalized;
				if (Vector3.Dot(direction, upper) <= -1.0f) return;
				mCameraUpper = value;
			}
		}
		get { return mCameraUpper; }
	}

	public Vector3 cameraTranslation { get { return mCameraTranslation; } set { mCameraTranslation = value; } }
	/// <summary>
	/// Camera translation
	/// </summary>
	/// <param name="tTranslation"></param>
	public void CameraTranslate(Vector3 tTranslation)
	{
		// Only the position moves; direction and attention keep their stored values.
		mCameraPosition = mCameraPosition + tTranslation;
	}
	/// <summary>
	/// Camera translation reset
	/// </summary>
	public void CameraTranslationReset()
	{
		// Restores the default position and clears the translation, leaving direction, attention
		// and up unchanged.
		mCameraPosition = new Vector3(0.0f, 0.0f, -10.0f);
		mCameraTranslation = Vector3.zero;
	}

	public ZUIRotationType cameraRotationTypeSelector { get { return mCameraRotationTypeSelector; } set { mCameraRotationTypeSelector = value; } }
	public float cameraRotationAngle { get { return mCameraRotationAngle; } set { mCameraRotationAngle = value; } }
	/// <summary>
	/// Camera rotatoin
	/// </summary>
	/// <param name="tAxis"></param>
	/// <param name="tAngle"></param>
	public void CameraRotate(ZUIRotationType tAxis, float tAngle)
	{
		// Pitch turns about the camera's right axis, direction cross up; Free rotates the view in
		// place, and Lock orbits the camera around the fixed attention point.
		if (tAxis == ZUIRotationType.Pitch)
		{
			if (mCameraEyeType == ZUIEyeType.Free)
			{
				Vector3 direction = mCameraDirection.normalized;
				Vector3 upper = mCameraUpper.normalized;
				// Direction and up rotate together, so they stay at the same angle to each other.
				Vector3 axis = Vector3.Cross(direction, upper).normalized;
				Quaternion q = Quaternion.AngleAxis(tAngle, axis);
				Matrix4x4 m1 = ZUIUtility.QuaternionToMatrix4x4(q);
				mCameraDirection = m1.MultiplyPoint3x4(mCameraDirection);
				mCameraUpper = m1.MultiplyPoint3x4(mCameraUpper);
				mCameraAttention = mCameraPosition + mCameraDirection;
			}
			else
			{
				Vector3 direction = mCameraDirection.normalized;
				Vector3 upper = mCameraUpper.normalized;
				Vector3 axis = Vector3.Cross(direction, upper).normalized;
				Matrix4x4 m1 = ZUIMath.GetRotationMatrix(axis, tAngle);
				// Lock first rebuilds the direction from attention minus position and rotates it;
				// the position is then moved so the attention point stays where it was.
				mCameraDirection = mCameraAttention - mCameraPosition;
				mCameraDirection = m1.MultiplyPoint3x4(mCameraDirection);
				mCameraUpper = m1.MultiplyPoint3x4(mCameraUpper);
				mCameraPosition = mCameraAttention - mCameraDirection;
			}
		}
		else if (tAxis == ZUIRotationType.Yaw)
		{
			if (mCameraEyeType == ZUIEyeType.Free)
			{
				Vector3 upper = mCameraUpper.normalized;
				Vector3 axis = upper;
				Quaternion q = Quaternion.AngleAxis(tAngle, axis);
				Matrix4x4 m1 = ZUIUtility.QuaternionToMatrix4x4(q);
				mCameraDirection = m1.MultiplyPoint3x4(mCameraDirection);
				mCameraAttention = mCameraPosition + mCameraDirection;
			}
			else
			{
				Vector3 upper = mCameraUpper.normalized;
				Vector3 axis = upper;
				Quaternion q = Quaternion.AngleAxis(tAngle, axis);
				Matrix4x4 m1 = ZUIUtility.QuaternionToMatrix4x4(q);
				// Orbits about the attention point, as in the pitch Lock case.
				mCameraDirection = mCameraAttention - mCameraPosition;
				mCameraDirection = m1.MultiplyPoint3x4(mCameraDirection);
				mCameraPosition = mCameraAttention - mCameraDirection;
			}
		}
		else if (tAxis == ZUIRotationType.Roll)
		{
			// Roll spins only the up vector about the view direction; position, direction and
			// attention stay as they are.
			Vector3 direction = mCameraDirection.normalized;
			Vector3 axis = direction;
			Quaternion q = Quaternion.AngleAxis(tAngle, axis);
			Matrix4x4 m1 = ZUIUtility.QuaternionToMatrix4x4(q);
			mCameraUpper = m1.MultiplyPoint3x4(mCameraUpper);
		}
	}

	/// <summary>
	/// Camera reset
	/// </summary>
	public void CameraReset()
	{
		// After reset: position (0,0,-10), direction (0,0,10), attention at the origin, and up +Y.
		mCameraPosition = new Vector3(0.0f, 0.0f, -10.0f);
		mCameraDirection = new Vector3(0.0f, 0.0f, 10.0f);
		mCameraAttention = mCameraPosition + mCameraDirection;
		mCameraUpper = new Vector3(0.0f, 1.0f, 0.0f);
		mCameraTranslation = Vector3.zero;
		mCameraRotationAngle = 0;
	}
    #endregion

    #region Light

    /// <summary>
    /// Light parameters
    /// </summary>
	public GameObject lightObject
	{
		// Same rules as cameraObject: only null or a direct child is accepted, and the old light
		// object is destroyed on replacement.
		get { return mLightObject; }
		set
		{
			if (mLightObject != value)
			{
				if (value != null && value.transform.parent != this.transform) return;
				if (mLightObject != null) { GameObject.Destroy(mLightObject); mLightObject = null; }
				mLightObject = value;
			}
		}
	}
	public Light lightInstance { get { return mLightInstance; } }
	public bool lightVisible { get { return mLightVisible; } set { mLightVisible = value; } }

	/// <summary>
	/// Light settings
	/// </summary>
	public bool lightSynchronous { get { return mLightSynchronous; } set { mLightSynchronous = value; } }

	public bool lightEnable { get { return mLightEnable; } set { mLightEnable = value; } }

	public Color lightColor { get { return mLightColor; } set { mLightColor = value; } }
	public LightType lightType { get { return mLightType; } set { mLightType = value; } }
	/// <summary>
	/// Clamped to 0..8, so 10 becomes 8 and -1 becomes 0.
	/// </summary>
	public float lightIntensity { get { return mLightIntensity; } set { float data = value; if (data < 0.0f) data = 0.0f; else if (data > 8.0f) data = 8.0f; mLightIntensity = data; } }
	/// <summary>
	/// Negative ranges become 0.
	/// </summary>
	public float lightRange { get { return mLightRange; } set { float data = value; if (data < 0.0f) data = 0.0f; mLightRange = data; } }
	/// <summary>
	/// Clamped to 1..179 degrees, so 0 becomes 1 and 180 becomes 179.
	/// </summary>
	public float lightSpotAngle { get { return mLightSpotAngle; } set { float data = value; if (data < 1.0f) data = 1.0f; else if (data > 179.0f) data = 179.0f; mLightSpotAngle = data; } }
	public Vector3 lightPosition { get { return mLightPosition; } set { mLightPosition = value; } }
	/// <summary>
	/// A zero vector would give no rotation target, so it is replaced with +Z.
	/// </summary>
	public Vector3 lightDirection { get { return mLightDirection; } set { Vector3 data = value; if (data == Vector3.zero) data = new Vector3(0.0f, 0.0f, 1.0f); mLightDirection = data; } }
    #endregion

    public override Vector2 size
    {
        set
        {
            // Only when the size actually changes: the base setter stores it, UpdateSize resolves
            // the nonpositive components, and the resolved value is copied into _size.
            if (mSize != value)
            {
                base.size = value;
                UpdateSize();
                _size = base.size;
            }
        }
        get
        {
            return mSize;
        }
    }

    /// <summary>
    /// A nonpositive size component means "derive it from the device screen"; the signs select the
    /// grid mode, and root screens then fill in the derived axis.
    /// </summary>
    private void UpdateSize()
    {
        // Both nonpositive: take the device resolution in pixels and use Fixed mode.
        if (mSize.x <= 0.0f && mSize.y <= 0.0f)
        {
            mSize.x = Screen.width;
            mSize.y = Screen.height;
            mGridMode = ZUIGridMode.Fixed; // fixed mode
        }
        else if (mSize.x <= 0.0f && mSize.y > 0.0f)
        {
            mGridMode = ZUIGridMode.FreeW; // free width mode
        }
        else if (mSize.x > 0.0f && mSize.y <= 0.0f)
        {
            mGridMode = ZUIGridMode.FreeH; // free height mode
        }

        // Only root screens derive the free axis here; children keep their size until SetCamera
        // sees the parent area. With both components positive, a root whose mode is already FreeW
        // or FreeH still has that axis overwritten.
        if (transform.parent == null)
        {
            if (mGridMode == ZUIGridMode.FreeW) // free width mode
            {
                mSize.x = ((int)(mSize.y * Screen.width / Screen.height));
            }
            else if (mGridMode == ZUIGridMode.FreeH) // free height mode
            {
                // Example: a size of (320, 0) on a 1080x1920 display gives FreeH, and the height
                // becomes (int)(320*1920/1080) = 568.
                mSize.y = ((int)(mSize.x * Screen.height / Screen.width));
            }
        }
    }

	/// <summary>
	/// Keeps this screen drawing after its parent: parent 2 with own 1 gives 3, equal depths 2 and
	/// 2 give 3, and own 5 gives 5. This falls back to a Camera on this screen's own game object
	/// when none is cached.
	/// </summary>
	public void UpdateCameraDepth(float tParentCameraDepth)
	{
		if (mCameraSynchronous)
		{
			if (mCameraInstance == null)
			{
				mCameraInstance = gameObject.GetComponent<Camera>();
			}
			if (mCameraInstance != null)
			{
				if (mCameraDepth > tParentCameraDepth)
				{
					mCameraInstance.depth = mCameraDepth;
				}
				else
				{
					mCameraInstance.depth = tParentCameraDepth + 1.0f;
				}
			}
		}
	}

	/// <summary>
	/// Update screen camera and light parameters and states
	/// </summary>
	protected void SetCamera(ZUIScreenParameter tArea)
	{
		// Root screens are pinned at location zero and depth zero.
		if (transform.parent == null)
		{
			this.location = Vector2.zero;
			this.depth = 0.0f;
		}

		// camera check
		if (mCameraObject == null) return;
		// Without a camera object or Camera component, this returns early, so the light is not
		// updated either.
		if (mCameraInstance == null)
		{
			mCameraInstance = mCameraObject.GetComponent<Camera>();
			if (mCameraInstance == null) return;
		}

		// Same size-sign rules as UpdateSize, applied again in case the size changed by another
		// route.
		if (mSize.x <= 0.0f && mSize.y <= 0.0f)
		{
			mSize.x = Screen.width;
			mSize.y = Screen.height;
			mGridMode = ZUIGridMode.Fixed; // Fixed mode
		}
		else if (mSize.x <= 0.0f && mSize.y > 0.0f)
		{
			mGridMode = ZUIGridMode.FreeW; // Free width mode
		}
		else if (mSize.x > 0.0f && mSize.y <= 0.0f)
		{
			mGridMode = ZUIGridMode.FreeH; // Free height mode
		}

		// camera group size
		float cgw = 0.0f;
		// cgw and cgh shift the 2D camera toward the visible part of a clipped screen; cgl is the
		// visible height, which sets the orthographic size, and zero means nothing is visible.
		float cgh = 0.0f;
		float cgl = mSize.y;

		if (transform.parent == null)
		{
			// Fixed keeps the design aspect by shrinking the viewport. Example: 320x480 (ratio
			// 1.5) on 1080x1920 (ratio 1.778) takes the else branch: camera_ratio 0.84375, with
			// bars of 0.078 above and below.
			if (mGridMode == ZUIGridMode.Fixed)
			{
				float actual_ratio = ((float)mSize.y / (float)mSize.x);
				float screen_ratio = ((float)Screen.height / (float)Screen.width);
				float camera_ratio;
				if (actual_ratio > screen_ratio)
				{
					// The design is taller than the display, so the width shrinks and the viewport
					// is centered horizontally.
					camera_ratio = screen_ratio / actual_ratio;
					mCameraInstance.rect = new Rect((1.0f - camera_ratio) * 0.5f, 0.0f, camera_ratio, 1.0f);
				}
				else
				{
					camera_ratio = actual_ratio / screen_ratio;
					mCameraInstance.rect = new Rect(0.0f, (1.0f - camera_ratio) * 0.5f, 1.0f, camera_ratio);
				}
			}
			else if (mGridMode == ZUIGridMode.FreeW) // free width mode
			{
				// FreeW derives the width from the display aspect and uses the full viewport.
				mSize.x = ((int)(mSize.y * Screen.width / Screen.height));
				mCameraInstance.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
			}
			else if (mGridMode == ZUIGridMode.FreeH) // free height mode
			{
				mSize.y = ((int)(mSize.x * Screen.height / Screen.width));
				mCameraInstance.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
			}
			// The orthographic height follows any height derived above.
			cgl = mSize.y;
		}
		else
		{
			// A child is drawn inside the root screen's rectangle, further limited by the parent's
			// clip area when the parent clips.
			Vector2 rssz = tArea.rootScreenSize;
			Vector2 rssl = tArea.rootScreenRatio;

			float ax = 0.0f;
			float ay = 0.0f;
			float bx = tArea.rootScreenSize.x;
			float by = tArea.rootScreenSize.y;
			if (tArea.clipType != ZUIClipType.None)
			{
				if (tArea.clipArea.xMin > ax) ax = tArea.clipArea.xMin;
				if (tArea.clipArea.yMin > ay) ay = tArea.clipArea.yMin;
				if (tArea.clipArea.xMax < bx) bx = tArea.clipArea.xMax;
				if (tArea.clipArea.yMax < by) by = tArea.clipArea.yMax;
			}

			// This screen's own rectangle in root-screen coordinates, as supplied by the parent.
			float vx0 = tArea.vx;
			float vx1 = vx0 + tArea.vw;
			float vy0 = tArea.vy;
			float vy1 = vy0 + tArea.vh;

			// if this screen (component) is not within clip area, then off
			if (vx1 <= ax || vy1 <= ay || vx0 >= bx || vy0 >= by)
			{
				// A screen that is fully outside the visible area gets its camera disabled; cgl 0
				// later forces clear flags Nothing and culling mask 0.
				mCameraObject.camera.enabled = false;
				mCameraInstance.rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
				cgw = 0.0f;
				cgh = 0.0f;
				cgl = 0.0f;
			}
			else
			{
				mCameraObject.camera.enabled = true;

				// clipped offset screen in light reference resolution
				if (vx0 < ax)
				{
					// A clipped edge shifts the camera by half the cut amount. Example: vx0 -40
					// with ax 0 adds 20 to cgw, so the camera centers on the remaining part.
					cgw -= (vx0 - ax) * 0.5f;
					vx0 = ax;
				}
				if (vx1 > bx)
				{
					cgw -= (vx1 - bx) * 0.5f;
					vx1 = bx;
				}
				if (vy0 < ay)
				{
					cgh -= (vy0 - ay) * 0.5f;
					vy0 = ay;
				}
				if (vy1 > by)
				{
					cgh -= (vy1 - by) * 0.5f;
					vy1 = by;
				}
				// The pixel shift is converted into this screen's local units.
				cgw /= mScale.x;
				cgh /= mScale.y;
				
				// clipped screen (component) area in root screen
				float rsx = vx0;
				float rsw = vx1 - vx0;
				float rsy = vy0;
				float rsh = vy1 - vy0;
				cgl = rsh;

				// set camera rect in normalized coordinates
				float cgw2 = (rssl.x * rsw) / rssz.x;
				float cgh2 = (rssl.y * rsh) / rssz.y;
				float cgx2 = ((1.0f - rssl.x) * 0.5f) + ((rssl.x * rsx) / rssz.x);
				float cgy2 = ((1.0f - rssl.y) * 0.5f) + ((rssl.y * rsy) / rssz.y);
				// The y flip turns a top-based rectangle into Camera.rect's origin at the bottom
				// left.
				mCameraInstance.rect = new Rect(cgx2, 1.0f - (cgy2 + cgh2), cgw2, cgh2);
			}
		}

        // The name and hideFlags are reapplied on every call, so renaming the screen renames its
        // camera.
        mCameraObject.name = (this.name + "'s camera");
        if (mCameraVisible)
        {
            mCameraObject.hideFlags = HideFlags.None;
        }
        else
        {
            mCameraObject.hideFlags = HideFlags.HideInHierarchy;
        }

		if (mDimensionType == ZUIDimensionType.Type2D)
		{
			mIsScreen3D = false;
		}
		else
		{
			mIsScreen3D = true;
		}

		// With synchronization off, only the viewport, enabled state, name and visibility above
		// are managed; clear flags, culling, projection and transform are left to the user.
		if (mCameraSynchronous)
		{
			// camera
			if (cgl > 0.0f)
			{
				if (mColorFill && mDepthFill)
				{
					mCameraInstance.clearFlags = CameraClearFlags.Skybox;
				}
				else if (mColorFill && !mDepthFill)
				{
					mCameraInstance.clearFlags = CameraClearFlags.Color;
				}
				else if (!mColorFill && mDepthFill)
				{
					mCameraInstance.clearFlags = CameraClearFlags.Depth;
				}
				else
				{
					mCameraInstance.clearFlags = CameraClearFlags.Nothing;
				}
			}
			else
			{
				mCameraInstance.clearFlags = CameraClearFlags.Nothing;
			}
			Color tColor = mColor;
			tColor.a *= mAlpha;
			mCameraInstance.backgroundColor = mColor;

			if (mDimensionType == ZUIDimensionType.Type2D)
			{
				// target layer
				if (cgl > 0.0f)
				{
					if (mTargetLayerEnabled)
					{
						// Example: target layer 8 gives culling mask 256, so only objects on that
						// layer are drawn.
						mCameraInstance.cullingMask = (1 << mTargetLayer2D);
					}
					else
					{
						mCameraInstance.cullingMask = 0;
					}
				}
				else
				{
					mCameraInstance.cullingMask = 0;
				}

				// projection
				float proj_z;
				if (mProjectionType == ZUIProjectionType.Orthographic)
				{
					mCameraInstance.orthographic = true;
					// Half the visible height as orthographic size makes one world unit match one
					// unit of the screen grid; a visible height of 480 gives 240.
					mCameraInstance.orthographicSize = (cgl * 0.5f);
					mCameraInstance.nearClipPlane = mNearClip;
					mCameraInstance.farClipPlane = mFarClip;
					proj_z = -2000.0f;
				}
				else
				{
					mCameraInstance.orthographic = false;
					mCameraInstance.fieldOfView = 53.1301f;
					mCameraInstance.nearClipPlane = mNearClip;
					mCameraInstance.farClipPlane = mFarClip;
					proj_z = -mSize.y;
				}

				// The camera is centered on the screen area measured from centerSize, with y
				// negated because screen y grows downward. Example: size 320x480, centerSize (0,0)
				// and no clipping put it at (160,-240).
				mCameraObject.transform.localPosition = new Vector3((mSize.x * 0.5f) - centerSize.x + cgw, -((mSize.y * 0.5f) - centerSize.y + cgh), proj_z);
				mCameraObject.transform.rotation = new Quaternion(0.0f, 0.0f, 0.0f, 1.0f);
				mCameraObject.transform.localScale = Vector3.one;
			}
			else
			{
				// target layer
				if (cgl > 0.0f)
				{
					if (mTargetLayerEnabled)
					{
						mCameraInstance.cullingMask = mTargetLayer3D;
					}
					else
					{
						mCameraInstance.cullingMask = 0;
					}
				}
				else
				{
					mCameraInstance.cullingMask = 0;
				}

				// projection
				if (mProjectionType == ZUIProjectionType.Orthographic)
				{
					mCameraInstance.orthographic = true;
					// Converts degrees to radians via fov/2/360*2π. Example: fov 90 and distance
					// 10 give an orthographic size of 10.
					float tan_half = Mathf.Tan(((mFieldOfView * 0.5f) / 360.0f) * (Mathf.PI * 2.0f));
					mCameraInstance.orthographicSize = (mDistance * tan_half);
					mCameraInstance.nearClipPlane = mNearClip;
					mCameraInstance.farClipPlane = mFarClip;
				}
				else
				{
					mCameraInstance.orthographic = false;
					mCameraInstance.fieldOfView = mFieldOfView;
					mCameraInstance.nearClipPlane = mNearClip;
					mCameraInstance.farClipPlane = mFarClip;
				}

				// LookAt takes world-space values, so the local target and up vector are converted
				// through this screen's transform first.
				mCameraObject.transform.localPosition = mCameraPosition;
				if (mCameraEyeType == ZUIEyeType.Free)
				{
					mCameraObject.transform.LookAt(transform.TransformPoint(mCameraPosition + mCameraDirection), transform.TransformDirection(mCameraUpper));
				}
				else
				{
					mCameraObject.transform.LookAt(transform.TransformPoint(mCameraAttention), transform.TransformDirection(mCameraUpper));
				}
				mCameraObject.transform.localScale = Vector3.one;
			}
		}

        // light check
        if (mLightObject == null) return;
        // A light object without a Light component stops the update here silently.
        if (mLightInstance == null)
        {
            mLightInstance = mLightObject.GetComponent<Light>();
            if (mLightInstance == null) return;
        }

        if (mLightVisible)
        {
            mLightObject.hideFlags = HideFlags.None;
        }
        else
        {
            mLightObject.hideFlags = HideFlags.HideInHierarchy;
        }

        // light
		if (mLightSynchronous)
		{
			// 2D screens always switch the synchronized light off.
			if (mDimensionType == ZUIDimensionType.Type2D)
			{
				mLightInstance.enabled = false;
			}
			else
			{
				mLightInstance.enabled = mLightEnable;
				mLightInstance.color = mLightColor;
				mLightInstance.type = mLightType;
				mLightInstance.intensity = mLightIntensity;
				mLightInstance.range = mLightRange;
				mLightInstance.spotAngle = mLightSpotAngle;
				mLightObject.transform.localPosition = mLightPosition;
				Quaternion tq = new Quaternion();
				Vector3 ld = mLightDirection.normalized;
				// Example: direction (0,-1,0) rotates the light's +Z to point straight down.
				tq.SetFromToRotation(new Vector3(0.0f, 0.0f, 1.0f), ld);
				mLightObject.transform.localRotation = tq;
				mLightInstance.cullingMask = mTargetLayer3D;
			}
		}
	}

	protected internal override void Initialize()
	{
		// The base initialization runs first; missing camera and light children are then created
		// and parented to this screen.
		base.Initialize();

		// Camera object creation
		if (mCameraObject == null)
		{
			mCameraObject = new GameObject(name + "'s camera");
			// mCameraInstance comes from AddComponent here; a screen whose camera object already
			// existed gets its Camera later through SetCamera.
			if (mCameraObject != null)
			{
				mCameraObject.transform.parent = transform;
				mCameraInstance = mCameraObject.AddComponent<Camera>();
			}
		}

		// Light object creation
		if (mLightObject == null)
		{
			mLightObject = new GameObject(name + "'s light");
			if (mLightObject != null)
			{
				mLightObject.transform.parent = transform;
				mLightInstance = mLightObject.AddComponent<Light>();
			}
		}
	}

	protected internal override void SetDefault()
	{
		// default grid mode
		if (transform.parent == null)
		{
			// root
			mGridMode = ZUIGridMode.Fixed;
			// A root starts as a Fixed 320x480 design.
			mSize.x = 320.0f;
			mSize.y = 480.0f;
		}
		else
		{
			// child - force FreeW to Fixed
			mGridMode = ZUIGridMode.Fixed;

			// A child takes the screen size reported by its base view instead.
			mSize = GetScreenSize();
		}

		mCenter.x = 0.5f;
		mCenter.y = 0.5f;

		// Presets are keyed on the game object's exact name: "BG", "2D", "3D", "UI", and anything
		// else.
		string name = this.name;
		if (name == "BG")
		{
			// background (method: free height)
			mDimensionType = ZUIDimensionType.Type2D;
			mProjectionType = ZUIProjectionType.Orthographic;
			// The background uses FreeH at width 320, and it has its target layer disabled, so its
			// camera only clears with the fill color.
			mGridMode = ZUIGridMode.FreeH;
			mSize.x = 320.0f;
			mTargetLayerEnabled = false;
			// Claims an unused layer between 8 and 23; if no input manager is returned, the
			// previous layer is kept.
			ZUIInputManager tInputManager = ZUIInputManager.GetAndCreate();
			if (tInputManager != null)
			{
				mTargetLayer2D = tInputManager.GetUnusedTargetLayer(8, 23);
			}
			mColorFill = true;
			mDepthFill = false;
			mCameraDepth = 1.0f;
		}
		else if (name == "2D")
		{
			// 2D (method: fixed)
			mDimensionType = ZUIDimensionType.Type2D;
			mProjectionType = ZUIProjectionType.Orthographic;
			mTargetLayerEnabled = true;
			ZUIInputManager tInputManager = ZUIInputManager.GetAndCreate();
			if (tInputManager != null)
			{
				mTargetLayer2D = tInputManager.GetUnusedTargetLayer(8, 23);
			}
			mColorFill = true;
			mDepthFill = false;
			mCameraDepth = 2.0f;
		}
		else if (name == "3D")
		{
			// 3D (method: fixed)
			mDimensionType = ZUIDimensionType.Type3D;
			mProjectionType = ZUIProjectionType.Perspective;
			mTargetLayerEnabled = true;
			// The 3D preset does not claim a layer from the input manager and uses 1 as its
			// culling value.
			mTargetLayer3D = 1;
			mColorFill = true;
			mDepthFill = true;
			mCameraDepth = 2.0f;
		}
		else if (name == "UI")
		{
			// UI (method: free height)
			mDimensionType = ZUIDimensionType.Type2D;
			mProjectionType = ZUIProjectionType.Orthographic;
			mTargetLayerEnabled = true;
			ZUIInputManager tInputManager = ZUIInputManager.GetAndCreate();
			if (tInputManager != null)
			{
				mTargetLayer2D = tInputManager.GetUnusedTargetLayer(8, 23);
			}
			mGridMode = ZUIGridMode.FreeH;
			mSize.x = 320.0f;
			mColorFill = false;
			mDepthFill = false;
			// The UI preset sets depth 7, above BG at 1 and the other presets at 2, and it does
			// not clear, so it overlays them.
			mCameraDepth = 7.0f;
		}
		else
		{
			// custom screen components default action(only add)
			mDimensionType = ZUIDimensionType.Type2D;
			mProjectionType = ZUIProjectionType.Orthographic;
			mTargetLayerEnabled = true;
			ZUIInputManager tInputManager = ZUIInputManager.GetAndCreate();
			if (tInputManager != null)
			{
				mTargetLayer2D = tInputManager.GetUnusedTargetLayer(8, 23);
			}
			mGridMode = ZUIGridMode.FreeH;
			mSize.x = 320.0f;
			mColorFill = false;
			mDepthFill = false;
			mCameraDepth = 2.0f;
		}

		// Only 2D screens move their own game object onto the target layer.
		if (mDimensionType == ZUIDimensionType.Type2D)
		{
			gameObject.layer = mTargetLayer2D;
		}
	}

	protected internal override void OnViewAwake()
	{
		// Makes sure an input manager exists before any screen starts, then empties the material
		// pool; materials are rebuilt through AddTexture.
		ZUIInputManager.Create();

		// Clear shared materials
		ClearMaterialList();
	}

	protected internal override void OnViewStart()
	{
		// GetAndCreate is used here, so a manager exists even if none was made in OnViewAwake.
		ZUIInputManager tInputManager = ZUIInputManager.GetAndCreate();
		tInputManager.Refresh();
	}

	/// <summary>
	/// Update screen state
	/// </summary>
	public void UpdateState(ZUIScreenParameter tArea)
	{
		// update camera and light
		SetCamera(tArea);

		// update material
		UpdateMaterialList(tArea);
	}

	protected internal override void OnViewDestroy()
	{
		// Get, not GetAndCreate, so teardown never creates a manager; the 2D layer is handed back
		// before the refresh.
		ZUIInputManager tInputManager = ZUIInputManager.Get();
		if (tInputManager != null)
		{
			tInputManager.ReleaseTargetLayer(mTargetLayer2D);
			tInputManager.Refresh();
		}

		ClearMaterialList();
	}

	protected internal override void OnViewEnable()
	{
		// Without a manager there is nothing to refresh, so enabling does nothing further.
		ZUIInputManager tInputManager = ZUIInputManager.Get();
		if (tInputManager == null)
		{
			return;
		}
		tInputManager.Refresh();
	}

	protected internal override void OnViewDisable()
	{
		// Same as enabling: only an existing manager is refreshed.
		ZUIInputManager tInputManager = ZUIInputManager.Get();
		if (tInputManager == null)
		{
			return;
		}
		tInputManager.Refresh();
	}

	/// <summary>
	/// Update view material list
	/// </summary>
	/// <param name="tArea"></param>
	private bool UpdateMaterialList(ZUIScreenParameter tArea)
	{
		// A change in the parent's clip type since the last call forces every pooled material to
		// pick its shader again.
		bool isClipTypeSelected = false;
        if (mClipTypeFixed != tArea.clipType)
        {
            mClipTypeFixed = tArea.clipType;
            isClipTypeSelected = true;
        }

		if (mViewMaterialList != null)
		{
			// remove destroyed(null) materials
			int index;
			// Each pass removes the first entry whose texture is null, destroys its material, and
			// stops once none is left. Example: [A, null, B, null] takes two removals, and the
			// third pass breaks.
			for (int i = 0, n = mViewMaterialList.Count; i < n; ++i)
			{
				for (index = 0; index < mViewMaterialList.Count; ++index)
				{
					if (mViewMaterialList[index].mUniqueTexture == null) break;
				}

				if (index < mViewMaterialList.Count)
				{
					if (mViewMaterialList[index].mSharedMaterial != null) GameObject.DestroyImmediate(mViewMaterialList[index].mSharedMaterial);
					mViewMaterialList.RemoveAt(index);
				}
				else break;
			}

			// update remained materials
			for (index = 0; index < mViewMaterialList.Count; ++index)
			{
				// Every remaining entry receives the parent's clip type, clip area, softness and
				// root size.
				SetMaterialState(mViewMaterialList[index], isClipTypeSelected, tArea.clipType, tArea.clipArea, tArea.clipSoftness, tArea.rootScreenSize);
			}
		}
		return true;
	}

	/// <summary>
	/// Set material state with top clip type
	/// </summary>
	/// <param name="tViewMaterial"></param>
	/// <param name="tUpdateShader"></param>
	/// <param name="tClipType"></param>
	/// <param name="tClipArea"></param>
	/// <param name="tClipSoftness"></param>
	/// <param name="tRootScreenSize"></param>
	private void SetMaterialState(ViewMaterialList tViewMaterial, bool tUpdateShader, ZUIClipType tClipType, Rect tClipArea, Vector2 tClipSoftness, Vector2 tRootScreenSize)
	{
		// array model
		Material tMat = tViewMaterial.mSharedMaterial;
		// An explicit shader wins; otherwise the shader name is built from the operation family,
		// the gray and add flags, and the clip type.
		bool tClipInvalidation = tViewMaterial.mClipInvalidation;

		// material
		if (tViewMaterial.mUpdateShader || tUpdateShader)
		{
			tViewMaterial.mUpdateShader = false;
			Shader tShader = tViewMaterial.mUniqueTextureShader;
			if (tShader == null)
			{
				int tTextureOp = tViewMaterial.mUniqueTextureOperation;
				bool tTextureGray = tViewMaterial.mUniqueTextureGray;
				bool tTextureAdd = tViewMaterial.mUniqueTextureAdd;

				string tSN = null;
				if (tTextureOp == 0) // normal atlas
				{
					if (tClipType == ZUIClipType.None || tClipInvalidation)
					{
						if (tTextureGray == false)
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasCMTNormal";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasCMANormal";
							}
						}
						else
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasGMTNormal";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasGMANormal";
							}
						}
					}
					else if (tClipType == ZUIClipType.Hard || (Application.isPlaying == false))
					{
						if (tTextureGray == false)
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasCMTClipHard";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasCMAClipHard";
							}
						}
						else
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasGMTClipHard";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasGMAClipHard";
							}
						}
					}
					else if (tClipType == ZUIClipType.Soft)
					{
						if (tTextureGray == false)
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasCMTClipSoft";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasCMAClipSoft";
							}
						}
						else
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasGMTClipSoft";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasGMAClipSoft";
							}
						}
					}
					else if (tClipType == ZUIClipType.Alpha)
					{
						if (tTextureGray == false)
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasCMTClipAlpha";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasCMAClipAlpha";
							}
						}
						else
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasGMTClipAlpha";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasGMAClipAlpha";
							}
						}
					}
				}
				else if (tTextureOp == 1) // line atlas
				{
					if (tClipType == ZUIClipType.None || tClipInvalidation)
					{
						if (tTextureGray == false)
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasCLTNormal";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasCLANormal";
							}
						}
						else
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasGLTNormal";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasGLANormal";
							}
						}
					}
					else if (tClipType == ZUIClipType.Hard || (Application.isPlaying == false))
					{
						if (tTextureGray == false)
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasCLTClipHard";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasCLAClipHard";
							}
						}
						else
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasGLTClipHard";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasGLAClipHard";
							}
						}
					}
					else if (tClipType == ZUIClipType.Soft)
					{
						if (tTextureGray == false)
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasCLTClipSoft";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasCLAClipSoft";
							}
						}
						else
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasGLTClipSoft";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasGLAClipSoft";
							}
						}
					}
					else if (tClipType == ZUIClipType.Alpha)
					{
						if (tTextureGray == false)
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasCLClipAlpha";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasCLAlipAlpha";
							}
						}
						else
						{
							if (tTextureAdd == false)
							{
								tSN = "ZUI/ZUIAtlasGLClipAlpha";
							}
							else
							{
								tSN = "ZUI/ZUIAtlasGLAlipAlpha";
							}
						}
					}
				}
				else if (tTextureOp == 2) // font
				{
					// The font family has no gray variant, so mUniqueTextureGray is ignored.
					if (tClipType == ZUIClipType.None || tClipInvalidation)
					{
						if (tTextureAdd == false)
						{
							tSN = "ZUI/ZUIFontTNormal";
						}
						else
						{
							tSN = "ZUI/ZUIFontANormal";
						}
					}
					else if (tClipType == ZUIClipType.Hard || (Application.isPlaying == false))
					{
						if (tTextureAdd == false)
						{
							tSN = "ZUI/ZUIFontTClipHard";
						}
						else
						{
							tSN = "ZUI/ZUIFontAClipHard";
						}
					}
					else if (tClipType == ZUIClipType.Soft)
					{
						if (tTextureAdd == false)
						{
							tSN = "ZUI/ZUIFontTClipSoft";
						}
						else
						{
							tSN = "ZUI/ZUIFontAClipSoft";
						}
					}
					else if (tClipType == ZUIClipType.Alpha)
					{
						if (tTextureAdd == false)
						{
							tSN = "ZUI/ZUIFontTClipAlpha";
						}
						else
						{
							tSN = "ZUI/ZUIFontAClipAlpha";
						}
					}
				}
				// Unmatched combinations leave tSN null and keep the current shader.
				if (tSN != null) tMat.shader = Shader.Find(tSN);
			}
			else tMat.shader = tShader;
		}

		// offset
		if (tClipType == ZUIClipType.None || tClipInvalidation)
		{
			// Unclipped materials use an identity texture offset and scale.
			tMat.mainTextureOffset = new Vector2(0.0f, 0.0f);
			tMat.mainTextureScale = new Vector2(1.0f, 1.0f);
		}
		else
		{
			// dw and dh are twice the offset of the clip center from the root center. Example:
			// clip (40,60,240,360) in a 320x480 root gives dw = 80 + (240-320) = 0 and dh = 0.
			float dw = (2.0f * tClipArea.x + (tClipArea.width - tRootScreenSize.x));
			float dh = (2.0f * tClipArea.y + (tClipArea.height - tRootScreenSize.y));

			switch (Application.platform)
			{
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsWebPlayer:
				case RuntimePlatform.WindowsEditor:
					// half-pixel offset on Windows
					dw -= 0.5f; dh -= 0.5f;
					break;
				default:
					break;
			}

			tMat.SetPass(0);
			// The clip rectangle is packed into texture offset and scale. Example: a clip width of
			// 320 with dw 0 gives x offset 0 and x scale 2/320 = 0.00625.
			tMat.mainTextureOffset = new Vector2(-(dw / tClipArea.width), (dh / tClipArea.height));
			tMat.mainTextureScale = new Vector2(2.0f / tClipArea.width, 2.0f / tClipArea.height);

			if (tClipType == ZUIClipType.Soft)
			{
				// Sharpness is half the clip size divided by the softness, for example width 200
				// and softness 10 give 10; a softness of zero keeps 1000.
				Vector2 cs = new Vector2(1000.0f, 1000.0f);
				if (tClipSoftness.x > 0.0f)
				{
					cs.x = (0.5f * tClipArea.width) / tClipSoftness.x;
				}
				if (tClipSoftness.y > 0.0f)
				{
					cs.y = (0.5f * tClipArea.height) / tClipSoftness.y;
				}
				tMat.SetVector("_ClipSharpness", cs);
			}
		}
	}

	/// <summary>
	/// Clear view material list
	/// </summary>
	/// <returns></returns>
	private bool ClearMaterialList()
	{
		// Every pooled material is destroyed explicitly, since DontSave materials are not cleaned
		// up with the scene.
		if (mViewMaterialList == null) return false;

		for (int i = 0; i < mViewMaterialList.Count; ++i)
		{
			if (mViewMaterialList[i].mSharedMaterial != null) GameObject.DestroyImmediate(mViewMaterialList[i].mSharedMaterial);
		}
		mViewMaterialList.Clear();

		return true;
	}

	/// <summary>
	/// Add texture
	/// </summary>
	/// <param name="tTexture"></param>
	internal Material AddTexture(Texture tTexture, Shader tTextureShader, int tTextureOperation, bool tTextureGray, bool tTextureAdd, bool tClipInvalidation)
	{
		// Linear search on the six-field key; a hit increments the count and returns the shared
		// material, so each call must later be matched by a RemoveTexture with identical
		// arguments.
		if (mViewMaterialList == null) return null;

		for (int i = 0; i < mViewMaterialList.Count; ++i)
		{
			if (mViewMaterialList[i].mUniqueTexture == tTexture &&
				mViewMaterialList[i].mUniqueTextureShader == tTextureShader &&
				mViewMaterialList[i].mUniqueTextureOperation == tTextureOperation &&
				mViewMaterialList[i].mUniqueTextureGray == tTextureGray &&
				mViewMaterialList[i].mUniqueTextureAdd == tTextureAdd &&
				mViewMaterialList[i].mClipInvalidation == tClipInvalidation)
			{
				mViewMaterialList[i].mCount++;
				return mViewMaterialList[i].mSharedMaterial;
			}
		}

		ViewMaterialList tViewMaterial = new ViewMaterialList();
		tViewMaterial.mUniqueTexture = tTexture;
		tViewMaterial.mUniqueTextureShader = tTextureShader;
		tViewMaterial.mUniqueTextureOperation = tTextureOperation;
		tViewMaterial.mUniqueTextureGray = tTextureGray;
		tViewMaterial.mUniqueTextureAdd = tTextureAdd;
		tViewMaterial.mClipInvalidation = tClipInvalidation;

		tViewMaterial.mCount = 1;
		// The placeholder shader is replaced on the next UpdateMaterialList because mUpdateShader
		// is set below.
		tViewMaterial.mSharedMaterial = new Material(Shader.Find("ZUI/ZUIAtlasCMTNormal"));
		tViewMaterial.mSharedMaterial.mainTexture = tTexture;
		// DontSave keeps the material out of saved scenes, so ClearMaterialList or RemoveTexture
		// must destroy it.
		tViewMaterial.mSharedMaterial.hideFlags = HideFlags.DontSave;
		tViewMaterial.mUpdateShader = true;
		mViewMaterialList.Add(tViewMaterial);
		return tViewMaterial.mSharedMaterial;
	}

	/// <summary>
	/// Remove texture
	/// </summary>
	/// <param name="tTexture"></param>
	/// <returns></returns>
	internal bool RemoveTexture(Texture tTexture, Shader tTextureShader, int tTextureOperation, bool tTextureGray, bool tTextureAdd, bool tClipInvalidation)
	{
		// Decrements the matching entry and destroys its material at zero; returns false when no
		// entry matches all six fields.
		if (mViewMaterialList == null) return false;

		for (int i = 0; i < mViewMaterialList.Count; ++i)
		{
			if (mViewMaterialList[i].mUniqueTexture == tTexture &&
				mViewMaterialList[i].mUniqueTextureShader == tTextureShader &&
				mViewMaterialList[i].mUniqueTextureOperation == tTextureOperation &&
				mViewMaterialList[i].mUniqueTextureGray == tTextureGray &&
				mViewMaterialList[i].mUniqueTextureAdd == tTextureAdd &&
				mViewMaterialList[i].mClipInvalidation == tClipInvalidation)
			{
				--mViewMaterialList[i].mCount;
				if (mViewMaterialList[i].mCount == 0)
				{
					if (mViewMaterialList[i].mSharedMaterial != null) GameObject.DestroyImmediate(mViewMaterialList[i].mSharedMaterial);
					// The method returns right after removing, so the loop never continues over
					// the shifted list.
					mViewMaterialList.Remove(mViewMaterialList[i]);
				}
				return true;
			}
		}

		return false;
	}
        
    #region more

    /// <summary>
    /// None makes SetMaterialState use the unclipped shaders and identity texture offset; Hard,
    /// Alpha and Soft pick the matching clip shaders.
    /// </summary>
    public enum ZUIClipType
    {
        None = 0,
        Hard = 1,
        Alpha = 2,
        Soft = 3
    }

    /// <summary>
    /// Projection type enums
    /// </summary>
    public enum ZUIProjectionType
    {
        Orthographic = 0,
        Perspective
    }

    /// <summary>
    /// EYE type enums
    /// </summary>
    public enum ZUIEyeType
    {
        Free = 0,
        Lock
    }

    /// <summary>
    /// Rotation type enums
    /// </summary>
    public enum ZUIRotationType
    {
        Pitch = 0,
        Yaw,
        Roll
    }

    /// <summary>
    /// Gide mode
    /// </summary>
    public enum ZUIGridMode
    {
        Fixed = 0,
        FreeW,
        FreeH
    }

    /// <summary>
    /// The game object is first named "BG", then renamed "ScreenBG"; setting size runs UpdateSize,
    /// so passing h 0 derives the height for a root screen.
    /// </summary>
    public static ZUIScreen CreateBG(float w, float h) // background (method: free height)
    {
        GameObject obj = new GameObject("BG");
        ZUIScreen screen = obj.AddComponent<ZUIScreen>();
        screen.name = "ScreenBG";
        screen.size = new Vector2(w, h);
        return screen;
    }

    public static ZUIScreen Create2D(float w, float h) // 2D
    {
        GameObject obj = new GameObject("2D");
        ZUIScreen screen = obj.AddComponent<ZUIScreen>();
        screen.name = "Screen2D";
        screen.size = new Vector2(w, h);
        return screen;
    }

    public static ZUIScreen Create3D(float w, float h) // 3D
    {
        GameObject obj = new GameObject("3D");
        ZUIScreen screen = obj.AddComponent<ZUIScreen>();
        screen.name = "Screen3D";
        screen.size = new Vector2(w, h);
        return screen;
    }

    public static ZUIScreen CreateUI(float w, float h) // UI (method: free height)
    {
        GameObject obj = new GameObject("UI");
        ZUIScreen screen = obj.AddComponent<ZUIScreen>();
        screen.name = "ScreenUI";
        screen.size = new Vector2(w, h);
        return screen;
    }

    /// <summary>
    /// Creates a directional light. If there's one found already, it will be used instead.
    /// </summary>

    public GameObject CreateDirectionalLight(Vector3 direction)
    {
        // An existing light object is returned unchanged, and the direction argument is then
        // ignored.
        if (mLightObject != null)
        {
            return mLightObject;
        }
        mLightObject = new GameObject();
        mLightObject.name = "Directional Light";
        mLightObject.transform.parent = this.transform;
        mLightInstance = mLightObject.AddComponent<Light>();
        // The direction goes through the lightDirection setter, so a zero vector becomes +Z; the
        // light type comes from mLightType, which defaults to Directional and is applied by
        // SetCamera for synchronized 3D screens.
        lightDirection = direction;
        return mLightObject;
    }

    public GameObject AddModel(string tPath, int tLayer)
    {
        // Returns null when the resource path does not load a GameObject.
        GameObject prefab = Resources.Load(tPath, typeof(GameObject)) as GameObject;
        if (prefab == null) return null;
        return AddModel(prefab, tLayer);
    }

    public GameObject AddModel(GameObject tPrefab, int tLayer)
    {
        // Parenting happens before the prefab's local position is copied, so that position is
        // relative to this screen; the instance is then put on tLayer through ZUIUtility.SetLayer.
        GameObject obj = GameObject.Instantiate(tPrefab) as GameObject;
        if (obj == null) return null;

        obj.transform.parent = this.transform;
        obj.transform.localPosition = tPrefab.transform.localPosition;
        ZUIUtility.SetLayer(obj, tLayer);

        return obj;
    }

    /// <summary>
    /// Destroys all game objects parented under this screen that have no camera.
    /// </summary>

    public virtual void RemoveAllChildren()
    {
        // Children with a Camera survive, so the screen's camera child stays; other children, the
        // light child included, are destroyed. Destroy takes effect after the frame, so walking
        // indices up to the original childCount stays valid.
        int nChild = transform.childCount;
        for (int i = 0; i < nChild; ++i)
        {
            GameObject go = transform.GetChild(i).gameObject;

            if (go.camera == null)
            {
                GameObject.Destroy(go);
            }
        }
    }
    #endregion
}
