/*
 * Keeps the device awake and builds the same backdrop and play screens as the other samples. It
 * then lays three 128-pixel icon images in a row at x 0, 128 and 256, so they sit edge to edge
 * without overlapping. Each image gets its own ZUIMotion with a delay and duration of 1.0 and a
 * repeat of -1. The first motion drives alpha from 1 to 0, the second drives gamma from 1 to 0,
 * and the third drives lerp from 0 to 1.
 */
using UnityEngine;

/// <summary>
/// カラーアニメーションをデバッグ用のスクリプト
/// </summary>
public class Sample_ColorAnimation : MonoBehaviour
{
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen fullScreenMask2D = ZUIScreen.Create2D(0.0f, 640.0f);
		fullScreenMask2D.name = "FullScreen2D";
		fullScreenMask2D.cameraDepth = 1;
		fullScreenMask2D.targetLayerEnabled = false;
		fullScreenMask2D.SetBackgroundColor(0xff000000);

		ZUIScreen playScreen2D = ZUIScreen.Create2D(960.0f, 640.0f);
		playScreen2D.name = "PlayScreen2D";
		playScreen2D.cameraDepth = 2;
		playScreen2D.targetLayerEnabled = true;
		playScreen2D.SetBackgroundColor(0xffff00ff);
	
		// アルファ
		{
			ZUIImage image = playScreen2D.AddView<ZUIImage>();
			image.LoadTexture("Textures/Icon72x72");
			image.SetSize(128, 128);
			image.SetLocation(0, 0);

			// アニメーションを再生させたい場合は変数に入れて
			// 使い終わったらnullを代入する
			ZUIMotion move = ScriptableObject.CreateInstance<ZUIMotion>();
			move.delay = 1.0f;
			move.duration = 1.0f;
			move.repeat = -1;
			move.alpha.enabled = true;
			move.alpha.start = 1.0f;
			move.alpha.end = 0.0f;
			// The motion is handed to this image's transition, and each of the three images is
			// given a separate ZUIMotion instance.
			image.transition.Play(move);
		}

		// ガンマ
		{
			ZUIImage image = playScreen2D.AddView<ZUIImage>();
			image.LoadTexture("Textures/Icon72x72");
			image.SetSize(128, 128);
			image.SetLocation(128, 0);

			// アニメーションを再生させたい場合は変数に入れて
			// 使い終わったらnullを代入する
			ZUIMotion move = ScriptableObject.CreateInstance<ZUIMotion>();
			move.delay = 1.0f;
			move.duration = 1.0f;
			move.repeat = -1;
			move.gamma.enabled = true;
			move.gamma.start = 1.0f;
			move.gamma.end = 0.0f;
			image.transition.Play(move);
		}

		// Lerpを使った色変え
		{
			ZUIImage image = playScreen2D.AddView<ZUIImage>();
			image.LoadTexture("Textures/Icon72x72");
			image.SetSize(128, 128);
			image.SetLocation(256, 0);
			// The interpolation operation and the red colour are set here before the lerp motion
			// is played on this image.
			image.SetOperation(ZUIRenderer.ZUIOperation.Interpolation);
			image.SetColor(0xffff0000);

			// アニメーションを再生させたい場合は変数に入れて
			// 使い終わったらnullを代入する
			ZUIMotion move = ScriptableObject.CreateInstance<ZUIMotion>();
			move.delay = 1.0f;
			move.duration = 1.0f;
			move.repeat = -1;
			move.lerp.enabled = true;
			move.lerp.start = 0.0f;
			move.lerp.end = 1.0f;
			// Only the lerp channel is enabled on this motion, while alpha and gamma are each
			// enabled on their own motions above.
			image.transition.Play(move);
		}
	}

	void Start () {
	}
	
	void Update () {
		
	}
}
