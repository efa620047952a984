/*
 * Holds battle debug settings as public fields set in the Unity inspector, and exposes the
 * component through the static Instance property.
 */
using UnityEngine;

public class PN_BattleDebugger : MonoBehaviour
{
	#region SINGLETON PATTERN
	private static PN_BattleDebugger mInstance = null;
	public static PN_BattleDebugger Instance
	{
		get
		{
			return mInstance;
		}
	}
	#endregion
	
	// Use this for initialization
	void Awake(){
		// Each Awake overwrites the static reference, so with several instances the last one to
		// wake wins, and Instance returns null until one has woken.
		mInstance = this;
	}
	
	public ballet.balletKind balletType;
	
	public int fortress_level = 1;
	public bool fortress_damage = true;
	
	public float parameterF1;
	public float parameterF2;
	public float parameterF3;
	public float parameterF4;
	public float parameterF5;
	
	public int parameterI1;
	public int parameterI2;
	public int parameterI3;
	public int parameterI4;
	public int parameterI5;
	
	public bool monster_advance_move = true;
	public bool monster_recession_move = true;
	public bool enemy_monster_out = true;
	public bool allways_monster_out = true;
	
	public int use_fortress_id;
	public bool use_debug_parameta = false;
	public bool free_continue;
	public float F1;
	public float F2;
	public float F3;
	public float F4;
	public float F5;
	public float I1;
	public float I2;
	public float I3;
	public float I4;
	public float I5;
}
