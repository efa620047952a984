using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about users; the services answer through their callbacks.
	/// </summary>
	public class UserHandler : MonoBehaviour
	{
	}
}
