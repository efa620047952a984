/*
 * Serializable wrapper holding the array of privilege banner records.
 */
using System;

[Serializable]
public class PN_NetPrivilegeActiveData : PN_NetDataBase
{
	public PN_NetPrivilegeData [] privileges;
}
