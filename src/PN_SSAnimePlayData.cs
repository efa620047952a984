/// <summary>
/// SpriteStudioアニメの再生回数(PlayCount)の定義
/// </summary>
public class PN_SSAnimePlayData
{
	// ご褒美の演出
	public enum GOKOHO_ANIM
	{
		DEFAULT = 1,	// 1回再生
	}
}
