/*
 * Hands out mock implementations of the app's service interfaces. Each one is created on first
 * request and cached by requested type. Repeated calls with the same T return the same instance.
 */
using System.Collections.Generic;
using System;

namespace Sollevik{
	public class ServiceMockFactory: IServiceFactory{
		private Dictionary<Type, object> services;

		public ServiceMockFactory(){
			services = new Dictionary<Type, object>();
		}

		public T GetService<T>() {
			Type tType = typeof(T);

			object service = null;
			// A cached entry is returned even when it is null.
			if (services.ContainsKey(tType)) {
				service = services[tType];
				return (T)service;
			}

			if (tType == typeof(IPlatform)) {
				service = new PlatformMock();
			}else if(tType == typeof(IAuthorizationService)){
				service = new AuthorizationMockService();
			}else if(tType == typeof(IFriendService)){
				service = new FriendMockService();
			}else if(tType == typeof(IPurchaseService)){
				service = new PurchaseMockService();
			}else if(tType == typeof(IPushService)){
				service = new PushMockService();
			}else if(tType == typeof(ISnsService)){
				service = new SnsMockService();
			}else if(tType == typeof(IUserService)){
				service = new UserMockService();
			}else if(tType == typeof(IWalletService)){
				service = new WalletMockService();
			}else if(tType == typeof(IWebViewService)){
				service = new WebViewMockService();
			}else if(tType == typeof(IAdminService)){
				service = new AdminMockService();
			}else if(tType == typeof(ITermsService)){
				service = new TermsMockService();
			}else if(tType == typeof(IInheritCodeService)){
				service = new InheritCodeMockService();
			} else if(tType == typeof(IAgeVerificationService)){
				service = new AgeVerificationMockService();
			}else if(tType == typeof(IAppProfilesService)){
				service = new AppProfilesMockService();
			}
			
			services.Add(typeof(T), service);
			return (T)service;
		}
	}
}
