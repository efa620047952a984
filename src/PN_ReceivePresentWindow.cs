/*
 * Shows a dialog for one received present, made from a PN_NetSaveResourceData. Create builds the
 * root window, then CreateUI fills the frame with a title, an OK button, the receive text, a
 * character with a speech balloon and an icon chosen by resource type, and plays the start motion.
 * OK either plays the end motion and locks itself while PN_Work.combineAniamtion has entries, or
 * closes the dialog the same way cancel does. The static helpers build the present's name, the
 * sender name and the receive sentence.
 */
using UnityEngine;



public class PN_ReceivePresentWindow : PN_NewsDialogBase
{
	public PN_ReceivePresentWindow(){}
	
	public override void Create(ZUIView tParent,object tData,float tDepth,string tTopString)
	{
		CreateRootWindow(tParent,tDepth,15.0f,typeof(PN_ReceivePresentWindow).Name);
		
		// The type must match exactly, so a subclass or any other data object leaves the root
		// window empty.
		if(tData.GetType() == typeof(PN_NetSaveResourceData))
		{
			CreateUI(mContents,(PN_NetSaveResourceData)tData,tTopString);
		}
	}
	
	void CreateUI(ZUIView tParent,PN_NetSaveResourceData tPresentData,string tTopString)
	{
		CreateCommonUI(tParent,OnClickCancel);

		ZUILabel tTitleLabel = PN_CommonUI.CreateTitleLabel(mFrameView,PN_M_Label.Label("receive_present_gift"));
		tTitleLabel.AlignmentCenterTop();
		tTitleLabel.AnchorCenterTop();
		tTitleLabel.SetDepth(-1.0f);
		tTitleLabel.SetLocationY(26.0f);
		
		//決定ボタン
		PN_Button tOkButton = mFrameView.AddView<PN_Button>();
		tOkButton.depth = -5.0f;

		tOkButton.SetOnClickDelegate(OnClickOK);
		tOkButton.SetTexture(PN_Resources.Load("Sprites/99_Common/btn_green/","btn_M_green",typeof(Texture2D)) as Texture2D);

		tOkButton.AlignmentRightBottom();
		tOkButton.AnchorRightBottom();
		tOkButton.SetLocation(-45.0f,-38.0f);
		tOkButton.name = "next scene btn";
		tOkButton.se = (int)PN_SoundADX.SE.Tap_button_cancel;
		
		tOkButton.AddLabel(" OK ");
		// This replaces the name set above, so the button ends up named CLOSE_BTN_NAME.
		tOkButton.name = CLOSE_BTN_NAME;
		
		//プレゼントからのテキスト
		ZUILabel tBodyLabel = mFrameView.AddView<ZUILabel>();
		tBodyLabel.AlignmentCenterTop();
		tBodyLabel.AnchorCenter();
		tBodyLabel.SetLocationY(135.0f);
		tBodyLabel.SetColor(0xFF390B00);
		GetTopMessageSize(GetPresentReceiveText(tPresentData,tTopString),ref tBodyLabel);
		// The line width is the frame width minus a 20-unit margin on each side; a 600-wide frame
		// gives 560.
		tBodyLabel.lineWidth = mFrameView.GetSize().x - 40.0f;
		tBodyLabel.textAlignment = ZUILabel.ZUITextAlignment.Center;
		
		//フォント
		ZUIFont tFont = PN_Resources.Load("Fonts/","PNFont_Seura",typeof(ZUIFont)) as ZUIFont;

		//キャラ
		ZUIImage tCharaImage = mFrameView.AddView<ZUIImage>("chara view");
		tCharaImage.AlignmentLeftBottom();
		tCharaImage.AnchorLeftBottom();
		tCharaImage.SetLocation(-9,0);
		tCharaImage.SetReverseX(true);
		tCharaImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/chara/","chara_020101",typeof(Texture2D)) as Texture2D);
		tCharaImage.SetScale(0.8f);
		
		//吹き出し
		ZUIImage tFukidasiView = tCharaImage.AddView<ZUIImage>("fukidasi view");
		tFukidasiView.AlignmentRightCenter();
		tFukidasiView.AnchorLeftTop();
		tFukidasiView.SetLocation(-136,25);
		tFukidasiView.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/balloon/","balloon_02",typeof(Texture2D)) as Texture2D);
		tFukidasiView.SetSize(280,120);
		
		//吹き出し文章
		ZUILabel tFukidasiLabel = tFukidasiView.AddView<ZUILabel>("fukidasi lavel");
		tFukidasiLabel.AlignmentCenter();
		tFukidasiLabel.AnchorCenter();
		tFukidasiLabel.text = PN_M_Label.Label("receive_fun");
		tFukidasiLabel.SetFont(tFont);
		tFukidasiLabel.SetColor(0xFF390B00);
		tFukidasiLabel.SetLocationY(6);
		tFukidasiLabel.SetLineSpace(9.0f);
		
		//種類によるアイコンをセット
		ZUIImage tHeadImage;
		// Type 1 gets a monster avatar icon; every other type goes to the item reward icon, which
		// also gets the value.
		if(tPresentData.resource_type == 1)
		{
			//モンスターの場合はアバターアイコンを表示する
			tHeadImage = PN_CommonFactory.CreateAvaterIcon(eAvaterIconType.Monster,tPresentData.resource_content,mFrameView);
			tHeadImage.depth -= 5.0f;
		}
		else
		{
			//それ以外の場合はアイテムと見なして例外まかせ
			tHeadImage = PN_UI_Item.CreateRewardIcon(mFrameView,tPresentData.resource_type,tPresentData.resource_content,tPresentData.resource_value);
		}

		// Both icon paths end up centred in the frame.
		tHeadImage.AlignmentCenter();
		tHeadImage.AnchorCenter();
		tHeadImage.SetLocation(0.0f,0.0f);

		//スタートモーション再生
		mContents.transition.Play(GetStartAndEndMotion(true));
	}
	
