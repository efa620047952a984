/// <summary>
/// Plain holder for the deletion date string of a removed resource.
/// </summary>
public class PN_SollevikDeleteData
{
	public string delDate;	//!< 削除日時
}
