/*
 * Exposes the tutorial master list directly; it keeps no player-side copy.
 */
using System.Collections.Generic;


public class PN_P_TutorialData
{
    public PN_P_TutorialData()
    {
    }

	public static List<PN_M_TutorialData> list{get { return PN_M_TutorialData.list; }}
}
