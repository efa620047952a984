using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about realtime messaging; the services answer through their callbacks.
	/// </summary>
	public class RmsHandler : MonoBehaviour
	{
	}
}
