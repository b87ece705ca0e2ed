/*
 * Wraps the server API for the app. Each call goes through MstqHttpClient, ToCode turns its HTTP
 * status into 0 or a CommonDef.MstqErr* code, and answers are stored through SQLiteClient. Login
 * keeps the access token in _token, which Logout, Sync, the update calls, master data and
 * user-device registration send. The stored account and password let AutoLogin log in again after
 * a restart. Sync fills the local tables and flags new results, and Contents reads them back as
 * display-ready MstqTestContents.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace moustique
{
    /// <summary>
    /// The server's side of the app: calls it through MstqHttpClient, keeps what it answers in
    /// SQLiteClient, and leaves the local records to LocalContentsService. HTTP statuses become the
    /// CommonDef.MstqErr* codes that the callers test.
    /// </summary>
    public class MstqContentsService : IMstqContents
    {
        /// <summary>
        /// A private instance used for the graph queries below, separate from any
        /// LocalContentsService the container hands out.
        /// </summary>
        readonly LocalContentsService _local = new LocalContentsService();
        /// <summary>
        /// Login and Sync both hold this lock, so a sync cannot read _token or the tables while a
        /// login is replacing them.
        /// </summary>
        readonly AsyncLock _lock = new AsyncLock();
        /// <summary>
        /// Null means not logged in during this run; it starts null on every launch until Login or
        /// AutoLogin succeeds.
        /// </summary>
        string _token;
        string _mail;
        /// <summary>
        /// Filled by GetMasterDataAsync and kept only in memory; the GetMaster* lists fall back
        /// while it is null.
        /// </summary>
        MasterDataDto _masters;

        /// <summary>
        /// Test kind code → result category. stubs/Server/seed.json gives each kind the same category.
        /// </summary>
        public static CommonDef.KensaCategorize Category(string kind)
        {
            switch (kind)
            {
                // The kind arrives as a string, e.g. "2" gives KensaCatTumor; any code not listed,
                // such as "7", falls to KensaCatBiochemistry.
                case "1": case "4": case "5": case "6": case "16": return CommonDef.KensaCategorize.KensaCatLifeStyle;
                case "2": case "11": case "12": case "13": case "14": return CommonDef.KensaCategorize.KensaCatTumor;
                case "3": case "15": return CommonDef.KensaCategorize.KensaCatInfection;
                case "100": return CommonDef.KensaCategorize.KensaCatDiet;
                case "101": return CommonDef.KensaCategorize.KensaCatMedicalCheck;
                default: return CommonDef.KensaCategorize.KensaCatBiochemistry;
            }
        }

        /// <summary>
        /// The code a member returns for an answer's status: 2xx success, 503 maintenance, another
        /// 5xx server failure, 401/403 unauthorized, any other 4xx rejected.
        /// </summary>
        public static int ToCode(HttpStatusCode status, int rejected, int unauthorized, int maintenance)
        {
            int s = (int)status;
            // Traced: 200 gives 0, 503 gives maintenance, 500 gives MstqErrServerFailed, 401 gives
            // unauthorized, 404 gives rejected. A 3xx also lands on rejected.
            if (s < 300) return 0;
            if (s == 503) return maintenance;
            if (s >= 500) return CommonDef.MstqErrServerFailed;
            return (s == 401 || s == 403) ? unauthorized : rejected;
        }

        /// <summary>
        /// Under the host's EnglishLocale the language is "en", so this compares against
        /// CommonDef.LanguageJp with English.
        /// </summary>
        static bool IsJP() => DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo().TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp);

        static async Task<T> Read<T>(HttpResponseMessage response) => JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());

        /// <summary>
        /// Text that does not parse becomes tick zero (DateTime.MinValue), so such tests sort last
        /// in Contents.
        /// </summary>
        static DateTime ToDate(string text) => DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : new DateTime(0);

        public async Task<int> Login(string account, string password)
        {
            using (await _lock.LockAsync())
            {
                var response = await MstqHttpClient.getInstance().Login(account, password);
                // Any non-2xx other than 503 or 5xx, including 401 and 403, counts as a failed
                // login.
                int code = ToCode(response.StatusCode, CommonDef.MstqErrLoginFailed, CommonDef.MstqErrLoginFailed, CommonDef.MstqErrServerMaintenance);
                if (code != 0) return code;
                var token = Mapper.Map<ResponceTokenModel>(await Read<ResponceTokenDto>(response));
                _token = token.AccessToken;
                token.Account = account;
                // Account and password are saved with the token so that AutoLogin can replay the
                // login later.
                token.Qualification = password;
                SQLiteClient.getInstance().SaveResponseToken(token);
            }
            // Runs after the lock is released and its code is ignored, so Login returns 0 even
            // when device registration fails.
            await RegistUserDevice();
            return 0;
        }

        public async Task<int> AutoLogin()
        {
            var stored = SQLiteClient.getInstance().GetResponseToken();
            // Nothing stored means the user has never logged in on this install.
            if (stored == null) return CommonDef.MstqErrNeverLogin;
            try
            {
                int code = await Login(stored.Account, stored.Qualification);
                // A rejected replay means the stored credentials are no longer accepted; Login has
                // no catch of its own, so a network exception is caught here instead.
                return code == CommonDef.MstqErrLoginFailed ? CommonDef.MstqErrInvalidToken : code;
            }
            catch { return CommonDef.MstqErrNotConnectedNetwork; }
        }

        public async Task<int> Logout()
        {
            // With no token there is nothing to end, and the call counts as success.
            if (_token == null) return 0;
            var response = await MstqHttpClient.getInstance().Logout(_token);
            // 401 and 403 map to 0, so an already-expired session still clears _token and _mail.
            // Exceptions are not caught here and reach the caller.
            int code = ToCode(response.StatusCode, CommonDef.MstqErrLogoffFailed, 0, CommonDef.MstqErrServerFailed);
            if (code == 0) _token = _mail = null;
            return code;
        }

        public async Task<int> Sync()
        {
            if (_token == null) return CommonDef.MstqErrNeverLogin;
            using (await _lock.LockAsync())
            {
                try
                {
                    var response = await MstqHttpClient.getInstance().Sync(_token);
                    // A 401 or 403 here means the token has lapsed (MstqErrLoginFailed); other 4xx
                    // are treated as server failures.
                    int code = ToCode(response.StatusCode, CommonDef.MstqErrServerFailed, CommonDef.MstqErrLoginFailed, CommonDef.MstqErrServerFailed);
                    if (code != 0) return code;
                    var data = await Read<SyncDataDto>(response);
                    var db = SQLiteClient.getInstance();
                    var user = Mapper.Map<UserInfoModel>(data.usersInfo);
                    db.SaveUserInfo(user);
                    foreach (var test in data.kensaTestInfo ?? new List<KensaTestDto>())
                    {
                        var kensa = new KensaModel
                        {
                            QRcode = test.QRcode, UserId = user.UserId, Sex = user.Sex, Tester = user.LastName + user.FirstName,
                            Country = CommonDef.CountryNameToCode(null), TestKind = test.TestKind.ToString(), TestStatus = test.TestStatus,
                            RequestDate = ToDate(test.RequestDate), RecieveDate = ToDate(test.RecieveDate), TestEndDate = ToDate(test.TestEndDate)
                        };
                        // A category is flagged new only when SaveTestKit returns true for a test
                        // whose status is complete.
                        if (db.SaveTestKit(kensa) && kensa.TestStatus == (int)CommonDef.KensaStatus.KensaComplete)
                            SetNew(Category(kensa.TestKind));
                    }
                    // Results are saved in one call after all kits; a missing list saves an empty
                    // one.
                    db.SaveTestResultAll(Mapper.Map<List<KensaResultModel>>(data.kensaResultsInfo ?? new List<KensaResultDto>()));
                    _mail = data.usersInfo.EMail ?? string.Empty;
                    // The data is already saved even when this returns MstqErrNoMailAddress. _mail
                    // becomes "" rather than null, so CurrentMailAddress stops falling back to the
                    // stored account.
                    return _mail.Length == 0 ? CommonDef.MstqErrNoMailAddress : 0;
                }
                catch { return CommonDef.MstqErrServerFailed; }
            }
        }

        static void SetNew(CommonDef.KensaCategorize category)
        {
            // Only four categories carry a new flag; diet and medical-check results set nothing.
            if (category == CommonDef.KensaCategorize.KensaCatLifeStyle) SettingsProperties.IsNewKensaCatLifeStyle = true;
            else if (category == CommonDef.KensaCategorize.KensaCatTumor) SettingsProperties.IsNewKensaCatTumor = true;
            else if (category == CommonDef.KensaCategorize.KensaCatInfection) SettingsProperties.IsNewKensaCatInfection = true;
            else if (category == CommonDef.KensaCategorize.KensaCatBiochemistry) SettingsProperties.IsNewKensaCatBiochemistry = true;
        }

        public IEnumerable<MstqTestContents> GetContents() => Contents(kensa => true);

        public IEnumerable<MstqTestContents> GetContents(CommonDef.KensaCategorize categorize) => Contents(kensa => Category(kensa.TestKind) == categorize);

        /// <summary>
        /// The current user's tests, newest first, with kind, country and item codes turned into
        /// display names as LocalContentsService does for local records.
        /// </summary>
        List<MstqTestContents> Contents(Func<KensaModel, bool> filter)
        {
            var list = new List<MstqTestContents>();
            var user = GetUserInfo();
            // With no stored user, or no tests for that user, the result is an empty list.
            var kensas = user == null ? null : SQLiteClient.getInstance().GetKensaInfo(user.UserId)?.ToList();
            if (kensas == null) return list;
            bool isJP = IsJP();
            foreach (var kensa in kensas.Where(filter).OrderByDescending(x => x.TestEndDate))
            {
                bool isLifeStyle = Category(kensa.TestKind) == CommonDef.KensaCategorize.KensaCatLifeStyle;
                var results = SQLiteClient.getInstance().GetKensaResult(kensa.QRcode).ToList();
                foreach (var result in results)
                    result.ItemCode = CommonDef.CodeToItemName(result.ItemCode, isJP);
                // These overwrites change the models that SQLiteClient returned, so the stored
                // codes are replaced on those objects only.
                kensa.Country = CommonDef.CodeToCountryName(kensa.Country, isJP);
                kensa.TestKind = CommonDef.CodeToTestKind(kensa.TestKind, isJP);
                var item = new MstqTestContents();
                item.Create(kensa, results, isJP, isLifeStyle);
                list.Add(item);
            }
            return list;
        }

        public int TestRequest(MstqTestContents contents)
        {
            // The request is saved locally only; nothing is sent and the result is always 0.
            SQLiteClient.getInstance().SaveTestKit(contents._Kensa);
            return 0;
        }

        /// <summary>
        /// With no stored user, -1 is passed as the user id.
        /// </summary>
        public IEnumerable<KensaModel> GetKensaInfo() => SQLiteClient.getInstance().GetKensaInfo(GetUserInfo()?.UserId ?? -1);

        public IEnumerable<KensaModel> GetKensaInfoAll() => SQLiteClient.getInstance().GetKensaInfoAll();

        public IEnumerable<KensaResultModel> GetTestResults(string qrcode) => SQLiteClient.getInstance().GetKensaResult(qrcode);

        public async Task<int> UpdateMailAddress(string CurrentMail, string NewMail)
        {
            try
            {
                var response = await MstqHttpClient.getInstance().UpdateMailAddress(CurrentMail, NewMail, _token);
                int code = ToCode(response.StatusCode, CommonDef.MstqErrMailUpdateFailed, CommonDef.MstqErrMailUpdateFailed, CommonDef.MstqErrServerFailed);
                if (code != 0) return code;
                // Remembered so that CurrentMailAddress shows the new address before the next
                // Sync.
                _mail = NewMail;
                // An account that logs in with its mail logs in with the new one from now on.
                var stored = SQLiteClient.getInstance().GetResponseToken();
                if (stored != null && stored.Account == CurrentMail)
                {
                    stored.Account = NewMail;
                    SQLiteClient.getInstance().SaveResponseToken(stored);
                }
                return 0;
            }
            catch { return CommonDef.MstqErrNotConnectedNetwork; }
        }

        public async Task<int> UpdatePassword(string CurrentPass, string NewPass)
        {
            try
            {
                var response = await MstqHttpClient.getInstance().UpdatePassword(CurrentPass, NewPass, _token);
                int code = ToCode(response.StatusCode, CommonDef.MstqErrPasswordFailed, CommonDef.MstqErrPasswordFailed, CommonDef.MstqErrServerFailed);
                // The stored record is read whatever the status, but it is changed only when the
                // update succeeded.
                var stored = SQLiteClient.getInstance().GetResponseToken();
                if (code == 0 && stored != null)
                {
                    // The next automatic login uses the new password.
                    stored.Qualification = NewPass;
                    SQLiteClient.getInstance().SaveResponseToken(stored);
                }
                return code;
            }
            catch { return CommonDef.MstqErrNotConnectedNetwork; }
        }

        public async Task<int> ResetPassword(string CurrentMail)
        {
            try
            {
                var response = await MstqHttpClient.getInstance().ResetPassword(CurrentMail);
                // No token is sent here, so a logged-out user can reset their password.
                return ToCode(response.StatusCode, CommonDef.MstqErrPasswordResetFailed, CommonDef.MstqErrPasswordResetFailed, CommonDef.MstqErrServerFailed);
            }
            catch { return CommonDef.MstqErrNotConnectedNetwork; }
        }

        public UserInfoModel GetUserInfo() => SQLiteClient.getInstance().GetUserInfo();

        public async Task<int> GetMasterDataAsync()
        {
            try
            {
                var response = await MstqHttpClient.getInstance().GetMasterDataAsync(_token);
                int code = ToCode(response.StatusCode, CommonDef.MstqErrServerFailed, CommonDef.MstqErrLoginFailed, CommonDef.MstqErrServerMaintenance);
                if (code != 0) return code;
                _masters = await Read<MasterDataDto>(response);
                // Test-kind items are also written to SQLite, where GetTestKindItems looks them up
                // by name.
                foreach (var item in _masters._testKindItemData)
                    SQLiteClient.getInstance().SaveTestKindItem(Mapper.Map<TestKindItemModel>(item));
                return 0;
            }
            catch { return CommonDef.MstqErrNotConnectedNetwork; }
        }

        /// <summary>
        /// Before master data is loaded, the list holds one entry: the display name of the default
        /// country code.
        /// </summary>
        public List<string> GetMasterCountry() => _masters?._countryData.Select(x => IsJP() ? x.JpString : x.EnString).ToList()
            ?? new List<string> { CommonDef.CodeToCountryName(CommonDef.CountryNameToCode(null), IsJP()) };

        public List<string> GetMasterState() => _masters?._stateData.Select(x => x.Content).ToList() ?? new List<string>();

        public List<string> GetMasterTestItem() => _masters?._testItemData.Select(x => IsJP() ? x.JpString : x.EnString).ToList() ?? new List<string>();

        public List<string> GetMasterTestKind() => _masters?._testKindData.Select(x => IsJP() ? x.JpString : x.EnString).ToList() ?? new List<string>();

        public IEnumerable<MstqGraphData> GetKensaResultItemPick(string kensakind, string itemCode, bool isDescending = true) => _local.GetKensaResultItemPick(kensakind, itemCode, isDescending);

        public IEnumerable<MstqGraphData> GetKensaResultItemPickForDetail(string kensakind, string itemCode, bool isDescending = true) => _local.GetKensaResultItemPickForDetail(kensakind, itemCode, isDescending);

        public void SetLatestFlagOff(string itemCode) => _local.SetLatestFlagOff(itemCode);

        /// <summary>
        /// Needs both an in-memory token and a stored record, so after a restart this stays false
        /// until AutoLogin succeeds.
        /// </summary>
        public bool IsLogin() => _token != null && SQLiteClient.getInstance().GetResponseToken() != null;

        public string CurrentMailAddress() => _mail ?? SQLiteClient.getInstance().GetResponseToken()?.Account;

        public string CodeToTestKind(string code, bool isJP) => CommonDef.CodeToTestKind(code, isJP);

        public string TestKindToCode(string testkind, bool isJP) => CommonDef.TestKindToCode(testkind);

        public IEnumerable<TestKindItemModel> GetTestKindItems(string kind)
        {
            var item = SQLiteClient.getInstance().GetTestKindItem(kind, IsJP());
            // The kind's display name is matched in the current language; an unknown kind gives an
            // empty list.
            return item == null ? new List<TestKindItemModel>() : SQLiteClient.getInstance().GetTestKindItemsWithTestKindId(item.TestKindId);
        }

        /// <summary>
        /// These group item codes for the result screens, e.g. glucose and HbA1c count as sugar
        /// metabolism.
        /// </summary>
        public bool isSugerMetabo(string code) => code == CommonDef.MstqGlucose || code == CommonDef.MstqHbA1c;

        public bool isLipidMetabo(string code) => code == CommonDef.MstqTotalCholesterol || code == CommonDef.MstqTriglyceride || code == CommonDef.MstqHDLCholesterol || code == CommonDef.MstqLDLCholesterol;

        public bool isUricAcid(string code) => code == CommonDef.MstqUricAcid;

        public bool isRenalFunc(string code) => code == CommonDef.MstqBloodUreaNitrogen || code == CommonDef.MstqCreatinine;

        public bool isLiverFunc(string code) => code == CommonDef.MstqTotalProtein || code == CommonDef.MstqAlbumin || code == CommonDef.MstqGOTAST || code == CommonDef.MstqGPTALT || code == CommonDef.MstqGammaGTP;

        public CultureInfo getCurrentCultureInfo() => DependencyService.Get<ILocaleLanguageService>().GetCurrentCultureInfo();

        public async Task<int> RegistDevice()
        {
            try
            {
                // Registers the device without a token or the test-result setting;
                // RegistUserDevice below ties it to the logged-in user.
                var response = await MstqHttpClient.getInstance().RegistDevice(DeviceKind(), SettingsProperties.DeviceToken, SettingsProperties.IsReceiveInfo, DependencyService.Get<IPlatformInfo>().OSVersion);
                return ToCode(response.StatusCode, CommonDef.MstqErrServerFailed, CommonDef.MstqErrServerFailed, CommonDef.MstqErrServerMaintenance);
            }
            catch { return CommonDef.MstqErrNotConnectedNetwork; }
        }

        public async Task<int> RegistUserDevice()
        {
            try
            {
                var response = await MstqHttpClient.getInstance().RegistUserDevice(DeviceKind(), SettingsProperties.DeviceToken, SettingsProperties.IsReceiveInfo, SettingsProperties.IsReceiveKensaResult, _token, DependencyService.Get<IPlatformInfo>().OSVersion);
                return ToCode(response.StatusCode, CommonDef.MstqErrServerFailed, CommonDef.MstqErrServerFailed, CommonDef.MstqErrServerMaintenance);
            }
            catch { return CommonDef.MstqErrNotConnectedNetwork; }
        }

        /// <summary>
        /// 1 iOS, 2 Android.
        /// </summary>
        static int DeviceKind() => Device.RuntimePlatform == Device.iOS ? 1 : 2;

        public async Task<IEnumerable<PushInfoListItem>> GetPushInfoList()
        {
            try
            {
                var response = await MstqHttpClient.getInstance().GetPushInfoList();
                // A non-success status, an exception, or a missing PushInfo all give an empty
                // array, so callers cannot tell failure from no notices.
                if (response.IsSuccessStatusCode)
                    return (await Read<PushInfoDto>(response)).PushInfo ?? new PushInfoListItem[0];
            }
            catch { }
            return new PushInfoListItem[0];
        }
    }
}
