/*
 * Builds an API request. The constructor joins the player domain name with the API name into uri
 * and starts an empty JSON parameter object. GetPostData later serializes that object.
 */
using System;
using System.Collections.Generic;

public class PN_NetRequest
{
	public string uri;
	public JSONObject parameter;

	public Action<JSONObject> responseCompletedCallback;

    public PN_NetRequest(string tApiName)
    {
        uri = PN_Define.GetPlayerDomainName() + tApiName;
        parameter = new JSONObject();
    }


    public Dictionary<string, string> GetPostData()
    {
        Dictionary<string, string> tRequestData = new Dictionary<string, string>();

        // The parameters go out as one string under request_parameter, so parameters set after
        // this call are not in the returned dictionary.
        tRequestData.Add("request_parameter", parameter.ToString());


        return tRequestData;
    }
}
