/*
 * Builds the campaign's opening area panel instead of a normal area panel. It shows a fixed
 * thumbnail frame that passes clicks to the callback, a stretchable title plate, and a label whose
 * text comes from the "campaign_movie" label.
 */
using UnityEngine;

public class PN_CampaignTitleOpPanel : PN_CampaignAreaPanel {

	public override void Initialize( PN_P_AreaData tAreaData, ZUIInteraction.OnClickDelegate CallBack, ZUIView tStageView,ZUIScreen tScreen)
	{	
		//エリア枠画像
		var tFrame = this.mRoot.AddView<ZUIImage> ("Area Frame");
		
		tFrame.AlignmentCenter ();
		tFrame.AnchorCenter ();
		
		tFrame.SetTexture (PN_Resources.Load("Sprites/@AreaThumbnail", "thum_area_00", typeof(Texture)) as Texture);
		
		tFrame.SetLocation (0, 0);
		
		// The frame's identity is "00", matching the fixed thumbnail "thum_area_00" rather than
		// any area data.
		tFrame.SetIdentity ("00");
		tFrame.SetDepth (-11);
		
		tFrame.SetOnClickDelegate (CallBack);
		
		//タッチ範囲をもう少し拡大する
		tFrame.SetColliderScale (1.1f, 1);
		// The collider is widened by 10% and padded on two sides, so taps just outside the frame
		// still count.
		tFrame.SetColliderPadding (0, 0, 35, 10);

		//エリア名背景画像
		var tAreaTitle = this.mRoot.AddView<ZUIImage> ("Area Title");
		tAreaTitle.AlignmentCenter ();
		tAreaTitle.AnchorCenter ();
		tAreaTitle.SetTexture (PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", "title_area_", typeof(Texture)) as Texture);
		tAreaTitle.SetBorder (30, 45, 25, 30);		
		tAreaTitle.SetSize (365, 60);
		// The title plate is offset from the frame's centre by half the frame's height, so it sits
		// on the frame's edge. For example, a 300-high frame gives y = -150.
		tAreaTitle.SetLocation (0, -(tFrame.size.y/2));
		tAreaTitle.SetDepth (-12);
		
		//エリアのタイトル
		var tAreaName = tAreaTitle.AddView<ZUILabel> ("Title Name");
		tAreaName.AlignmentCenter ();
		tAreaName.AnchorCenter ();
		
		tAreaName.SetFontSize (24);		
		tAreaName.SetColor (0xFFFFFEE7);
		tAreaName.SetEffectType (ZUIRenderer.ZUIEffectType.StrongOutline);
		tAreaName.SetShadowScale (2, 2);
		tAreaName.SetEffectColor (0xFF390B00);
		
		// Depths -11, -12 and -13 give the frame, plate and label each their own layer, in that
		// order.
		tAreaName.SetDepth(-13);		
		tAreaName.SetText (PN_M_Label.Label("campaign_movie"));
	}

}
