/*
 * Integer error codes used across the SDK, such as NotAuthenticated, which the wallet service
 * passes to Error when no session exists.
 */
namespace Sollevik
{
    public class ErrorType
    {
        /// <summary>
        /// Values are grouped in bands by meaning: 100xx for invalid input, 101xx for lookup and
        /// auth state, 102xx for missing request data, 103xx for update conflicts, 104xx for
        /// purchases and 200xx for service dispatch.
        /// </summary>
        public const int InvalidParameters = 10000;

        public const int InvalidCredentials = 10001;

        public const int InvalidSession = 10002;

        public const int InvalidAccountRecoveryToken = 10003;

        public const int InvalidEmailValidationToken = 10004;

        public const int InvalidSnsCredential = 10005;

        public const int NotFound = 10100;

        public const int NotLoadedYet = 10101;

        public const int NotAuthenticated = 10102;

        public const int NotAuthorized = 10103;

        public const int MissingAppIdOrPlatform = 10200;

        public const int MissingSessionId = 10201;

        public const int MissingDeviceToken = 10202;

        public const int NothingToUpdate = 10300;

        public const int AlreadyExists = 10301;

        public const int DuplicateEntry = 23000;

        public const int InvalidReceipt = 10401;

        public const int InvalidProduct = 10402;

        public const int AlreadyProcessedTransaction = 10403;

        public const int ServiceNotFound = 20000;

        public const int MethodNotFound = 20001;

        public const int InvalidModel = 20003;

        public const int Timeout = -1001;

        public const int Server = 500;

        public const int UserCancel = 123456789;
    }
}
