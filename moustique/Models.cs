/*
 * Plain data classes that carry request values, each with an empty constructor and settable
 * properties. Newtonsoft.Json reads the JsonProperty attributes, so serialized JSON uses the
 * quoted key names rather than the C# property names.
 */
using Newtonsoft.Json;

namespace moustique
{
    public class AccountModel
    {
		public AccountModel()
		{

		}
        [JsonProperty("identifier")]
        public string Identifier { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }
    }

    public class PasswordModel
    {
        public PasswordModel()
        {

        }
        [JsonProperty("currentPassword")]
        public string CurrentPassword { get; set; }

        [JsonProperty("newPassword")]
        public string NewPassword { get; set; }
    }

    public class MailAddressModel
    {
        public MailAddressModel()
        {

        }
        /// <summary>
        /// The property is named CurrentMail, but its JSON key is "email".
        /// </summary>
        [JsonProperty("email")]
        public string CurrentMail { get; set; }

        [JsonProperty("newEmail")]
        public string NewMail { get; set; }
    }

    public class ForgottenPassModel
    {
        public ForgottenPassModel()
        {

        }
        /// <summary>
        /// Serialized under "identifier", the same key AccountModel.Identifier uses, not under an
        /// email key.
        /// </summary>
        [JsonProperty("identifier")]
        public string CurrentMail { get; set; }
    }

    public class RegistDeviceModel
    {
        public RegistDeviceModel()
        {

        }

        /// <summary>
        /// An int, so it is written as a JSON number.
        /// </summary>
        [JsonProperty("deviceKind")]
        public int DeviceKind { get; set; }

        [JsonProperty("deviceToken")]
        public string DeviceToken { get; set; }

        [JsonProperty("platformInfo")]
        public string PlatformInfo { get; set; }

        [JsonProperty("receiveInfo")]
        public bool ReceiveInfo { get; set; }

        [JsonProperty("receiveKensaResult")]
        public bool ReceiveKensaResult { get; set; }
    }
}
