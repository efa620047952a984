// Stands in for the community page of the SDK's native Android bridge (see
// ServiceAndroidFactory.cs). There is no page to show: Open answers on a later frame that the
// page was opened; Close only logs.
using System;

namespace Sollevik
{
	public class CommunityAndroidService : ICommunityService
	{
		public void Open(Action<Model> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			MockService.Later(() => onSuccess(new Model()));
		}

		public void Close()
		{
			Logger.Buzz();
		}
	}
}
