/// <summary>
/// Serializable showcase entry pairing a monster id with a player record.
/// </summary>
[System.Serializable]
public class PN_NetGachaShowCaseData : PN_NetDataBase 
{
	public int id;
	public int monster_id;
	public PN_NetPlayerData player;
}
