/*
 * Represents a failure as a numeric code and a message, which JsonFx maps to "code" and "message",
 * with named constants for known codes. The constructors build an Error from explicit values, from
 * a caught exception, or from a Unity WWW request's error text, where a leading three-digit status
 * is split off into Code.
 */
using System;
using JsonFx;
using UnityEngine;

namespace Sollevik
{
	public class Error
	{
		[JsonName ("code")]
		public int Code { set; get; }
		[JsonName ("message")]
		public string Message { set; get; }

		public const int INVALID_PARAMETERS                          = 10000;
		public const int INVALID_CREDENTIALS                         = 10001;
		public const int INVALID_SESSION                             = 10002;
		public const int INVALID_ACCOUNT_RECOVERY_TOKEN              = 10003;
		public const int INVALID_EMAIL_VALIDATION_TOKEN              = 10004;
		public const int INVALID_SNS_CREDENTIAL                      = 10005;
		
		public const int NOT_FOUND                                   = 10100;
		public const int NOT_LOADED_YET                              = 10101;
		public const int NOT_AUTHENTICATED                           = 10102;
		public const int NOT_AUTHORIZED                              = 10103;

		public const int MISSING_APP_ID_OR_PLATFORM                  = 10200;
		public const int MISSING_SESSION_ID                          = 10201;
		public const int MISSING_DEVICE_TOKEN                        = 10202;
		
		public const int NOTHING_TO_UPDATE                           = 10300;
		public const int ALREADY_EXISTS                              = 10301;
		public const int DUPLICATE_ENTRY                             = 23000;
		
		public const int INVALID_RECEIPT                             = 10401;
		public const int INVALID_PRODUCT                             = 10402;
		public const int ALREADY_PROCESSED_TRANSACTION               = 10403;

		public const int SERVICE_NOT_FOUND                           = 20000;
		public const int METHOD_NOT_FOUND                            = 20001;
		public const int INVALID_MODEL                               = 20003;
		
 		public const int TIMEOUT											= -1001;

 		public Error () {}

 		/// <summary>
 		/// Exceptions carry no code, so the fixed value 99999 is used, which matches none of the
 		/// named constants above.
 		/// </summary>
 		public Error (Exception e) {
 			Code = 99999;
 			Message = e.Message;
 		}

		public Error (int code, string message)
		{
			Code = code;
			Message = message;
		}

		/// <summary>
		/// Starts with the raw error text as Message and Code at its default of 0; only text longer
		/// than five characters whose first three characters parse as an integer gets split.
		/// </summary>
		public Error (WWW www)
		{
			Message = www.error;
			if (www.error.Length > 5) {
				int code;
				bool success = int.TryParse(www.error.Substring(0, "500".Length), out code);
				if (success) {
					Code = code;
					// Skips the three digits and the space after them, e.g. "404 Not Found" gives
					// Code 404 and Message "Not Found"; TrimEnd drops trailing whitespace.
					Message = www.error.Substring("500 ". Length).TrimEnd();
				}
			}
		}
	}
}
