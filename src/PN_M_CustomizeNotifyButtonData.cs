/*
 * Plain value-type record of an id, a name, grouping, display position and action fields.
 */
#region public struct
public struct PN_M_CustomizeNotifyButtonData
{
	public int id;
	public string name;
	public int group_number;
	public int display_position;
	public int action_Status;
	public string action_detail;
}
#endregion public struct
