/// <summary>
/// PN_Reward.cs
/// 報酬
/// Create 2012/1/30
/// </summary>
using UnityEngine;

/// <summary>
/// 報酬管理クラス.
/// </summary>
public class PN_Reward {

	public PN_Reward() {
	}

	/// <summary>
	/// クエスト報酬のアイコン種別IDを取得.
	/// </summary>
	/// <param name="tType">報酬種別.種別</param>
	/// <param name="tContent">報酬種別.コンテンツ</param>
	/// <param name="tValue">報酬種別.値</param>
	/// <returns>アイコン種別</returns>
	public static int GetRewardIconId(int tType, int tContent, int tValue) {
		Debug.Log("tType = " + tType + " tContent = " + tContent + " tValue");
		// Type is 1 monster, 2 item, 3 gold, 4 lapis. Types 5, 6 and any unknown type fall through
		// to 0.
		switch (tType) {
			
		case 1:
			// モンスター
			PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
			tMonsterData.masterId = tContent;
			
			// Rarity 5, 4 and 3 map to icons 4, 3 and 2. Rarity 2 or below maps to 1, and anything
			// above 5 maps to 5.
			if (tMonsterData.rarity == 5) {
				// R
				return 4;
			} else if (tMonsterData.rarity == 4) {
				// SR
				return 3;
			} else if (tMonsterData.rarity == 3) {
				// S+
				return 2;
			} else if (tMonsterData.rarity <= 2) {
				// S
				return 1;
			}
			
			// その他
			return 5;
			
		case 2:
			// アイテム
			PN_P_ItemData tItemData = new PN_P_ItemData();
			tItemData.masterId = tContent;
			// Items use their own image value as the icon id.
			return tItemData.image;
			
		// Gold picks its icon by amount: up to 500 gives 302, 501 to 1000 gives 303, and above
		// 1000 gives 304. For example, 800 gives 303.
		case 3:
			// 金
			if (tValue <= 500) {
				// 小
				return 302;
			} else if (tValue <= 1000) {
				// 中
				return 303;
			} else {
				// 大
				return 304;
			}
			
		// Lapis up to 5 gives 202, and anything more gives 203. For example, 6 gives 203.
		case 4:
			// ラピス
			if (tValue <= 5) {
				// 小
				return 202;
			}
			
			// 大
			return 203;
			
		case 5:
			// 不明:レイドスキル
			break;
		case 6:
			// 不明:経験値
			break;
		default:
			break;
		}
		
		// その他
		return 0;
	}
	
	/// <summary>
	/// クエスト報酬のアイコン種別IDを取得.
	/// </summary>
	/// <param name="tRewardData">報酬データ</param>
	/// <returns>アイコン種別</returns>
	public static int GetRewardIconId(PN_M_QuestRewardTable tRewardData) {
		Debug.Log("tType = " + tRewardData.resource_type + " tContent = " + tRewardData.resource_content + " tValue" + tRewardData.resource_value);
		// Same mapping as the int overload, reading type, content and value from the table row.
		// Only the rarity fallback also logs the rarity.
		switch (tRewardData.resource_type) {
			
		case 1:
			// モンスター
			PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
			tMonsterData.masterId = tRewardData.resource_content;
			
			if (tMonsterData.rarity == 5) {
				// R
				return 4;
			} else if (tMonsterData.rarity == 4) {
				// SR
				return 3;
			} else if (tMonsterData.rarity == 3) {
				// S+
				return 2;
			} else if (tMonsterData.rarity <= 2) {
				// S
				return 1;
			}
			
			// その他
			Debug.Log("tMonsterData.rarity = " + tMonsterData.rarity);
			return 5;
			
		case 2:
			// アイテム
			PN_P_ItemData tItemData = new PN_P_ItemData();
			tItemData.masterId = tRewardData.resource_content;
			return tItemData.image;
			
		case 3:
			// 金
			if (tRewardData.resource_value <= 500) {
				// 小
				return 302;
			} else if (tRewardData.resource_value <= 1000) {
				// 中
				return 303;
			} else {
				// 大
				return 304;
			}
			
		case 4:
			// ラピス
			if (tRewardData.resource_value <= 5) {
				// 小
				return 202;
			}
			
			// 大
			return 203;
			
		case 5:
			// 不明:レイドスキル
			break;
		case 6:
			// 不明:経験値
			break;
		default:
			break;
		}
		
		// その他
		return 0;
	}
	
