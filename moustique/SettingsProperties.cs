/*
 * Static facade over a platform ISettings key-value store, resolved through the Xamarin.Forms
 * DependencyService. Each property pairs a private string key with a readonly default. Its getter
 * returns the stored value, or that default when nothing is stored, and its setter writes straight
 * through. Nothing is cached, so every access resolves the service and calls it again, and an
 * ISettings implementation must be registered before any property is used. IsExist lets callers
 * tell a stored value apart from a fallback default.
 */
using System;
using Xamarin.Forms;

namespace moustique
{
    public static class SettingsProperties
    {
		/// <summary>
		/// These defaults apply only while a key has never been written, so changing one affects
		/// only installs that never stored that key.
		/// </summary>
		private static readonly bool _isShowTutorial = true;
        private static readonly bool _isFirstStartup = true;

        /// <summary>
        /// EULA acceptance starts false, so a fresh install reports not accepted until the setter
        /// stores true.
        /// </summary>
        private static readonly bool _isEulaAllowed = false;

        /// <summary>
        /// Both receive flags default to true, so they read as enabled until a caller stores false.
        /// </summary>
        private static readonly bool _isReceiveInfo = true;
        private static readonly bool _isReceiveKensaResult = true;

        private static readonly bool _isMenuInfoNew = false;

        /// <summary>
        /// Once stored as true, this flag stays true until some caller writes false; nothing in
        /// this class resets it.
        /// </summary>
        private static readonly bool _isLaunchedPush = false;

        private static readonly bool _isSyncKensaResult = false;

        /// <summary>
        /// IsFirstLaunched and IsFirstStartup use separate keys, so storing false in one leaves the
        /// other at its own default.
        /// </summary>
        private static readonly bool _isFirstLaunched = true;

        // v3.0.4
        private static readonly bool _isNewKensaCatLifeStyle = false;
        /// <summary>
        /// All four category flags default to false, so no category reads as new until its key is
        /// written.
        /// </summary>
        private static readonly bool _isNewKensaCatTumor = false;
        private static readonly bool _isNewKensaCatInfection = false;
        private static readonly bool _isNewKensaCatBiochemistry = false;

        #region Setting Constants

        /// <summary>
        /// These strings are the identifiers under which values are stored. Renaming one orphans
        /// data saved under the old name, and the getter then falls back to its default.
        /// </summary>
        private const string IsShowSettingsKey = "IsShowTutorial_key";
        private const string IsFirstSettingKey = "IsFirstStartup_key";
        private const string IsEulaAllowSettingKey = "IsEulaAllowed_key";
        private const string IsReceiveInfoSettingKey = "IsReceiveInfo_key";
        private const string IsReceiveKensaResultSettingKey = "IsReceiveKensaResult_key";
        /// <summary>
        /// DeviceToken and Category have no default fields; their getters fall back to
        /// string.Empty.
        /// </summary>
        private const string DeviceTokenKey = "DeviceToken_key";
        private const string CategoryKey = "Category_key";

        // v2.1.0 検査結果一覧メニューにNEW!があるかどうか
        private const string MenuInfoNewKey = "MenuInfoNew_key";

        // v2.2.0 プッシュ通知から起動されたかどうか
        private const string IsLaunchedPushKey = "IsLaunchedPush_key";

        // v2.2.0 検査結果をAPIと同期済か
        private const string SyncKensaResultKey = "SyncKensaResult_key";

        // v3.0.0 初回起動かどうか
        private const string IsFirstLaunchedKey = "IsFirstLaunched_key";

        // v3.0.4 検査結果がコールされたかどうか
        private const string NewKensaCatLifeStyleKey = "NewKensaCatLifeStyle_key";
        private const string NewKensaCatTumorKey = "NewKensaCatTumor_key";
        private const string NewKensaCatInfectionKey = "NewKensaCatInfection_key";
        private const string NewKensaCatBiochemistryKey = "NewKensaCatBiochemistry_key";

        #endregion

        /// <summary>
        /// チュートリアルの表示設定
        /// </summary>
        public static bool IsShowTutorial
        {
            get
            {
                // Example: on a fresh install the key is absent and this returns true. After
                // IsShowTutorial = false, every later call returns false.
                return DependencyService.Get<ISettings>().GetValueOrDefault(IsShowSettingsKey, _isShowTutorial);

            }
            set
            {
                // The write goes through the store at once; whether and when it reaches disk
                // depends on the ISettings implementation.
                DependencyService.Get<ISettings>().AddOrUpdateValue(IsShowSettingsKey, value);

            }
        }

