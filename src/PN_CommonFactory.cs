/*
 * Builds shared avatar and character UI pieces from textures at fixed resource paths. Icon
 * textures come from the character avatar folder or PN_MonsterSprite, with icon 001 as the
 * fallback. CreateAvaterIcon and CreateAvaterIconButton wrap that texture in a view and add a
 * frame, plus a base layer for monsters. Icon buttons carry an identity made of the numeric type
 * and id joined by an underscore, which GetAvaterIconInfoByButtonIdentity parses back. Character
 * textures and images look up PN_M_CharacterPictureInfo.hash and fall back to a default id when
 * the table or entry is missing.
 */
using UnityEngine;

/// <summary>
/// 共通UI作るやーつ
/// </summary>
public class PN_CommonFactory
{
    /// <summary>
    /// アイコンテクスチャを作る
    /// </summary>
    /// <param name="tType"></param>
    /// <param name="tId"></param>
    /// <returns></returns>
	public static Texture2D CreateAvaterIconTexture(eAvaterIconType tType ,int tId)
	{
		Texture2D tIconTexture = null;
		switch(tType) 
		{
		    case eAvaterIconType.Character:
		    // Ids are zero-padded to three digits, so id 7 loads avater_icon_007.
		    tIconTexture = PN_Resources.Load("TextureNew/00.common/UI/avater/avater_icon_"+ (tId.ToString("D3")),
                                                    typeof(Texture2D)) as Texture2D;
		    break;

		    case eAvaterIconType.Monster:
		    // Monster and any type not listed share the monster lookup.
		    default:
            tIconTexture = PN_MonsterSprite.LoadIconTexture(tId);
		    break;
		}

		// A missing texture is logged and replaced with icon 001.
		if(tIconTexture == null)
		{
			Debug.LogWarning ("Icon is not found:" +tId +"|"+ tType);
			tIconTexture = PN_Resources.Load("TextureNew/00.common/UI/avater/avater_icon_001",
                                                    typeof(Texture2D)) as Texture2D;
		}

		return tIconTexture;
	}

    /// <summary>
    /// アイコンを作る
    /// </summary>
    /// <param name="tType"></param>
    /// <param name="tId"></param>
    /// <param name="tParent"></param>
    /// <returns></returns>
	public static ZUIImage CreateAvaterIcon(eAvaterIconType tType,int tId ,ZUIView tParent)
	{
		ZUIImage tImage = tParent.AddView<ZUIImage>("AvaterIcon_" + tType.ToString()  + "_" + tId.ToString());
		
		Texture2D tIconTexture = CreateAvaterIconTexture(tType,tId);

		tImage.SetTexture(tIconTexture);
		tImage.AnchorCenter();
		tImage.AlignmentCenter();
		tImage.SetSize(116,116); 

        // The frame takes the parent's size, so SetSize must come before this call.
        CreateFrame(tType, tId, tImage);

 		return tImage;
	}

    /// <summary>
    /// 中身以外のデザインの部分のフレームを作る
    /// </summary>
    /// <param name="tType"></param>
    /// <param name="tId"></param>
    /// <param name="tParent"></param>
    private static void CreateFrame(eAvaterIconType tType, int tId, ZUIView tParent)
    {
        // The frame sits at depth -5 and the monster base at depth 1, both sized to the parent as
        // it is at this moment.
        ZUIImage tFrameImage = tParent.AddView<ZUIImage>("Frame");

        tFrameImage.SetTexture(PN_Resources.Load( "TextureNew/00.common/UI/avater/",
                                                    "frame",
                                                    typeof(Texture2D)) as Texture2D);
        tFrameImage.AnchorCenter();
        tFrameImage.AlignmentCenter();
        tFrameImage.SetDepth(-5);

        Debug.Log("size = "+tParent.GetSize().x+ " size = "+tParent.GetSize().y);

        tFrameImage.SetSize(tParent.GetSize());

        if (tType == eAvaterIconType.Monster)
        {
            // The variable is reused for a ZUIButton, so ZUIButton must derive from ZUIImage.
            tFrameImage = tParent.AddView<ZUIButton>("Base");

            tFrameImage.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/avater/",
                                                        "base",
                                                        typeof(Texture2D)) as Texture2D);
            tFrameImage.AnchorCenter();
            tFrameImage.AlignmentCenter();
            tFrameImage.SetDepth(1);

