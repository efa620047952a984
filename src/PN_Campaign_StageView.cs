/*
 * Builds the stage map of one campaign area: one icon per stage, a StoneView added beside this
 * view on the same parent, and the one-time clear and unlock animations. The icons are kept in
 * mStageIconList, which CreateAvaterIcon and IE_PlayUnlockStageAnim both search by master id.
 * Clicks are forwarded to the owning scene with the stage number taken from the pointer's
 * identity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class PN_Campaign_StageView : ZUIView
{
    // 参照
    PN_Scene_0200_Campaign mOwner;
    List<PN_CampaignStageIcon> mStageIconList = new List<PN_CampaignStageIcon>();
    PN_CampaignAvaterIcon mAvaterIcon;

    public void Initialize(PN_Scene_0200_Campaign tOwner)
    {
        mOwner = tOwner;

        List<PN_P_StageData> stageData = mOwner.areaData.GetStageListData();
        for(int i = 0; i < stageData.Count; i ++)
        {
            // Icons are named "Stage_" plus their list index and placed at the coordinates stored
            // in the stage data; only the last one gets true as its final flag.
            PN_CampaignStageIcon icon = mRoot.AddView<PN_CampaignStageIcon>("Stage_" + i);
            icon.AlignmentLeftTop();
            icon.AnchorCenter();
            icon.SetLocation(stageData[i].location.x, stageData[i].location.y);
            icon.Initialize(this, stageData[i], i == stageData.Count - 1);
            mStageIconList.Add(icon);
        }

        // The route stones are added to this view's parent rather than to this view, sized to
        // cover that parent.
        PN_Campaign_StoneView stoneView = mRoot.GetParent().AddView<PN_Campaign_StoneView>("StoneView");
        stoneView.AlignmentCenter();
        stoneView.AnchorCenter();
        stoneView.SetSize(mRoot.GetParent().GetSize());
        stoneView.Initialize(tOwner);
    }

    ZUIView mRoot
    {
        get{ return (this);}
    }

    void CreateAvaterIcon()
    {
        int newStageId = PN_P_StageData.GetNewStageId();
        foreach(PN_CampaignStageIcon icon in mStageIconList)
        {
            if(icon.stageData.masterId == newStageId)
            {
                // Only the first icon whose master id equals the newest stage gets the avatar.
                mAvaterIcon = mRoot.AddView<PN_CampaignAvaterIcon>("AvaterIcon");
                mAvaterIcon.AlignmentLeftTop();
                mAvaterIcon.AnchorCenter();
                mAvaterIcon.Initialize();
                mAvaterIcon.SetLocation(icon.GetLocation());
                break;
            }
        }
    }

    public void OnClicked(ZUIPointer p)
    {
        if(p.identity.IndexOf("Stage") >= 0)
        {
            // The second piece of the identity after splitting on ':' must parse as an int, so
            // "Stage:3" would pass 3; an identity with no ':' makes the index out of range.
            string[] splitName = p.identity.Split(':');
            mOwner.OnStageButtonClicked(int.Parse(splitName[1]));
        }
    }

    public IEnumerator IE_PlayUnlockStageAnim()
    {
        //  クリアしたステージのアニメーションを表示
        int tLastClearStageAnimIdKey = 0;
        // Each animation plays once per stage: the id of the last animated stage is kept in
        // PlayerPrefs (0 when absent), and a stage animates only if its master id is higher than
        // that and it is the most recently cleared stage.
        if(PlayerPrefs.HasKey("CLEAR_STAGE_ANIM_ID_KEY"))
        {
            tLastClearStageAnimIdKey = PlayerPrefs.GetInt("CLEAR_STAGE_ANIM_ID_KEY");
        }

        var tLastClearStageData = PN_P_StageData.GetLastClearStageData();
        if(tLastClearStageData != null)
        {
            foreach(var tStageIcon in mStageIconList)
            {
                if(tStageIcon.stageData.clearFlag == false)
                {
                    continue;
                }

                if((tStageIcon.stageData.masterId > tLastClearStageAnimIdKey) &&
                    tStageIcon.stageData.masterId == tLastClearStageData.masterId)
                {
                    // Runs on the scene manager's coroutine runner; this routine waits for it to
                    // finish before recording the id.
                    yield return PN_SceneManager.GetInstance().StartCoroutine(tStageIcon.IE_PlayClearIconAnim());

                    // 表示したステージを記録しておく
                    PlayerPrefs.SetInt("CLEAR_STAGE_ANIM_ID_KEY", tStageIcon.stageData.masterId);
                    break;
                }
            }
        }

        //  開放されたステージを表示
        int tLastUnlockStageAnimId = PlayerPrefs.GetInt("UNLOCK_STAGE_ANIM_ID_KEY");
        // The same rule applies to unlocks, keyed on the newest playable stage; this part starts
        // only after the clear animation has finished.
        int tLastStageId = PN_P_StageData.GetNewStageId();
        foreach(var tStageIcon in mStageIconList)
        {
            if(tStageIcon.stageData.playable == false)
            {
                continue;
            }

            if((tStageIcon.stageData.masterId > tLastUnlockStageAnimId) &&
               tStageIcon.stageData.masterId == tLastStageId)
            {
                yield return PN_SceneManager.GetInstance().StartCoroutine(tStageIcon.IE_PlayUnlockIconAnim());

                // 表示したステージを記録しておく
                PlayerPrefs.SetInt("UNLOCK_STAGE_ANIM_ID_KEY", tStageIcon.stageData.masterId);
                break;
            }
        }
    }
}
