/*
 * Extends the library button with a press-and-bounce scale animation, visibility gated by tutorial
 * progress, an optional click sound and a one-shot click guard. OnModify sets up the state
 * durations and scales, which OnPress adjusts as the pointer leaves or returns. mClickState lets
 * OnClick succeed only once per press. OnCustomCurve shapes the release scale through keyScale1
 * and keyScale2, unless DisableModify has turned this behaviour off.
 */
using UnityEngine;

public class PN_Button : ZUIButton
{
    /// <summary>
    /// ボタンアニメーションの制御をControllerが担う場合は True
    /// </summary>
    private bool mButtonModify = false;
    /// <summary>
    /// pressScale must differ from 1.0, because OnCustomCurve divides by (1 - pressScale) and would
    /// produce infinity or NaN.
    /// </summary>
    public float pressDuration = 0.0f;
    public float releaseDuration = 0.1f;
    public float pressScale = 0.85f;
    public float keyScale1 = 1.20f;
    public float keyScale2 = 1.00f;

    /// <summary>
    /// The default threshold is Finish, so a button stays hidden until the tutorial status reaches
    /// it; the alert dialog lowers this to Start.
    /// </summary>
    private eTutorialStatus mTutorialThresold = eTutorialStatus.Finish;

    /// <summary>
    /// A negative value turns the click sound off.
    /// </summary>
    public int se = PN_SoundADX.Click;

    /// <summary>
    /// Set by a press in state 1, cleared by dragging off the button or by a successful click, so
    /// one press yields at most one click.
    /// </summary>
    private bool mClickState = true;

    /// <summary>
    /// Once this is called, OnPress stops changing the state scales and curves, and the release and
    /// press states snap to scale 1.
    /// </summary>
    public void DisableModify()
    {
        this.mButtonModify = true;
        state[0].duration = 0.0f;
        state[0].SetScale(1.0f);
        state[2].duration = 0.0f;
        state[2].SetScale(1.0f);
    }
    /// <summary>
    /// Release uses the custom bounce curve, press shrinks to pressScale, and the button's
    /// visibility is re-checked against the tutorial threshold.
    /// </summary>
    protected override void OnModify()
    {
        state[0].duration = releaseDuration;
        state[0].SetScale(1.0f, 1.0f);
        state[0].SetOnScaleCurveDelegate(OnCustomCurve);
        disableHover = true;


		state[2].duration = pressDuration;
        state[2].SetScale(pressScale);

        state[3].duration = 0.1f;
        state[3].SetScale(1.0f, 1.0f);
        state[3].SetColor(0xFFFFFFFF);
        state[3].SetAlpha(1.0f);

        SetOnClickFilter(1);

        CheckTutorialMode();


        depthBias = -(0.0f);
    }
    /// <summary>
    /// Visibility is re-evaluated immediately and again in OnModify, but not when the tutorial
    /// status changes later.
    /// </summary>
    public void SetTutorialThresold(eTutorialStatus tSavePoint)
    {
        mTutorialThresold = tSavePoint;
        CheckTutorialMode();
    }
    public bool IsTutorialDisplayPermit
    {
        get { return PN_TutorialManager.Instance.currentStatus >= mTutorialThresold; }
    }
    private void CheckTutorialMode()
    {
        if (IsTutorialDisplayPermit)
        {
            SetActive(true);
        }
        else
        {
            SetActive(false);
        }
    }
    /// <summary>
    /// Dragging off restores 0.1-second returns with no bounce and resets the state; dragging back
    /// on restores the press scale and the bounce. Returning true is unconditional.
    /// </summary>
    protected internal override bool OnPress(ZUIPointer p)
    {
        if (p.state == 1)
        {
            // ボタンが押された時、状態を有効にする
            mClickState = true;

            if (!mButtonModify)
            {
                state[0].duration = releaseDuration;
                state[0].SetOnScaleCurveDelegate(OnCustomCurve);
            }
        }
        else if (p.state == 2)
        {
            if (!p.hit)
            {
                // ボタンから指が外れた時、状態を無効に
                if (mClickState == true)
                {
                    mClickState = false;

                    if (!mButtonModify)
                    {
                        state[0].duration = 0.1f;//戻るスピード
                        state[0].SetOnScaleCurveDelegate(null);
                        state[2].duration = 0.1f;
                        state[2].SetScale(1.0f, 1.0f);
                    }
                    ResetState();
                }
            }
            else
            {
                // ボタンに指が戻った時、状態を有効に
                if (mClickState == false)
                {
                    mClickState = true;

                    if (!mButtonModify)
                    {
                        state[0].duration = releaseDuration;
                        state[0].SetOnScaleCurveDelegate(OnCustomCurve);

                        state[2].duration = pressDuration;
                        state[2].SetScale(pressScale);
                    }
                    ResetState();
                }
            }
        }
        else if (p.state == 0)
        {
            if (!mButtonModify)
            {
                state[2].duration = pressDuration;
                state[2].SetScale(pressScale);
            }
        }
        return true;
    }

