using UnityEngine;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class ZUITransition : MonoBehaviour {
		public delegate void OnFinishDelegate (ZUITransition tTransition);
		[SerializeField][HideInInspector]
		private 		GameObject			mHandler							= null;
		[HideInInspector][SerializeField]
		private 		string				mOnFinishListener					= null;
		private			OnFinishDelegate	mOnFinishDelegate					= null;
		public			bool				autoDestroy							= false;
		private			bool				mSkip								= false;
		public			bool				playOnAwake							= false;
		[SerializeField][HideInInspector]
		private 		bool				mIsPlaying							= false;
		[HideInInspector][SerializeField]
		private 		bool				mIsPausing							= false;
		[HideInInspector][SerializeField]
		protected internal 	string		mIdentity							= string.Empty;
		[HideInInspector][SerializeField]
		protected internal 	float		mTimeScale							= 1;
		[SerializeField][HideInInspector]
		private 		string				mMotionName							= null;
		[SerializeField][HideInInspector]
		private 		string				mMotionNameNew						= null;
		[HideInInspector][SerializeField]
		private			ZUIMotion			mActiveMotion						= null;
		[HideInInspector][SerializeField]
		private 		List<ZUIMotion>		mMotionList							= new List<ZUIMotion>();
						bool				mSleep								= false;
			public		string				selectedName						= string.Empty;
			public		bool				confirmMotionDeleteAll				= false;
			public		Vector2				scrollPosition						= Vector2.zero;
		public 			ZUIMotion			selectedMotion						= null;
			public		string				deleteNameTry						= string.Empty;
						ZUIView				mView								= null;

		public string identity {
				get { return mIdentity; }
				set { mIdentity = value; }
		}
		
		public void SetIdentity(string tIdentity) {
				identity = tIdentity;
		}

		public GameObject handler {
				get { return mHandler; }
				set { mHandler = value; }
		}

		public void SetHandler(GameObject tHandler) {
				mHandler = tHandler;
		}
		
		public GameObject GetHandler() {
				return mHandler;
		}

		public string onFinishListener {
				get { return mOnFinishListener; }
				set { mOnFinishListener = value; }
		}

		public void SetOnFinishListener(string tOnFinishListener) {
				onFinishListener = tOnFinishListener;
		}

		public string GetOnFinishListener() {
				return mOnFinishListener;
		}

		public OnFinishDelegate onFinishDelegate {
				get { return mOnFinishDelegate; }
				set { mOnFinishDelegate = value; }
		}

		public void SetOnFinishDelegate (OnFinishDelegate tOnFinishDelegate) {
				onFinishDelegate = tOnFinishDelegate;
		}

		public float timeScale {
				get { return mTimeScale; }
				set {
						if (value >= 0) {
								mTimeScale = value;
						}
				}
		}
		
		public void SetTimeScale(float tTimeScale) {
				timeScale	= tTimeScale;
		}

		public void SkipToLast() {
				mSkip	= true;
		}

		public ZUIMotion this [string tMotionName] {
				get { return Get(tMotionName); }
		}

		public bool isPlaying	{ get { return mIsPlaying; } }
		public bool isPausing	{ get { return mIsPausing; } }

		public string motionName {
				get { return mMotionName; }
				set { mMotionName = value; }
		}

		public string motionNameNew {
				get { return mMotionNameNew; }
				set { mMotionNameNew = value; }
		}

		public List<ZUIMotion> motionList {
				get { return mMotionList; }
		}

		public ZUIMotion activeMotion {
				get { return mActiveMotion; }
		}

		private ZUIView view {
				get {
						if (mView == null) {
								mView	= null;
								mView	= gameObject.GetComponent<ZUIView>();
						}
						return mView;
				}
		}


		public bool Rename(string tMotionNameOld, string tMotionNameNew) {
				if (mMotionList.Count == 0) {
						return false;
				}
				foreach (ZUIMotion tMotion in mMotionList) {
						if (tMotion.name == tMotionNameOld) {
								tMotion.name	= tMotionNameNew;
								return true;
						}
				}
				return false;
		}

	//・目的のモーションが辞書内に存在するか確認
		//・引数があれば、モーション名に一致したものの参照を返却。なければnullを返却。
		public ZUIMotion Get(string tMotionName) {
				if (string.IsNullOrEmpty(tMotionName)) {
						return null;
				}
				if (mMotionList.Count <= 0) {
						return null;
				}
				
				foreach (ZUIMotion tMotion in mMotionList) {
					if (tMotion.name == tMotionName) {
						return tMotion;
					}
				}
				return null;
		}

		//・目的のモーションが辞書内に存在するか確認
		public bool IsExist(string tMotionName) {
				if (string.IsNullOrEmpty(tMotionName)) {
						return false;
				}
				if (mMotionList.Count <= 0) {
						return false;
				}
				
				foreach (ZUIMotion tMotion in mMotionList) {
					if (tMotion.name == tMotionName) {
						return true;
					}
				}
				return false;
		}
		
		public string[] GetNameArray(string tNoSelect) {
				List<string> tNameList		= new List<string>();
				if (mMotionList.Count > 0) {
						foreach (var tMotion in mMotionList) {
								tNameList.Add(tMotion.name);
						}
						tNameList.Sort();
				}
				if (!string.IsNullOrEmpty(tNoSelect)) {
						tNameList.Insert(0, tNoSelect);
				}
				return tNameList.ToArray();
		}
		

		public ZUIMotion Add(string tMotionName) {
				return Add(tMotionName, ScriptableObject.CreateInstance<ZUIMotion>());
		}
		
		public ZUIMotion Add(string tMotionName, ZUIMotion tMotionNew) {
				if (string.IsNullOrEmpty(tMotionName)) {
						return null;
				}
				if (mMotionList.Count > 0) {
						foreach (ZUIMotion tMotion in mMotionList) {
								if (tMotion.name == tMotionName) {
									mMotionList.Remove(tMotion);
									if (tMotion.autoDestroy) {
											DestroyImmediate(tMotion);
									}
									if (mMotionList.Count == 0) {
											mMotionName	= string.Empty;
											enabled		= false;
									}
									break;
								}
						}
				}
				if (tMotionNew == null) {
						return null;
				}
				tMotionNew.name = tMotionName;
				mMotionList.Add(tMotionNew);
				enabled	= true;
				return tMotionNew;
		}
		
		public ZUIMotion Clone(string tMotionNameOld, string tMotionNameNew) {
				return ScriptableObject.CreateInstance<ZUIMotion>();
		}


		public bool Remove(string tMotionName) {
				if (string.IsNullOrEmpty(tMotionName)) {
						return false;
				}
				if (mMotionList.Count > 0) {
						foreach (ZUIMotion tMotion in mMotionList) {
								if (tMotion.name == tMotionName) {
									mMotionList.Remove(tMotion);
  									if (tMotion.autoDestroy) {
											DestroyImmediate(tMotion);
									}
									if (mMotionList.Count == 0) {
											mMotionName	= string.Empty;
											enabled		= false;
									}
									return true;
								}
						}
				}
				return false;
		}

		public void Clear() {
				if (mMotionList.Count > 0) {
						for (int i = 0, tCount = mMotionList.Count; i < tCount; i++) {
								ZUIMotion tMotion	= mMotionList[0];
								mMotionList.Remove(tMotion);
								if (tMotion.autoDestroy) {
										DestroyImmediate(tMotion);
								}
								if (mMotionList.Count == 0) {
									break;
								}
						}
				}
				mMotionList.Clear();
				mMotionName	= string.Empty;
				enabled		= false;
		}

		
		//・並列で動作する可能性があるかもしれないので一応アクティブと思われるアニメーションになれば上書き
		public bool Play(ZUIMotion tMotion) {
				string tName;
				if (!IsExist(tMotion.name)) {
						tName	= "Temporary";
						Add(tName, tMotion);
				}
				else {
						tName	= tMotion.name;
				}
				return Play(tName);
		}
		
		//・並列で動作する可能性があるかもしれないので一応アクティブと思われるアニメーションになれば上書き
		public bool Play(string tName, ZUIMotion tMotion) {
				Add(tName, tMotion);
				return Play(tName);
		}
		
		//・並列で動作する可能性があるかもしれないので一応アクティブと思われるアニメーションになれば上書き
		public bool Play(string tMotionName) {
				if (mIsPlaying && mIsPausing) {
						mIsPausing	= false;
						mActiveMotion.ReplayTimer();
						return true;
				}
				ZUIMotion tMotion	= Get(tMotionName);
				if (tMotion != null) {
						Awake();	//・非表示のViewに付けた時はまだAwakeされていない
						mIsPlaying	= true;
						mActiveMotion.Play(tMotion);
						mMotionName	= tMotionName;
						return true;
				}
				return false;
		}
		
		//・停止している場合はfalse、動作している場合はtrue
		public bool IsPlaying() {
				return mIsPlaying;
		}
		
		//・動作中断
		public void Stop() {
				mIsPlaying	= false;
				mIsPausing	= false;
		}

		public void Pause() {
				if (mIsPlaying) {
						mIsPausing	= true;
						mActiveMotion.PauseTimer();
				}
		}
		
		public void Replay() {
				if (mIsPlaying) {
						mIsPausing	= false;
						mActiveMotion.ReplayTimer();
				}
		}

		
		//・一時停止
		private void Suspend() {
				if (mIsPlaying && !mIsPausing) {
						mSleep	= true;
						mActiveMotion.PauseTimer();
				}
		}
		
		//・再開
		private void Resume() {
				if (mSleep) {
						mSleep	= false;
						mActiveMotion.ReplayTimer();
				}
		}
		

		private void OnApplicationPause(bool tState) {
				if (tState) {
						Suspend();
				} else {
						Resume();
				}
		}

		//・破棄される、一時的に非表示にされた時は中断
		private void OnDisable() {
				Suspend();
		}
		
		//・一時的に表示された時は再開
		private void OnEnable() {
				Resume();
		}


		private void Awake() {
				if (mActiveMotion == null) {
						mActiveMotion	= ScriptableObject.CreateInstance<ZUIMotion>();
				}
		}

		private void OnDestroy() {
				Clear();
				if (mActiveMotion != null) {
						DestroyImmediate(mActiveMotion);
						mActiveMotion	= null;
				}
		}


		internal void OnStart (ZUIView tView) {
				if (Application.isPlaying) {
						if (playOnAwake && !mIsPlaying) {
								ZUIMotion tMotion	= this.Get(mMotionName);
								if (tMotion != null) {
										mIsPlaying	= true;
										mActiveMotion.Play(tMotion);
								}
						}
				}
		}

		internal void OnUpdate(ZUIView tView, ref Vector2 rLocation, ref Vector2 rSize, ref Vector2 rCenter, ref Vector3 rScale, ref float rRotation, ref float rAlpha, ref float rGamma, ref float rLerp) {
				if (Application.isPlaying && gameObject.activeSelf) {
						if (mIsPlaying && !mSleep) {
								string tMotionName;
								if (!this.mActiveMotion.UpdateState(tView, this, ref rLocation, ref rSize, ref rCenter, ref rScale, ref rRotation, ref rAlpha, ref rGamma, ref rLerp, out tMotionName, mSkip)) {
										//・名前が空欄なら自分で再生オンをfalseに
										if (string.IsNullOrEmpty(tMotionName)) {
												mIsPlaying	= false;
												mIsPausing	= false;
												//ここでメソッドを呼んでくれ
												if (mOnFinishDelegate != null) {
														mOnFinishDelegate(this);
												}
												if (mHandler != null && !string.IsNullOrEmpty(mOnFinishListener)) {
														mHandler.SendMessage(mOnFinishListener, mIdentity, SendMessageOptions.DontRequireReceiver);
												}
												if (autoDestroy && tView != null) {
														Destroy(tView.gameObject);
												}
										} else {
												Play(tMotionName);
										}
								}
								mSkip	= false;
						}
				}
		}
		
		
		private void Update() {
		}
}