        /// <summary>
        /// アプリケーション起動回数（初回起動かどうか）
        /// </summary>
        public static bool IsFirstStartup
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(IsFirstSettingKey, _isFirstStartup);

            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(IsFirstSettingKey, value);

            }
        }

        /// <summary>
        /// EULAダイアログの許可
        /// </summary>
        public static bool IsEulaAllowed
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(IsEulaAllowSettingKey, _isEulaAllowed);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(IsEulaAllowSettingKey, value);
            }
        }

        /// <summary>
        /// カテゴリ設定（初回起動時）
        /// </summary>
        public static string Category
        {
            get
            {
                // An empty result covers both an unset key and a stored empty string. IsExist
                // tells them apart, but it needs the literal key text because the constants are
                // private.
                return DependencyService.Get<ISettings>().GetValueOrDefault(CategoryKey, string.Empty);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(CategoryKey, value);
            }
        }

        /// <summary>
        /// お知らせの受信設定
        /// </summary>
        public static bool IsReceiveInfo
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(IsReceiveInfoSettingKey, _isReceiveInfo);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(IsReceiveInfoSettingKey, value);
            }
        }

        /// <summary>
        /// 検査結果の受信設定
        /// </summary>
        public static bool IsReceiveKensaResult
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(IsReceiveKensaResultSettingKey, _isReceiveKensaResult);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(IsReceiveKensaResultSettingKey, value);
            }
        }

        /// <summary>
        /// デバイストークン
        /// </summary>
        public static string DeviceToken
        {
            get
            {
                // Returns an empty string until a token string has been stored.
                return DependencyService.Get<ISettings>().GetValueOrDefault(DeviceTokenKey, string.Empty);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(DeviceTokenKey, value);
            }
        }

        /// <summary>
        /// 検査結果一覧メニューに表示するNEW!があるかどうか
        /// </summary>
        public static bool IsMenuInfoNew
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(MenuInfoNewKey, _isMenuInfoNew);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(MenuInfoNewKey, value);
            }
        }


        /// <summary>
        /// プッシュ通知から起動しているかどうか
        /// </summary>
        public static bool IsLaunchedPush
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(IsLaunchedPushKey, _isLaunchedPush);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(IsLaunchedPushKey, value);
            }
        }

        /// <summary>
        /// 検査結果をAPIと同期済か
        /// </summary>
        public static bool IsSyncKensaResult
        {
            get
            {
                // Stays false until a caller records true, and no code here clears it afterwards.
                return DependencyService.Get<ISettings>().GetValueOrDefault(SyncKensaResultKey, _isSyncKensaResult);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(SyncKensaResultKey, value);
            }
        }

        /// <summary>
        /// 初回起動かどうか
        /// </summary>
        public static bool IsFirstLaunched
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(IsFirstLaunchedKey, _isFirstLaunched);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(IsFirstLaunchedKey, value);
            }
        }

        /// <summary>
        /// 生活習慣特性
        /// </summary>
        public static bool IsNewKensaCatLifeStyle
        {
            get
            {
                // The four category getters share one pattern: each returns false unless its own
                // key holds true.
                return DependencyService.Get<ISettings>().GetValueOrDefault(NewKensaCatLifeStyleKey, _isNewKensaCatLifeStyle);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(NewKensaCatLifeStyleKey, value);
            }
        }

        /// <summary>
        /// 各種腫瘍マーカー
        /// </summary>
        public static bool IsNewKensaCatTumor
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(NewKensaCatTumorKey, _isNewKensaCatTumor);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(NewKensaCatTumorKey, value);
            }
        }

        /// <summary>
        /// 感染症検査
        /// </summary>
        public static bool IsNewKensaCatInfection
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(NewKensaCatInfectionKey, _isNewKensaCatInfection);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(NewKensaCatInfectionKey, value);
            }
        }

        /// <summary>
        /// 生化学
        /// </summary>
        public static bool IsNewKensaCatBiochemistry
        {
            get
            {
                return DependencyService.Get<ISettings>().GetValueOrDefault(NewKensaCatBiochemistryKey, _isNewKensaCatBiochemistry);
            }
            set
            {
                DependencyService.Get<ISettings>().AddOrUpdateValue(NewKensaCatBiochemistryKey, value);
            }
        }

        /// <summary>
        /// 設定が存在するかどうか
        /// </summary>
        public static bool IsExist(string key){

            // Tests only whether the key is present, not its value. Callers must pass the raw key
            // text such as "Category_key", because the key constants are private.
            return DependencyService.Get<ISettings>().Contains(key);

        }


    }
}
