using UnityEngine;

/// <summary>
/// Shows a badge image on a campaign area, chosen either by a numeric icon id or by an event
/// category.
/// </summary>
public class PN_CampaignEventIcon : ZUIView {
	private ZUIView mRoot {
		get {
			return this;
		}
	}

	private string[] mIconTextPaths	= new string[] { "icon_campaign_cquest_up_02", "icon_campaign_cquest_up_03", "icon_campaign_cquest_up_04", "icon_campaign_cquest_up_05" };
	private string[] mEventTextPaths	= new string[] { "None", "icon_event" };

	public void Initialize( int tId ) {
		// Ids from 0 to 3 select a texture; any id of 4 or more leaves the view empty.
		if( tId >= mIconTextPaths.Length ) {
			return;
		}
		
		var campaignEventIcon	= mRoot.AddView<ZUIImage>("TDEventCampaignIcon");
		campaignEventIcon.SetDepth( -10 );
		campaignEventIcon.SetTexture(PN_Resources.Load("TextureNew/15.campaign/UI/04_quest_up", mIconTextPaths[tId], typeof(Texture2D)) as Texture2D);
	}

	public void Initialize( eEventCategory tType ) {
		var campaignEventIcon	= mRoot.AddView<ZUIImage>("TDEventCampaignIcon");
		campaignEventIcon.SetDepth( -10 );
		// The enum's integer value indexes the name table, so category 1 loads "icon_event".
		campaignEventIcon.SetTexture(PN_Resources.Load("TextureNew/Event/", mEventTextPaths[ (int)tType ], typeof(Texture2D)) as Texture2D);
	}
}
