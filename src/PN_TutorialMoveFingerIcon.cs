/*
 * Shows a tutorial arrow near the bottom centre of the screen that slides from one point to
 * another, over and over. Initialize must run first. It places this view, creates the arrow image
 * hidden, and starts a coroutine on this view that drives the image for as long as the coroutine
 * runs.
 */
using UnityEngine;
using System.Collections;

/**
 *  @class  PN_TutorialMoveFingerIcon
 *  @brief  チュートリアル用移動矢印アイコンクラス
 *  @date   2012/02/00
 *****************************************************************************/
public class PN_TutorialMoveFingerIcon : ZUIView {

    private ZUIImage mImage;

    /// <summary>
    /// Each sweep starts here and ends at END_POS. Only Y changes, by 300 units, from -100 to -400.
    /// </summary>
    private Vector2 START_POS = new Vector2(400, -100);
    private Vector2 END_POS = new Vector2(400, -400);

    // root
    private ZUIView
        mRoot
    { get { return this; } }

    // 初期化.
    public void Initialize() {
        this.mRoot.AnchorCenterBottom();
        this.mRoot.AlignmentCenterBottom();
        this.mRoot.SetLocationY(-60);

        var tapIcon = mRoot.AddView<ZUIImage>("TapIcon");
        tapIcon.AnchorCenter();
        tapIcon.AlignmentCenter();
        tapIcon.SetRotation(90);
        tapIcon.SetScale(-1, -1);
        tapIcon.SetDepth(-100);
        tapIcon.SetTexture((Texture)(PN_Resources.Load("Textures/_Scene_Common/Tutorial/icon_arrow", typeof(Texture2D)) as Texture2D));
        mImage = tapIcon;
        // The arrow stays hidden until the coroutine's first 1.5 second wait ends.
        mImage.SetActive(false);


        mRoot.StartCoroutine(IE_Animation());
    }

    /// <summary>
    /// Each cycle shows the arrow at START_POS, holds it 0.5 s, lerps it to END_POS over 1 s of
    /// frame time, holds it 0.5 s, hides it and waits 0.5 s, so one cycle takes about 3 s. The
    /// outer loop has no exit of its own.
    /// </summary>
    IEnumerator IE_Animation(){
        yield return new WaitForSeconds(1.5f);
        while(true){
            mImage.SetActive(true);

            mImage.SetLocation(START_POS);
            yield return new WaitForSeconds(0.5f);

            float tElapsedTime = 0;
            float tTime = 1;
            while(true){
                // The arrow snaps to END_POS once elapsed time reaches the duration, because
                // deltaTime steps seldom land exactly on 1. For example, with 0.3 s frames the
                // lerp fractions are 0, 0.3, 0.6 and 0.9, and then the snap follows.
                if(tElapsedTime >= tTime){
                    mImage.SetLocation(END_POS);
                    break;
                }

                mImage.SetLocation(Vector2.Lerp(START_POS, END_POS, tElapsedTime/tTime));
                yield return null;
                tElapsedTime += Time.deltaTime;
            }
            yield return new WaitForSeconds(0.5f);
            mImage.SetActive(false);

            yield return new WaitForSeconds(0.5f);
        }
    }
}
