using UnityEngine;

/// <summary>
/// Pn_ui_ item.
/// </summary>
public class PN_UI_Item
{
	/// <summary>
	/// Loads the icon.
	/// </summary>
	/// <returns>The icon.</returns>
	/// <param name="tMasterId">T master identifier.</param>
	public static Texture2D LoadIcon(int tMasterId)
	{
		string[] ITEM_ICON_NO =
		{
     		"no_item",
     		"koudou_kaihuku",
     		"kiai_kaihuku",
     		"koudou_shou",
     		"kiai_shou",
     		"max_koudou",
     		"ticket",
			"ticket_6",
			"exp_item_a",
			"exp_item_b",
			"exp_item_c"
     	};
		// Ids outside the table fall back to index 0, "no_item"; e.g. -1 or 11 both show no_item.
		if(tMasterId >= ITEM_ICON_NO.Length || tMasterId < 0)	tMasterId = 0;	// 範囲外ならno_itemを使う
		return PN_Resources.Load("TextureNew/00.common/UI/item/", ITEM_ICON_NO[tMasterId], typeof(Texture2D)) as Texture2D;
	}

	/// <summary>
	/// アイテムアイコンの生成
	/// </summary>
	/// <param name='tParent'>
	/// T parent.
	/// </param>
	/// <param name='tMasterId'>
	/// T master identifier.
	/// </param>
	public static ZUIImage CreateIcon(ZUIView tParent, int tMasterId)
	{
		// アイテムアイコン生成
		ZUIImage tItemIcon = tParent.AddView<ZUIImage>("item base");
		// Each icon is three layers, drawn in add order: base, item image, then frame on top.
		tItemIcon.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/thumb_frame", "base", typeof(Texture2D)) as Texture2D);

		ZUIImage tImage = tItemIcon.AddView<ZUIImage>("item icon");
		tImage.SetTexture(LoadIcon(tMasterId));
		tImage.AlignmentCenter();
		tImage.AnchorCenter();

		// アイテムアイコンフレーム生成
		ZUIImage tItemFrame = tItemIcon.AddView<ZUIImage>("item frame");
		tItemFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/thumb_frame", "frame", typeof(Texture2D)) as Texture2D);
		tItemFrame.AlignmentCenter();
		tItemFrame.AnchorCenter();

		return tItemIcon;
	}

	/// <summary>
	/// Creates the reward icon.
	/// </summary>
	/// <returns>The reward icon.</returns>
	/// <param name="tParent">T parent.</param>
	/// <param name="tType">T type.</param>
	/// <param name="tContent">T content.</param>
	/// <param name="tValue">T value.</param>
	public static ZUIImage CreateRewardIcon(ZUIView tParent, int tType, int tContent, int tValue)
	{
		// アイテムアイコン生成
		ZUIImage tItemIcon = tParent.AddView<ZUIImage>("item base");
		tItemIcon.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/thumb_frame", "base", typeof(Texture2D)) as Texture2D);
		
		ZUIImage tImage = tItemIcon.AddView<ZUIImage>("item icon");
		// The reward picture is scaled to 0.6 so the reward art fits inside the frame.
		tImage.SetTexture(PN_Reward.GetRewardIconTexture(PN_Reward.GetRewardIconId(tType, tContent, tValue), tContent));
		tImage.AlignmentCenter();
		tImage.AnchorCenter();
		tImage.SetScale(0.6f);

		// アイテムアイコンフレーム生成
		ZUIImage tItemFrame = tItemIcon.AddView<ZUIImage>("item frame");
		tItemFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/thumb_frame", "frame", typeof(Texture2D)) as Texture2D);
		tItemFrame.AlignmentCenter();
		tItemFrame.AnchorCenter();
		
		return tItemIcon;
	}
}
