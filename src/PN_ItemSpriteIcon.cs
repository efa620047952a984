/*
 * Shows an item in place of a monster sprite. Create reads the item from tData, which must be a
 * PN_ItemDataToFusion or the cast throws, and places the item's icon texture inside a sized
 * container. The tap-to-detail overrides do nothing, so tapping an item icon never opens a detail
 * window, while drag setup is inherited unchanged.
 */
using UnityEngine;

public class PN_ItemSpriteIcon : PN_MonsterSpriteIcon
{	
	public override ZUIView Create (ZUIView tParent, float tDepth, float x, float y, float w, float h, float tScale, PN_P_MonsterData tData, string tAnim, bool hflip, bool ToFusion, ProcessType tProcessType)
	{
		mDragScreen = PN_DragScreen.sDragScreen;
		mMonsterData = tData;
		mToFusion = ToFusion;
		mProcessType = tProcessType;
		
		PN_ItemDataToFusion temp = (PN_ItemDataToFusion)tData;
		
		mIconView = tParent.AddView<ZUIView>("Sprite "+temp.ItemData.name);
		mIconView.SetSize(w,h);
		mIconView.SetLocation(x,y);
		mIconView.SetDepth(tDepth);
		mIconView.SetScale(1, 1, 0.01f);//0杪でセットするとおかしくなる
		
		if (mDebugFlg) { PN_03_Debug.DrawView(mIconView, 0x5500ff22); }

		Texture2D itemTex =PN_ItemIcon.GetItemIconTexture(temp.ItemData.id);
			
		ZUIImage itemImg = mIconView.AddView<ZUIImage>("DeckItemIcon");
		itemImg.SetTexture(itemTex);
		itemImg.AlignmentCenterBottom();
		itemImg.AnchorCenterBottom();
		itemImg.SetLocation(0,-20);
		itemImg.SetScale(tScale,tScale,0.01f);
		
		return mIconView;
	}

	//タッチして詳細画面
	public override void SetTapToDetailEnable(bool tEnable)
	{
	}
	
	//public
	protected override void TapToDetailDelegate (ZUIPointer e)
	{
		
	}
}
