/*
 * Holds static values passed between scenes: battle and network results, open-view flags, pending
 * event ids and debug switches. It also collects the sale price of combine-animation entries.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PN_Work
{
	public static int offsetPlayerMoney;

	public static PN_BattleResult battleResult = new PN_BattleResult();
	public static List<PN_CombineAnimation> combineAniamtion = new List<PN_CombineAnimation>();

	public static CTDNetResult tdNetReslt = new CTDNetResult();

	public static bool forceStartQuest = false;
	public static bool newAreaOpened = false;

	public static PN_SceneManager.SCENE downloadReturnScene = PN_SceneManager.SCENE.Non;

	public static int evolutionMonsterId = -1;
		public static int comicEventId = -1;

		public static string flashName = string.Empty;

	public static bool questViewOpen = false;
	public static bool questDetailOpen = false;
	public static bool fortressViewOpen = false;
	public static int fortressViewOpenId = 0;
	public static bool castleViewOpen = false;

	public static bool debugMode = false;

	public static bool levelupEnable = false;

	public static List<int> CustomDlgIdArray = new List<int>();

	public static List<int> BaseSkillUpArray = new List<int>();

	public static int priceByCombineResult = 0;

	/// <summary>
	/// 合成アニメーションから売却価格のあるものを取り除き、
	/// その売却価格の合計を返す
	/// </summary>
	/// <returns>売却価格の合計</returns>
	public static int CheckCombineAnimationByPriceMonster()
	{
		// Each pass adds the first entry with a positive price and removes it, until no such entry
		// is left. For example, prices {0, 50, 0, 30} total 80 and leave {0, 0}.
		int tPrice = 0;

		bool tRealSize;
		tRealSize = true;
		do {
			int tFor = -1;

			for( int i = 0; i < combineAniamtion.Count; i++ ) {
				if( combineAniamtion[i].price > 0 ) {
					tPrice += combineAniamtion[i].price;
					tFor = i;
					break;
				}
			}
			// Entries priced 0 or below stay in the list. The total overwrites
			// priceByCombineResult rather than adding to it.
			if( tFor == -1 ) {
				//売却できるモンスターがいなくなった
				tRealSize = false;
			} else {
				combineAniamtion.RemoveAt( tFor );
			}
		} while( tRealSize );

		priceByCombineResult = tPrice;
		return tPrice;
	}
}