    /// <summary>
    /// After a successful click, further clicks are refused until a new press or SetOnClickEnable
    /// sets the flag again.
    /// </summary>
    protected internal override bool OnClick(ZUIPointer p)
    {
        if (p.state == 0)
        {
            if (mClickState)
            {

                if (se >= 0)
                {
                    PN_SoundADX.PlaySE(se);
                }
                mClickState = false;
                return true;
            }
        }
        return false;
    }
    public void SetOnClickEnable()
    {
        mClickState = true;
    }
    /// <summary>
    /// The input 0..1 is compressed to 0..0.4 and split into three eased segments: a rise to s1, a
    /// move to s2, and a move to 1.
    /// </summary>
    private float OnCustomCurve(float tFactor)
    {
        tFactor *= 0.4f;
        if (tFactor >= 0.0f && tFactor < 0.2f)
        {
            tFactor /= 0.2f;
            tFactor = ZUIEasing.GetCurve(tFactor, ZUICurve.EaseInOut);

            // s1 is keyScale1 as a fraction of the span from pressScale to 1.0: with defaults,
            // (1.2 - 0.85) / 0.15 ≈ 2.33, which overshoots past 1.
            float s1 = (keyScale1 - pressScale) / (1.0f - pressScale);
            tFactor *= s1;
        }
        else if (tFactor >= 0.2f && tFactor < 0.3f)
        {
            tFactor = (tFactor - 0.2f) / 0.1f;
            tFactor = ZUIEasing.GetCurve(tFactor, ZUICurve.EaseInOut);

            float s1 = (keyScale1 - pressScale) / (1.0f - pressScale);
            float s2 = (keyScale2 - pressScale) / (1.0f - pressScale);

            tFactor = (s2 - s1) * tFactor + s1;
        }
        else if (tFactor >= 0.3f)
        {
            tFactor = (tFactor - 0.3f) / 0.1f;
            tFactor = ZUIEasing.GetCurve(tFactor, ZUICurve.EaseIn);

            float s2 = (keyScale2 - pressScale) / (1.0f - pressScale);

            // With the default keyScale2 of 1.0, s2 is 1, so the last segment stays flat at 1.
            // Negative inputs match no segment and are returned unchanged.
            tFactor = (1.0f - s2) * tFactor + s2;
        }
        return tFactor;
    }

    /// <summary>
    /// 通信待ち時に連打できなくする
    /// </summary>
    public bool abortAndGrayout
    {
        get
        {
            if (this.interaction != null) return this.interaction.abort;
            return false;
        }
        // Abort and grayscale always change together, and neither changes when interaction is
        // null.
        set
        {
            if (this.interaction != null)
            {
                this.interaction.abort = value;
                grayscale = value;
            }
        }

    }
    /// <summary>
    /// シンプルな白い文字の生成
    /// </summary>
    /// <param name="tText"></param>
    public ZUILabel AddDefaultLabel(string tText)
    {
        return PN_CommonUI.CreateNormalLabel(this, 24, tText, "Btn Label");
    }
}
