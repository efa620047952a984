/// <summary>
/// PN_Resources.cs
/// リソースを読み込むためのクラス.
/// Create 2012/07/25
/// </summary>
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// リソース管理クラス.
/// </summary>
public class PN_Resources {

	/// <summary>
	/// 結果.
	/// </summary>
	private UnityEngine.Object mResult;
	/// <summary>
	/// 完了フラグ.
	/// </summary>
	private bool mDone;

	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public PN_Resources() {
		// Only LoadAsync uses this instance state and reports through result and isDone. The
		// static Load methods share only the static caches.
		mResult = null;
		mDone = false;
	}

	/// <summary>
	/// アセットバンドルキャッシュ.
	/// </summary>
	private static Dictionary<string, AssetBundle> mAssetBundleCache = new Dictionary<string, AssetBundle>();
	/// <summary>
	/// アセットバンドルキャッシュの物を保持するときにリストに加える.
	/// </summary>
	private static List<string> mAssetBundleKeep = new List<string>();
	/// <summary>
	/// リソースキャッシュ.
	/// </summary>
	private static Dictionary<string, UnityEngine.Object> mResourceCache = new Dictionary<string, UnityEngine.Object>();
	/// <summary>
	/// リソースキャッシュの物を保持するときにリストに加える.
	/// </summary>
	private static List<string> mResourceKeep = new List<string>();

	/// <summary>
	/// テクスチャを読みます.
	/// </summary>
	/// <param name='tPath'>
	/// パス
	/// </param>
	public static Texture2D LoadTexture(string tPath) {
		return LoadTexture(tPath, string.Empty);
	}

