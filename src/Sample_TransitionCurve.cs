/*
 * Shows a ZUIImage that loops between two motions that hand control to each other by name. "Play"
 * waits 1 second, then moves the image over `duration` along `curve`, in relative placement from
 * (0,0) to (320,320), and names "Wait" as next. "Wait" waits 1 second, then jumps in 0.1 seconds,
 * in absolute placement, from (480,480) back to (160,160), and names "Play" as next. curve and
 * duration are public fields, so they can be set in the inspector before Awake reads them.
 */
using UnityEngine;

public class Sample_TransitionCurve : MonoBehaviour
{
    public ZUICurve curve;
    public float duration = 1.0f;

    private void Awake()
    {
        //--------------------------------------
        // Sleep無効化(Android Only)
        //--------------------------------------
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //--------------------------------------
        // ZUIScreenを作成
        //--------------------------------------
        ZUIScreen bg2d = ZUIScreen.Create2D(0f, 640f);
        bg2d.name = "FullScreen2D";
        bg2d.cameraDepth = +1f;
        bg2d.targetLayerEnabled = false;
        bg2d.SetBackgroundColor(0xFF000000);

        // The play screen is 640 by 640 here, which leaves room for positions up to 480 plus the
        // image's size of 144.
        ZUIScreen s2d = ZUIScreen.Create2D(640f, 640f);
        s2d.name = "PlayScreen2D";
        s2d.cameraDepth = +2f;
        s2d.targetLayerEnabled = true;
        s2d.SetBackgroundColor(0xFFFF00FF);
        
        //--------------------------------------
        // ZUIImageを作成
        //--------------------------------------
        {
            ZUIImage image = s2d.AddView<ZUIImage>();
            image.LoadTexture("Textures/Icon72x72");
            image.SetSize(144f, 144f);
            image.AnchorCenter();
            // (160,160) is where the image starts, and "Wait" returns it to the same spot.
            image.SetLocation(160f, 160f);

            // モーション定義初期化
            ZUIMotion motion1 = (ZUIMotion)ScriptableObject.CreateInstance(typeof(ZUIMotion));
            motion1.delay = 1.0f;
            motion1.duration = this.duration;
            motion1.location.enabled = true;
            motion1.location.SetStart(0f, 0f);
            // If the relative path is an offset from the image's current spot, Play ends at
            // (160+320, 160+320) = (480,480), which is where Wait's absolute path begins.
            motion1.location.SetEnd(320f, 320f);
            // Play uses the inspector curve, while Wait sets none.
            motion1.location.curve = this.curve;
            motion1.location.place = ZUIPlace.RelativeAndReplace;
            // next is looked up by name in the transition table, so it must match the key passed
            // to Add.
            motion1.next = "Wait";
            image.transition.Add("Play", motion1);

            // モーション定義初期化
            ZUIMotion motion2 = (ZUIMotion)ScriptableObject.CreateInstance(typeof(ZUIMotion));
            motion2.delay = 1.0f;
            motion2.duration = 0.1f;
            motion2.location.enabled = true;
            motion2.location.SetStart(480f, 480f);
            motion2.location.SetEnd(160f, 160f);
            motion2.location.place = ZUIPlace.AbsoluteAndReplace;
            motion2.next = "Play";
            image.transition.Add("Wait", motion2);
            
            // Both motions must be added before this call, because "Play" chains to "Wait".
            image.transition.Play("Play");
        }
    }
    
    private void Start()
    {
    }

    private void Update()
    {
    }
}
