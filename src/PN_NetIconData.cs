/*
 * One icon entry; the field names match the JSON keys read by Initialize.
 */
using System;

[Serializable]
public class PN_NetIconData : PN_NetDataBase
{
	public int icon_type;
	public int icon_id;
}
