/*
 * Base class for result-phase buttons. Initialize stretches this view over the play screen, adds a
 * button in the bottom-right corner with an enlarged collider, and then calls the subclass Setup.
 * A click sets isClicked and starts the subclass hide coroutine.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PN_Battle_ResultPhaseButtonBase : ZUIView
{
    protected ZUIButton mButton;
    
    protected ZUIView mRoot
    {
        get { return this; }
    }
    
    public bool isClicked
    {
        get {return mClicked;}
    }
    
    /// <summary>
    /// Set once on click and never cleared.
    /// </summary>
    bool mClicked;
    
    public void Initialize()
    {
        ZUIScreen tScreen = PN_SceneManager.GetPlayScreen();
        mRoot.SetSize(tScreen.size);
        mRoot.AnchorCenter();
        mRoot.AlignmentCenter();

        mButton = mRoot.AddView<ZUIButton>("ResultPhaseButton");
        mButton.AnchorRightBottom();
        mButton.AlignmentRightBottom();
        mButton.SetLocation(-10, -10);
        mButton.SetDepth(-900);
        mButton.SetOnClickDelegate(OnClicked);
        mButton.SetColliderPadding(1000);
        mButton.SetColliderScale(1.5f);
        
        // Called last so that subclasses can use mButton.
        Setup();
    }
    
    protected virtual void Setup()
    {
    }
    
    void OnClicked(ZUIPointer p)
    {
        mClicked = true;
        HideAnimation();
    }
    
    protected virtual IEnumerator IE_HideAnimation()
    {
        yield return null;
    }
    
    public void HideAnimation()
    {
        // The hide coroutine starts only while the view is active.
        if (mRoot.GetActive())
        {
            mRoot.StartCoroutine(IE_HideAnimation());
        }
    }
}
