/*
 * Polls the Escape key each frame on Android only, and draws a "Push" button at least 160 by 160
 * pixels on each GUI pass.
 */
using UnityEngine;

/// <summary>
/// デバッグ用キーボードスクリプト
/// </summary>
public class Keyboard : MonoBehaviour {
	void Start () {
	}

	void Update () {
		if (Application.platform == RuntimePlatform.Android){
			if (Input.GetKey(KeyCode.Escape) == true) {
			}
		}
	}

	void OnGUI(){
		if (GUILayout.Button("Push", GUILayout.MinWidth(160), GUILayout.MinHeight(160))) {
		}
	}
}
