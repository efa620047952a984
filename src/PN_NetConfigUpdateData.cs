/*
 * Wraps the push setting returned by a config update; push_config is built as a nested object by a
 * recursive Initialize.
 */
using System;

[Serializable]
public class PN_NetConfigUpdateData : PN_NetDataBase
{
	public PN_NetPushConfigData push_config;
}

public class PN_NetPushConfigData : PN_NetDataBase
{
	public int id;
	public int player_id;
	public bool receive;
	public int created_at;
	public int updated_at;
}
