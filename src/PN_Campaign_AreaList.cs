/*
 * Builds and drives a slide-up area selection menu for the campaign scene. It has a pull tab at
 * the bottom, a semi-transparent black backdrop, and a board holding a horizontally scrolling area
 * list plus Back and NewStage buttons. Create must run first: it builds the view tree, attaches a
 * PN_Campaign_AreaScrollView and leaves the menu closed. Opening and closing play the board's
 * "OpenMenu" and "CloseMenu" motions, and mStateOpen changes only in OnMotionFinishDelegate once a
 * motion ends. Tapping an area panel blocks owner input, moves the scroll icon, then reports the
 * id through mOnAreaListDelegate, while IE_PlayUnlockAreaAnim replays clear and unlock effects
 * using ids remembered in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// エリア選択
public class PN_Campaign_AreaList
{
  private const string NEW_ICON_AREA_STATE = "AreaList_NewIconAreaState"; // NewIconコンポーネントのstate

  /// <summary>
  /// Receives either the parsed identity of a tapped panel, after the icon move finishes, or
  /// PN_P_AreaData.GetNewAreaId() from the NewStage button.
  /// </summary>
  public delegate void OnAreaListDelegate(int tId);
  public delegate void OnOpenSlideMenuDelegate();
  public delegate void OnCloseSlideMenuDelegate();

  private ZUIScreen mAreaListScreen;
  private ZUIImage mBlackScreen;
  private ZUIImage mMenuBoard;
  private PN_Button mMenuTab;
  private PN_Button mTabButton;

  /// <summary>
  /// Filled in creation order: the title panel first, then one panel per area. The title panel is
  /// initialized with null data, and IE_PlayUnlockAreaAnim uses a null areaData to skip it.
  /// </summary>
  private List<PN_CampaignAreaPanel> mCampaignAreaPanels = new List<PN_CampaignAreaPanel>();

  /// <summary>
  /// Becomes true only when the open motion finishes and false only when the close motion finishes.
  /// While a motion plays, it still holds the previous value.
  /// </summary>
  private bool mStateOpen = false;

  // Delegate
  private OnAreaListDelegate mOnAreaListDelegate;
  private OnOpenSlideMenuDelegate mOnOpenSlideMenuDelegate;
  private OnCloseSlideMenuDelegate mOnCloseSlideMenuDelegate;

  private PN_Scene_0200_Campaign mOwner;
  public PN_Button menuTab { get { return mMenuTab; } }

  PN_Campaign_AreaScrollView mAreaScrollView;

  private ZUIView mStageView;

  /// <summary>
  /// エリア選択時の通知
  /// </summary>
  public OnAreaListDelegate onAreaListDelegate { get { return mOnAreaListDelegate; } set { mOnAreaListDelegate = value; } }

  // エリア選択通知の設定
  public void SetOnAreaListDelegate(OnAreaListDelegate tOnAreaListDelegate)
  {
    // Writes the same field that Create fills from tDelegate, so calling this after Create
    // replaces the area selection callback.
    onAreaListDelegate = tOnAreaListDelegate;
  }

  // エリアリスト作成
  public void Create(PN_Scene_0200_Campaign tOwner, ZUIView tParent, int tCameraDepth, OnAreaListDelegate tDelegate, OnOpenSlideMenuDelegate tOpenDelegate, OnCloseSlideMenuDelegate tCloseDelegate, ZUIScreen tScreen)
  {
    mOwner = tOwner;       

    mOnAreaListDelegate = tDelegate;
    mOnOpenSlideMenuDelegate = tOpenDelegate;
    mOnCloseSlideMenuDelegate = tCloseDelegate;

    mStageView = tParent;

    // エリアリスト用Screen
    mAreaListScreen = tParent.AddView<ZUIScreen>("AreaListScreen");

    // 画面サイズを設定する
    mAreaListScreen.SetSize(PN_SceneManager.GetPlayScreenSize());
    // Overwritten at the end of Create by SetCameraDepth(tCameraDepth).
    mAreaListScreen.cameraDepth = 50.0f;
    mAreaListScreen.targetLayerEnabled = true;
    mAreaListScreen.SetBackgroundColor(0x00000000);
    mAreaListScreen.interaction.throwToParent = false;

    // 半透明の黒背景
    mBlackScreen = mAreaListScreen.AddView<ZUIImage>("BlackScreen");
    mBlackScreen.AlignmentLeftTop();
    mBlackScreen.AnchorLeftTop();
    mBlackScreen.SetSize(mAreaListScreen.GetSize());
    mBlackScreen.SetDepth(-0.1f);
    // The fade coroutines later drive this view's alpha between 0 and 1 with SetAlpha.
    mBlackScreen.SetColor(0x88000000);
    mBlackScreen.interaction.enabled = true;
    mBlackScreen.SetVisible(true);
    // Any press on the backdrop goes to OnPressDelegateClose, which closes the menu only when it
    // is open.
    mBlackScreen.SetOnPressDelegate(OnPressDelegateClose);

    mMenuTab = mAreaListScreen.AddView<PN_Button>();
    mMenuTab.depth = -1;
    mMenuTab.SetOnClickDelegate(OnClickDelegateTab);
    // OnClickDelegateTab and OnFlickDelegateTab compare the pointer name with "MenuTab", so this
    // name must stay in step with those checks.
    mMenuTab.name = "MenuTab";
    mMenuTab.se = -1;
    mMenuTab.AlignmentCenterBottom();
    mMenuTab.AnchorCenterBottom();
    mMenuTab.SetTexture((Texture)PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaAndStage", "menu", typeof(Texture2D)));
    mMenuTab.interaction.SetEnabled(true);
    mMenuTab.state[0].SetScale(1, 1);
    mMenuTab.state[1].SetScale(1, 1);
    mMenuTab.state[2].SetScale(1, 1);
    // A flick on the tab also opens the menu, through the same path as a click.
    mMenuTab.SetOnFlickDelegate(OnFlickDelegateTab);
    mMenuTab.SetTutorialThresold(eTutorialStatus.ClearFirstBattle);

    // BoadTab
    ZUIImage image = mMenuTab.AddView<ZUIImage>("MenuTriangleUpTab");
    image.AlignmentCenterTop();
    image.AnchorCenterTop();
    image.SetTexture((Texture)PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", "ｔriangle", typeof(Texture2D)));
    image.SetLocation(0, -15);
    image.SetDepth(-1);

    // エリア選択メニュー
    mMenuBoard = mAreaListScreen.AddView<ZUIImage>("MenuBoard");
    mMenuBoard.AlignmentCenterBottom();
    mMenuBoard.AnchorCenterBottom();
    mMenuBoard.SetTexture((Texture)PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", "base_arealist", typeof(Texture2D)));
    // The closed resting position. The open motion moves the board by -290 to y 0, and the close
    // motion moves it by +290 back here.
    mMenuBoard.SetLocation(0, 290);
    mMenuBoard.SetDepth(-1);
    mMenuBoard.SetSize(1136, 504);
    mMenuBoard.interaction.enabled = true;
    mMenuBoard.interaction.throwToParent = false;

    // アニメーション作成して登録
    mMenuBoard.transition.SetOnFinishDelegate(OnMotionFinishDelegate);

    // 開くモーション
    ZUIMotion openMotion = ScriptableObject.CreateInstance<ZUIMotion>();
    openMotion.delay = 0;
    openMotion.duration = 0.1f;
    openMotion.repeat = 0;
    openMotion.location.enabled = true;
    openMotion.location.start = new Vector2(0.0f, 0.0f);
    // Example: starting at y 290, this end offset of -290 lands the board at 0, which matches the
    // SetLocation(0, 0) snap when "OpenMenu" finishes.
    openMotion.location.end = new Vector2(0.0f, -290);
    openMotion.location.place = ZUIPlace.RelativeAndReplace;
    openMotion.location.curve = ZUICurve.EaseOut;

    mMenuBoard.transition.Add("OpenMenu", openMotion);

    // 閉じるモーション
    ZUIMotion closeMotion = ScriptableObject.CreateInstance<ZUIMotion>();
    closeMotion.delay = 0;
    closeMotion.duration = 0.1f;
    closeMotion.repeat = 0;
    closeMotion.location.enabled = true;
    closeMotion.location.start = new Vector2(0.0f, 0.0f);
    closeMotion.location.end = new Vector2(0.0f, 290);
    closeMotion.location.place = ZUIPlace.RelativeAndReplace;
    closeMotion.location.curve = ZUICurve.EaseOut;

    mMenuBoard.transition.Add("CloseMenu", closeMotion);

    // タブボタン
    mTabButton = mMenuBoard.AddView<PN_Button>("MenuTabButton", "None");
    mTabButton.depth = -0.1f;
    mTabButton.SetOnClickDelegate(OnClickDelegateTab);
    mTabButton.se = -1;
    mTabButton.AlignmentCenterTop();
    mTabButton.AnchorCenterTop();
    mTabButton.SetSize(mMenuTab.GetSize());
    mTabButton.SetColor(0xffffffff);
    mTabButton.interaction.enabled = true;

    // ここから UpperScreen
    // 上の方のスクリーン
    ZUIScreen breakFormationScreen = mMenuBoard.AddView<ZUIScreen>("Upper Screen");
    breakFormationScreen.AlignmentCenterTop();
    breakFormationScreen.AnchorCenterTop();
    breakFormationScreen.SetSize(tParent.size);
    breakFormationScreen.cameraDepth = 50.0f;
    breakFormationScreen.targetLayerEnabled = true;
    breakFormationScreen.SetScale(0.9f);
    breakFormationScreen.SetBackgroundColor(0x00000000);

    // ここから LowerScreen
    // 下の方のスクリーン
    ZUIScreen lowerScreen = mMenuBoard.AddView<ZUIScreen>("Bottom Screen");
    lowerScreen.AlignmentCenterBottom();
    lowerScreen.AnchorCenterBottom();
    lowerScreen.SetSize(tParent.size);
    lowerScreen.cameraDepth = 50.0f;
    lowerScreen.targetLayerEnabled = true;
    lowerScreen.SetBackgroundColor(0x00000000);

    // 戻るボタン作成して登録
    PN_Button buttonBack = lowerScreen.AddView<PN_Button>("Back Button");
    buttonBack.depth = lowerScreen.GetDepth();
    buttonBack.SetOnClickDelegate(OnClick);
    buttonBack.se = PN_SoundADX.Cancel;
    buttonBack.SetTexture((Texture)PN_Resources.Load("TextureNew/00.common/UI/btn/", "back_btn", typeof(Texture2D)));
    buttonBack.SetLocationX(4);
    buttonBack.AlignmentLeftBottom();
    buttonBack.AnchorLeftBottom();
    // OnClick branches on the identities "Back" and "NewStage", so these strings must match its
    // checks.
    buttonBack.SetIdentity("Back");
    buttonBack.SetColliderScale(1.4f);

    // NewStageに飛ばすボタン
    PN_Button buttonNewStage = lowerScreen.AddView<PN_Button>("NewStage Button");
    buttonNewStage.depth = lowerScreen.GetDepth();
    buttonNewStage.SetOnClickDelegate(OnClick);
    buttonNewStage.se = PN_SoundADX.OK;
    buttonNewStage.SetTexture((Texture)PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", "btn_lastarea", typeof(Texture2D)));
    buttonNewStage.SetLocationX(-4);
    buttonNewStage.AlignmentRightBottom();
    buttonNewStage.AnchorRightBottom();
    buttonNewStage.SetIdentity("NewStage");
    buttonNewStage.SetColliderScale(1.4f);

    // スクロールリスト の作成処理追加
    CreateScrollList();    

    // 閉じた状態にする
    mStateOpen = false;
    mTabButton.interaction.enabled = true;
    // Closed state: the tab is visible, and the board and backdrop stay inactive until OpenMenu.
    mMenuBoard.SetActive(false);
    mBlackScreen.SetActive(false);

    // カメラDepth設定
    SetCameraDepth(tCameraDepth);
  }

  // エリアリスト消す
  public void Destroy()
  {
    // Every view here, including the scroll object parented to mMenuBoard, sits under
    // mAreaListScreen. Destroying that one object removes the whole menu, and calling this before
    // Create does nothing.
    if (mAreaListScreen != null)
    {
      Object.DestroyImmediate(mAreaListScreen.gameObject);
    }
  }

  // カメラDepth設定
  public void SetCameraDepth(int tDepth)
  {
    mAreaListScreen.cameraDepth = tDepth;
  }

  // 表示状態にする
  private void OpenMenu()
  {
    // mStateOpen is not set here but when "OpenMenu" finishes. The fade runs on the
    // PN_SceneManager instance, not on this object.
    mMenuTab.SetActive(false);
    mMenuBoard.SetActive(true);
    mBlackScreen.SetActive(true);
    PN_SceneManager.GetInstance().StartCoroutine(IE_BlackScreenScreenFadeIn());
    mMenuBoard.transition.Play("OpenMenu");
  }

  // 非表示状態にする
  public void CloseMenu()
  {
    // Does nothing when the menu is not open. Deactivating the board and backdrop waits until the
    // "CloseMenu" motion finishes.
    if (mStateOpen == true)
    {
      PN_SceneManager.GetInstance().StartCoroutine(IE_BlackScreenScreenFadeOut());
      mMenuBoard.transition.Play("CloseMenu");
    }
  }

  // BlackScreenFadeout
  private IEnumerator IE_BlackScreenScreenFadeOut()
  {
    // フェード時間
    float tTime = 0.3f;
    // The 0.3 s fade outlasts the 0.1 s board motions, so the close motion's finish deactivates
    // the backdrop while this fade is still running.
    float tElapsedTime = 0;
    while (true)
    {
      if (tElapsedTime >= tTime)
      {
        // 0 alphaを代入していく
        mBlackScreen.SetAlpha(0.0f);
        break;
      }
      // Example: at 0.15 s elapsed, Lerp(1, 0, 0.5) gives alpha 0.5. Once elapsed reaches 0.3 s,
      // alpha is set to exactly 0.
      mBlackScreen.SetAlpha(Mathf.Lerp(1.0f, 0.0f, tElapsedTime / tTime));
      tElapsedTime += Time.deltaTime;
      yield return null;
    }
  }

  // BlackScreenFadein
  private IEnumerator IE_BlackScreenScreenFadeIn()
  {
    // フェード時間
    float tTime = 0.3f;
    float tElapsedTime = 0;
    while (true)
    {
      if (tElapsedTime >= tTime)
      {
        // 1 alphaを代入していく
        mBlackScreen.SetAlpha(1.0f);
        break;
      }
      // Mirror of the fade-out: at 0.15 s alpha is 0.5, and once 0.3 s is reached alpha is set to
      // exactly 1.
      mBlackScreen.SetAlpha(Mathf.Lerp(0.0f, 1.0f, tElapsedTime / tTime));
      tElapsedTime += Time.deltaTime;
      yield return null;
    }
  }

  // タブをクリックした時
  private void OnClickDelegateTab(ZUIPointer p)
  {
    // Only Free-state pointers act, and only while the owner accepts input.
    if (p.state != ZUIInteractiveState.Free)
    {
      return;
    }

    if (!mOwner.isInputEnabled)
    {
      return;
    }

    // クエスト名
    if (p.name == "MenuTab")
    {
      // 閉じた状態な時
      if (mStateOpen == false)
      {
        // The owner is notified before the menu opens. Create must have received a non-null open
        // delegate, since it is called without a check.
        mOnOpenSlideMenuDelegate();
        OpenMenu();
      }
    }
    else if (p.name == "MenuTabButton")
    {
      // 開いた状態の時
      if (mStateOpen == true)
      {

        // The tab button on the open board is the click path that closes the menu.
        CloseMenu();
      }
    }
  }

  /// <summary>
  /// Unlike the click handler, this does not check the pointer state. It only ever opens the menu.
  /// </summary>
  private void OnFlickDelegateTab(ZUIPointer p)
  {
    if (!mOwner.isInputEnabled)
    {
      return;
    }

    if (p.name == "MenuTab")
    {
      // 閉じた状態な時
      if (mStateOpen == false)
      {
        mOnOpenSlideMenuDelegate();
        OpenMenu();
      }
    }
  }

  // 黒背景を押した時
  void OnPressDelegateClose(ZUIPointer tPointer)
  {
    if (!mOwner.isInputEnabled)
    {
      return;
    }

    if (tPointer.state != ZUIInteractiveState.Free)
    {
      return;
    }

    // The name check limits closing to presses on the backdrop itself.
    if (tPointer.name == "BlackScreen" && mStateOpen)
    {
      CloseMenu();
    }
  }

  // 画面の動ききて終わったときに
  void OnMotionFinishDelegate(ZUITransition t)
  {
    // The close motion finishes by restoring the closed layout, resetting the board to y 290 for
    // the next open, and then notifying the owner through the close delegate.
    if (t.motionName == "CloseMenu")
    {
      mMenuTab.SetActive(true);
      mMenuBoard.SetActive(false);
      mMenuBoard.SetLocation(0, 290);
      mBlackScreen.SetActive(false);
      mStateOpen = false;

      // 閉じるとき
     mOnCloseSlideMenuDelegate();
    }
    else if (t.motionName == "OpenMenu")
    {
      // Snaps the board to its exact open position and only now marks the menu open.
      mMenuBoard.SetLocation(0, 0);
      mStateOpen = true;
    }
  }

  // エリアパネルがクリックされた時
  private void OnClickDelegate(ZUIPointer p)
  {
    if (p.state != ZUIInteractiveState.Free)
    {
      return;
    }

    if (!mOwner.isInputEnabled)
    {
      return;
    }

    // p.identity must be an integer string, or int.Parse throws. inputForceBlock stays true until
    // IE_PushAreaPanel has moved the icon to this index; that coroutine then clears the block and
    // passes the same value to mOnAreaListDelegate.
    int tIndex = int.Parse(p.identity);

    // タップ操作禁止
    mOwner.inputForceBlock = true;

    // リスト更新
    mOwner.mRoot.StartCoroutine(IE_PushAreaPanel(tIndex));
  }

  // 位置情報が動いた時
  private IEnumerator IE_PushAreaPanel (int tId)
  {
    // Iconを指定のエリアまで移動させる
    yield return PN_SceneManager.GetInstance().StartCoroutine(mAreaScrollView.IE_MoveIconByIndex(tId));

    // タップ操作解除
    mOwner.inputForceBlock = false;

    // ページが呼ばれたことの通知
    mOnAreaListDelegate(tId);
  }

  // 条件でボタン押されて行動
  private void OnClick(ZUIPointer p)
  {
    if (p.state != ZUIInteractiveState.Free)
    {
      return;
    }

    if (!mOwner.isInputEnabled)
    {
      return;
    }

    // Back closes only an open menu. The NewStage check below is a separate if and reports the
    // newest area id without closing the menu.
    if (p.identity.Equals("Back") == true)
    {
      if (mStateOpen == true)
      {
        CloseMenu();
      }
    }

    if (p.identity.Equals("NewStage") == true)
    {
      mOnAreaListDelegate(PN_P_AreaData.GetNewAreaId());
    }
  }

  // スクロールリストを作成
  private void CreateScrollList ()
  {
    // The scroll view component lives on its own GameObject parented to the board, so it is
    // destroyed along with the board.
    GameObject ScrollViewObject = new GameObject("Scroll Object");
    ScrollViewObject.AddComponent<PN_Campaign_AreaScrollView>();
    ScrollViewObject.transform.parent = mMenuBoard.transform;

    PN_Campaign_AreaScrollView tPNAreaScrollView = ScrollViewObject.GetComponent<PN_Campaign_AreaScrollView>();
    mAreaScrollView = tPNAreaScrollView;

    // 各エリアのデータ、位置パネル作成
    int tAreaNum = PN_P_AreaData.hash.Count;
    // List viewport size, spacing between items and item scale, all passed to Init with the
    // player's current area number.
    Vector2 tAreaListScrollViewSize = new Vector2(394.0f, 274.0f);
    int tAreaItemSpaceX = 328;
    float tAreaItemScale = 0.8f;
    int tCurrentAreaId = PN_Player.currentAreaNo;

    // エリアのまとまりを表すスクリーン
    ZUIScreen tScrollScreen = mMenuBoard.AddView<ZUIScreen>("Scroll Screen", "2D");
    tScrollScreen.AlignmentCenterTop();
    tScrollScreen.AnchorCenterTop();
    tScrollScreen.SetSize(mAreaListScreen.size.x, 336.0f);
    tScrollScreen.SetLocation(0.0f, 70.0f);
    tScrollScreen.colorFill = false;
    tScrollScreen.cameraDepth = 50.0f;
    tScrollScreen.targetLayerEnabled = true;
    tScrollScreen.SetBackgroundColor(0x00000000);
    tScrollScreen.interaction.throwToParent = false;

    //ScrollViewの上方に配置する数字Viewのスクリーン
    ZUIScreen aboveScreen = mMenuBoard.transform.Find("Upper Screen").GetComponent<ZUIScreen>();
    ZUIView picBoard = aboveScreen.AddView<ZUIView>("Pic Board");
    picBoard.AlignmentCenterBottom();
    picBoard.AnchorCenterBottom();
    picBoard.SetLocation(0.0f, -130.0f);


    // One page background per area, 30 apart. Example: with 4 areas the markers sit at x 0, 30, 60
    // and 90, tMarkerX ends at 120, and the board width becomes 90. With no areas, the width
    // passed is -30.
    int tMarkerX = 0;
    for (int i = 0; i < tAreaNum; i++) 
    {
      // 各エリアの背景画像
      ZUIImage picBack = picBoard.AddView<ZUIImage>("Pic Back_" + i);
      picBack.AlignmentLeftCenter();
      picBack.AnchorCenter();
      picBack.identity = "Pic Back_" + i;
      picBack.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", "page_base_1", typeof(Texture)) as Texture);
      picBack.SetLocation(tMarkerX, 0);
      picBack.SetDepth(-10.0f);
      tMarkerX = tMarkerX + 30;
    }
    //エリアごとの番号View
    picBoard.SetSize(tMarkerX - 30, 100);

    // 初期化
    int tAreaIndex = 0;
    // The callback looks up items named "Item-N" under the scroll screen. Item-0 gets the title
    // panel, and each following item gets one area panel in PN_P_AreaData.hash enumeration order.
    tPNAreaScrollView.Init(tScrollScreen, aboveScreen, tAreaNum, tAreaListScrollViewSize, tAreaItemSpaceX, tAreaItemScale, tCurrentAreaId, () => 
    {
      // タイトル
      ZUIView tTitleView = tScrollScreen.transform.Find("ScrollView/- ContentView/Item-" + tAreaIndex).GetComponent<ZUIView>();
      PN_CampaignTitleOpPanel tOpPanel = tTitleView.AddView<PN_CampaignTitleOpPanel>("OpPanel");
      tOpPanel.AlignmentCenter();
      tOpPanel.AnchorCenter();
      tOpPanel.Initialize(null, OnClickDelegate, null, null);
      mCampaignAreaPanels.Add(tOpPanel);

      tAreaIndex++;

      foreach (var tValue in PN_P_AreaData.hash)
      {
        PN_P_AreaData tPAreaData = tValue.Value;

        // tAreaIndex advances only when a matching item exists. After a lookup fails, every later
        // area retries the same index.
        if (null != tScrollScreen.transform.Find("ScrollView/- ContentView/Item-" + tAreaIndex))
        {
          ZUIView tView = tScrollScreen.transform.Find("ScrollView/- ContentView/Item-" + tAreaIndex).GetComponent<ZUIView>();

          PN_CampaignAreaPanel tCampaignAreaPanel = tView.AddView<PN_CampaignAreaPanel>("Area1");
          tCampaignAreaPanel.AlignmentCenter();
          tCampaignAreaPanel.AnchorCenter();
          tCampaignAreaPanel.Initialize(tPAreaData, OnClickDelegate, mStageView, mAreaListScreen);
          mCampaignAreaPanels.Add(tCampaignAreaPanel);

          tAreaIndex++;
        }

      }
    } );
  }
  
  // クリアしたエリア、解放されたエリアを演出付きで表示
  public IEnumerator IE_PlayUnlockAreaAnim()
  {
    // スクロールを外す
    mAreaScrollView.scrollView.scrollingEnabled = false;

    // 自身を表示
    OpenMenu();

    // 本来ならwaitは必要ないが、自動化するときに邪魔になるので必要
    yield return new WaitForSeconds(0.1f);

    // クリアしたエリア
    int tLastClearAreaId = PlayerPrefs.GetInt("CLEAR_AREA_ANIM_ID_KEY");

    // PlayerPrefs.GetInt returns 0 for a missing key. Example: stored clear id 3 and last cleared
    // area 4 mean panels 1 to 3 are skipped, panel 4 plays and 4 is stored, and the next run skips
    // it.
    PN_P_AreaData tAreaData = PN_P_AreaData.GetLastClearAreaData();

    foreach(var tPanel in mCampaignAreaPanels)
    {
      // タイトルパネルはスルー
      if (null == tPanel.areaData)
      {

      }
      // 既にクリア演出済みならスルー
      else if (tPanel.areaData.masterId <= tLastClearAreaId)
      {

      }
      // 直近クリアしたエリアがなければスルー
      else if (null == tAreaData)
      {

      }
      // クリアしたエリアなら再生して記録
      else if (tPanel.areaData.masterId == tAreaData.masterId)
      {
        // Each effect runs to completion before the loop continues.
        yield return PN_SceneManager.GetInstance().StartCoroutine(tPanel.IE_PlayClearAnim());

        // Only the first matching panel plays, then its id is stored as the new high mark.
        PlayerPrefs.SetInt("CLEAR_AREA_ANIM_ID_KEY", tPanel.areaData.masterId);

        break;
      }
    }

    // 解放されたエリア
    int tNewId = PN_P_AreaData.GetNewAreaId();

    // 次のエリアがまだなら終了
    if (1 == tNewId)
    {
      // Each early exit re-enables scrolling. The menu opened above stays open.
      mAreaScrollView.scrollView.scrollingEnabled = true;
      yield break;
    }

    // Unlock effects use their own high mark, separate from the clear key.
    int tLastUnlockId = PlayerPrefs.GetInt("UNLOCK_AREA_ANIM_ID_KEY");

    // 演出記録済みなら終了
    if (tNewId <= tLastUnlockId)
    {
      mAreaScrollView.scrollView.scrollingEnabled = true;
      yield break;
    }

    // Iconの移動が終わってから再生
    yield return PN_SceneManager.GetInstance().StartCoroutine(mAreaScrollView.IE_MoveRightIcon()); 

    // The icon moves right first; then only the panel whose id equals the new area id plays its
    // unlock effect.
    foreach (var tPanel in mCampaignAreaPanels)
    {
      // タイトルパネルはスルー
      if (null == tPanel.areaData)
      {

      }
      // 既にロック解除演出済みならスルー
      else if (tPanel.areaData.masterId <= tLastUnlockId)
      {

      }
      else if (tPanel.areaData.masterId == tNewId)
      {
        yield return PN_SceneManager.GetInstance().StartCoroutine(tPanel.IE_PlayUnlockAnim());

        // Stores the id so later calls exit early at the tNewId check.
        PlayerPrefs.SetInt("UNLOCK_AREA_ANIM_ID_KEY", tPanel.areaData.masterId);

        break;
      }
    }

    // スクロール解除
    mAreaScrollView.scrollView.scrollingEnabled = true;
  }
}
