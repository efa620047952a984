/*
 * Reads the running Android app's version details through Unity's Java bridge. Each method gets
 * the current activity from UnityPlayer, asks its PackageManager for the PackageInfo of the
 * activity's own package, and returns one field of it as a string. GetCode returns the integer
 * versionCode as text, and GetName returns versionName.
 */
using UnityEngine;

/// <summary>
/// Bundle version.
/// </summary>
public class BundleVersion {
	/// <summary>
	/// Codeを取得する
	/// </summary>
	/// <returns>The code.</returns>
	public static string GetCode(){
		// The preset value is replaced by the PackageInfo field read below whenever the Java calls
		// return.
		string retStr = "4.0";

	    // UnityPlayerのCurrent Activityを取得
	    var cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    var obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

	    // PackageManagerのインスタンスを取得
	    var obj_PackageManager = obj_Activity.Call<AndroidJavaObject>("getPackageManager");
	    // Packageを取得
	    var packageName = obj_Activity.Call<string>("getPackageName");

	    // GET_ACTIVITIESフラグ値の取得
	    var cls_PackageManager = new AndroidJavaClass("android.content.pm.PackageManager");
	    // The flag value is read from the Java class at run time and is used only as the flags
	    // argument of getPackageInfo.
	    var flagGetActivities = cls_PackageManager.GetStatic<int>("GET_ACTIVITIES");

	    // PackageInfoの取得
	    var obj_PackageInfo = obj_PackageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, flagGetActivities);
		
		// versionCode is a Java int field, formatted as decimal text, so 12 becomes "12".
		retStr = obj_PackageInfo.Get<int>("versionCode").ToString();

		return retStr;
	}

	/// <summary>
	/// バージョンを取得する
	/// </summary>
	/// <returns>The version.</returns>
	public static string GetName(){
		string retStr = "1.0";

		// UnityPlayerのCurrent Activityを取得
		var cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

		// PackageManagerのインスタンスを取得
		var obj_PackageManager = obj_Activity.Call<AndroidJavaObject>("getPackageManager");
		// Packageを取得
		var packageName = obj_Activity.Call<string>("getPackageName");

		// GET_ACTIVITIESフラグ値の取得
		var cls_PackageManager = new AndroidJavaClass("android.content.pm.PackageManager");
		var flagGetActivities = cls_PackageManager.GetStatic<int>("GET_ACTIVITIES");

		// PackageInfoの取得
		var obj_PackageInfo = obj_PackageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, flagGetActivities);

		// versionName is returned exactly as the package declares it, with no parsing.
		retStr = obj_PackageInfo.Get<string>("versionName");

		return retStr;
	}
}
