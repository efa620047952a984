/*
 * Fetches one HTTPS URL with Unity's WWW and shows the response text in a label. OnFixedUpdate
 * drives this as a small state machine. Step 0 starts the request, step 1 polls it on each fixed
 * step, and -1 ends all work. The timeout counts only time without progress, because the clock
 * restarts whenever progress changes, so a slow but moving download is not cut off. ShowHeader
 * logs the response headers at each exit.
 */
using UnityEngine;
using System;

/// <summary>
/// Https
/// </summary>
public class PN_Scene_9404_Https : PN_SceneController
{
    /// <summary>
    /// 0 = start request, 1 = waiting for it, -1 = finished or failed.
    /// </summary>
    private int		mStep = 0;
	private ZUILabel mLabel;
	
    private WWW		mWWW;
    private float	mProgress;
    private float	mTime;
	/// <summary>
	/// Seconds allowed without any change in progress before the request is dropped.
	/// </summary>
	private float	mTimeOut = 30f;


    protected override void OnAwake()
    {
        mPlayScreen = PN_SceneManager.GetPlayScreen();
        mRoot       = mPlayScreen.AddView<ZUIView>("Root");
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(960, 640);
		
		mLabel = mRoot.AddView<ZUILabel>();
    }

    protected override void OnStart()
    {

    }

    protected override void OnUpdate()
    {


    }

    protected override void OnLateUpdate()
    {

    }

    // AI FixedUpdate is called by some time
    protected override void OnFixedUpdate()
    {
		if(mStep == 0){
	        string tNewURL = "https://game.example/startup";

			Debug.Log( "通信先：" + tNewURL );

	        mWWW = new WWW(tNewURL);
			if(mWWW == null){
				ShowHeader("Error1",mWWW);
				Debug.Log("エラー発生:" + mWWW.error );
				mStep = -1;
				return;
			}

	        mProgress = mWWW.progress;
			mTime = Time.realtimeSinceStartup;

			mStep = 1;
		}
		else if(mStep == 1){
			
			// Example: if progress last changed at realtime 10.0, the request is given up at 40.0.
			if (mWWW.error != null || Time.realtimeSinceStartup - mTime >= mTimeOut) {

				ShowHeader("Phase2",mWWW);
				string tError = mWWW.error;
				if(tError == null){
					tError = "Time Out";
				}
				Debug.Log("Error:" + tError );
				
				mWWW.Dispose();
				mWWW = null;
				mStep = -1;
				return;
			}
            
			// Any progress change restarts the stall clock.
			if (mWWW.progress != mProgress) {
				mProgress = mWWW.progress;
				mTime = Time.realtimeSinceStartup;
			}
            
			if (!mWWW.isDone) {
				return;
			}
            
			ShowHeader("Phase3",mWWW);
			string tMessage = mWWW.text;
			mWWW.Dispose();
			mWWW = null;
			Debug.Log("成功:" + tMessage );
			mLabel.text = tMessage;
			mStep = -1;
		}
    }

	private void ShowHeader(string tPhase, WWW tWWW )
	{
		Debug.Log( tPhase );

		int i;
		// Copies the header keys into an array, then logs each key with its value.
		int tLength = tWWW.responseHeaders.Count;
		string[] tKeys = new string[tLength];
		tWWW.responseHeaders.Keys.CopyTo( tKeys,0);
		
		for(i=0 ; i<tLength ;i++) {
			Debug.Log(tKeys[i] + " : " + tWWW.responseHeaders[tKeys[i]]);
		}

	}

	private void OnClick(ZUIPointer p)
	{
		
		
	}
}
