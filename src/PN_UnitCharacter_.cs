/*
 * PN_UnitCharacter_ holds only an empty public parameterless constructor.
 */
using UnityEngine;

public class PN_UnitCharacter_
{
	public PN_UnitCharacter_()
	{
	}
}
