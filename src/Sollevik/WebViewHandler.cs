using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Target of native messages about web views; the services answer through their callbacks.
	/// </summary>
	public class WebViewHandler : MonoBehaviour
	{
	}
}
