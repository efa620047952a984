/*
 * On awake, clears the tutorial input block, adds a root view the size of the play screen and
 * builds a PN_Battle on it. After that, Update drives the battle's drawing and FixedUpdate its
 * timed logic, each only once the battle exists.
 */
using UnityEngine;

public class PN_Scene_3000_Game : PN_SceneController 
{
    public PN_Battle battle;

    protected override void OnAwake()
    {
        PN_TutorialManager.Instance.SetTutorialInputBlock(false);
        mPlayScreen = PN_SceneManager.GetPlayScreen();
        mRoot = mPlayScreen.AddView<ZUIView>("Root");
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(mPlayScreen.GetSize());
//!ゲーム戦闘シーン
        battle = new PN_Battle();
        battle.Create(mPlayScreen, mRoot);
	}

    protected override void OnStart()
    {
    }

    protected override void OnUpdate() 
    {
        if (battle != null)
        {
            battle.UpdateOfDraw();
        }
    }

    protected override void OnFixedUpdate() 
    {
        if (battle != null)
        {
            battle.UpdateOfTime();
        }
    }
}
