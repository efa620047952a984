/// <summary>
/// Serializable wrapper holding an array of reply result records.
/// </summary>
[System.Serializable]
public class PN_NetSupporterReplyData : PN_NetDataBase
{
    public PN_NetReplyResultData[] reply_result;
}
