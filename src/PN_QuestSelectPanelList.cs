/*
 * Lays out one panel per quest in the owner's stage as a centred horizontal row and plays the
 * panels' entrance, clear and unlock animations. Initialize must run first, because both
 * coroutines iterate the panels it creates. IE_PlayUnlockAnim compares quest ids against ids
 * stored in PlayerPrefs. It plays at most one clear animation and at most one new-quest animation,
 * and waits after each one it plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_QuestSelectPanelList : ZUIView
{
    private PN_QuestSelect mOwner;                             
    private List<PN_QuestSelectPanel> mQuestSelectPanel = new List<PN_QuestSelectPanel>();   
    ///---- <summary> ゲッター, セッター </summary>
    // レイアウトのルート要素     
    ZUIView mRoot { get { return (this); } }

    /// ---- <summary> パネル初化し </summary>
    public void Initialize(PN_QuestSelect tOwner, ZUIView tStageView)
    { 
        mOwner = tOwner;

        // The dictionary's enumeration order sets the panels' left-to-right order.
        Dictionary<int, PN_P_QuestData> tQuestList = tOwner.stageData.GetQuestList();
        int tCounter = 0;
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Stage_Appear);

        Texture2D tLock = PN_Resources.Load("Textures/_Scene_01_MyPage/FortressDetail/lock", typeof(Texture2D)) as Texture2D;

        foreach (KeyValuePair<int, PN_P_QuestData> tPair in tQuestList)
        {
            PN_P_QuestData tdata = tPair.Value;

            PN_QuestSelectPanel tPanel = mRoot.AddView<PN_QuestSelectPanel>("Quest Panel" + tdata.masterId);
            tPanel.Initialize(mOwner, tdata, tLock, tStageView);

            tPanel.SetSize(tPanel.GetSize().x + 20f, tPanel.GetSize().y);
            // Each panel is placed one panel width further right, using the width after the extra
            // 20 added above.
            tPanel.SetLocation(tPanel._w * tCounter, 0f);
            tPanel.AlignmentCenter();
            tPanel.AnchorCenter();

            // The root is shifted left by half a width for each earlier panel, which centres the
            // row. With 3 panels 300 wide at x 0, 300 and 600, the root ends at -300, so the row
            // spans -300 to 300.
            mRoot.SetLocation(-(tPanel._w / 2f) * tCounter, 0f);
            mQuestSelectPanel.Add(tPanel);
            tCounter++;
        }
    }

	
    /// <summary>
    /// 出現アニメコルーチン.
    /// </summary>
    public IEnumerator IE_AppearAnim()
    {
        foreach (PN_QuestSelectPanel tPanel in mQuestSelectPanel)
        {
            tPanel.AppearAnim();
        }
        
        // All panels start together, followed by one fixed 0.8 s wait.
        yield return new WaitForSeconds(0.8f);
    }
    
    /// <summary>
    /// アンロックアニメコルーチン.
    /// </summary>
	public IEnumerator IE_PlayUnlockAnim()
	{
        bool tUnlockAnim = false;

		//最後にクリアしたステージのアニメが、すでにプレイされていないか？
		int tLastClearQuestAnimIdKey = 0;
		// Without a stored key the threshold is 0, so a last-cleared quest with an id above 0 can
		// play.
		if ( PlayerPrefs.HasKey( "CLEAR_QUEST_ANIM_ID_KEY" ) ) {
			tLastClearQuestAnimIdKey = PlayerPrefs.GetInt( "CLEAR_QUEST_ANIM_ID_KEY" );
		}
		
		PN_P_QuestData tLastClearQuestData = PN_P_QuestData.GetLastClearQuestData();
	
		if ( tLastClearQuestData != null ) {
			foreach (PN_QuestSelectPanel tPanel in mQuestSelectPanel) {
				// Quests with no clears are skipped.
				if ( tPanel.questData.clearCount == 0 ) {
					//まだクリアしていないものは除外
				}
				else if (tPanel.questData.masterId > tLastClearQuestAnimIdKey 
						&& tPanel.questData.masterId == tLastClearQuestData.masterId ) {

					// The animation plays only for the panel of the last cleared quest, and only
					// if its id is newer than the stored one. At most one plays because of the
					// break below.
					tPanel.PlayClearIconAnim();
					tUnlockAnim = true;
					break;
				}
			}
		}

        if (tUnlockAnim)
        {
            yield return new WaitForSeconds(PN_CampaignTextIcon.APPEAR_DURATION_TIME);
        }

        //-------------------------------

        int tLastUnlockQuestAnimIdKey = 0;
        if (PlayerPrefs.HasKey("UNLOCK_QUEST_ANIM_ID_KEY"))
        {
            tLastUnlockQuestAnimIdKey = PlayerPrefs.GetInt("UNLOCK_QUEST_ANIM_ID_KEY");
        }


        bool tPlayAnim = false;
        foreach (PN_QuestSelectPanel tPanel in mQuestSelectPanel)
        {
            // The first panel in row order that is playable, not yet cleared and above the stored
            // id gets the new-quest animation.
            if (!tPanel.questData.playable)
            {
                //プレイ可能でないものは除外
                continue;
            }
            else if (tPanel.questData.clearCount > 0)
            {
                //クリアしているも場合は除外
                continue;
            }
            else if (tPanel.questData.masterId > tLastUnlockQuestAnimIdKey)
            {
                //新規解除をチェック
                tPanel.PlayNewIconAnim();
                tPlayAnim = true;
                break;
            }
        }

        // The wait covers both the appear time and the lock break time.
        if (tPlayAnim)
        {
            //解除アニメ用ウェイト
            yield return new WaitForSeconds(PN_CampaignTextIcon.APPEAR_DURATION_TIME + PN_CampaignLockIcon.BREAK_DURATION_TIME);
        }

	}




	
}
