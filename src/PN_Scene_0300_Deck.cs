/*
 * Runs the deck-editing scene: OnAwake builds the UI, copies the saved decks into working copies
 * and sets up drag-and-drop fields plus the deck and monster list views. The player edits the
 * current deck by dragging monsters between the monster list and deck slots, or fills it
 * automatically with the recommend button. OnFixedUpdate polls the drag screen and the deck scroll
 * state every fixed step. Confirming writes the working copies back, sends them to the server and
 * then picks the next scene. Any non-Non value in mNextScene makes OnFixedUpdate start the
 * fade-out and scene change once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PN_Scene_0300_Deck : PN_SceneController {
	/// <summary>
	/// Slots per deck; CopyDeckData and UpdateDeckData copy exactly this many monster ids per deck,
	/// so every saved deck's monsterId array must hold at least eight entries.
	/// </summary>
	public const int __DECK_MONSTER_MAX = 8;
	/// <summary>
	/// Number of decks copied into mTemporaryDeckData and written back; PN_P_DeckData.list needs at
	/// least this many entries or the copy loops index past its end.
	/// </summary>
	public const int __DECK_MAX = 5;
    /// <summary>
    /// Used in CreateDeckDropField to shift each drop field's left edge by half of (slot width -
    /// 104), so a wider field stays centered on its slot.
    /// </summary>
    public const float __DECK_SPRITE_VIEW_SIZE = 104.0f;
	
	/// <summary>
	/// Scene to change to; OnFixedUpdate starts the fade-out as soon as this is anything other than
	/// Non.
	/// </summary>
	private PN_SceneManager.SCENE mNextScene = PN_SceneManager.SCENE.Non;
	
	private PN_P_CastleData    mCastleData;
	
	private ZUIImage mDeckBaseImage;

	/// <summary>
	/// Left X of each deck slot, filled by CreateDeckDropField and handed to the deck list view as
	/// ArPosX.
	/// </summary>
	private List<float>        mArPosX = new List<float>();

	
	/// <summary>
	/// Set by drops, recommendation and deck scrolling; while it is false the back button goes
	/// straight to MyFarm, otherwise it first asks for confirmation.
	/// </summary>
	private bool mDeckUpDate = false;
	
	/// <summary>
	/// Keeps IE_FadeOut from being started again on later fixed steps while mNextScene stays set.
	/// </summary>
	private bool mChangeSceneReserved = false;
	
	/// <summary>
	/// Working copies of the saved decks; edits land here and reach PN_P_DeckData.list only through
	/// UpdateDeckData.
	/// </summary>
	private List<PN_P_DeckData> mTemporaryDeckData = new List<PN_P_DeckData>();
    private PN_PlayerMonsterList mPlayerMonsterList = new PN_PlayerMonsterList();
    private PN_MonsterListView mMonsterListView = new PN_MonsterListView();
    /// <summary>
    /// Shared drag screen instance; its fields are destroyed on entry and again on fade-out so none
    /// leak between scenes.
    /// </summary>
    private PN_DragScreen mDragScreen = PN_DragScreen.sDragScreen;

    private PN_DeckListView mDeckListView = new PN_DeckListView();

    /// <summary>
    /// Order matters here: CreateDeckDropField sets ArPosX on the deck list view and CopyDeckData
    /// fills mTemporaryDeckData, and both must finish before mDeckListView.Create receives that
    /// list.
    /// </summary>
    protected override void OnAwake () {
        PN_TutorialManager.Instance.SetTutorialInputBlock(false);

		mPlayScreen = PN_SceneManager.GetPlayScreen();
		
        {
			mRoot = mPlayScreen.AddView<ZUIView>("Root");
			mRoot.AlignmentCenter();
			mRoot.AnchorCenter();
			mRoot.SetSize(mPlayScreen.GetSize());
			mRoot.interaction.enabled = true;
			mRoot.StartCoroutine(PN_UI_MenuUtility.IE_FadeIn(mRoot, 0.2f));
			
        } // Root

        ZUIImage bgImage = mRoot.AddView<ZUIImage>("bg_stage");
        bgImage.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/bg_stage", typeof(Texture2D)) as Texture2D);
        bgImage.AlignmentCenterTop();
        bgImage.AnchorCenterTop();
        bgImage.SetDepth(-1.0f);
        // Scales the background by 1280/1152, about 1.11.
        bgImage.SetScale(1280.0f / 1152.0f);


        #region /-- SceneName --/
        {
			ZUIImage	tmpImage = mRoot.AddView<ZUIImage>("SceneNameBoard");
	        tmpImage.AlignmentLeftTop();
	        tmpImage.AnchorLeftTop();
			tmpImage.SetLocation(-16.0f, 15.0f);
	        tmpImage.SetDepth(-1.0f);
	        tmpImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/user_name_back", typeof(Texture2D)) as Texture2D);
	        tmpImage.SetBorder(16, 16, 15, 15);
	        tmpImage.SetSize(256, 32);
			tmpImage.SetDepth(-1.1f);
			
			ZUILabel tmpLabel = tmpImage.AddView<ZUILabel>("Name");
			tmpLabel.AlignmentLeftCenter();
			tmpLabel.AnchorLeftCenter();
			tmpLabel.SetLocation(30, 3);
			tmpLabel.SetFontSize(24);
			tmpLabel.SetColor(0xFFFFFEE7);
			tmpLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
			tmpLabel.SetShadowScale(2.0f, 2.0f);
			tmpLabel.SetEffectColor(0xFF390B00);
			tmpLabel.SetDepth(-5.0f);

            tmpLabel.SetText(PN_M_Label.Label("deck_teamSelect"));

            // HELP BUTTON
            PN_UI_HelpButton help = PN_UI_HelpButton.CreateHelpButton(tmpLabel, "Deck_Label");
            help.SetColliderScale(1.0f, 2.0f);
            help.SetColliderPadding(20.0f, 120.0f, 0.0f, 0.0f);
		}
        #endregion /-- SceneName --/

        {
			PN_Button tmpButton = mRoot.AddView<PN_Button>();
            tmpButton.SetTutorialThresold(eTutorialStatus.PlayedGacha);
            tmpButton.depth = -5.0f;
			tmpButton.SetOnClickDelegate(OnClickDelegate);
			tmpButton.SetTexture(PN_Resources.Load("Textures/_Scene_03_Deck/btn_set", typeof(Texture2D)) as Texture2D);
			tmpButton.AlignmentRightBottom();
			tmpButton.AnchorRightBottom();
			tmpButton.SetLocation(-5 - 1.0f, 0.0f);
            tmpButton.name = "btn_set";
			tmpButton.SetColliderScale(1.1f, 1.0f);
            tmpButton.se = PN_SoundADX.OK;
			
			tmpButton = mRoot.AddView<PN_Button>();
            tmpButton.SetTutorialThresold(eTutorialStatus.PlayedGacha);
            tmpButton.depth = -5.0f;
			tmpButton.SetOnClickDelegate(OnClickDelegate);
			tmpButton.SetTexture(PN_Resources.Load("Textures/_Scene_03_Deck/btn_recommend", typeof(Texture2D)) as Texture2D);
			tmpButton.AlignmentRightBottom();
			tmpButton.AnchorRightBottom();
			// Sits 160 units left of the set button, which shares the same right-bottom anchor.
			tmpButton.SetLocation(-160 - 5 - 1.0f, 0.0f);
            tmpButton.name = "btn_recommend";
			tmpButton.SetColliderScale(1.1f, 1.0f);
            tmpButton.se = PN_SoundADX.OK;
        } // ボタン

		{
			PN_Button tmpButton = mRoot.AddView<PN_Button>();
            tmpButton.SetTutorialThresold(eTutorialStatus.PlayedGacha);
            tmpButton.depth = -5.0f;
			tmpButton.SetOnClickDelegate(OnClickDelegate);
			tmpButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/btn/","back_btn", typeof(Texture2D)) as Texture2D);
			tmpButton.AlignmentLeftBottom();
			tmpButton.AnchorLeftBottom();
			tmpButton.SetLocation(5.0f + 1.0f, 0.0f);
            tmpButton.name = "BackButton";
			tmpButton.se = PN_SoundADX.Cancel;
			tmpButton.SetColliderScale(1.1f);
        } // ボタン
		
		
		
		// Castle data for the player's level supplies deckSlotCount, which drives both the
		// drop-field layout and the recommendation template.
		mCastleData = PN_P_CastleData.GetByLevel (PN_Player.playerLevel);


        mPlayerMonsterList.Create(PN_P_MonsterData.list);
		// Clears drop fields left by an earlier scene before the new fields are attached under
		// mRoot.
		mDragScreen.DestoryAll ();
		mDragScreen.SetParentView (mRoot);
		mDragScreen.CreateScreen ();

		CreateDeckDropField ();
		CopyDeckData ();

        mDeckListView.Create(mRoot, mPlayScreen.GetSize().x, -5.0f, mTemporaryDeckData, true);
        // Registers a shared callback; when it is invoked, OnToFusionDelegate switches the next
        // scene to Fusion.
        PN_CommonUtility.mCallBack = OnToFusionDelegate;
        SetGrayScaleDeckMonster();

        // The list view calls this back so deck members stay greyed after it redraws.
        mMonsterListView.Create(mRoot, -1.0f, () => {
            SetGrayScaleDeckMonster();
        }, true);

        // The whole monster-list scroll area becomes one drop field; its name prefix routes
        // releases on it to DropFieldMonsterListProcessing.
        mDragScreen.CreateDropField(mMonsterListView.GetScrollViewArea(), "DropField MonsterList", "Non");

        mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_CheckMenuTutorial(eTutorialMenuType.Deck, 0.10f));
    }

    /// <summary>
    /// Clears the shared callback after setting the scene, so it takes effect only once.
    /// </summary>
    public void OnToFusionDelegate() {
        mNextScene = PN_SceneManager.SCENE.Fusion;
        PN_CommonUtility.mCallBack = null;
    }

	protected override void OnStart () {
		
	} // OnStart

	protected override void OnUpdate () {
	} // OnUpdate

	protected override void OnLateUpdate () {
	} // OnLateUpdate

	/// <summary>
	/// A finished deck scroll means a different deck may now be current, so the greyed set is
	/// rebuilt and the change flag is raised before the scene-change check.
	/// </summary>
	protected override void OnFixedUpdate () {
        mDeckListView.Update();
        DeckMonsterControll();

        if(mDeckListView.IsScrollEnd()) {
            SetGrayScaleDeckMonster();
            mDeckListView.ReceiveScrollEnd();
            mDeckUpDate = true;
        }

        if(mNextScene != PN_SceneManager.SCENE.Non && !mChangeSceneReserved) {
			mChangeSceneReserved = true;
			mRoot.StartCoroutine(IE_FadeOut());
        }
	} // OnFixedUpdate
	
	/// <summary>
	/// Waits one frame, then removes drag fields and the root view before changing scene and
	/// destroying the fade object.
	/// </summary>
	private IEnumerator IE_FadeOut () {
		yield return null;

		mDragScreen.DestoryAll ();
        PN_CommonUtility.mCallBack = null;

		
		GameObject.DestroyImmediate(mRoot.gameObject);
		PN_Scene_03_Controller.RemoveScene ();
		PN_SceneManager.ChangeScene (mNextScene);

		PN_UI_MenuUtility.DestroyMemberFadeObject ();
	} // IE_FadeOut
	

	
	/// <summary>
	/// True when every slot is -1 (empty); an empty array also counts as no entry.
	/// </summary>
	private bool IsNotEntry (int[] tMonsterId) {
		foreach (int an in tMonsterId) {
			if (an != -1)
				return false;
		} // foreach
		
		return true;
	} // IsNotEntry
	
	/// <summary>
	/// Linear search of the owned monsters; returns the first with a matching id, or null when none
	/// matches.
	/// </summary>
	private PN_P_MonsterData GetMonsterFromUuniqueId (int tId) {
		foreach (PN_P_MonsterData a in PN_P_MonsterData.list) {
			if (a == null)
				continue;
			
			if (a.id != tId)
				continue;
			
			return a;
		} // foreach
		
		return null;
	} // GetMonsterFromUuniqueId
	
	/// <summary>
	/// True when any deck monster's summonCost exceeds the castle's soul max; ids with no owned
	/// monster, such as -1, are skipped. Example: max 50 and costs 30 and 60 give true at the
	/// second slot.
	/// </summary>
	private bool IsCostOver(int [] tMonsterId) {
		if (tMonsterId == null)
			return false;
		
		PN_P_CastleData tPlayerCastle = PN_P_CastleData.GetByLevel(PN_Player.playerLevel);
		int tCurrentCastleCost = tPlayerCastle.GetsoulMaxPoint();
		
        for (int i = 0, imax = tMonsterId.Length; i < imax; ++i) {
			int tUniqueId = tMonsterId[i];

			PN_P_MonsterData md = GetMonsterFromUuniqueId(tUniqueId);
			if (md == null)
				continue;
			
			if (md.summonCost > tCurrentCastleCost)
				return true;
		} // foreach
		
		return false;
    } // IsCostOver
	
	
	
	/// <summary>
	/// Order of checks: clicks are ignored at PlayedGacha status, for non-Always states, or with no
	/// current deck. The set button is handled before the EditedTeam check, so it works earlier in
	/// the tutorial than the back and recommend buttons.
	/// </summary>
	private void OnClickDelegate (ZUIPointer p) {
        if (PN_TutorialManager.Instance.currentStatus == eTutorialStatus.PlayedGacha)
            return;

        if (p.state != (int)ZUIClickType.Always)
            return;

		PN_P_DeckData tDack = null;
        tDack = mDeckListView.GetCurrentDeckData();
		if (tDack == null)
			return;

        if(p.name == "btn_set"){
            mRoot.StartCoroutine(IE_ShowCostOverBySet());
        }

		if (PN_TutorialManager.Instance.currentStatus < eTutorialStatus.EditedTeam)
			return;
		
		// With no changes the back button leaves at once; otherwise IE_Close asks for confirmation
		// first.
		if (p.name == "BackButton") {
			if (mDeckUpDate == false) {
				mNextScene = PN_SceneManager.SCENE.MyFarm;
				return;
			}
			
			bool tIsCostOver = IsCostOver (tDack.monsterId);
				mRoot.StartCoroutine (IE_Close());
		} else if (p.name == "btn_recommend") {
            RecommendTeaming();
            // Re-runs the deck menu tutorial check after the deck has been refilled.
            mRoot.StartCoroutine(PN_TutorialManager.Instance.IE_CheckMenuTutorial(eTutorialMenuType.Deck, 0.10f));
		}
	} // OnClickDelegate

    /// <summary>
    /// Saves a deck with at least one monster, and shows the empty-deck warning otherwise; returns
    /// false only for a null deck.
    /// </summary>
    bool DeckUpDateProcessing(PN_P_DeckData tDackData) {
        if (tDackData == null)
            return false;

        bool tNotEntry = IsNotEntry (tDackData.monsterId);

        if (tNotEntry == false) {
            mRoot.StartCoroutine (IE_UpdateDeck());
        } else {
            BeginWarningDlg ();
        }

        return true;
    } // DeckUpDateProcessing


    /// <summary>
    /// Without cost overrun it goes straight to saving. Otherwise it shows error r1135 and waits
    /// until the window is destroyed, since a destroyed Unity object compares equal to null. Other1
    /// then saves anyway and Other2 leaves the deck unsaved.
    /// </summary>
    IEnumerator IE_ShowCostOverBySet() {
        PN_P_DeckData tDackData = mDeckListView.GetCurrentDeckData();

        if (tDackData == null)
            yield break;

        if (IsCostOver (tDackData.monsterId) == false) {
            DeckUpDateProcessing(tDackData);
            yield break;
        }

        PN_UI_ErrorWindow tWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow> ("AlertWindow");
        tWindow.Initialize (PN_Network.eEntry.r1135, string.Empty);

        while (tWindow != null)
            yield return null;

        switch (PN_Network.errorActionType) {
            case eErrorActionType.Other1:
            DeckUpDateProcessing(tDackData);
            break;
            case eErrorActionType.Other2:
            break;
        }
    } // IE_ShowCostOverBySet



    /// <summary>
    /// Confirmation on leaving with changes: Other1 saves the deck, or warns when it is empty,
    /// while Other2 drops the changes and goes to MyFarm.
    /// </summary>
    IEnumerator IE_Close () {
		PN_UI_ErrorWindow tWindow = mRoot.AddView<PN_UI_ErrorWindow> ("Alert VIew");
		tWindow.Initialize (PN_Network.eEntry.r1015, string.Empty);
		
		while (tWindow != null)
			yield return null;
		
		switch (PN_Network.errorActionType) {
		case eErrorActionType.Other1:
        PN_P_DeckData tDackData = mDeckListView.GetCurrentDeckData();
        if (tDackData == null)
			break;

		bool bNotEntry = IsNotEntry (tDackData.monsterId);
		if (bNotEntry == true) {
            BeginWarningDlg ();
		} else {
			mRoot.StartCoroutine (IE_UpdateDeck());
		}
		break;
		case eErrorActionType.Other2:
		mNextScene = PN_SceneManager.SCENE.MyFarm;
		break;
		}
	} // IE_Close

	/// <summary>
	/// Stops without saving if any deck name fails the name check. Otherwise it fades the root out
	/// for 0.5 s, waits for the deck list view's pending connection flag to clear, writes the
	/// working copies back and starts the network save.
	/// </summary>
	private IEnumerator IE_UpdateDeck () {
        System.Collections.Generic.List<string> tList = mDeckListView.GetDeckNameStringArray();
        bool tResult = IsIncludeSurrogateStringArray(ref tList);
        if (tResult == false)
            yield break;

        PN_UI_MenuUtility.FadeOutNonDestroy (mRoot, 0.50f);
        yield return new WaitForSeconds (0.50f);

        while(mDeckListView.ConneckNecWork)
            yield return null;
            
		UpdateDeckData ();
		yield return null;
		mRoot.StartCoroutine (IE_NetDeckUpdateAPI ());
		yield return null;
	} // IE_UpdateDeck


	/// <summary>
	/// Shows error r1012 for a deck without monsters; the window is not waited on and the method
	/// always returns true.
	/// </summary>
	private bool BeginWarningDlg () {
        PN_UI_ErrorWindow tWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow> ("AlertWindow");
        tWindow.Initialize (PN_Network.eEntry.r1012, string.Empty);

        return true;
	} // BeginWarningDlg
	
	/// <summary>
	/// A result of 0 goes straight to MyFarm; any other result follows the same
	/// empty-check-then-save path as the confirmation dialog.
	/// </summary>
	private void OnCheckUpdateDeckDelegate (string tIdentity, int tResult) {
		if (tResult == 0) {
			mNextScene = PN_SceneManager.SCENE.MyFarm;
			return;
		}

        PN_P_DeckData tDack = mDeckListView.GetCurrentDeckData();
		if (tDack == null)
			return;
		
		bool tIsNotEntry = IsNotEntry (tDack.monsterId);
		if (tIsNotEntry == true) {
			BeginWarningDlg ();
			return;
		}
		
		mRoot.StartCoroutine (IE_UpdateDeck());
	} // OnCheckUpdateDeckDelegate
	
	
	/// <summary>
	/// Handles a release on a deck slot. The slot index comes from the field name, so "DropField
	/// Deck3" gives 3. A drag from the list ("List..." identity) writes the dragged monster's id
	/// into that slot, and a drag from another slot ("Deck5") swaps the two slots.
	/// </summary>
	private bool DropFieldDeckProcessing (string tFieldName) {
        if (PN_TutorialManager.Instance.IsMonsterDeckEditPermited == false) return false;
		if (mDragScreen == null) {
			Debug.LogWarning("mDragScreen is null");
			return false;
		}
		
		
		string tString = tFieldName.Replace("DropField Deck", string.Empty);
		
        int tIndex = 0;
		bool bParseSuccess = Int32.TryParse(tString, out tIndex);
		if(bParseSuccess == false) {
			Debug.LogWarning("DropIndex is Invalid. It's " + tString + "  From DropFieldDeckProcessing");
			return false;
		}
		
		string dragIconIdentity = mDragScreen.GetIconIdentity();

		// Raised before the move is validated, so a drop that fails later still counts as a
		// change.
		mDeckUpDate = true;
		
		bool bCheckNumTo = PN_CommonUtility.RangeEqualOn(0, tIndex, __DECK_MONSTER_MAX);
		
		if (dragIconIdentity.StartsWith("List") && bCheckNumTo) {	// List -> Deck
            PN_P_DeckData tDackData = mDeckListView.GetCurrentDeckData();
            tDackData.monsterId[tIndex] = mDragScreen.dragMonsterData.id;
            mDeckListView.GetCurrentDeckView().DrawDeckSprite(tIndex);

            PN_TutorialManager.Instance.OnMonsterDropFinished();
            PN_SoundADX.PlaySE(PN_SoundADX.OK);
			return true;
		} else if (PN_TutorialManager.Instance.currentStatus > eTutorialStatus.PlayedGacha) {
			if (dragIconIdentity.StartsWith("Deck") == false)
				return false;
			
			tString = dragIconIdentity.Replace("Deck", string.Empty);
			
            int tDragIndex = 0;
			bParseSuccess = Int32.TryParse(tString, out tDragIndex);
			if(bParseSuccess == false) {
				Debug.LogWarning("IconIndex is Invalid. It's " + tString + "  From DropFieldDeckProcessing");
				return false;
			}
			
            PN_P_DeckData tDackData = mDeckListView.GetCurrentDeckData();
            if (tDackData == null) 
				return false;
			
			
			// Deck -> Deck
			if (tIndex == tDragIndex)
				return true;
			
			// Dropping a slot onto itself has already returned success unchanged; both indices
			// must then lie within the deck's monsterId array.
			int tMaxIndex = tDackData.monsterId.Length - 1;
			
			if(PN_CommonUtility.RangeEqualOn(0, tDragIndex, tMaxIndex) == false) {
				Debug.LogWarning("Stack Over Flow! index is " + tDragIndex.ToString() + "! StackSize is " + tMaxIndex.ToString());
				return false;
			}
			
			if(PN_CommonUtility.RangeEqualOn(0, tIndex, tMaxIndex) == false) {
				Debug.LogWarning("Stack Over Flow! index is " + tIndex.ToString() + "! StackSize is " + tMaxIndex.ToString());
				return false;
			}
			
			// replace
			tDackData.monsterId[tDragIndex] = tDackData.monsterId[tIndex];
			// Swap example: slot 1 holds A and is dragged onto slot 4 holding B; slot 1 receives B
			// and slot 4 receives the dragged monster's id, A.
			tDackData.monsterId[tIndex] = mDragScreen.dragMonsterData.id;

            mDeckListView.GetCurrentDeckView().DrawDeckSprite(tDragIndex);
            mDeckListView.GetCurrentDeckView().DrawDeckSprite(tIndex);
            PN_SoundADX.PlaySE(PN_SoundADX.OK);

            return true;
		} // else if
		
        return false;
	} // DropFieldDeckProcessing
	
	
	/// <summary>
	/// A release on the monster list removes the dragged deck slot: identity "Deck2" sets slot 2 to
	/// -1 and erases its sprite. Drags that did not start in a deck slot are rejected.
	/// </summary>
	private bool DropFieldMonsterListProcessing (string tFieldName) {
		if (mDragScreen == null) {
			Debug.LogWarning("mDragScreen is null");
			return false;
		}
		
		string tIdentity = mDragScreen.GetIconIdentity();
		if (tIdentity.StartsWith("Deck") == false)
			return false;
		
		PN_P_DeckData tDeck = mDeckListView.GetCurrentDeckData();
        if (tDeck == null) {
			Debug.LogWarning("tDeck is null");
			return false;
		}
		
		string tString = tIdentity.Replace("Deck", string.Empty);
		
        int tIndex = 0;
		bool bParseSuccess = Int32.TryParse(tString, out tIndex);
		if(bParseSuccess == false) {
			Debug.LogWarning("IconIndex is Invalid. It's " + tString + "  From DropFieldMonsterListProcessing");
			return false;
		}
		
		int tMaxIndex = tDeck.monsterId.Length - 1;
		if(PN_CommonUtility.RangeEqualOn(0, tIndex, tMaxIndex) == false) {
			Debug.LogWarning("Stack Over Flow! index is " + tIndex.ToString() + "! StackSize is " + tMaxIndex.ToString());
			return false;
		}
		
		mDeckUpDate = true;
		tDeck.monsterId[tIndex] = -1;
        mDeckListView.GetCurrentDeckView().DeleteDeckSprite(tIndex);
        PN_SoundADX.PlaySE(PN_SoundADX.Cancel);

		return true;
	} // DropFieldMonsterListProcessing
	
	/// <summary>
	/// Returns the slot index from a "DeckN" drag identity, or -1 when the identity is not a deck
	/// slot or does not parse.
	/// </summary>
	private int GetIconIdentity () {
		string tIdentity = mDragScreen.GetIconIdentity();
		if (tIdentity.StartsWith("Deck") == false)
			return -1;
		
		string tString = tIdentity.Replace("Deck", string.Empty);
		
        int tIndex = 0;
		bool bParseSuccess = Int32.TryParse(tString, out tIndex);
		if(bParseSuccess == false) {
			return -1;
		}
		
		return tIndex;
	} // GetIconIdentity
	
	/// <summary>
	/// Deck scrolling is locked while dragging and unlocked on release. On release the drop field's
	/// name prefix picks the handler; the drag is ended either way, and the greyed set is rebuilt
	/// only after a successful drop.
	/// </summary>
	private void DeckMonsterControll () { // ドラッグの必要な処理をすべてかく。
		if (mDragScreen == null) {
            Debug.LogWarning("mDragScreen is null");
			return;
		}

        PN_DragScreen.eDRAG_STATUS tDragStatus = mDragScreen.dragStatus;
		
        if (tDragStatus == PN_DragScreen.eDRAG_STATUS.eDrag) {
            mDeckListView.SetUpScroll(false);
		} else if (tDragStatus == PN_DragScreen.eDRAG_STATUS.eRelease) {
            mDeckListView.SetUpScroll(true);
        }
        		
		if (tDragStatus != PN_DragScreen.eDRAG_STATUS.eRelease)
			return;
		
		// ここから下はリリースのときのみ
		string tFieldName = mDragScreen.dropFieldName;
		bool bResult = false;
		
		if (tFieldName.StartsWith ("DropField Deck")) { // MonsterList側 -> DeckView側へのドロップ
			bResult = DropFieldDeckProcessing (tFieldName);
		} else if (tFieldName.StartsWith ("DropField MonsterList")) { // DeckView側 -> MonsterList側へのドロップ
			bResult = DropFieldMonsterListProcessing (tFieldName);
		} else {
		} // else
		
		if (!bResult) {
			mDragScreen.DragTerminate ();
			return;
		}
		
		mDragScreen.DragTerminate ();
        SetGrayScaleDeckMonster();
	} // DeckMonsterControll


	/// <summary>
	/// Clears all greying, then greys every id in the current deck, including -1 for empty slots.
	/// </summary>
	private void SetGrayScaleDeckMonster() {
        PN_P_DeckData tDeck = mDeckListView.GetCurrentDeckData();
		mMonsterListView.ClearGrayScaleBoard();
		for (int i = 0; i < tDeck.monsterId.Length; ++i)
			mMonsterListView.SetGrayScaleBoard(tDeck.monsterId[i], true);
	} // SetGrayScaleDeckMonster
	


	/// <summary>
	/// Slot counts of 3 to 8 select entry (count - 3) of each table, and counts of 2 or less are
	/// forced to 3. Example: 5 slots use entry 2, so X starts at 66 plus half of (screen width -
	/// 960) and each slot is 180 wide. That gives slot starts 66, 246, 426 and so on, with 280-high
	/// fields whose left edges sit 38 to the left of each start.
	/// </summary>
	private void CreateDeckDropField () {
		mArPosX.Clear ();

		float [] tArViewSize = new float[] { 128, 92, 66, 86, 68, 62 };
		float [] tbaseWidthArray = new float[] { (300), (225), (180), (132), (119), (104) };
        int tDeckSlotCount = mCastleData.deckSlotCount;
		if (tDeckSlotCount <= 2) {
			Debug.LogWarning("deckSlotCount is Too Little. Count is " + tDeckSlotCount.ToString());
			tDeckSlotCount = 3;
		}
		
		float tbaseX = tArViewSize[tDeckSlotCount - 3] + (mPlayScreen.GetScreenSize().x - 960.0f)/2.0f;
		float tbaseY = tbaseWidthArray[tDeckSlotCount - 3];
		
		for (int i = 0; i < tDeckSlotCount; ++i) {
			mDragScreen.CreateDropField (tbaseX - (tbaseY - PN_Scene_0300_Deck.__DECK_SPRITE_VIEW_SIZE) / 2.0f,0.0f, tbaseY,
			                             280,
			                             "DropField Deck" + i.ToString(), "Deck");
			mArPosX.Add(tbaseX);
			tbaseX += tbaseY;
		}

        mDeckListView.ArPosX =  mArPosX;

	} // CreateDeckDropField
	
	
	
	
	/// <summary>
	/// True when no template slot is still -1.
	/// </summary>
	private bool IsAllEntryTemplate (ref Dictionary<string, int> tArTemplate) {
		foreach (KeyValuePair<string, int> a in tArTemplate) {
			if (a.Value == -1)
				return false;
		} // foreach
		
		return true;
	} // IsAllEntryTemplate
	
	/// <summary>
	/// True when the id already fills some slot; the escape passes use it so no monster is placed
	/// twice.
	/// </summary>
	private bool IsEntryTemplateMonsterFromId (ref Dictionary<string, int> tArTemplate, int tId) {
		foreach (KeyValuePair<string, int> a in tArTemplate) {
			if (a.Value == -1)
				continue;
			
			if (a.Value != tId)
				continue;
			
			return true;
		} // foreach
		
		return false;
	} // IsEntryTemplateMonsterFromId
	
	/// <summary>
	/// Builds an ordered set of empty slots keyed by prefix and battle type; the first four are H
	/// and the rest L. Example for 6 slots: H1, H2, H4, H3, L1, L2, all -1. Returns null when the
	/// count is outside the accepted range.
	/// </summary>
	private Dictionary<string, int> GetRecommendTemplate (int tSlotCount) {
		Dictionary<string, int> tArTemplateDictionary = new Dictionary<string, int>();
		
		int [] tArBattleTypeTemplate = new int[] { 1, 2, 4, 3, 1, 2, 4, 3, };
		int tMaxCount = tArBattleTypeTemplate.Length;
		if (!PN_CommonUtility.RangeEqualOn(0, tSlotCount, tMaxCount))
			return null;
		
		for (int i = 0; i < tSlotCount; ++i) {
			int tBateElement = tArBattleTypeTemplate[i];
			
			string tTemplatePreKey = "L";
			if (i < 4)
				tTemplatePreKey = "H";
			
			tArTemplateDictionary.Add (tTemplatePreKey + tBateElement.ToString(), -1);
		} // for
		
		return tArTemplateDictionary;
	} // GetRecommendTemplate
	
	
	
	/// <summary>
	/// The key is the prefix plus the monster's battle_type. A slot is filled only if that key
	/// exists and is still empty, so in a list sorted by score the first monster of each type wins.
	/// </summary>
	private bool SetUpTemplateSimple (ref Dictionary<string, int> tArTemplate, ref PN_P_MonsterData tMoster, string tBasekey) {
		string tKey = tBasekey + tMoster.master.battle_type;
		
		int tId = tMoster.id;
		
		// Dictionaryにテンプレートのキーがない
		if (!tArTemplate.ContainsKey (tKey))
			return false;
		
		// 既に溢れてるので、エスケープのルートに入るのを阻止する
		if (tArTemplate[tKey] != -1)
			return false; // そういうときは false返しておけー!!
		
		tArTemplate[tKey] = tId;
		
		return false;
	} // SetUpTemplateSimple

	/// <summary>
	/// The low list fills L-prefixed slots and the high list fills H-prefixed slots; every non-null
	/// monster is tried once.
	/// </summary>
	private bool SetUpTemplateStandard (ref Dictionary<string, int> tArTemplate, ref List<PN_P_MonsterData> tArMoster, bool tLowType) {
		if (tArTemplate == null || tArMoster == null)
			return false;
		
		string tKeyBase = "L";
		if (!tLowType)
			tKeyBase = "H";

		int tMonsterCount = tArMoster.Count;
		
		for (int i = 0; i < tMonsterCount; ++i) {
			PN_P_MonsterData tMoster = tArMoster[i];
			if (tMoster == null)
				continue;

			SetUpTemplateSimple (ref tArTemplate, ref tMoster, tKeyBase);
		} // foreach
		
		return true;
	} // SetUpTemplateStandard
	
	/// <summary>
	/// Puts the id into the first empty L slot in the dictionary's enumeration order; false when
	/// none is left.
	/// </summary>
	private bool EscapeEntryToLow (ref Dictionary<string, int> tArTemplate, int tId) {
		foreach (KeyValuePair<string, int> a in tArTemplate) {
			string tKey = a.Key.Substring(0, 1);
			if (tKey != "L")
				continue;
			
			if (a.Value != -1)
				continue;
			
			if (!tArTemplate.ContainsKey(a.Key))
				continue;

			tArTemplate[a.Key] = tId;
			return true;
		} // foreach
		return false;
	} // EscapeEntryToLow
	
	/// <summary>
	/// Same as EscapeEntryToLow, but only for H slots.
	/// </summary>
	private bool EscapeEntryToHigh (ref Dictionary<string, int> tArTemplate, int tId) {
		foreach (KeyValuePair<string, int> a in tArTemplate) {
			string tKey = a.Key.Substring(0, 1);
			if (tKey != "H")
				continue;
			
			if (a.Value != -1)
				continue;
			
			if (!tArTemplate.ContainsKey(a.Key))
				continue;
			
			tArTemplate[a.Key] = tId;
			return true;
		} // foreach
		return false;
	} // EscapeEntryToHigh


	/// <summary>
	/// Puts the id into the first empty slot of either prefix.
	/// </summary>
	private bool EscapeEntryGeneral (ref Dictionary<string, int> tArTemplate, int tId) {
		foreach (KeyValuePair<string, int> a in tArTemplate) {
			if (a.Value != -1)
				continue;
			
			if (!tArTemplate.ContainsKey(a.Key))
				continue;
			
			tArTemplate[a.Key] = tId;
			return true;
		} // foreach
		return false;
	} // EscapeEntryGeneral
	
	/// <summary>
	/// Second pass: low-cost monsters not yet placed, in score order, take remaining L slots.
	/// </summary>
	private bool EscapeEntryLowGroup (ref Dictionary<string, int> tArTemplate, ref List<PN_P_MonsterData> tArMoster) {
		int tMonsterCount = tArMoster.Count;
		
		for (int i = 0; i < tMonsterCount; ++i) {
			PN_P_MonsterData tMoster = tArMoster[i];
			if (tMoster == null)
				continue;
			
			int tId = tMoster.id;
			
			if (IsEntryTemplateMonsterFromId(ref tArTemplate, tId)) {
				continue;
			}
			
			EscapeEntryToLow (ref tArTemplate, tId);
		} // foreach
		
		return true;
	} // EscapeEntryLowGroup
	
	/// <summary>
	/// Second pass for H slots, taking unplaced monsters from the list it is given.
	/// </summary>
	private bool EscapeEntryHighGroup (ref Dictionary<string, int> tArTemplate, ref List<PN_P_MonsterData> tArMoster) {
		int tMonsterCount = tArMoster.Count;
		
		for (int i = 0; i < tMonsterCount; ++i) {
			PN_P_MonsterData tMoster = tArMoster[i];
			if (tMoster == null)
				continue;
			
			int tId = tMoster.id;
			
			if (IsEntryTemplateMonsterFromId(ref tArTemplate, tId)) {
				continue;
			}
			
			EscapeEntryToHigh (ref tArTemplate, tId);
		} // foreach
		
		return true;
	} // EscapeEntryHighGroup
	
	
	
	/// <summary>
	/// Last pass: any unplaced monster fills any empty slot, in list order.
	/// </summary>
	private bool EscapeEntryAll (ref Dictionary<string, int> tArTemplate, ref List<PN_P_MonsterData> tArMoster) {
		int tMonsterCount = tArMoster.Count;
		
		for (int i = 0; i < tMonsterCount; ++i) {
			PN_P_MonsterData tMoster = tArMoster[i];
			if (tMoster == null)
				continue;
			
			int tId = tMoster.id;
			
			if (IsEntryTemplateMonsterFromId(ref tArTemplate, tId)) {
				continue;
			}
			
			EscapeEntryGeneral (ref tArTemplate, tId);
		} // foreach
		
		return true;
	} // EscapeEntryAll
	
	private PN_P_MonsterData GetMonsterDataFromId (int tId) {
		int tCount = PN_P_MonsterData.list.Count;
		
		for (int i = 0; i < tCount; ++i) {
			PN_P_MonsterData md = PN_P_MonsterData.list[i];
			
			if (md == null)
				continue;
			
			if (md.id != tId)
				continue;
			
			return md;
		} // foreach
		
		return null;
	} // GetMonsterDataFromId
	
	/// <summary>
	/// True when the current deck already equals the template slot by slot, comparing deck slot i
	/// with the i-th template entry in enumeration order; lengths must match.
	/// </summary>
	private bool IsAllMuchinigCurrentDeckMonsterToTemplate (ref Dictionary<string, int> tTemplate) {
        PN_P_DeckData tDack = mDeckListView.GetCurrentDeckData();
		if (tDack == null)
			return false;
		
		int tDackMonsterCount = tDack.monsterId.Length;
		int tTemplateMonsterCount = tTemplate.Count;
		
		if (tDackMonsterCount != tTemplateMonsterCount)
			return false;
		
		int i = 0;
		
		foreach (KeyValuePair<string, int> a in tTemplate) {
			int tTemplateMonsterId = a.Value;
			int tDackMonsterId = tDack.monsterId[i];
			
			if (tTemplateMonsterId != tDackMonsterId)
				return false;
			
			++i;
		} // foreach
		
		return true;
	} // IsAllMuchinigCurrentDeckMonsterToTemplate
	
	/// <summary>
	/// Returns false and changes nothing when the template equals the current deck. Otherwise it
	/// empties every slot, gathers template monsters (null for an empty slot, unknown ids dropped),
	/// sorts them by summon cost and writes them from slot 0. A null in the sorted list leaves its
	/// slot empty.
	/// </summary>
	private bool EntryDeckFromTemplate (ref Dictionary<string, int> tTemplate) {
		if (tTemplate == null)
			return false;

		if (IsAllMuchinigCurrentDeckMonsterToTemplate(ref tTemplate)) {
			return false;
		}

        PN_P_DeckData tDack = mDeckListView.GetCurrentDeckData();
		if (tDack == null)
			return false;
		
		int tDackMonsterCount = tDack.monsterId.Length;
		
		for (int i = 0; i < tDackMonsterCount; ++i) {
			tDack.monsterId[i] = -1;
            mDeckListView.GetCurrentDeckView().DeleteDeckSprite(i);
		} // for
		
		List<PN_P_MonsterData> tSortList = new List<PN_P_MonsterData>();
		
		foreach (KeyValuePair<string, int> a in tTemplate) {
			if (a.Value == -1) {
				tSortList.Add (null);
				continue;
			}
			
			PN_P_MonsterData md = GetMonsterDataFromId(a.Value);
			if (md == null)
				continue;
			
			tSortList.Add (md);
		} // foreach
		
		// Sorts by master summon_cost ascending; a PN_ItemDataToFusion entry counts as cost 0.
		tSortList.Sort((PN_P_MonsterData p1, PN_P_MonsterData p2) => {
				int p1Cost = 0;
				int p2Cost = 0;
				
                if (p1 == null && p2 == null) {
                    return 0;
                }

				if (p1== null) {
					return 0;
				}
				
				if (p2 == null) {
					return -1;
				}


                PN_ItemDataToFusion tItemDataToFusion = p1 as PN_ItemDataToFusion;

                if (!(tItemDataToFusion is PN_ItemDataToFusion)) {
					p1Cost = p1.master.summon_cost;
				}
				
                tItemDataToFusion = p2 as PN_ItemDataToFusion;

                if (!(tItemDataToFusion is PN_ItemDataToFusion)) {
					p2Cost = p2.master.summon_cost;

				}
								return  p1Cost - p2Cost; });
		
		int tSlotIndex = 0;
		int tCount = tSortList.Count;
		for (int i = 0; i < tCount; ++i) {
			PN_P_MonsterData md = tSortList[i];
			if (md == null) {
				++tSlotIndex;
				continue;
			}
			
			tDack.monsterId[tSlotIndex] = md.id;
            mDeckListView.GetCurrentDeckView().DrawDeckSprite(tSlotIndex);
			++tSlotIndex;
		} // for
		
		mDragScreen.DragTerminate ();
		SetGrayScaleDeckMonster ();
		
		return true;
	} // EntryDeckFromTemplate
	
	
	
	/// <summary>
	/// Splits owned monsters by summonCost: above the castle's soul max goes to tArCost, above 100
	/// + max/5 to high, the rest to low, and tArness keeps all of them. Example: max 200 gives a
	/// threshold of 140, so cost 150 is high and cost 250 lands in tArCost. Lists are sorted by
	/// recommendScore, highest first.
	/// </summary>
	private void RecommendTeaming () {
		List<PN_P_MonsterData> tArLow = new List<PN_P_MonsterData>();
        List<PN_P_MonsterData> tArHigh = new List<PN_P_MonsterData>();
        List<PN_P_MonsterData> tArCost = new List<PN_P_MonsterData>();
		List<PN_P_MonsterData> tArness = new List<PN_P_MonsterData>();
		
        PN_P_CastleData tCastleData = PN_P_CastleData.GetByLevel(PN_Player.playerLevel);

        int nMaxGriSummonLimit = 100;
        float fRatio = 1 / 5.0f;

        int nMaxCastleSummonLimit = tCastleData.GetsoulMaxPoint();
        float nMaxLimit = nMaxGriSummonLimit + nMaxCastleSummonLimit * fRatio;

        foreach (PN_P_MonsterData md in PN_P_MonsterData.list) {
            tArness.Add(md);
            if (md.summonCost > nMaxCastleSummonLimit) {
                tArCost.Add(md);
                continue;
            }

            if (md.summonCost > nMaxLimit) {
                tArHigh.Add(md);
                continue;
            }

            tArLow.Add(md);
		} // foreach

        tArness.Sort((a, b) => {
            return(b.recommendScore - a.recommendScore);

        });
		tArLow.Sort ((a, b) => {
			return (b.recommendScore - a.recommendScore);
		});
		
        tArHigh.Sort ((a, b) => {
			return (b.recommendScore - a.recommendScore);
		});
		
        int tDeckSlotCount = mCastleData.deckSlotCount;
		Dictionary<string, int> tTemplate = GetRecommendTemplate (tDeckSlotCount);
		// An out-of-range slot count yields no template, and the deck and change flag stay
		// untouched.
		if (tTemplate == null)
			return;

        mDeckUpDate = true;

        // First pass: one monster per battle type, low-cost monsters for L slots and high-cost
        // ones for H slots.
        SetUpTemplateStandard (ref tTemplate, ref tArLow, true);
        SetUpTemplateStandard (ref tTemplate, ref tArHigh, false);
		
		bool bIsAllEntry = IsAllEntryTemplate (ref tTemplate);
		if (bIsAllEntry) {
			EntryDeckFromTemplate (ref tTemplate);
            GC.Collect();
			return;
		} // if
		
		
		// 足りないので、無理やり足していこう...
		EscapeEntryLowGroup (ref tTemplate, ref tArLow);
		// The H pass draws from every owned monster, so cost-overrun ones can fill H slots here.
		EscapeEntryHighGroup (ref tTemplate, ref tArness);
		
		bIsAllEntry = IsAllEntryTemplate (ref tTemplate);
		if (bIsAllEntry) {
			EntryDeckFromTemplate (ref tTemplate);
            GC.Collect();
			return;
		} // if
		
		
		// Whatever stays -1 after this pass remains an empty slot in the written deck.
		EscapeEntryAll (ref tTemplate, ref tArness);
		
		EntryDeckFromTemplate(ref tTemplate);
        GC.Collect();
		
		return;
	} // RecommendTeaming


	/// <summary>
	/// Copies id, leaderIndex, name and a fresh monsterId array, so slot edits do not touch the
	/// saved decks until UpdateDeckData.
	/// </summary>
	private void CopyDeckData () {
		
		int tMax = PN_Scene_0300_Deck.__DECK_MAX;

		for (int i = 0; i < tMax; ++i) {
            PN_P_DeckData tData = new PN_P_DeckData();

            PN_P_DeckData tMainData = PN_P_DeckData.list[i];
            tData.id = tMainData.id;
            tData.leaderIndex = tMainData.leaderIndex;
            tData.name = tMainData.name;

            tData.monsterId = new int[__DECK_MONSTER_MAX];
            for (int j = 0; j < __DECK_MONSTER_MAX; ++j) {
                tData.monsterId[j] = tMainData.monsterId[j];
            } // for

            mTemporaryDeckData.Add(tData);
		} // for // でっく
	} // CopyDeckData

	/// <summary>
	/// Records the currently shown deck as the player's active deck, then copies every working deck
	/// back field by field.
	/// </summary>
	private void UpdateDeckData () {
        PN_Player.currentDeckNo = mDeckListView.GetCurrentDeckNo();
        for (int i = 0; i < PN_Scene_0300_Deck.__DECK_MAX; ++i) {
			PN_P_DeckData tTempData = mTemporaryDeckData[i];
			PN_P_DeckData tMainData = PN_P_DeckData.list[i];

            tMainData.id = tTempData.id;
            tMainData.leaderIndex = tTempData.leaderIndex;
            tMainData.name = tTempData.name;
			
			for (int j = 0; j < __DECK_MONSTER_MAX; ++j) {
				tMainData.monsterId[j] = tTempData.monsterId[j];
			} // for
		} // for - UpdateDeckData
	} // UpdateDeckData
	
	
	/// <summary>
	/// Returns false when any non-null name makes IsOpenInvalidNameWindow true; a null list counts
	/// as valid.
	/// </summary>
	private bool IsIncludeSurrogateStringArray (ref List<string> tList) {
		if (tList == null)
			return true;
		
		int tMax = tList.Count;
		for (int i = 0; i < tMax; ++i) {
			string tString = tList[i];
			if (tString == null)
				continue;
			
			if (!PN_CommonUtility.IsOpenInvalidNameWindow(tString)) {
				continue;
			}
			
			return false;
		} // for
		
		return true;
	} // IsIncludeSurrogateStringArray
	
	/// <summary>
	/// Saves tutorial data first if the tutorial is unfinished. It then sends all decks with their
	/// names, waits for that, sends the active deck number and waits again. Only then does it set
	/// MyFarm, which OnFixedUpdate turns into the fade-out, reload unit deck sprite data and hide
	/// the loading icon.
	/// </summary>
	private IEnumerator IE_NetDeckUpdateAPI () {
        PN_UI_NetworkLoadingIcon.Show();

		if (!PN_TutorialManager.Instance.isTutorialFinished) {
			yield return mRoot.StartCoroutine (PN_TutorialManager.Instance.IE_SaveTutorialData ());
		}

        JSONArray tNameArray = mDeckListView.GetNameArray();
		JSONArray tNetDeckList = PN_P_DeckData.GetNetDataAll ();

		PN_NetDeckAPI tNetDeckAPI = new PN_NetDeckAPI();
		tNetDeckAPI.Update (tNetDeckList, tNameArray);
		yield return mRoot.StartCoroutine (PN_Network.IE_ConnectNetwork (mRoot));
		

		tNetDeckAPI.UpdateActiveDeck (PN_Player.currentDeckNo);
		
		yield return mRoot.StartCoroutine (PN_Network.IE_ConnectNetwork (mRoot));
		
		mNextScene = PN_SceneManager.SCENE.MyFarm;

        PN_SpriteDataPool.LoadUnitDeckData();

        PN_UI_NetworkLoadingIcon.Hide();
	} // IE_NetDeckUpdateAPI
} // PN_Scene_0300_Deck
