/*
 * Serializable record of one unlock factor id held by a player.
 */
using UnityEngine;
using System;

[Serializable]
public class PN_NetPlayerUnlockFactor : PN_NetDataBase
{

	public int id;
	public int player_id;
	public int unlock_factor_id;
}
