/*
 * Receives the purchased fortress record, built as a nested object by Initialize.
 */
using System;

[Serializable]
public class PN_NetFortressBuyData : PN_NetDataBase
{
    public PN_NetFortressData player_fortress;
}
