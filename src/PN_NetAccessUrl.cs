/// <summary>
/// Serializable holder for four server address strings: API, master database, resources and store.
/// </summary>
[System.Serializable]
public class PN_NetAccessUrl : PN_NetDataBase
{
	public string api_server_address;
	public string master_db_address;
	public string resource_address;
	public string store_address;
}
