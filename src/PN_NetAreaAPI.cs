/*
 * Fetches player area data through three endpoints (all, last played, newest) that share one
 * response handler. The handler fills area and areaList for the caller to read once the network
 * queue completes.
 */
using System.Collections.Generic;

public class PN_NetAreaAPI
{
	#region variable
	private PN_Network mNetwork = PN_Network.GetInstance();
	#endregion variable
	#region property
	public PN_NetAreaData area {get; private set;}
	public List<PN_NetAreaData> areaList{get; private set;}
	#endregion property
	#region function
	public void All()
	{
		PN_NetRequest request = new PN_NetRequest("campaign/area/all");
		request.responseCompletedCallback += GetCallback;
		mNetwork.AddRequest(request);	
	}
	public void LastPlayed()
	{
		LastPlayed(-1);
	}
	/// <summary>
	/// A negative id leaves player_id out of the request. The parameterless overloads use this by
	/// passing -1.
	/// </summary>
	public void LastPlayed(int tPlayerId)
	{
		PN_NetRequest request = new PN_NetRequest("campaign/area/lastplayed");
		if(tPlayerId >= 0) request.parameter.PutInt("player_id" , tPlayerId);
		request.responseCompletedCallback += GetCallback;
		mNetwork.AddRequest(request);	
	}
	public void Newest()
	{
		Newest(-1);
	}
	public void Newest(int tPlayerId)
	{
		PN_NetRequest request = new PN_NetRequest("campaign/area/newest");
		if(tPlayerId >= 0) request.parameter.PutInt("player_id" , tPlayerId);
		request.responseCompletedCallback += GetCallback;
		mNetwork.AddRequest(request);	
	}
	/// <summary>
	/// areaList is rebuilt on each reply, so it is empty when neither key is present. A
	/// player_areas array replaces the single player_area entry in the list. area changes only when
	/// player_area is present; otherwise it keeps its earlier value.
	/// </summary>
	private void GetCallback(JSONObject o)
	{
		areaList = new List<PN_NetAreaData>();
		if(o.IsExist("player_area"))
		{
			JSONObject temp = o.GetJSONObject("player_area");
			if(temp != null)
			{
				area = new PN_NetAreaData(temp);
				areaList.Clear();
				areaList.Add(area);
			}
		}
		JSONArray jsonAreaList = o.GetJSONArray("player_areas");
		if(jsonAreaList != null)
		{
			areaList.Clear();
			for(int i=0,max=jsonAreaList.Length();i<max;++i)
			{
				areaList.Add( new PN_NetAreaData( (JSONObject)jsonAreaList[i]));
			}
		}
	}
	#endregion function
}
