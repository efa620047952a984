/*
 * Sends a serial code with its category and privilege_id, then keeps the parsed reply in
 * netSerialData.
 */
using UnityEngine;

public class PN_NetSerialAPI {

	public PN_NetSerialData netSerialData;

	private PN_Network mNetwork = PN_Network.GetInstance();

	public void SendSerial(string tCode, int tCategory, int tID)
	{
		PN_NetRequest request = new PN_NetRequest("serial");
		request.parameter.PutString("code", tCode);
		request.parameter.PutInt("category", tCategory);

		request.parameter.PutInt("privilege_id", tID);
		Debug.Log("tCode = " + tCode);
		request.responseCompletedCallback += GetCallback;

		mNetwork.AddRequest(request);
	}

	private void GetCallback(JSONObject o)
	{
		// Each reply replaces netSerialData with a new object filled by field-name reflection.
		netSerialData = new PN_NetSerialData();
		netSerialData.Initialize(o);
	}
}
