/*
 * Serializable owned item record with a category and a logical delete flag.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerItemData : PN_NetDataBase
{

	public int player_id;
	public int item_id;
	public int category;
	public bool logical_delete_flag;
	public int id;
}
