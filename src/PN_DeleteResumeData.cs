/*
 * Removes the saved BATTLE_RESUME player preference when this component awakes.
 */
using UnityEngine;

public class PN_DeleteResumeData : MonoBehaviour
{
	void Awake ()
	{
		PlayerPrefs.DeleteKey ("BATTLE_RESUME");
	}
}
