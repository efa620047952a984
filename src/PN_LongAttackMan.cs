/*
 * Placeholder with an empty constructor and an empty Load.
 */
using UnityEngine;

// 遠距離攻撃

public class PN_LongAttackMan {
    public PN_LongAttackMan()
    { }

    public void Load()
    {
    }
}