	/// <summary>
	/// テクスチャを読みます.
	/// </summary>
	/// <param name='tPath'>
	/// パス
	/// </param>
	/// <param name='tName'>
	/// 名前
	/// </param>
	public static Texture2D LoadTexture(string tPath, string tName) {
		return Load(tPath, tName, typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// 指定したリソースデータを読み込みます.
	/// </summary>
	/// <param name="tPath">パス</param>
	/// <param name="tType">リソースタイプ</param>
	/// <returns>読み込んだリソースを返す</returns>
	public static UnityEngine.Object Load(string tPath, Type tType) {
		return Load(tPath, string.Empty, tType);
	}

	/// <summary>
	/// 指定したリソースデータを読み込みます.
	/// </summary>
	/// <param name="tPath">パス</param>
	/// <param name="tName">名前</param>
	/// <param name="tType">リソースタイプ</param>
	/// <returns>読み込んだリソースを返す</returns>
	public static UnityEngine.Object Load(string tPath, string tName, Type tType) {
		// Lookup order is the resource cache, then bundles already held in mAssetBundleCache, then
		// the Resources folder, then a bundle in Unity's cache at the version the resource list
		// gives. The first hit is stored in the caches and returned, and null is returned if
		// nothing matches. An empty or null path returns null before any lookup.
		if(string.IsNullOrEmpty(tPath)) {
			return null;
		}

		// 末尾に/があったら取る
		int l = tPath.Length;
		// Strips one trailing slash so that "ui/icons/" and "ui/icons" build the same cache keys.
		// Only one slash is removed, so "a//" becomes "a/".
		if (tPath.Substring(l - 1, 1).Equals("/")) {
			tPath = tPath.Substring(0, l - 1);
		}
		
		bool tAssetBundleCacheFlag = false;
		
		// リソースキャッシュパスの構築
		string tResourceCachePath = tPath;
		// Example: path "Textures/@item" with name "item_0003" gives the key
		// "Textures/@item/item_0003". With no name, the key is the path alone.
		if(!string.IsNullOrEmpty(tName)) {
			// 名前が指定されているならさらに名前をつける
			tResourceCachePath = tResourceCachePath + "/" + tName;
		}

		// AssetBundle requests skip the object caches, because this method never stores a bundle
		// itself in mResourceCache.
		if (tType != typeof(AssetBundle)) {
			// タイプがアセットバンドルでない場合はキャッシュヒットを試す

			// リソースキャッシュにあるか
			if(mResourceCache.ContainsKey(tResourceCachePath)) {
				return mResourceCache[tResourceCachePath];
			}

			tAssetBundleCacheFlag = false;

			// The first attempt treats the whole path as the bundle key and tName as the asset
			// inside it.
			string tBundlePath = tPath;
			string tBundleName = tName;

			// 指定されたパスのアセットバンドルがあるか？
			if (mAssetBundleCache.ContainsKey(tBundlePath)) {
				tAssetBundleCacheFlag = true;
			}

			// 指定されたパスのアセットバンドルがなかったのでリソース指定を試す
			if (tAssetBundleCacheFlag == false) {

				// Fallback: the last path segment becomes the asset name and the rest becomes the
				// bundle key, e.g. "chara/boss" gives bundle "chara" and asset "boss". Any given
				// tName is replaced in this branch. With no slash, both values stay as they were,
				// so the second check repeats the first.
				int tPos = tPath.LastIndexOf('/');
				if (tPos >= 0) {
					tBundlePath = tPath.Substring(0, tPos);
					tBundleName = tPath.Substring(tPos + 1, (tPath.Length - (tPos + 1)));
				}

				// リソース指定で再度検査
				// 指定されたパスのアセットバンドルがあるか？
				if (mAssetBundleCache.ContainsKey(tBundlePath)) {
					tAssetBundleCacheFlag = true;
				}
			}

			if (tAssetBundleCacheFlag == true) {
				// 指定されたパスのアセットバンドルがあったのでアセットバンドルからアセットを取得

				UnityEngine.Object tObject = LoadAsset(mAssetBundleCache[tBundlePath], tBundlePath, tBundleName);
				// If a cached bundle lacks the asset, the method falls through to the Resources
				// folder instead of returning null.
				if (tObject != null) {
					// アセットバンドルから読み出せたらリソースキャッシュに格納して終了

					if(!mResourceCache.ContainsKey(tResourceCachePath)) {
						// Every cache insert is guarded by ContainsKey, because Dictionary.Add
						// throws on a key that already exists.
						mResourceCache.Add(tResourceCachePath, tObject);
					}
					return tObject;
				}
			}
		}

		// Resources.Load is tried first with the bare path and then with path/name. Both results
		// go under the same cache key, so later calls hit the cache whichever form matched.
		if (tType != typeof(AssetBundle)) {
			// タイプがアセットバンドルでない場合はインストール済リソースフォルダからの読み込みを試みる

			string tResourcesPath = tPath;

			// リソースパスの取得(名前指定なし)
			UnityEngine.Object tObject = UnityEngine.Resources.Load(tResourcesPath, tType);
			if (tObject != null) {
				// 読めたら
				
				// クラシックキャッシュに格納
				if(!mResourceCache.ContainsKey(tResourceCachePath)) {
					mResourceCache.Add(tResourceCachePath, tObject);
				}
				return tObject;
			}

			// リソースパスの取得(名前指定あり)
			tResourcesPath = tPath + "/" + tName;
			tObject = UnityEngine.Resources.Load(tResourcesPath, tType);
			if (tObject != null) {
				// 読めたら
				
				// クラシックキャッシュに格納
				if(!mResourceCache.ContainsKey(tResourceCachePath)) {
					mResourceCache.Add(tResourceCachePath, tObject);
				}
				return tObject;
			}
		}

		// インストール済リソースフォルダから見つからなかったらキャッシュから展開を試みます

		// リソースリストからバージョンコード取得
		Dictionary<string, PN_ResourceList> tResourceList = PN_ResourceList.GetClientHash("ResourceList", true, "YOUR_RESOURCE_LIST_KEY", "YOUR_RESOURCE_LIST_IV");
		// tVersionCode is read only after a ContainsKey hit in the list; otherwise it stays 0 and
		// is never used.
		int tVersionCode = 0;
		string tFullPath;
		// Without a resource list, every bundle lookup is skipped and the method goes straight to
		// the not-found warning.
		if (tResourceList != null) {

			if (tType == typeof(AssetBundle)) {
				// タイプがアセットバンドルの場合はアセットバンドル指定で読み込みを試行する

				tFullPath = tPath + ".unity3d";

				Debug.Log("◆パス:" + tFullPath);

				// The list is keyed by the slash path plus ".unity3d", while the cache name turns
				// slashes into hyphens. For example, "chara/boss" looks up "chara/boss.unity3d" in
				// the list and "chara-boss.unity3d" in the cache.
				if (tResourceList.ContainsKey(tFullPath)) {
					tVersionCode = tResourceList[tFullPath].version;
					string tCachePath = tPath.Replace("/", "-") + ".unity3d";

					Debug.Log("◆パス:" + tCachePath);

					// This synchronous path opens a bundle only when IsVersionCached reports that
					// exact version.
					if (Caching.IsVersionCached(tCachePath, tVersionCode)) {
						// キャッシュにアセットバンドルが存在する

						// WWWで読む
						WWW tWWW = WWW.LoadFromCacheOrDownload(tCachePath, tVersionCode);
						if (tWWW != null) {
							tWWW.threadPriority = ThreadPriority.High;
							// The bundle returned here is not added to mAssetBundleCache, so
							// ClearAssetBundleCache never unloads it.
							AssetBundle tAssetBundle = tWWW.assetBundle;
							if (tAssetBundle != null) {
								// The WWW is disposed on both outcomes, once the bundle reference
								// has been taken.
								tWWW.Dispose();
								tWWW = null;
								
								Debug.Log("A:アセットバンドルを読みます:" + tFullPath);
								
								return tAssetBundle;
							}
							tWWW.Dispose();
							tWWW = null;
						}
					}
				}
			} else {
				// リソース指定での読み込みを試行する

				tAssetBundleCacheFlag = false;
				
				// Same two-step key search as the in-memory one above, now checked against the
				// resource list and Unity's cache.
				string tBundlePath = tPath;
				string tBundleName = tName;

				tFullPath = tBundlePath + ".unity3d";
				string tCachePath = tBundlePath.Replace("/", "-") + ".unity3d";
				
				// 指定されたパスでキャッシュに存在するか
				if (tResourceList.ContainsKey(tFullPath)) {
					tVersionCode = tResourceList[tFullPath].version;
					if (Caching.IsVersionCached(tCachePath, tVersionCode)) {
						// キャッシュに存在する

						tAssetBundleCacheFlag = true;
					}
				}
				
				// 指定されたパスの検査が失敗したのでリソース指定を試す
				if (tAssetBundleCacheFlag == false) {
					
					// Fallback: the last segment is split off as the asset name, e.g.
					// "chara/boss/icon" checks the bundle "chara/boss.unity3d" for asset "icon".
					// With no slash, the flag stays false.
					int tPos = tPath.LastIndexOf('/');
					if (tPos >= 0) {
						tBundlePath = tPath.Substring(0, tPos);
						tBundleName = tPath.Substring(tPos + 1, (tPath.Length - (tPos + 1)));

						tFullPath = tBundlePath + ".unity3d";
						tCachePath = tBundlePath.Replace("/", "-") + ".unity3d";
						
						// 再度検査
						if (tResourceList.ContainsKey(tFullPath)) {
							tVersionCode = tResourceList[tFullPath].version;
							if (Caching.IsVersionCached(tCachePath, tVersionCode)) {
								// キャッシュに存在する

								tAssetBundleCacheFlag = true;
							}
						}
					}
				}
				
				// tCachePath and tVersionCode hold the values from whichever check succeeded,
				// because the fallback overwrites them only when it runs.
				if (tAssetBundleCacheFlag == true) {
					// 指定されたパスのアセットバンドルがあったのでアセットバンドルを取得

					WWW tWWW = WWW.LoadFromCacheOrDownload(tCachePath, tVersionCode);
					if (tWWW != null) {
						tWWW.threadPriority = ThreadPriority.High;
						AssetBundle tAssetBundle = tWWW.assetBundle;
						if(tAssetBundle != null) {
							tWWW.Dispose();
							tWWW = null;
							
							// On success the bundle stays open and is kept in mAssetBundleCache
							// under the bundle path. Later Load calls for other assets in it then
							// take the in-memory branch without touching Unity's cache.
							UnityEngine.Object tObject = LoadAsset(tAssetBundle, tBundlePath, tBundleName);
							if (tObject != null) {
								// アセットバンドルから読み出せたらアセットバンドルキャッシュに格納してリソースキャッシュにも格納して終了
								
								if(!mAssetBundleCache.ContainsKey(tBundlePath)) {
									mAssetBundleCache.Add(tBundlePath, tAssetBundle);
								}
								if(!mResourceCache.ContainsKey(tResourceCachePath)) {
									mResourceCache.Add(tResourceCachePath, tObject);
								}

								Debug.Log("A:アセットバンドルからリソースを読みます:" + tBundlePath + " " + tBundleName);

								return tObject;
							} else {
								// 無駄読み出し
								
								Debug.LogWarning("※警告：アセットバンドルの無駄な読み出しが発生した:" + tBundlePath + " " + tBundleName);
								
								// Unload(true) also destroys any objects loaded from this bundle.
								// None were returned here, so the bundle is discarded and control
								// reaches the not-found result.
								tAssetBundle.Unload(true);
								tAssetBundle = null;
							}
						} else {
							// 中身から展開できなかった

							tWWW.Dispose();
							tWWW = null;
						}
					}
				}
			}
		}

		// Every source failed; callers get null.
		Debug.LogWarning("見つからなかった:" + tPath + " " + tName);

		return null;
	}
	
	/// <summary>
	/// アセットバンドルからデータを読む.
	/// </summary>
	/// <param name="tAssetBundle">Unityのアセットバンドル</param>
	/// <param name="tPath">パス</param>
	/// <param name="tName">名前</param>
	/// <returns>読み込んだリソースを返す</returns>
	private static UnityEngine.Object LoadAsset(AssetBundle tAssetBundle, string tPath, string tName) {
		// With a name, only that name is tried, and a missing asset returns null without trying
		// mainAsset. Without a name, the last segment of tPath is tried first, then the bundle's
		// main asset.
		if(tAssetBundle == null) {
			return null;
		}

		if(!string.IsNullOrEmpty(tName)) { 
			// 名前指定で取得
			UnityEngine.Object tObject = tAssetBundle.Load(tName);
			if(tObject != null) {
				return tObject;
			}
		} else {
			// リソース名で取得

			// パスのうちの末尾だけが名前になる
			tName = string.Empty;

			// Example: "chara/boss" yields the name "boss". A path ending in a slash would yield
			// an empty name and go straight to mainAsset.
			int tPos = tPath.LastIndexOf('/');
			if (tPos >= 0) {
				tName = tPath.Substring(tPos + 1, (tPath.Length - (tPos + 1)));
			} else {
				tName = tPath;
			}

			UnityEngine.Object tObject;
			
			// 名前指定がうごく気もするのでまず名称指定を試してもう駄目ならメインを取ってみるか

			// 名前指定で取得
			if(!string.IsNullOrEmpty(tName)) {
				tObject = tAssetBundle.Load(tName);
				if(tObject != null) {
					return tObject;
				}
			}

			// メイン指定で取得
				tObject = tAssetBundle.mainAsset;
				if(tObject != null) {
					return tObject;
				}
		}

		return null;
	}

	/// <summary>
	/// 実行結果を返す.
	/// </summary>
	public UnityEngine.Object result {
		// Set only by LoadAsync. It is reset to null at the start of each call and stays null when
		// the lookup fails.
		get {
			return mResult;
		}
		private set {
			mResult = value;
		}
	}

	/// <summary>
	/// 完了したかを返す.
	/// </summary>
	public bool isDone {
		// Becomes true when LoadAsync ends by any route, success or failure, so check result for
		// null to tell them apart.
		get {
			return mDone;
		}
		private set {
			mDone = value;
		}
	}

	/// <summary>
	/// リソースを非同期で読みます.
	/// </summary>
	/// <param name="tPath">パス</param>
	/// <param name="tName">名前</param>
	/// <param name="tType">リソースタイプ</param>
	public IEnumerator LoadAsync(string tPath, string tName, Type tType) {
		
		// Resets both fields so a reused instance does not report the previous call's outcome. The
		// steps mirror Load, but stored bundle files are opened with a yield. The in-memory bundle
		// check and the list lookup below use only the full path, without Load's last-segment
		// fallback.
		mResult = null;
		mDone = false;
		
		if(string.IsNullOrEmpty(tPath)) {
			mDone = true;
			yield break;
		}

		// 末尾に/があったら取る
		int l = tPath.Length;
		if (tPath.Substring(l - 1, 1).Equals("/")) {
			tPath = tPath.Substring(0, l - 1);
		}

		// リソースキャッシュパスの構築
		string tResourceCachePath = tPath;
		if(!string.IsNullOrEmpty(tName)) {
			// 名前が指定されているならさらに名前をつける
			tResourceCachePath = tResourceCachePath + "/" + tName;
		}

		if (tType != typeof(AssetBundle)) {
			// タイプがアセットバンドルでない場合はキャッシュヒットを試す
			
			// リソースキャッシュにあるか
			if(mResourceCache.ContainsKey(tResourceCachePath)) {
				Debug.Log("リソースCにヒット:" + tResourceCachePath);
				mResult = mResourceCache[tResourceCachePath];
				mDone = true;
				yield break;
			}
			
			// 指定されたパスのアセットバンドルがあるか？
			if (mAssetBundleCache.ContainsKey(tPath)) {
				// Passes tName unchanged; when it is empty, LoadAsset uses the last segment of
				// tPath as the asset name.
				UnityEngine.Object tObject = LoadAsset(mAssetBundleCache[tPath], tPath, tName);
				if (tObject != null) {
					// アセットバンドルから読み出せたらリソースキャッシュに格納して終了
					
					if(!mResourceCache.ContainsKey(tResourceCachePath)) {
						Debug.Log("アセットバンドルCにヒット:" + tResourceCachePath);
						mResourceCache.Add(tResourceCachePath, tObject);
					}
					mResult = tObject;
					mDone = true;
					yield break;
				}
			}
		}

		string tFullPath;

		if (tType != typeof(AssetBundle)) {
			// タイプがアセットバンドルでない場合はインストール済リソースフォルダからの読み込みを試みる

			tFullPath = tPath;

			// リソースパスの取得(名前指定なし)
			UnityEngine.Object tObject = UnityEngine.Resources.Load(tFullPath, tType);
			if (tObject != null) {
				// 読めたら
				
				// リソースキャッシュに格納
				if (! mResourceCache.ContainsKey(tResourceCachePath)) {
					mResourceCache.Add(tResourceCachePath, tObject);
				}
				mResult = tObject;
				mDone = true;
				yield break;
			}

			// リソースパスの取得(名前指定あり)
			tFullPath = tPath + "/" + tName;
			tObject = UnityEngine.Resources.Load(tFullPath, tType);
			if (tObject != null) {
				// 読めたら
				
				// リソースキャッシュに格納
				if (! mResourceCache.ContainsKey(tResourceCachePath)) {
					mResourceCache.Add(tResourceCachePath, tObject);
				}
				mResult = tObject;
				mDone = true;
				yield break;
			}
		}

		// インストール済リソースフォルダに見つからなかった時はキャッシュから展開を試みます

		// リソースリストからバージョンコードを取得
		Dictionary<string, PN_ResourceList> tResourceList = PN_ResourceList.GetClientHash("ResourceList", true, "YOUR_RESOURCE_LIST_KEY", "YOUR_RESOURCE_LIST_IV");
		// Unlike Load, a missing list or a missing list entry ends the coroutine here, with result
		// null and isDone true.
		if (tResourceList == null) {
			Debug.LogWarning("リソースリストが存在しない:" + tPath + " " + tName);
			// リストが無い
			mDone = true;
			yield break;
		}
		
		tFullPath = tPath + ".unity3d";

		if (!tResourceList.ContainsKey(tFullPath)) {
			Debug.LogWarning("見つからなかった:" + tPath + " " + tName);
			// リストから見つからない
			mDone = true;
			yield break;
		}
		
		int tVersionCode = tResourceList[tFullPath].version;
		
		// キャッシュパスの取得
		string tCachePath = tPath.Replace("/", "-") + ".unity3d";

		WWW tWWW;

		if (tType == typeof(AssetBundle)) {
			// タイプがアセットバンドルの場合はアセットバンドル指定で読み込みを試行する
			
			if (Caching.IsVersionCached(tCachePath, tVersionCode)) {
				// キャッシュにあるのでキャッシュから展開して取得

				Debug.Log("Cキャッシュヒット:" + tCachePath);

				// A copy already cached at this version is read without yielding. If it gives no
				// bundle, the code goes on to the stored file.
				tWWW = WWW.LoadFromCacheOrDownload(tCachePath, tVersionCode);
				tWWW.threadPriority = ThreadPriority.High;
				AssetBundle tAssetBundle = tWWW.assetBundle;
				if (tAssetBundle != null) {
					tWWW.Dispose();
					tWWW = null;
					
					Debug.Log("Cアセットバンドルを読みます:" + tFullPath);
					
					mResult = tAssetBundle;
					mDone = true;
					yield break;
				}
				tWWW.Dispose();
				tWWW = null;
			}

			// The raw bundle file is looked up in PN_Storage under the hyphenated name. Without
			// it, there is nothing to open and the call ends with result null.
			if (!PN_Storage.IsExist(tCachePath)) {
				Debug.Log("F:ストレージに存在しない:" + tCachePath);
				mDone = true;
				yield break;
			} else {
				Debug.Log("F:キャッシュにないので展開:" + tCachePath);
			}

			// The local file is requested with the list's version, and the yield waits for the WWW
			// before its bundle is read.
			tWWW = WWW.LoadFromCacheOrDownload("file://" + PN_Storage.GetFullPath(tCachePath), tVersionCode);
			yield return tWWW;
			if(tWWW.isDone == true) {
				tWWW.threadPriority = ThreadPriority.High;
				AssetBundle tAssetBundle = tWWW.assetBundle;
				if (tAssetBundle != null) {
					tWWW.Dispose();
					tWWW = null;
					
					Debug.Log("FO:アセットバンドルを読みます:" + tFullPath);
					
					mResult = tAssetBundle;
					mDone = true;
					yield break;
				}
				tWWW.Dispose();
				tWWW = null;
			}

		} else {
			// リソース指定での読み込みを試行する
			
			if (Caching.IsVersionCached(tCachePath, tVersionCode)) {
				// もしアセットバンドルファイルが存在するならキャッシュから展開して取得してキャッシュに格納して返す

				Debug.Log("A:リソース指定でキャッシュヒット:" + tCachePath);

				// Same cached-copy read as the AssetBundle branch, but the bundle is kept only if
				// the requested asset is found in it.
				tWWW = WWW.LoadFromCacheOrDownload(tCachePath, tVersionCode);
				tWWW.threadPriority = ThreadPriority.High;
				AssetBundle tAssetBundle = tWWW.assetBundle;
				if (tAssetBundle != null) {
					tWWW.Dispose();
					tWWW = null;
					
					// アセットは名前必須
					UnityEngine.Object tObject = LoadAsset(tAssetBundle, tPath, tName);
					if (tObject != null) {
						// アセットバンドルから読み出せたらアセットバンドルキャッシュに格納してリソースキャッシュにも格納して終了
						
						if(!mAssetBundleCache.ContainsKey(tPath)) {
							mAssetBundleCache.Add(tPath, tAssetBundle);
						}
						if(!mResourceCache.ContainsKey(tResourceCachePath)) {
							mResourceCache.Add(tResourceCachePath, tObject);
						}
						
						Debug.Log("A:アセットバンドルからリソースを読みました:" + tPath + " " + tName);
						
						mResult = tObject;
						mDone = true;
						yield break;
					} else {
						// 無駄読み出し
						
						Debug.LogWarning("※警告：アセットバンドルの無駄な読み出しが発生した:" + tPath + " " + tName);
						
						// The asset was not in the bundle, so it is unloaded with its objects, and
						// the stored file is tried next.
						tAssetBundle.Unload(true);
						tAssetBundle = null;
					}
				} else {
					tWWW.Dispose();
					tWWW = null;
				}
			}

			// もしアセットバンドルファイルが存在するならキャッシュからはあってたけど取得できなかったので再度
			if (!PN_Storage.IsExist(tCachePath)) {
				// Reached both when the cached copy was missing and when it lacked the asset. A
				// missing stored file ends the call here.
				Debug.Log("F:ストレージに存在しない:" + tCachePath);
				mDone = true;
				yield break;
			} else {
				Debug.Log("F:リソース指定でキャッシュヒットにヒットしなかった:" + tCachePath);
			}

			// Second attempt from the stored file. On success, the bundle and the asset are cached
			// under the same keys as in the cached-copy branch.
			tWWW = WWW.LoadFromCacheOrDownload("file://" + PN_Storage.GetFullPath(tCachePath), tVersionCode);
			yield return tWWW;
			if(tWWW.isDone == true) {
				tWWW.threadPriority = ThreadPriority.High;
				AssetBundle tAssetBundle = tWWW.assetBundle;
				if (tAssetBundle != null) {
					tWWW.Dispose();
					tWWW = null;
					
					// アセットは名前必須
					UnityEngine.Object tObject = LoadAsset(tAssetBundle, tPath, tName);
					if (tObject != null) {
						// アセットバンドルから読み出せたらアセットバンドルキャッシュに格納してリソースキャッシュにも格納して終了
						
						if(!mAssetBundleCache.ContainsKey(tPath)) {
							mAssetBundleCache.Add(tPath, tAssetBundle);
						}
						if(!mResourceCache.ContainsKey(tResourceCachePath)) {
							mResourceCache.Add(tResourceCachePath, tObject);
						}
						
						Debug.Log("FO:アセットバンドルからリソースを読みました:" + tPath + " " + tName);
						
						mResult = tObject;
						mDone = true;
						yield break;
					} else {
						// 無駄読み出し
						
						Debug.LogWarning("※警告：アセットバンドルの無駄な読み出しが発生した:" + tPath + " " + tName);
						
						tAssetBundle.Unload(true);
						tAssetBundle = null;
					}
				} else {
					tWWW.Dispose();
					tWWW = null;
				}
			}
		}

		Debug.LogWarning("見つからなかった:" + tPath + " " + tName);
		// Every source failed; result keeps the null set at the start.
		mDone = true;
	}

	/// <summary>
	/// アセットバンドルを展開します.
	/// </summary>
	/// <param name="tPath">パス</param>
	public static IEnumerator OpenAsync(string tPath) {
		// Makes a WWW request for the stored file only when the list has the path, PN_Storage has
		// the file, and IsVersionCached is false. It waits for the request and then disposes it.
		// No bundle is returned or put in mAssetBundleCache.
		if(string.IsNullOrEmpty(tPath)) {
			yield break;
		}
		
		// リソースリストからバージョンコードを取得
		Dictionary<string, PN_ResourceList> tResourceList = PN_ResourceList.GetClientHash("ResourceList", true, "YOUR_RESOURCE_LIST_KEY", "YOUR_RESOURCE_LIST_IV");
		if (tResourceList == null) {
			// リストが無い
			yield break;
		}
		
		string tFullPath = tPath + ".unity3d";
		
		if (!tResourceList.ContainsKey(tFullPath)) {
			// リストから見つからない
			yield break;
		}
		
		int tVersionCode = tResourceList[tFullPath].version;
		
		// キャッシュパスの取得
		string tCachePath = tPath.Replace("/", "-") + ".unity3d";

		if (!PN_Storage.IsExist(tCachePath)) {
			yield break;
		}
		
		if (!Caching.IsVersionCached(tCachePath, tVersionCode)) {
			Debug.Log("F:キャッシュにないので展開:" + tCachePath);
			WWW tWWW = WWW.LoadFromCacheOrDownload("file://" + PN_Storage.GetFullPath(tCachePath), tVersionCode);
			yield return tWWW;
			tWWW.Dispose();
			tWWW = null;
		}

		Debug.LogWarning("見つからなかった:" + tPath);
	}

	/// <summary>
	/// アセットバンドルのバイナリファイルを取得します.
	/// </summary>
	/// <param name="tPath">パス</param>
	public static byte[] LoadAssetBundleBinary(string tPath) {
		// Example: "chara/boss" reads "chara-boss.unity3d" from PN_Storage, the same file name the
		// load methods build.
		return PN_Storage.LoadAllBytes(tPath.Replace("/", "-") + ".unity3d");
	}

	/// <summary>
	/// ゴミを解放します.
	/// </summary>
	public static void UnloadUnusedAssets() {
		UnloadUnusedAssets(false, false);
	}

	/// <summary>
	/// ゴミを解放します.
	/// </summary>
	/// <param name="tState">メモリ上の全てのアセットを破棄するならtrue</param>
	public static void UnloadUnusedAssets(bool tState) {
		UnloadUnusedAssets(tState, false);
	}

	/// <summary>
	/// ゴミを解放します.
	/// </summary>
	/// <param name="tState">メモリ上の全てのアセットを破棄するならtrue</param>
	/// <param name="tAbsolute">絶対に破棄するならtrue</param>
	public static void UnloadUnusedAssets(bool tState, bool tAbsolute) {
		// The dictionary references are dropped first, so that GC.Collect and
		// Resources.UnloadUnusedAssets can free objects nothing else still holds.
		ClearResourceCache(tAbsolute);
		ClearAssetBundleCache(tState, tAbsolute);
		System.GC.Collect();
		UnityEngine.Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// アセットバンドルキャッシュをクリアします.
	/// </summary>
	public static void ClearAssetBundleCache() {
		ClearAssetBundleCache(false, false);
	}
	
	/// <summary>
	/// アセットバンドルキャッシュをクリアします.
	/// </summary>
	/// <param name="tState">メモリ上の全てのアセットを破棄するならtrue</param>
	public static void ClearAssetBundleCache(bool tState) {
		ClearAssetBundleCache(tState, false);
	}

	/// <summary>
	/// アセットバンドルキャッシュをクリアします.
	/// </summary>
	/// <param name="tState">メモリ上の全てのアセットを破棄するならtrue</param>
	/// <param name="tAbsolute">絶対に破棄するならtrue</param>
	public static void ClearAssetBundleCache(bool tState, bool tAbsolute) {
		if(mAssetBundleCache.Count == 0) {
			return;
		}

		int tCount = mAssetBundleCache.Count;
		
		// 反復処理中に削除できないのでキーを控えます.
		string[] tKeys = new string[tCount];
		// Keys are copied to an array because removing from a Dictionary while enumerating its
		// Keys throws.
		mAssetBundleCache.Keys.CopyTo(tKeys, 0);
		
		for(int i = 0; i < tCount; i++) {
			// Keys in mAssetBundleKeep survive unless tAbsolute is true. tState goes to
			// AssetBundle.Unload: false keeps objects already loaded from the bundle, and true
			// destroys them as well.
			if(!mAssetBundleKeep.Contains(tKeys[i]) || tAbsolute) {
				// 保持リストに登録されていない.チェック省略でもいいけど解放チェック機能をつけるなら必要.
				mAssetBundleCache[tKeys[i]].Unload(tState);
				mAssetBundleCache.Remove(tKeys[i]);
			}
		}

		// 完全な解放のときは保持リストを削除します.
		if(tAbsolute) {
			// Only an absolute clear empties the keep list, so a normal clear leaves kept entries
			// and their keys in place.
			mAssetBundleKeep.Clear();
		}
	}

	/// <summary>
	/// リソースキャッシュをクリアします.
	/// </summary>
	public static void ClearResourceCache(bool tAbsolute) {
		if(mResourceCache.Count == 0) {
			return;
		}

		int tCount = mResourceCache.Count;
		
		// 反復処理中に削除できないのでキーを控えます.
		string[] tKeys = new string[tCount];
		mResourceCache.Keys.CopyTo(tKeys, 0);
		
		for(int i = 0; i < tCount; i++) {
			// Same keep rule as the bundle cache. Removing an entry only drops the cache's
			// reference, and the object itself is freed later by Resources.UnloadUnusedAssets.
			if(!mResourceKeep.Contains(tKeys[i]) || tAbsolute) {
				// 保持リストに登録されていない.チェック省略でもいいけど解放チェック機能をつけるなら必要.
				mResourceCache[tKeys[i]] = null;
				mResourceCache.Remove(tKeys[i]);
			}
		}

		// 完全な解放のときは保持リストを削除します.
		if(tAbsolute) {
			mResourceKeep.Clear();
		}
	}

	/// <summary>
	/// アセットバンドルのデータがキャッシュに存在するかを返す.
	/// </summary>
	/// <param name="tPath">パス</param>
	/// <returns>存在するならTrue</returns>
	public static bool IsAssetBundleExist(string tPath) {

		if(string.IsNullOrEmpty(tPath)) {
			return false;
		}

		// リソースリストからバージョンコードを取得
		Dictionary<string, PN_ResourceList> tResourceList = PN_ResourceList.GetClientHash("ResourceList", true, "YOUR_RESOURCE_LIST_KEY", "YOUR_RESOURCE_LIST_IV");
		if (tResourceList == null) {
			return false;
		}
		// Returns true only when the list has path + ".unity3d" and Unity's cache holds that exact
		// version under the hyphenated name. A file present only in PN_Storage counts as absent.
		int tVersionCode = 0;
		string tFullPath = tPath + ".unity3d";

		if (tResourceList.ContainsKey(tFullPath)) {
			tVersionCode = tResourceList[tFullPath].version;
			string tCachePath = tPath.Replace("/", "-") + ".unity3d";

			// キャッシュに存在するか
			if (Caching.IsVersionCached(tCachePath, tVersionCode)) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// アセットバンドルのパスのリストを返す.
	/// </summary>
	public static string[] GetAssetBundleList() {
		int i, j;
		
		List<PN_ResourceList> tResourceList = PN_ResourceList.GetClientList("ResourceList", true, "YOUR_RESOURCE_LIST_KEY", "YOUR_RESOURCE_LIST_IV");
		
		// Returns the list's path values in list order, or null rather than an empty array when
		// there are none.
		j = tResourceList.Count;
		if(j == 0) {
			return null;
		}
		
		List<string> tNames = new List<string>();
		
		for(i = 0; i < j; i++) {
			tNames.Add(tResourceList[i].path);
		}
		
		if (tNames.Count == 0) {
			return null;
		}
		
		return tNames.ToArray();
	}

	/// <summary>
	/// 指定したタグを持つアセットバンドルがキャッシュに存在する数を返す.
	/// </summary>
	/// <param name="tTag">タグ</param>
	/// <returns>見つかった数を返す</returns>
	public static int IsAssetBundleExistOfTag(string tTag) {
		
		if(string.IsNullOrEmpty(tTag)) {
			return 0;
		}
		
		int i, j;
		
		// 検索タグの作成
		Dictionary<string, bool> tTags = null;
		
		if (!string.IsNullOrEmpty(tTag)) {
			// Tags are split on '|', so "event|gacha" matches either tag. Each tag must appear
			// only once, because Dictionary.Add throws on a repeated tag.
			string[] tArrayTags = tTag.Split('|');
			if (tArrayTags != null && tArrayTags.Length > 0) {
				tTags = new Dictionary<string, bool>();
				j = tArrayTags.Length;
				for(i = 0; i < j; i++) {
					tTags.Add(tArrayTags[i], true);
				}
			}
		}
		
		if(tTags == null) {
			return 0;
		}
		
		List<PN_ResourceList> tResourceList = PN_ResourceList.GetClientList("ResourceList", true, "YOUR_RESOURCE_LIST_KEY", "YOUR_RESOURCE_LIST_IV");
		
		// GetClientList gives null for an empty list.
		j = tResourceList == null ? 0 : tResourceList.Count;
		if(j == 0) {
			return 0;
		}
		
		int tCount = 0;

		for(i = 0; i < j; i++) {
			string tResourceTag = tResourceList[i].tag;
			// Each record has a single tag, which must equal one requested tag exactly. Records
			// with no tag never match.
			if(!string.IsNullOrEmpty(tResourceTag) && tTags.ContainsKey(tResourceTag)) {
				Debug.Log("path:" + tResourceList[i].path);
				// DOWNLOAD records count when Unity's cache holds their version, and CACHE records
				// count when PN_Storage has the file. Records with any other location never count.
				if (tResourceList[i].location == (int)PN_ResourceList.E_LOCATION_TYPE.DOWNLOAD) {
					string tCachePath = tResourceList[i].path.Replace("/", "-");
					if(Caching.IsVersionCached(tCachePath, tResourceList[i].version)) {
						tCount++;
				}
				} else if (tResourceList[i].location == (int)PN_ResourceList.E_LOCATION_TYPE.CACHE) {
					string tCachePath = tResourceList[i].path.Replace("/", "-");
					if(PN_Storage.IsExist(tCachePath)) {
						tCount++;
					}
				}
			}
		}

		Debug.Log("タグ:" + tTag + " にたいして存在した数:" + tCount);
		
		return tCount;
	}

	/// <summary>
	/// 指定したタグを持つアセットバンドルのリストを取得する.
	/// </summary>
	/// <param name="tTag">タグ</param>
	/// <returns>見つかったパスのリストを返す</returns>
	public static string[] GetAssetBundleListOfTag(string tTag) {
		
		if(string.IsNullOrEmpty(tTag)) {
			return null;
		}
		
		int i, j;
		
		// 検索タグの作成
		Dictionary<string, bool> tTags = null;
		
		if (!string.IsNullOrEmpty(tTag)) {
			// Same '|' split as IsAssetBundleExistOfTag, with the same rule against repeated tags.
			string[] tArrayTags = tTag.Split('|');
			if (tArrayTags != null && tArrayTags.Length > 0) {
				tTags = new Dictionary<string, bool>();
				j = tArrayTags.Length;
				for(i = 0; i < j; i++) {
					tTags.Add(tArrayTags[i], true);
				}
			}
		}

		if(tTags == null) {
			return null;
		}

		List<PN_ResourceList> tResourceList = PN_ResourceList.GetClientList("ResourceList", true, "YOUR_RESOURCE_LIST_KEY", "YOUR_RESOURCE_LIST_IV");
		
		j = tResourceList.Count;
		if(j == 0) {
			return null;
		}

		List<string> tMatchList = new List<string>();

		// Collects every matching path whether or not it is cached or stored, unlike
		// IsAssetBundleExistOfTag.
		for(i = 0; i < j; i++) {
			string tResourceTag = tResourceList[i].tag;
			if(!string.IsNullOrEmpty(tResourceTag) && tTags.ContainsKey(tResourceTag)) {
				tMatchList.Add(tResourceList[i].path);
			}
		}

		if (tMatchList.Count == 0) {
			return null;
		}
		
		return tMatchList.ToArray();
	}

	/// <summary>
	/// 指定したタグのアセットバンドルの情報を削除する.
	/// </summary>
	/// <param name="tTag">タグ</param>
	/// <returns>削除できた件数を返す</returns>
	public static int DeleteRecordByTag(string tTag) {
		// Returns whatever count PN_ResourceList reports for the tag.
		return PN_ResourceList.DeleteRecordByTag("ResourceList", true, "YOUR_RESOURCE_LIST_KEY", "YOUR_RESOURCE_LIST_IV", tTag);
	}

	/// <summary>
	/// アセットバンドルのテーブルのタイムスタンプを更新する.
	/// </summary>
	/// <returns>テーブルが存在したTrue.存在しないならFalseを返す</returns>
	public static bool UpdateAssetBundleTimeStame() {
		// Passes through the table-exists result from PN_ResourceList.
		return PN_ResourceList.UpdateAssetBundleTimeStamp("ResourceList", true, "YOUR_RESOURCE_LIST_KEY", "YOUR_RESOURCE_LIST_IV");
	}
}
