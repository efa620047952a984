/*
 * String identifiers for credential kinds; the class holds only these constants.
 */
namespace Sollevik
{
    public sealed class CredentialType
    {
        public const string AndroidId = "udid-android_id";

        public const string SimSerialNumber = "udid-sim_serial_number";

        public const string Uiid = "uiid";
    }
}
