/// <summary>
/// 所持アイテムテーブル
/// </summary>
public class PN_NetItemData
{
    /// <summary>
    ///会員ID
    /// </summary>
    public int playerId;

    /// <summary>
    /// アイテムID
    /// </summary>
    public int itemId;

    /// <summary>
    /// 個数
    /// </summary>
    public int itemCount;

    /// <summary>
    /// Copies the three keys directly, with no validation of the count.
    /// </summary>
    public PN_NetItemData(JSONObject o)
	{
        playerId = o.GetInt("player_id");
        itemId = o.GetInt("item_id");
        itemCount = o.GetInt("item_count");
	}
}
