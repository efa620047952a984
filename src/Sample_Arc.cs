/*
 * Keeps the device awake and builds two 2D screens: a black backdrop and a 960x640 magenta play
 * screen. It then adds an icon-textured arc view to the play screen, centred and 320 by 320 in
 * size.
 */
using UnityEngine;

/// <summary>
/// デバッグ用のスクリプト
/// </summary>
public class Sample_Arc : MonoBehaviour
{
	void Awake()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Camera depth 1 against the play screen's 2 puts this black screen beneath it.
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

		ZUIArc arc		= playScreen2D.AddView<ZUIArc>();
		arc.LoadTexture("Textures/Icon72x72");
		arc.AlignmentCenter();
		arc.AnchorCenter();
		// The arc is bounded to the 0.4 to 0.6 span, with Right as its direction.
		arc.startPosition = 0.4f;
		arc.endPosition = 0.6f;
		arc.direction = ZUIArc.ZUIDirection.Right;
		arc.SetPadding(0, 0, 0, 0);
		arc.SetSize(320.0f, 320.0f);
	}

	/// <summary>
	/// Compares the pointer state as an int against four ZUIClickType casts and logs the matching
	/// kind. A state matching none of them logs nothing.
	/// </summary>
	void OnClick(ZUIPointer p)
	{
		if (p.state == (int)ZUIClickType.Always) {
			Debug.Log("クリック");
		} else if (p.state == (int)ZUIClickType.Single) {
			Debug.Log("シングルクリック");
		} else if (p.state == (int)ZUIClickType.Double) {
			Debug.Log("ダブルクリック");
		} else if (p.state == (int)ZUIClickType.LateSingle) {
			Debug.Log("特殊シングルクリック");
		}
	}

	void OnRebuild()
	{
		Debug.Log("テクスチャを更新したぜ");
	}

	void Start () {
	}
	
	void Update () {
	}
}
