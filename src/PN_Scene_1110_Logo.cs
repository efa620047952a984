/*
 * Shows a splash texture stretched to the screen width, waits DELAY_TIME seconds, fades to black
 * over DULATION_TIME seconds, then removes its views and itself and asks PN_SceneManager for the
 * GameStart scene. OnAwake builds the view tree once, and OnFixedUpdate walks mStep through 0, 1,
 * 2 and finally -1, taking one branch per fixed step.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

/// <summary>
/// ロゴ画像
/// </summary>
public class PN_Scene_1110_Logo : PN_SceneController
{
    /// <summary>
    /// Seconds counted by mTimer from the first fixed update before the fade starts.
    /// </summary>
    private const float DELAY_TIME = 2.0f;
    
    private const float DULATION_TIME = 1.0f;

	// Fadeパーツ
	private PN_FadeFill mFade;
	
	// ステップ
	private int mStep = 0;

	// タイマー
	private ZUITimer mTimer = new ZUITimer();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PN_Scene_1110_Logo()
	{
	}

	/// <summary>
	/// 開始前
	/// </summary>
	protected override void OnAwake()
	{
        // プレイスクリーン取得
        mPlayScreen = PN_SceneManager.GetPlayScreen();

		// ルート
		mRoot = mPlayScreen.AddView<ZUIView>("Root");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mPlayScreen.GetSize());
		

        ZUIImage  splashImage;
        Texture tmpTexture;
        tmpTexture = PN_Resources.Load("Textures/_Scene_Common/lanveza_splash", typeof(Texture2D)) as Texture2D;

        if(tmpTexture == null)
        {
            // Without the texture no image or voice is added, but mStep is still 0, so the timed
            // fade and the scene change still run.
            return;
        }

		splashImage = mRoot.AddView<ZUIImage>("Blank");
		splashImage.AlignmentCenter();
		splashImage.AnchorCenter();
		splashImage.SetSize(mPlayScreen.size);


        ZUIImage _logo = splashImage.AddView<ZUIImage>("Logo");
        _logo.SetTexture(tmpTexture);
        _logo.AlignmentCenter();
        _logo.AnchorCenter();
        // Width matches the screen and height keeps the texture's aspect ratio: a 1024x512 texture
        // on a 1136-wide screen gets 1136x568.
        _logo.SetSize( mPlayScreen._w, ((float)tmpTexture.height * mPlayScreen._w) / (float)tmpTexture.width );
        
        PlayVoice();
		// ステップ
		mStep = 0;

	}

	/// <summary>
	/// 開始後
	/// </summary>
	protected override void OnStart()
	{
	}

	/// <summary>
	/// 更新時の固定処理
	/// </summary>
	protected override void OnFixedUpdate()
	{
        if (mStep == 0)
        {
            mTimer.Start();
            mStep++;
        }
        else if (mStep == 1)
        {
            if (mTimer.GetTotal() < DELAY_TIME)
                return;

            // フェードアウト作成
            mFade = PN_FadeFill.CreateInstance(mRoot, PN_FadeFill.Type.Out, DULATION_TIME, 0xFF000000);

            // 次へ
            mStep++;
        }
        else if (mStep == 2)
        { 
            // フェードアウト終了待ち
			if (mFade.IsPlaying())
			{
				return;
			}
			mFade.Destroy();
			mFade = null;

            // ルート削除
            mRoot.DestroyImmediate();
            mRoot = null;

            PN_Scene_111_Controller.RemoveScene();
			PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.GameStart);
			// -1 matches no branch, so later fixed updates do nothing.
			mStep = -1;
        }


	}
	private void PlayVoice()
	{
		// Range(0, 100) on ints yields 0 to 99, so only 95 through 99 reach the voice, a 5 percent
		// chance.
		if (UnityEngine.Random.Range(0, 100) < 95)
		{
			return;
		}

		ZUIAudioManager.Play("Sounds/cv046");
	}

	/// <summary>
	/// 更新後
	/// </summary>
	protected override void OnUpdate()
	{
	}
}
