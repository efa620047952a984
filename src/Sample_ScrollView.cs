/*
 * Builds a demo made of a horizontally scrolling row of buttons, plus a custom scroll bar and
 * progress bar, entirely in code during Awake. The scroll view receives flick, click and action
 * callbacks that log to the console. Each frame, Update copies the scroll bar's state into the
 * progress bar and logs whether the view is scrolling. The bars are found again by the GameObject
 * names given in Awake, so those names and the calls that create them must stay in step.
 */
using UnityEngine;
using System;

public class Sample_ScrollView : MonoBehaviour
{
    private ZUIScrollView mScrollView;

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
        // The first screen has a width of 0 and no target layer, and it renders at a lower camera
        // depth than the play screen (1 against 2).
        bg2d.name = "FullScreen2D";
        bg2d.cameraDepth = +1f;
        bg2d.targetLayerEnabled = false;

        // The play screen holds all of the views that follow.
        ZUIScreen s2d = ZUIScreen.Create2D(960f, 640f);
        s2d.name = "PlayScreen2D";
        s2d.cameraDepth = +2f;
        s2d.targetLayerEnabled = true;

        //--------------------------------------
        // Background
        //--------------------------------------
        s2d.SetBackgroundColor(0xFF00FF00);

        //--------------------------------------
        // TestView
        //--------------------------------------
        {
            // The scroll view is kept in mScrollView so that Update, OnAction and the scroll bar
            // setup can reach it.
            ZUIScrollView scrollView = s2d.AddView<ZUIScrollView>();
            scrollView.AlignmentCenterTop();
            scrollView.AnchorCenterTop();
            scrollView.SetSize(864.0f, 480.0f);
            scrollView.SetBackgroundColor(0xFF00FF00);
            this.mScrollView = scrollView;

            scrollView.SetScalingEnabled(false);

            scrollView.SetMargin(32, 32, 0, 0);
            scrollView.SetOnFlickDelegate(this.OnFlick);

            {
                // The view's own scroll bar is hidden here, because an external scroll bar is
                // attached further down.
                scrollView.scrollBarIH.visible = false;
            }

            {
                scrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
                // Soft clipping with a softness of 32 on the first axis only, which is the
                // scrolling direction.
                scrollView.SetClipSoftness(32f, 0f);
            }

            // [ * Content * ]
            const int __CONTENT_WIDTH__ = 320 * 6;
            // The content is 1920 wide (320 × 6) and as tall as the view, so it scrolls
            // horizontally only.
            scrollView.contentView.SetSize(__CONTENT_WIDTH__, 480.0f);
            // 1920 / 160 = 12 buttons, with i running from 0 to 11.
            for (int i = 0; i < __CONTENT_WIDTH__ / 160; i++)
            {
                // D2 pads the index to two digits, giving "Button-00" to "Button-11". The same
                // string names the view, sets its identity and becomes its label text.
                string strIdentity = "Button-" + string.Format("{0:D2}", i);
                ZUIButton button = scrollView.contentView.AddView<ZUIButton>(strIdentity);
                button.AlignmentLeftTop();
                button.AnchorLeftTop();
                button.SetSize(160.0f, 480f);
                // Buttons are laid edge to edge with their left-top corners at x = 0, 160, …,
                // 1760, so the last one ends exactly at 1920.
                button.SetLocation(i * 160f, 0.0f);
                // Even and odd indices alternate between two colors.
                button.SetColor((i % 2 == 0) ? 0xFFFF0000 : 0xFF0000FF);
                button.SetIdentity(strIdentity);
                button.SetOnClickDelegate(this.OnClick);
                // A slide across the button can cancel the click, which lets drags scroll the view
                // without firing OnClick.
                button.SetCancelBySlide(true);
                {
                    ZUILabel label = button.AddView<ZUILabel>();
                    label.AlignmentCenter();
                    label.AnchorCenter();
                    label.SetText(strIdentity);
                    label.SetFontSize(40.0f);
                    label.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
                    label.SetEffectColor(0xFF000000);
                    label.SetDirection(ZUILabel.ZUIDirection.Vertical);
                }
            }

            scrollView.SetOnActionDelegate(this.OnAction);
        }
        
