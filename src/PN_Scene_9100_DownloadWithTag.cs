/*
 * Downloads the data needed for one tag as a state machine that advances once per fixed tick. It
 * fetches a resource list and a file list and picks out the entries that need updating. It then
 * downloads, checks and stores each entry, fades out and leaves. mStep holds the state. A failure
 * opens an error window and parks mStep at -1. When the window closes, the coroutine resumes at
 * mBack, which retries the failed request. mDrop and mFull feed the progress gauge built by
 * CreateProgress and refreshed by UpdateProgress.
 */
using System;
using System.Collections;
using ICSharpCode.SharpZipLib;
using UnityEngine;

public class PN_Scene_9100_DownloadWithTag : PN_SceneController
{
	private ZUIScreen mOverlayScreen;

	private PN_FadeFill mFade;

	/// <summary>
	/// The current state. Any value without its own branch, such as -1, falls through to the final
	/// else and returns, so the machine idles.
	/// </summary>
	private int mStep;

	/// <summary>
	/// The number of ticks to skip before polling a download. Every step that starts a request sets
	/// it to 0, so polling begins on the next tick.
	/// </summary>
	private int mWait;

	private int mBack;

	/// <summary>
	/// Set when the app is paused. Steps 71 and 182 count it as a failure, and every error path
	/// uses it to choose the disconnect message over the timeout message.
	/// </summary>
	private bool mBreak;

	private WWW mWWW;

	private ZUILabel mLabel;

	private ZUIIndicator mIndicator;

	private CSVObject mCSV;

	private PN_ResourceList[] mResourceList;

	private int[] mResourceIndex;

	private PN_FileList[] mFileList;

	private int[] mFileIndex;

	private int mResourceCursor;

	private int mFileCursor;

	/// <summary>
	/// mDrop counts finished items across both lists, and mFull is the total needing update from
	/// both. For example, 4 resources and 6 files give mFull 10, and the message reads (4/10) once
	/// the resources are done.
	/// </summary>
	private int mDrop;

	private int mFull;

	/// <summary>
	/// The seconds a request may go without progress before it counts as timed out. OnAwake lowers
	/// it to 30.
	/// </summary>
	private float mTimeOut = 60f;

	/// <summary>
	/// A query string fixed for this instance and appended to every asset URL. Retries of the same
	/// entry therefore reuse the same URL.
	/// </summary>
	private string mTimeStamp = string.Empty;

	/// <summary>
	/// The real time of the last progress change, request start or resume. The timeout therefore
	/// measures a stall, not the total download time.
	/// </summary>
	private float mTime;

	private float mProgress;

	/// <summary>
	/// True when no tag was supplied. It is handed to both GetNeedIndexArray calls.
	/// </summary>
	private bool mInvalid;

	private string mTag = string.Empty;

	private ZUIView mProgressRoot;

	private ZUIImage mProgressFrame;

	private ZUIImage mProgressGauge;

	private ZUILabel mProgressRatio;

	private ZUILabel mProgressMessage;

	/// <summary>
	/// The full gauge width, read from the gauge image once. UpdateProgress scales it by the
	/// progress fraction.
	/// </summary>
	private float mGaugeWidth;

