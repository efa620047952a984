/*
 * Receives the player's icons as an array that Initialize fills element by element.
 */
using System;

[Serializable]
public class PN_NetGetIconData : PN_NetDataBase
{
	public PN_NetIconData[] player_icons;
}
