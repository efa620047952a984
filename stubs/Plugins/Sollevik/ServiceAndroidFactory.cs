// Stands in for Sollevik.ServiceAndroidFactory, the SDK's native Android bridge (Java plug-in
// reached through AndroidJavaObject, answering through UnitySendMessage to the handler objects).
// This stand-in hands out the SDK's own mock mode (ServiceMockFactory) and, for the community
// page that the mock mode lacks, CommunityAndroidService.
using System;

namespace Sollevik
{
	public class ServiceAndroidFactory : IServiceFactory
	{
		private ServiceMockFactory mock = new ServiceMockFactory();
		private ICommunityService community = new CommunityAndroidService();

		public T GetService<T>()
		{
			if (typeof(T) == typeof(ICommunityService))
			{
				return (T)community;
			}
			return mock.GetService<T>();
		}
	}
}
