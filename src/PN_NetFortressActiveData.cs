/*
 * Receives the fortress that is active after the change, built as a nested object.
 */
using System;

[Serializable]
public class PN_NetFortressActiveData : PN_NetDataBase
{
    public PN_NetFortressData after_active_player_fortress;
}
