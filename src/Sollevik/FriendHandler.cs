using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about friends; the services answer through their callbacks.
	/// </summary>
	public class FriendHandler : MonoBehaviour
	{
	}
}
