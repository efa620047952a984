/*
 * Uses the same lazy per-type cache as ServiceMockFactory. IPlatform, IAuthorizationService,
 * IWalletService and IAdminService get web implementations, while the other ten interfaces still
 * get mock ones. The first GetService call for a type builds the instance, and later calls return
 * that same object.
 */
using System;
using System.Collections.Generic;

namespace Sollevik{
	public class ServiceWebFactory: IServiceFactory{
		private Dictionary<Type, object> services;
		
		public ServiceWebFactory(){
			services = new Dictionary<Type, object>();
		}
		
		public T GetService<T>() {
			Type tType = typeof(T);
			
			object service = null;
			// The lookup runs before construction, so this factory never builds the same type
			// twice.
			if (services.ContainsKey(tType)) {
				service = services[tType];
				return (T)service;
			}
			
			if (tType == typeof(IPlatform)) {
				service = new PlatformWeb();
			}else if(tType == typeof(IAuthorizationService)){
				service = new AuthorizationWebService();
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
				service = new WalletWebService();
			}else if(tType == typeof(IWebViewService)){
				service = new WebViewMockService();
			}else if(tType == typeof(IAdminService)){
				service = new AdminWebService();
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
