/*
 * A single input component turns mouse or touch input into messages sent to scene objects. Each
 * LateUpdate it reads the pointer, raycasts through the cached cameras from highest depth down,
 * and sends OnViewHover, OnViewPress, OnViewFocus, OnViewClick, OnViewDrop and OnViewPinch through
 * SendMessage. Receivers are optional. The tracked objects (mHover, mPress, mPinch, mClick) and
 * the break flags carry each gesture across frames, so the mouse and touch paths are state
 * machines over the same fields. Create or GetAndCreate must run before Get, ClearAll or
 * SetExcapeToQuit return anything useful. Delete tears the instance down.
 */
using UnityEngine;

public class ZUIInputManager : MonoBehaviour
{
	/// <summary>
	/// When true, LateUpdate skips all pointer processing and the vibration step.
	/// </summary>
	public static bool	abort = false;
	/// <summary>
	/// Serialized so the setting survives in the scene while staying hidden in the inspector.
	/// Update reads it to let Escape close the app on Android.
	/// </summary>
	[SerializeField][HideInInspector] bool mEscapeToQuit = true;
	public bool escapeToQuit
	{
		get{ return mEscapeToQuit;	}
		set{	mEscapeToQuit = value;}
	}
	/// <summary>
	/// Returns false and changes nothing when no instance exists yet, because Get never creates
	/// one.
	/// </summary>
	public static bool SetExcapeToQuit( bool tState )
	{
		ZUIInputManager tManager = Get();
		if( tManager == null ) return false;
		tManager.escapeToQuit = tState;
		return true;
	}
	/// <summary>
	/// Cameras ordered by descending depth, so raycasts try the front-most camera first. It is null
	/// until Refresh runs and after ClearAll.
	/// </summary>
	private Camera[] mCameraList = null;
	public Camera[] cameraList
	{
		get
		{
			return mCameraList;
		}
	}
	/// <summary>
	/// Bitmask of layers claimed through GetUnusedTargetLayer. Bit i set means layer i is taken.
	/// </summary>
	private int mUsedLayer = 0;

	/// <summary>
	/// The singleton. Create fills it and OnDestroy or Delete clears it.
	/// </summary>
	private static ZUIInputManager mInstance = null;
	private GameObject mHover = null;
	private GameObject mPress = null;
	private bool mPressBreak = false;
	private GameObject mPinch = null;
	private bool mPinchBreak = false;
	/// <summary>
	/// Static, so the focused object belongs to the type rather than to one instance. The mouse and
	/// touch paths hand focus over on each new press.
	/// </summary>
	private static GameObject mFocus= null;
	private GameObject mClick = null;
	private Vector2 mLastPointV;
	private bool mPinchSimulate;
	private Vector3 mPinchCenter;
	/// <summary>
	/// Measures press-to-release and release-to-press gaps against the 0.25 second click window.
	/// </summary>
	private ZUITimer mTimer = new ZUITimer();

	/// <summary>
	/// Reuses a cached instance first, then an existing component in the scene, and only then
	/// builds a new "InputManager" object, so repeated calls return one manager.
	/// </summary>
	public static ZUIInputManager Create()
	{
		if( mInstance != null ){
			return mInstance;
		}
		mInstance = FindObjectOfType(typeof(ZUIInputManager)) as ZUIInputManager;
		if( mInstance == null ){
			GameObject	goManager = new GameObject( "InputManager" );
			mInstance = goManager.AddComponent<ZUIInputManager>();
		}
		return mInstance;
	}
	public static ZUIInputManager Get()
	{
		return mInstance;
	}
	public static ZUIInputManager GetAndCreate()
	{
		return Create();
	}
	/// <summary>
	/// DestroyImmediate is needed outside play mode, where Destroy is not allowed. mInstance is
	/// cleared here as well as in OnDestroy, so Get returns null straight away.
	/// </summary>
	public static void Delete()
	{
		if( mInstance != null ){
			ClearAll();
			if( !Application.isPlaying ){
				DestroyImmediate( mInstance.gameObject );
			}else{
				Destroy( mInstance.gameObject );
			}
			mInstance = null;
		}
	}

	/// <summary>
	/// The camera list is left null here and filled in Start, after scene objects have been
	/// created.
	/// </summary>
	void Awake()
	{
		this.gameObject.transform.localPosition = Vector3.zero;
		mCameraList = null;
	}

	private void Start()
	{
		Refresh();
	}
	
	private void OnDestroy()
	{
		mInstance = null;
	}
	
