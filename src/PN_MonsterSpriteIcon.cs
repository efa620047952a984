/*
 * Places a monster's animated sprite in a container view and wires that view for press-and-hold
 * dragging and tap-to-detail. One of the Create overloads must run before the Set methods, which
 * use the container's interaction. A press records the time, and a press held longer than dragTime
 * hands the monster and its identity to the shared drag screen. A tap opens a scrolling detail
 * window whose monster list depends on mProcessType. Both handlers do nothing before the tutorial
 * reaches PlayedGacha, and they share mTouchTime, so a drag that has started suppresses the detail
 * tap.
 */
using UnityEngine;
using System.Collections.Generic;

public class PN_MonsterSpriteIcon
{
	public enum ProcessType
	{
		_Non, //Config用
		_Deck,//デッキから飛んでくるアイコン
		_FusionBase,//素材配置場から飛んでくるアイコン
		_FusionMaterial,//素材から飛んでくるアイコン
	}

	/// <summary>
	/// Seconds, measured with Time.realtimeSinceStartup, that a press must last before a state 2
	/// event starts a drag.
	/// </summary>
	public const float dragTime = 0.2f;//ドラッグを発動するのに要する時間

	protected bool mDebugFlg = false;

	string mIdentity;
	
	public PN_P_MonsterData mMonsterData;
	protected ZUIView mIconView;
	protected PN_DragScreen mDragScreen;
	protected float mTouchTime;
	
	protected bool mDragInputEnable;
	protected bool mTapToDetailEnable;
	protected bool mToFusion;
	
	//データ保持してる元はどこのスタイルか
	protected ProcessType mProcessType;
	
	public virtual ZUIView Create (ZUIView tParent, float tDepth, float x, float y, float w, float h, float tScale, PN_P_MonsterData tData, string tAnim, bool hflip, bool ToFusion, ProcessType tProcessType)
	{
		mDragScreen = PN_DragScreen.sDragScreen;
		mMonsterData = tData;
		mToFusion = ToFusion;
		mProcessType = tProcessType;
		
		mIconView = tParent.AddView<ZUIView>("Sprite "+mMonsterData.name);
		mIconView.SetSize(w,h);
		mIconView.SetLocation(x,y);
		mIconView.SetDepth(tDepth);
		mIconView.SetScale(1, 1, 0.01f);//0杪でセットするとおかしくなる
		
		if (mDebugFlg) { PN_03_Debug.DrawView(mIconView, 0x5500ff22); }
		
		SsAnimation Animation = PN_MonsterSprite.LoadAnimation(mMonsterData.sprite, tAnim);
		ZUIView spriteView = PN_MonsterSprite.CreateSpriteView(mIconView, -0.1f, Animation, 0, hflip, false);
		spriteView.AlignmentCenterBottom();
		spriteView.AnchorCenterBottom();
		spriteView.SetLocation(0,-20);
		spriteView.SetScale(tScale, tScale, 0.01f);//0杪でセットするとおかしくなる
		
		return mIconView;
	}
	
	/// <summary>
	/// This overload sizes the container to fill tView and anchors it centre-bottom instead of
	/// taking an explicit position and size. It leaves mToFusion unchanged.
	/// </summary>
	public virtual ZUIView Create (ZUIView tView, float tDepth, float tScale, PN_P_MonsterData tData, string tAnim, bool hflip, ProcessType tProcessType)
	{
		mDragScreen = PN_DragScreen.sDragScreen;
		mMonsterData = tData;
		mProcessType = tProcessType;
		mIconView = tView.AddView<ZUIView>("Sprite "+mMonsterData.name);
		mIconView.AlignmentCenterBottom();
		mIconView.AnchorCenterBottom();
		mIconView.SetSize(tView.GetSize());
		mIconView.SetDepth(tDepth);
		
		if (mDebugFlg) { PN_03_Debug.DrawView(mIconView, 0x5500ff22); }
		
		SsAnimation Animation = PN_MonsterSprite.LoadAnimation(mMonsterData.sprite, tAnim);
		ZUIView spriteView = PN_MonsterSprite.CreateSpriteView(mIconView, -0.1f, Animation, 0, hflip, false);
		spriteView.AlignmentCenterBottom();
		spriteView.AnchorCenterBottom();
		spriteView.SetLocation(0,-20);
		spriteView.SetScale(tScale, tScale, 0.01f);//0杪でセットするとおかしくなる

		return mIconView;
	}

	/// <summary>
	/// The flag also gates TapToDetailDelegate: while drag input is on, a tap needs a recorded
	/// press time.
	/// </summary>
	public virtual void SetDragInputEnable(bool tEnable)
	{
		mDragInputEnable = tEnable;
		if (mDragInputEnable) {
			mIconView.interaction.SetEnabled(true);
			mIconView.SetOnPressDelegate(DragDelegate);
		}
	}

	//タッチして詳細画面
	public virtual void SetTapToDetailEnable(bool tEnable)
	{
		mTapToDetailEnable = tEnable;
		if (mTapToDetailEnable) {
			mIconView.interaction.SetEnabled(true);
			mIconView.SetOnClickDelegate(TapToDetailDelegate);
		}
		else {
			mIconView.SetOnClickDelegate(null);
		}
	}

	public virtual void SetTapOtherDelegate(ZUIInteraction.OnClickDelegate tOnOtherDelegate)
	{
		mIconView.interaction.SetEnabled(true);
		mIconView.SetOnClickDelegate(tOnOtherDelegate);
	}
	
