using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about push notifications; the services answer through their callbacks.
	/// </summary>
	public class PushHandler : MonoBehaviour
	{
	}
}
