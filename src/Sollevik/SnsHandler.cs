using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about social networks; the services answer through their callbacks.
	/// </summary>
	public class SnsHandler : MonoBehaviour
	{
	}
}
