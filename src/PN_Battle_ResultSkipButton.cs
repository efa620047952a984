/*
 * The Skip button of the result phase fades in, and stays invisible until the tutorial is
 * finished. DisableBtn turns true once its fade-out finishes. IE_WaitForSecondByCheckSkip lets
 * other coroutines wait for a time that a click on this button can cut short.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class PN_Battle_ResultSkipButton : PN_Battle_ResultPhaseButtonBase
{
    private bool mDisableBtn = false;
    public bool DisableBtn
    {
        get { return mDisableBtn; }
    }

    protected override IEnumerator IE_HideAnimation()
    {
        PN_Motion.FadeOut(this, 0, 0.2f);

        while (true)
        {
            if (!transition.IsPlaying())
            {
                // Set only when the fade has stopped, just before the view is destroyed.
                mDisableBtn = true;
                break;
            }
            yield return null;
        }
        yield return null;
        
        mRoot.Destroy();
    }
    
    public static IEnumerator IE_WaitForSecondByCheckSkip(float tTime, PN_Battle_ResultSkipButton tSkipButton)
    {
        float tElapsedTime = 0;
        
        while (true)
        {
            // The check runs before the first yield, so a null or already clicked button ends the
            // wait at once. Otherwise time builds up from Time.deltaTime after each frame: 1.0
            // second at 60 fps is about 60 frames.
            if (tElapsedTime >= tTime || tSkipButton == null || (tSkipButton != null && tSkipButton.isClicked))
            {
                break;
            }
            
            yield return null;
            
            tElapsedTime += Time.deltaTime;
        }
    }

    protected override void Setup()
    {
        Texture2D resourceTexture = PN_Resources.Load("TextureNew/00.common/UI/btn/", "skip", typeof(Texture2D)) as Texture2D;
        
        mButton.SetTexture(resourceTexture);
        if (!PN_TutorialManager.Instance.isTutorialFinished)
        {
            // During the tutorial the button texture is drawn fully transparent.
            mButton.SetAlpha(0);
        }
        
        PN_Motion.FadeIn(this, 0, 0.2f);
    }
}
