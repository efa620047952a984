/// <summary>
/// バトル中の吹き出しメッセージ
/// </summary>
public class PN_BallonMessage
{
	/// <summary>
	/// 吹き出し番号 (PN_Battle.mBallonAnim の添字、GameSys.Game.ballonKind と同じ番号)
	/// </summary>
	public enum BallonNumber
	{
		MYUNIT_ATTACK_CRITICAL = (int)GameSys.Game.ballonKind.__BALLON_CRITICAL,	// クリティカル
		PLAYER_SUBORDINATE_WALK = (int)GameSys.Game.ballonKind.__BALLON_HARRY,		// はよ！
		ENEMY_BOSS_ENTRANCE = (int)GameSys.Game.ballonKind.__BALLON_E_GO,			// 敵：GOー！
		ENEMY_SECONDARY_BOYS = (int)GameSys.Game.ballonKind.__BALLON_E_HELP,		// 敵：助けてー
	}
}
