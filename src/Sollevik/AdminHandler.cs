using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about admin requests; the services answer through their callbacks.
	/// </summary>
	public class AdminHandler : MonoBehaviour
	{
	}
}
