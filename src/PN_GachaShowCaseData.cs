//===================================
// ガチャショーケースデータ
//===================================
public class PN_GachaShowCaseData{
	/// <summary>
	/// Plain holder with no logic. Its strings and monsterData stay null until assigned.
	/// </summary>
	public bool 			likcPushed;				// Likcボタン表示
	public int				monseterId;				// モンスターID
	public int				playerId;				// ユーザーID
	public string			userName;				// ユーザー名
	public string			realityText;			// リアリティ
	public PN_M_MonsterData	monsterData;			// モンスターデータ
}