	/// <summary>
	/// クエスト報酬型で指定された報酬の画像を取得.
	/// </summary>
	/// <param name="tType">報酬種別</param>
	/// <param name="tContent">報酬アイテムID</param>
	/// <param name="tValue">報酬アイテム個数</param>
	/// <returns>画像テクスチャ</returns>
	public static Texture2D GetRewardsItemImage(int tType, int tContent, int tValue) {
		Texture2D tTexture = null;
		
		// Monsters load their full icon directly. Types 2 to 4 get an id from GetRewardIconId and
		// then a texture from GetRewardIconTexture. Any other type returns null.
		switch (tType) {
		case 1:
			// モンスター
			tTexture = PN_MonsterSprite.LoadFullIconTexture(tContent);
			break;
		case 2:
			// アイテム
			tTexture = GetRewardIconTexture(GetRewardIconId(tType, tContent, tValue), tContent);
			break;
		case 3:
			// ゴールド
			tTexture = GetRewardIconTexture(GetRewardIconId(tType, tContent, tValue), tContent);
			break;
		case 4:
			// WP
			tTexture = GetRewardIconTexture(GetRewardIconId(tType, tContent, tValue), tContent);
			break;
		default:
			break;
		}
		
		return tTexture;
	}
	
	/// <summary>
	/// 報酬アイコンを取得する.
	/// </summary>
	/// <param name="tItemIndex">アイテム種族</param>
	/// <param name="tResourceContent">報酬コンテントID</param>
	/// <returns>テクスチャ</returns>
	public static Texture2D GetRewardIconTexture(int tItemIndex, int tResourceContent) {
		
		// テクスチャ
		Texture2D tResultTexture = null;
		
		Debug.Log("tItemIndex = " + tItemIndex + " tResourceContent = " + tResourceContent);
		// Index 1 loads a monster icon, using tResourceContent as the master id. Every other index
		// loads from Textures/@item with a four-digit zero-padded name, e.g. 302 gives item_0302
		// and 7 gives item_0007.
		if (tItemIndex == 1) {
			// モンスター情報管理オブジェクトを再利用する
			PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
			// モンスターマスタID格納
			tMonsterData.masterId = tResourceContent;
			// モンスターのテクスチャ取得
			tResultTexture = PN_MonsterSprite.LoadIconTexture(tMonsterData.sprite);
		} else {
			// アイテムのテクスチャ取得
			tResultTexture = (PN_Resources.Load("Textures/@item", "item_" + string.Format("{0:D4}", tItemIndex), typeof(Texture2D)) as Texture2D);
		}
		
		return tResultTexture;
	}
	
	/// <summary>
	/// 報酬名称取得
	/// </summary>
	/// <param name="tType">報酬種別</param>
	/// <param name="tContent">報酬アイテムID</param>
	/// <param name="tValue">報酬アイテム個数</param>
	/// <returns>報酬タイプによって名称が変わる</returns>
	public static string GetItemName(int tType, int tContent, int tValue) {
		// Defaults to the form with a line break before the unit, used inside frames.
		return GetItemName(tType, tContent, tValue, true);
	}
	
	/// <summary>
	/// 報酬名称取得
	/// </summary>
	/// <param name="tType">報酬種別</param>
	/// <param name="tContent">報酬アイテムID</param>
	/// <param name="tValue">報酬アイテム個数</param>
	/// <param name="tFlg">単位前に改行するとき（枠等で表示する場合）はTrue、そのまま横に続くように表示するときはFalse</param>
	/// <returns>報酬タイプによって名称が変わる</returns>
	public static string GetItemName(int tType, int tContent, int tValue, bool tFlg) {
		string tItemName = null;
		// Items show the name and count, e.g. name×3. Gold, lapis and Exp show the value and then
		// the unit, with a newline between them when tFlg is true, e.g. "500\nゴールド". Raid skill
		// ignores the value. Types 7, 8 and unknown types return null.
		switch (tType) {
		case 1:
			// モンスターのとき
			PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
			tMonsterData.masterId = tContent;

			tItemName = tMonsterData.name;
			break;
		case 2:
			// アイテムのとき
			PN_P_ItemData tItemData = new PN_P_ItemData();
			tItemData.masterId = tContent;

			// 名称と個数を表示する
			tItemName = tItemData.name + "×" + tValue;
			break;
		case 3:
			// ゴールドのとき
			if(tFlg) {
				// 単位前に改行する（枠等で表示する場合）
				tItemName = "" + tValue + "\n" + "ゴールド";
			} else {
				tItemName = "" + tValue + "ゴールド";
			}
			break;
		case 4:
			// ラピスのとき
			if(tFlg) {
				// 単位前に改行する（枠等で表示する場合）
				tItemName = "" + tValue + "\n" + "ラピス";
			} else {
				tItemName = "" + tValue + "ラピス";
			}
			break;
		case 5:
			// レイドスキルのとき
			tItemName = "レイドスキル";
			break;
		case 6:
			// 経験値のとき
			if(tFlg) {
				// 単位前に改行する（枠等で表示する場合）
				tItemName = "" + tValue + "\n" + "Exp";
			} else {
				tItemName = "" + tValue + "Exp";
			}
			break;
		case 7:
			tItemName = null;
			break;
		case 8:
			tItemName = null;
			break;
		default:
			break;
		}
		
		return tItemName;
	}
}
