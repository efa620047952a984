/*
 * Builds and updates a unit's HP bar. Create adds a styled progress bar with a number label to a
 * parent view, and must run before the other methods. UpdateLife swaps the fill texture when the
 * life ratio crosses 0.2, then starts a coroutine on the battle root that sets the label and fill.
 * setHiddenHpBar fades the bar in or out unless its alpha already matches.
 */
using UnityEngine;
using System.Collections;

public class PN_UnitHpBar {

    public ZUIProgressBar mHpBar;
    PN_NumLabel lifeNowView;


    PN_Battle mBattle;
    bool mFlg = false;


    public PN_UnitHpBar(){}

    public void Create( PN_Battle tBattle, ZUIView tParent, float x, float y, float w, float h){
		mBattle = tBattle;

        mHpBar = tParent.AddView<ZUIProgressBar>("HpBar", "H");
        mHpBar.AlignmentCenter();
        mHpBar.AnchorCenter();
        mHpBar.SetLocation(x, y);
        mHpBar.SetSize(w,h);
        mHpBar.frame.SetTexture(tBattle.mBarTexture);
        mHpBar.frame.SetBorder(9, 9, 9, 9);
        mHpBar.thumb.SetTexture(tBattle.mBarParamTexture01);
        mHpBar.thumb.SetBorder(8, 8, 8, 8);
        mHpBar.thumb.SetPadding(0, 0, 0, 0);
        mHpBar.ratio.visible = false;
        mHpBar.depth = -440f;
        mHpBar.state = 1f;

        lifeNowView = PN_CommonUI.CreateNumLabel( mHpBar, 22, "/", "Hp Label" );
        lifeNowView.text = "/";
        lifeNowView.AlignmentRightCenter();
        lifeNowView.AnchorCenterBottom();
        lifeNowView.SetCenter(1f, 0.5f);
        lifeNowView.SetLocation( -9f, 5f );
        lifeNowView.depth = -5f;
    }

    public void UpdateLife( float lifeNow, float lifeMax ){
		// HPバーの変更
        float tRatio = lifeNow / lifeMax;
        // mFlg records that the low-life texture is showing, so each crossing swaps the texture
        // only once; e.g. 15 of 100 gives 0.15 and switches until the ratio rises above 0.2.
        if (tRatio <= 0.2f && mFlg == false) {
			mHpBar.thumb.SetTexture(mBattle.mBarParamTexture02);
			mHpBar.thumb.SetBorder(8, 8, 8, 8);
			mHpBar.thumb.SetPadding(0, 0, 0, 0);
			mFlg = true;

        } else if (tRatio > 0.2f && mFlg == true) {
			mHpBar.thumb.SetTexture(mBattle.mBarParamTexture01);
			mHpBar.thumb.SetBorder(8, 8, 8, 8);
			mHpBar.thumb.SetPadding(0, 0, 0, 0);
			mFlg = false;
			mHpBar.state = 0.9f;
        }

		mBattle.mRoot.StartCoroutine( IE_UpdateLife( lifeNow, lifeMax ) );
    }

    IEnumerator IE_UpdateLife( float lifeNow, float lifeMax ){
        // Yielding a plain value waits one frame before the label and fill are set.
        yield return 2;

        // The label truncates toward zero, so 37.9 shows as 37.
        lifeNowView.SetNumText( ((int)lifeNow).ToString() );

        mHpBar.state = lifeNow / lifeMax;
    }
    public void setHiddenHpBar(bool flg){
        // Skips the fade when the bar is already fully shown, or below, fully hidden.
        if (flg == false && mHpBar.alpha >= 1.0f) {
            return;
        }
        if (flg == true && mHpBar.alpha <= 0f) {
            return;
        }

        if (flg == true){
            PN_Motion.FadeOut( mHpBar, 0f );
        } else {
            PN_Motion.FadeIn( mHpBar, 0f );
        }
    }
}
