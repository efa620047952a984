using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about the wallet; the services answer through their callbacks.
	/// </summary>
	public class WalletHandler : MonoBehaviour
	{
	}
}
