/// <summary>
/// Serializable wrapper holding one board message under write_message.
/// </summary>
[System.Serializable]
public class PN_NetCommunicationBoardWriteData : PN_NetDataBase
{
	public PN_NetCommunicationMessageData write_message;
}
