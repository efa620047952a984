/*
 * Static caches of sprite data, filled lazily. Player monster sprites are loaded for site 0 and
 * enemy sprites for site 1; both pools are keyed by sprite id. The getters refill an empty pool
 * from the current deck or quest, then load any id that is still missing. The player's fortress
 * sprite is cached together with the sprite and level it was loaded for.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スプライトデータプール
/// </summary>
public static class PN_SpriteDataPool
{
	public static PN_FortressSprite mFortressSpritePool;	//城用（プレイヤー専用なのでステートでロードする）
	/// <summary>
	/// Keyed by sprite id, not by monster master id.
	/// </summary>
	public static Dictionary<int, PN_MonsterSprite> mMonsterSpritePool = new Dictionary<int, PN_MonsterSprite>();

	//プレイヤー用の城状態
	public static PN_P_FortressData mFortressData;
	public static int mSprite;
	public static int mLevelup;
	
	public static void LoadUnitDeckData() {
		mMonsterSpritePool.Clear();
		PN_P_DeckData deckdata = PN_P_DeckData.current;
		//プレイヤーの時はハッシュで記録してキャッシュする　エネミーの場合はキャッシュ不要
		for(int i = 0; i < deckdata.monsterId.Length; i++) {
			// Slots with an id of 0 or below are treated as empty and skipped.
			if(deckdata.monsterId[i] > 0) {
				//マスターid→画像id
				PN_P_MonsterData tmpData = PN_P_MonsterData.hash[deckdata.monsterId[i]];
				// PN_P_MonsterData.hash is indexed without a ContainsKey check.
				LoadSpriteData(tmpData.sprite);
			}
		}
	}
	
	//スプライトデータをロード
	private static void LoadSpriteData(int tSpriteID) {
		if(!mMonsterSpritePool.ContainsKey(tSpriteID)) {
			PN_MonsterSprite tmp = PN_MonsterSprite.Load(tSpriteID, 0);
			// Failed loads are not cached, so the same id is tried again on the next lookup.
			if (tmp != null) {mMonsterSpritePool.Add(tSpriteID, tmp);}
		}
	}
	//置き換え
	public static void ReplaseUnitDeckData(int tRemoveID, int tNewID) {
		mMonsterSpritePool.Remove(tRemoveID);
		// Adds or overwrites with site-0 data; a failed load is stored as null, so ContainsKey
		// passes but GetMonsterSprite returns null.
		mMonsterSpritePool[tNewID] = PN_MonsterSprite.Load(tNewID, 0);
	}
	//削除
	public static void DeleteUnitDeckData(int tDeleteID) {
		if(mMonsterSpritePool.ContainsKey(tDeleteID)) {
			mMonsterSpritePool.Remove(tDeleteID);
		}
	}
	
	//モンスターのスプライト画像データを取得
	public static PN_MonsterSprite GetMonsterSprite(int tSpriteID) {
		// A pool emptied by deletions reloads the whole deck on the next lookup.
		if(mMonsterSpritePool == null || mMonsterSpritePool.Count == 0) {
			LoadUnitDeckData();
		}
		if(!mMonsterSpritePool.ContainsKey(tSpriteID)
		  ) {
			//画像登録漏れ
			LoadSpriteData(tSpriteID);
		}
		if(!mMonsterSpritePool.ContainsKey(tSpriteID))return null;
		return mMonsterSpritePool[tSpriteID];
	}


	//EnemyMonsterSpriteの所
	public static Dictionary<int, PN_MonsterSprite> mEnemyMonsterSpritePool = null;
	public static void LoadEnemyUnitDeckData(PN_P_QuestData.Deck[] tEnemyDeck) {
		// Reuses the dictionary if there is one; otherwise creates it, since ClearEnemySpriteData
		// sets it to null.
		if( mEnemyMonsterSpritePool == null )mEnemyMonsterSpritePool = new Dictionary<int, PN_MonsterSprite>();
		else mEnemyMonsterSpritePool.Clear();
		int length = tEnemyDeck.Length;
		//プレイヤーの時はハッシュで記録してキャッシュする　エネミーの場合はキャッシュ不要
		for(int i = 0; i < length; i++) {
			PN_P_QuestData.Deck deckData = tEnemyDeck[i];
			if(deckData.monsterId > 0) {
				// A temporary data object turns the master id into a sprite id.
				PN_P_MonsterData monsterData = new PN_P_MonsterData();
				monsterData.masterId = deckData.monsterId;
				//マスターid→画像id
				LoadEnemySpriteData(monsterData.sprite, 1);
			}
		}
	}
	
	//スプライトデータをロード
	private static void LoadEnemySpriteData(int tSpriteID, int tSite) {
		if(!mEnemyMonsterSpritePool.ContainsKey(tSpriteID)) {
			PN_MonsterSprite tmp = PN_MonsterSprite.Load(tSpriteID, tSite);
			if (tmp != null) {mEnemyMonsterSpritePool.Add(tSpriteID, tmp);}
		}
	}

	//全クリアする　勝敗判定で実行する、もしくはクエストが切り替わった時に実行
	public static void ClearEnemySpriteData(){
		// Setting the pool to null makes the next GetEnemyMonsterSprite reload it from the
		// selected quest.
		if( mEnemyMonsterSpritePool != null )mEnemyMonsterSpritePool.Clear();
		mEnemyMonsterSpritePool = null;
	}
	
	//モンスターのスプライト画像データを取得
	public static PN_MonsterSprite GetEnemyMonsterSprite(int tSpriteID)
	{
		if(mEnemyMonsterSpritePool == null || mEnemyMonsterSpritePool.Count == 0) {
			// An empty or null pool is refilled from the deck of the selected quest.
			PN_P_QuestData data = PN_P_QuestData.GetByQuestId( PN_Player.selectedQuestId );//現在のクエストＩＤを取得
			LoadEnemyUnitDeckData( data.deck );//デッキデータからモンスターデータを取得する
		}
		if(!mEnemyMonsterSpritePool.ContainsKey(tSpriteID))
		{
			//画像登録漏れ
			LoadEnemySpriteData(tSpriteID, 1);
		}
		if(!mEnemyMonsterSpritePool.ContainsKey(tSpriteID))
		{
			Debug.Log("EnemyLoad Error = " + tSpriteID);
			// Falls back to player-side assets: sprite 25 is tried at "@1025" first and then at
			// "@0025", and the result is stored under 25 either way.
			LoadEnemySpriteData(tSpriteID, 0);
		}
		if(!mEnemyMonsterSpritePool.ContainsKey(tSpriteID))return null;
		return mEnemyMonsterSpritePool[tSpriteID];
	}
	

	//砦データロード
	public static void LoadFortressSpriteData() {
		mFortressData = PN_P_FortressData.current;//砦データ
		// mSprite and mLevelup keep the values this load used, which CheckFortressSpriteData
		// compares against.
		mFortressSpritePool = PN_FortressSprite.Load(mFortressData.sprite, mFortressData.level);
		mSprite = mFortressData.sprite;
		mLevelup = mFortressData.level;
	}

	// sprite , levelup が異なっていたら false（再ロードが必要） そうでなければ true（再ロードが必要ない）
	public static bool CheckFortressSpriteData( int tSpriteID , int tLevel )
	{
		// 描画位置番号/レベル が変わった場合
		if( tSpriteID != mSprite || tLevel != mLevelup ) return false;
		// Returns true only when both the sprite and the level match the last load.
		return true;
	}
	
	//城のスプライト画像データを取得
	public static PN_FortressSprite GetFortressSpriteData(int tSpriteID) {
		PN_P_FortressData pData = PN_P_FortressData.current;
		// LoadFortressSpriteData must have run first, because mFortressData is read here.
		if(pData.fortress_id != mFortressData.fortress_id) {
			LoadFortressSpriteData();
		}
		
		if(pData.level != mFortressData.level) {
			LoadFortressSpriteData();
		}
		return mFortressSpritePool;
	}

}
