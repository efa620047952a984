using System;
using UnityEngine;

namespace Sollevik
{
	/// <summary>
	/// Receives transfer-code results from native code (InheritCodeIosService subscribes).
	/// </summary>
	public class InheritCodeHandler : MonoBehaviour
	{
		public static event Action<InheritCode> didCreateWithPasswordEvent;
		public static event Action<InheritCode> didResetPasswordEvent;
		public static event Action<Error> didFailEvent;
	}
}
