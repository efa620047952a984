/*
 * Serial redemption reply: confirmation state, message and the gifts received as present records.
 */
using System;

[Serializable]
public class PN_NetSerialData : PN_NetDataBase
{
	public bool is_confirmed;
	public int confirm_type;
	public PN_NetPlayerPresentData[] received_gifts;
	public string message;
}