        //--------------------------------------
        // TestView2
        //--------------------------------------
        {
            {
                // The name "ScrollBar" is the one Update looks up every frame.
                ZUIScrollBar scrollBar = s2d.AddView<ZUIScrollBar>("ScrollBar", "H");
                scrollBar.AlignmentCenterTop();
                scrollBar.AnchorCenterTop();
                // y = 480 places the bar directly under the 480-tall scroll view, with the same
                // 864 width.
                scrollBar.SetLocation(0f, 480f);
                scrollBar.SetSize(864f, 48f);
                scrollBar.SetMinimumRatio(0.25f);
                scrollBar.SetPresentRatio(0.25f);
                // The bar is attached to the scroll view, which drives its state. Update reads
                // that state back.
                this.mScrollView.SetScrollBarOH(scrollBar);

                {
                    scrollBar.SetFrame(scrollBar.AddView<ZUIImage>("- Custom Frame"));
                    scrollBar.frame.SetTexture(Resources.Load("Textures/ZUIDefaultFrameEmpty", typeof(Texture2D)) as Texture2D);
                    scrollBar.frame.SetBorder(8, 8, 8, 8);

                    // The thumb is made a child of the frame, so it is placed inside the frame.
                    scrollBar.SetThumb(scrollBar.frame.AddView<ZUIImage>("- Custom Thumb"));
                    scrollBar.thumb.SetTexture(Resources.Load("Textures/ZUIBlank", typeof(Texture2D)) as Texture2D);
                    scrollBar.thumb.SetColor(0xFF00FFFF);
                }
            }

            {
                // The name "ProgressBar" is the one Update looks up every frame. At y = 544 it
                // sits 16 below the scroll bar, which spans 480 to 528.
                ZUIProgressBar progressBar = s2d.AddView<ZUIProgressBar>("ProgressBar", "H");
                progressBar.AlignmentCenterTop();
                progressBar.AnchorCenterTop();
                progressBar.SetLocation(0f, 544f);
                progressBar.SetSize(864f, 48f);
                {
                    progressBar.SetFrame(progressBar.AddView<ZUIImage>("- Custom Frame"));
                    progressBar.frame.SetTexture(Resources.Load("Textures/ZUIDefaultFrameEmpty", typeof(Texture2D)) as Texture2D);
                    progressBar.frame.SetBorder(8, 8, 8, 8);

                    progressBar.SetThumb(progressBar.frame.AddView<ZUIImage>("- Custom Thumb"));
                    progressBar.thumb.SetTexture(Resources.Load("Textures/ZUIBlank", typeof(Texture2D)) as Texture2D);
                    progressBar.thumb.SetColor(0xFF00FFFF);
                    // Thumb padding matches the frame's 8-pixel border, which keeps the fill
                    // inside it.
                    progressBar.SetThumbPadding(8, 8, 8, 8);
                }
            }
        }

        // GarbageCollection
        System.GC.Collect();
        // Runs after every view and texture has been created.
        Resources.UnloadUnusedAssets();
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Both lookups use GameObject.Find by name on every frame, so the two objects created in
        // Awake must exist under these exact names.
        ZUIScrollBar scrollBar = GameObject.Find("ScrollBar").GetComponent<ZUIScrollBar>();
        ZUIProgressBar progressBar = GameObject.Find("ProgressBar").GetComponent<ZUIProgressBar>();
        progressBar.SetState(scrollBar.GetState());

        Debug.Log("スクロール状態:" + this.mScrollView.isScrolling);
    }

    public void OnClick(ZUIPointer p)
    {
        // The else-if chain logs at most one line per call, checking Always first, then Single,
        // then Double.
        if (p.state == (int)ZUIClickType.Always) {
            Debug.Log("クリック！:" + p.identity);
        }
        else if (p.state == (int)ZUIClickType.Single) {
            Debug.Log("シングルクリック！: " + p.identity);
        }
        else if (p.state == (int)ZUIClickType.Double) {
            Debug.Log("ダブルクリック！:" + p.identity);
        }
    }

    public void OnAction(ZUIScrollView.ZUIEvent tEvent)
    {
        // Logs the content view's current location each time the scroll view raises an action.
        Vector2 v = this.mScrollView.GetContentViewLocation();
        Debug.Log(v);
    }

    public void OnFlick(ZUIPointer p)
    {
        Debug.Log("Flick:" + p.location);
    }
}
