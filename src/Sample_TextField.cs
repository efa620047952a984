/*
 * Demo screen with a text field and a button: clicking the button once opens the virtual keyboard
 * for the field, and every text field event is logged with its trigger. Awake creates both screens
 * and views, and adds a DebugScreen component to this object.
 */
using UnityEngine;

public class Sample_TextField : MonoBehaviour 
{
    private ZUITextField mTF;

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
        // Background screen with a width of 0, sitting behind the play screen by camera depth.
        bg2d.SetBackgroundColor(0xFF000000);

        ZUIScreen s2d = ZUIScreen.Create2D(960f, 640f);
        s2d.name = "PlayScreen2D";
        s2d.cameraDepth = +2f;
        s2d.targetLayerEnabled = true;
        s2d.SetBackgroundColor(0xFFFF0000);
        
        //--------------------------------------
        // TextField
        //--------------------------------------
        {
            // The field is kept in mTF so that OnClick can open the keyboard for it.
            this.mTF = s2d.AddView<ZUITextField>("Text Field", "S");
            this.mTF.SetSize(800, 64.0f);
            this.mTF.SetOnActionDelegate(this.OnAction);
        }
        
        //--------------------------------------
        // Button
        //--------------------------------------
        {
            ZUIButton button = s2d.AddView<ZUIButton>("Button");
            button.SetLocation(0.0f, 160.0f);
            button.SetSize(176.0f, 88.0f);
            // Label text "ボタン", font size 48, followed by two colors.
            button.AddLabel("ボタン", 48.0f, 0xFFFFFFFF, 0xFF000000);
            button.SetOnClickDelegate(this.OnClick);
        }

        // Adds a DebugScreen component to this same GameObject.
        gameObject.AddComponent<DebugScreen>();

        // GarbageCollection
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    public void OnClick(ZUIPointer p)
    {
        // Only a single click opens the keyboard. The null check covers a click that arrives
        // before Awake has set mTF.
        if (p.state == (int)ZUIClickType.Single) {
            if (this.mTF != null) {
                this.mTF.OpenVirtualKeyboard();
            }
        }
    }

    private void Start()
    {
    }
    
    public void OnAction(ZUITextField.ZUIEvent tEvent)
    {
        // Logs the trigger of whichever text field event fired.
        Debug.Log("テキストフィールドイベント:" + tEvent.trigger);
    }

    private void Update()
    {
    }
}
