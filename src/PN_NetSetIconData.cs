/*
 * Receives icon graphic type and ID pairs from before and after an icon change.
 */
using System;

[Serializable]
public class PN_NetSetIconData : PN_NetDataBase
{
	public int before_icon_graphic_type;
	public int before_icon_graphic_id;
	public int after_icon_graphic_type;
	public int after_icon_graphic_id;
}
