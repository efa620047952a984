using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about app profiles; the services answer through their callbacks.
	/// </summary>
	public class AppProfilesHandler : MonoBehaviour
	{
	}
}
