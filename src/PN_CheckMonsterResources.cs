/*
 * Walks PN_M_MonsterData.list twice in a coroutine started by Unity, checking sprite resources
 * with last argument 0, then 1, and logging each monster reported present.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_CheckMonsterResources : MonoBehaviour
{
	IEnumerator Start ()
	{
		foreach(PN_M_MonsterData pn_data in PN_M_MonsterData.list)
		{
			if (PN_MonsterSprite.CheckMonsterResources (pn_data.name, pn_data.id, pn_data.sprite_identifier, 0))
			{
				Debug.Log ("Exist:" + pn_data.name);
			}
			
			// Yields so each check takes its own frame.
			yield return null;
		}
		
		
		foreach(PN_M_MonsterData pn_data in PN_M_MonsterData.list)
		{
			if (PN_MonsterSprite.CheckMonsterResources (pn_data.name, pn_data.id, pn_data.sprite_identifier, 1))
			{
				Debug.Log ("Exist:" + pn_data.name);
			}
			
			yield return null;
		}
	}
}
