/*
 * Callback-based interfaces for the platform services the game uses: action logging, account
 * login, profiles, friends, purchases, wallet, push, realtime channels, SNS links, terms and web
 * views. Most methods return nothing and report back through an onSuccess delegate with a typed
 * result, or through onError with an Error. IServiceFactory.GetService<T> returns an
 * implementation picked by the interface type given as T.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sollevik
{
	public interface IActionLogService
	{
		/// <summary>
		/// The Set and Log methods take no callbacks, so a caller gets no success or failure back
		/// from them.
		/// </summary>
		void SetCurrencyCode(string currencyCode);
		void SetUserLevel(int level);
		void SetUserFriendCount(int count);
		void SetUserPurchaseRank(string value);
		void SetUserId(string userId);
		void LogBoot();
		void LogTap(string src, string dst);
		void LogEvent(string type, Dictionary<string, string> parameters);
	}

	public interface IAdminService
	{
		void DeleteUser(Action onSuccess, Action<Error> onError);
	}

	public interface IAgeVerificationService
	{
		/// <summary>
		/// Verify separates a negative answer (onNotVerified, with no argument) from a failed call
		/// (onError), so callers need a branch for each.
		/// </summary>
		void Verify(Action<AgeVerification> onVerified, Action onNotVerified, Action<Error> onError);
		void Register(string birthmonth, Action<AgeVerification> onSuccess, Action<Error> onError);
	}

	public interface IAppProfilesService
	{
		void Get(string guid, string appId, Action<AppProfile> onSuccess, Action<Error> onError);
		void GetList(string[] guids, string appId, Action<ModelList<AppProfile>> onSuccess, Action<Error> onError);
		/// <summary>
		/// The five leading parameters are all strings, so arguments passed in the wrong order
		/// still compile.
		/// </summary>
		void Update(string level, string nickname, string url, string avatarUrl, string birthday, List<AppProfileModel.Param> paramList, Action<AppProfile> onSuccess, Action<Error> onError);
	}

	public interface IAuthorizationService
	{
		/// <summary>
		/// Each Authorize and Login method reports a cancel through onCancel, separately from
		/// onError.
		/// </summary>
		void AuthorizeWithDevice(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void AuthorizeWithAccount(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void AuthorizeWithCode(string code, string password, string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void LoginByFacebook(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void LoginByTwitter(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void LoginByMailAddress(string lang, Action<Session> onSuccess, Action onCancel, Action<Error> onError);
		void AccountSetting(Action onSuccess, Action onCancel, Action<Error> onError);
	}

	public interface ICommunityService
	{
		void Open(Action<Model> onSuccess, Action<Error> onError);
		void Close();
	}

	public interface IFriendService
	{
		void Add(string friendId, Action<Friend> onSuccess, Action<Error> onError);
		void Get(string friendId, Action<Friend> onSuccess, Action<Error> onError);
		void Remove(string friendId, Action<Delete> onSuccess, Action<Error> onError);
		/// <summary>
		/// limit and offset pick one page of the list, which arrives in a single ModelList.
		/// </summary>
		void GetList(string guid, int limit, int offset, string filter, Action<ModelList<Friend>> onSuccess, Action<Error> onError);
	}

	public interface IInheritCodeService
	{
		void CreateWithPassword(string password, Action<InheritCode> onSuccess, Action<Error> onError);
		void UpdatePassword(string inhertCode, string password, Action<InheritCode> onSuccess, Action<Error> onError);
	}

	public interface IPlatform
	{
		void Init();
		/// <summary>
		/// GetSession, GetGuid, GetLanguage and GetAppVersion return their values directly rather
		/// than through callbacks.
		/// </summary>
		Session GetSession();
		string GetGuid();
		string GetLanguage();
		string GetAppVersion();
		void SetGoogleIABKey(string key);
	}

	public interface IPurchaseService
	{
		void GetProductList(Action<ModelList<Product>> onSuccess, Action<Error> onError);
		void Create(string productId, Action<CurrencyInfo> onSuccess, Action<Error> onError);
		void ResumePendingList();
	}

	public interface IPushService
	{
		/// <summary>
		/// Besides success and error, Register takes two handlers that each receive a string and a
		/// Hashtable: one for a launch from a notification and one for a received notification.
		/// notificationTypes may combine flag values with |.
		/// </summary>
		void Register(RemoteNotificationTypes notificationTypes, Action<PushToken> onSuccess, Action<Error> onError, Action<string, Hashtable> onLaunchFromRemoteNotification, Action<string, Hashtable> onReceiveRemoteNotification);
	}

	public interface IRmsService
	{
		void JoinTo(string channel, Action<RmsResult> onSuccess, Action<Error> onError);
		void LeaveFrom(string channel, Action<RmsResult> onSuccess, Action<Error> onError);
		/// <summary>
		/// callback, which takes a Hashtable, is a separate handler from onSuccess, which reports
		/// the registration result.
		/// </summary>
		void RegisterEvent(string channel, string eventName, Action<RmsResult> onSuccess, Action<Error> onError, Action<Hashtable> callback);
	}

	public interface IServiceFactory
	{
		/// <summary>
		/// T is the service interface wanted, for example GetService&lt;IWalletService&gt;().
		/// </summary>
		T GetService<T>();
	}

	public interface ISnsService
	{
		void ConnectedProviders(Action<ModelList<UserSNS>> onSuccess, Action<Error> onError);
		void ConnectToFacebook(Action<Model> onSuccess, Action<Error> onError);
		void ConnectToTwitter(Action<Model> onSuccess, Action<Error> onError);
		void DisconnectFacebook(Action<Delete> onSuccess, Action<Error> onError);
		void DisconnectTwitter(Action<Delete> onSuccess, Action<Error> onError);
		void GetFacebookInfo(Action<UserSNS> onSuccess, Action<Error> onError);
		void GetTwitterInfo(Action<UserSNS> onSuccess, Action<Error> onError);
		void PostToFacebook(string message, Action<Model> onSuccess, Action<Error> onError);
		void PostToTwitter(string message, Action<Model> onSuccess, Action<Error> onError);
	}

	public interface ITermsService
	{
		void GetStatus(Action<Terms> onSuccess, Action<Error> onError);
		void Agree(Action<Terms> onSuccess, Action<Error> onError);
		void ShowTerms();
	}

	public interface IUserService
	{
		void Get(string guid, Action<User> onSuccess, Action<Error> onError);
		void GetList(string[] guids, Action<ModelList<User>> onSuccess, Action<Error> onError);
	}

	public interface IWalletService
	{
		void Balance(Action<Balance> onSuccess, Action<Error> onError);
		void Deposit(string itemId, Action<CurrencyInfo> onSuccess, Action<Error> onError);
		void Withdraw(int amount, string productName, string orderId, Action<CurrencyInfo> onSuccess, Action<Error> onError);
	}

	public interface IWebViewService
	{
		/// <summary>
		/// Close takes the same id that was given to Open.
		/// </summary>
		void Open(string id, string url);
		void Close(string id);
	}
}