	public override void Destroy()
	{
		base.Destroy();
		
		// mRoot is destroyed after the base cleanup has run.
		mRoot.Destroy();
	}

	//ボタン点いた
	void OnClickOK(ZUIPointer p)
	{
		//演出中ならスキップ
		if (PN_Work.combineAniamtion.Count > 0)
		{
			if (mContents != null)
			{
				mContents.transition.Play(GetStartAndEndMotion(false,true));
				mContents.transition.SetOnFinishDelegate(OnFinishEndMotion);
				
				//ボタンをロックしておく
				ZUIButton tButton = p.gameObject.GetComponent<ZUIButton>();
				if (tButton != null)
					tButton.enabled = false;
			}
			return;
		}

		OnClickCancel(p);
	}
	
	//リソースの名前
	static public string GetPresentName( PN_NetSaveResourceData tData )
	{
		// Despite the local names, the switch is on resource_type and the id is resource_content.
		// For example, type 5 with content 3 gives the receive_reid label followed by "3".
		int tResourceContent = tData.resource_type;
		int tResourceType = tData.resource_content;

		switch(tResourceContent)
		{
			case 1:
				return new PN_P_MonsterData(){masterId = tResourceType}.master.name;
			case 2:
				return new PN_P_ItemData(){masterId = tResourceType}.master.name;
			case 3:
				return PN_M_Label.Label("receive_gold");
			case 4:
				return PN_M_Label.Label("common_lapis");
			case 5:
				return PN_M_Label.Label("receive_reid") + tResourceType.ToString();
			case 6:
				return PN_M_Label.Label("receive_exp");
		}

		// Types outside 1 to 6 give an empty name.
		return string.Empty;
	}

	//プレゼント送り主の名前
	static public string GetPresentSendUserName(PN_NetSaveResourceData tData)
	{
		// tData is not used, so every present shows the admin label as the sender.
		return PN_M_Label.Label("receive_admin");
	}

	//プレゼント受信文
	static public string GetPresentReceiveText(PN_NetSaveResourceData tData,string tBody)
	{
		// A null body or null data gives this fixed error text instead of throwing.
		if (tBody == null || tData == null)
			return "Error. ResourceData or Body is NULL";

		// The sentence is the sender name, the receive_send1 label, the body, and then the
		// receive_send2 label, in that order.
		string tResult = GetPresentSendUserName(tData)
			+ PN_M_Label.Label("receive_send1")
			+ tBody
			+ PN_M_Label.Label("receive_send2");

		return tResult;
	}
}
