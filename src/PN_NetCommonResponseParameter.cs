/// <summary>
/// Parses the shared response fields from a JSONObject in its constructor. status_code is read
/// first. Only when it is 0 does it read the rest: the player (through PN_NetPlayerData.Initialize
/// on the "player" object), the version numbers, the server time and both energy recovery
/// intervals. It also creates netCommonSaveModels, which is initialized only when a "save_models"
/// object is present. Any other status reads only api_error_message, which leaves player and
/// netCommonSaveModels null and the int fields 0. On success, errorMessage keeps its empty-string
/// default.
/// </summary>
public class PN_NetCommonResponseParameter
{
    public int statusCode;
    public PN_NetPlayerData player;
    public int masterLastUpdateTime;
    public int clientApplicationVersion;
    public int serverApplicationVersion;
    public int resourceVersion;
    public int masterVersion;
    public int serverTime;
    public int questEnergyRecoveryIntervalTime;
	public int raidEnergyRecoveryIntervalTime;

    public PN_NetCommonSaveModels netCommonSaveModels;


    public string errorMessage = string.Empty;


    public PN_NetCommonResponseParameter(JSONObject o)
    {
        statusCode       = o.GetInt("status_code");

        if (statusCode == 0)
        {
            player                 = new PN_NetPlayerData();
            player.Initialize(o.GetJSONObject("player"));
            masterLastUpdateTime        = o.GetInt("master_last_update_time");
            clientApplicationVersion    = o.GetInt("client_application_version");
            serverApplicationVersion    = o.GetInt("server_application_version");
            resourceVersion             = o.GetInt("resource_version");
            masterVersion               = o.GetInt("master_version");
            serverTime                  = o.GetInt("server_time");
            questEnergyRecoveryIntervalTime = o.GetInt("quest_energy_recovery_interval_time");
			raidEnergyRecoveryIntervalTime	= o.GetInt("raid_energy_recovery_interval_time");
            netCommonSaveModels = new PN_NetCommonSaveModels();
            JSONObject save_models = o.GetJSONObject("save_models");
            if(save_models != null)
            {
                netCommonSaveModels.Initialize(save_models);
            }
        }
        else
        {
            errorMessage                 = o.GetString("api_error_message");
        }
    }
}
