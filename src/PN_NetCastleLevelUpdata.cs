/*
 * Receives castle level-up results; each field name doubles as its JSON key for the reflective
 * Initialize.
 */
using System;

[Serializable]
public class PN_NetCastleLevelUpData : PN_NetDataBase
{
	public int before_level;
	public int after_level;
	public int used_money_type;
	public int used_money_value;
	public PN_NetSaveResourceData[] save_resource;
}
