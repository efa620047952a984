/*
 * Copies the player's orb, server life and money in and out of inspector fields through
 * ReadGameData and WriteGameData; Awake sets applyGameData.
 */
using UnityEngine;

/// <summary>
/// GUI確認用
/// </summary>
public class PN_GameObserver : MonoBehaviour {

	public bool applyGameData;
	
	public int playerOrb;
	public int serverPlayerLife;
	public int money;
	
	void Awake () {
		applyGameData = true;
	}
	
	void ReadGameData () {
		playerOrb   	= PN_Player.playerOrb;
		serverPlayerLife 		= PN_Player.serverPlayerLife;
		money			= PN_Player.playerMoney;
	}
	
	void WriteGameData () {
		PN_Player.playerOrb   	= playerOrb;
		PN_Player.serverPlayerLife 		= serverPlayerLife;
		PN_Player.playerMoney 	= money;
	}
}
