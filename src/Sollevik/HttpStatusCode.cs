/*
 * HTTP statuses keep their standard numbers and other codes start at 10000, while notification
 * types are single bits that can be combined.
 */
namespace Sollevik
{
	public enum HttpStatusCode
	{
		Ok = 200,
		BadRequest = 400,
		Unauthorized = 401,
		Forbidden = 403,
		NotFound = 404,
		InternalServerError = 500,
		Unknown = 10000,
		ConnectionFailed = 10001,
		ParserFailed = 10002,
		ApplicationError = 10003,
	}

	public enum RemoteNotificationTypes
	{
		None = 0,
		Alert = 1,
		Badge = 2,
		Sound = 4,
	}
}
