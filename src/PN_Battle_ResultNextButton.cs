/*
 * The Next button of the result phase slides in during Setup, and on click fades out, waits for
 * the transition to stop and then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_Battle_ResultNextButton : PN_Battle_ResultPhaseButtonBase
{
    protected override IEnumerator IE_HideAnimation()
    {
        PN_Motion.FadeOut(this, 0, 0.2f);

        while(true){
            if (!transition.IsPlaying()) {
                break;
            }
            yield return null;
        }
        
        // Waits one more frame after the fade before destroying the view.
        yield return null;
        
        mRoot.Destroy();
    }

    protected override void Setup()
    {
        Texture2D resourceTexture = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_next", typeof(Texture2D)) as Texture2D;
        
        mButton.SetTexture(resourceTexture);
        PN_Motion.SlideLocation2(this, 0, 200, 0.3f);
    }

}
