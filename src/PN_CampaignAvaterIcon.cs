/*
 * Adds the player's avatar icon at half scale, placed below and left of its parent's centre, using
 * the player's stored icon type and id.
 */
using UnityEngine;

public class PN_CampaignAvaterIcon : ZUIView {
	private ZUIView mRoot {
		get {
			return this;
		}
	}

	public void Initialize()
	{
		ZUIImage areaAvater	= PN_CommonFactory.CreateAvaterIcon((eAvaterIconType)PN_Player.icon_graphic_type, PN_Player.icon_graphic_id, mRoot);
		areaAvater.AnchorCenter();
		areaAvater.AlignmentCenter();
		areaAvater.SetScale( 0.5f );
		areaAvater.SetLocation( -55, -70);
		areaAvater.SetDepth(-100);
	}
}
