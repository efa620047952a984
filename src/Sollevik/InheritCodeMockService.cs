using System;

namespace Sollevik
{
	/// <summary>
	/// Transfer codes of the mock mode, kept as the SDK's server keeps them (ServerGet). Each
	/// account has one code: making a new one drops the old. AuthorizationMockService.
	/// AuthorizeWithCode signs in with them.
	/// </summary>
	public class InheritCodeMockService : MockService, IInheritCodeService
	{
		public void CreateWithPassword(string password, Action<InheritCode> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}
			if (String.IsNullOrEmpty(password))
			{
				LaterError(onError, ErrorType.InvalidParameters, "Password is empty");
				return;
			}

			string oldCode = ServerGet(KEY_CODE_OF + session.Guid);
			if (!String.IsNullOrEmpty(oldCode))
			{
				ServerSet(CodeKey(oldCode), null);
			}
			string code = Generator.RandomString(10).ToUpperInvariant();
			SaveCode(code, session.Guid, password);

			InheritCode res = Create(session.Guid, code);
			Later(() => onSuccess(res));
		}

		/// <summary>
		/// Only the signed-in account's own code can be changed; another code answers NotFound.
		/// </summary>
		public void UpdatePassword(string inhertCode, string password, Action<InheritCode> onSuccess, Action<Error> onError)
		{
			Logger.Buzz();
			Session session = RequireSession(onError);
			if (session == null)
			{
				return;
			}
			string[] record = LoadCode(inhertCode);
			if (record == null || record[0] != session.Guid)
			{
				LaterError(onError, ErrorType.NotFound, "Unknown code");
				return;
			}
			if (String.IsNullOrEmpty(password))
			{
				LaterError(onError, ErrorType.InvalidParameters, "Password is empty");
				return;
			}

			string code = ServerGet(KEY_CODE_OF + session.Guid);
			SaveCode(code, session.Guid, password);

			InheritCode res = Create(session.Guid, code);
			Later(() => onSuccess(res));
		}

		private static InheritCode Create(string guid, string code)
		{
			InheritCode res = new InheritCode();
			res.Guid = guid;
			res.AppId = AppId();
			res.Code = code;
			res.Available = true;
			return res;
		}
	}
}
