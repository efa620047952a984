/// <summary>
/// Serializable pair of arrays: communication board players and board messages.
/// </summary>
[System.Serializable]
public class PN_NetCommunicationBoardAllData : PN_NetDataBase 
{
	public PN_NetCommunicationPlayerData[] communication_players;
	public PN_NetCommunicationMessageData[] communication_messages;
}
