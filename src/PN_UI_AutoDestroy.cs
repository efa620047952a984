/*
 * Counts time down each frame; once below zero, calls mFunc with destView if set, then destroys
 * its GameObject.
 */
using UnityEngine;

public class PN_UI_AutoDestroy : MonoBehaviour {

	public delegate void FuncFinish(ZUIView tView);								// 終了関数
	public FuncFinish mFunc;
	public ZUIView destView;
	
	public float time = 3.0f;

	void Update () {
		time -= Time.deltaTime;
		if ( time < 0.0f  && this.gameObject != null) {
			if(mFunc != null)
			{
				mFunc(destView);
			}
			DestroyImmediate(this.gameObject);
		}
	}
}
