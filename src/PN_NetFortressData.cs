/*
 * Serializable player fortress record: fortress id, status and level.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetFortressData : PN_NetDataBase
{

	public int id;
	public int player_id;
	public int fortress_id;
	public int status;
	public int level;
}