            tFrameImage.SetSize(tParent.GetSize());
        }

    }

    /// <summary>
    /// アイコンボタン作る
    /// </summary>
    /// <param name="tType"></param>
    /// <param name="tId"></param>
    /// <param name="tParent"></param>
    /// <returns></returns>
	public static PN_Button CreateAvaterIconButton(eAvaterIconType tType,int tId ,ZUIView tParent)
	{
		PN_Button tButtonImage = tParent.AddView<PN_Button>("AvaterIconButton_" + tType.ToString() + "_" + tId.ToString());
        // Identity is the numeric type and the id, so a type whose value is 1 with id 25 gives
        // "1_25".
        tButtonImage.SetIdentity(((int)tType) + "_" + tId);
		tButtonImage.SetTexture(CreateAvaterIconTexture(tType,tId));
		tButtonImage.AnchorCenter();
		tButtonImage.AlignmentCenter();

        // No size is set on this button, so the frame takes whatever size the button has after its
        // texture is applied.
        CreateFrame(tType, tId, tButtonImage);

        return tButtonImage;
	}

    /// <summary>
    /// アイコンのボタンかどうか
    /// </summary>
    /// <param name="tIdentity"></param>
    /// <param name="tId"></param>
    /// <param name="tType"></param>
    /// <returns></returns>
	public static bool GetAvaterIconInfoByButtonIdentity( string tIdentity, out int tId,out int tType )
	{
		tId  = -1;
		tType = -1;
		char[] tSpg = {'_'};
		// Empty pieces are dropped, so "1__25" still yields two parts; any other count, such as a
		// button name with extra underscores, returns false.
		string[] tIds = tIdentity.Split (tSpg, System.StringSplitOptions.RemoveEmptyEntries);
		if(tIds.Length != 2 )
		{
			return false;
		}

		// On a parse failure TryParse sets the out value to 0, so a false result can leave tId or
		// tType at 0 rather than -1.
		if(!int.TryParse( tIds[1],out tId)) { return false;}
		if(!int.TryParse( tIds[0],out tType)) { return false;}

		return true;
	}

    /// <summary>
    /// キャラクター絵を作る用のテクスチャを作る
    /// </summary>
    /// <param name="tId"></param>
    /// <returns></returns>
	public static Texture2D CreateCharacterTexture(int tId)
	{
		// An id missing from the table is replaced with 25; with no table at all, the fixed name
		// below is loaded.
		if (PN_M_CharacterPictureInfo.hash == null || ! PN_M_CharacterPictureInfo.hash.ContainsKey (tId)) 
		{
			tId = 25;
		}

        string tName = "chara_020301";
        if (PN_M_CharacterPictureInfo.hash != null)
        {
            tName = PN_M_CharacterPictureInfo.hash[tId].path;    
        }
        return PN_Resources.Load("TextureNew/00.common/UI/chara/",
                                            tName,
                                            typeof(Texture2D)) as Texture2D;
	}
	
    /// <summary>
    /// キャラ絵を作る　左向きか右向き
    /// </summary>
    /// <param name="tId"></param>
    /// <param name="tRoot"></param>
    /// <returns></returns>
	public static ZUIImage CreateCharacterImage(int tId ,ZUIView tRoot)
	{
		// This method falls back to id 14, so CreateCharacterTexture then receives 14 rather than
		// using its own fallback.
		if (PN_M_CharacterPictureInfo.hash == null || ! PN_M_CharacterPictureInfo.hash.ContainsKey (tId)) 
		{
			tId = 14;
		}

		ZUIImage tImage = tRoot.AddView<ZUIImage> ("Character_"+tId);
		tImage.AnchorCenter ();
		tImage.AlignmentCenter ();
		tImage.SetTexture(CreateCharacterTexture(tId));

        tImage.SetSize(332, 340);

		// Entries marked reverse are mirrored horizontally by negating the X scale.
		if (PN_M_CharacterPictureInfo.hash != null && PN_M_CharacterPictureInfo.hash[tId].reverse)
        {
			tImage.SetScale( -1f, 1f);
		}

		return tImage;
	}

    /// <summary>
    /// coming soon画像を取得
    /// </summary>
    /// <param name="tCategory"></param>
    /// <returns></returns>
    public static Texture2D CreateCommingSoonTexture(eUnlockFactorCategory tCategory)
    {
        string tName = "btn_composition_off";
		// Every category resolves to the same texture name.
		switch (tCategory) 
		{
		    case eUnlockFactorCategory.ManualFusion:
                tName = "btn_composition_off";
		    break;

		    default:
                tName = "btn_composition_off";
		    break;
		}

        Texture2D tTexture2D = PN_Resources.Load("TextureNew/00.common/UI/lock/",
          tName,
          typeof(Texture2D)) as Texture2D;

       return tTexture2D;
    }
}
