// バトル結果クラス
public class PN_BattleResult
{
    // 0:通常 1:勝ち 2:負け
    public int result;
    // 敵撃破数
    public int kill;
    // 獲得GOLD
    // 　獲得。＋buff＝減少後
    public int copper;
    // 　獲得。＋buff＝減少前
    public int silver;
    
    // 　獲得。増加分 = 銅貨 + 銀貨 
    public int gold;
    // 獲得アイテム
    public int item;

	/// <summary>
	/// Resets to result 0, which is the normal state, with no rewards.
	/// </summary>
	public void Clear()
	{
		result = 0;
		kill = 0;
		copper = 0;
		silver = 0;
		gold = 0;
		item = 0;
	}
	
	//ダミー勝利処理、引き継ぎ時等で報酬をダミーで送りたい時に使用
	public void SetDummyWin()
	{
		result = 1;
		kill = 0;
		// Fixed dummy reward: a win with 3 copper and no kill or item.
		copper = 3;
		silver = 0;
		gold = 0;
		item = 0;
	}
}
