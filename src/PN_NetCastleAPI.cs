/*
 * Wraps player endpoints for the specific-ability list, castle level-up and rename. Each method
 * queues a request on the shared network. Its callback then parses the reply into a public field
 * for the caller to read.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PN_NetCastleAPI
{
	/// <summary>
	/// LevelUp sends the numeric value of this enum as payment_type.
	/// </summary>
	public enum ePaymentType
	{
		None = 0,
		GameMoney = 1,
		RealMoney = 2,
	}
	#region variable
	private PN_Network mNetwork = PN_Network.GetInstance();
	#endregion variable
	#region property
	public List<PN_NetPlayerSpecificAbilityData> netSpecificAbilityDatas = new List<PN_NetPlayerSpecificAbilityData>();
	public PN_NetCastleLevelUpData netCastleData = null;
	public PN_NetCastleRenameData  netCastleRenameData = null;
	#endregion property
	#region function
	public void  All()
	{
		PN_NetRequest request = new PN_NetRequest("player/specificability/all");
		request.responseCompletedCallback += GetAllCallback;
		mNetwork.AddRequest(request);
	}
	public void LevelUp(ePaymentType tPaymentType)
	{
		PN_NetRequest request = new PN_NetRequest("player/levelup");
		request.parameter.PutInt("payment_type", (int)tPaymentType);
		request.responseCompletedCallback += GetLevelUpCallback;
		mNetwork.AddRequest(request);
	}
	/// <summary>
	/// Appends to netSpecificAbilityDatas without clearing it, so calling All twice keeps the
	/// entries of both replies.
	/// </summary>
	private void GetAllCallback(JSONObject o)
	{
		JSONArray allPlayerActiveSkillLevel = o.GetJSONArray("player_specific_ability");
		if(allPlayerActiveSkillLevel != null)
		{
			for(int i=0; i< allPlayerActiveSkillLevel.Length(); i++)
			{
				PN_NetPlayerSpecificAbilityData tSkillData = new PN_NetPlayerSpecificAbilityData();
					
				tSkillData.Initialize((JSONObject)allPlayerActiveSkillLevel[i]);
				netSpecificAbilityDatas.Add(tSkillData);
				
			}
		}
	}
	/// <summary>
	/// Replaces netCastleData with a fresh object on each reply. It stays null until the first
	/// level-up reply arrives.
	/// </summary>
	private void GetLevelUpCallback(JSONObject o)
	{
		netCastleData = new PN_NetCastleLevelUpData();
		netCastleData.Initialize(o);
	}
	public void Rename(string tName){
		PN_NetRequest request = new PN_NetRequest("player/rename");
		request.parameter.PutString("player_name", tName);
		request.responseCompletedCallback += GetRenameCallback;
		mNetwork.AddRequest(request);
	}
	private void GetRenameCallback(JSONObject o){
		netCastleRenameData = new PN_NetCastleRenameData();
		netCastleRenameData.Initialize(o);
	}
	#endregion function
}
