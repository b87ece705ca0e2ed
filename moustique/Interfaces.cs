/*
 * Declares the service contracts the app's shared code works through: package version details,
 * stored test contents and chart data, culture selection, the account and sync service, network
 * reachability, OS version, a sqlite-net connection and a typed key-value settings store. Callers
 * hold these interface types, so any class implementing one can stand behind it. The account-side
 * calls on IMstqContents, such as Login, Sync, the update methods and device registration, return
 * Task<int>. Its read methods return lists or sequences synchronously.
 */
using System;
using System.Collections.Generic;
using SQLite;
using System.Threading.Tasks;
using System.Globalization;

namespace moustique
{
    /// <summary>
    /// Reports the app's package identity as a package name, a display version string and an
    /// integer version code.
    /// </summary>
    public interface IAssemblyService
    {
        string GetPackageName();
        string GetVersionName();
        int GetVersionCode();
    }

    /// <summary>
    /// Stores and reads MstqTestContents records, one of which can be looked up by its QR code
    /// string, and projects stored results into MstqGraphData series.
    /// </summary>
    public interface ILocalContents
    {
        IEnumerable<MstqTestContents> GetContents();
        MstqTestContents GetContents(string QRCode);

        Task SaveTestContents(MstqTestContents testContents);

        /// <summary>
        /// Callers that omit the last argument get isDescending = true; the same default applies to
        /// each Pick method here and on IMstqContents.
        /// </summary>
        IEnumerable<MstqGraphData> GetKensaResultItemPick(string kensakind, string itemCode, bool isDescending = true);

        IEnumerable<MstqGraphData> GetKensaResultItemPickForDetail(string kensakind, string itemCode, bool isDescending = true);

        IEnumerable<MstqGraphData> GetDietRecordResultItemPick(string itemCode, bool isDescending = true);

        IEnumerable<MstqGraphData> GetDietWeightResultItemPick(bool isDescending = true);

        IEnumerable<MstqTestContents> GetDietContents();

        Task<int> DeleteKensa(string qrCode);

        /// <summary>
        /// Takes only an item code, unlike the Pick methods, which also take a kind.
        /// </summary>
        void SetLatestFlagOff(string itemCode);

        /// <summary>
        /// The kind name that medical-check records are stored and read under.
        /// </summary>
        string RefStrCheck();
    }

    /// <summary>
    /// Gives the culture the app uses and a SetLocale call that takes no arguments, so it must work
    /// from state the implementer already holds.
    /// </summary>
    public interface ILocaleLanguageService
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale();
    }

    /// <summary>
    /// GetKensaResultItemPick, GetKensaResultItemPickForDetail and SetLatestFlagOff repeat
    /// ILocalContents signatures exactly, so one class implementing both interfaces can satisfy
    /// each pair with a single public method.
    /// </summary>
    public interface IMstqContents
    {
        Task<int> Login(string account, string password);

        Task<int> Logout();

        Task<int> Sync();

        IEnumerable<MstqTestContents> GetContents();

        IEnumerable<MstqTestContents> GetContents(CommonDef.KensaCategorize categorize);

        int TestRequest(MstqTestContents contents);

        IEnumerable<KensaModel> GetKensaInfo();
        IEnumerable<KensaModel> GetKensaInfoAll();

        IEnumerable<KensaResultModel> GetTestResults(string qrcode);

        Task<int> UpdateMailAddress(string CurrentMail, string NewMail);
        Task<int> UpdatePassword(string CurrentPass, string NewPass);
        Task<int> ResetPassword(string CurrentMail);

        UserInfoModel GetUserInfo();

        Task<int> GetMasterDataAsync();

        List<string> GetMasterCountry();
        List<string> GetMasterState();

        List<string> GetMasterTestItem();
        List<string> GetMasterTestKind();

        IEnumerable<MstqGraphData> GetKensaResultItemPick(string kensakind, string itemCode, bool isDescending = true);

        IEnumerable<MstqGraphData> GetKensaResultItemPickForDetail(string kensakind, string itemCode, bool isDescending = true);

        void SetLatestFlagOff(string itemCode);

        bool IsLogin();

        string CurrentMailAddress();

        Task<int> AutoLogin();

        /// <summary>
        /// CodeToTestKind and TestKindToCode map in opposite directions and take the same isJP
        /// flag, so a round trip should pass the same flag value both times.
        /// </summary>
        string CodeToTestKind(string code, bool isJP);
        string TestKindToCode(string testkind, bool isJP);

        IEnumerable<TestKindItemModel> GetTestKindItems(string kind);
        bool isSugerMetabo(string code);

        bool isLipidMetabo(string code);
        bool isUricAcid(string code);
        bool isRenalFunc(string code);
        bool isLiverFunc(string code);
        /// <summary>
        /// Differs from ILocaleLanguageService.GetCurrentCultureInfo only in casing, so a class
        /// implementing both needs two separate methods.
        /// </summary>
        CultureInfo getCurrentCultureInfo();

        // プッシュ通知
        Task<int> RegistDevice();

        /// <summary>
        /// Sits beside RegistDevice; both take no arguments, so any user or device details must
        /// come from state the implementer already holds.
        /// </summary>
        Task<int> RegistUserDevice();

        // 新着情報取得	
        Task<IEnumerable<PushInfoListItem>> GetPushInfoList();
    }

    public interface INetworkStatusService
    {
        bool IsNetworkStatusAvailable();
    }

    public interface IPlatformInfo
    {
        string OSVersion { get; }
    }

    /// <summary>
    /// Hands out a SQLiteConnection from the sqlite-net library imported by the SQLite namespace.
    /// </summary>
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }

    /// <summary>
    /// クロスプラットフォームでローカルストレージを扱うISettings<br/>
    /// 
    /// 標準だとキー(文字列)と値(値の型を空で指定)の組み合わせで保存される<br/>
    /// 
    /// 値を設定は、たとえばブーリアンだとsetting.AddOrUpdateValue("MyBooleanSetting", true);となる
    /// 値の取得は、たとえばブーリアン型で取得した場合に値が存在しなかったらfalseをdefaultとする<br/>
    /// setting.GetValueOrDefault<Boolean>("MyBooleanSetting", false);
    /// 
    /// </summary>
    public interface ISettings
    {
        /// <summary>
        /// Gets the value or default.
        /// </summary>
        /// <returns>The value or default.</returns>
        /// <param name="key">Key.</param>
        /// <param name="defaultValue">Default value.</param>
        T GetValueOrDefault<T>(string key, T defaultValue = default(T));

        /// <summary>
        /// Adds the or update value.
        /// </summary>
        /// <returns>true:設定したキーと値が格納された,false:設定に失敗した.</returns>
        /// <param name="key">Key.</param>
        /// <param name="value">Value.</param>
        bool AddOrUpdateValue<T>(string key, T value);

        /// <summary>
        /// Remove the specified key.
        /// </summary>
        /// <returns>無し</returns>
        /// <param name="key">Key.</param>
        void Remove(string key);

        /// <summary>
        /// Clear this instance.
        /// </summary>
        /// <returns>無し</returns>
        void Clear();

        /// <summary>
        /// Contains the specified key.
        /// </summary>
        /// <returns>true:キーが存在した, false:キーが存在しない.</returns>
        /// <param name="key">Key.</param>
        bool Contains(string key);
    }
}
