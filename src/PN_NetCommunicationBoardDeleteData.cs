/// <summary>
/// Serializable wrapper holding one board message under delete_message.
/// </summary>
[System.Serializable]
public class PN_NetCommunicationBoardDeleteData : PN_NetDataBase 
{
	public PN_NetCommunicationMessageData delete_message;
}
