
/// <summary>
/// Builds a monster-style icon whose center picture is an item texture. Only ids 8, 9 and 10 map to
/// a texture name and to a size of 30; any other id takes the default branch in both lookups.
/// Create stacks four images under one 116x116 root: base, item, highlight and frame. The item
/// image is loaded through GetItemIconTexture and scaled by mIMageScale.
/// </summary>
public class PN_ItemIcon : PN_MonsterIcon
{
	/// <summary>
	/// Read only inside Create when the item image is scaled, so it has to be set before Create is
	/// called.
	/// </summary>
	public float	mIMageScale = 1.0f;
	
	/// <summary>
	///  GetIconTextureImageName
	/// </summary>
	protected static string getIconTextureImageName(int tId)
	{
		string texture_name = string.Empty;
		
		switch(tId)
		{
		case 8:
			texture_name = "item_0401";
			break;
		case 9:
			texture_name = "item_0402";
			break;
		case 10:
			texture_name = "item_0403";
			break;
		default:
			return string.Empty;
		}
		return texture_name;
	}

	public static int GetSize(int tId)
	{
		int ret = 0;
		
		switch(tId)
		{
		case 8:
			ret = 30;
			break;
		case 9:
			ret = 30;
			break;
		case 10:
			ret = 30;
			break;
		default:
			return 0;
		}
		return ret;
	}

	public static UnityEngine.Texture2D GetItemIconTexture(int tId)
	{
		string	texture_name = getIconTextureImageName(tId);
		string folder_name		= "Textures/@item";
		// The as cast gives null when the loaded object is not a Texture2D, and that null is
		// returned as is.
		UnityEngine.Texture2D t = PN_Resources.Load(folder_name, texture_name, typeof( UnityEngine.Texture2D)) as UnityEngine.Texture2D;
		return t;
	}

	
	public override ZUIView Create(ZUIView tParent, float x, float y, float tDepth, float tScale, int tMasterId ,ZUIAtlas  tIconParts,ZUIAtlas  tRareIconAtlas)
	{		
		// set player data
		PN_P_MonsterData tPlayerData = new PN_P_MonsterData();
		tPlayerData.masterId = tMasterId;
		
		mIconPartsAtlas = tIconParts;
		
		mMonsterIconRoot = tParent.AddView<ZUIView>("Root MonsterIcon");
		mMonsterIconRoot.AlignmentLeftTop();
		mMonsterIconRoot.AnchorLeftTop();
		mMonsterIconRoot.SetDepth(tDepth);
		mMonsterIconRoot.SetSize(116.0f, 116.0f);
		mMonsterIconRoot.SetLocation(x, y);		
		mMonsterIconRoot.SetCenter(0.5f, 0.5f);
		// The scale applies to the whole 116x116 root and everything under it; e.g. tScale 0.5
		// makes the icon appear 58x58.
		mMonsterIconRoot.SetScale(tScale);
				
		
		// 背後
		mBaseImage = mMonsterIconRoot.AddView<ZUIImage>("base");
		mBaseImage.SetAtlas(mIconPartsAtlas, "base1", true);
		mBaseImage.AlignmentCenter();
		mBaseImage.AnchorCenter();
		mBaseImage.SetDepth(-0.1f);
		
		
		//
		// モンスター画像
		//
		mMonsterImage = mMonsterIconRoot.AddView<ZUIImage>("monster");
		
        UnityEngine.Texture2D t = GetItemIconTexture(tMasterId);
		
        mMonsterImage.SetTexture(t);
		mMonsterImage.AlignmentCenter();
		mMonsterImage.AnchorCenter();

        // Each layer gets a lower depth than the one before (-0.1, -0.2, -0.3, -0.4), which fixes
        // the stacking order: base, item, highlight, frame.
        mMonsterImage.SetDepth(-0.2f);
		mMonsterImage.SetScale(mIMageScale, mIMageScale);
		
		//
		//ハイライト
		//
		mHighLightImage	= mMonsterIconRoot.AddView<ZUIImage>("high light");
		mHighLightImage.SetAtlas(mIconPartsAtlas, "unit_highlight", true);
		mHighLightImage.AlignmentCenter();
		mHighLightImage.AnchorCenter();
		mHighLightImage.SetDepth(-0.3f);		
		
		
		//
		// 選択枠
		//
		mFrameImage = mMonsterIconRoot.AddView<ZUIImage>("frame");
		mFrameImage.SetAtlas(mIconPartsAtlas, "frame", true);
		mFrameImage.AlignmentCenter();
		mFrameImage.AnchorCenter();
		mFrameImage.SetDepth(-0.4f);

		return mMonsterIconRoot;
	}			
}