	/// <summary>
	/// Claims the first free layer in the inclusive range l0..l1 and returns it, or -1 if all are
	/// taken. Example: with mUsedLayer = 0b1000 and range 3..5, layer 3 is skipped, bit 4 is set,
	/// and 4 is returned.
	/// </summary>
	public int GetUnusedTargetLayer( int l0, int l1 )
	{
		for( int i = l0; i <= l1; i++ ){
			if( (mUsedLayer & (1<<i)) == 0 ){
				mUsedLayer |= (1<<i);
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Indexes outside 0..31 are rejected because the mask is a 32-bit int.
	/// </summary>
	public bool ReleaseTargetLayer( int tLayer )
	{
		if( tLayer < 0 || tLayer >= 32 ) return false;
		mUsedLayer &= ~(1<<tLayer);
		return true;
	}

	public void Refresh()
	{
		// The list is rebuilt from every Camera found in the scene, then reordered by depth.
		mCameraList = FindObjectsOfType(typeof(Camera)) as Camera[];
		if( mCameraList == null ) return;
		SortCamera();
	}
	
	/// <summary>
	/// Exchange sort that puts higher depth first. Example: depths [0,2,1] become [2,0,1] after
	/// i=0, then [2,1,0] after i=1.
	/// </summary>
	private void SortCamera()
	{
		if( mCameraList.Length > 1 ){
			for( int i = 0, e = mCameraList.Length - 1; i < e; i ++ ){
				for( int j = i + 1, l = mCameraList.Length; j < l; j ++ ){
					if( mCameraList[j].depth > mCameraList[i].depth ){
						Camera t = mCameraList[i];
						mCameraList[i] = mCameraList[j];
						mCameraList[j] = t;
					}
				}
			}
		}
	}
		
	public static bool ClearAll()
	{
		ZUIInputManager	tIM = Get();
		if( tIM == null ) return false;
		return tIM.ClearAllPrimitive();
	}
	/// <summary>
	/// Only drops the camera list. LateUpdate skips processing until Refresh runs again.
	/// </summary>
	protected bool ClearAllPrimitive()
	{
		mCameraList = null;
		return true;
	}

	void Update()
	{
		if( mEscapeToQuit ){
			if( Application.platform == RuntimePlatform.Android ){
				if( Input.GetKey(KeyCode.Escape) ){
					Application.Quit();
				}
			}
		}
	}

	/// <summary>
	/// Runs after every Update, so pointer state is gathered once all scripts have moved objects
	/// for the frame.
	/// </summary>
	void LateUpdate()
	{
		if( !Application.isPlaying ) return;

		if( abort ) return;

		// A destroyed camera compares equal to null in Unity. If any slot is null, the list is
		// rebuilt before use.
		if( mCameraList != null && mCameraList.Length >= 1 ){
			int i;
			for( i = 0; i < mCameraList.Length; i++ ){
				if( mCameraList[i] == null ) break;
			}
			if( i != mCameraList.Length ){
				Refresh();
			}
		}

		if( mCameraList != null && mCameraList.Length >= 1 ){
			// Sorted every frame because camera depth can change at runtime.
			SortCamera();

			bool bTouch = false;
			// Only iPhone and Android builds take the touch path. Every other platform, including
			// the editor, uses the mouse.
			if( Application.platform == RuntimePlatform.IPhonePlayer || 
				Application.platform == RuntimePlatform.Android ){
				bTouch = true;
			}
			if( !bTouch ){
				ProcessMouse ();
			}else{
				ProcessTouch ();
			}		
		}

		// Called every processed frame even when no cameras are cached.
		ZUIUtility.ProcessVibration();
	}

	/// <summary>
	/// Holding Space or Delete switches the mouse into simulated two-point pinch input. Otherwise
	/// the mouse acts as a single pointer with hover, press, click, double click and drop.
	/// </summary>
	public void ProcessMouse()
	{
		if( !Input.GetKey( KeyCode.Space) && !Input.GetKey(KeyCode.Delete) ){
			Vector3 pi = Input.mousePosition;
			ZUIPointer tZUIPointer = new ZUIPointer(1);
			tZUIPointer.screen[0] = pi;
			ZUIPointer tZUIPointerR = new ZUIPointer(2);
			tZUIPointerR.screen[0] = pi;
			Vector3 tHalfScreenSize = Vector3.zero;
			tHalfScreenSize.x = Screen.width * 0.5f;
			tHalfScreenSize.y = Screen.height * 0.5f;
			// The second point mirrors the cursor through the screen centre. Example: on 800x600
			// with the cursor at (100,100), centre (400,300) gives (700,500).
			tZUIPointerR.screen[1] =  tHalfScreenSize - (pi - tHalfScreenSize);

			// Leaving pinch mode ends an active pinch with state 0. If a pinch break was pending,
			// both break flags are reset so the next press starts fresh.
			if( !mPinchBreak ){
				if( mPinch != null ){
					tZUIPointerR.state = 0;
					tZUIPointerR.hitGameObject = mPinch;
					mPinch.SendMessage("OnViewPinch",tZUIPointerR,SendMessageOptions.DontRequireReceiver);
					mPinch = null;
				}
			}else{
				mPinchBreak = false;
				mPressBreak = false;
			}

			// Bit 0 is the left button and bit 1 the right. Any nonzero value counts as pressed.
			int tButton = 0;
			for( int i = 0; i < 2; i++ ){
				if( Input.GetMouseButton(i) ){
					tButton |= 1<<i;
				}
			}

			bool tHit = false;
			Ray getRay = new Ray();
			RaycastHit getHit = new RaycastHit();
			Vector2	tPointRect;
			// The cursor is normalized to 0..1 so it can be tested against each camera's viewport
			// rect, with min inclusive and max exclusive.
			tPointRect.x = pi.x / Screen.width;
			tPointRect.y = pi.y / Screen.height;
			// The first camera, by descending depth, whose rect holds the point and whose ray hits
			// a collider in its culling mask wins, and the loop stops there.
			for( int i = 0; i < mCameraList.Length; i ++ ){
				Camera tCamera = mCameraList[i];
				if( !tCamera.enabled ) continue;
				if( tCamera.rect.width <= 0 ) continue;
				if( tCamera.rect.height <= 0 ) continue;
				if( tPointRect.x < tCamera.rect.xMin ) continue;
				if( tPointRect.y < tCamera.rect.yMin ) continue;
				if( tPointRect.x >= tCamera.rect.xMax ) continue;
				if( tPointRect.y >= tCamera.rect.yMax ) continue;
				try{
					getRay = tCamera.ScreenPointToRay(pi);
				}catch( System.Exception e ){
					Debug.Log("E:"+e);
					Debug.Log("r:"+tCamera.rect+" p:"+pi);
				}
				if( Physics.Raycast(getRay,out getHit,float.PositiveInfinity,tCamera.cullingMask ) ){
					tHit = true;
					break;
				}
			}
			if( tHit ){
				// Hover is only tracked while nothing is pressed or pinched. State 1 is enter, 2
				// is stay, and 0 is leave; moving to a new object sends leave to the old one, then
				// enter to the new one.
				if( mPress == null && mPinch == null ){
					if( mHover == null ){
						mHover = getHit.collider.gameObject;
						tZUIPointer.state = 1;
						tZUIPointer.hitGameObject = mHover;
						mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
					}else if( getHit.collider.gameObject == mHover ){
						tZUIPointer.state = 2;
						tZUIPointer.hitGameObject = mHover;
						mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
					}else{
						tZUIPointer.state = 0;
						tZUIPointer.hitGameObject = null;
						mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						mHover = getHit.collider.gameObject;
						tZUIPointer.state = 1;
						tZUIPointer.hitGameObject = mHover;
						mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
					}
				}
				if( tButton != 0 ){
					if( !mPressBreak ){
						// On press start the click timer restarts and the press position is stored
						// for a later single-click report. A second press on the pending click
						// object within 0.25 s restarts the timer for the double-click test; any
						// other case drops the pending click.
						if( mPress == null ){//press start
							mPress = getHit.collider.gameObject;
							if( mClick == null ){
								mTimer.Start();
								mLastPointV = (Vector2)tZUIPointer.screen[0];
							}else if( mClick == mPress ){
								if( mTimer.GetTotal() < 0.25f ){
									mTimer.Start();
								}else{
									mClick = null;
								}
							}else{
								mClick = null;
							}
							if( mPress != null ){
								tZUIPointer.state = 1;
								tZUIPointer.hitGameObject = mPress;
								mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							}

							// Focus moves to the pressed object: the old holder gets OnViewFocus
							// state 0 and the new one state 1.
							if( mFocus != mPress ){
								if( mFocus != null ){
									tZUIPointer.state = 0;
									tZUIPointer.hitGameObject = mFocus;
									mFocus.SendMessage("OnViewFocus",tZUIPointer,SendMessageOptions.DontRequireReceiver);
								}
								mFocus = mPress;
								if( mFocus != null ){
									tZUIPointer.state = 1;
									tZUIPointer.hitGameObject = mFocus;
									mFocus.SendMessage("OnViewFocus",tZUIPointer,SendMessageOptions.DontRequireReceiver);
								}
							}
						}else{
							// While the button is held, the press target gets state 2, with
							// hitGameObject set to whatever is under the pointer now, which may
							// differ from mPress.
							tZUIPointer.state = 2;
							tZUIPointer.hitGameObject = getHit.collider.gameObject;
							mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						}
					}
				}else{
					if( !mPressBreak ){
						if( mPress != null ){
							// Release over the pressed object sends a click with state 0. Example
							// timing: press at 0, release at 0.1 s sends state 1 and sets mClick.
							// A second press at 0.2 s restarts the timer, and release at 0.3 s
							// gives 0.1 < 0.25 and sends state 2.
							if( mPress == getHit.collider.gameObject ){
									tZUIPointer.state = 0;
									tZUIPointer.hitGameObject = mPress;
									mPress.SendMessage("OnViewClick",tZUIPointer,SendMessageOptions.DontRequireReceiver);
									if( mClick == null ){
										if( mTimer.GetTotal() < 0.25f && mPress != null ){//double click start
											tZUIPointer.state = 1;
											tZUIPointer.hitGameObject = mPress;
											mPress.SendMessage("OnViewClick",tZUIPointer,SendMessageOptions.DontRequireReceiver);
											mTimer.Start();
											mClick = mPress;
										}
									}else if( mClick != null && mClick == mPress ){
										if( mTimer.GetTotal() < 0.25f ){//double click complete
											tZUIPointer.state = 2;
											tZUIPointer.hitGameObject = mPress;
											mPress.SendMessage("OnViewClick",tZUIPointer,SendMessageOptions.DontRequireReceiver);
										}
										mClick = null;
									}else{
										mClick = null;
									}
							}else{
								// Release over a different object drops mPress onto it: the hit
								// object gets OnViewDrop with drag set to the pressed object.
								tZUIPointer.state = 0;
								tZUIPointer.hitGameObject = getHit.collider.gameObject;
								tZUIPointer.drag = mPress;
								getHit.collider.gameObject.SendMessage("OnViewDrop",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							}
							// Every release ends the press with OnViewPress state 0, whether it
							// clicked or dropped.
							if( mPress != null ){
								tZUIPointer.state = 0;
								tZUIPointer.hitGameObject = null;
								mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							}
							mPress = null;
						}else{
							// With no press active, a pending click that has waited at least 0.25
							// s without a second press completes as a single click (state 3),
							// reported at the stored press position.
							if( mClick != null ){
								if( mTimer.GetTotal() >= 0.25f ){ // single click complete
									tZUIPointer.screen[0] = (Vector3)mLastPointV;
									tZUIPointer.state = 3;
									tZUIPointer.hitGameObject = mClick;
									mClick.SendMessage("OnViewClick",tZUIPointer,SendMessageOptions.DontRequireReceiver);
									mClick = null;
								}
							}
						}
					}else{
						mPressBreak = false;
					}
				}
			}else{
				if( tButton != 0 ){
					if( !mPressBreak ){
						if( mPress != null ){//press keep
							tZUIPointer.state = 2;
							tZUIPointer.hitGameObject = null;
							mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						}else{
							// A press that began off every collider sets mPressBreak. Dragging
							// onto an object then cannot start a press until the button is
							// released.
							mPressBreak = true;
							mClick = null;
						}
					}
				}else{
					if( !mPressBreak ){
						// Releasing away from every collider cancels the press (state 0) without a
						// click or drop.
						if( mPress != null ){//press cancel
							tZUIPointer.state = 0;
							tZUIPointer.hitGameObject = null;
							mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							mPress = null;
						}
					}else{
						mPressBreak = false;
					}
				}
				if( mHover != null ){//hover cancel
					tZUIPointer.state = 0;
					tZUIPointer.hitGameObject = null;
					mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
					mHover = null;
				}
				// Same single-click completion as above, for when the pointer rests over nothing.
				if( tButton == 0 && mPress == null && mClick != null ){
					if( mTimer.GetTotal() >= 0.25f ){ // single click complete
						tZUIPointer.screen[0] = (Vector3)mLastPointV;
						tZUIPointer.state = 3;
						tZUIPointer.hitGameObject = mClick;
						mClick.SendMessage("OnViewClick",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						mClick = null;
					}
				}
			}
			// Cleared so the next Delete hold captures a fresh pinch centre.
			mPinchSimulate = false;
		}else{
			Vector3 pi = Input.mousePosition;
			ZUIPointer tZUIPointer = new ZUIPointer(1);
			tZUIPointer.screen[0] = pi;
			ZUIPointer tZUIPointerR = new ZUIPointer(2);
			// Space mirrors the second point through the screen centre. Delete mirrors it through
			// the point where the Delete hold began, stored in mPinchCenter.
			if( Input.GetKey(KeyCode.Space) ){
				tZUIPointerR.screen[0] = pi;
				Vector3 tHalfScreenSize = Vector3.zero;
				tHalfScreenSize.x = Screen.width * 0.5f;
				tHalfScreenSize.y = Screen.height * 0.5f;
				tZUIPointerR.screen[1] =  tHalfScreenSize - (pi - tHalfScreenSize);
			}else if( Input.GetKey(KeyCode.Delete) ){
				if( !mPinchSimulate ){
					mPinchSimulate = true;
					mPinchCenter = pi;
				}
				tZUIPointerR.screen[0] = pi;
				tZUIPointerR.screen[1] = mPinchCenter - (pi - mPinchCenter);
			}

			// Entering pinch mode ends any active press. A pending press break is turned into a
			// pinch break, so a button already held off-target cannot start a pinch.
			if( !mPressBreak ){
				if( mPress != null ){
					tZUIPointer.state = 0;
					tZUIPointer.hitGameObject = null;
					mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
					mPress = null;
				}
			}else{
				mPressBreak = false;
				mPinchBreak = true;
			}

			int tButton = 0;
			for( int i = 0; i < 2; i++ ){
				if( Input.GetMouseButton(i) ){
					tButton |= 1<<i;
				}
			}

			bool tHit = false;
			Ray getRay = new Ray();
			RaycastHit getHit = new RaycastHit();
			Vector2	tPointRect;
			tPointRect.x = pi.x / Screen.width;
			tPointRect.y = pi.y / Screen.height;
			for( int i = 0; i < mCameraList.Length; i ++ ){
				Camera tCamera = mCameraList[i];
				// The first camera, by descending depth, whose viewport rect holds the point and
				// whose ray hits a collider wins.
				if( !tCamera.enabled ) continue;
				if( tPointRect.x < tCamera.rect.xMin ) continue;
				if( tPointRect.y < tCamera.rect.yMin ) continue;
				if( tPointRect.x >= tCamera.rect.xMax ) continue;
				if( tPointRect.y >= tCamera.rect.yMax ) continue;
				getRay = tCamera.ScreenPointToRay(pi);
				if( Physics.Raycast(getRay,out getHit,float.PositiveInfinity,tCamera.cullingMask ) ){
					tHit = true;
					break;
				}
			}
			if( tHit ){
				// With a button down over an object, a pinch starts on it (state 1) or continues
				// (state 2). Releasing ends it with state 0.
				if( tButton != 0 ){
					if( !mPinchBreak ){
						if( mPinch == null ){
							mPinch = getHit.collider.gameObject;
							tZUIPointerR.state = 1;
							tZUIPointerR.hitGameObject = mPinch;
							mPinch.SendMessage("OnViewPinch",tZUIPointerR,SendMessageOptions.DontRequireReceiver);
						}else{
							tZUIPointerR.state = 2;
							tZUIPointerR.hitGameObject = mPinch;
							mPinch.SendMessage("OnViewPinch",tZUIPointerR,SendMessageOptions.DontRequireReceiver);
						}
					}
				}else{
					if( !mPinchBreak ){
						if( mPinch != null ){
							tZUIPointerR.state = 0;
							tZUIPointerR.hitGameObject = mPinch;
							mPinch.SendMessage("OnViewPinch",tZUIPointerR,SendMessageOptions.DontRequireReceiver);
							mPinch = null;
						}
					}else{
						mPinchBreak = false;
					}
				}
			}else{
				// Off every collider, a held pinch keeps reporting state 2. A button press that
				// starts here sets mPinchBreak instead of beginning a pinch.
				if( tButton != 0 ){
					if( !mPinchBreak ){
						if( mPinch != null ){
							tZUIPointerR.state = 2;
							tZUIPointerR.hitGameObject = mPinch;
							mPinch.SendMessage("OnViewPinch",tZUIPointerR,SendMessageOptions.DontRequireReceiver);
						}else{
							mPinchBreak = true;
						}
					}
				}else{
					// Releasing off every collider ends the pinch with state 0, or clears a
					// pending pinch break.
					if( !mPinchBreak ){
						if( mPinch != null ){
							tZUIPointerR.state = 0;
							tZUIPointerR.hitGameObject = mPinch;
							mPinch.SendMessage("OnViewPinch",tZUIPointerR,SendMessageOptions.DontRequireReceiver);
							mPinch = null;
						}
					}else{
						mPinchBreak = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Handles zero, one and two touches. Three or more touches do nothing.
	/// </summary>
	private void ProcessTouch()
	{
		int i, j;
		
		int count = Input.touchCount;
		// With no fingers down, only a pending single click can complete, once 0.25 s has passed
		// since the last release.
		if( count <= 0 ){
			if( mClick != null ){
				if( mTimer.GetTotal() >= 0.25f ){ // single click complete
					ZUIPointer tZUIPointer = new ZUIPointer(1);
					tZUIPointer.screen[0] = (Vector3)mLastPointV;
					tZUIPointer.state = 3;
					tZUIPointer.hitGameObject = mClick;
					mClick.SendMessage("OnViewClick",tZUIPointer,SendMessageOptions.DontRequireReceiver);
					mClick = null;
				}
			}
		}else if( count == 1 ){
			Touch touch = Input.GetTouch (0);
			int tState = 0;
			// Began, Stationary and Moved count as down (1). Ended and Canceled count as up (0).
			switch( touch.phase ){
			case TouchPhase.Began:
			case TouchPhase.Stationary:
			case TouchPhase.Moved:
				tState = 1;
				break;
			case TouchPhase.Canceled:
			case TouchPhase.Ended:
				tState = 0;
				break;
			}
			Vector2 pi = touch.position;
			ZUIPointer tZUIPointer = new ZUIPointer(1);
			tZUIPointer.screen[0] = pi;

			bool tHit = false;
			Ray getRay = new Ray();
			RaycastHit getHit = new RaycastHit();
			Vector2	tPointRect;
			tPointRect.x = pi.x / Screen.width;
			tPointRect.y = pi.y / Screen.height;
			for( i = 0; i < mCameraList.Length; i ++ ){
				Camera tCamera = mCameraList[i];
				if( !tCamera.enabled ) continue;
				if( tPointRect.x < tCamera.rect.xMin ) continue;
				if( tPointRect.y < tCamera.rect.yMin ) continue;
				if( tPointRect.x >= tCamera.rect.xMax ) continue;
				if( tPointRect.y >= tCamera.rect.yMax ) continue;
				getRay = tCamera.ScreenPointToRay(pi);
				if( Physics.Raycast(getRay,out getHit,float.PositiveInfinity,tCamera.cullingMask ) ){
					tHit = true;
					break;
				}
			}
			if( tHit ){
				// This mirrors the mouse path, except hover is tracked only while the finger is
				// down and is cancelled on lift, since a touch has no resting pointer.
				if( tState != 0 ){
					if( mPress == null && mPinch == null ){
						if( mHover == null ){
							mHover = getHit.collider.gameObject;
							tZUIPointer.state = 1;
							tZUIPointer.hitGameObject = mHover;
							mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						}else if( getHit.collider.gameObject == mHover ){
							tZUIPointer.state = 2;
							tZUIPointer.hitGameObject = mHover;
							mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						}else{
							tZUIPointer.state = 0;
							tZUIPointer.hitGameObject = null;
							mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							mHover = getHit.collider.gameObject;
							tZUIPointer.state = 1;
							tZUIPointer.hitGameObject = mHover;
							mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						}
					}
					if( !mPressBreak ){
						if( mPress == null ){//press start
							mPress = getHit.collider.gameObject;
							if( mClick == null ){
								mTimer.Start();
								mLastPointV = (Vector2)tZUIPointer.screen[0];
							}else if( mClick == mPress ){
								if( mTimer.GetTotal() < 0.25f ){
									mTimer.Start();
								}else{
									mClick = null;
								}
							}else{
								mClick = null;
							}
							if( mPress != null ){
								tZUIPointer.state = 1;
								tZUIPointer.hitGameObject = mPress;
								mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							}
							
							if( mFocus != mPress ){
								if( mFocus != null ){
									tZUIPointer.state = 0;
									tZUIPointer.hitGameObject = mFocus;
									mFocus.SendMessage("OnViewFocus",tZUIPointer,SendMessageOptions.DontRequireReceiver);
								}
								mFocus = mPress;
								if( mFocus != null ){
									tZUIPointer.state = 1;
									tZUIPointer.hitGameObject = mFocus;
									mFocus.SendMessage("OnViewFocus",tZUIPointer,SendMessageOptions.DontRequireReceiver);
								}
							}
						}else{
							tZUIPointer.state = 2;
							tZUIPointer.hitGameObject = getHit.collider.gameObject;
							mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						}
					}
				}else{
					// The lift-over-hit logic matches the mouse: click and double-click states,
					// drop onto a different object, then press end with state 0.
					if( !mPressBreak ){
						if( mPress != null ){
							if( mPress == getHit.collider.gameObject ){
								tZUIPointer.state = 0;
								tZUIPointer.hitGameObject = mPress;
								mPress.SendMessage("OnViewClick",tZUIPointer,SendMessageOptions.DontRequireReceiver);
								if( mClick == null ){
									if( mTimer.GetTotal() < 0.25f && mPress != null ){//double click start
										tZUIPointer.state = 1;
										tZUIPointer.hitGameObject = mPress;
										mPress.SendMessage("OnViewClick",tZUIPointer,SendMessageOptions.DontRequireReceiver);
										mTimer.Start();
										mClick = mPress;
									}
								}else if( mClick != null && mClick == mPress ){
									if( mTimer.GetTotal() < 0.25f ){//double click complete
										tZUIPointer.state = 2;
										tZUIPointer.hitGameObject = mPress;
										mPress.SendMessage("OnViewClick",tZUIPointer,SendMessageOptions.DontRequireReceiver);
									}
									mClick = null;
								}else{
									mClick = null;
								}
							}else{
								tZUIPointer.state = 0;
								tZUIPointer.hitGameObject = getHit.collider.gameObject;
								tZUIPointer.drag = mPress;
								getHit.collider.gameObject.SendMessage("OnViewDrop",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							}
							if( mPress != null ){
								tZUIPointer.state = 0;
								tZUIPointer.hitGameObject = null;
								mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							}
							mPress = null;
						}
					}else{
						mPressBreak = false;
					}
					if( mHover != null ){//hover cancel
						tZUIPointer.state = 0;
						tZUIPointer.hitGameObject = null;
						mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						mHover = null;
					}
				}
			}else{
				// As with the mouse, a touch that began off every collider sets mPressBreak, so
				// sliding onto an object does not start a press.
				if( tState != 0 ){
					if( !mPressBreak ){
						if( mPress != null ){//press keep
							tZUIPointer.state = 2;
							tZUIPointer.hitGameObject = null;
							mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						}else{
							mPressBreak = true;
							mClick = null;
						}
					}
				}else{
					if( !mPressBreak ){
						if( mPress != null ){//press cancel
							tZUIPointer.state = 0;
							tZUIPointer.hitGameObject = null;
							mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							mPress = null;
						}
					}else{
						mPressBreak = false;
					}
				}

				if( mHover != null ){//hover cancel
					tZUIPointer.state = 0;
					tZUIPointer.hitGameObject = null;
					mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
					mHover = null;
				}
			}
		}else if( count == 2 ){
			ZUIPointer	tZUIPointer = new ZUIPointer(1);
			ZUIPointer tZUIPointerR = new ZUIPointer(2);

			// The phase of both touches is counted so that begin, move and end can be told apart
			// across the pair.
			int tCotBeginTouch = 0;
			int tCotMoveTouch = 0;
			int tCotEndTouch = 0;
			Touch touch;
			for( j = 0; j < 2; j++ ){
				touch = Input.GetTouch(j);
				switch( touch.phase ){
				case TouchPhase.Began:
					tCotBeginTouch++;
					break;
				case TouchPhase.Stationary:
				case TouchPhase.Moved:
					tCotMoveTouch++;
					break;
				case TouchPhase.Canceled:
				case TouchPhase.Ended:
					tCotEndTouch++;
					break;
				}
			}
			
			if( tCotBeginTouch >= 1 ){
				int tCotHit = 0;

				if( !mPressBreak ){
					// A second finger joining an existing one ends the single-touch press (state
					// 0) and sets mPressBreak, so the first finger does not resume pressing after
					// the pinch.
					if( tCotBeginTouch == 1 && !mPressBreak ){
						if( mPress != null ){
							tZUIPointer.state = 0;
							tZUIPointer.hitGameObject = null;
							tZUIPointer.screen[0] = Input.GetTouch(0).position;
							mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							mPress = null;
						}
						mPressBreak = true;
					}
					// The pinch target starts as the current press. After the cancellation above
					// it is null, and the raycasts below choose it.
					mPinch = mPress;

					Vector2	pi;
					Ray getRay = new Ray();
					bool tHit;
					RaycastHit getHit = new RaycastHit();
					// Each touch is raycast separately. tCotHit counts touches that land on the
					// first object hit, so it reaches 2 only when both fingers are on one object.
					for( j = 0; j < 2; j++ ){
						touch = Input.GetTouch(j);
						pi = touch.position;
						tHit = false;
						Vector2	tPointRect;
						tPointRect.x = pi.x / Screen.width;
						tPointRect.y = pi.y / Screen.height;
						for( i = 0; i < mCameraList.Length; i ++ ){
							Camera tCamera = mCameraList[i];
							if( !tCamera.enabled ) continue;
							if( tPointRect.x < tCamera.rect.xMin ) continue;
							if( tPointRect.y < tCamera.rect.yMin ) continue;
							if( tPointRect.x >= tCamera.rect.xMax ) continue;
							if( tPointRect.y >= tCamera.rect.yMax ) continue;
							getRay = tCamera.ScreenPointToRay(pi);
							if( Physics.Raycast(getRay,out getHit,float.PositiveInfinity,tCamera.cullingMask ) ){
								tHit = true;
								break;
							}
						}
						if( tHit ){
							if( mPinch == null ){
								mPinch = getHit.collider.gameObject;
								tCotHit++;
							}else if( getHit.collider.gameObject == mPinch ){
								tCotHit++;
							}
						}
					}
				}

				// A pinch starts (state 1) only when both touches hit the same object. Otherwise
				// mPinchBreak blocks pinch updates until a touch ends.
				if( tCotHit == 2 ){
					tZUIPointerR.state = 1;
					tZUIPointerR.hitGameObject = mPinch;
					tZUIPointerR.screen[0] = Input.GetTouch(0).position;
					tZUIPointerR.screen[1] = Input.GetTouch(1).position;
					mPinch.SendMessage("OnViewPinch",tZUIPointerR,SendMessageOptions.DontRequireReceiver);
				}else{
					mPinch = null;
					mPinchBreak = true;
				}
			}else if( tCotMoveTouch == 2 ){//keep Pinch to Run
				// With both fingers down and neither new, the pinch continues with state 2 and
				// both current positions.
				if( !mPinchBreak && mPinch != null ){
					tZUIPointerR.state = 2;
					tZUIPointerR.hitGameObject = mPinch;
					tZUIPointerR.screen[0] = Input.GetTouch(0).position;
					tZUIPointerR.screen[1] = Input.GetTouch(1).position;
					mPinch.SendMessage("OnViewPinch",tZUIPointerR,SendMessageOptions.DontRequireReceiver);
				}
			}else if( tCotEndTouch >= 1 ){
				// Any lifted finger ends the pinch with state 0, or clears the pinch break so a
				// later pair can pinch again.
				if( !mPinchBreak ){
					if( mPinch != null ){
						tZUIPointerR.state = 0;
						tZUIPointerR.hitGameObject = mPinch;
						tZUIPointerR.screen[0] = Input.GetTouch(0).position;
						tZUIPointerR.screen[1] = Input.GetTouch(1).position;
						mPinch.SendMessage("OnViewPinch",tZUIPointerR,SendMessageOptions.DontRequireReceiver);
						mPinch = null;
					}
				}else{
					mPinchBreak = false;
				}
				
				// Only when both fingers lift together are press and hover cleared here. If one
				// finger stays down, the count drops to one and the single-touch branch takes over
				// next frame.
				if( tCotEndTouch == 2 ){
					if( !mPressBreak ){
						if( mPress != null ){
							tZUIPointer.state = 0;
							tZUIPointer.hitGameObject = null;
							tZUIPointer.screen[0] = Input.GetTouch(0).position;
							mPress.SendMessage("OnViewPress",tZUIPointer,SendMessageOptions.DontRequireReceiver);
							mPress = null;
						}
					}else{
						mPressBreak = false;
					}
					
					if( mHover != null ){//hover cancel
						tZUIPointer.state = 0;
						tZUIPointer.hitGameObject = null;
						tZUIPointer.screen[0] = Input.GetTouch(0).position;
						mHover.SendMessage("OnViewHover",tZUIPointer,SendMessageOptions.DontRequireReceiver);
						mHover = null;
					}
				}
			}
		}
	}
}
