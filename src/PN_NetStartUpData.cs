/// <summary>
/// Serializable startup data: server access addresses and the per-screen customize dialogs.
/// </summary>
[System.Serializable]
public class PN_NetStartUpData : PN_NetDataBase
{
    public PN_NetAccessUrl access_url;
	public PN_NetCustomizeDlg dialog;
}
