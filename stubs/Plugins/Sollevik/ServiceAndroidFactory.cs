// Stands in for Sollevik.ServiceAndroidFactory, the SDK's native Android bridge (Java plug-in
// reached through AndroidJavaObject, answering through UnitySendMessage to the handler objects).
// This stand-in hands out the SDK's own mock mode (ServiceMockFactory); the community page, which
// the mock mode lacks, is supplied by no service, as the SDK's wrapper expects when it is absent.
using System;

namespace Sollevik
{
	public class ServiceAndroidFactory : IServiceFactory
	{
		private ServiceMockFactory mock = new ServiceMockFactory();

		public T GetService<T>()
		{
			return mock.GetService<T>();
		}
	}
}