	/// <summary>
	/// Clears the state before destroying the view, so the object no longer holds the monster data
	/// afterwards.
	/// </summary>
	public virtual void Destroy ()
	{
		mDragInputEnable = false;
		mTapToDetailEnable = false;
		mMonsterData = null;
		mIdentity = null;
		mTouchTime = 0;
		
		if (mIconView != null) { GameObject.DestroyImmediate(mIconView.gameObject); }
	}
	
	public virtual void SetIdentity (string tIdentity) { mIdentity = tIdentity; }
	public virtual string GetIdentity () { return mIdentity; }
	
	void DragDelegate (ZUIPointer p)
	{	
		// Dragging is ignored until the tutorial reaches PlayedGacha.
		if(PN_TutorialManager.Instance.currentStatus < eTutorialStatus.PlayedGacha){ return; }//-------------チュートリアルから来てる場合
		
		// Does nothing while the drag screen is already in a drag. Example: state 1 at 10.00
		// records the time; state 2 at 10.25 gives 0.25 > 0.2, so the icon is created and
		// mTouchTime is reset to 0, which stops later state 2 events from creating it again. Any
		// other state also clears the time.
		if (mDragScreen != null) {
			if(mDragScreen.dragStatus != PN_DragScreen.eDRAG_STATUS.eNon){ return; }
			
			if (p.state == 1) {
				mTouchTime = Time.realtimeSinceStartup;
			}
			else if (p.state == 2) {
				//指定の時間押されていたら
				if (Time.realtimeSinceStartup - mTouchTime > dragTime) {
					mDragScreen.CreateIcon(mMonsterData, p.location.x, p.location.y, mIdentity,false,delegate(){});//ドラッグが終了したタイミングでだそーかと
					mTouchTime = 0;
				}
			}
			else {
				mTouchTime = 0;
			}
		}
	}
	
	//選択できるのは、自分がデッキ上のキャラを触ったか、モンスター一覧のキャラを触ったかどうかだけなので
	List<PN_P_MonsterData> GetCurrentDeckMonsterList()
	{
		// Collects the current deck's monsters by slot index, skipping empty slots. Returns null
		// when there is no current deck.
		PN_P_DeckData tDeckData = PN_DeckListView.GetCurrentDeckDataStatic();
		if(tDeckData == null){ return null; }
		
		int cnt = tDeckData.monsterId.Length;

		List<PN_P_MonsterData> tList = new List<PN_P_MonsterData>();
			
		for (int i = 0; i < cnt;i++) {
			PN_P_MonsterData tDeckMonsterData = tDeckData.Get(i);
			
			if (tDeckMonsterData == null) { continue; }//nullデータを見せるな
			
			tList.Add(tDeckMonsterData);
							
		}
		return tList;
	}
	
	List<PN_P_MonsterData> GeMarerialDeckMonsterList()
	{
		// Copies the fusion scene's material list, dropping nulls and item entries so that only
		// monsters reach the detail window.
		List<PN_P_MonsterData> tIndeckList = PN_Scene_0400_Fusion.GetmMaterialList();

		if(tIndeckList == null){ return null; }
		
		int cnt = tIndeckList.Count;

		List<PN_P_MonsterData> tList = new List<PN_P_MonsterData>();
		
		for (int i = 0; i < cnt;i++) {
			PN_P_MonsterData tDeckMonsterData = tIndeckList[i];
			
			if (tDeckMonsterData == null) { continue; }//nullデータを見せるな
			
			//フューズデータは見せなくてよーし
			if(tDeckMonsterData is PN_ItemDataToFusion){ continue; }
			
			tList.Add(tDeckMonsterData);
							
		}
		return tList;
	}
	
	/// <summary>
	/// _Deck and _FusionMaterial build lists from other screens, and _FusionBase shows only this
	/// monster. _Non, or any other value, yields null, which makes the tap do nothing.
	/// </summary>
	List<PN_P_MonsterData> GetMonsterList()
	{
		if(mProcessType == ProcessType._Deck)
		{
			return GetCurrentDeckMonsterList();
		}
		
		if(mProcessType == ProcessType._FusionBase)
		{
			return new List<PN_P_MonsterData>(){mMonsterData};
		}
		
		if(mProcessType == ProcessType._FusionMaterial)
		{
			return GeMarerialDeckMonsterList();
		}
		
		return null;
	}
	
	protected virtual void TapToDetailDelegate (ZUIPointer p)
	{
		// Acts only on state 0 events.
		if(p.state != 0){ return; }
		if(PN_TutorialManager.Instance.currentStatus < eTutorialStatus.PlayedGacha){ return; }
		// While drag input is on, a tap counts only while a press time is held. Once a drag has
		// started or the press has ended, mTouchTime is 0 and the tap is ignored.
		if (mDragInputEnable && mTouchTime <= 0) { return; }
		
		//5/2　設定トグルとして使うときがあるのでこうします
		List<PN_P_MonsterData> tList = GetMonsterList();
		if(tList == null){return;}
		
		//モンスター詳細複数表示、させたいネェ
		PN_MonsterDetailWindowScroll tDetailWindow = new PN_MonsterDetailWindowScroll();
		// Opens the window under the scene's "Root" view, with the chosen list and the tapped
		// monster as the one to show.
		tDetailWindow.Create(PN_SceneManager.GetZUIView("Root"), tList, mMonsterData, null,mToFusion, true);
		
		if(!mToFusion)
		{
			PN_Scene_0400_Fusion.MonsterDetailWindowInst = tDetailWindow;//っていうか一応保持しておく
		}
	}

}
