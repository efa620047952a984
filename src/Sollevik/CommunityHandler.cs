using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about the community page; the services answer through their callbacks.
	/// </summary>
	public class CommunityHandler : MonoBehaviour
	{
	}
}
