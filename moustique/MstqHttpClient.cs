/*
 * Wraps one HttpClient to call a REST server at CommonDef.HostUri. Each public method builds its
 * request, returns the raw HttpResponseMessage without checking the status code, and lets
 * transport errors and timeouts propagate to the caller. A request can carry an optional JSON body
 * built from a model object, an optional token header, and a language header. Callers get an
 * object through getInstance, which builds a new client on every call, so headers from one
 * instance never reach another. Within one instance, every method adds to DefaultRequestHeaders,
 * and those additions stay on every later request that instance sends.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace moustique
{
    /// <summary>
    /// Sealed, and its only constructor is private, so getInstance is the only way to obtain an
    /// object.
    /// </summary>
    public sealed class MstqHttpClient
    {
        /// <summary>
        /// Created in the constructor and used by every request method; default headers added to it
        /// stay on every later request from this instance.
        /// </summary>
        HttpClient _httpClient;

        /// <summary>
        /// コンストラクタのprivate化
        /// </summary>
        private MstqHttpClient()
        {
            _httpClient = new HttpClient();
            // A call that has not finished within 10 seconds is cancelled, and the awaiting method
            // then throws a TaskCanceledException instead of returning a response.
            _httpClient.Timeout = TimeSpan.FromSeconds(10);
        }

        /// <summary>
        /// インスタンス取得メソッド
        /// </summary>
        /// <returns>MstqHttpClientのインスタンス</returns>
        public static MstqHttpClient getInstance()
        {
            // Builds a new object, and with it a new HttpClient, on every call, so each caller
            // starts with empty default headers and the 10-second timeout.
            MstqHttpClient inst = new MstqHttpClient();
            return inst;
        }

        /// <summary>
        /// ログインメソッド
        /// </summary>
        /// <param name="account">アカウント</param>
        /// <param name="password">パスワード</param>
        /// <returns>HTTPレスポンスメッセージ</returns>
        public async Task<HttpResponseMessage> Login(string account, string password)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            AccountModel accountModel = new AccountModel();
            accountModel.Identifier = account;
            accountModel.Password = password;

            //Json形式にする
            string jsonStr = JsonConvert.SerializeObject(accountModel);
            var content = new StringContent(jsonStr);
            // StringContent starts as text/plain in UTF-8; this replaces that header with
            // CommonDef.ContentTypeStr, and MediaTypeHeaderValue.Parse throws FormatException if
            // that constant is not a valid media type.
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(CommonDef.ContentTypeStr);

            //現在使用している言語情報取得
            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            // string.Equals here is an ordinal, case-sensitive comparison. Only a culture whose
            // two-letter name equals CommonDef.LanguageJp exactly gets LanguageJp; every other
            // language falls back to LanguageEn.
            if (!ci.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
            {
                // The language goes in a default header rather than on this one request, so it is
                // also attached to any later call made through this instance.
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageEn);
            }
            else
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr,CommonDef.LanguageJp);
            }

            // Login sends no token header; the credentials travel only in the JSON body built from
            // AccountModel.
            response = await _httpClient.PostAsync(CommonDef.HostUri + CommonDef.RestLogin, content);

            return response;
        }

        /// <summary>
        /// 同期メソッド
        /// </summary>
        /// <param name="token">トークン情報</param>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> Sync(string token)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            // The token goes into a default header under CommonDef.TokenKeyStr, so it stays on
            // this instance for any call that follows, including calls that take no token.
            _httpClient.DefaultRequestHeaders.Add(CommonDef.TokenKeyStr, token);

            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            if (!ci.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageEn);
            }
            else
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);
            }

            // GET with no body; the server gets the session only from the token header and the
            // language from the header added above.
            response = await _httpClient.GetAsync(CommonDef.HostUri + CommonDef.RestSync);

            return response;
        }

        /// <summary>
        /// ログアウトメソッド
        /// </summary>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> Logout(string token)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            // Logout authenticates the same way as Sync: the token in a default header, then the
            // culture-based language header.
            _httpClient.DefaultRequestHeaders.Add(CommonDef.TokenKeyStr, token);
            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            if (!ci.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageEn);
            }
            else
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);
            }

            //Json形式ではないので、コンテンツがないポスト
            response = await _httpClient.PostAsync(CommonDef.HostUri + CommonDef.RestLogout, null);

            return response;
        }

        /// <summary>
        /// ユーザー情報取得メソッド
        /// </summary>
        /// <param name="token">トークン情報</param>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> User(string token)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            // Same header sequence as Sync: token first, then LanguageJp or LanguageEn depending
            // on the device culture.
            _httpClient.DefaultRequestHeaders.Add(CommonDef.TokenKeyStr, token);
            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            if (!ci.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageEn);
            }
            else
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);
            }

            // GET to CommonDef.RestGetUser; any user data comes back in the response body, which
            // is left for the caller to read.
            response = await _httpClient.GetAsync(CommonDef.HostUri + CommonDef.RestGetUser);

            return response;
        }

        /// <summary>
        /// マスター情報取得メソッド
        /// </summary>
        /// <param name="token">トークン情報</param>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> GetMasterDataAsync(string token)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            // Token header first, then the language header, then a GET; the method adds nothing
            // else to the request.
            _httpClient.DefaultRequestHeaders.Add(CommonDef.TokenKeyStr, token);

            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            if (!ci.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageEn);
            }
            else
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);
            }

            // GET to CommonDef.RestMaster; the caller must check the status and deserialize the
            // body itself.
            response = await _httpClient.GetAsync(CommonDef.HostUri + CommonDef.RestMaster);

            return response;
        }

        /// <summary>
        /// メールアドレス変更メソッド
        /// </summary>
        /// <param name="CurrentMail">現在のメールアドレス</param>
        /// <param name="NewMail">新しいメールアドレス</param>
        /// <param name="token">トークン情報</param>
        /// <returns>HttpResponseMessage</returns>
		public async Task<HttpResponseMessage> UpdateMailAddress(string CurrentMail, string NewMail, string token)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            // The token is added before the body is built; both the header and the JSON content go
            // out with the POST below.
            _httpClient.DefaultRequestHeaders.Add(CommonDef.TokenKeyStr, token);

            MailAddressModel mailAddr = new MailAddressModel();
            mailAddr.CurrentMail = CurrentMail;
            mailAddr.NewMail = NewMail;

            //Json形式にする
            string jsonStr = JsonConvert.SerializeObject(mailAddr);
            var content = new StringContent(jsonStr);
            // Same media-type replacement as in Login, so the server reads the MailAddressModel
            // body as JSON.
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(CommonDef.ContentTypeStr);

            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            if (!ci.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageEn);
            }
            else
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);
            }

            // POST to CommonDef.RestGetUser, the same endpoint constant that User reads with GET;
            // only the HTTP method and the JSON body differ between the two calls.
            response = await _httpClient.PostAsync(CommonDef.HostUri + CommonDef.RestGetUser, content);

            return response;
        }

        /// <summary>
        /// パスワード変更メソッド
        /// </summary>
        /// <param name="CurrentPass">現在のパスワード</param>
        /// <param name="NewPass">新しいパスワード</param>
        /// <param name="token">トークン情報</param>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> UpdatePassword(string CurrentPass, string NewPass,string token)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            // The token header is required here alongside the current password in the body; both
            // go on the same request.
            _httpClient.DefaultRequestHeaders.Add(CommonDef.TokenKeyStr, token);

            PasswordModel Password = new PasswordModel();
            Password.CurrentPassword = CurrentPass;
            Password.NewPassword = NewPass;

            //Json形式にする
            string jsonStr = JsonConvert.SerializeObject(Password);
            var content = new StringContent(jsonStr);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(CommonDef.ContentTypeStr);

            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            if (!ci.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageEn);
            }
            else
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);
            }

            // POST to CommonDef.RestChangePassword with the PasswordModel JSON as the body.
            response = await _httpClient.PostAsync(CommonDef.HostUri + CommonDef.RestChangePassword, content);

            return response;
        }

        /// <summary>
        /// パスワードリセットメソッド
        /// </summary>
        /// <param name="email">登録メールアドレス</param>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> ResetPassword(string email)
        {
            HttpResponseMessage response = new HttpResponseMessage();

			// Reset takes only the mail address and sends no token header, so it can be called
			// before any login.
			ForgottenPassModel forgottenPass = new ForgottenPassModel();
			forgottenPass.CurrentMail = email;

			//Json形式にする
			string jsonStr = JsonConvert.SerializeObject(forgottenPass);
            var content = new StringContent(jsonStr);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(CommonDef.ContentTypeStr);

            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            if (!ci.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageEn);
            }
            else
            {
                _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);
            }

            // POST to CommonDef.RestReset; as with the other calls, success or failure is left in
            // the returned response.
            response = await _httpClient.PostAsync(CommonDef.HostUri + CommonDef.RestReset, content);

            return response;
        }

        /// <summary>
        /// デバイス情報登録メソッド
        /// </summary>
        /// <param name="deviceKind">端末区分</param>
        /// <param name="deviceToken">トークンID</param>
        /// <param name="receiveInfo">配信情報受信区分</param>
        /// <param name="platformInfo">プラットフォーム情報</param>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> RegistDevice(int deviceKind, string deviceToken, bool receiveInfo, string platformInfo)
        {
            HttpResponseMessage response = new HttpResponseMessage();

			// No token header is added; the device is registered using only the JSON fields set
			// here.
			RegistDeviceModel registDevice = new RegistDeviceModel();
			registDevice.DeviceKind = deviceKind;
			registDevice.DeviceToken = deviceToken;
			registDevice.PlatformInfo = platformInfo;
			registDevice.ReceiveInfo = receiveInfo;

			//Json形式にする
			string jsonStr = JsonConvert.SerializeObject(registDevice);
            var content = new StringContent(jsonStr);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(CommonDef.ContentTypeStr);

            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            // Always sends LanguageJp; the culture read on the line above does not affect this
            // request.
            _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);

            // POST to CommonDef.RestRegistDevice with the RegistDeviceModel JSON.
            response = await _httpClient.PostAsync(CommonDef.HostUri + CommonDef.RestRegistDevice, content);

            return response;
        }

        /// <summary>
        /// ユーザーデバイス情報登録メソッド
        /// </summary>
        /// <param name="deviceKind">端末区分</param>
        /// <param name="deviceToken">トークンID</param>
        /// <param name="receiveInfo">配信情報受信区分</param>
        /// <param name="receiveKensaResult">検査結果通知区分</param>
        /// <param name="token">セッショントークン</param>
        /// <param name="platformInfo">プラットフォーム情報</param>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> RegistUserDevice(int deviceKind, string deviceToken, bool receiveInfo, bool receiveKensaResult, string token, string platformInfo)
        {
            HttpResponseMessage response = new HttpResponseMessage();

            // Unlike RegistDevice, this call adds the session token, so the registration goes with
            // the logged-in session.
            _httpClient.DefaultRequestHeaders.Add(CommonDef.TokenKeyStr, token);

            RegistDeviceModel registDevice = new RegistDeviceModel();
            registDevice.DeviceKind = deviceKind;
            registDevice.DeviceToken = deviceToken;
            registDevice.PlatformInfo = platformInfo;
            registDevice.ReceiveInfo = receiveInfo;
            // ReceiveKensaResult is set only here; RegistDevice builds the same model without
            // assigning it.
            registDevice.ReceiveKensaResult = receiveKensaResult;

            //Json形式にする
            string jsonStr = JsonConvert.SerializeObject(registDevice);
            var content = new StringContent(jsonStr);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(CommonDef.ContentTypeStr);

            CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

            // Like RegistDevice, always sends LanguageJp whatever the device culture is.
            _httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);

            response = await _httpClient.PostAsync(CommonDef.HostUri + CommonDef.RestRegistUserDevice, content);

            return response;
        }

        /// <summary>
        /// お知らせ情報一覧のGET
        /// </summary>
        /// <returns>HttpResponseMessage</returns>
        public async Task<HttpResponseMessage> GetPushInfoList()
		{
			HttpResponseMessage response = new HttpResponseMessage();

			CultureInfo ci = DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

			// No token header and a fixed LanguageJp value; the notice list is requested without a
			// session.
			_httpClient.DefaultRequestHeaders.Add(CommonDef.LanguageKeyStr, CommonDef.LanguageJp);

			// GET to CommonDef.HostUri joined with CommonDef.InfoList; the list comes back in the
			// response body for the caller to parse.
			response = await _httpClient.GetAsync(CommonDef.HostUri + CommonDef.InfoList);

			return response;
		}

    }
}