	/// <summary>
	/// The root sits on a new overlay screen, with the manager's overlay camera depth, when the
	/// manager is in overlay mode. Otherwise it sits directly on the play screen. Both cases get
	/// the same background image.
	/// </summary>
	protected override void OnAwake()
	{
		mPlayScreen = PN_SceneManager.GetPlayScreen();
		PN_SceneManager instance = PN_SceneManager.GetInstance();
		if (instance.overlayScene)
		{
			mOverlayScreen = mPlayScreen.AddView<ZUIScreen>("Overlay Screen", "UI");
			mOverlayScreen.AlignmentCenter();
			mOverlayScreen.AnchorCenter();
			mOverlayScreen.SetSize(mPlayScreen.size);
			mOverlayScreen.SetCameraDepth(instance.overlayCameraDepth);
			mOverlayScreen.colorFill = true;
			mOverlayScreen.SetBackgroundColor(4278190080u);
			mRoot = mOverlayScreen.AddView<ZUIView>("Root");
		}
		else
		{
			mRoot = mPlayScreen.AddView<ZUIView>("Root");
		}
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.GetSize());
		ZUIImage tBGImage = mRoot.AddView<ZUIImage>("BGView");
		tBGImage.AlignmentCenter();
		tBGImage.AnchorCenter();
		tBGImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/startup/", "loading_startup", typeof(Texture2D)) as Texture2D);
		tBGImage.SetSize(1136f, 640f);
		mTimeOut = 30f;
		PN_Resources.UnloadUnusedAssets(true);
		// Using the current ticks makes the URLs differ from those of earlier runs, so HTTP caches
		// along the way cannot serve stale content.
		mTimeStamp = "?time=" + DateTime.Now.Ticks;
		mDrop = 0;
		mFull = 0;
		mStep = 0;
	}

	protected override void OnStart()
	{
	}

	protected override void OnUpdate()
	{
	}

	protected override void OnLateUpdate()
	{
	}

	/// <summary>
	/// The 180, 190 and 200 blocks start new if-chains. So 174 reaches 180 in the same tick, and
	/// 184 or 190 reaches 200 and then 300. Step 300 itself runs on the following tick.
	/// </summary>
	protected override void OnFixedUpdate()
	{
		if (mStep == 0)
		{
			// Nothing proceeds until Unity's cache is enabled and ready. The check repeats every
			// tick.
			if (!Caching.enabled)
			{
				Debug.Log("---- まだキャッシュが有効になっていない");
				return;
			}
			if (!Caching.ready)
			{
				Debug.Log("---- まだキャッシュの準備が出来ていない");
				return;
			}
			object data = PN_SceneManager.GetData();
			// The tag comes from the manager's scene data. A missing or non-string value leaves it
			// null, and null or empty marks the run invalid.
			mTag = null;
			if (data != null && data is string)
			{
				mTag = (string)data;
			}
			mInvalid = false;
			if (string.IsNullOrEmpty(mTag))
			{
				mInvalid = true;
			}
			// The first call builds the gauge. With mFull still 0, the message reads as a data
			// check.
			CreateProgress(mRoot, -10f, mFull);
			mStep = 70;
		}
		else if (mStep == 70)
		{
			UpdateProgress(0f, 0, 0);
			string url = PN_Define.GetResourceDomainName() + "resource_list.txt?time=" + DateTime.Now.Ticks;
			mWWW = new WWW(url);
			mProgress = mWWW.progress;
			mTime = Time.realtimeSinceStartup;
			mBreak = false;
			mStep = 71;
			mWait = 0;
		}
		else if (mStep == 71)
		{
			if (mWait > 0)
			{
				mWait--;
			}
			else if (mWWW.error != null || Time.realtimeSinceStartup - mTime >= mTimeOut || mBreak)
			{
				// Reached on a WWW error, on a stall of mTimeOut seconds or on a pause. An error
				// message is replaced by the download error text. Otherwise a pause gives
				// disconnect, and anything else gives time out.
				Debug.LogWarning(mWWW.url);
				string tMessage = mWWW.error;
				if (tMessage == null)
				{
					if (!mBreak)
					{
						tMessage = PN_Locale._w("time_out");
					}
					else
					{
						mBreak = false;
						tMessage = PN_Locale._w("disconnect");
					}
				}
				else
				{
					tMessage = PN_Locale._w("download_error");
				}
				mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage));
				mWWW.Dispose();
				mWWW = null;
				mStep = -1;
				mBack = 70;
			}
			else
			{
				// Any change in progress restarts the stall timer.
				if (mWWW.progress != mProgress)
				{
					mProgress = mWWW.progress;
					mTime = Time.realtimeSinceStartup;
				}
				UpdateProgress(mWWW.progress, 0, 0);
				if (mWWW.isDone)
				{
					UpdateProgress(1f, 0, 0);
					string tResourceListText = mWWW.text;
					mWWW.Dispose();
					mWWW = null;
					// The list is parsed and reduced to the indices that need updating for this
					// tag. A null index array adds nothing to mFull and skips the save.
					mResourceList = PN_ResourceList.GetComplete("ResourceList", tResourceListText, true, true, "YOUR_LIST_KEY", "YOUR_LIST_SALT");
					mResourceIndex = PN_ResourceList.GetNeedIndexArray(mResourceList, mTag, mInvalid);
					if (mResourceIndex != null)
					{
						mFull += mResourceIndex.Length;
						Debug.Log("新方式で Resource リスト保存");
						// The list is saved before any download begins. A failed save is reported
						// as full storage and retried from step 70.
						if (!PN_ResourceList.Save("ResourceList", mResourceList, mResourceIndex, true, "YOUR_LIST_KEY", "YOUR_LIST_SALT"))
						{
							mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
							mStep = -1;
							mBack = 70;
							return;
						}
					}
					mStep = 80;
				}
			}
		}
		else if (mStep == 80)
		{
			UpdateProgress(0f, 0, 0);
			string tFileListUrl = PN_Define.GetFileDomainName() + "resource_list.txt?time=" + DateTime.Now.Ticks;
			mWWW = new WWW(tFileListUrl);
			mProgress = mWWW.progress;
			mTime = Time.realtimeSinceStartup;
			mBreak = false;
			mStep = 81;
			mWait = 0;
		}
		else if (mStep == 81)
		{
			if (mWait > 0)
			{
				mWait--;
			}
			else if (mWWW.error != null || Time.realtimeSinceStartup - mTime >= mTimeOut)
			{
				Debug.LogWarning(mWWW.url);
				string tMessage2 = mWWW.error;
				if (tMessage2 == null)
				{
					if (!mBreak)
					{
						tMessage2 = PN_Locale._w("time_out");
					}
					else
					{
						mBreak = false;
						tMessage2 = PN_Locale._w("disconnect");
					}
				}
				else
				{
					tMessage2 = PN_Locale._w("download_error");
				}
				mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage2));
				mWWW.Dispose();
				mWWW = null;
				mStep = -1;
				mBack = 80;
			}
			else
			{
				if (mWWW.progress != mProgress)
				{
					mProgress = mWWW.progress;
					mTime = Time.realtimeSinceStartup;
				}
				UpdateProgress(mProgress, 0, 0);
				if (mWWW.isDone)
				{
					string tFileListText = mWWW.text;
					mWWW.Dispose();
					mWWW = null;
					mFileList = PN_FileList.GetComplete("FileList", tFileListText, false, true, "YOUR_LIST_KEY", "YOUR_LIST_SALT");
					mFileIndex = PN_FileList.GetNeedIndexArray(mFileList, mTag, mInvalid);
					if (mFileIndex != null)
					{
						mFull += mFileIndex.Length;
						Debug.Log("新方式で File リスト保存");
						if (!PN_FileList.Save("FileList", mFileList, mFileIndex, true, "YOUR_LIST_KEY", "YOUR_LIST_SALT"))
						{
							mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
							mStep = -1;
							mBack = 80;
							return;
						}
					}
					mStep = 90;
				}
			}
		}
		else if (mStep == 90)
		{
			Debug.Log("アップデートが必要なファイル数:" + mFull);
			// With nothing to update, the downloads are skipped and the scene goes straight to the
			// fade-out.
			if (mFull == 0)
			{
				mStep = 300;
			}
			else
			{
				mStep = 100;
			}
		}
		else if (mStep == 100)
		{
			// The gauge already exists, so this call changes nothing.
			CreateProgress(mRoot, -10f, mFull);
			mStep = 170;
		}
		else if (mStep == 170)
		{
			// A null resource index skips to the file phase. Otherwise the step waits for the
			// cache, as step 0 does.
			if (mResourceIndex == null)
			{
				mStep = 180;
			}
			else
			{
				if (!Caching.enabled)
				{
					return;
				}
				if (!Caching.ready)
				{
					Debug.Log("---- まだキャッシュの準備が出来ていない");
				}
				else
				{
					mStep = 171;
				}
			}
		}
		else if (mStep == 171)
		{
			UpdateProgress(0f, mDrop, mFull);
			// Slashes in the path become dashes. For example, the path "ui/icons" becomes ui-icons
			// followed by the timestamp query.
			string tUrl = PN_Define.GetResourceDomainName() + mResourceList[mResourceIndex[mResourceCursor]].path.Replace("/", "-") + mTimeStamp;
			// Location 0 entries go through Unity's versioned cache. Location 1 entries are
			// fetched as plain bytes.
			if (mResourceList[mResourceIndex[mResourceCursor]].location == 0)
			{
				// These two cache checks only write log lines and do not change the flow.
				if (Caching.IsVersionCached(tUrl, mResourceList[mResourceIndex[mResourceCursor]].version - 1))
				{
					Debug.Log("上書き：ファイルがキャッシュにあります:" + tUrl + " (" + (mResourceList[mResourceIndex[mResourceCursor]].version - 1) + ")");
				}
				if (Caching.IsVersionCached(tUrl, mResourceList[mResourceIndex[mResourceCursor]].version))
				{
					Debug.LogWarning("既にキャッシュに存在する:" + tUrl + " (" + mResourceList[mResourceIndex[mResourceCursor]].version + ")");
				}
				Debug.Log("Aダウンロードするファイル:" + tUrl);
				mWWW = WWW.LoadFromCacheOrDownload(tUrl, mResourceList[mResourceIndex[mResourceCursor]].version);
			}
			else if (mResourceList[mResourceIndex[mResourceCursor]].location == 1)
			{
				Debug.Log("Dダウンロードするファイル:" + tUrl);
				mWWW = new WWW(tUrl);
			}
			mProgress = mWWW.progress;
			mTime = Time.realtimeSinceStartup;
			mBreak = false;
			mStep = 172;
			mWait = 0;
		}
		else if (mStep == 172)
		{
			if (mWait > 0)
			{
				mWait--;
			}
			else if (mWWW.error != null || (!mWWW.isDone && Time.realtimeSinceStartup - mTime >= mTimeOut))
			{
				// Here the timeout applies only while the request is unfinished, so a completed
				// request is never failed for slowness.
				Debug.LogWarning(mWWW.url);
				string tMessage3 = mWWW.error;
				if (tMessage3 == null)
				{
					if (!mBreak)
					{
						tMessage3 = PN_Locale._w("time_out");
					}
					else
					{
						mBreak = false;
						tMessage3 = PN_Locale._w("disconnect");
					}
				}
				else
				{
					tMessage3 = PN_Locale._w("download_error");
				}
				mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage3));
				mWWW.Dispose();
				mWWW = null;
				mStep = -1;
				mBack = 171;
			}
			else
			{
				if (mWWW.progress != mProgress)
				{
					mProgress = mWWW.progress;
					mTime = Time.realtimeSinceStartup;
				}
				UpdateProgress(mProgress, mDrop, mFull);
				if (mWWW.isDone)
				{
					// The bytes are taken before Dispose, and only location 1 entries need them.
					byte[] tResourceBytes = null;
					if (mResourceList[mResourceIndex[mResourceCursor]].location == 1)
					{
						tResourceBytes = mWWW.bytes;
					}
					mWWW.Dispose();
					mWWW = null;
					System.GC.Collect();
					if (mResourceList[mResourceIndex[mResourceCursor]].location == 0)
					{
						// A cached entry counts as stored only if the cache then reports this
						// version. A miss is treated as full storage and retries the same entry.
						string tUrl = PN_Define.GetResourceDomainName() + mResourceList[mResourceIndex[mResourceCursor]].path.Replace("/", "-");
						if (!Caching.IsVersionCached(tUrl, mResourceList[mResourceIndex[mResourceCursor]].version))
						{
							mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
							mStep = -1;
							mBack = 171;
							return;
						}
					}
					else if (mResourceList[mResourceIndex[mResourceCursor]].location == 1)
					{
						bool tValid = false;
						// Plain downloads must match the list's size and CRC32 exactly. A mismatch
						// reports bad data and retries the same entry.
						if (tResourceBytes.Length == mResourceList[mResourceIndex[mResourceCursor]].size && ZUIUtility.GetCRC32(tResourceBytes) == mResourceList[mResourceIndex[mResourceCursor]].crc)
						{
							tValid = true;
						}
						if (!tValid)
						{
							mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("bad_data")));
							mStep = -1;
							mBack = 171;
							return;
						}
						string tName = mResourceList[mResourceIndex[mResourceCursor]].path.Replace("/", "-");
						if (!PN_Storage.SaveAllBytes(tName, tResourceBytes))
						{
							mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
							mStep = -1;
							mBack = 171;
							return;
						}
					}
					mStep = 173;
				}
			}
		}
		else if (mStep == 173)
		{
			// Clears the entry's update flag and advances both the cursor and the counter. The
			// loop returns to 171 until every needed resource is done.
			mResourceList[mResourceIndex[mResourceCursor]].update = false;
			mResourceCursor++;
			mDrop++;
			UpdateProgress(1f, mDrop, mFull);
			if (mResourceCursor >= mResourceIndex.Length)
			{
				mStep = 174;
			}
			else
			{
				mStep = 171;
			}
		}
		else if (mStep == 174)
		{
			mStep = 180;
		}
		if (mStep == 180)
		{
			// A null file index means no files need fetching.
			if (mFileIndex == null)
			{
				mStep = 190;
				return;
			}
			mStep = 181;
		}
		else if (mStep == 181)
		{
			UpdateProgress(0f, mDrop, mFull);
			string path = mFileList[mFileIndex[mFileCursor]].path;
			// File URLs use the path unchanged, without the dash replacement that resources get.
			string tUrl = PN_Define.GetFileDomainName() + path + mTimeStamp;
			Debug.Log("ダウンロードするファイル:" + tUrl);
			mWWW = new WWW(tUrl);
			mProgress = mWWW.progress;
			mTime = Time.realtimeSinceStartup;
			mBreak = false;
			mStep = 182;
			mWait = 0;
		}
		else if (mStep == 182)
		{
			if (mWait > 0)
			{
				mWait--;
			}
			else if (mWWW.error != null || (!mWWW.isDone && Time.realtimeSinceStartup - mTime >= mTimeOut) || mBreak)
			{
				Debug.LogWarning(mWWW.url);
				string tMessage4 = mWWW.error;
				if (tMessage4 == null)
				{
					if (!mBreak)
					{
						tMessage4 = PN_Locale._w("time_out");
					}
					else
					{
						mBreak = false;
						tMessage4 = PN_Locale._w("disconnect");
					}
				}
				else
				{
					tMessage4 = PN_Locale._w("download_error");
				}
				mRoot.StartCoroutine(IE_ShowMessageWindow(tMessage4));
				mWWW.Dispose();
				mWWW = null;
				mStep = -1;
				mBack = 181;
			}
			else
			{
				if (mWWW.progress != mProgress)
				{
					mProgress = mWWW.progress;
					mTime = Time.realtimeSinceStartup;
				}
				UpdateProgress(mProgress, mDrop, mFull);
				if (mWWW.isDone)
				{
					byte[] tFileBytes = mWWW.bytes;
					mWWW.Dispose();
					mWWW = null;
					System.GC.Collect();
					// An empty or missing body is reported as no data and retried.
					if (tFileBytes == null || tFileBytes.Length == 0)
					{
						mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("download_error"), PN_Locale._w("can_not_get_data")));
						mStep = -1;
						mBack = 181;
						return;
					}
					bool tUnzipped = false;
					if (tFileBytes != null && tFileBytes.Length > 0)
					{
						ZIPWrapper tZip = new ZIPWrapper(tFileBytes);
						ZIPWrapper.File[] list = tZip.GetList();
						// The body must be a zip holding exactly one entry with non-empty data.
						// Anything else counts as bad data.
						if (list != null && list.Length == 1)
						{
							tFileBytes = tZip.GetData(list[0].name);
							if (tFileBytes != null && tFileBytes.Length > 0)
							{
								tUnzipped = true;
							}
						}
					}
					if (!tUnzipped)
					{
						mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("download_error"), PN_Locale._w("bad_data")));
						mStep = -1;
						mBack = 181;
						return;
					}
					string tFileName = mFileList[mFileIndex[mFileCursor]].name;
					// The extracted bytes are stored under the entry's name, not its path.
					if (!PN_Storage.SaveAllBytes(tFileName, tFileBytes, "YOUR_LIST_KEY", "YOUR_LIST_SALT"))
					{
						mRoot.StartCoroutine(IE_ShowMessageWindow(PN_Locale._w("storage_error"), PN_Locale._w("storage_full")));
						mStep = -1;
						mBack = 181;
					}
					else
					{
						mStep = 183;
					}
				}
			}
		}
		else if (mStep == 183)
		{
			// Works like step 173, for the file list, and loops to 181 until every file is done.
			mFileList[mFileIndex[mFileCursor]].update = false;
			mFileCursor++;
			mDrop++;
			UpdateProgress(1f, mDrop, mFull);
			if (mFileCursor >= mFileIndex.Length)
			{
				mStep = 184;
			}
			else
			{
				mStep = 181;
			}
		}
		else if (mStep == 184)
		{
			mStep = 190;
		}
		if (mStep == 190)
		{
			mStep = 200;
		}
		if (mStep == 200)
		{
			mStep = 300;
		}
		else if (mStep == 300)
		{
			mFade = new PN_FadeFill();
			// Starts the fade-out. Step 302 waits for it to finish.
			mFade.Create(mRoot, 60f, PN_FadeFill.Type.Out, 1f, 4278190080u);
			mStep = 302;
		}
		else
		{
			// Step -1 and a fade still playing both return here without doing anything.
			if (mStep != 302 || mFade.IsPlaying())
			{
				return;
			}
			mFade.Destroy();
			mFade = null;
			// Both branches remove the sub-controller through PN_Scene_91_Controller. Overlay mode
			// then removes the overlay scene. Otherwise the manager switches to its exit scene.
			// Setting mStep to -1 stops all further work.
			PN_SceneManager instance = PN_SceneManager.GetInstance();
			if (instance.overlayScene)
			{
				mOverlayScreen.DestroyImmediate();
				PN_Scene_91_Controller.RemoveScene();
				PN_SceneManager.RemoveOverlayScene(null);
			}
			else
			{
				mRoot.DestroyImmediate();
				PN_Scene_91_Controller.RemoveScene();
				PN_SceneManager.ChangeScene(PN_SceneManager.GetInstance().exitScene);
			}
			mStep = -1;
		}
	}

	/// <summary>
	/// Pausing sets mBreak. Resuming restarts the stall timer, so time spent paused is never
	/// counted toward the timeout.
	/// </summary>
	private void OnApplicationPause(bool tState)
	{
		if (tState)
		{
			mBreak = true;
			Debug.LogWarning("通信中断:" + mBreak);
		}
		else
		{
			mTime = Time.realtimeSinceStartup;
		}
	}

	/// <summary>
	/// Builds the gauge only when mProgressFrame is unset, so later calls return without change.
	/// The hierarchy is a bottom-centred root, then a text base, then the frame holding the gauge,
	/// plus the ratio and message labels.
	/// </summary>
	private void CreateProgress(ZUIView tParent, float tDepth, int tFull)
	{
		if (!mProgressFrame)
		{
			Texture2D tGaugeBaseTexture = PN_Resources.Load("Textures/Scene_90_Download", "continue_gaudebase", typeof(Texture2D)) as Texture2D;
			mProgressRoot = tParent.AddView<ZUIView>("ProgressRoot");
			mProgressRoot.SetSize(tGaugeBaseTexture.width, tGaugeBaseTexture.height);
			mProgressRoot.AlignmentCenterBottom();
			mProgressRoot.AnchorCenterBottom();
			mProgressRoot.SetLocation(0f, 0f);
			mProgressRoot.SetDepth(tDepth);
			ZUIImage tTextBaseImage = mProgressRoot.AddView<ZUIImage>("textImame");
			tTextBaseImage.SetTexture(PN_Resources.LoadTexture("Textures/_Scene_Common/", "lodingstartup_txt_base"));
			tTextBaseImage.AlignmentCenterBottom();
			tTextBaseImage.AnchorCenterBottom();
			tTextBaseImage.SetBorder(20, 20, 20, 20);
			tTextBaseImage.SetSize(tTextBaseImage.size.x, 88f);
			tTextBaseImage.SetDepth(1f);
			tTextBaseImage.SetLocation(0f, -14f);
			mProgressFrame = tTextBaseImage.AddView<ZUIImage>("ProgressFrame");
			mProgressFrame.SetTexture(tGaugeBaseTexture);
			mProgressFrame.SetBorder(24, 24, 0, 0);
			mProgressFrame.SetScale(1f, 0.7f);
			mProgressFrame.AlignmentCenterTop();
			mProgressFrame.AnchorCenterTop();
			mProgressFrame.SetLocation(0f, 10f);
			mProgressFrame.SetDepth(tDepth);
			mProgressGauge = mProgressFrame.AddView<ZUIImage>("ProgressGauge");
			mProgressGauge.SetTexture(PN_Resources.Load("Textures/Scene_90_Download", "continue_bar", typeof(Texture2D)) as Texture2D);
			mProgressGauge.AlignmentLeftCenter();
			mProgressGauge.AnchorLeftCenter();
			mProgressGauge.SetLocation(14f, -2f);
			mProgressGauge.SetBorder(30, 30, 0, 0);
			mProgressGauge.SetDepth(-1f);
			// The frame is 28 wider than the gauge, which leaves 14 on each side to match the
			// gauge's 14 left offset.
			mGaugeWidth = mProgressGauge._w;
			mProgressFrame.SetSize(mGaugeWidth + 28f, mProgressFrame._h);
			mProgressRatio = tTextBaseImage.AddView<ZUILabel>("ProgressRatio");
			mProgressRatio.AlignmentCenterTop();
			mProgressRatio.AnchorCenterTop();
			mProgressRatio.SetLocation(0f, 10f);
			mProgressRatio.SetFontSize(32f);
			mProgressRatio.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
			mProgressRatio.SetEffectColor(4278190080u);
			mProgressRatio.SetText("0%");
			mProgressRatio.SetDepth(-20f);
			ZUIFont font = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;
			mProgressMessage = tTextBaseImage.AddView<ZUILabel>("ProgressMessage");
			mProgressMessage.AlignmentCenterBottom();
			mProgressMessage.AnchorCenterBottom();
			mProgressMessage.SetFont(font);
			mProgressMessage.SetLocation(0f, -16f);
			mProgressMessage.SetFontSize(24f);
			mProgressMessage.SetColor(uint.MaxValue);
		}
	}

	/// <summary>
	/// Example: a gauge width of 400 and a state of 0.25 give a width of 100 and the text 25%. A
	/// state of 0 or less hides the gauge. A tFull of 0 shows the check message, and otherwise the
	/// message shows (drop/full).
	/// </summary>
	private void UpdateProgress(float tState, int tDrop, int tFull)
	{
		float tWidth = mGaugeWidth * tState;
		if (tWidth <= 0f)
		{
			mProgressGauge.visible = false;
		}
		else
		{
			mProgressGauge.visible = true;
			mProgressGauge._w = tWidth;
		}
		// The cast truncates, so 0.999 shows as 99%.
		int tPercent = (int)(100f * tState);
		mProgressRatio.SetText(tPercent + "%");
		if (tFull == 0)
		{
			mProgressMessage.SetText(PN_Locale._w("data_check_tag"));
		}
		else
		{
			mProgressMessage.SetText(PN_Locale._w("data_download_tag") + "(" + tDrop + "/" + tFull + ")");
		}
	}

	private void DeleteProgress()
	{
		if (mProgressFrame)
		{
			mProgressFrame.DestroyImmediate();
			mProgressFrame = null;
		}
	}

	/// <summary>
	/// Shows the window with an empty title.
	/// </summary>
	private IEnumerator IE_ShowMessageWindow(string tMessage)
	{
		yield return mRoot.StartCoroutine(IE_ShowMessageWindow(string.Empty, tMessage));
	}

	/// <summary>
	/// Adds the window under the root and polls once per frame until the reference compares equal
	/// to null. It then clears the network status and resumes the machine at mBack.
	/// </summary>
	private IEnumerator IE_ShowMessageWindow(string tTitle, string tMessage)
	{
		PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
		tErrorWindow.Initialize(-9999, tTitle, tMessage);
		while (tErrorWindow != null)
		{
			yield return null;
		}
		PN_Network.ClearStatus();
		mStep = mBack;
	}
}
