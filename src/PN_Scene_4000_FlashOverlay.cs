/*
 * Plays a full-screen movie over a black mask and then leaves. OnStart builds the mask, stops all
 * sound and starts PN_MoviePlayer with the movie named in the scene data or a default. OnUpdate
 * polls the player until it reports the end, then destroys the mask and returns, either by
 * removing the overlay scene or by changing to MyFarm.
 */
using UnityEngine;
using System.IO;

public class PN_Scene_4000_FlashOverlay : PN_SceneController
{
    private ZUIScreen mFullScreen;
    private PN_MoviePlayer mMoviePlayer;
    private ZUIScreen mMaskScreen = null;
    /// <summary>
    /// 0 while playing, 1 to tear down on the next update, 999 afterwards so teardown runs once.
    /// </summary>
    private int mStep;

    protected override void OnStart()
    {
        ZUIScreen pPlayScreen = PN_SceneManager.GetPlayScreen();

        mMaskScreen = pPlayScreen.AddView<ZUIScreen>();
        mMaskScreen.AlignmentCenter();
        mMaskScreen.AnchorCenter();
        mMaskScreen.SetSize(pPlayScreen.size);
        mMaskScreen.colorFill = true;
        mMaskScreen.SetBackgroundColor(0xff000000);
        // SceneManager の index より カメラの深さが上でないといけないねー
        mMaskScreen.cameraDepth = 60;
        mMaskScreen.interaction.enabled = true;
        mMaskScreen.interaction.throwToParent = false;


        PN_SoundADX.StopAll();

        // ムービーファイルを取得。データがなければデフォルトのムービー
        string movieName = "Movie-OP.mp4";
        bool isInterrupt = false;
        // When present, the array must hold a string name at index 0 and a bool interrupt flag at
        // index 1; a shorter array or other types throw.
        object[] data = PN_SceneManager.GetDataArray();
        if (data != null) {
            movieName = (string)data[0];
            isInterrupt = (bool)data[1];
            Debug.Log("ムービーの名前:" + movieName);
            Debug.Log("ムービーの中断:" + isInterrupt);
        }

        // 映像再生開始
        mMoviePlayer = new PN_MoviePlayer();
        // If the player cannot be created, OnFinish is still called and mStep 1 skips straight to
        // teardown on the next update.
        if (mMoviePlayer.Create(movieName, OnFinish, isInterrupt) == false) {
            // ムービの再生に失敗した時はシーンを抜けてしまう
            mMoviePlayer = null;
            OnFinish();
            mStep = 1;
            return;
        }

        mStep = 0;
    }
    
    private void OnFinish()
    {
        Debug.Log("ムービー再生終了");
    }

    protected override void OnUpdate()
    {
        if (mStep == 0) {
            if (mMoviePlayer != null) {
                if (mMoviePlayer.Update() == false) {
                    // 再生が終わったら抜ける
                    // ビルド環境によっては左上に背景の色が残ることがあるので
                    // それを消す処理を入れて終了する
                    mStep = 1;
                }
            }

        // ビルド環境によっては左上に背景の色が残ることがあるので
        // それを消す処理を入れて終了する
        } else if (mStep == 1) {
            if (mMaskScreen != null) {
                mMaskScreen.DestroyImmediate();
                mMaskScreen = null;
            }


            PN_SceneManager pSceneManager = PN_SceneManager.GetInstance();
            // オーバーレイで呼ばれていたらシーンに戻る
            if (pSceneManager.overlayScene == true) {
                PN_Scene_40_Controller.RemoveScene();
                PN_SceneManager.RemoveOverlayScene(null);
            } else {
                PN_Scene_40_Controller.RemoveScene();
                PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.MyFarm);
            }

            mStep = 999;
        }
    }
}
