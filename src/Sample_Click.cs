/*
 * Keeps the device awake and builds a black backdrop screen under a 960x640 magenta play screen.
 * It then adds a view named "Button" whose pointer events reach OnClick.
 */
using UnityEngine;

/// <summary>
/// デバッグ用のスクリプト
/// </summary>
public class Sample_Click : MonoBehaviour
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

		ZUIButton button1	= playScreen2D.AddView<ZUIButton>("Button");
		// Registering this delegate is what routes the button's clicks into OnClick below.
		button1.SetOnClickDelegate(OnClick);
	}

	void OnClick(ZUIPointer p)
	{
		// The first match wins, so each call logs at most one message.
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
