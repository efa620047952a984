/*
 * Decrypts a movie file, writes it under a fixed temporary name, then runs playback as a small
 * state machine that Update advances on each call. Create loads and decrypts the bytes, saves
 * them, and sets mStep to 0. Update then waits 0.25 s of real time before each of three steps. The
 * first step plays the movie, the second refreshes the play screen's meshes and deletes the
 * temporary file, and the third invokes the finish callback. Update returns true while steps
 * remain and false once the callback has run or when Create did not succeed, so a caller polls it
 * until it returns false.
 */
using UnityEngine;

/// <summary>
/// ムービー再生クラス（暗号化ムービー専用）
/// </summary>
public class PN_MoviePlayer
{
    public delegate void OnFinish();

    private const string mName = "t.mp4";
    private OnFinish mOnFinish;
    private bool mIsCancel;
    private float mWait;
    private float mTime;

    /// <summary>
    /// Step values: -1 is idle, 0 is waiting to play, 1 is waiting to clean up, and 2 is waiting to
    /// call back. Any value outside 0 to 2 makes Update return false.
    /// </summary>
    private int mStep = -1;

    //================================================================================
    // インターフェイス関連
    //================================================================================
    // 作成
    public bool Create(string tPath, OnFinish tOnFinish, bool tIsCancel)
    {
        mOnFinish = tOnFinish;
        mIsCancel = tIsCancel;
        // Reset before any early return, so a failed Create leaves Update returning false instead
        // of resuming an earlier run.
        mStep = -1;

        // 暗号化されたムービーを、復号して出力
	    byte[] lMovieBytes = PN_Storage.LoadAllBytes(tPath, "YOUR_MOVIE_KEY", "YOUR_MOVIE_VECTOR");
        if (lMovieBytes == null)
        {
            return false;
       }
        DebugScreen.Out("ムービーバイナリサイズ:" + lMovieBytes.Length);

        // モバイルファイルシステムに保存
        if (!PN_Storage.SaveAllBytes(mName, lMovieBytes))
        {
            return false;
        }
        DebugScreen.Out("一時ファイル保存成功:" + mName);

        // 保存が成功したら、再生ループ開始
        mStep = 0;
        mWait = 0.25f;
        // Real time since startup is used, so the 0.25 s gaps are not affected by Time.timeScale.
        mTime = Time.realtimeSinceStartup;
        return true;
    }

    // 常時
    public bool Update()
    {
        if (mStep == 0)
        {
            if ((Time.realtimeSinceStartup - mTime) < mWait)
            {
                return true;
            }
            DebugScreen.Out("ムービー再生実行:" + mName);
            PN_Storage.PlayMovie(mName, mIsCancel);
            mStep = 1;
            mWait = 0.25f;
            mTime = Time.realtimeSinceStartup;

            return true;
        }
        if (mStep == 1)
        {
            if ((Time.realtimeSinceStartup - mTime) < mWait)
            {
                return true;
            }
            // ムービー再生後・・・描画を再開する必要がある
            ZUIScreen lScreen = PN_SceneManager.GetPlayScreen();
            if (lScreen != null)
            {
                lScreen.RefreshMeshWithChildren();
            }

            DebugScreen.Out("一時ファイル破棄:" + mName);
            PN_Storage.Remove(mName);
            mStep = 2;
            mWait = 0.25f;
            mTime = Time.realtimeSinceStartup;
            return true;
        }
        if (mStep == 2)
        {
            if ((Time.realtimeSinceStartup - mTime) < mWait)
            {
                return true;
            }
            // 再生完了コールバック
            if (mOnFinish != null)
            {
                mOnFinish();
            }
            mStep = -1;
            //ムービー終了
            return false;
        }
        //ムービー終了
        return false;
    }
}
