/// <summary>
/// Serializable icon selection, given as a graphic type and graphic id pair.
/// </summary>
[System.Serializable]
public class PN_NetPlayerIconData : PN_NetDataBase
{
	public int icon_graphic_type;
	public int icon_graphic_id;
}
