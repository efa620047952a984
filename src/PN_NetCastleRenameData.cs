/*
 * Receives a castle rename result; field names match the JSON keys read by Initialize.
 */
using System;

[Serializable]
public class PN_NetCastleRenameData : PN_NetDataBase
{
	public string before_name;
	public string after_name;
}
